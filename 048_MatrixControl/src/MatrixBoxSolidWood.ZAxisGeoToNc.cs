#region Imports
//system
using System.Windows;
//wpf
using System.Windows.Controls;
//zmap
using netMap;
//g
using netG;
#endregion

namespace MatrixControl
{
    /// <summary>
    /// MatrixBoxSolidWood.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// Picks the NC generation path from ProcessParams["GenNcAlgoType"]. A value of 1 uses the
        /// closed polylines in NewLeftPolylines and NewRightPolylines. A value of 0 uses the
        /// LeftToRigth and RightToLeft entries. Any other value returns false and leaves msg
        /// unchanged. The result is the generator's return value, written to
        /// pelviToCtrl.CurFileName.
        /// </summary>
        private bool SolidWoodGeoToNc(ref string msg)
        {
            SolidWoodNc solidWoodNc = new SolidWoodNc();
            // The 1 branch passes msg by ref, so the generator sees the caller's text. The 0
            // branch passes it as out, so the generator must overwrite it.
            if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 1)
                return solidWoodNc.GenClosedPolylinePointsNc(pelviToCtrl,
                                                             pelviToCtrl.ProcessParams["NewLeftPolylines"], pelviToCtrl.ProcessParams["NewRightPolylines"],
                                                             pelviToCtrl.CurFileName, ref msg);
            else if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 0)
                return solidWoodNc.GenPolylinePointsNc(pelviToCtrl,
                                                       pelviToCtrl.ProcessParams["LeftToRigth"], pelviToCtrl.ProcessParams["RightToLeft"],
                                                       pelviToCtrl.CurFileName, out msg);
            else
                return false;

        }

        /// <summary>
        /// Double-Z counterpart of SolidWoodGeoToNc, with the same key dispatch and the same false
        /// result for unknown algorithm types.
        /// </summary>
        private bool SolidWoodGeoToNcDoubleZ(ref string msg)
        {
            CSolidWoodDoubleZNc solidWoodNc = new CSolidWoodDoubleZNc();
            if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 1)
            {
                // Closed-polyline input is identical to the single-Z path. Only the generator
                // class differs.
                return solidWoodNc.GenClosedPolylinePointsNc(pelviToCtrl,
                                                             pelviToCtrl.ProcessParams["NewLeftPolylines"],
                                                             pelviToCtrl.ProcessParams["NewRightPolylines"],
                                                             pelviToCtrl.CurFileName, ref msg);
            }
            else if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 0)
                return solidWoodNc.GenPolylinePointsNc(pelviToCtrl,
                                                       pelviToCtrl.ProcessParams["LeftToRigth"], pelviToCtrl.ProcessParams["RightToLeft"],
                                                       pelviToCtrl.ProcessParams["LeftIntersections"], pelviToCtrl.ProcessParams["RightIntersections"],
                                                       pelviToCtrl.CurFileName, ref msg);
            else
                return false;

        }


    }
}
