/*
 * Writes a layered NC program for a curved rectangular panel, cut one layer at a time. Each
 * layer's lower contour is cut with left cutter compensation. When a layer is open, a matching
 * upper contour is then cut back with right compensation. Tool radius, safety distances, feeds and
 * flags are read from map.ProcessParams, and FirstPointY is written into it before any code is
 * built. Between layers the U axis moves by the rise of the next upper contour's top, and the
 * running total is subtracted from every emitted Y. The finished text goes to
 * NcFileHelper.WriteNcFile, whose result is returned.
 */
using netCore;
using netDxf;
using netMap;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;
namespace netG
{
    public partial class SolidWoodNc
    {
        #region 圆弧长方体板件U+90度单向开槽叠板NC代码——生成加工点位-自动识别余料侧生成加工-^(工作方向右下角原点坐标系)
        /// <summary>
        /// 圆弧长方体板件U+90度单向开槽叠板NC代码——生成加工点位-自动识别余料侧生成加工-^(工作方向右下角原点坐标系)
        /// </summary>
        /// <param name="map"></param>
        /// <param name="downLines"></param>
        /// <param name="upLines"></param>
        /// <param name="ncPath"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool GenPolylinePointsNcU90OneDirRightSide(IxneNia map,
            List<List<SSWVector>> downLines,
            List<List<SSWVector>> upLines, string ncPath, ref string msg)
        {
            // Stays false on every early return; only the file write at the end can make it true.
            bool isSuccess = false;

            // A map with no features is rejected before any contour list is touched, and msg
            // carries the localized reason back through the ref parameter.
            if (map.Features.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return isSuccess;
            }
            // verify directory exists
            if (!FileHelper.IsExistDirectory(System.IO.Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return isSuccess;
            }

            // The whole program is built in memory, so nothing reaches disk if an exception is
            // thrown while generating a layer.
            StringBuilder sb = new StringBuilder();
            //倒顺刀补
            //每一层起刀点都在一起一致的地方是最理想的，

            List<SSWVector> firstUpLine = upLines[0];

            // upLines[0] and its point list must be non-empty, or the indexing below throws.
            List<Vector3> vecs = new List<Vector3>();
            foreach (var item in firstUpLine)
            {
                vecs.Add(item.Vecter);
            }

            // Sorting ascending by Y puts the highest point last, so the last element is the top
            // of the first upper contour.
            vecs = vecs.OrderBy(p => p.Y).ToList();

            double firstUpLineTopY = vecs[vecs.Count - 1].Y;


            // If any point of the first upper contour carries an entry or exit flag, the start
            // height is lifted by 2.5 tool radii. For example, top Y 100 and ToolRadius 4 give
            // FirstPointY 110. The value is stored in map.ProcessParams, so it outlives this call.
            if (firstUpLine.Count(s => s.WorkInOut != WorkInOutFlag.NullValue) > 0)
            {
                //此处判断存在进退刀点
                map.ProcessParams["FirstPointY"] = firstUpLineTopY + map.ProcessParams["ToolRadius"] * 2.5;
            }
            else
            {
                map.ProcessParams["FirstPointY"] = firstUpLineTopY ;
            }

            double changeY = 0d;

            // Running sum of every U move so far. Each emitted Y is the geometry Y minus this sum,
            // so the first layer uses raw Y and later layers are shifted by the accumulated U
            // travel.
            double totalUDis = 0d;

            // Every emitted block uses ncLineCodeNumber++, so blocks are numbered consecutively
            // from N0.
            int ncLineCodeNumber = 0;

            sb.AppendLine("N" + ncLineCodeNumber++ + " M199");

            // G90 makes this an absolute rapid of U to AnchorPointU. Like every coordinate below,
            // it is printed with four decimals in invariant culture.
            sb.AppendLine("N" + ncLineCodeNumber++ + " G90" + " G00" + " U" + map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture));

            //加工完后铣刀水平二轴向上抬起
            sb.AppendLine("N" + ncLineCodeNumber++ + " M200");

            List<SSWVector> downLine = new List<SSWVector>();

            Vector3 start = new Vector3();

            Vector3 end = new Vector3();

            List<SSWVector> upLine = new List<SSWVector>();

            // isLoop and isOpenApply are reset for each layer, but upLine is not, so a layer that
            // finds no match reuses the previous layer's upper contour.
            bool isLoop = false;

            bool isOpenApply;

            string lineCode;

            // Layers are paired by index: layer i's U move reads upLines[i + 1], so upLines is
            // read alongside downLines.
            for (int i = 0; i < downLines.Count; i++)
            {

                // Becomes true only when a lower-contour point carries the In flag. It later
                // decides whether the upper pass runs and whether extra clearance is added.
                isOpenApply = false;

                downLine = downLines[i];

                // Reverse works in place, so the caller's list stays reversed after the call.
                // Afterwards start is the contour's original first point and end its original last
                // point.
                downLine.Reverse();

                start = downLine[downLine.Count - 1].Vecter;

                end = downLine[0].Vecter;

                //参数设置

                isLoop = start.Equals(end);

                // An open layer, whose ends differ, is finished along an upper contour. A closed
                // layer just returns to its approach point.
                if (!isLoop)
                {
                    // The search stops at the first upper contour whose first point, after
                    // reversal, equals start. Only a reversed copy of the matching contour is
                    // used. On closed layers upLine keeps whatever the previous
                    // layer left in it.
                    for (int j = 0; j < upLines.Count; j++)
                    {
                        var candidate = upLines[j];

                        // The unreversed candidate's last point is compared, so every candidate
                        // must be non-empty.
                        SSWVector p = candidate[candidate.Count - 1];

                        if (p.Vecter.Equals(start))
                        {
                            // Copying before Reverse leaves the lists inside upLines unchanged,
                            // unlike the lists in downLines.
                            upLine = new List<SSWVector>(candidate);
                            upLine.Reverse();
                            break;
                        }
                    }
                }

                // Each layer's cutting blocks are enclosed between M201 here and M202 after the
                // return moves.
                sb.AppendLine("N" + ncLineCodeNumber++ + " M201");

                // G90 is restated because the previous layer's U move left the control in
                // incremental G91 mode. The approach point sits RightSaftyDis to the right of the
                // first cut point, at the same Y.
                lineCode = string.Format(
                     CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}",
                     ncLineCodeNumber++, (downLine[0].Vecter.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (downLine[0].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));

                sb.AppendLine(lineCode);

                for (int j = 0; j < downLine.Count; j++)
                {
                    // G41 D1 precedes the move to an In point, so that move applies left
                    // compensation. G40 after an Out point cancels it once that move is made.
                    if (downLine[j].WorkInOut == WorkInOutFlag.In)
                    {
                        sb.AppendLine("N" + ncLineCodeNumber++ + " G41 D1");
                        isOpenApply = true; //当存在进退刀线是标记为真
                    }

                    // Only the first two moves carry a feed: PlateApproachingSpeed into the first
                    // point, then G01Speed, which stays modal for the remaining points.
                    if (j == 0)
                    {
                        lineCode = string.Format(
                            CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",
                            ncLineCodeNumber++, downLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downLine[j].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (j == 1)
                    {
                        lineCode = string.Format(
                            CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",
                            ncLineCodeNumber++, downLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downLine[j].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        lineCode = string.Format(
                       CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",
                       ncLineCodeNumber++, downLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downLine[j].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));
                    }

                    sb.AppendLine(lineCode);

                    if (downLine[j].WorkInOut == WorkInOutFlag.Out)
                    {
                        sb.AppendLine("N" + ncLineCodeNumber++ + " G40");
                    }
                }

                // On an open layer the tool leaves LeftSaftyDis past start on the left and drops 4
                // tool radii below the lower contour's lowest point. It then rapids back to
                // RightSaftyDis right of end and rises to the Y where the upper pass begins.
                if (!isLoop)
                {

                    //对于有起始点的情况完成返点

                    lineCode = string.Format(
                     CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",
                     ncLineCodeNumber++, (start.X - ((double)(map.ProcessParams["LeftSaftyDis"]))).ToString("0.0000", CultureInfo.InvariantCulture), (start.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));

                    sb.AppendLine(lineCode);


                    double downLineMinY = downLine.Min(y => y.Vecter.Y);

                    sb.AppendLine("N" + ncLineCodeNumber++ + " G00 Y" + ((downLineMinY - totalUDis) - (((double)(map.ProcessParams["ToolRadius"])) * 4)).ToString("0.0000", CultureInfo.InvariantCulture));

                    sb.AppendLine("N" + ncLineCodeNumber++ + " G00 X" + (end.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));

                    // If no upper contour has been matched yet, upLine is still the empty initial
                    // list and this index throws.
                    sb.AppendLine("N" + ncLineCodeNumber++ + " G00 Y" + (upLine[upLine.Count - 1].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));

                    // The condition reduces to Unline or isOpenApply. With neither set, the upper
                    // pass is skipped and the layer ends after the rapid above.
                    if (((bool)map.ProcessParams["Unline"]) || (isOpenApply && !((bool)map.ProcessParams["Unline"])))
                    {
                        // Walks upLine backwards, which is the matched upper contour's stored
                        // order, and finishes at upLine[0], the point equal to start. G42 opens
                        // right compensation before an Out point and G40 closes it after an In
                        // point, mirroring the lower pass.
                        for (int j = upLine.Count - 1; j >= 0; j--)
                        {
                            if (upLine[j].WorkInOut == WorkInOutFlag.Out)
                            {
                                sb.AppendLine("N" + ncLineCodeNumber++ + " G42 D1");
                            }

                            // Same feed pattern as the lower pass: approach speed for the first
                            // move, G01Speed for the second.
                            if (j == upLine.Count - 1)
                            {
                                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", ncLineCodeNumber++, upLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (upLine[j].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]));
                            }
                            else if (j == upLine.Count - 2)
                            {
                                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", ncLineCodeNumber++, upLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (upLine[j].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]));
                            }
                            else
                            {
                                lineCode = string.Format(
                                   CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",
                                   ncLineCodeNumber++, upLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (upLine[j].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));

                                sb.AppendLine(lineCode);
                            }

                            if (upLine[j].WorkInOut == WorkInOutFlag.In)
                            {
                                sb.AppendLine("N" + ncLineCodeNumber++ + " G40");
                            }
                        }

                        lineCode = string.Format(
                             CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",
                             ncLineCodeNumber++, (start.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (start.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));

                        sb.AppendLine(lineCode);

                        double upLineMinY = upLine.Min(y => y.Vecter.Y);

                        // The drop below the upper contour is 2 tool radii, half the 4 used below
                        // the lower contour.
                        sb.AppendLine("N" + ncLineCodeNumber++ + " G00 Y" + ((upLineMinY - totalUDis) - (((double)(map.ProcessParams["ToolRadius"])) * 2)).ToString("0.0000", CultureInfo.InvariantCulture));

                        sb.AppendLine("N" + ncLineCodeNumber++ + " G00 X" + (end.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    // A closed layer ends by moving back out to its approach point, RightSaftyDis
                    // right of the first point.
                    lineCode = string.Format(
                         CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",
                         ncLineCodeNumber++, (downLine[0].Vecter.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (downLine[0].Vecter.Y - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));

                    sb.AppendLine(lineCode);
                }

                sb.AppendLine("N" + ncLineCodeNumber++ + " M202");

                //计算切割y差值
                vecs.Clear();

                // The layer top is taken from the upper contour on open layers and from the lower
                // contour on closed ones.
                if (!isLoop)
                {
                    foreach (var p in upLine)
                    {
                        vecs.Add(p.Vecter);
                    }
                }
                else
                {
                    foreach (var p in downLine)
                    {
                        vecs.Add(p.Vecter);
                    }
                }

                vecs = vecs.OrderBy(p => p.Y).ToList();

                // Example: layer top 50 and next upper top 70 give changeY 20. With Unline off, a
                // lead-in present and ToolRadius 4, adding 2.5 × 4 makes it 30, so totalUDis grows
                // by 30 and the next layer's Y values are emitted 30 lower.
                if (i < upLines.Count - 1)
                {
                    //计算换刀值
                    double layerTopY = vecs[vecs.Count - 1].Y;

                    List<SSWVector> nextUpLine = upLines[i + 1];

                    vecs.Clear();

                    foreach (var p in nextUpLine)
                    {
                        vecs.Add(p.Vecter);
                    }

                    vecs = vecs.OrderBy(p => p.Y).ToList();

                    double nextUpLineTopY = vecs[vecs.Count - 1].Y;

                    changeY = nextUpLineTopY - layerTopY;

                    if (!((bool)map.ProcessParams["Unline"]) && isOpenApply)
                    {
                        changeY = changeY + (double)map.ProcessParams["ToolRadius"] * 2.5;
                    }

                    //换刀调整u轴数据
                    totalUDis += changeY;
                    // An incremental rapid of U only; the next layer's approach block switches
                    // back to G90.
                    sb.AppendLine("N" + ncLineCodeNumber++ + " G91 G00 U" + changeY.ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else
                {
                    // Reached on the last layer, or whenever upLines has no contour at i + 1. The
                    // flattening pass is emitted only when IsEnableEndFlat is set.
                    if (((bool)map.ProcessParams["IsEnableEndFlat"]))
                    {
                        double layerTopY = vecs[vecs.Count - 1].Y;

                        if (!((bool)map.ProcessParams["Unline"]) && isOpenApply)
                        {
                            // With lead-ins and Unline off, the flat pass runs 1.5 tool radii
                            // above the layer top instead of at it.
                            lineCode = string.Format(
                               CultureInfo.InvariantCulture, "N{0} G01 Y{1}",
                               ncLineCodeNumber++, ((layerTopY - totalUDis) + (double)map.ProcessParams["ToolRadius"] * 1.5).ToString("0.0000", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            lineCode = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", ncLineCodeNumber++, (layerTopY - totalUDis).ToString("0.0000", CultureInfo.InvariantCulture));
                        }

                        sb.AppendLine(lineCode);

                        //平整段移动X轴
                        lineCode = string.Format(
                            CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}",
                            ncLineCodeNumber++, end.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);

                        sb.AppendLine(lineCode);

                        // The pass ends LeftSaftyDis left of the contour: the smallest X of a
                        // closed lower contour, or upLine[0], which equals start, on an open one.
                        sb.AppendLine(string.Format(
                            CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}",
                            ncLineCodeNumber++, ((isLoop ? downLine.Min(v => v.Vecter.X) : upLine[0].Vecter.X) - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]));
                    }
                }
            }

            sb.AppendLine("N" + ncLineCodeNumber++ + " M30");

            // The write's result and any message it sets in msg go straight back to the caller.
            isSuccess = NcFileHelper.WriteNcFile(ncPath, sb, ref msg);

            return isSuccess;
        }

        #endregion
    }
}
