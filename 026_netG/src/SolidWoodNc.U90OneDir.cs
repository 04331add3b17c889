/*
 * Builds a line-by-line NC program that cuts a solid-wood blank layer by layer, then writes it to
 * ncPath. Each bottom polyline in downLines is one layer. An open bottom line is paired with the
 * top line that starts at its end point, and the top line may be cut on the way back. After each
 * layer the U axis is raised by the height gained, and every later Y word is lowered by the same
 * total, so layer coordinates stay relative to the raised axis. The method also writes FirstPointY
 * into map.ProcessParams. It returns false on a failed check, and otherwise returns what the file
 * writer reports.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Obledex.Phoenix.Localization;

using netMap;
using netDxf;
using System.Text;
using netCore;
using System.IO;
using System.Runtime.Remoting;

namespace netG
{
    public partial class SolidWoodNc
    {
        /// <summary>
        /// 生成实木开料NC程序(一个方向行切割)
        /// </summary>
        /// <param name="downLines">下底线</param>
        /// <param name="upLines">顶线</param>
        public bool GenPolylinePointsNcU90OneDir(IxneNia map, List<List<SSWVector>> downLines, List<List<SSWVector>> upLines, string ncPath, ref string msg)
        {
            // Stays false on both early exits; only the final write can make the method return
            // true.
            bool result = false;
            if (map.Features.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return result;
            }
            // Checks only the directory of ncPath; the file itself is created or overwritten by
            // the writer at the end.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return result;
            }
            StringBuilder sb = new StringBuilder();
            // unLineDetailHight is the sum of every U rise emitted so far and is subtracted from
            // each Y word. For example, after rises of 15 and 10 it is 25, so a point at Y 40 is
            // written as Y15.0000.
            double unLineDetailHight = 0, layerRiseU = 0;
            // Block number counter: it starts at N0 and is incremented after every line, so
            // numbers stay consecutive across the whole program.
            int offset = 0;
            List<SSWVector> firstUpLine = upLines[0];
            List<Vector3> upPoints = new List<Vector3>();
            foreach (SSWVector item in firstUpLine)
            {
                upPoints.Add(item.Vecter);
            }
            // Sorting by Y and taking the last element gives the highest point of the first top
            // line; it throws if upLines or its first line is empty.
            upPoints = upPoints.OrderBy(p => p.Y).ToList();
            double anchorPointV = upPoints[upPoints.Count - 1].Y;
            // If any point of the first top line has a nonzero in/out flag, FirstPointY is lifted
            // by 2.5 tool radii. For example, top Y 50 with ToolRadius 3 gives 57.5; otherwise it
            // stays 50.
            if (firstUpLine.Count(s => (int)s.WorkInOut != 0) > 0)
                map.ProcessParams["FirstPointY"] = anchorPointV + ((double)map.ProcessParams["ToolRadius"] * 2.5);
            else
                map.ProcessParams["FirstPointY"] = anchorPointV;
            // Program header: absolute rapid move of U to its anchor value between the two machine
            // M codes.
            sb.AppendLine("N" + (offset++) + " M199");
            sb.AppendLine("N" + (offset++) + " G90 G00 U" + map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture));
            sb.AppendLine("N" + (offset++) + " M200");
            //加工线
            List<SSWVector> bottomLine = downLines[0];
            Vector3 bottomLineEndP = bottomLine[bottomLine.Count - 1].Vecter;
            Vector3 bottomLineFirstP = bottomLine[0].Vecter;
            List<SSWVector> upLine = new List<SSWVector>();
            bool isClosePath = false;
            bool isUn = false;
            string ncLine = "";
            for (int i = 0; i < downLines.Count; i++)
            {
                isUn = false;
                bottomLine = downLines[i];
                bottomLineEndP = bottomLine[bottomLine.Count - 1].Vecter;
                bottomLineFirstP = bottomLine[0].Vecter;
                // Exact Vector3 equality, so a closed path needs its last point to be identical to
                // its first.
                isClosePath = bottomLineEndP.Equals(bottomLineFirstP);
                // For an open path, upLines is searched for the line whose first point equals the
                // bottom end point. If none matches, upLine is left as the last entry of upLines,
                // because the loop runs to the end.
                if (!isClosePath)
                {
                    //找下底线末点对应的顶线
                    for (int j = 0; j < upLines.Count; j++)
                    {
                        upLine = upLines[j];
                        var p = upLine[0];
                        if (p.Vecter.Equals(bottomLineEndP))
                            break;
                    }
                }
                // M201 opens each layer's cutting block and M202 at its end closes it.
                sb.AppendLine("N" + (offset++) + " M201");
                //加工下线
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}"
                            , offset++
                            , (bottomLine[0].Vecter.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                            , (bottomLine[0].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture)));
                // G42 D1 (cutter compensation right) is switched on before any point flagged In,
                // and G40 cancels it after any point flagged Out. isUn records whether
                // compensation was used on this layer.
                for (int j = 0; j < bottomLine.Count; j++)
                {
                    if (bottomLine[j].WorkInOut == WorkInOutFlag.In)
                    {
                        sb.AppendLine("N" + (offset++) + " G42 D1");
                        isUn = true;
                    }
                    // A feed word is written only on the first two points: approach speed to reach
                    // the first point, then G01Speed. Later blocks carry no F and rely on the
                    // modal feed.
                    if (j == 0)
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",
                            offset++,
                            bottomLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (bottomLine[j].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["PlateApproachingSpeed"]);
                    else if (j == 1)
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",
                            offset++,
                            bottomLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (bottomLine[j].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["G01Speed"]);
                    else
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",
                            offset++,
                            bottomLine[j].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture),
                            (bottomLine[j].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(ncLine);
                    if (bottomLine[j].WorkInOut == WorkInOutFlag.Out)
                    {
                        sb.AppendLine("N" + (offset++) + " G40");
                    }
                }
                // Open path: exit LeftSaftyDis right... rather RightSaftyDis past the bottom end.
                // Then rapid down 4 tool radii below the lowest bottom point, rapid left to X =
                // -LeftSaftyDis, and rapid up to the Y of the top line's last point.
                if (!isClosePath)
                {
                    //↓↓↓↓↓↓↓↓↓ 封闭走刀 start ↓↓↓↓↓↓↓↓↓
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}"
                        , offset++
                        , (bottomLineEndP.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                        , (bottomLineEndP.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture)));
                    double minY = bottomLine.Min(y => y.Vecter.Y);
                    sb.AppendLine("N" + (offset++) + " G00 Y" + (minY - unLineDetailHight - (double)map.ProcessParams["ToolRadius"] * 4).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine("N" + (offset++) + " G00 X" + (-(double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine("N" + (offset++) + " G00 Y" + (upLine[upLine.Count - 1].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture));
                    // The top line is cut only when the Unline parameter is set or this layer's
                    // bottom line switched on compensation.
                    if ((bool)map.ProcessParams["Unline"] || isUn)
                    {
                        // The top line is walked from its last point back to its first, the
                        // opposite direction to the bottom pass. That is why G41 (left) is
                        // switched on before Out points and G40 after In points, mirroring the
                        // bottom pass.
                        for (int upIndex = upLine.Count - 1; upIndex >= 0; upIndex--)
                        {
                            if (upLine[upIndex].WorkInOut == WorkInOutFlag.Out)
                            {
                                sb.AppendLine("N" + (offset++) + " G41 D1");
                            }
                            if (upIndex == upLine.Count - 1)
                                ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",
                                    offset++,
                                    upLine[upIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture),
                                    (upLine[upIndex].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture),
                                    map.ProcessParams["PlateApproachingSpeed"]);
                            else if (upIndex == upLine.Count - 2)
                                ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",
                                    offset++,
                                    upLine[upIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture),
                                    (upLine[upIndex].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture),
                                    map.ProcessParams["G01Speed"]);
                            else
                                ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",
                                    offset++,
                                    upLine[upIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture),
                                    (upLine[upIndex].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture));
                            sb.AppendLine(ncLine);
                            if (upLine[upIndex].WorkInOut == WorkInOutFlag.In)
                            {
                                sb.AppendLine("N" + (offset++) + " G40");
                            }
                        }
                        // Returns to the same right-hand exit point used after the bottom pass.
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}"
                                , offset++
                                , (bottomLineEndP.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)//结束走刀点
                                , (bottomLineEndP.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture)));
                        // Retreats 2 tool radii below the lowest top-line point, then rapids back
                        // to the left safety X ready for the next layer.
                        minY = upLine.Min(y => y.Vecter.Y);
                        sb.AppendLine("N" + (offset++) + " G00 Y" + (minY - unLineDetailHight - (double)map.ProcessParams["ToolRadius"] * 2).ToString("0.0000", CultureInfo.InvariantCulture));
                        sb.AppendLine("N" + (offset++) + " G00 X" + (-(double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    //↑↑↑↑↑↑↑↑↑ 封闭走刀 end ↑↑↑↑↑↑↑↑↑
                }
                else
                {
                    // Closed path: after the loop the tool returns to the lead-in point left of
                    // the start instead of cutting a top line.
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}"
                        , offset++
                        , (bottomLine[0].Vecter.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                        , (bottomLine[0].Vecter.Y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture)));
                }
                sb.AppendLine("N" + (offset++) + " M202");
                //生成上边线
                upPoints.Clear();
                // The layer's top height comes from the paired top line, or from the bottom line
                // itself when the path is closed.
                if (!isClosePath)
                {
                    foreach (var item in upLine)
                    {
                        upPoints.Add(item.Vecter);
                    }
                }
                else
                {
                    foreach (var item in bottomLine)
                    {
                        upPoints.Add(item.Vecter);
                    }
                }
                upPoints = upPoints.OrderBy(p => p.Y).ToList();
                // Layer rise is the highest Y of the next top line minus the highest Y of this
                // layer. For example, 25 − 10 gives U+15.0000. Without Unline, a layer that used
                // compensation adds 2.5 tool radii, e.g. 15 + 7.5 = 22.5 with radius 3.
                if (i < upLines.Count - 1)
                {
                    var layerTopY = upPoints[upPoints.Count - 1].Y;
                    List<SSWVector> nextUp = upLines[i + 1];
                    upPoints.Clear();
                    foreach (var item in nextUp)
                    {
                        upPoints.Add(item.Vecter);
                    }
                    upPoints = upPoints.OrderBy(p => p.Y).ToList();
                    layerRiseU = upPoints[upPoints.Count - 1].Y - layerTopY;
                    if (!(bool)map.ProcessParams["Unline"] && isUn)
                        layerRiseU = layerRiseU + (double)map.ProcessParams["ToolRadius"] * 2.5;
                    // The rise is accumulated before the U move, so every Y of the next layer is
                    // already lowered by it.
                    unLineDetailHight = unLineDetailHight + layerRiseU;
                    // G91 makes this U move incremental, unlike the absolute G90 U in the header.
                    sb.AppendLine("N" + (offset++) + " G91 G00 U" + layerRiseU.ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else if ((bool)map.ProcessParams["IsEnableEndFlat"])
                {
                    // End-flat pass when no next top line exists: feed to the layer's top Y,
                    // lifted by 1.5 tool radii in the same case that adds clearance between
                    // layers.
                    var y = upPoints[upPoints.Count - 1].Y;
                    if (!(bool)map.ProcessParams["Unline"] && isUn)
                    {
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}"
                            , offset++
                            , (y - unLineDetailHight + (double)map.ProcessParams["ToolRadius"] * 1.5).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}"
                            , offset++
                            , (y - unLineDetailHight).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    sb.AppendLine(ncLine);
                    // Sweeps left to the X of the bottom line's first point at approach speed. It
                    // then feeds right to RightSaftyDis beyond the widest bottom point (closed
                    // path) or the top line's first point (open path).
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}"
                        , offset++
                        , bottomLineFirstP.X.ToString("0.0000", CultureInfo.InvariantCulture)
                        , map.ProcessParams["PlateApproachingSpeed"]));
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}"
                        , offset++
                        , ((isClosePath ? bottomLine.Max(v => v.Vecter.X) : upLine[0].Vecter.X) + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                        , map.ProcessParams["G01Speed"]));
                }
            }
            // M30 ends the program after the last layer.
            sb.AppendLine("N" + (offset++) + " M30");
            // The method's result is whatever the file writer reports; msg carries its message on
            // failure.
            return result = NcFileHelper.WriteNcFile(ncPath, sb, ref msg);
        }
    }
}
