/*
 * Emits a left end-face pass for solid wood when IsEnableEndFlat is true, appending numbered lines
 * to the shared builder. Each line takes iNo and then increments it, so numbering stays continuous
 * with the caller. Y positioning goes through LineToYWithW before the two X moves.
 */
using System;
using System.Collections.Generic;
using System.Text;
using netCore;
using System.Security.Cryptography;
using NceCrcHelper;
using netDxf.Entities;
using netModel;
using netG;

namespace netG
{
    /// <summary>
    /// 实木右下角原点工艺
    /// </summary>
    public partial class SolidWoodRightDownOriginNc
    {
        #region 公用方法

        /// <summary>
        /// 左端面具体的执行过程 试用于实木加工
        /// </summary>
        private void EndFlatFromPlateLeftWithW(Dictionary<string, dynamic> processParams, double preMaxY, ref StringBuilder stringBuilder, ref int iNo, ref double curY)
        {
            //是否启用左端面
            if (processParams["IsEnableEndFlat"])
            {
                // Post-increment, e.g. iNo 10 writes N10 and leaves 11.
                stringBuilder.AppendLine("N" + iNo++ + " M201");

                LineToYWithW(processParams, preMaxY, processParams["PlateApproachingYSpeed"],
                             ref stringBuilder, ref iNo, ref curY);
                // Approaches the left edge; "0.####" keeps at most four decimals, e.g. 12.5 gives
                // "12.5".
                string singleG = String.Format("N{0} G01 {1}{2} F{3}", iNo++, AxisNameX,
                                processParams["SolidWoodLeftX"].ToString("0.####"),
                                 processParams["PlateApproachingSpeed"]);
                stringBuilder.AppendLine(singleG);

                // Feeds past the right edge by the safety distance, e.g. 800 + 5 gives X805.
                singleG = String.Format("N{0} G01 {1}{2} F{3}", iNo++, AxisNameX,
                    (processParams["SolidWoodRightX"] + processParams["RightSaftyDis"]).ToString("0.####"),
                    processParams["G01Speed"]);
                stringBuilder.AppendLine(singleG);
            }
        }
        #endregion
    }
}
