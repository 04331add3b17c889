/*
 * Builds a one-direction NC program from paired lower and upper polylines and writes it to ncPath.
 * Each lower polyline is cut left to right with safety overruns at both ends. An open line then
 * returns left along a retract path. Between passes the U axis steps incrementally by the rise
 * from one pass's top point to the next upper line's top point. The running offsetY holds the sum
 * of those steps and is subtracted from every later Y, so Y stays relative to the current U
 * position. The file is written once, after the whole program is built.
 */
using netDxf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace netG
{
    public partial class SolidWoodNc
    {
        /// <summary>
        /// Returns true only when NcFileHelper.WriteNcFile succeeds. If a check fails, msg is set
        /// and false is returned without writing. Both lists must be non-empty and every polyline
        /// needs at least one point, because index 0 and the last element are read without checks.
        /// The method also stores FirstPointY in map.ProcessParams.
        /// </summary>
        public bool GenPolylinePointsNcSingleLineU90OneDir(netMap.IxneNia map, List<List<netMap.SSWVector>> downLines, List<List<netMap.SSWVector>> upLines, string ncPath, ref string msg)
        {
            bool result = false;
            if (map.Features.Count < 1)
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return result;
            }
            if (!netCore.FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = string.Concat(Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: "), ncPath);
                return result;
            }
            StringBuilder sb = new StringBuilder();
            double stepU = 0;
            double offsetY = 0;
            int lineNo = 0;
            List<netMap.SSWVector> firstUpLine = upLines[0];
            List<Vector3> points = new List<Vector3>();
            foreach (netMap.SSWVector vector in firstUpLine)
            {
                points.Add(vector.Vecter);
            }
            // After sorting by Y, the last element holds the first upper line's highest Y.
            points = points.OrderBy<Vector3, double>((Vector3 p) => p.Y).ToList();
            double topY = points[points.Count - 1].Y;
            // If any point on the first upper line has an in/out flag, FirstPointY is raised by
            // 2.5 tool radii. For example, topY 50 and ToolRadius 4 give 60. Otherwise FirstPointY
            // is the top Y itself.
            if (firstUpLine.Count<netMap.SSWVector>((netMap.SSWVector s) => s.WorkInOut != netMap.WorkInOutFlag.notSet) > 0)
            {
                map.ProcessParams["FirstPointY"] = topY + map.ProcessParams["ToolRadius"] * 2.5;
            }
            else
            {
                map.ProcessParams["FirstPointY"] = topY;
            }
            sb.AppendLine("N" + (lineNo++).ToString() + " M199");
            // Moves U to AnchorPointU in absolute mode before any cutting. All numbers use four
            // decimals and invariant culture.
            sb.AppendLine("N" + (lineNo++).ToString() + " G90 G00 U" + map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture));
            sb.AppendLine("N" + (lineNo++).ToString() + " M200");
            List<netMap.SSWVector> downLine = downLines[0];
            Vector3 endPoint = downLine[downLine.Count - 1].Vecter;
            Vector3 startPoint = downLine[0].Vecter;
            List<netMap.SSWVector> upLine = new List<netMap.SSWVector>();
            bool isClosed = false;
            string line = "";
            for (int i = 0; i < downLines.Count; i++)
            {
                downLine = downLines[i];
                endPoint = downLine[downLine.Count - 1].Vecter;
                startPoint = downLine[0].Vecter;
                // A lower line counts as closed only when its first and last points are exactly
                // equal under Vector3.Equals.
                isClosed = endPoint.Equals(startPoint);
                if (!isClosed)
                {
                    // Finds the upper line whose first point equals this lower line's end. The
                    // break leaves upLine on the match. With no match, upLine keeps the last upper
                    // line examined. A closed line leaves upLine unchanged from the previous pass.
                    for (int k = 0; k < upLines.Count; k++)
                    {
                        upLine = upLines[k];
                        if (upLine[0].Vecter.Equals(endPoint))
                        {
                            break;
                        }
                    }
                }
                sb.AppendLine("N" + (lineNo++).ToString() + " M201");
                // The approach point lies LeftSaftyDis left of the first point, at the same Y less
                // offsetY.
                line = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", lineNo++, (downLine[0].Vecter.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (downLine[0].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture));
                sb.AppendLine(line);
                for (int j = 0; j < downLine.Count; j++)
                {
                    // G42 (cutter compensation right) is emitted before a point flagged toIn. G40
                    // cancels it after a point flagged toOut.
                    if (downLine[j].WorkInOut == netMap.WorkInOutFlag.toIn)
                    {
                        sb.AppendLine("N" + (lineNo++).ToString() + " G42 D1");
                    }
                    // The first point uses PlateApproachingSpeed and the second uses G01Speed.
                    // Later points carry no F word, so the last feed stays in effect.
                    if (j == 0)
                    {
                        line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", lineNo++, downLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downLine[j].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (j == 1)
                    {
                        line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", lineNo++, downLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downLine[j].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", lineNo++, downLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downLine[j].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    sb.AppendLine(line);
                    if (downLine[j].WorkInOut == netMap.WorkInOutFlag.toOut)
                    {
                        sb.AppendLine("N" + (lineNo++).ToString() + " G40");
                    }
                }
                if (!isClosed)
                {
                    // For an open line, the cut overruns RightSaftyDis past the end point at the
                    // end point's Y.
                    line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", lineNo++, (endPoint.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (endPoint.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(line);
                    // The retract drops 4 tool radii below the line's lowest point. For example,
                    // minY 12, offsetY 5 and ToolRadius 2 give Y -1. The tool then rapids to X =
                    // -LeftSaftyDis and rises to the Y of upLine's last point.
                    double minY = downLine.Min<netMap.SSWVector>((netMap.SSWVector p) => p.Vecter.Y);
                    sb.AppendLine("N" + (lineNo++).ToString() + " G00 Y" + (minY - offsetY - map.ProcessParams["ToolRadius"] * 4).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine("N" + (lineNo++).ToString() + " G00 X" + (-map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine("N" + (lineNo++).ToString() + " G00 Y" + (upLine[upLine.Count - 1].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else
                {
                    // A closed line returns directly to its approach point left of the start.
                    line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", lineNo++, (downLine[0].Vecter.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (downLine[0].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(line);
                }
                sb.AppendLine("N" + (lineNo++).ToString() + " M202");
                // The points list is reused to find the top Y of the pass just finished. It takes
                // the matched upper line for an open pass and the lower line itself for a closed
                // one.
                points.Clear();
                if (!isClosed)
                {
                    foreach (netMap.SSWVector vector in upLine)
                    {
                        points.Add(vector.Vecter);
                    }
                }
                else
                {
                    foreach (netMap.SSWVector vector in downLine)
                    {
                        points.Add(vector.Vecter);
                    }
                }
                points = points.OrderBy<Vector3, double>((Vector3 p) => p.Y).ToList();
                // The next upper line is taken by index i + 1, not by matching. For example, a
                // current top of 40 and a next top of 55 emit G91 G00 U15, and offsetY grows by
                // 15, so later Y output drops by 15.
                if (i < upLines.Count - 1)
                {
                    double currentTopY = points[points.Count - 1].Y;
                    List<netMap.SSWVector> nextUpLine = upLines[i + 1];
                    points.Clear();
                    foreach (netMap.SSWVector vector in nextUpLine)
                    {
                        points.Add(vector.Vecter);
                    }
                    points = points.OrderBy<Vector3, double>((Vector3 p) => p.Y).ToList();
                    stepU = points[points.Count - 1].Y - currentTopY;
                    offsetY += stepU;
                    sb.AppendLine("N" + (lineNo++).ToString() + " G91 G00 U" + stepU.ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else if (map.ProcessParams["IsEnableEndFlat"])
                {
                    // On the last pass with end flattening enabled, the tool rises to the final
                    // top Y. It then returns to the lower line's start X at approaching speed and
                    // cuts across at G01Speed.
                    double lastTopY = points[points.Count - 1].Y;
                    line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", lineNo++, (lastTopY - offsetY).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(line);
                    line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", lineNo++, startPoint.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    sb.AppendLine(line);
                    // The flattening ends past the matched upper line's start by RightSaftyDis,
                    // or past the rightmost point of a closed lower line.
                    double flatEndX = !isClosed ? upLine[0].Vecter.X : downLine.Max<netMap.SSWVector>((netMap.SSWVector p) => p.Vecter.X);
                    line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", lineNo++, (flatEndX + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    sb.AppendLine(line);
                }
            }
            // M30 ends the program. Nothing reaches disk until this point, so an exception thrown
            // earlier leaves no file.
            sb.AppendLine("N" + (lineNo++).ToString() + " M30");
            result = NcFileHelper.WriteNcFile(ncPath, sb, ref msg);
            return result;
        }
    }
}
