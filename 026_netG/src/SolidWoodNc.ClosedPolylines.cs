/*
 * Builds a polishing NC program from paired left-to-right and right-to-left polylines and writes
 * it to ncPath, reporting problems through msg. After checking the inputs and the target
 * directory, it writes a header that positions X, Y and U. Then, for each index, it cuts the
 * forward path and the return path, each with cutter compensation switched on and off around it.
 * Between pairs it raises U by a computed height and subtracts the running total from every later
 * Y. An optional end-flat pass follows the last pair, then M30 ends the program before the text is
 * saved.
 */
using netDxf;
using netMap;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using netCore;
using System.IO;
using Obledex.Phoenix.Log;
using Obledex.Phoenix.Localization;

namespace netG
{
    /// <summary>
    /// NC文件生成器
    /// </summary>
    public partial class SolidWoodNc
    {
        /// <summary>
        /// 生成抛光nc
        /// </summary>
        /// <returns></returns>
        public bool GenClosedPolylinePointsNc(IxneNia map, List<CPolyline> lToRLines, List<CPolyline> rToLLines, string ncPath, ref string msg)
        {
            // Stays false unless the final write succeeds; each early return leaves a localized
            // reason in msg.
            bool isSaveSucceed = false;
            if (rToLLines.Count < 1 || lToRLines.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return isSaveSucceed;
            }
            // Forward path i is paired with return path i, so both lists must have the same
            // length.
            if (lToRLines.Count != rToLLines.Count)
            {
                msg = Localizer.LS("netMap.Log.GeoCanotBack", "图元不能返回。");
                return isSaveSucceed;
            }
            // Only the directory part of ncPath is checked here.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return isSaveSucceed;
            }
            StringBuilder sb = new StringBuilder();

            // 获取所有mk点中y值最大的值 mk点转抛光线
            List<Vector3> points = CGeoUtil.DeepCopy(rToLLines[0].Points).OrderBy(p => p.Y).ToList();
            // The points are sorted by ascending Y, so the last element holds the largest Y of the
            // first return path, despite the variable's name.
            double minVectoreY = points[points.Count - 1].Y;

            // The counter is post-incremented on every block, so block numbers run N0, N1, N2 and
            // so on without gaps across the whole program.
            int lineNumber = 0;
            sb.AppendLine("N" + (lineNumber++) + " M199"); // 指令模式

            // Relative move before the first pass, e.g. LeftSaftyDis 20, highest Y 50 and
            // ToolRadius 4 give "G91 G00 X-20.0000 Y-60.0000".
            sb.AppendLine("N" + (lineNumber++) + " G91 G00 X" + (-map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture) + " Y" + (-minVectoreY - map.ProcessParams["ToolRadius"] * 2.5).ToString("0.0000", CultureInfo.InvariantCulture));  // 相对坐标
            // U starts from the absolute AnchorPointU; later relative U moves between passes build
            // on this value.
            sb.AppendLine("N" + (lineNumber++) + " G90 G00 U" + (map.ProcessParams["AnchorPointU"]).ToString("0.0000", CultureInfo.InvariantCulture));  // 绝对定位

            sb.AppendLine("N" + (lineNumber++) + " M200"); // 执行模式

