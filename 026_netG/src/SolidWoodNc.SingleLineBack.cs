/*
 * Turns a list of single-line toolpaths into an NC program and writes it to ncPath. Lines at even
 * positions are cut forward and lines at odd positions are cut backward. The lines are handled in
 * pairs: a forward line with left and right safety lead-in and lead-out, then its partner back
 * line reversed, then an optional end-flattening sweep after the last line, then an incremental U
 * move. Every written Y has the running offsetY subtracted, and offsetY grows by each U move. The
 * first line's largest Y is also stored in map.ProcessParams as FirstPointY.
 */
using netDxf;
using netMap;
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using netCore;
using System.IO;
using Obledex.Phoenix.Localization;

namespace netG {
    public partial class SolidWoodNc {
        /// <summary>生成图元的链表序点NC代码, R180左右旋转 ---> 返回
        /// </summary>
        /// <param name="map"></param> <param name="singleLines, 单线集合"></param> <param name="ncPath"></param> <param name="msg"></param>
        /// <returns></returns>
        public bool GenPolylinePointsNcSingleLineBack(IxneNia map, List<List<SSWVector>> singleLines, string ncPath, ref string msg)
        {
            // Stays false on the early exits; otherwise it takes whatever the file writer returns
            // at the end.
            bool result = false;

            //--- 图纸为空, 无图元, 直接返回
            if (map.Features.Count < 1 || singleLines.Count < 1) {
                // Either an empty map or an empty line list ends here. Passing the second check
                // guarantees allV has at least one entry below.
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return result;
            }

            //--- 判断指定的nc文件路径是否存在
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath))) {
                // Only the directory part of ncPath is tested here, not the file itself.
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return result;
            }

            //--- 生成nc代码
            var code = new StringBuilder();

            //--- 单线, 分为正向与反向

            List<List<SSWVector>> allV = new List<List<SSWVector>>();       //全部单线点组合
            List<List<SSWVector>> allBackV = new List<List<SSWVector>>();   //全部反向单线点组合
            for (int i = 0; i < singleLines.Count; i++)
            {
                if (Convert.ToBoolean(i % 2))
                    allBackV.Add(singleLines[i]);
                else
                    allV.Add(singleLines[i]);
            }

            int number = 0; //--- 行号
            // Every Y written below has offsetY subtracted. It changes only when a U move is
            // emitted at the end of a loop pass.
            double offsetY = 0; //--- 累计的Y偏移


            // The first back line is used when one exists; with a single input line allBackV is
            // empty and the forward line is used.
            List<SSWVector> graph = allBackV.Count>0?allBackV.First():allV.First();   //第一要素

            //--- 获取集合里离x轴最远的点
            List<Vector3> allVectors = new List<Vector3>();
            foreach (var item in graph)
                allVectors.Add(item.Vecter);
            allVectors = allVectors.OrderBy(p => p.Y).ToList();

            // After the ascending sort on Y, the last element holds the largest Y. graph must
            // contain at least one point for this index to be valid.
            double firstPointY = allVectors[allVectors.Count - 1].Y;    //第一要素, 最远点的Y
            // Stored for other code to read; nothing else in this method reads it back.
            map.ProcessParams["FirstPointY"] = firstPointY;
            

            //--- 回刀钻初始X轴靠近旋转轴
            code.AppendLine($"N{number++} M199");  //抬起压紧气缸
            // Absolute rapid on U to AnchorPointU. Like every coordinate below, it is printed with
            // four decimals and a '.' separator regardless of the current culture.
            code.AppendLine($"N{number++} G90 G00 U{map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture)}");   //回刀钻轴移动到最右侧
            code.AppendLine($"N{number++} M200");  //压下压紧气缸, 准备旋转

            //--- 缩回钻, 回刀钻的主轴移动到最左边
            for (int index = 0; index < allV.Count; index++)
            {
                var graphList = allV[index];
                // Taken before any reversal, this is the forward line's last point. Both
                // end-flattening branches use it as an X anchor.
                var stratPoint = graphList[graphList.Count - 1].Vecter;
                code.AppendLine($"N{number++} M201");  //抬起气缸

                string str = "";
                // Lead-in point: the forward line's first point shifted left by LeftSaftyDis, at
                // the offset Y.
                str = $"N{number++} G90 G01 X{(graphList[0].Vecter.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)} Y{(graphList[0].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}";


                code.AppendLine(str);


                for (int i = 0; i < graphList.Count; ++i)
                {
                    // Feed words appear only on the first point (PlateApproachingSpeed) and the
                    // second point (G01Speed); later points rely on the modal feed.
                    if (i == 0)
                        str = $"N{number++} G01 X{graphList[i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture)} Y{(graphList[i].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["PlateApproachingSpeed"]}";
                    else if (i == 1)
                        str = $"N{number++} G01 X{graphList[i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture)} Y{(graphList[i].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["G01Speed"]}";
                    else
                        str = $"N{number++} G01 X{graphList[i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture)} Y{(graphList[i].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}";

                    code.AppendLine(str);
                }

                //--- 结尾点(最右点) 加入安全距离
                code.AppendLine($"N{number++} G01 X{(graphList[graphList.Count - 1].Vecter.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)} Y{(graphList[graphList.Count - 1].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}");


                //--- 横向连接直线
                if (index < allBackV.Count)
                {
                    // Reverses the back line in place, which also reorders that list inside the
                    // caller's singleLines. Its cut therefore runs from its stored end back to its
                    // start, and later uses of allBackV[index] see the reversed order.
                    allBackV[index].Reverse();
                    // A Y-only move from the forward line's right lead-out to the back line's
                    // first point.
                    code.AppendLine($"N{number++} G01 Y{(allBackV[index][0].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}");
                    for (int i = 0; i < allBackV[index].Count; ++i)
                    {
                        if (i == 0)
                            str = $"N{number++} G01 X{allBackV[index][i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture)} Y{(allBackV[index][i].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["PlateApproachingSpeed"]}";
                        else if (i==1)
                            str = $"N{number++} G01 X{allBackV[index][i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture)} Y{(allBackV[index][i].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["G01Speed"]}";
                        else
                            str = $"N{number++} G01 X{allBackV[index][i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture)} Y{(allBackV[index][i].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}";


                        code.AppendLine(str);
                    }

                    // Lead-out mirrors the forward pass: the back line's final point shifted left
                    // by LeftSaftyDis.
                    code.AppendLine($"N{number++} G01 X{(allBackV[index][allBackV[index].Count - 1].Vecter.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)} Y{(allBackV[index][allBackV[index].Count - 1].Vecter.Y - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}");

                }

                // Flattening runs after the last pair when the group sizes are equal; the else
                // branch covers the unpaired last forward line. Example: 4 lines trigger this
                // branch at index 1, and 5 lines trigger the else branch at index 2.
                if (index == allBackV.Count - 1 && Convert.ToBoolean(map.ProcessParams["IsEnableEndFlat"]) && allBackV.Count == allV.Count)
                {
                    allVectors.Clear();
                    foreach (var item in allBackV[index])
                        allVectors.Add(item.Vecter);
                    allVectors = allVectors.OrderBy(p => p.Y).ToList();
                    // Highest Y of the last back line; the sweep runs from the forward line's
                    // first X at approach feed to its end plus RightSaftyDis at G01Speed.
                    double pointY = allVectors[allVectors.Count - 1].Y;
                    code.AppendLine($"N{number++} G01 Y{(pointY - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}");
                    code.AppendLine($"N{number++} G01 X{graphList[0].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["PlateApproachingSpeed"]}");
                    code.AppendLine($"N{number++} G01 X{(stratPoint.X + (double)map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["G01Speed"]}");
                }
                else if (index == allV.Count - 1 && Convert.ToBoolean(map.ProcessParams["IsEnableEndFlat"]) && allBackV.Count != allV.Count)
                {
                    // Same flattening for a lone last forward line, swept right to left from its
                    // end X to its start minus LeftSaftyDis, at that line's highest Y.
                    allVectors.Clear();
                    foreach (var item in graphList)
                        allVectors.Add(item.Vecter);
                    allVectors = allVectors.OrderBy(p => p.Y).ToList();
                    double pointY = allVectors[allVectors.Count - 1].Y;
                    code.AppendLine($"N{number++} G01 Y{(pointY - offsetY).ToString("0.0000", CultureInfo.InvariantCulture)}");
                    code.AppendLine($"N{number++} G01 X{stratPoint.X.ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["PlateApproachingSpeed"]}");
                    code.AppendLine($"N{number++} G01 X{(graphList[0].Vecter.X - (double)map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)} F{map.ProcessParams["G01Speed"]}");
                }

                // Emitted after every pair or lone forward line, whether or not flattening ran.
                code.AppendLine($"N{number++} M202");

                // Because && binds tighter than ||, this is true for every index before the last
                // back line, and for the last back line only when a forward line still follows. It
                // is false at the final index, so no U move follows the last line.
                if (index == allBackV.Count - 1 && allBackV.Count != allV.Count || index < allBackV.Count - 1)
                {
                    allVectors.Clear();
                    for (int i = 0; i < allBackV[index].Count; ++i)
                        allVectors.Add(allBackV[index][i].Vecter);
                    allVectors = allVectors.OrderBy(p => p.Y).ToList();
                    double pointY = allVectors[allVectors.Count - 1].Y;
                    allVectors.Clear();

                    // The next reference line is the remaining forward line when the groups differ
                    // in size; otherwise it is the next back line.
                    if (index == allBackV.Count - 1 && allBackV.Count != allV.Count)
                    {
                        for (int i = 0; i < allV[index + 1].Count; ++i)
                            allVectors.Add(allV[index + 1][i].Vecter);
                    }
                    else if (index < allBackV.Count - 1)
                    {
                        for (int i = 0; i < allBackV[index + 1].Count; ++i)
                            allVectors.Add(allBackV[index + 1][i].Vecter);
                    }
                    allVectors = allVectors.OrderBy(p => p.Y).ToList();
                    // Example: current and next highest Y of 40 and 55 give dis = 15. Starting
                    // from offsetY 0, offsetY becomes 15, and a later point at Y 60 is written as
                    // Y 45.
                    double dis = allVectors[allVectors.Count - 1].Y - pointY;
                    offsetY = offsetY + dis;
                    // Incremental rapid on U by exactly the distance just added to offsetY.
                    code.AppendLine($"N{number++} G91 G00 U{dis.ToString("0.0000", CultureInfo.InvariantCulture)}");
                }
            }


            //--- 结束
            code.AppendLine($"N{number++} M30");

            // The return value and any message come from the writer; M30 was appended just before
            // as the program's final line.
            result = NcFileHelper.WriteNcFile(ncPath, code, ref msg);

            return result;
        }
    }
}
