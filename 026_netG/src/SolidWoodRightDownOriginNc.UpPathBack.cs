/*
 * Emits CNC program lines into a shared StringBuilder that return the tool along an upper path and
 * then retreat it to a safe position. Each emitted block takes the next number from iNo, which is
 * passed by ref so numbering continues across calls. The one-direction variant walks the points in
 * reverse, retreats to the side opposite the cut direction, and then adds rapid Y and X moves
 * outside the points' extent. The other variant walks the points in normal order and retreats to
 * the side matching the cut direction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using netDxf;
using netDxf.Entities;
using netCore;
using netModel;

using Obledex.Phoenix.Localization;

namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {
        private void UpPathBackOneDir(Dictionary<string, dynamic> processParams, List<Vector3> upPathPoints, double allPushDis, string downNo, ref StringBuilder stringBuilder, ref int iNo)
        {
            stringBuilder.AppendLine("N" + (iNo++) + " M201");
            GenPathReverseOrder(processParams, allPushDis, upPathPoints, ref stringBuilder, ref iNo);
            // The reversed walk ends at the first list point, so the retreat starts there; an
            // empty list throws here.
            var lastPoint = upPathPoints[0];

            stringBuilder.AppendLine("// OneDir + 4 LineNo:" + downNo);
            if (processParams["LeftCutDirection"])
            {
                MoveXYToRightSafePos(processParams, allPushDis, lastPoint, ref stringBuilder, ref iNo, false);
            }
            else
            {
                MoveXYToLeftSafePos(processParams, allPushDis, lastPoint, ref stringBuilder, ref iNo, false);
            }
            var minY = upPathPoints.Min(p => p.Y);
            // Clears the lowest path point by the push distance plus one tool diameter; minY 100,
            // allPushDis 5, ToolRadius 3 gives Y89.
            stringBuilder.AppendLine("N" + (iNo++) + " G00 Y" + (minY - allPushDis - 2 * processParams["ToolRadius"]).ToString("0.####"));
            
            //可选优化指令
            if (processParams["LeftCutDirection"])
            {
                var minX = upPathPoints.Min(p => p.X);
                // Takes X past the leftmost point by LeftSaftyDis; "0.####" keeps at most four
                // decimals.
                stringBuilder.AppendLine("N" + (iNo++) + " G00 X" + (minX - processParams["LeftSaftyDis"]).ToString("0.####"));
            }
            else
            {
                var maxX = upPathPoints.Max(p => p.X);
                stringBuilder.AppendLine("N" + (iNo++) + " G00 X" + (maxX + processParams["RightSaftyDis"]).ToString("0.####"));
            }
        }

        private void UpPathBack(Dictionary<string, dynamic> processParams, List<Vector3> upPathPoints, double allPushDis, string downNo, ref StringBuilder stringBuilder, ref int iNo)
        {
            stringBuilder.AppendLine("N" + (iNo++) + " M201");
            GenPathNormalOrder(processParams, allPushDis, upPathPoints, ref stringBuilder, ref iNo);
            // The normal-order walk ends at the last list point, so the retreat starts there.
            var lastPoint = upPathPoints[upPathPoints.Count - 1];

            stringBuilder.AppendLine("// 4LineNo:" + downNo);
            // Unlike the one-direction variant, the retreat side here matches the cut direction,
            // and no extra Y or X moves follow.
            if (processParams["LeftCutDirection"])
            {
                MoveXYToLeftSafePos(processParams, allPushDis, lastPoint, ref stringBuilder, ref iNo, false);
            }
            else
            {
                MoveXYToRightSafePos(processParams, allPushDis, lastPoint, ref stringBuilder, ref iNo, false);
            }
        }
    }
}
