/*
 * Turns paired down-cut and up-cut polylines into an NC program and writes it to ncPath, returning
 * whether the write succeeded. Each down line is cut from right to left after an in-place
 * reversal. An open one is then linked back through the up line that ends at its lift point, while
 * a closed one returns to its start. Between passes an incremental U move shifts the work, and the
 * running shift is subtracted from every later Y coordinate. It also stores FirstPointY in
 * map.ProcessParams, and the U step after pass i reads upLines[i+1], so both lists must share one
 * pass order.
 */
using netDxf;
using netMap;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Obledex.Phoenix.Localization;

namespace netG
{
    /// <summary>
    /// 实木加工用nc代码生成器
    /// </summary>
    public partial class SolidWoodNc
    {
        /// <summary>
        /// 生成多段线nc代码（单线U90，单工序单向加工，右侧开始）
        /// </summary>
        public bool GenPolylinePointsNcSingleLineU90OneDirRightSide(IxneNia map, List<List<SSWVector>> downLines, List<List<SSWVector>> upLines, string ncPath, ref string msg)
        {
            // Stays false for both early exits; otherwise it is replaced by the file write result.
            bool ret = false;

            if (map.Features.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return ret;
            }

            if (!netCore.FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return ret;
            }
            StringBuilder sb = new StringBuilder();

            List<SSWVector> curUpLine = upLines[0];

            List<Vector3> allCurUplinePoints = new List<Vector3>();
            foreach (var item in curUpLine)
            {
                allCurUplinePoints.Add(item.Vecter);
            }

            allCurUplinePoints = allCurUplinePoints.OrderBy(p => p.Y).ToList();

            // The points are sorted ascending by Y, so the last element holds the highest Y, which
            // is the first row of the first up line.
            double firstPointY = allCurUplinePoints[allCurUplinePoints.Count - 1].Y;

            // When any point carries an in/out flag, the stored first row is raised by 2.5 tool
            // radii. For example, top Y 100 and ToolRadius 2 store 105; without flags it stores
            // 100.
            if (curUpLine.Count(s => s.WorkInOut != WorkInOutFlag.None) > 0)
            {
                //开槽 修改工艺参数中的首行坐标位置(外扩加工的第一行坐标发生变化，在开口线时把这个行数向里移动2.5个刀弧半径)
                map.ProcessParams["FirstPointY"] = firstPointY + (map.ProcessParams["ToolRadius"] * 2.5);
            }
            else
            {
                map.ProcessParams["FirstPointY"] = firstPointY;
            }


            // uStep is the U move emitted after a pass. curIUDis sums all such moves and is taken
            // off every emitted Y, so coordinates follow the shifted work.
            double uStep = 0.0;
            double curIUDis = 0.0;

            List<SSWVector> curDownLine = new List<SSWVector>();

            bool downCurIsClosed = false;


            int nIndex = 0;

            // Header: M199, an absolute rapid of U to AnchorPointU, then M200. Numbers use four
            // decimals with the invariant culture, so the separator is always a dot.
            sb.AppendLine("N" + (nIndex++) + " M199");
            sb.AppendLine("N" + (nIndex++) + " G90 G00 U" + map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture));
            sb.AppendLine("N" + (nIndex++) + " M200");

            Vector3 downMoveToPoint = Vector3.Zero;
            Vector3 upMoveToPoint = Vector3.Zero;
            List<SSWVector> reversedUpLine = new List<SSWVector>();

            for (int i = 0; i < downLines.Count; i++)
            {
                curDownLine = downLines[i];
                // Reverse works in place, so the caller's list stays reversed after this call. The
                // cut runs from the original last point to the original first point.
                curDownLine.Reverse();
                downMoveToPoint = curDownLine[curDownLine.Count - 1].Vecter;      //抬刀点（起点）
                upMoveToPoint = curDownLine[0].Vecter;                            //落刀点（终点）
                // A line is closed when its lift and drop points match under Vector3.Equals; only
                // open lines look for a connecting up line.
                downCurIsClosed = downMoveToPoint.Equals(upMoveToPoint);
                if (!downCurIsClosed)
                {
                    // The first matching up line wins. Copying before reversing leaves the lists
                    // in upLines in their original order.
                    for (int j = 0; j < upLines.Count; j++)
                    {
                        var candidate = upLines[j];
                        // The match is the up line whose first point, after reversal, equals the
                        // lift point of this down line. Only a reversed copy of it is used.
                        if (candidate[candidate.Count - 1].Vecter.Equals(downMoveToPoint))
                        {
                            reversedUpLine = new List<SSWVector>(candidate);
                            reversedUpLine.Reverse();
                            break;
                        }
                    }
                }

                // M201 and M202 bracket each pass. The first move goes RightSaftyDis to the right
                // of the start point, at the current shifted Y.
                sb.AppendLine("N" + (nIndex++) + " M201");

                // 下刀点坐标（X毫米编码 Y毫米编码):
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", nIndex++, (curDownLine[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (curDownLine[0].Vecter.Y - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture)));

                for (int jj = 0; jj < curDownLine.Count; jj++)
                {
                    //线段开始
                    if (curDownLine[jj].WorkInOut == WorkInOutFlag.InOff)
                    {
                        // An InOff flag switches on left cutter compensation before moving to that
                        // point, and an OutOff flag cancels it with G40 after the point.
                        sb.AppendLine("N" + (nIndex++) + " G41 D1");
                    }

                    // Only the first two moves carry a feed: the approach uses
                    // PlateApproachingSpeed and the move to point one uses G01Speed. Later moves
                    // rely on the modal feed.
                    if (jj == 0)
                    {
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", nIndex++, curDownLine[jj].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (curDownLine[jj].Vecter.Y - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]));//接近板材
                    }
                    else if (jj == 1)
                    {
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", nIndex++, curDownLine[jj].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (curDownLine[jj].Vecter.Y - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"])); //下刀点
                    }
                    else
                    {
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", nIndex++, curDownLine[jj].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (curDownLine[jj].Vecter.Y - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture)));//行中段坐标
                    }

