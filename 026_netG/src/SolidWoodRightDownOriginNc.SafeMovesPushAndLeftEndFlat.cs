/*
 * Builds NC program lines for a solid-wood pass: moves to a safety position left or right of a
 * target point, pushes the plate along Y, and can add an end-flattening pass. Each helper appends
 * to one shared StringBuilder and advances the shared block counter iNo, so callers must pass the
 * same builder and counter to keep block numbers in order. Y targets are reduced by the total push
 * distance that PushAction builds up.
 */
using System.Collections.Generic;
using System.Text;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using netMap;
using Obledex.Phoenix.Localization;

namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {
        private static void MoveXYToLeftSafePos(Dictionary<string, dynamic> processParams, double allPushDis,
            Vector3 destPtV,
            ref StringBuilder stringBuilder, ref int iNo, bool isIn = true)
        {
            // isIn picks the plate approach speed for entry moves and the G01 speed otherwise. The
            // X move is written before the Y move.
            double approSpeed = isIn
                ? processParams["PlateApproachingXSpeed"]
                : processParams["G01Speed"];
            NcCode.LinearMoveXFeed(destPtV.X - processParams["LeftSaftyDis"], approSpeed,
                iNo++, ref stringBuilder);
            // Y is shifted back by the pushed distance, e.g. destPtV.Y 500 and allPushDis 120 give
            // Y380.
            NcCode.LinearMoveYFeed(destPtV.Y - allPushDis, processParams["PlateApproachingYSpeed"],
                iNo++, ref stringBuilder);
        }

        private static void MoveXYToRightSafePos(Dictionary<string, dynamic> processParams, double allPushDis,
            Vector3 destPtV,
            ref StringBuilder stringBuilder, ref int iNo, bool isIn = true)
        {
            double approSpeed = isIn
                ? processParams["PlateApproachingXSpeed"]
                : processParams["G01Speed"];
            NcCode.LinearMoveXFeed(destPtV.X + processParams["RightSaftyDis"], approSpeed,
                iNo++, ref stringBuilder);
            NcCode.LinearMoveYFeed(destPtV.Y - allPushDis, processParams["PlateApproachingYSpeed"],
                iNo++, ref stringBuilder);
        }

        private static void PushAction(bool isUseUAxis, double preMaxY, double nextMaxY, ref double curPushDis,
            ref double allPushDis, ref StringBuilder stringBuilder, ref int iNo)
        {
            // preMaxY 300 and nextMaxY 450 push 150. Without the U axis the push is 0, yet M206 is
            // still written with P=0.
            curPushDis = isUseUAxis ? nextMaxY - preMaxY : 0;
            allPushDis += curPushDis;
            if (isUseUAxis)
            {
                // The U move is only written as a comment line.
                stringBuilder.AppendLine("// G91 G00 U" + curPushDis.ToString("0.####"));
            }

            stringBuilder.AppendLine("N" + iNo++ + " M206{P=" + curPushDis.ToString("0.####") + "}");
        }

        private void EndFlatFromPlateLeft(Dictionary<string, dynamic> processParams, double allPushDis,
            double preMaxY, ref StringBuilder stringBuilder, ref int iNo)
        {
            // When disabled, nothing is written and iNo is unchanged.
            if (processParams["IsEnableEndFlat"])
            {
                stringBuilder.AppendLine("N" + iNo++ + " M201");
                NcCode.LinearMoveYFeed(preMaxY - allPushDis, processParams["PlateApproachingYSpeed"], iNo++,
                    ref stringBuilder);
                NcCode.LinearMoveXFeed(processParams["SolidWoodLeftX"], processParams["PlateApproachingSpeed"], iNo++,
                    ref stringBuilder);
                NcCode.LinearMoveXFeed(processParams["SolidWoodRightX"] + processParams["RightSaftyDis"], processParams["G01Speed"],
                    iNo++, ref stringBuilder);
            }
        }
    }
}
