/*
 * Generates NC tool paths for the solid-wood control page. UpdateMachiningType reads the machining
 * type from the framework's global object store and stores it on the control. GenerateNcPath
 * relies on that stored value and on the global working mode to pick a generator. Each generator
 * reads the shared ProcessParams and the current file name, and reports errors through the
 * saveNcMsg ref string. After generation, the line numbers left in ProcessParams are copied to the
 * line-number drop-down.
 */
using netG;
using netMap;
using System;
using System.Text;
using System.Windows.Controls;
using Obledex.Phoenix.Localization;
using Phoenix = Obledex.Phoenix.Framework.Phoenix;

namespace MatrixControl
{
    /// <summary>
    /// Partial class.
    /// 实木控制页面.作为实木控制界面的总控制器
    /// </summary>
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// Captures an optional signed decimal, such as "-12.5" or "30". Because the whole group is
        /// optional, the pattern also matches an empty string.
        /// </summary>
        private static string curWorkpieceCoorPattern = @"(-?\d+\.?\d*)?";

        #region Geo Edit

        // Get the current machining type. 
        bool UpdateMachiningType()
        {
            object machiningType;
            // On a failed lookup the method logs and returns false, and MachiningType keeps its
            // previous value.
            if (!Phoenix.TryGetObject("#SolidW.MachiningType", out machiningType))
            {
                Obledex.Phoenix.LogService.Log.Inner("Failed to get value of #SolidW.MachiningType.");
                return false;
            }
            // The stored object must be a boxed MachiningType, or the cast throws.
            this.MachiningType = (MachiningType)machiningType;
            switch (this.MachiningType)
            {
                case MachiningType.SolidWoodSeg:
                case MachiningType.Countertop:
                    return true;
                default:
                    Obledex.Phoenix.LogService.Log.Inner("Not surpported machining type.");
                    return false;
            }
        }

        #region 生成加工路径

        // Generate nc paths.
        bool GenerateNcPath(ref string saveNcMsg)
        {
            try
            {
                bool isSuccess = false;

                WorkingMode workingMode = (WorkingMode)Phoenix.G.SolidW.WorkingMode;
                // Set before dispatch so every generator sees the MelraNex flag in ProcessParams.
                pelviToCtrl.ProcessParams["IsMelraNex"] = customType == SolidWoodCustomerTypeFlags.MelraNex;

                switch (this.MachiningType)
                {
                    case MachiningType.SolidWoodSeg:
                        int segmentNum = 0;
                        StringBuilder weiLiao = new StringBuilder();
                        // The dual-station heavy-board mode uses the static single-piece
                        // generator. Every other mode builds a right-down-origin generator
                        // instance.
                        if (workingMode == WorkingMode.双工位重型整板机肩铰孔加工)
                        {
                            isSuccess = SolidWoodSinglePieceAutoPathNc.GenNc(pelviToCtrl.ProcessParams, pelviToCtrl.CurFileName, ref saveNcMsg, ref weiLiao, ref segmentNum);
                        }
                        else
                        {
                            SolidWoodRightDownOriginNc rightDownNc = new SolidWoodRightDownOriginNc();
                            isSuccess = rightDownNc.GenNc(pelviToCtrl.ProcessParams, pelviToCtrl.CurFileName, ref saveNcMsg, ref weiLiao, ref segmentNum);
                        }
                        break;
                    case MachiningType.Countertop:
                        isSuccess = workingMode == WorkingMode.双工位重型整板机肩铰孔加工 ?
                            SingleCountertopNcGenerator.GenSinglePieceNc(pelviToCtrl.ProcessParams, pelviToCtrl.CurFileName, ref saveNcMsg) :
                            SingleCountertopNcGenerator.GenNc(pelviToCtrl.ProcessParams, pelviToCtrl.CurFileName, ref saveNcMsg);
                        break;
                    // Any other type leaves isSuccess false, but the line numbers are still copied
                    // below.
                    default:
                        break;
                }

                Phoenix.G.LineNoDropDown.LineNoStres = pelviToCtrl.ProcessParams["LineNoes"];
                return isSuccess;
            }
            catch (Exception ex)
            {
                // Any exception from a generator is turned into a localized prefix plus the
                // exception message. Only the stack trace is logged.
                saveNcMsg = Localizer.LS("MatrixControl.GenerateNcPathFailed", "生成刀路失败，失败原因:") + " " + ex.Message;
                Obledex.Phoenix.LogService.Log.Inner("GenerateNcPathFailed: " + ex.StackTrace);
                return false;
            }
        }
        #endregion

        #endregion
    }
}