            // Sum of every rollAddHeight applied so far, subtracted from each programmed Y so
            // later passes shift down by as much as U has been raised.
            double speedY = 0.0;// 误差
            double rollAddHeight = 0.0; // 抛光刀增加的Y方向的距离
            CPolyline lTor = null;
            CPolyline rTol = null;
            string lineStr = "";
            for (int i = 0; i < lToRLines.Count; i++)
            {
                lTor = lToRLines[i];
                rTol = rToLLines[i];
                sb.AppendLine("N" + (lineNumber++) + " M201");

                // Approach point lies LeftSaftyDis left of the forward path's start, reached
                // before compensation is on.
                lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", lineNumber++, (lTor.Points[0].X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (lTor.Points[0].Y - speedY).ToString("0.0000", CultureInfo.InvariantCulture));
                sb.AppendLine(lineStr);

                // Right-side compensation from register D1 is switched on just before the path is
                // followed.
                sb.AppendLine("N" + (lineNumber++) + " G42 D1");  // 1补偿寄存器

                // 开始抛光
                for (int j = 0; j < lTor.Points.Count; j++)
                {
                    // The first point uses PlateApproachingSpeed and the second uses G01Speed;
                    // later points carry no F, so they keep the last feed.
                    if (j == 0)
                    {
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", (lineNumber++), (lTor.Points[j].X).ToString("0.0000", CultureInfo.InvariantCulture),
                            (lTor.Points[j].Y - speedY).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (j == 1)
                    {
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", (lineNumber++), (lTor.Points[j].X).ToString("0.0000", CultureInfo.InvariantCulture),
                            (lTor.Points[j].Y - speedY).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", (lineNumber++), (lTor.Points[j].X).ToString("0.0000", CultureInfo.InvariantCulture),
                            (lTor.Points[j].Y - speedY).ToString("0.0000", CultureInfo.InvariantCulture));
                    }

                    sb.AppendLine(lineStr);
                }

                // Compensation is cancelled before the move past the path end, and it is enabled
                // again for the return pass.
                sb.AppendLine("N" + (lineNumber++) + " G40");

                // X正方向移动一个安全距离
                sb.AppendLine("N" + (lineNumber++) + " G01 X" + (lTor.Points[lTor.Points.Count - 1].X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                sb.AppendLine("N" + (lineNumber++) + " G42 D1");  // 1补偿寄存器

                // 开始返回
                for (int j = 0; j < rTol.Points.Count; j++)
                {
                    // The return pass uses the same feed scheme: approach speed, then G01Speed,
                    // then the modal feed.
                    if (j == 0)
                    {
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", (lineNumber++), (rTol.Points[j].X).ToString("0.0000", CultureInfo.InvariantCulture),
                            (rTol.Points[j].Y - speedY).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (j == 1)
                    {
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", (lineNumber++), (rTol.Points[j].X).ToString("0.0000", CultureInfo.InvariantCulture),
                            (rTol.Points[j].Y - speedY).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", (lineNumber++), (rTol.Points[j].X).ToString("0.0000", CultureInfo.InvariantCulture),
                            (rTol.Points[j].Y - speedY).ToString("0.0000", CultureInfo.InvariantCulture));
                    }

                    sb.AppendLine(lineStr);
                }

                sb.AppendLine("N" + (lineNumber++) + " G40"); // 取消刀径目补偿

                // X负方向移动一个安全距离
                sb.AppendLine("N" + (lineNumber++) + " G01 X" + (rTol.Points[rTol.Points.Count - 1].X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                // Closes the block opened by M201 at the start of this pair.
                sb.AppendLine("N" + (lineNumber++) + " M202");

                // 计算辊筒抛光刀需要增加的高度
                if (i < rToLLines.Count - 1)
                {
                    points = CGeoUtil.DeepCopy(rTol.Points).OrderBy(p => p.Y).ToList();
                    double pathTopY = points[points.Count - 1].Y;

                    points = CGeoUtil.DeepCopy(rToLLines[i + 1].Points).OrderBy(p => p.Y).ToList();
                    double nextPathTopY = points[points.Count - 1].Y;

                    // Height step to the next pair, e.g. current top Y 10, next top Y 12 and
                    // ToolRadius 4 give 12 - 10 + 10 = 12.
                    rollAddHeight = nextPathTopY - pathTopY + map.ProcessParams["ToolRadius"] * 2.5;
                    speedY += rollAddHeight;

                    // G91 makes this U move relative, and the following G90 restores absolute
                    // coordinates for the next pass.
                    sb.AppendLine("N" + (lineNumber++) + " G91 G00 U" + rollAddHeight.ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine("N" + (lineNumber++) + " G90");
                }
                else // 如果是最后一个闭合线段
                {
                    // Reached only after the last pair, and only when IsEnableEndFlat is set.
                    if (map.ProcessParams["IsEnableEndFlat"])
                    {
                        sb.AppendLine("N" + (lineNumber++) + " M201");
                        //    지막열이 close plane일때 close plane을 중심으로 aside편 부하를 분산하도록
                        points = CGeoUtil.DeepCopy(rTol.Points).OrderBy(p => p.Y).ToList();
                        // The last element after sorting is the highest Y of the last return path.
                        double minY = points[points.Count - 1].Y;

                        // Moves Y to the top of the last path, shifted by the accumulated offset,
                        // plus 2.5 tool radii; e.g. top 30, speedY 12 and radius 4 give Y28.0000.
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", (lineNumber++), (minY - speedY + map.ProcessParams["ToolRadius"] * 2.5).ToString("0.0000", CultureInfo.InvariantCulture));

                        sb.AppendLine(lineStr);


                        sb.AppendLine("N" + (lineNumber++) + " G42 D1");  // 1补偿寄存器


                        // Approaches the return path's end X, then sweeps to its start X plus
                        // RightSaftyDis at G01Speed.
                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", (lineNumber++), (rTol.Points[rTol.Points.Count - 1].X).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["PlateApproachingSpeed"]);
                        sb.AppendLine(lineStr);

                        lineStr = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", (lineNumber++), (rTol.Points[0].X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture),
                            map.ProcessParams["G01Speed"]);
                        sb.AppendLine(lineStr);

                        sb.AppendLine("N" + (lineNumber++) + " G40");
                    }
                }
            }
            // Ends the program after all pairs and any end-flat pass have been written.
            sb.AppendLine("N" + (lineNumber++) + " M30"); // 程序结束

            // The result and msg both come from the file write.
            isSaveSucceed = NcFileHelper.WriteNcFile(ncPath, sb, ref msg);

            return isSaveSucceed;
        }
    }
}
