/*
 * Generates NC program blocks for a solid-wood panel: an optional end-flattening pass that runs to
 * the right edge and back, and a move to a target point shifted left by the safety distance. Both
 * methods append to the shared StringBuilder and advance the shared block counter iNo, so each
 * emitted line gets the next N number.
 */
using System.Collections.Generic;
using System.Text;
using netCore;
using netDxf;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;
namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {
        private static void EndFlatFromPlateRight(Dictionary<string, dynamic> processParams, double allPushDis, double preMaxY, ref StringBuilder stringBuilder, ref int iNo)
        {
            // Output is emitted only when IsEnableEndFlat is true; otherwise iNo and the builder
            // stay unchanged.
            if (processParams["IsEnableEndFlat"])
            {
                //开启/关闭压平
                stringBuilder.AppendLine($"N{iNo++} M201");
                //X正方向匀速运行
                NcCode.LinearMoveYFeed(preMaxY - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);
                // Y is first set to preMaxY minus allPushDis (for example 800 − 50 = 750). X then
                // sweeps to SolidWoodRightX and back to SolidWoodLeftX minus LeftSaftyDis.
                NcCode.LinearMoveXFeed(processParams["SolidWoodRightX"], processParams["PlateApproachingSpeed"], iNo++, ref stringBuilder);
                //X负方向匀速运动（板再运行到左极限）；
                NcCode.LinearMoveXFeed(processParams["SolidWoodLeftX"]-processParams["LeftSaftyDis"], processParams["G01Speed"], iNo++, ref stringBuilder);
            }
        }
        private void MoveXYToLeftSafePosWithW(Dictionary<string, dynamic> processParams, Vector3 destPtV, ref StringBuilder stringBuilder, ref int iNo, ref double curY, bool isIn = true)
        {
            // When isIn is true the X approach feed is used; when it is false the general G01 feed
            // is used.
            double speed = isIn ? processParams["PlateApproachingXSpeed"] : processParams["G01Speed"];
            // The X target is offset left by LeftSaftyDis and printed with at most four decimals,
            // so 120.5 − 10 prints as 110.5.
            stringBuilder.AppendLine($"N{iNo++} G01 {AxisNameX}{(destPtV.X-processParams["LeftSaftyDis"]).ToString("0.####")} F{speed.ToString("0.####")}");
            // The Y move is emitted after the X move, through LineToYWithW, which receives curY by
            // ref.
            LineToYWithW(processParams,destPtV.Y,processParams["PlateApproachingYSpeed"],ref stringBuilder,ref iNo,ref curY);
        }
    }
}
