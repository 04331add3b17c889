/*
 * Turns layered down and up cut paths into a G-code program for one part and writes it to a file.
 * A header moves the U axis to an anchor. Each down layer is then cut inside an M201/M202 pair.
 * After each layer the tool returns, either by cutting the matching up layer or by rapid moves,
 * and U steps up to the next layer. The running U offset (lastU) is subtracted from every emitted
 * Y, so all Y values are relative to the current U position. A final program end is written, with
 * an optional top-flattening pass before it.
 */
using netCore;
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
    //木工工艺文件后置处理器
    public partial class SolidWoodNc
    {
        /// <summary>
        /// Returns false with msg set when the map has no features or the target directory is
        /// missing. Otherwise it returns what NcFileHelper.WriteNcFile reports. upLines[0] and
        /// downLines[0] must be non-empty, or the indexing below throws. Up layer i+1 is read
        /// alongside down layer i, so the two lists are used as parallel layers.
        /// </summary>
        public bool GenPolylinePointsNcU90(IxneNia map, List<List<SSWVector>> downLines, List<List<SSWVector>> upLines, string ncPath, ref string msg)
        {
            var result = false;
            if (map.Features.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return result;
            }
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return result;
            }
            StringBuilder sb = new StringBuilder();
            // lastU is the sum of all U increments emitted so far. u is the increment for the next
            // layer.
            double lastU = 0;
            double u = 0;
            int row = 0;
            List<SSWVector> lines = upLines[0];
            List<Vector3> vectors = new List<Vector3>();
            foreach (var point in lines)
            {
                vectors.Add(point.Vecter);
            }
            // After sorting by Y, the last element holds the highest Y of the first up layer.
            vectors = vectors.OrderBy(p => p.Y).ToList();
            double firstY = vectors[vectors.Count - 1].Y;
            // If any point of the first up layer carries an In or Out flag, FirstPointY is raised
            // by 2.5 tool radii. For example, with radius 3 and top Y 40 it becomes 47.5. This
            // value is stored in ProcessParams, not emitted.
            if (lines.Count(s => s.WorkInOut != WorkInOutFlag.None) > 0)
            {
                map.ProcessParams["FirstPointY"] = firstY + (double)map.ProcessParams["ToolRadius"] * 2.5;
            }
            else
            {
                map.ProcessParams["FirstPointY"] = firstY;
            }
            sb.AppendLine($"N{row++} M199");
            // Absolute rapid of U to the configured anchor, bracketed by the M199 and M200 codes.
            sb.AppendLine($"N{row++} G90 G00 U{map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture)}");
            sb.AppendLine($"N{row++} M200");
            lines = downLines[0];
            var start = lines[lines.Count - 1].Vecter;
            var end = lines[0].Vecter;
            var returnLine = new List<SSWVector>(); ;
            var isClosedLayer = false;
            var usedCompensation = false;
            var str = "";
            // One pass per down layer. Its points are cut from lines[0] to the last point, and the
            // last point is where the up (return) path is searched for.
            for (int i = 0; i < downLines.Count; i++)
            {
                usedCompensation = false;
                lines = downLines[i];
                start = lines[lines.Count - 1].Vecter;
                end = lines[0].Vecter;
                // A layer whose last point equals its first is closed and needs no separate return
                // path.
                isClosedLayer = start.Equals(end);
                if (!isClosedLayer)
                {
                    // If no up layer starts at this layer's last point, returnLine is left as the last
                    // up layer checked.
                    for (int j = 0; j < upLines.Count; j++)
                    {
                        returnLine = upLines[j];
                        var s = returnLine[0];
                        if (s.Vecter.Equals(start))
                            break;
                    }
                }
                sb.AppendLine($"N{row++} M201");
                // Absolute positioning is re-selected for every layer, so the incremental G91 U
                // move from the previous layer does not carry over. The tool enters at the first
                // point's X shifted left by LeftSaftyDis.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", row++, (lines[0].Vecter.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (lines[0].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture)));
                for (int lineSn = 0; lineSn < lines.Count; lineSn++)
                {
                    if (lines[lineSn].WorkInOut == WorkInOutFlag.In)
                    {
                        // Compensation is switched on before the flagged point is emitted, so the
                        // point itself is reached with G42 active. usedCompensation records that this layer
                        // used compensation.
                        sb.AppendLine($"N{row++} G42 D1");
                        usedCompensation = true;
                    }
                    // The first point uses the approach feed and the second switches to the
                    // cutting feed G01Speed. Later points leave F out and rely on the modal feed.
                    if (lineSn == 0)
                    {
                        str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", row++, lines[lineSn].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (lines[lineSn].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (lineSn == 1)
                    {
                        str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", row++, lines[lineSn].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (lines[lineSn].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", row++, lines[lineSn].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (lines[lineSn].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    sb.AppendLine(str);
                    // G40 is written after the flagged point, so compensation stays active up to
                    // and including that point.
                    if (lines[lineSn].WorkInOut == WorkInOutFlag.Out)
                    {
                        sb.AppendLine($"N{row++} G40");
                    }
                }
                // A closed layer ends by moving back to the left safety X at the first point's
                // height.
                if (isClosedLayer)
                {
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", row++, (lines[0].Vecter.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (lines[0].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture)));
                }
                else
                {
                    // An open layer first exits past its last point by RightSaftyDis before
                    // returning.
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", row++, (lines[lines.Count - 1].Vecter.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (lines[lines.Count - 1].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture)));
                    var unline = map.ProcessParams["Unline"];
                    // When Unline is set or this layer used compensation, the return is cut along
                    // returnLine with the same feed and G42/G40 rules as the down layer. It then
                    // moves to the left safety X at the down layer's first point.
                    if (unline || usedCompensation)
                    {
                        for (int m = 0; m < returnLine.Count; m++)
                        {
                            if (returnLine[m].WorkInOut == WorkInOutFlag.In)
                            {
                                sb.AppendLine($"N{row++} G42 D1");
                            }
                            if (m == 0)
                            {
                                str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", row++, returnLine[m].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (returnLine[m].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                            }
                            else if (m == 1)
                            {
                                str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", row++, returnLine[m].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (returnLine[m].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                            }
                            else
                            {
                                str = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", row++, returnLine[m].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (returnLine[m].Vecter.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture));
                            }
                            sb.AppendLine(str);
                            if (returnLine[m].WorkInOut == WorkInOutFlag.Out)
                            {
                                sb.AppendLine($"N{row++} G40");
                            }
                        }
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", row++, (end.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (end.Y - lastU).ToString("0.0000", CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        // Otherwise the return is a rapid: Y drops to the lowest Y of returnLine
                        // less two tool radii, then X goes to minus LeftSaftyDis.
                        double max = returnLine.Min(y => y.Vecter.Y);
                        sb.AppendLine($"N{row++} G00 Y" + ((max - lastU) - (double)map.ProcessParams["ToolRadius"] * 2).ToString("0.0000", CultureInfo.InvariantCulture));
                        sb.AppendLine($"N{row++} G00 X" + (-(double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                }
                sb.AppendLine($"N{row++} M202");
                // The points of the path that ended the layer are collected to find its highest Y.
                // That path is returnLine for an open layer and the layer itself for a closed one.
                vectors.Clear();
                if (!isClosedLayer)
                {
                    foreach (var point in returnLine)
                    {
                        vectors.Add(point.Vecter);
                    }
                }
                else
                {
                    foreach (var point in lines)
                    {
                        vectors.Add(point.Vecter);
                    }
                }
                vectors = vectors.OrderBy(p => p.Y).ToList();

                // Every layer except the last is followed by a U step up to the next up layer.
                if (i < upLines.Count - 1)
                {
                    var layerTopY = vectors[vectors.Count - 1].Y;
                    var nextlines = upLines[i + 1];
                    vectors.Clear();
                    foreach (var point in nextlines)
                    {
                        vectors.Add(point.Vecter);
                    }
                    vectors = vectors.OrderBy(p => p.Y).ToList();
                    // The step is the next up layer's top minus this layer's top. For example,
                    // tops of 10 and 25 give u = 15.
                    u = vectors[vectors.Count - 1].Y - layerTopY;
                    // If compensation was used without Unline, 2.5 tool radii are added. In the
                    // example above with radius 3, u becomes 22.5 and lastU grows by 22.5.
                    if (!map.ProcessParams["Unline"] && usedCompensation)
                    {
                        u += (double)map.ProcessParams["ToolRadius"] * 2.5;
                    }
                    lastU += u;
                    // The U move is incremental (G91), unlike the absolute anchor move in the
                    // header.
                    sb.AppendLine($"N{row++} G91 G00 U" + u.ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else
                {
                    //最后一行
                    if ((bool)map.ProcessParams["IsEnableEndFlat"])
                    {
                        // On the last layer, when IsEnableEndFlat is set, the tool rises to the
                        // layer's top Y.
                        double topY = vectors[vectors.Count - 1].Y;
                        var unline = map.ProcessParams["Unline"];
                        // With compensation used and Unline off, it rises an extra 1.5 tool radii
                        // above the top.
                        if (!unline && usedCompensation)
                        {
                            sb.AppendLine($"N{row++} G01 Y" + ((topY - lastU) + (double)map.ProcessParams["ToolRadius"] * 1.5).ToString("0.0000", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            sb.AppendLine($"N{row++} G01 Y" + (topY - lastU).ToString("0.0000", CultureInfo.InvariantCulture));
                        }

                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", row++, end.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]));
                        // Crosses the top at approach feed to the down layer's first X, then at
                        // cutting feed past the return layer's start (or this layer's rightmost
                        // point when it is closed) plus the right safety distance.
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", row++, ((isClosedLayer ? lines.Max(v => v.Vecter.X) : returnLine[0].Vecter.X) + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]));
                    }
                }
            }//遍历下刀每个层加工线路遍历结束

            // M30 ends the program. Nothing is written to disk until this point, so an early
            // return leaves no file.
            sb.AppendLine($"N{row++} M30");
            // The text is passed to NcFileHelper.WriteNcFile, whose result and msg become this
            // method's result.
            result = NcFileHelper.WriteNcFile(ncPath, sb, ref msg);
            return result;
        }
    }
}
