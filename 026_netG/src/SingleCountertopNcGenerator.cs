/*
 * Builds a numbered NC program from cut geometry held in a parameter dictionary and passes it to
 * NcFileHelper.WriteNcFile with the DXF path. GenNc takes down and up polylines and sends them to
 * a closed or an opened path generator, each in round-trip or one-way form. GenSinglePieceNc
 * groups closed workpiece outlines into height bands and cuts each outline as a loop. Both emit
 * M203 and G90 first and M205 last, and they pass one StringBuilder and one running N counter by
 * ref through every helper, so blocks are numbered in the order the calls are made. Piece-number
 * maps and lists are written back into the same dictionary, and the input lists are sorted,
 * reversed or pruned in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Obledex.Phoenix.Localization;
using netCore;
using netDxf;
using netMap;
namespace netG
{
    /// <summary>
    /// Holds no state: every member is static, and all data moves through processParams, the shared
    /// builder and the line counter.
    /// </summary>
    public class SingleCountertopNcGenerator
    {


        /// <summary>
        /// Reads the left-to-right lines (key spelled "LeftToRigth") and the right-to-left lines,
        /// emits the header, dispatches on WorkingMode and appends the end code. Returns false with
        /// msg set when the folder is missing or there are no down lines. An unknown mode or a
        /// failing generator returns false without changing msg, and no file is written in that
        /// case.
        /// </summary>
        public static bool GenNc(Dictionary<string, dynamic> processParams, string dxfPath, ref string msg)
        {
            // The check is on the folder part of dxfPath, so the target file itself need not exist
            // yet.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(dxfPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + dxfPath;
                return false;
            }

            List<List<Vector3>> downLines = processParams["LeftToRigth"];
            List<List<Vector3>> upLines = processParams["RightToLeft"];
            // Only the down lines are checked. An empty up-line list is accepted, and closed modes
            // then cut the down passes alone.
            if (downLines.Count == 0)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return false;
            }

            // N-word counter, post-incremented on every block and passed by ref so helpers
            // continue the numbering: the header takes N0 and N1 and the first helper block is N2.
            int lineNo = 0;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("N{0} M203 // 开始动作", lineNo++));
            sb.AppendLine(string.Format("N{0} G90", lineNo++));
            // Closed modes pair each down line with an up line that starts at its end point.
            // Opened modes use the down lines alone. The boolean chooses round trip over one way.
            switch ((WorkingMode)processParams["WorkingMode"])
            {
                case WorkingMode.ClosedRoundTrip:
                    if (!GenerateClosedPath(processParams, downLines, upLines, true, ref sb, ref lineNo))
                    {
                        return false;
                    }
                    break;
                case WorkingMode.ClosedOneWay:
                    if (!GenerateClosedPath(processParams, downLines, upLines, false, ref sb, ref lineNo))
                    {
                        return false;
                    }
                    break;
                case WorkingMode.OpenedRoundTrip:
                    if (!GenerateOpenedPath(processParams, downLines, true, ref sb, ref lineNo))
                    {
                        return false;
                    }
                    break;
                case WorkingMode.OpenedOneWay:
                    if (!GenerateOpenedPath(processParams, downLines, false, ref sb, ref lineNo))
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            // Reached only when the generator returned true, so this method writes no file when
            // generation fails.
            sb.AppendLine(string.Format("N{0} M205 // 结束动作", lineNo++));
            return NcFileHelper.WriteNcFile(dxfPath, sb, ref msg);
        }


        /// <summary>
        /// 生成单片自动工件nc
        /// </summary>
        public static bool GenSinglePieceNc(Dictionary<string, dynamic> processParams, string dxfPath, ref string msg)
        {
            // Splits the outlines into height bands, cuts every outline of a band as a closed
            // loop, and can run a full-width pass between bands. Each loop's first point is
            // recorded under a band_sequence key.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(dxfPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + dxfPath;
                return false;
            }

            // GetLayeredWorkpieces later drops null or empty outlines from this same list.
            List<CPolyline> workpieceList = processParams["WorkpieceAuto"];
            if (workpieceList.Count == 0)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return false;
            }
            #region 参数
            bool isLeftDir = processParams["LeftCutDirection"];
            double toolRadius = processParams["ToolRadius"];
            double leftSaftyDis = processParams["LeftSaftyDis"];
            double rightSaftyDis = processParams["RightSaftyDis"];
            double solidWoodLeftX = processParams["SolidWoodLeftX"];
            double solidWoodRightX = processParams["SolidWoodRightX"];
            double plateLength = processParams["PlateLength"];
            double g01Speed = processParams["G01Speed"];
            double plateApproachSpeed = processParams["PlateApproachingSpeed"];
            double slowLayerSpeed = processParams["SlowLayerSpeed"];
            double pieceLayerHeight = processParams["PieceLayerHeight"];
            bool antiClockWise = processParams["AntiClockWise"];
            bool autoPause = processParams["AutoPause"];
            bool isEnableEndFlat = processParams["IsEnableEndFlat"];
            #endregion


            // Each inner list is one band, and bands are built upward from the lowest bottom among
            // the pieces not yet assigned.
            List<List<CPolyline>> layeredWorkpieces = GetLayeredWorkpieces(workpieceList, pieceLayerHeight, plateLength);

            if (layeredWorkpieces.Count == 0)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return false;
            }
            // Top of the first band, stored before any code is emitted, so it is set even if the
            // file write later fails.
            processParams["FirstPointY"] = layeredWorkpieces[0].Max(line => line.Points.Max(p => p.Y));

            // builder起点
            int lineNo = 0;
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(string.Format("N{0} M203 // 开始动作", lineNo++));
            builder.AppendLine(string.Format("N{0} G90", lineNo++));

            // Maps piece numbers such as "1_3" to the first point of that loop and is stored as
            // RightLineNoPos at the end.
            Dictionary<string, Vector3> lineNoPos = new Dictionary<string, Vector3>();
            // Not reset per band, so numbering runs on across bands: if the first band holds three
            // pieces, the second band starts at "2_4".
            int pieceNoIndex = 0;  

            for (int i = 0; i < layeredWorkpieces.Count; i++)
            {
                if (layeredWorkpieces[i].Count == 0)
                {
                    continue;
                }

                Dictionary<int, Vector3> startPointsOfLine = new Dictionary<int, Vector3>();
                Dictionary<int, Vector3> endPointsOfLine = new Dictionary<int, Vector3>();
                // Start and end are bounding-box corners, not vertices. With isLeftDir the start
                // is (minX, minY) and the end is (maxX, maxY); otherwise X is mirrored. Both maps
                // are keyed by GenID.
                if (isLeftDir)
                {
                    foreach (CPolyline workpiece in layeredWorkpieces[i])
                    {
                        double startX = workpiece.Points.Min(p => p.X);
                        double startY = workpiece.Points.Min(p => p.Y);
                        startPointsOfLine.Add(workpiece.GenID, new Vector3(startX, startY, 0));

                        double endX = workpiece.Points.Max(p => p.X);
                        double endY = workpiece.Points.Max(p => p.Y);
                        endPointsOfLine.Add(workpiece.GenID, new Vector3(endX, endY, 0));
                    }
                }
                else
                {
                    foreach (CPolyline workpiece in layeredWorkpieces[i])
                    {
                        double startX = workpiece.Points.Max(p => p.X);
                        double startY = workpiece.Points.Min(p => p.Y);
                        startPointsOfLine.Add(workpiece.GenID, new Vector3(startX, startY, 0));

                        double endX = workpiece.Points.Min(p => p.X);
                        double endY = workpiece.Points.Max(p => p.Y);
                        endPointsOfLine.Add(workpiece.GenID, new Vector3(endX, endY, 0));
                    }
                }

                // Band limits are taken before the loop below, which removes every outline from
                // layeredWorkpieces[i]. curMaxY is still needed afterwards for the band-top pass.
                double curMinY = layeredWorkpieces[i].Min(t => t.Points.Min(p => p.Y));
                double curMaxY = layeredWorkpieces[i].Max(t => t.Points.Max(p => p.Y));
                // Each pass cuts one outline and removes its start entry, so the loop runs once
                // per outline in the band.
                while (startPointsOfLine.Count > 0)
                {
                    // The sort point lies on the band bottom at the outermost remaining start X on
                    // the side cutting begins from. The GenID chosen from it may be replaced by
                    // UpdateGenIDByCurPolyline, so the outline is looked up a second time.
                    double sortPointX = isLeftDir ? startPointsOfLine.Values.Min(v => v.X) : startPointsOfLine.Values.Max(v => v.X);
                    Vector3 sortPoint = new Vector3(sortPointX, curMinY, 0);
                    int lineGenID = SolidWoodSinglePieceAutoPathNc.GetMinGenID(sortPoint, startPointsOfLine);
                    CPolyline curPolyline = layeredWorkpieces[i].Find(t => t.GenID == lineGenID);
                    lineGenID = SolidWoodSinglePieceAutoPathNc.UpdateGenIDByCurPolyline(sortPoint, startPointsOfLine, endPointsOfLine, lineGenID, layeredWorkpieces[i], curPolyline);
                    curPolyline = layeredWorkpieces[i].Find(t => t.GenID == lineGenID);
                    layeredWorkpieces[i].Remove(curPolyline); 
                    #region 获取当前图元的起点
                    // Linear scan for the vertex nearest the sort point. Because the comparison is
                    // strict, the earlier vertex wins a tie.
                    double minDis = Double.MaxValue;
                    double curDis = 0;
                    int curPointIndex = 0;
                    for (int j = 0; j < curPolyline.Points.Count; j++)
                    {
                        curDis = Vector3.Distance(curPolyline.Points[j], sortPoint);
                        if (minDis > curDis)
                        {
                            curPointIndex = j;
                            minDis = curDis;
                        }
                    }
                    // Rotates the loop to begin at the nearest vertex: vertices from that index to
                    // the end, then vertices 1 through that index, then the first entry once more.
                    // With index 0 and four vertices the result is P0, P1, P2, P3, P0.
                    List<Vector3> line = new List<Vector3>();
                    line.AddRange(curPolyline.Points.GetRange(curPointIndex, curPolyline.Points.Count - curPointIndex));
                    line.AddRange(curPolyline.Points.GetRange(1, curPointIndex));
                    line.Add(line[0]);
                    // The closing point is added before the reversal, so first and last stay equal
                    // and line[0] remains the chosen vertex.
                    if (!antiClockWise) //图元生成时为顺时针分布
                    {
                        line.Reverse();
                    }
                    #endregion

                    // Band number, 1-based, plus the running sequence. The counter only grows, so
                    // the Add below never sees a repeated key.
                    string currentPieceNo = string.Format("{0}_{1}", i + 1, ++pieceNoIndex);
                    lineNoPos.Add(currentPieceNo, line[0]);
                    builder.AppendLine("// PieceNo:" + currentPieceNo);

                    // X comes from the first cut vertex and Y from the outline's lowest point, so
                    // the tool reaches line[0] from below at the entry feed.
                    Vector3 processStart = new Vector3(line[0].X, startPointsOfLine[lineGenID].Y, 0);  // 原点  
                    // The first U move goes to the lowest start Y among outlines not yet cut, this
                    // one included, so the X traverse runs at or below the bottom of every
                    // remaining outline in the band.
                    NcCode.LinearMoveU(startPointsOfLine.Min(p => p.Value.Y), lineNo++, ref builder);
                    NcCode.LinearMoveX(processStart.X, lineNo++, ref builder);
                    NcCode.LinearMoveU(processStart.Y, lineNo++, ref builder);

                    // The slow ranges map a start vertex index to an end vertex index; see
                    // GenerateForwardPath. Here the plain G01 feed also serves as the entry feed
                    // for line[0].
                    Dictionary<int, int> slowLayerList = SolidWoodRightDownOriginNc.GetSlowLayerIndexes(processParams, line);   
                    GenerateForwardPath(line, slowLayerList, g01Speed, slowLayerSpeed, g01Speed, ref lineNo, ref builder);
                    // Returns to the entry point, U first and then X, so the next outline starts
                    // from a known position.
                    NcCode.LinearMoveU(processStart.Y, lineNo++, ref builder);
                    NcCode.LinearMoveX(processStart.X, lineNo++, ref builder);
                    // M00 follows every outline when AutoPause is set, including the last one in a
                    // band.
                    if (autoPause)
                    {
                        builder.AppendLine(string.Format("N{0} M00", lineNo++));
                    }

                    startPointsOfLine.Remove(lineGenID);
                }

                // Every band except the last gets the full-width pass whatever IsEnableEndFlat
                // says. The flag decides only whether the last band gets one.
                if (i == layeredWorkpieces.Count - 1 && !isEnableEndFlat)
                {
                    break;
                }

                // Pass height is the lower of this band's top and the next band's bottom. For
                // example, a band top of 120 and a next bottom of 100 gives 100. The last band
                // uses its own top.
                double yHigh = curMaxY;
                if (i < layeredWorkpieces.Count - 1)
                {
                    yHigh = Math.Min(layeredWorkpieces[i + 1].Min(line => line.Points.Min(p => p.Y)), curMaxY);
                }
                NcCode.LinearMoveU(yHigh, lineNo++, ref builder); // 进入下一层	

                // The first move goes to the far edge plus its margin and the second goes past the
                // near edge. The pass therefore ends on the side where the next band's sort point
                // is taken.
                if (isLeftDir)
                {
                    NcCode.LinearMoveX(solidWoodRightX + rightSaftyDis, lineNo++, ref builder); // 横向x
                    NcCode.LinearMoveX(solidWoodLeftX - leftSaftyDis, lineNo++, ref builder);  // 横向x
                }
                else
                {
                    NcCode.LinearMoveX(solidWoodLeftX - leftSaftyDis, lineNo++, ref builder); // 横向x
                    NcCode.LinearMoveX(solidWoodRightX + rightSaftyDis, lineNo++, ref builder); // 横向x
                }

                // M204 is emitted only between bands, because M205 follows the last one.
                if (i < layeredWorkpieces.Count - 1)
                {
                    builder.AppendLine(string.Format("N{0} M204 // 两个工件中间动作", lineNo++));
                }
            }

            builder.AppendLine(string.Format("N{0} M205 // 结束动作", lineNo++));

            // Only RightLineNoPos and LineNoes are written here. LineNoes is built from the
            // dictionary's keys.
            processParams["RightLineNoPos"] = lineNoPos;
            processParams["LineNoes"] = lineNoPos.Keys.ToList();
            return NcFileHelper.WriteNcFile(dxfPath, builder, ref msg);
        }


        /// <summary>
        /// Cuts each down line and, when an up line starts where it ends, that return line too.
        /// Round trip cuts the up line straight back from the shared point. One way moves clear,
        /// returns to the approach point and cuts the up line from its far end, finishing at the
        /// shared point.
        /// </summary>
        private static bool GenerateClosedPath(Dictionary<string, dynamic> processParams, List<List<Vector3>> downLines, List<List<Vector3>> upLines, bool isRoundTrip, ref StringBuilder builder, ref int lineNo)
        {
            bool isLeftCutDir = processParams["LeftCutDirection"];
            double toolRadius = processParams["ToolRadius"];
            double leftSaftyDis = processParams["LeftSaftyDis"];
            double rightSaftyDis = processParams["RightSaftyDis"];
            double g01Speed = processParams["G01Speed"];
            double plateApproachSpeed = processParams["PlateApproachingSpeed"];
            double slowLayerSpeed = processParams["SlowLayerSpeed"];

            // Sorted ascending by first-point Y, so cutting goes from the lowest line upward. The
            // sort runs before any reversal.
            if (downLines.Count > 1)
            {
                downLines.Sort((line1, line2) => line1[0].Y.CompareTo(line2[0].Y));
            }
            if (upLines.Count > 1)
            {
                upLines.Sort((line1, line2) => line1[0].Y.CompareTo(line2[0].Y));
            }
            Dictionary<string, Vector3> pieceNoLeftStartPoints = new Dictionary<string, Vector3>();
            Dictionary<string, Vector3> pieceNoRightStartPoints = new Dictionary<string, Vector3>();
            List<string> lineNoes = new List<string>();

            for (int i = 0; i < downLines.Count; i++)
            {
                List<Vector3> downLine = downLines[i];
                if (downLine.Count == 0)
                {
                    continue;
                }
                // For the non-left direction the line is reversed in place, so index 0 is the
                // entry point in both directions. This also changes the list held in
                // processParams.
                if (!isLeftCutDir)
                {
                    downLine.Reverse();
                }

                // M204 precedes every down line except the first one actually emitted, because
                // skipped empty lines never add to lineNoes.
                if (lineNoes.Count != 0)
                {
                    builder.AppendLine(string.Format("N{0} M204 // 两个工件中间动作", lineNo++));
                }
                Vector3 endPoint = downLine[downLine.Count - 1];
                Vector3 startPoint = downLine[0];
                // Approach and retreat points lie outside the line ends by the safety distance on
                // their side. With isLeftCutDir, a start X of 50 and LeftSaftyDis of 10 give an
                // approach X of 40, and an end X of 900 with RightSaftyDis of 15 gives a retreat X
                // of 915.
                double approachingX = startPoint.X + (isLeftCutDir ? -leftSaftyDis : rightSaftyDis);
                double approachingY = startPoint.Y;
                double retreatX = endPoint.X + (isLeftCutDir ? rightSaftyDis : -leftSaftyDis);
                double retreatY = endPoint.Y;

                // Piece numbers are the 1-based position in the sorted list, with _1 for the down
                // pass and _2 for the up pass.
                string lineNo1 = string.Format("{0}_1", i + 1);
                builder.AppendLine("// 1LineNo:" + lineNo1);
                lineNoes.Add(lineNo1);
                // The down line's start goes to the left map when isLeftCutDir is set and to the
                // right map otherwise.
                if (isLeftCutDir)
                {
                    pieceNoLeftStartPoints.Add(lineNo1, downLine[0]);
                }
                else
                {
                    pieceNoRightStartPoints.Add(lineNo1, downLine[0]);
                }

                // Entry moves X first and then Y, each at its own approach feed. The first path
                // point then uses PlateApproachingSpeed.
                NcCode.LinearMoveXFeed(approachingX, processParams["PlateApproachingXSpeed"], lineNo++, ref builder);
                NcCode.LinearMoveYFeed(approachingY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);
                Dictionary<int, int> slowLayerList = SolidWoodRightDownOriginNc.GetSlowLayerIndexes(processParams, downLine);
                GenerateForwardPath(downLine, slowLayerList, g01Speed, slowLayerSpeed, plateApproachSpeed, ref lineNo, ref builder);

                // A down line whose ends are exactly equal counts as a loop. The tool returns to
                // the approach point, and no up line or _2 number is produced.
                if (endPoint.Equals(startPoint))
                {
                    NcCode.LinearMoveXFeed(approachingX, processParams["G01Speed"], lineNo++, ref builder);
                    NcCode.LinearMoveYFeed(approachingY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);
                    continue;
                }

                // The up line is matched by exact equality with the down line's end. In the
                // non-left direction the candidate must end there and is reversed in place so it
                // also begins there. If nothing matches, the down line gets no retreat and no _2
                // number.
                List<Vector3> upLine = null;
                foreach (List<Vector3> candidate in upLines)
                {
                    if (candidate.Count == 0)
                    {
                        continue;
                    }
                    if (isLeftCutDir)
                    {
                        if (!candidate[0].Equals(endPoint))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (!candidate[candidate.Count - 1].Equals(endPoint))
                        {
                            continue;
                        }
                    }

                    upLine = candidate;
                    if (isLeftCutDir)
                    {
                        break;
                    }

                    upLine.Reverse();
                    break;
                }
                if (upLine == null)
                {
                    continue;
                }

                string lineNo2 = string.Format("{0}_2", i + 1);
                lineNoes.Add(lineNo2);

                // Round trip files the down line's end, where the return cut starts. One way files
                // the down line's start instead. In both cases the entry goes in the map opposite
                // to the _1 entry.
                if (isRoundTrip)
                {
                    builder.AppendLine("// 2LineNo:" + lineNo2);
                    if (isLeftCutDir)
                    {
                        pieceNoRightStartPoints.Add(lineNo2, endPoint);
                    }
                    else
                    {
                        pieceNoLeftStartPoints.Add(lineNo2, endPoint);
                    }
                }
                else
                {
                    builder.AppendLine("// OneDir + 4 LineNo:" + lineNo1);
                    if (isLeftCutDir)
                    {
                        pieceNoRightStartPoints.Add(lineNo2, startPoint);
                    }
                    else
                    {
                        pieceNoLeftStartPoints.Add(lineNo2, startPoint);
                    }
                }
                // The retreat to the far side comes before the up line in both modes.
                NcCode.LinearMoveXFeed(retreatX, processParams["G01Speed"], lineNo++, ref builder);
                NcCode.LinearMoveYFeed(retreatY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);

                slowLayerList = SolidWoodRightDownOriginNc.GetSlowLayerIndexes(processParams, upLine);
                // Round trip cuts the up line forward from the shared point, then returns to the
                // approach point.
                if (isRoundTrip)
                {
                    builder.AppendLine("// 1LineNo:" + lineNo2);
                    GenerateForwardPath(upLine, slowLayerList, g01Speed, slowLayerSpeed, plateApproachSpeed, ref lineNo, ref builder);

                    builder.AppendLine("// 4LineNo:" + lineNo1);
                    NcCode.LinearMoveXFeed(approachingX, processParams["PlateApproachingXSpeed"], lineNo++, ref builder);
                    NcCode.LinearMoveYFeed(approachingY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);
                }
                else
                {
                    // One way moves on U to four tool radii below the down line's lowest Y, then
                    // rapids to the approach X and back up to the approach Y. For example, a
                    // lowest Y of 100 with radius 5 gives U 80.
                    NcCode.RapidMoveU(downLine.Min(p => p.Y) - toolRadius * 4, lineNo++, ref builder);
                    NcCode.RapidMoveX(approachingX, lineNo++, ref builder);
                    NcCode.RapidMoveU(approachingY, lineNo++, ref builder);

                    builder.AppendLine("// 1LineNo:" + lineNo2);
                    // Reverse order starts at the up line's last point and finishes at its first
                    // point, the down line's end, where the retreat follows.
                    GenerateReversePath(upLine, slowLayerList, g01Speed, slowLayerSpeed, plateApproachSpeed, ref lineNo, ref builder);

                    builder.AppendLine("// OneDir + 4 LineNo:" + lineNo2);
                    NcCode.LinearMoveXFeed(retreatX, processParams["G01Speed"], lineNo++, ref builder);
                    NcCode.LinearMoveYFeed(retreatY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);
                    NcCode.RapidMoveU(upLine.Min(p => p.Y) - toolRadius * 4, lineNo++, ref builder);
                    NcCode.RapidMoveX(approachingX, lineNo++, ref builder);

                    // After the last down line, only the final rapid back to the approach Y is
                    // skipped, so U stays at the clearance height.
                    if (i == downLines.Count - 1)
                    {
                        break;
                    }
                    NcCode.RapidMoveU(approachingY, lineNo++, ref builder);
                }
            }

            // The band-top pass starts from the configured side here, and it emits nothing unless
            // IsEnableEndFlat is set.
            CutOffRemainingBoard(downLines, upLines, processParams, ref builder, ref lineNo, true);

            // Outputs are stored only after all lines are emitted. Start points are split by side,
            // and lineNoes keeps emission order.
            processParams["LeftLineNoPos"] = pieceNoLeftStartPoints;
            processParams["RightLineNoPos"] = pieceNoRightStartPoints;
            processParams["LineNoes"] = lineNoes;

            return true;
        }

        private static bool GenerateOpenedPath(Dictionary<string, dynamic> processParams, List<List<Vector3>> downLines, bool isRoundTrip, ref StringBuilder builder, ref int lineNo)
        {
            bool isLeftCutDir = processParams["LeftCutDirection"];
            double toolRadius = processParams["ToolRadius"];
            double leftSaftyDis = processParams["LeftSaftyDis"];
            double rightSaftyDis = processParams["RightSaftyDis"];
            double g01Speed = processParams["G01Speed"];
            double plateApproachSpeed = processParams["PlateApproachingSpeed"];
            double slowLayerSpeed = processParams["SlowLayerSpeed"];

            if (downLines.Count > 1)
            {
                downLines.Sort((line1, line2) => line1[0].Y.CompareTo(line2[0].Y));
            }
            Dictionary<string, Vector3> pieceNoLeftStartPoints = new Dictionary<string, Vector3>();
            Dictionary<string, Vector3> pieceNoRightStartPoints = new Dictionary<string, Vector3>();
            List<string> lineNoes = new List<string>();

            // Maps a list index to a piece number. With 2, indexes 4 and 5 both give 3; with 1,
            // each index gets its own number.
            int lineFactor = isRoundTrip ? 2 : 1;
            for (int i = 0; i < downLines.Count; i++)
            {
                List<Vector3> downLine = downLines[i];
                if (downLine.Count == 0)
                {
                    continue;
                }
                if (!isLeftCutDir)
                {
                    downLine.Reverse();
                }

                if (lineNoes.Count != 0)
                {
                    builder.AppendLine(string.Format("N{0} M204 // 两个工件中间动作", lineNo++));
                }
                double approachingX = downLine[0].X + (isLeftCutDir ? -leftSaftyDis : rightSaftyDis);
                double approachingY = downLine[0].Y;
                double retreatX = downLine[downLine.Count - 1].X + (isLeftCutDir ? rightSaftyDis : -leftSaftyDis);
                double retreatY = downLine[downLine.Count - 1].Y;

                Dictionary<int, int> slowLayerList = SolidWoodRightDownOriginNc.GetSlowLayerIndexes(processParams, downLine);
                // Every line in one way, and even indexes in round trip: approach, forward cut,
                // retreat.
                if (!isRoundTrip || i % 2 == 0)
                {
                    string lineNo1 = string.Format("{0}_1", i / lineFactor + 1);
                    builder.AppendLine("// 1LineNo:" + lineNo1);
                    lineNoes.Add(lineNo1);
                    if (isLeftCutDir)
                    {
                        pieceNoLeftStartPoints.Add(lineNo1, downLine[0]);
                    }
                    else
                    {
                        pieceNoRightStartPoints.Add(lineNo1, downLine[0]);
                    }

                    NcCode.LinearMoveXFeed(approachingX, processParams["PlateApproachingXSpeed"], lineNo++, ref builder);
                    NcCode.LinearMoveYFeed(approachingY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);
                    GenerateForwardPath(downLine, slowLayerList, g01Speed, slowLayerSpeed, plateApproachSpeed, ref lineNo, ref builder);

                    if (!isRoundTrip)
                    {
                        builder.AppendLine("// OneDir + 4 LineNo:" + lineNo1);
                    }

                    NcCode.LinearMoveXFeed(retreatX, processParams["G01Speed"], lineNo++, ref builder);
                    NcCode.LinearMoveYFeed(retreatY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);
                }
                else
                {
                    // Odd index in round trip: enter at the retreat point, cut backward, and
                    // finish by moving to the approach point at the G01 feed.
                    string lineNo2 = string.Format("{0}_2", i / lineFactor + 1);
                    builder.AppendLine("// 2LineNo:" + lineNo2);
                    lineNoes.Add(lineNo2);
                    NcCode.LinearMoveXFeed(retreatX, processParams["PlateApproachingXSpeed"], lineNo++, ref builder);
                    NcCode.LinearMoveYFeed(retreatY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);

                    builder.AppendLine("// 1LineNo:" + lineNo2);
                    if (isLeftCutDir)
                    {
                        pieceNoRightStartPoints.Add(lineNo2, downLine[downLine.Count - 1]);
                    }
                    else
                    {
                        pieceNoLeftStartPoints.Add(lineNo2, downLine[downLine.Count - 1]);
                    }

                    // The backward cut ends at downLine[0], so the moves that follow only step out
                    // to the approach point.
                    GenerateReversePath(downLine, slowLayerList, g01Speed, slowLayerSpeed, plateApproachSpeed, ref lineNo, ref builder);

                    // The tag carries the partner _1 number and marks the move back to the
                    // approach side.
                    builder.AppendLine(string.Format("// 4LineNo:{0}_1", i / lineFactor + 1));
                    NcCode.LinearMoveXFeed(approachingX, g01Speed, lineNo++, ref builder);
                    NcCode.LinearMoveYFeed(approachingY, processParams["PlateApproachingYSpeed"], lineNo++, ref builder);
                }

                // One way only: move to four tool radii below the line's lowest Y, then rapid to
                // the approach X before the next line.
                if (!isRoundTrip)
                {
                    NcCode.RapidMoveU(downLine.Min(p => p.Y) - toolRadius * 4, lineNo++, ref builder);
                    NcCode.RapidMoveX(approachingX, lineNo++, ref builder);
                }
            }

            // In round trip, an even count ends with a backward pass on the approach side, and an
            // odd count ends with a forward pass on the retreat side. The same parity test is
            // applied in one-way mode, so for example three lines cut the end pass from the
            // opposite side.
            CutOffRemainingBoard(downLines, null, processParams, ref builder, ref lineNo, downLines.Count % 2 == 0);

            processParams["LeftLineNoPos"] = pieceNoLeftStartPoints;
            processParams["RightLineNoPos"] = pieceNoRightStartPoints;
            processParams["LineNoes"] = lineNoes;

            return true;
        }


        /// <summary>
        /// Writes one linear XU block per point, in order. A feed word appears only where the speed
        /// changes: the first point at the entry feed, the second at G01, the point after a slow
        /// range's start at SlowLayerSpeed, and the point after its end back at G01. Other blocks
        /// carry no feed and rely on the modal one. With the range {3: 6}, points 4, 5 and 6 are
        /// cut slow and point 7 restores G01.
        /// </summary>
        private static void GenerateForwardPath(List<Vector3> line, Dictionary<int, int> slowLayerPosRange, double g01Speed, double slowLayerSpeed, double plateApproachSpeed, ref int lineNo, ref StringBuilder builder)
        {
            if (line.Count == 0)
            {
                return;
            }

            // Holds the end index of the open slow range, or -1. A stored 0 counts as none because
            // of the > 0 test, and while a range is open any other range start is ignored.
            int speedRecord = -1;

            for (int i = 0; i < line.Count; i++)
            {
                double curSpeed = 0;

                if (i == 0)
                {
                    curSpeed = plateApproachSpeed;
                }
                else if (i == 1)
                {
                    curSpeed = g01Speed;
                }

                if (speedRecord > 0)
                {
                    if (speedRecord == i - 1)
                    {
                        curSpeed = g01Speed;
                        speedRecord = -1;
                    }
                }
                else if (slowLayerPosRange.ContainsKey(i - 1))
                {
                    speedRecord = slowLayerPosRange[i - 1];
                    curSpeed = slowLayerSpeed;
                }

                // Zero means no change, so the move is written without F.
                if (curSpeed == 0)
                {
                    NcCode.LinearMoveXU(line[i].X, line[i].Y, lineNo++, ref builder);
                }
                else
                {
                    NcCode.LinearMoveXUFeed(line[i].X, line[i].Y, curSpeed, lineNo++, ref builder);
                }
            }
        }

        /// <summary>
        /// Mirror of GenerateForwardPath, walking from the last point to the first. The ranges are
        /// inverted to end → start. With {3: 6}, index 5 starts the slow feed and index 2 restores
        /// G01, so the same segments are slowed as in the forward cut.
        /// </summary>
        private static void GenerateReversePath(List<Vector3> line, Dictionary<int, int> slowLayerPosRange, double g01Speed, double slowLayerSpeed, double plateApproachSpeed, ref int lineNo, ref StringBuilder builder)
        {
            if (line.Count == 0)
            {
                return;
            }

            Dictionary<int, int> reverseDic = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> posRange in slowLayerPosRange)
            {
                reverseDic.Add(posRange.Value, posRange.Key);
            }
            int speedRecord = -1;

            for (int i = line.Count - 1; i >= 0; i--)
            {
                double curSpeed = 0;

                // The last point takes the entry feed and the one before it takes G01, matching
                // the first two points of a forward cut.
                if (i == line.Count - 1)
                {
                    curSpeed = plateApproachSpeed;
                }
                else if (i == line.Count - 2)
                {
                    curSpeed = g01Speed;
                }

                if (speedRecord > 0)
                {
                    if (speedRecord == i + 1)
                    {
                        curSpeed = g01Speed;
                        speedRecord = -1;
                    }
                }
                else if (reverseDic.ContainsKey(i + 1))
                {
                    speedRecord = reverseDic[i + 1];
                    curSpeed = slowLayerSpeed;
                }

                if (curSpeed == 0)
                {
                    NcCode.LinearMoveXU(line[i].X, line[i].Y, lineNo++, ref builder);
                }
                else
                {
                    NcCode.LinearMoveXUFeed(line[i].X, line[i].Y, curSpeed, lineNo++, ref builder);
                }
            }
        }

        /// <summary>
        /// Optional pass at the highest Y of all given lines. It moves there on U, enters at the
        /// board edge on the start side at the approach feed, and cuts across to the far edge plus
        /// its safety margin at G01. Passing false for cutFromStartPoint swaps the sides.
        /// </summary>
        private static void CutOffRemainingBoard(List<List<Vector3>> downLines, List<List<Vector3>> upLines,
            Dictionary<string, dynamic> processParams, ref StringBuilder builder, ref int lineNo, bool cutFromStartPoint = true)
        {
            if (!processParams["IsEnableEndFlat"]) return;

            double cutPosU = Double.NegativeInfinity;
            downLines?.ForEach(line => {
                if (line.Count > 0) cutPosU = Math.Max(cutPosU, line.Max(p => p.Y)); });
            upLines?.ForEach(line => {
                if (line.Count > 0) cutPosU = Math.Max(cutPosU, line.Max(p => p.Y)); });
            // Stays negative infinity only when no non-empty line exists, and then nothing is
            // emitted.
            if (Double.IsNegativeInfinity(cutPosU)) return;

            bool isLeftCutDir = processParams["LeftCutDirection"];
            double leftSaftyDis = processParams["LeftSaftyDis"];
            double rightSaftyDis = processParams["RightSaftyDis"];
            double solidWoodLeftX = processParams["SolidWoodLeftX"];
            double solidWoodRightX = processParams["SolidWoodRightX"];
            double g01Speed = processParams["G01Speed"];
            double plateApproachSpeed = processParams["PlateApproachingSpeed"];

            NcCode.LinearMoveU(cutPosU, lineNo++, ref builder);
            // The swap changes only this local copy, so processParams is not altered.
            isLeftCutDir = cutFromStartPoint ? isLeftCutDir : !isLeftCutDir;
            if (isLeftCutDir)
            {
                NcCode.LinearMoveXFeed(solidWoodLeftX, plateApproachSpeed, lineNo++, ref builder);
                NcCode.LinearMoveXFeed(solidWoodRightX + rightSaftyDis, g01Speed, lineNo++, ref builder);
            }
            else
            {
                NcCode.LinearMoveXFeed(solidWoodRightX, plateApproachSpeed, lineNo++, ref builder);
                NcCode.LinearMoveXFeed(solidWoodLeftX - leftSaftyDis, g01Speed, lineNo++, ref builder);
            }
        }


        /// <summary>
        /// 根据图元，获取分层以后的工件（反向）
        /// </summary>
        /// <param name="workpieceList">所有工件（次序为分割时所得次序）</param>
        /// <param name="layerHeight">分层高度</param>
        /// <param name="plateLength">工作台范围</param>
        /// <returns>分层以后的工件（反向）</returns>
        private static List<List<CPolyline>> GetLayeredWorkpieces(List<CPolyline> workpieceList, double layerHeight, double plateLength)
        {
            // Groups outlines into bands by Y, each band starting at the lowest bottom among
            // unassigned pieces; selection and the move-back step follow below. A null or empty
            // list throws ArgumentException, and null or empty outlines are removed from the
            // caller's list.
            if (workpieceList == null || workpieceList.Count == 0)
            {
                throw new ArgumentException("No workpipece.");
            }

            Dictionary<CPolyline, double[]> notLayeredWorkpieces = new Dictionary<CPolyline, double[]>();
            for (int i = 0; i < workpieceList.Count; i++)
            {
                CPolyline curWorkpiece = workpieceList[i];
                if (null == curWorkpiece || curWorkpiece.Points.Count == 0)
                {
                    workpieceList.RemoveAt(i--);
                    continue;
                }

                // Stored as [top, bottom]: index 0 is the largest Y and index 1 the smallest. The
                // outline reference itself is the key.
                double[] yRange = new double[2] { curWorkpiece.Points.Max(p => p.Y), curWorkpiece.Points.Min(p => p.Y) };
                notLayeredWorkpieces.Add(curWorkpiece, yRange);
            }

            List<List<CPolyline>> layeredWorkpieces = new List<List<CPolyline>>();
            double maxYOfCurrentLayer = notLayeredWorkpieces.Min(p => p.Value[1]);     // 1：工件Y坐标最小值
            while (notLayeredWorkpieces.Count > 0)
            {
                // A piece joins the band if its top is below the band start plus the height
                // minus 1, or if its bottom lies at the band start. For example, with a band start of 0 and a height of 100 the limit is
                // 99, so a piece spanning 20..80 joins and a piece spanning 10..120 does not.
                double allowedMaxY = maxYOfCurrentLayer + layerHeight - 1; // 判定工件在当前层的容差

                #region 获取当前层在继上层降至本层的工件
                List<KeyValuePair<CPolyline, double[]>> curLayerWorkpieces = notLayeredWorkpieces.Where(p => p.Value[0] < allowedMaxY || p.Value[1] <= maxYOfCurrentLayer).ToList();

                foreach (KeyValuePair<CPolyline, double[]> curLayerWorkpiece in curLayerWorkpieces)
                {
                    notLayeredWorkpieces.Remove(curLayerWorkpiece.Key);
                }
                // The next band starts at the lowest bottom still unassigned, or at plateLength
                // when none remain.
                maxYOfCurrentLayer = notLayeredWorkpieces.Count > 0 ? notLayeredWorkpieces.Min(p => p.Value[1]) : plateLength;

                //将回移情况调到循环外，判断下一层y值是否变化，变化了，移回下一层，仍然保持效率（查询规则：下一层图元y范围包含于本层图元y范围中，所以这样排出了很多不需要筛选的情况）
                for (int i = 0; i < curLayerWorkpieces.Count; i++)
                {
                    // A piece picked only because its top was low enough goes back if its bottom
                    // lies above the new start. With a height of 100 and pieces A 0..150, B 50..90
                    // and C 20..200, the first pass picks A and B. The new start is 20, so B
                    // returns and the band is [A]. The next pass, at 20 with a limit of 119, takes
                    // B and C.
                    if (curLayerWorkpieces[i].Value[1] > maxYOfCurrentLayer)
                    {
                        notLayeredWorkpieces.Add(curLayerWorkpieces[i].Key, curLayerWorkpieces[i].Value);
                        curLayerWorkpieces.RemoveAt(i--);
                    }
                }
                #endregion

                // A pass whose picks were all moved back adds no band.
                if (curLayerWorkpieces.Count > 0)
                {
                    layeredWorkpieces.Add(curLayerWorkpieces.Select(p => p.Key).ToList());
                }
            }
            return layeredWorkpieces;
        }
    }
}
