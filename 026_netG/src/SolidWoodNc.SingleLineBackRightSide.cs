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
            bool re = false;
            if (map.Features.Count < 1 || singleLines.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return re;
            }
            // Path.GetDirectoryName returns null for a root path and throws on an empty or
            // malformed path, so an unusual ncPath can fail here instead of returning false with a
            // message.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return re;
            }
            StringBuilder ncStringBuilder = new StringBuilder();
            List<List<SSWVector>> lsLine1 = new List<List<SSWVector>>();
            List<List<SSWVector>> lsLine2 = new List<List<SSWVector>>();
            // Even-indexed shapes go to lsLine1 and odd-indexed ones to lsLine2, so each pass of
            // the loop cuts one row forward and its partner row back. lsLine1 is never shorter
            // than lsLine2.
            for (int i = 0; i < singleLines.Count; i++)
            {
                if (Convert.ToBoolean(i % 2))
                {
                    lsLine2.Add(singleLines[i]);
                }
                else
                {
                    lsLine1.Add(singleLines[i]);
                }
            }
            int ln = 0;
            // The highest Y of the first odd row (or of row 0 when there is only one row) is
            // stored as FirstPointY. Later code relies on this key being set before the program is
            // written.
            List<SSWVector> tmpllR = lsLine2.Count > 0 ? lsLine2[0] : lsLine1[0];
            List<Vector3> tmpListR = new List<Vector3>();
            foreach (var item in tmpllR)
            {
                tmpListR.Add(item.Vecter);
            }
            tmpListR = tmpListR.OrderBy(p => p.Y).ToList();
            double ancPtY1 = tmpListR[tmpListR.Count - 1].Y;
            map.ProcessParams["FirstPointY"] = ancPtY1;

            ncStringBuilder.AppendLine("N" + (ln++)   + " M199");

            ncStringBuilder.AppendLine("N" + (ln++)   + " G90 G00 U" + map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture)); //先平移机床绝对参考点to板材物理位置                       
            ncStringBuilder.AppendLine("N" + (ln++)  + " M200");

            List<SSWVector> llSort = new List<SSWVector>();
            Vector3 vRY1 = Vector3.Zero;
            Vector3 vLY2 = Vector3.Zero;
            List<SSWVector> llRY2 = new List<SSWVector>();
            string gCodeLine = "";
            double yOffset = 0;
            double yUsed = 0;
            //Y轴表板模式开始 orc = 0
            for (int orc = 0; orc < lsLine1.Count; orc++)
            {
                llSort = new List<SSWVector>(lsLine1[orc]);
                // Reverse works on a copy of the row, so the caller's lists are left as passed in.
                llSort.Reverse();

                vRY1 = llSort[llSort.Count - 1].Vecter;
                ncStringBuilder.AppendLine("N" + (ln++) + " M201");

                // The cut enters from RightSaftyDis beyond the first point and exits LeftSaftyDis
                // before the last point, so the tool clears the panel edge at both ends.
                gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}", ln++, (llSort[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (llSort[0].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                ncStringBuilder.AppendLine(gCodeLine);           //移动到开槽上安全点

                // The feed rate is set only twice. Point 0 is approached at PlateApproachingSpeed,
                // and from point 1 on G01Speed stays modal for the remaining points.
                for (int oi = 0; oi < llSort.Count; oi++)
                {
                    if (oi == 0)
                    {
                        gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",   ln++, llSort[oi].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (llSort[oi].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (oi == 1)
                    {
                        gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}",   ln++, llSort[oi].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (llSort[oi].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}",   ln++, llSort[oi].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (llSort[oi].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    ncStringBuilder.AppendLine(gCodeLine);
                }
                gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", ln++, (vRY1.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (vRY1.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                ncStringBuilder.AppendLine(gCodeLine);

                if (orc < lsLine2.Count)
                {
                    llRY2 = lsLine2[orc];
                    vLY2 = llRY2[llRY2.Count - 1].Vecter;
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", ln++, (llRY2[0].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                    for (int oi = 0; oi < llRY2.Count; oi++)
                    {
                        if (oi == 0)
                        {
                            gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", ln++, llRY2[oi].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (llRY2[oi].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                        }
                        else if (oi == 1)
                        {
                            gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", ln++, llRY2[oi].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (llRY2[oi].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                        }
                        else
                        {
                            gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", ln++, llRY2[oi].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (llRY2[oi].Vecter.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                        }
                        ncStringBuilder.AppendLine(gCodeLine);
                    }
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", ln++, (vLY2.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), (vLY2.Y - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                }

                // End flattening runs once, on the final row. When the row counts are equal, the
                // final row is the lsLine2 row and its highest Y is used. When lsLine1 has one
                // extra row, the final row is that lsLine1 row, which is swept from its last point
                // back past its first.
                if (orc == lsLine2.Count - 1 && map.ProcessParams["IsEnableEndFlat"] && lsLine2.Count == lsLine1.Count)
                {
                    tmpListR.Clear();
                    foreach (var item in llRY2)
                    {
                        tmpListR.Add(item.Vecter);
                    }
                    tmpListR = tmpListR.OrderBy(p => p.Y).ToList();
                    double endPointY = tmpListR[tmpListR.Count - 1].Y;
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", ln++, (endPointY - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", ln++, llSort[0].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", ln++, (vRY1.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                }
                else if (orc == lsLine1.Count - 1 && map.ProcessParams["IsEnableEndFlat"] && !(lsLine2.Count == lsLine1.Count))
                {
                    tmpListR.Clear();
                    foreach (var item in llSort)
                    {
                        tmpListR.Add(item.Vecter);
                    }
                    tmpListR = tmpListR.OrderBy(p => p.Y).ToList();
                    double endPointY = tmpListR[tmpListR.Count - 1].Y;
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1}", ln++, (endPointY - yUsed).ToString("0.0000", CultureInfo.InvariantCulture));
                    ncStringBuilder.AppendLine(gCodeLine);
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", ln++, vRY1.X.ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                    gCodeLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} F{2}", ln++, (llSort[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    ncStringBuilder.AppendLine(gCodeLine);
                }
                ncStringBuilder.AppendLine("N" + (ln++)  + " M202");
                // The table shifts only when another row follows: either the leftover lsLine1 row,
                // or the next lsLine2 row. No shift is emitted after the final row.
                if ((orc == lsLine2.Count - 1 && lsLine2.Count != lsLine1.Count) || orc < lsLine2.Count - 1)
                {
                    // With a single row, lsLine2 is empty and this branch is never entered. That
                    // is why llRY2 can safely hold the pair from the row just cut here.
                    tmpListR.Clear();
                    foreach (var item in llRY2)
                    {
                        tmpListR.Add(item.Vecter);
                    }
                    tmpListR = tmpListR.OrderBy(p => p.Y).ToList();
                    double MachPoitY1 = tmpListR[tmpListR.Count - 1].Y;

                    tmpListR.Clear();
                    if (orc == lsLine2.Count - 1 && lsLine2.Count != lsLine1.Count)
                    {
                        foreach (var item in lsLine1[orc + 1])
                        {
                            tmpListR.Add(item.Vecter);
                        }
                    }
                    else if (orc < lsLine2.Count - 1)
                    {
                        foreach (var item in lsLine2[orc + 1])
                        {
                            tmpListR.Add(item.Vecter);
                        }
                    }
                    tmpListR = tmpListR.OrderBy(p => p.Y).ToList();
                    // The shift is the distance between the highest Y values of successive anchor
                    // rows. For example, a top Y of 120 on this row and 170 on the next gives
                    // U+50.0000 with G91, and yUsed grows by 50.
                    yOffset = tmpListR[tmpListR.Count - 1].Y - MachPoitY1;
                    yUsed += yOffset;
                    ncStringBuilder.AppendLine("N" + (ln++)  + " G91 G00 U" + yOffset.ToString("0.0000", CultureInfo.InvariantCulture)); //当前行切割完成后，平移到下一行
                }
            }
            // M30 ends the program. Line numbers keep increasing without gaps because every block
            // uses ln++.
            ncStringBuilder.AppendLine("N" + (ln++)  + " M30");

            re = NcFileHelper.WriteNcFile(ncPath, ncStringBuilder, ref msg);
            return re;
        }
        #endregion


    }
}
