/*
 * Builds a text NC program of cutting passes from paired polylines and writes it to a file. Each
 * pass moves in absolute coordinates to a point LeftSaftyDis left of a left-to-right path and cuts
 * it under right cutter compensation. It then steps out RightSaftyDis to the right, cuts the
 * matching right-to-left path and backs off to the left again, with each pass bracketed by M201
 * and M202. GenPolylinePointsNc pairs paths by matching endpoints and cuts a path whose ends
 * coincide on its own, while GenClosedPolylinePointsNc pairs them by list index. Both read
 * distances, speeds, the tool number and the end-flat switch from map.ProcessParams, append to one
 * shared builder and line counter, and save the text through NcFileHelper.WriteNcFile.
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
    [Obsolete]
    public class SolidWoodNcXY
    {
        /// <summary>
        /// Next block number for the N word; every emitted line takes the current value and then
        /// increments it, so a new instance starts at N0.
        /// </summary>
        public int LineNumber;


        /// <summary>
        /// Accumulates the whole program text; neither method clears it or resets LineNumber, so a
        /// second call on the same instance appends a second program after the first and continues
        /// its numbering.
        /// </summary>
        public System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();


        /// <summary>
        /// Emits one pass per outward path in lToRLines, pairing it with the rToLLines path that
        /// starts where it ends. Returns false with msg set when there are no features or the
        /// target folder is missing, otherwise the result of writing the file.
        /// </summary>
        public bool GenPolylinePointsNc(netMap.IxneNia map, List<CFeature> lToRLines, List<CFeature> rToLLines,
            string ncPath, ref string msg)
        {
            var isSuccess = false;
            // Only map.Features is checked here; lToRLines and rToLLines each need at least one
            // polyline with at least one point, since both are indexed at [0] below, and every
            // Shape must be a CPolyline for the casts.
            if (map.Features.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return isSuccess;
            }

            // The program is only built when the folder part of ncPath already exists.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return isSuccess;
            }

            // cY is subtracted from every Y below but stays 0, so Y values are written unchanged.
            double z = 0;
            double cY = 0;

            var p1 = CGeoUtil.DeepCopy(((CPolyline)rToLLines[0].Shape).Points);
            // Sorting by Y ascending puts the highest point last, which is what p1[p1.Count - 1]
            // picks here and in the later steps.
            p1 = p1.OrderBy((p) => p.Y).ToList();
            var maxP = p1[p1.Count - 1];

            // Program header: M199, then an incremental (G91) rapid move of LeftSaftyDis in
            // negative X; each pass switches back to absolute with G90.
            stringBuilder.AppendLine("N" + LineNumber++ + " M199");
            stringBuilder.AppendLine("N" + LineNumber++ + " G91 G00 X" +
                                     (-(double) map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));

            var startL = (CPolyline) lToRLines[0].Shape;
            // Sp names the last point of a path and Ep its first; the loop reassigns both for each
            // outward path.
            var Sp = startL.Points[startL.Points.Count - 1];
            var Ep = startL.Points[0];
            // uC holds the return path found for the current outward path and keeps its value
            // across iterations, so a closed path leaves the previous pairing in place.
            var uC = new CPolyline();
            var isClosed = false;
            string curLine = "";
            for (var i = 0; i < lToRLines.Count; i++)
            {
                var l = (CPolyline) lToRLines[i].Shape;
                Sp = l.Points[l.Points.Count - 1];
                Ep = l.Points[0];
                // A path whose last point equals its first, by the point type's Equals, is cut on
                // its own with no return path.
                isClosed = Sp.Equals(Ep);
                if (!isClosed)
                {
                    // Linear search for the return path that starts where l ends; the first match
                    // wins, and with no match uC is left as the last polyline in rToLLines.
                    for (var ii = 0; ii < rToLLines.Count; ii++)
                    {
                        uC = (CPolyline) rToLLines[ii].Shape;
                        var p = uC.Points[0];
                        if (p.Equals(Sp))
                            break;
                    }
                }

                // Each pass is enclosed by M201 here and M202 after the back-off move.
                stringBuilder.AppendLine("N" + LineNumber++ + " M201");

                // Absolute approach to LeftSaftyDis left of the path start at the same Y; with
                // LeftSaftyDis 10 and a start of (5, 20) the line reads G90 G01 X-5.0000 Y20.0000.
                curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", LineNumber++,
                    ((double) (l.Points[0].X - (double) map.ProcessParams["LeftSaftyDis"])).ToString("0.0000", CultureInfo.InvariantCulture),
                    (l.Points[0].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                stringBuilder.AppendLine(curLine);

                // M200 is emitted once, after the first approach move only.
                if (i == 0)
                {
                    stringBuilder.AppendLine("N" + LineNumber++ + " M200");
                }

                // Right-side cutter compensation using the tool offset number from CutToolNo; G40
                // cancels it once the path is cut.
                stringBuilder.AppendLine("N" + LineNumber++ + " G42 D" + map.ProcessParams["CutToolNo"]);

                // Feed words: the first point carries PlateApproachingSpeed and the second
                // G01Speed, and later points rely on the modal feed, so a three-point path gets F
                // on its first two lines only.
                for (var ii = 0; ii < l.Points.Count; ii++)
                {
                    if (ii == 0)
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++, l.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (l.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (ii == 1)
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++, l.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                        (l.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", LineNumber++, l.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (l.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                    }

                    stringBuilder.AppendLine(curLine);
                }

                stringBuilder.AppendLine("N" + LineNumber++ + " G40");

                // Open path: step RightSaftyDis to the right of its end at the same Y, cut the
                // return path uC under compensation, then back off to the left of the outward
                // path's start.
                if (!isClosed)
                {
                    stringBuilder.AppendLine("N" + LineNumber++ + " G01 X" +
                                             String.Format("{0}", (Sp.X + (double) map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture))
                                             + " Y" + String.Format("{0}", (Sp.Y - cY).ToString("0.0000", CultureInfo.InvariantCulture)));
                    stringBuilder.AppendLine("N" + LineNumber++ + " G42 D" + map.ProcessParams["CutToolNo"]);
                    for (var ii = 0; ii < uC.Points.Count; ii++)
                    {
                        if (ii == 0)
                        {
                            curLine = String.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++, uC.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                                (uC.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),
                                map.ProcessParams["PlateApproachingSpeed"]);
                        }
                        else if(ii == 1)
                        {
                            curLine = String.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++, uC.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (uC.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),map.ProcessParams["G01Speed"]);
                        }
                        else
                        {
                            curLine = String.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", LineNumber++, uC.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (uC.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                        }
                        stringBuilder.AppendLine(curLine);
                    }

                    stringBuilder.AppendLine("N" + LineNumber++ + " G40");

                    // Ep is the outward path's first point, so the pass ends LeftSaftyDis left of
                    // where it began.
                    curLine = String.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", LineNumber++,
                        ((double) (Ep.X - (double) map.ProcessParams["LeftSaftyDis"])).ToString("0.0000", CultureInfo.InvariantCulture),
                        (Ep.Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                    stringBuilder.AppendLine(curLine);
                }
                else
                {
                    // Closed path: cancel compensation and return to the approach point left of
                    // the path's start.
                    stringBuilder.AppendLine("N" + LineNumber++ + " G40");

                    curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", LineNumber++,
                        ((double) (l.Points[0].X - (double) map.ProcessParams["LeftSaftyDis"])).ToString("0.0000", CultureInfo.InvariantCulture),
                        (l.Points[0].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                    stringBuilder.AppendLine(curLine);
                }

                stringBuilder.AppendLine("N" + LineNumber++ + " M202");

                // p1 becomes the sorted points of the path just cut, the return path for an open
                // pass or l itself for a closed one, for the step and end-flat calculations.
                if (!isClosed)
                {
                    p1 = CGeoUtil.DeepCopy((uC.Points));
                    p1 = p1.OrderBy((p) => p.Y).ToList();
                }
                else
                {
                    p1 = CGeoUtil.DeepCopy((l.Points));
                    p1 = p1.OrderBy((p) => p.Y).ToList();
                }

                // The step is computed only while both lists have a next entry; the end flat is
                // cut only after the last outward path. z is computed but not
                // emitted.
                if (i < rToLLines.Count - 1 && i < lToRLines.Count - 1)
                {
                    maxP = p1[p1.Count - 1];
                    var tmpY = maxP.Y;
                    p1 = CGeoUtil.DeepCopy(((CPolyline)rToLLines[i + 1].Shape).Points);
                    p1 = p1.OrderBy((p) => p.Y).ToList();
                    maxP = p1[p1.Count - 1];
                    // Example: a highest Y of 40 on this pass, 55 on the next return path and
                    // ToolRadius 3 give z = 55 - 40 + 6 = 21.
                    z = maxP.Y - tmpY;
                    z = z + (double) map.ProcessParams["ToolRadius"] * 2;
                }
                else
                {
                    // The end flat is cut one tool diameter above the highest point of the last
                    // path, from Ep.X out to RightSaftyDis past uC's start, or past the rightmost
                    // point of a closed path.
                    if (i == lToRLines.Count - 1 && (bool) map.ProcessParams["IsEnableEndFlat"])
                    {
                        stringBuilder.AppendLine("N" + LineNumber++ + " M201");
                        maxP = p1[p1.Count - 1];
                        var yOffset = maxP.Y;
                        // With a top Y of 55 and ToolRadius 3 this line reads G01 Y61.0000.
                        curLine = "N" + LineNumber++ + " G01 Y" +
                                  ((yOffset - cY) + ((double) map.ProcessParams["ToolRadius"] * 2)).ToString("0.0000", CultureInfo.InvariantCulture);
                        stringBuilder.AppendLine(curLine);
                        
                        stringBuilder.AppendLine("N" + LineNumber++ + " G42 D" + map.ProcessParams["CutToolNo"]);

                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", LineNumber++, Ep.X.ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["PlateApproachingSpeed"]);
                        stringBuilder.AppendLine(curLine);
                        curLine = String.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", LineNumber++,
                            ((isClosed ? l.Points.Max(p => p.X) : uC.Points[0].X) + (double) map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["G01Speed"]);
                        stringBuilder.AppendLine(curLine);

                        stringBuilder.AppendLine("N" + LineNumber++ + " G40");
                    }
                }
            }

            // M30 closes the program once, after all passes.
            stringBuilder.AppendLine("N" + LineNumber++ + " M30");

            // The method's result is WriteNcFile's result, with msg passed through to it.
            isSuccess = NcFileHelper.WriteNcFile(ncPath, stringBuilder, ref msg);

            return isSuccess;
        }

        /// <summary>
        /// Pairs lToRLines[i] with rToLLines[i] by position and cuts a return path on every pass.
        /// Returns false with msg set when either list is empty, the counts differ or the folder is
        /// missing, otherwise the result of writing the file.
        /// </summary>
        public bool GenClosedPolylinePointsNc(netMap.IxneNia map, List<CPolyline> lToRLines, List<CPolyline> rToLLines,
            string ncPath, ref string msg)
        {
            var isSuccess = false;
            // Each polyline also needs at least one point, since first and last points are indexed
            // without checks.
            if (rToLLines.Count < 1 || lToRLines.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return isSuccess;
            }
            else if (lToRLines.Count != rToLLines.Count)
            {
                msg = Localizer.LS("netMap.Log.GeoCanotBack", "图元不能返回。");
                return isSuccess;
            }

            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return isSuccess;
            }

            var p1 = CGeoUtil.DeepCopy((rToLLines[0].Points));
            p1 = p1.OrderBy((p) => p.Y).ToList();
            var maxP1 = p1[p1.Count - 1];

            stringBuilder.AppendLine("N" + LineNumber++ + " M199");
            stringBuilder.AppendLine("N" + LineNumber++ + " G91 G00 X" +
                                     (-(double) map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));

            // deltaY holds the Y step to the next pass but is never written; cY stays 0, so Y
            // values are written unchanged.
            double deltaY = 0;
            double cY = 0;
            CPolyline lLine = null;
            CPolyline rLine = null;
            string curLine = "";

            for (var i = 0; i < lToRLines.Count; i++)
            {
                lLine = lToRLines[i];
                rLine = rToLLines[i];

                stringBuilder.AppendLine("N" + LineNumber++ + " M201");
                // Absolute approach to LeftSaftyDis left of lLine's first point, at that point's
                // Y.
                curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", LineNumber++,
                    ((double) lLine.Points[0].X - (double) map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture),
                    (lLine.Points[0].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                stringBuilder.AppendLine(curLine);

                if (i == 0)
                {
                    stringBuilder.AppendLine("N" + LineNumber++ + " M200");
                }

                stringBuilder.AppendLine("N" + LineNumber++ + " G42 D" + map.ProcessParams["CutToolNo"]);

                for (var ii = 0; ii < lLine.Points.Count; ii++)
                {
                    if (ii == 0)
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++,
                            lLine.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (lLine.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (ii == 1)
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++, lLine.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (lLine.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", LineNumber++, lLine.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (lLine.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                    }

                    stringBuilder.AppendLine(curLine);
                }

                stringBuilder.AppendLine("N" + LineNumber++ + " G40");

                // This step-out writes only X, so Y stays at the outward path's last Y; with
                // lLine's last X at 100 and RightSaftyDis 8 it reads G01 X108.0000.
                stringBuilder.AppendLine("N" + LineNumber++ + " G01 X" +
                                         String.Format("{0}", ((double) lLine.Points[lLine.Points.Count - 1].X +
                                                               (double) map.ProcessParams["RightSaftyDis"])
                                             .ToString("0.0000", CultureInfo.InvariantCulture)));
                stringBuilder.AppendLine("N" + LineNumber++ + " G42 D" + map.ProcessParams["CutToolNo"]);
                for (var ii = 0; ii < rLine.Points.Count; ii++)
                {
                    if (ii == 0)
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++,
                            rLine.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (rLine.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (ii == 1)
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", LineNumber++, rLine.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (rLine.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture),map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", LineNumber++, rLine.Points[ii].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (rLine.Points[ii].Y - cY).ToString("0.0000", CultureInfo.InvariantCulture));
                    }

                    stringBuilder.AppendLine(curLine);
                }

                stringBuilder.AppendLine("N" + LineNumber++ + " G40");

                // Back-off goes to LeftSaftyDis left of rLine's last point, the end of the return
                // path, at the current Y.
                curLine = "N" + LineNumber++ + " G01 X" +
                          String.Format("{0}", ((double) rLine.Points[rLine.Points.Count - 1].X -
                                                (double) map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                stringBuilder.AppendLine(curLine);

                stringBuilder.AppendLine("N" + LineNumber++ + " M202");

                // Every pass but the last only computes deltaY; the last may add the end flat.
                if (i < rToLLines.Count - 1)
                {
                    p1 = CGeoUtil.DeepCopy((rLine.Points));
                    p1 = p1.OrderBy((p) => p.Y).ToList();
                    maxP1 = p1[p1.Count - 1];
                    var tmpY = maxP1.Y;
                    p1 = CGeoUtil.DeepCopy((rToLLines[i + 1].Points));
                    p1 = p1.OrderBy((p) => p.Y).ToList();
                    maxP1 = p1[p1.Count - 1];
                    deltaY = maxP1.Y - tmpY;
                    // The step is the rise of the highest point from this return path to the next,
                    // plus one tool diameter.
                    deltaY = deltaY + (double) map.ProcessParams["ToolRadius"] * 2;
                }
                else
                {
                    // End flat: rise one tool diameter above rLine's highest point, cut from
                    // rLine's last X rightward to RightSaftyDis past rLine's first X, then cancel
                    // compensation.
                    if ((bool) map.ProcessParams["IsEnableEndFlat"])
                    {
                        stringBuilder.AppendLine("N" + LineNumber++ + " M201");
                        p1 = CGeoUtil.DeepCopy((rLine.Points));
                        p1 = p1.OrderBy((p) => p.Y).ToList();
                        maxP1 = p1[p1.Count - 1];
                        var yOffset = maxP1.Y;
                        curLine = "N" + LineNumber++ + " G01 Y" +
                                  ((yOffset - cY) + ((double) map.ProcessParams["ToolRadius"] * 2)).ToString("0.0000", CultureInfo.InvariantCulture);
                        stringBuilder.AppendLine(curLine);
                        stringBuilder.AppendLine("N" + LineNumber++ + " G42 D" + map.ProcessParams["CutToolNo"]);

                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", LineNumber++,
                            rLine.Points[rLine.Points.Count - 1].X.ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["PlateApproachingSpeed"]);
                        stringBuilder.AppendLine(curLine);

                        curLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", LineNumber++,
                            (rLine.Points[0].X + (double) map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture),
                           map.ProcessParams["G01Speed"]);
                        stringBuilder.AppendLine(curLine);
                        stringBuilder.AppendLine("N" + LineNumber++ + " G40");
                    }
                }
            }

            stringBuilder.AppendLine("N" + LineNumber++ + " M30");

            isSuccess = NcFileHelper.WriteNcFile(ncPath, stringBuilder, ref msg);

            return isSuccess;
        }
    }
}
