/*
 * Appends NC blocks for an upper-surface path to the shared StringBuilder, numbering each with iNo
 * and tracking the current position through the ref values. The forward variant writes M201, cuts
 * the points in order, then retreats from the last point to the side chosen by LeftCutDirection.
 * The one-direction variant cuts in reverse and retreats to the opposite side. It then lowers Y
 * below the path and rapids X clear of the path's outermost point.
 */
using netDxf;
using netDxf.Entities;
using netModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace netG
{
    #region 右下脚原点NC切割件
    public partial class SolidWoodRightDownOriginNc
    {
        #region UpPathBackWithW
        /// <summary>
        /// 上表面往复
        /// </summary>
        /// <param name="processParams"></param>
        /// <param name="upPathPoints"></param>
        /// <param name="stringBuilder"></param>
        /// <param name="iNo"></param>
        /// <param name="curX"></param>
        /// <param name="curY"></param>
        private void UpPathBackWithW(Dictionary<string, dynamic> processParams, List<Vector3> upPathPoints, string downNo, ref StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY)
        {
            // iNo is post-incremented, so each block gets its number and the next block gets the
            // following one.
            stringBuilder.AppendLine("N" + iNo++ + " M201");
            GenPathNormalOrderWithW(processParams, upPathPoints, ref stringBuilder, ref iNo, ref curX, ref curY);
            // Reading the last point requires a non-empty point list.
            var endPoint = upPathPoints[upPathPoints.Count - 1];
            // The downNo label is written as an NC comment line ahead of the retreat moves.
            stringBuilder.AppendLine("// 4LineNo:" + downNo);
            // The retreat receives curY but not curX, so only the Y position is passed back from
            // these moves.
            if (processParams["LeftCutDirection"]) MoveXYToLeftSafePosWithW(processParams, endPoint, ref stringBuilder, ref iNo, ref curY, true);
            else MoveXYToRightSafePosWithW(processParams, endPoint, ref stringBuilder, ref iNo, ref curY, true);
        }
        #endregion
        #region UpPathBackOneDirWithW
        /// <summary>
        /// 上表面往回,换刀4号线
        /// </summary>
        /// <param name="processParams"></param>
        /// <param name="upPathPoints"></param>
        /// <param name="downNo"></param>
        /// <param name="stringBuilder"></param>
        /// <param name="iNo"></param>
        /// <param name="curX"></param>
        /// <param name="curY"></param>
        private void UpPathBackOneDirWithW(Dictionary<string, dynamic> processParams, List<Vector3> upPathPoints, string downNo, ref StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY)
        {
            stringBuilder.AppendLine("N" + iNo++ + " M201");
            // Cutting in reverse ends at upPathPoints[0], which is why the retreat uses the start
            // point and swaps sides.
            GenPathReverseOrderWithW(processParams, upPathPoints, ref stringBuilder, ref iNo, ref curX, ref curY);
            var startPoint = upPathPoints[0];
            stringBuilder.AppendLine("// OneDir + 4 LineNo:" + downNo);
            //先回到  开始点所在侧
            if (processParams["LeftCutDirection"]) MoveXYToRightSafePosWithW(processParams, startPoint, ref stringBuilder, ref iNo, ref curY, true);
            else MoveXYToLeftSafePosWithW(processParams, startPoint, ref stringBuilder, ref iNo, ref curY, true);
            //需要降到 路径图元最下点的 减去 两倍刀半径  的位置
            double newdy = upPathPoints.Min(p => p.Y) - processParams["ToolRadius"] * 2;
            // Example: lowest Y 10 and ToolRadius 3 gives newdy 4, one full tool diameter below
            // the path.
            MoveToYWithW(processParams, newdy, ref stringBuilder, ref iNo, ref curY);
            //移动到 qx
            if (processParams["LeftCutDirection"])
            {
                var limitX = upPathPoints.Min(p => p.X);
                // Example: leftmost X 50 and LeftSaftyDis 20 gives X30, formatted with at most
                // four decimals.
                stringBuilder.AppendLine("N" + iNo++ + " G00 " + AxisNameX + (limitX - processParams["LeftSaftyDis"]).ToString("0.####"));
            }
            else
            {
                var limitX = upPathPoints.Max(p => p.X);
                // Mirror case: rightmost X plus RightSaftyDis.
                stringBuilder.AppendLine("N" + iNo++ + " G00 " + AxisNameX + (limitX + processParams["RightSaftyDis"]).ToString("0.####"));
            }
        }
        #endregion
    }
    #endregion
}
