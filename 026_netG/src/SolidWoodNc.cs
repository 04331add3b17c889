/*
 * Turns paired left-to-right and right-to-left cutting polylines into a numbered NC program and
 * writes it to ncPath. It first checks that the map has features and that the target directory
 * exists, then emits a header move. For each left-to-right polyline it cuts that line forward;
 * when the line is open, it also cuts the return polyline that starts at the line's end point.
 * Between passes the U axis steps by the height difference to the next pass plus clearance, and
 * the running total of those steps is subtracted from every later Y. An optional end-flat cut
 * follows the last pass, and M30 closes the program.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using netCore;
using netMap;
using netDxf;
using System.IO;
using System.Linq;
using Obledex.Phoenix.Log;
using Obledex.Phoenix.Localization;


namespace netG
{
    public partial class SolidWoodNc
    {
        /// <summary>
        /// 根据连接后前后顺次连接线段列表生成NC代码文件
        /// </summary>
        public bool GenPolylinePointsNc(IxneNia map, List<CFeature> lToRLines, List<CFeature> rToLLines, string ncPath, out string msg)
        {
            // Both line lists must be non-empty and hold CPolyline shapes, because the header and
            // the loop index element 0 and use the cast result without a null check.
            bool bSuccess = false;

            // msg is an out parameter, so it is set before each early return; no file is written
            // in these cases.
            if (map.Features.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return bSuccess;
            }

            if (!netCore.FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return bSuccess;
            }

            StringBuilder sb = new StringBuilder();
            // dTotalVOffsetLen sums every U step emitted so far, and each Y written afterwards has
            // it subtracted; after a 22.5 step, a point at Y 40 is output as 17.5.
            double dPrefabOffsetlen = 0;
            double dTotalVOffsetLen = 0;

            // order is the N block number and is post-incremented on every emitted line, so blocks
            // run 0, 1, 2 and so on without gaps.
            int order = 0;
            // The points are sorted by Y ascending, so the last element holds the highest Y of the
            // first right-to-left polyline.
            List<Vector3> sortPnts = netMap.CGeoUtil.DeepCopy((rToLLines[0].Shape as CPolyline).Points);
            sortPnts = sortPnts.OrderBy(p => p.Y).ToList();
            double dFirstMaxY = sortPnts[sortPnts.Count - 1].Y;

            sb.AppendLine($"N{order++} M199");
            // This is a relative rapid move. X backs off by LeftSaftyDis, and Y drops below that
            // highest Y by 2.5 tool radii; with a highest Y of 20 and a radius of 3, the Y word is
            // -27.5.
            sb.AppendLine($"N{order++} G91 G00 X" + (-(double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture) + " Y" + (-dFirstMaxY - (double)map.ProcessParams["ToolRadius"] * 2.5).ToString("0.0000", CultureInfo.InvariantCulture));
            // U is set absolutely to AnchorPointU before the first pass.
            sb.AppendLine($"N{order++} G90 G00 U" + ((double)map.ProcessParams["AnchorPointU"]).ToString("0.0000", CultureInfo.InvariantCulture));
            sb.AppendLine($"N{order++} M200");

            CPolyline lToRLine = lToRLines[0].Shape as CPolyline;
            Vector3 lp = lToRLine.Points[lToRLine.Points.Count - 1];
            Vector3 sp = lToRLine.Points[0];
            CPolyline rToLLine = new CPolyline();
            bool bLtoRLoop = false; // 从左到右线段是否首尾点一致

            // Each iteration is one pass: the forward line, then either its return line or, for a
            // closed line, a retreat to the start.
            for (int i = 0; i < lToRLines.Count; ++i)
            {
                lToRLine = lToRLines[i].Shape as CPolyline;
                lp = lToRLine.Points[lToRLine.Points.Count - 1];
                sp = lToRLine.Points[0];
                bLtoRLoop = lp.Equals(sp);

                if (!bLtoRLoop)
                {
                    // This search finds the return polyline whose first point equals this line's
                    // end. If none matches, the loop leaves rToLLine set to the last entry of
                    // rToLLines.
                    for (int j = 0; j < rToLLines.Count; ++j)
                    {
                        rToLLine = rToLLines[j].Shape as CPolyline;
                        if (rToLLine.Points[0].Equals(lp))
                        {
                            break;
                        }
                    }
                }

                sb.AppendLine($"N{order++} M201");
                // The approach point sits LeftSaftyDis left of the start, at the start's shifted
                // Y, and cutter compensation (G42 D1) is switched on only after reaching it.
                string str = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", order++, (lToRLine.Points[0].X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (lToRLine.Points[0].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture));
                sb.AppendLine(str);
                sb.AppendLine($"N{order++} G42 D1");
                for (int j = 0; j < lToRLine.Points.Count; ++j)
                {
                    // The first point is fed at PlateApproachingSpeed and the second at G01Speed.
                    // Later points carry no F word, so they run at the last feed given.
                    if (j == 0)
                    {
                        str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", order++, lToRLine.Points[j].X.ToString("0.0000", CultureInfo.InvariantCulture), (lToRLine.Points[j].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture), ((Dictionary<string, object>)map.ProcessParams)["PlateApproachingSpeed"]);
                    }
                    else if (j == 1)
                    {
                        str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", order++, lToRLine.Points[j].X.ToString("0.0000", CultureInfo.InvariantCulture), (lToRLine.Points[j].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture), ((Dictionary<string, object>)map.ProcessParams)["G01Speed"]);
                    }
                    else
                        str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", order++, lToRLine.Points[j].X.ToString("0.0000", CultureInfo.InvariantCulture), (lToRLine.Points[j].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(str);
                }
                // Compensation is cancelled after the forward cut, so the move out to the right
                // safety point runs without it.
                sb.AppendLine($"N{order++} G40");

                if (!bLtoRLoop)
                {
                    // The tool leaves the end point by RightSaftyDis to the right, then enables
                    // compensation again for the return cut, which uses the same feed pattern as
                    // the forward cut.
                    str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", order++, (lp.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (lp.Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(str);
                    sb.AppendLine($"N{order++} G42 D1");
                    for (int j = 0; j < rToLLine.Points.Count; ++j)
                    {
                        if (j == 0)
                        {
                            str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", order++, rToLLine.Points[j].X.ToString("0.0000", CultureInfo.InvariantCulture), (rToLLine.Points[j].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture), ((Dictionary<string, object>)map.ProcessParams)["PlateApproachingSpeed"]);
                        }
                        else if (j == 1)
                        {
                            str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", order++, rToLLine.Points[j].X.ToString("0.0000", CultureInfo.InvariantCulture), (rToLLine.Points[j].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture), ((Dictionary<string, object>)map.ProcessParams)["G01Speed"]);
                        }
                        else
                            str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", order++, rToLLine.Points[j].X.ToString("0.0000", CultureInfo.InvariantCulture), (rToLLine.Points[j].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture));
                        sb.AppendLine(str);
                    }
                    sb.AppendLine($"N{order++} G40");

                    // After the return cut, the tool goes back to LeftSaftyDis left of the forward
                    // line's start, ready for the next pass.
                    str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", order++, (sp.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (sp.Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(str);
                }
                else
                {
                    // A closed line has no return cut. G40 is emitted a second time, and the tool
                    // retreats to the approach point left of the start.
                    sb.AppendLine($"N{order++} G40");
                    str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", order++, (lToRLine.Points[0].X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (lToRLine.Points[0].Y - dTotalVOffsetLen).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(str);
                }
                sb.AppendLine($"N{order++} M202");

                // sortPnts is rebuilt from the line cut last in this pass, so its highest Y is the
                // reference for the next U step or for the end flat.
                if (!bLtoRLoop)
                {
                    sortPnts = netMap.CGeoUtil.DeepCopy(rToLLine.Points);
                    sortPnts = sortPnts.OrderBy(p => p.Y).ToList();
                }
                else
                {
                    sortPnts = netMap.CGeoUtil.DeepCopy(lToRLine.Points);
                    sortPnts = sortPnts.OrderBy(p => p.Y).ToList();
                }

                // Step down only while another pass follows. The U step is that
                // pass's highest Y minus this pass's highest Y, plus 2.5 tool radii of
                // clearance. For example, highest Y values of 20 and 35 with radius 3 give 15 +
                // 7.5 = 22.5.
                if (i < lToRLines.Count - 1)
                {
                    double dOffsetLen = sortPnts[sortPnts.Count - 1].Y;

                    CPolyline nextLine = lToRLines[i + 1].Shape as CPolyline;
                    Vector3 nextLp = nextLine.Points[nextLine.Points.Count - 1];
                    // If the next forward line is open, the reference is its matching return line,
                    // found by start point, with the last return line as a fallback. A closed next
                    // line is used as its own reference.
                    if (!nextLp.Equals(nextLine.Points[0]))
                    {
                        nextLine = rToLLines.Select(f => f.Shape as CPolyline).FirstOrDefault(p => p.Points[0].Equals(nextLp)) ?? rToLLines[rToLLines.Count - 1].Shape as CPolyline;
                    }
                    sortPnts = netMap.CGeoUtil.DeepCopy(nextLine.Points);
                    sortPnts = sortPnts.OrderBy(p => p.Y).ToList();
                    dPrefabOffsetlen = sortPnts[sortPnts.Count - 1].Y - dOffsetLen;
                    dPrefabOffsetlen = dPrefabOffsetlen + ((double)map.ProcessParams["ToolRadius"] * 2.5);

                    dTotalVOffsetLen += dPrefabOffsetlen;
                    // The U step is relative (G91) and equals the amount just added to
                    // dTotalVOffsetLen, so every Y written after it is lowered by the same value.
                    sb.AppendLine($"N{order++} G91 G00 U" + dPrefabOffsetlen.ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else
                {
                    // After the last pass, an optional flat cut runs 2.5 tool radii above the top
                    // of the last cut line, in the shifted frame. With a top Y of 50, an offset of
                    // 22.5 and a radius of 3, the Y word is 35.
                    if ((bool)map.ProcessParams["IsEnableEndFlat"])
                    {
                        sb.AppendLine($"N{order++} M201");
                        double endPntY = sortPnts[sortPnts.Count - 1].Y;

                        string tmpstr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", order++, ((endPntY - dTotalVOffsetLen) + ((double)map.ProcessParams["ToolRadius"] * 2.5)).ToString("0.0000", CultureInfo.InvariantCulture));
                        sb.AppendLine(tmpstr);
                        sb.AppendLine($"N{order++} G42 D1");
                        // The flat starts at the last forward line's start X and runs to
                        // RightSaftyDis beyond either the closed line's maximum X or the return
                        // line's first point, which is the forward line's end when a match was
                        // found.
                        tmpstr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", order++, sp.X.ToString("0.0000", CultureInfo.InvariantCulture), ((Dictionary<string, object>)map.ProcessParams)["PlateApproachingSpeed"]);
                        sb.AppendLine(tmpstr);
                        tmpstr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", order++, (((double)map.ProcessParams["RightSaftyDis"]) + (bLtoRLoop ? lToRLine.Points.Max(p => p.X) : rToLLine.Points[0].X)).ToString("0.0000", CultureInfo.InvariantCulture), ((Dictionary<string, object>)map.ProcessParams)["G01Speed"]);
                        sb.AppendLine(tmpstr);
                        sb.AppendLine($"N{order++} G40");
                    }
                }
            }

            // msg is reset to empty before being passed by ref to NcFileHelper.WriteNcFile, and
            // that call's result becomes the method's return value.
            sb.AppendLine($"N{order++} M30");
            msg = string.Empty;
            bSuccess = NcFileHelper.WriteNcFile(ncPath, sb, ref msg);
            return bSuccess;
        }
    }
}