                    //线段结束
                    if (curDownLine[jj].WorkInOut == WorkInOutFlag.OutOff)
                    {
                        sb.AppendLine("N" + (nIndex++) + " G40");
                    }
                }

                if (!downCurIsClosed)
                {
                    // Open line: run LeftSaftyDis past the lift point, drop to 4 tool radii below
                    // the lowest Y of the down line, rapid back to RightSaftyDis right of the drop
                    // point, then rapid to the Y where the matched up line starts.
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", nIndex++, (downMoveToPoint.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (downMoveToPoint.Y - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture)));    // 下刀
                    double downMinY = curDownLine.Min(y => y.Vecter.Y);
                    sb.AppendLine("N" + (nIndex++) + " G00 Y" + ((downMinY - curIUDis) - map.ProcessParams["ToolRadius"] * 4).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine("N" + (nIndex++) + " G00 X" + (upMoveToPoint.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));          // 抬刀
                    sb.AppendLine("N" + (nIndex++) + " G00 Y" + (reversedUpLine[reversedUpLine.Count - 1].Vecter.Y - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture));//抬刀总行数
                }
                else
                {
                    // A closed line only returns to the right-side approach point of its start.
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", nIndex++, (curDownLine[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (curDownLine[0].Vecter.Y - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture)));
                }

                sb.AppendLine("N" + (nIndex++) + " M202");
                // The list is reused to find the top Y of the path just finished: the reversed up
                // line for an open pass, or the down line itself for a closed one.
                allCurUplinePoints.Clear();
                if (!downCurIsClosed)
                {
                    foreach (var item in reversedUpLine)
                    {
                        allCurUplinePoints.Add(item.Vecter);
                    }
                }
                else
                {
                    foreach (var item in curDownLine)
                    {
                        allCurUplinePoints.Add(item.Vecter);
                    }
                }

                allCurUplinePoints = allCurUplinePoints.OrderBy(p => p.Y).ToList();

                //最后一刀不用抬高
                if (i < upLines.Count - 1)
                {
                    // Every pass before the last index of upLines moves U by the gap between the
                    // top Y of the finished path and the top Y of upLines[i+1].
                    double downFirstLinePointY = allCurUplinePoints[allCurUplinePoints.Count - 1].Y;
                    List<SSWVector> nextUpLine = upLines[i + 1];
                    allCurUplinePoints.Clear();
                    foreach (var item in nextUpLine)
                    {
                        allCurUplinePoints.Add(item.Vecter);
                    }

                    allCurUplinePoints = allCurUplinePoints.OrderBy(p => p.Y).ToList();


                    // Example: top Y 120 now and 95 next gives uStep -25 and curIUDis -25, so a
                    // later point at Y 95 is written as Y120.0000.
                    uStep = allCurUplinePoints[allCurUplinePoints.Count - 1].Y - downFirstLinePointY;
                    curIUDis += uStep;
                    // G91 makes this U move incremental; the G90 on the next pass's approach line
                    // switches back to absolute.
                    sb.AppendLine("N" + (nIndex++) + " G91 G00 U" + uStep.ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else
                {
                    //开启结束时才有平齐
                    if (map.ProcessParams["IsEnableEndFlat"])
                    {
                        // On the final pass with IsEnableEndFlat set, the tool feeds to the top Y
                        // of the last path, then across to the drop point's X at approach speed.
                        // It then continues to LeftSaftyDis past the left end at G01Speed.
                        double downFirstLinePointY = allCurUplinePoints[allCurUplinePoints.Count - 1].Y;
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", nIndex++, (downFirstLinePointY - curIUDis).ToString("0.0000", CultureInfo.InvariantCulture)));
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", nIndex++, upMoveToPoint.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]));
                        // The left end is the smallest X of the down line when closed; otherwise
                        // it is the first point of the reversed up line.
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", nIndex++, ((downCurIsClosed ? curDownLine.Min(v => v.Vecter.X) : reversedUpLine[0].Vecter.X) - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]));
                    }
                }
            }
          
            // M30 ends the program after all passes.
            sb.AppendLine("N" + (nIndex++) + " M30");
            // The result and any message come from NcFileHelper.WriteNcFile.
            ret = NcFileHelper.WriteNcFile(ncPath, sb, ref msg);
            return ret;
        }
    }
}
