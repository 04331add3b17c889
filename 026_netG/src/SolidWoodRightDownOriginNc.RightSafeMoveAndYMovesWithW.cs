/*
 * Emits NC blocks that move the tool to a point offset right by a safety distance, X first and
 * then Y, plus Y-move helpers. Each Y move goes through NcCodeYWithW on AxisNameV, sharing the
 * block counter iNo and tracked curY by reference.
 */
using System.Collections.Generic;
using System.Text;
using netDxf;
using Vector3 = netDxf.Vector3;

namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {

        #region 横纵坐标同时移动，右侧向下
        /// <summary>
        /// 横纵坐标移动到右侧安全位置(带W),进刀
        /// </summary>
        private void MoveXYToRightSafePosWithW(Dictionary<string, object> processParams, Vector3 destPtV, ref StringBuilder stringBuilder, ref int iNo, ref double curY,bool isIn = true)
        {
            // The feed is PlateApproachingXSpeed when entering and G01Speed otherwise.
            double speed = (dynamic)(isIn ? processParams["PlateApproachingXSpeed"] : processParams["G01Speed"]);
            // X is the target plus RightSaftyDis, so 100 + 5 writes 105, and the block number is
            // used before iNo increments.
            stringBuilder.AppendLine(string.Format("N{0} G01 {1}{2} F{3}", iNo++, AxisNameX, (destPtV.X + (dynamic)processParams["RightSaftyDis"]).ToString("0.####"), speed.ToString("0.####")));
            // The Y leg uses PlateApproachingYSpeed whatever isIn is.
            LineToYWithW(processParams, destPtV.Y, (dynamic)processParams["PlateApproachingYSpeed"], ref stringBuilder, ref iNo, ref curY);
        }

        private void MoveToYWithW(Dictionary<string, object> processParams, double y, ref StringBuilder stringBuilder, ref int iNo, ref double curY)
        {
            // Passes an empty feed word for the rapid G00 move.
            NcCodeYWithW("G00",processParams,y,AxisNameV,"", ref stringBuilder, ref iNo, ref curY);
        }

        private void LineToYWithW(Dictionary<string, object> processParams, double y, ref StringBuilder stringBuilder, ref int iNo, ref double curY)
        {
            NcCodeYWithW("G01", processParams,y, AxisNameV, "",  ref stringBuilder, ref iNo, ref curY);
        }

        private void LineToYWithW(Dictionary<string, object> processParams, double y,double speed, ref StringBuilder stringBuilder, ref int iNo, ref double curY)
        {
            // The feed keeps up to four decimals, so 1200.5 becomes "F1200.5".
            NcCodeYWithW("G01", processParams, y, AxisNameV, "F" + speed.ToString("0.####"), ref stringBuilder, ref iNo, ref curY);
        }
        #endregion
    }
}
