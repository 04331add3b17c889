/*
 * Writes numbered NC blocks that move the Y axis from curY to y, splitting the move at
 * processParams["ActiveUpperLimitY"]. At or below that limit Y moves, and the axis named by
 * AxisNameV, when given, gets the same value in the same block. Above the limit only that named
 * axis moves. A climb that crosses the limit first stops Y just under it and emits M218. Each
 * block takes the next iNo, and curY ends at y so successive calls chain.
 */
using System.Collections.Generic;
using System.Text;

namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {
        #region 将Y值(相对坐标系)转化为NC代码Y值(绝对坐标系)
        /// <summary>
        /// processParams must hold "ActiveUpperLimitY", or the lookup throws KeyNotFoundException;
        /// because the values are dynamic, the comparisons and subtraction are resolved at run
        /// time.
        /// </summary>
        public static void NcCodeYWithW(string GCode, Dictionary<string, dynamic> processParams, double y, string AxisNameV, string suffix, ref StringBuilder stringBuilder, ref int iNo, ref double curY)
        {
            #region 变量
            // Puts the stop point just inside the limit rather than on it; 0.0001 is also the
            // smallest step that "0.####" formatting still prints.
            double offSetY = 0.0001;
            #endregion

            #region 主代码
            if (curY < y)
            {
                // Example: limit 1200, curY 1000, y 1500, GCode "G01", AxisNameV "V", suffix
                // "F5000", iNo 10 writes "N10 G01 Y1199.9999 V1199.9999 F5000", "N11 M218" and
                // "N12 G01 V1500 F5000", leaving iNo at 13.
                if (curY <= processParams["ActiveUpperLimitY"] && y > processParams["ActiveUpperLimitY"])
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}{2} {4}", iNo++, GCode, (processParams["ActiveUpperLimitY"] - offSetY).ToString("0.####"), AxisNameV, suffix));
                        stringBuilder.AppendLine(string.Format("N{0} M218", iNo++));
                        stringBuilder.AppendLine(string.Format("N{0} {1} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                    else
                    {
                        // With no AxisNameV the climb ends at the limit after M218, and no block
                        // reaches y.
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}", iNo++, GCode, (processParams["ActiveUpperLimitY"] - offSetY).ToString("0.####"), suffix));
                        stringBuilder.AppendLine(string.Format("N{0} M218", iNo++));
                    }
                }
                else if (curY > processParams["ActiveUpperLimitY"])
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        // Both ends are above the limit, so only the named axis moves; with no
                        // name nothing is written, but iNo is unchanged.
                        stringBuilder.AppendLine(string.Format("N{0} {1} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}", iNo++, GCode, y.ToString("0.####"), suffix));
                    }
                }
            }
            else if (curY > y)
            {
                // Coming down across the limit, the named axis first drops alone to just under the
                // limit, then Y and that axis move together to y.
                if (curY > processParams["ActiveUpperLimitY"] && y <= processParams["ActiveUpperLimitY"])
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {3}{2} {4}", iNo++, GCode, (processParams["ActiveUpperLimitY"] - offSetY).ToString("0.####"), AxisNameV, suffix));
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}", iNo++, GCode, y.ToString("0.####"), suffix));
                    }
                }
                else if (curY <= processParams["ActiveUpperLimitY"])
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}", iNo++, GCode, y.ToString("0.####"), suffix));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                }
            }
            else
            {
                // No Y change; the block is still written, and the limit decides whether Y appears
                // in it.
                if (curY <= processParams["ActiveUpperLimitY"])
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} Y{2} {3}", iNo++, GCode, y.ToString("0.####"), suffix));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(AxisNameV))
                    {
                        stringBuilder.AppendLine(string.Format("N{0} {1} {3}{2} {4}", iNo++, GCode, y.ToString("0.####"), AxisNameV, suffix));
                    }
                }
            }
            // Set even when no block was written, so the next call compares against this target.
            curY = y;
            #endregion
        }
        #endregion
    }
}
