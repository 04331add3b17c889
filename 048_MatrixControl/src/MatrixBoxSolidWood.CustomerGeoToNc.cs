/*
 * Turns the solid-wood geometry held by pelviToCtrl into NC toolpaths by passing it to one of
 * several generators. The XY path picks a closed-polyline or an open-polyline routine from the
 * GenNcAlgoType parameter and lets any exception reach the caller. The other paths each build a
 * generator typed through the SolidWoodNcX1X2YZ alias, run GenDrillSlotNc, and then copy the
 * LineNoes parameter into Phoenix.G.LineNoDropDown. Their exceptions are caught, logged with a
 * stack trace, and reported through the saveNcMsg field rather than through msg.
 */
using Microsoft.Win32;
using netCore;
using netDxf;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;
using netG;
using netMap;
using netModel;
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Forms;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using SolidWoodNcX1X2YZ = netG.SolidWoodNcGenerator;
using Obledex.Phoenix.LogService;

namespace MatrixControl

{
    public partial class MatrixBoxSolidWood : System.Windows.Controls.UserControl
    {
        #region 砂带异形开料
        /// <summary>
        /// Has no try/catch, so an exception from either polyline generator goes straight to the
        /// caller.
        /// </summary>
        private bool SolidWoodGeoToNcXY(ref string msg)
        {
            SolidWoodNcXY solidWoodNcXY = new SolidWoodNcXY();
            // Type 1 feeds the closed polylines stored under NewLeftPolylines and
            // NewRightPolylines.
            if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 1)
            {
                return solidWoodNcXY.GenClosedPolylinePointsNc(pelviToCtrl, pelviToCtrl.ProcessParams["NewLeftPolylines"], pelviToCtrl.ProcessParams["NewRightPolylines"], pelviToCtrl.CurFileName, ref msg );

            }
            // Type 0 feeds the open polyline sets stored under the keys LeftToRigth and
            // RightToLeft, spelled exactly as written.
            if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 0)
            {
                return solidWoodNcXY.GenPolylinePointsNc(pelviToCtrl, pelviToCtrl.ProcessParams["LeftToRigth"], pelviToCtrl.ProcessParams["RightToLeft"], pelviToCtrl.CurFileName, ref msg );

            }
            // Any other GenNcAlgoType value, for example 2, reaches this line and returns false
            // without writing msg.
            return false;
        }

        /// <summary>
        /// This is the template for the four methods below, which differ only in the generator
        /// class they construct.
        /// </summary>
        private bool SolidWoodGeoToNcX1X2YZ(ref string msg)
        {
            bool bRet = false;
            try
            {


                // The multi-layer generator is held through the base alias, so only the shared
                // GenDrillSlotNc entry point is called.
                SolidWoodNcX1X2YZ solidWoodNcX1X2YZ = new SolidWoodNcX1X2YZ_MultiLayer(pelviToCtrl);
                bRet = solidWoodNcX1X2YZ.GenDrillSlotNc(pelviToCtrl, ref msg);
                // Runs whether bRet is true or false, so the drop-down is refreshed even when the
                // generator reports a failure through msg. It is skipped only when an exception is
                // thrown.
                Phoenix.G.LineNoDropDown.LineNoStres = pelviToCtrl.ProcessParams["LineNoes"];
            }
            catch (Exception ex)
            {
                // The error text goes into the saveNcMsg field, not into msg. A caller that reads
                // only msg sees whatever the generator wrote before it threw.
                saveNcMsg = Localizer.LS("MatrixControl.GenerateNcPathFailed", "生成刀路失败，失败原因:") + " " + ex.Message;

                // The exception message is already in saveNcMsg, so only the stack trace is
                // logged.
                Obledex.Phoenix.LogService.Log.Inner("GenerateNcPathFailed: " + ex.StackTrace);

                // Returning here leaves LineNoStres at its previous value.
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// Same flow as the X1X2YZ variant, but built on the MelraNex 14-axis generator.
        /// </summary>
        private bool SolidWoodGeoToMelraNex14Axis( ref string msg)
        {
            bool bRet = false;
            try
            {
                // The 14-axis generator is created with the same pelviToCtrl and passes through
                // the same base call.
                SolidWoodNcX1X2YZ solidWoodNcX1X2YZ = new SolidWoodNcMelraNex14Axis(pelviToCtrl);
                bRet = solidWoodNcX1X2YZ.GenDrillSlotNc(pelviToCtrl, ref msg);
                Phoenix.G.LineNoDropDown.LineNoStres = pelviToCtrl.ProcessParams["LineNoes"];
            }
            catch (Exception ex)
            {
                saveNcMsg = Localizer.LS("MatrixControl.GenerateNcPathFailed", "生成刀路失败，失败原因:") + " " + ex.Message;

                Obledex.Phoenix.LogService.Log.Inner("GenerateNcPathFailed: " + ex.StackTrace);

                return false;
            }
            return bRet;
        }


        /// <summary>
        /// Same flow as the X1X2YZ variant, but built on the MelraNex 13-axis generator.
        /// </summary>
        private bool SolidWoodGeoToMelraNex13Axis(ref string msg)
        {
            bool bRet = false;
            try
            {
                SolidWoodNcX1X2YZ solidWoodNcX1X2YZ = new SolidWoodNcMelraNex13Axis(pelviToCtrl);
                bRet = solidWoodNcX1X2YZ.GenDrillSlotNc(pelviToCtrl, ref msg);
                // As in the other variants, the line numbers are copied only after GenDrillSlotNc
                // returns normally.
                Phoenix.G.LineNoDropDown.LineNoStres = pelviToCtrl.ProcessParams["LineNoes"];

            }
            catch (Exception ex)
            {
                saveNcMsg = Localizer.LS("MatrixControl.GenerateNcPathFailed", "生成刀路失败，失败原因:") + " " + ex.Message;

                Obledex.Phoenix.LogService.Log.Inner("GenerateNcPathFailed: " + ex.StackTrace);

                return false;
            }
            return bRet;
        }

        /// <summary>
        /// Same flow as the X1X2YZ variant, but built on the MelraNex drill-slot generator.
        /// </summary>
        private bool SolidWoodGeoToMelraNexDrillSlot(ref string msg)
        {
            bool bRet = false;
            try
            {
                // The drill-slot generator is stored through the same base alias as the axis
                // variants.
                SolidWoodNcX1X2YZ solidWoodNcX1X2YZ = new SolidWoodNcMelraNexDrillSlot(pelviToCtrl);
                bRet = solidWoodNcX1X2YZ.GenDrillSlotNc(pelviToCtrl, ref msg);
                Phoenix.G.LineNoDropDown.LineNoStres = pelviToCtrl.ProcessParams["LineNoes"];
            }
            catch (Exception ex)
            {
                saveNcMsg = Localizer.LS("MatrixControl.GenerateNcPathFailed", "生成刀路失败，失败原因:") + " " + ex.Message;

                Obledex.Phoenix.LogService.Log.Inner("GenerateNcPathFailed: " + ex.StackTrace);

                return false;
            }
            return bRet;
        }

        /// <summary>
        /// Same flow as the X1X2YZ variant, but built on the ObleDex generator.
        /// </summary>
        private bool SolidWoodGeoToObleDex(ref string msg)
        {
            bool bRet = false;
            try
            {
                SolidWoodNcX1X2YZ solidWoodNcX1X2YZ = new SolidWoodNcObleDex(pelviToCtrl);
                bRet = solidWoodNcX1X2YZ.GenDrillSlotNc(pelviToCtrl, ref msg);
                // Updates the same LineNoDropDown property as the other variants, so whichever
                // generator ran last sets the list.
                Phoenix.G.LineNoDropDown.LineNoStres = pelviToCtrl.ProcessParams["LineNoes"];
            }
            catch (Exception ex)
            {
                saveNcMsg = Localizer.LS("MatrixControl.GenerateNcPathFailed", "生成刀路失败，失败原因:") + " " + ex.Message;

                Obledex.Phoenix.LogService.Log.Inner("GenerateNcPathFailed: " + ex.StackTrace);

                return false;
            }
            return bRet;
        }


        #endregion
    }
}
