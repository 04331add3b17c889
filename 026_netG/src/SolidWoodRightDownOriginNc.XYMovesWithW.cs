/*
 * Emits numbered G-code lines for straight XY moves in which the Y value goes into the Y word only
 * while the path is at or below an active upper Y limit; above it, only the V axis word carries
 * the value, if a V axis name is given. The three private wrappers read that limit from
 * processParams, fix the G word and optional feed, and hand off to the static NcCodeXYWithW. That
 * method compares the caller's current position with the target and splits any move that crosses
 * the limit at an interpolated point just below it. The line counter and current X/Y are shared
 * through ref parameters and advanced on every call, so calls must follow the path order.
 */
using System.Collections.Generic;
using System.Text;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Log;

namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {

        /// <summary>
        /// 在xy上的直线插补，当跨越活动上限线时，处理方式。
        /// </summary>
        private void MoveToXYWithW(string GCode, Dictionary<string, object> processParams, double x, double y, ref StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY)
        {
            // Always emits a rapid G00 with no suffix; processParams must hold "ActiveUpperLimitY"
            // with a value the dynamic binder can convert to double, or the lookup or conversion
            // throws.
            NcCodeXYWithW("G00", (dynamic)processParams["ActiveUpperLimitY"], x, y, "", AxisNameX, AxisNameV, ref stringBuilder, ref iNo, ref curX, ref curY);
        }

        private void LineToXYWithW(Dictionary<string, object> processParams, double x, double y, ref StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY)
        {
            // Linear G01 move with an empty suffix, so no feed word is written.
            NcCodeXYWithW("G01", (dynamic)processParams["ActiveUpperLimitY"], x, y, "", AxisNameX, AxisNameV, ref stringBuilder, ref iNo, ref curX, ref curY);
        }

        private void LineToXYFWithW(Dictionary<string, object> processParams, double x, double y, double f, ref StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY)
        {
            // The feed is appended as "F" plus f's default string form, e.g. f = 3000 gives
            // "F3000".
            NcCodeXYWithW("G01", (dynamic)processParams["ActiveUpperLimitY"], x, y, "F" + f, AxisNameX, AxisNameV, ref stringBuilder, ref iNo, ref curX, ref curY);
        }

        /// <summary>
        /// Builds each line as "N&lt;iNo&gt; &lt;GCode&gt; &lt;X word&gt;" plus optional Y and V
        /// words and the suffix, with coordinates formatted to at most four decimals; an empty
        /// suffix leaves a trailing space.
        /// </summary>
        public static void NcCodeXYWithW(string GCode, double activeUpperLimitY, double x, double y, string suffix, string axisNameX, string axisNameV, ref StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY)
        {
            // The split point sits 0.0001 below the limit, so it still falls on the "at or below"
            // side and can carry a Y word.
            double offsetY = 0.0001d;
            if (curY < y)
            {

                // Upward crossing: for example, curX 0, curY 0, x 10, y 200 and limit 100 give
                // temX = 99.9999*10/200 ≈ 5, so the move is cut near (5, 99.9999).
                if (curY <= activeUpperLimitY && y > activeUpperLimitY)
                {
                    //  求出切线点坐标值
                    double temX = ((activeUpperLimitY - offsetY - curY) * (x - curX)) / (y - curY) + curX;

                    if (!string.IsNullOrEmpty(axisNameV))
                    {
                        // The first line reaches the split point with Y and V both set to limit
                        // minus offset, then M218 is emitted, then the target line omits Y and
                        // gives only X and V.
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}{4} {6}", iNo++, GCode, axisNameX, temX.ToString("0.####"), (activeUpperLimitY - offsetY).ToString("0.####"), axisNameV, suffix));          // 直线切线点插补
                        stringBuilder.AppendLine(string.Format("N{0} M218", iNo++));
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));            // 直线下一个插补点插补
                    }
                    else
                    {
                        // Without a V axis the final line carries only X, so the target y is not
                        // written at all.
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}", iNo++, GCode, axisNameX, temX.ToString("0.####"), (activeUpperLimitY - offsetY).ToString("0.####"), suffix));          // 直线切线点插补
                        stringBuilder.AppendLine(string.Format("N{0} M218", iNo++));
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {4}", iNo++, GCode, axisNameX, x.ToString("0.####"), suffix));            // 直线下一个插补点插补
                    }

                }
                else if (curY > activeUpperLimitY)
                {
                    //直线，一次走完
                    if (!string.IsNullOrEmpty(axisNameV))
                    {
                        // Both ends are above the limit, so Y is left out and only V receives y.
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {4}", iNo++, GCode, axisNameX, x.ToString("0.####"), suffix));
                    }
                }
                else
                {
                    // Both ends are at or below the limit, so Y and V get the same value in one
                    // line.
                    if (!string.IsNullOrEmpty(axisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), suffix));
                    }
                }
            }
            else if (curY > y)
            {
                // Downward crossing. The split point uses the same interpolation, but no M218 line
                // is emitted between the two segments.
                if (curY > activeUpperLimitY && y <= activeUpperLimitY)
                {
                    double temX = ((activeUpperLimitY - offsetY - curY) * (x - curX)) / (y - curY) + curX;

                    if (!string.IsNullOrEmpty(axisNameV))
                    {
                        // The segment to the split point writes V only, with no Y word; the
                        // following line to the target writes both Y and V.
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {5}{4} {6}", iNo++, GCode, axisNameX, temX.ToString("0.####"), (activeUpperLimitY - offsetY).ToString("0.####"), axisNameV, suffix));          // 直线切线点插补
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));            // 直线下一个插补点插补
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {4}", iNo++, GCode, axisNameX, temX.ToString("0.####"), suffix));          // 直线切线点插补
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), suffix));            // 直线下一个插补点插补
                    }

                }
                else
                {
                    // Not crossing while moving down means both ends are on the same side, so
                    // testing curY alone picks the side.
                    if (curY <= activeUpperLimitY)
                    {
                        if (!string.IsNullOrEmpty(axisNameV))
                        {
                            stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));
                        }
                        else
                        {
                            stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), suffix));
                        }
                    }
                    else
                    {
                        // Both ends are above the limit: Y is omitted, as in the upward case.
                        if (!string.IsNullOrEmpty(axisNameV))
                        {
                            stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));
                        }
                        else
                        {
                            stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {4}", iNo++, GCode, axisNameX, x.ToString("0.####"), suffix));
                        }
                    }
                }
            }
            else
            {
                // Pure X move (curY equals y); curY alone decides whether a Y word is written.
                if (curY <= activeUpperLimitY)
                {
                    if (!string.IsNullOrEmpty(axisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} Y{4} {5}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), suffix));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(axisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {5}{4} {6}", iNo++, GCode, axisNameX, x.ToString("0.####"), y.ToString("0.####"), axisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {2}{3} {4}", iNo++, GCode, axisNameX, x.ToString("0.####"), suffix));
                    }
                }
            }

            // Updates the caller's tracked position to the target so the next call measures its
            // crossing from here; the split point is never stored.
            curY = y;
            curX = x;
        }

    }
}
