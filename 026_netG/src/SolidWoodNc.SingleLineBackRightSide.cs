/*
 * Turns rows of physical cutting-centreline points into one NC program and writes it to ncPath.
 * Rows are taken in pairs: each forward row is reversed and run from its right safety point to its
 * left safety point, then its partner row runs back out to the right side, with each pass wrapped
 * in M201 and M202. Every Y is written relative to yUsed, a running total of the incremental U
 * table shifts emitted between passes. An optional end-flattening sweep follows the last row, and
 * M30 closes the program. The method returns false, with msg set, on empty input, a missing
 * directory or a failed write.
 */
using netCore;
using netDxf;
using netMap;
using netModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;

namespace netG
{
    /// <summary>
    /// 线段生成类
    /// </summary>
    public partial class SolidWoodNc
    {

        #region Polyline开槽代码生成（输入实际物理坐标点生成） 
        /// <summary>
        /// 线段生成NC数控代码(实际物理坐标中心线起槽、尾槽各吃刀一次)
        /// </summary>
        /// <param name="map">图形控件</param>
        /// <param name="singleLines">线段集合</param>
        /// <param name="ncPath">NC文件保存路径</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool GenPolylinePointsNcSingleLineBackRightSide(netMap.IxneNia map, List<List<SSWVector>> singleLines, string ncPath, ref string msg)
        {
            // result stays false on both early exits, so only the file write at the end can make
            // the method return true.
            bool result = false;
            // An empty map and an empty row list both give the same no-geometry message, and
            // nothing is written.
            if (map.Features.Count < 1 || singleLines.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return result;
            }
            // Only the containing directory is checked here; ncPath itself is passed to
            // NcFileHelper.WriteNcFile at the end.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return result;
            }
            StringBuilder ncStringBuilder = new StringBuilder();
            List<List<SSWVector>> forwardRows = new List<List<SSWVector>>();
            List<List<SSWVector>> returnRows = new List<List<SSWVector>>();
            // Even-indexed shapes go to forwardRows and odd-indexed ones to returnRows, so each pass of
            // the loop cuts one row forward and its partner row back. forwardRows is never shorter
            // than returnRows.
            for (int i = 0; i < singleLines.Count; i++)
            {
                if (Convert.ToBoolean(i % 2))
                {
                    returnRows.Add(singleLines[i]);
                }
                else
                {
                    forwardRows.Add(singleLines[i]);
                }
            }
            int lineNo = 0;
            // The reference row is the first return row when one exists. Otherwise it is the only
            // forward row, which happens when singleLines holds a single row.
            List<SSWVector> firstPointRow = returnRows.Count > 0 ? returnRows[0] : forwardRows[0];
            List<Vector3> rowPoints = new List<Vector3>();
            foreach (var item in firstPointRow)
            {
                rowPoints.Add(item.Vecter);
            }
            // Sorting ascending by Y and taking the last element gives the largest Y. The same
            // pattern finds the end-flat height and the row tops for the shift further down.
            rowPoints = rowPoints.OrderBy(p => p.Y).ToList();
            double firstPointY = rowPoints[rowPoints.Count - 1].Y;
            // The first reference row's highest Y is stored in map.ProcessParams, so the value
            // stays on the map after this call returns.
            map.ProcessParams["FirstPointY"] = firstPointY;

            // The program header is M199, then an absolute rapid move of the U axis to
            // AnchorPointU, then M200. Block numbering starts at N0.
            ncStringBuilder.AppendLine("N" + (lineNo++)   + " M199");

            ncStringBuilder.AppendLine("N" + (lineNo++)   + " G90 G00 U" + map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture)); //先平移机床绝对参考点to板材物理位置                       
            ncStringBuilder.AppendLine("N" + (lineNo++)  + " M200");

