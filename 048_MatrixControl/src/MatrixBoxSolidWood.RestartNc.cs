/*
 * Prepares a restart of the loaded NC program partway through. Setting FindReStartNcNoByNcNo
 * searches backward from a given line for the nearest marker line and stores a 1-based restart
 * line in ReStartNcNo, and in some modes a start X in ReStartX. Setting ReSaveNcFileForG90U
 * rewrites the U-axis moves before the break line so that each one is absolute. It then writes,
 * reloads and runs the file from ReStartNcNo, so the first setter should run before it.
 */
using netDxf;
using netG;
using netMap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Vector3 = netDxf.Vector3;

namespace MatrixControl
{
    /// <summary>
    /// MatrixBoxSolidWood.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// 根据NC行号去找重启开始的实际NC行号
        /// </summary>
        public int FindReStartNcNoByNcNo
        {
            set
            {
                // Values larger than the line count do nothing, and ReStartNcNo keeps its previous
                // value.
                if (ncLines.Count() >= value)
                {
                    // 设备的运行模式，是否修边机模式：封边机可做修边，修边机可做封边，纯修边机只做修边
                    if (pelviToCtrl.ProcessParams["WorkingMode"] == 4)
                    {
                        // The scan starts at index value-1, the line being passed in, and stops
                        // above index 0. Index 0 is never tested, and if no marker is found
                        // ReStartNcNo does not change.
                        for (int i = value - 1; i > 0; i--)
                        {
                            if (ncLines[i].Contains("PieceNo"))
                            {
                                ReStartNcNo = i + 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = value - 1; i > 0; i--)
                        {
                            if (ncLines[i].Contains("LineNo"))
                            {
                                ReStartNcNo = i + 1;
                                // The text after the first ':' is the key used for both position
                                // dictionaries.
                                string startLineNo = ncLines[i].Split(':')[1];
                                // If the text before the ':' is longer than 10 characters, the
                                // restart line moves 4 lines further on.
                                if (ncLines[i].Split(':')[0].Length > 10) ReStartNcNo = ReStartNcNo + 4;
                                var leftLineNoDict = (pelviToCtrl.ProcessParams["LeftLineNoPos"]) as Dictionary<string, Vector3>;
                                var rightLineNoDict = (pelviToCtrl.ProcessParams["RightLineNoPos"]) as Dictionary<string, Vector3>;
                                // The left dictionary is checked first. The search ends at the
                                // first marker line whether or not either dictionary holds the
                                // key.
                                if (leftLineNoDict.ContainsKey(startLineNo))
                                {
                                    ReStartX = leftLineNoDict[startLineNo].X;
                                    break;
                                }
                                else if (rightLineNoDict.ContainsKey(startLineNo))
                                {
                                    ReStartX = rightLineNoDict[startLineNo].X;
                                    break;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 同个夹具面只有一次绝对位置,修改NC文件幅值后直接发给主机处理
        /// </summary>
        public int ReSaveNcFileForG90U
        {
            set
            {
                // Lines with an index below this value are rewritten, and the remaining lines are
                // copied unchanged.
                int brokePos = value;
                HistoryUPos.Clear();
                StringBuilder sb = new StringBuilder();
                //累计推进的距离
                double dualPushCount = 0;
                //是否已经有G90绝对位置
                bool bHaveG90 = false;
                double curPos = 0;
                for (int i = 0; i < ncLines.Length; i++)
                {
                    string singleCodeLine = ncLines[i];
                    string newSignalCodeLine = string.Empty;
                    double posU = 0;
                    if (i < brokePos)
                    {
                        #region 收集电感重启前的U轴挡位
                        // The U value is taken from the fourth space-separated token. If parsing
                        // fails, it is 0.
                        if (singleCodeLine.Contains("G90 G00 U"))
                        {
                            string[] strArys = singleCodeLine.Split(' ');
                            double.TryParse(strArys[3].Replace("U", ""), out posU);
                            // The first absolute move is replaced by PlateSignUPos. Later absolute
                            // moves are kept, and their offset from PlateSignUPos becomes the
                            // accumulated push.
                            if (!bHaveG90)
                            {
                                curPos = Math.Round(PlateSignUPos, 3);
                                newSignalCodeLine = strArys[0] + " G90 G00 U" + curPos.ToString("0.000");
                                sb.AppendLine(newSignalCodeLine);
                                bHaveG90 = true;
                            }
                            else
                            {
                                curPos = posU;
                                dualPushCount = posU - PlateSignUPos; //第二次电感推进减掉第一次的幅值PlateSignUPos;
                                sb.AppendLine(singleCodeLine);
                            }
                            // HistoryUPos records each absolute U position that is written, in
                            // file order.
                            HistoryUPos.Add(curPos);
                        }
                        else if (singleCodeLine.Contains("G91 G00 U"))
                        {
                            // A relative move becomes absolute. For example, with PlateSignUPos 10
                            // and a push of 2.5 so far, U1 gives 3.5 and is written as "G90 G00
                            // U13.500" after the first token.
                            string[] strArys = singleCodeLine.Split(' ');
                            double relativeU = 0;
                            double.TryParse(strArys[3].Replace("U", ""), out relativeU);
                            dualPushCount += relativeU;
                            curPos = Math.Round(PlateSignUPos + dualPushCount, 3);
                            newSignalCodeLine = strArys[0] + " G90 G00 U" + curPos.ToString("0.000");
                            sb.AppendLine(newSignalCodeLine);
                            HistoryUPos.Add(curPos);
                        }
                        else
                        {
                            sb.AppendLine(singleCodeLine);
                        }
                        #endregion
                    }
                    else
                    {
                        sb.AppendLine(singleCodeLine);  //重新生成文件，复制余下的行
                    }
                }
                ClearPushDis = true;
                // The total push before the break is exposed for the push-distance handling.
                UPushDis = dualPushCount;

                //重新加载生成的NC文件，然后从断点重新开始
                Phoenix.G.Ch0.Track.Stop = true;
                // The program is stopped and unloaded before the file is overwritten, and is then
                // reloaded.
                Phoenix.G.Ch0.Auto.Unload = true;
                var result = "";
                NcFileHelper.WriteNcFile(openNcFileName, sb, ref result);

                Phoenix.G.Ch0.Auto.LoadFile = openNcFileName;
                // The run starts at the restart line chosen by FindReStartNcNoByNcNo and goes to
                // the last line.
                Phoenix.G.Ch0.Auto.TaskInfo.From = ReStartNcNo;
                Phoenix.G.Ch0.Auto.TaskInfo.To = ncLines.Length;
            }
        }
    }
}