            List<SSWVector> forwardRow = new List<SSWVector>();
            Vector3 forwardRowEnd = Vector3.Zero;
            Vector3 returnRowEnd = Vector3.Zero;
            List<SSWVector> returnRow = new List<SSWVector>();
            string gCodeLine = "";
            double yOffset = 0;
            // yUsed is the sum of every U shift emitted so far, and it is subtracted from every Y
            // written. Example: after one shift of 80, a point at Y 200 is written as Y120.0000.
            double yUsed = 0;
            //Y轴表板模式开始 rowIndex = 0
            for (int rowIndex = 0; rowIndex < forwardRows.Count; rowIndex++)
            {
                forwardRow = new List<SSWVector>(forwardRows[rowIndex]);
                // Reverse works on a copy of the row, so the caller's lists are left as passed in.
                forwardRow.Reverse();

                // After the reverse, the last element is the row's original first point, which is
                // where this pass ends.
                forwardRowEnd = forwardRow[forwardRow.Count - 1].Vecter;
                ncStringBuilder.AppendLine("N" + (lineNo++) + " M201");

                // G90 is restated for each row because the table shift that ends the previous row
                // leaves the control in G91 incremental mode.
                gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", lineNo++, (forwardRow[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (forwardRow[0].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                ncStringBuilder.AppendLine(gCodeLine);           //移动到开槽上安全点

                // Feed handling: the first point is reached at PlateApproachingSpeed, and the
                // second switches to G01Speed. Later blocks omit F, so G01Speed stays modal.
                for (int pointIndex = 0; pointIndex < forwardRow.Count; pointIndex++)
                {
                    if (pointIndex == 0)
                    {
                        gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",   lineNo++, forwardRow[pointIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (forwardRow[pointIndex].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (pointIndex == 1)
                    {
                        gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",   lineNo++, forwardRow[pointIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (forwardRow[pointIndex].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",   lineNo++, forwardRow[pointIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (forwardRow[pointIndex].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    ncStringBuilder.AppendLine(gCodeLine);
                }
                // The pass exits LeftSaftyDis beyond the end point's X while keeping that point's
                // Y.
                gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", lineNo++, (forwardRowEnd.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (forwardRowEnd.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                ncStringBuilder.AppendLine(gCodeLine);

                // The return pass is skipped only on the last loop pass, and only when forwardRows
                // holds one more row than returnRows.
                if (rowIndex < returnRows.Count)
                {
                    returnRow = returnRows[rowIndex];
                    returnRowEnd = returnRow[returnRow.Count - 1].Vecter;
                    // Only Y changes here while X stays at the left exit point, so the step over
                    // to the return row happens beyond the left safety distance.
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", lineNo++, (returnRow[0].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                    // The return row is used in its given order, unlike the reversed forward row.
                    // It uses the same feed pattern as the forward pass.
                    for (int pointIndex = 0; pointIndex < returnRow.Count; pointIndex++)
                    {
                        if (pointIndex == 0)
                        {
                            gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", lineNo++, returnRow[pointIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (returnRow[pointIndex].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                        }
                        else if (pointIndex == 1)
                        {
                            gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", lineNo++, returnRow[pointIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (returnRow[pointIndex].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                        }
                        else
                        {
                            gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", lineNo++, returnRow[pointIndex].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (returnRow[pointIndex].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                        }
                        ncStringBuilder.AppendLine(gCodeLine);
                    }
                    // The return pass exits RightSaftyDis past its last point, back on the right
                    // side where the next forward row's approach point is.
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", lineNo++, (returnRowEnd.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (returnRowEnd.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                }

                // End flattening runs once, on the final row. When the row counts are equal, the
                // final row is the returnRows row and its highest Y is used. When forwardRows has one
                // extra row, the final row is that forwardRows row, which is swept from its last point
                // back past its first.
                if (rowIndex == returnRows.Count - 1 && map.ProcessParams["IsEnableEndFlat"] && returnRows.Count == forwardRows.Count)
                {
                    rowPoints.Clear();
                    foreach (var item in returnRow)
                    {
                        rowPoints.Add(item.Vecter);
                    }
                    rowPoints = rowPoints.OrderBy(p => p.Y).ToList();
                    double endPointY = rowPoints[rowPoints.Count - 1].Y;
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", lineNo++, (endPointY - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                    // From the right exit, at the return row's highest Y, the head approaches
                    // forwardRow[0].X at PlateApproachingSpeed. It then sweeps at G01Speed to the
                    // forward row's left exit X.
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", lineNo++, forwardRow[0].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", lineNo++, (forwardRowEnd.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                }
                else if (rowIndex == forwardRows.Count - 1 && map.ProcessParams["IsEnableEndFlat"] && !(returnRows.Count == forwardRows.Count))
                {
                    rowPoints.Clear();
                    foreach (var item in forwardRow)
                    {
                        rowPoints.Add(item.Vecter);
                    }
                    rowPoints = rowPoints.OrderBy(p => p.Y).ToList();
                    double endPointY = rowPoints[rowPoints.Count - 1].Y;
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", lineNo++, (endPointY - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                    // Here the head is still at the forward row's left exit. It moves to
                    // forwardRowEnd.X at PlateApproachingSpeed, then sweeps at G01Speed back out
                    // to forwardRow[0].X plus RightSaftyDis.
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", lineNo++, forwardRowEnd.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", lineNo++, (forwardRow[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                }
                // M202 closes the M201 opened for this row, and it is emitted on every loop pass
                // whether or not a return row was cut.
                ncStringBuilder.AppendLine("N" + (lineNo++)  + " M202");
                // The table shifts only when another row follows: either the leftover forwardRows row,
                // or the next returnRows row. No shift is emitted after the final row.
                if ((rowIndex == returnRows.Count - 1 && returnRows.Count != forwardRows.Count) || rowIndex < returnRows.Count - 1)
                {
                    // With a single row, returnRows is empty and this branch is never entered. That
                    // is why returnRow can safely hold the pair from the row just cut here.
                    rowPoints.Clear();
                    foreach (var item in returnRow)
                    {
                        rowPoints.Add(item.Vecter);
                    }
                    rowPoints = rowPoints.OrderBy(p => p.Y).ToList();
                    // rowTopY is the highest Y of the row just cut, returnRows[rowIndex].
                    double rowTopY = rowPoints[rowPoints.Count - 1].Y;

                    rowPoints.Clear();
                    if (rowIndex == returnRows.Count - 1 && returnRows.Count != forwardRows.Count)
                    {
                        // The next thing to be cut is the leftover forward row, so its top sets
                        // the target height.
                        foreach (var item in forwardRows[rowIndex + 1])
                        {
                            rowPoints.Add(item.Vecter);
                        }
                    }
                    else if (rowIndex < returnRows.Count - 1)
                    {
                        // Otherwise the target is the next return row's top, matching FirstPointY,
                        // which was also taken from a return row.
                        foreach (var item in returnRows[rowIndex + 1])
                        {
                            rowPoints.Add(item.Vecter);
                        }
                    }
                    rowPoints = rowPoints.OrderBy(p => p.Y).ToList();
                    // Example: a current top at Y 120 and a next top at Y 200 give yOffset 80.
                    // This is emitted as G91 G00 U80.0000 and added to yUsed. Equal tops still
                    // write a U0.0000 move.
                    yOffset = rowPoints[rowPoints.Count - 1].Y - rowTopY;
                    yUsed += yOffset;
                    ncStringBuilder.AppendLine("N" + (lineNo++)  + " G91 G00 U" + yOffset.ToString("0.0000", CultureInfo.InvariantCulture)); //当前行切割完成后，平移到下一行
                }
            }
            // M30 ends the program. Line numbers keep increasing without gaps because every block
            // uses lineNo++.
            ncStringBuilder.AppendLine("N" + (lineNo++)  + " M30");

            // msg is passed by reference so the writer can report a failure, and the writer's
            // result is returned unchanged.
            result = NcFileHelper.WriteNcFile(ncPath, ncStringBuilder, ref msg);
            return result;
        }
        #endregion


    }
}
