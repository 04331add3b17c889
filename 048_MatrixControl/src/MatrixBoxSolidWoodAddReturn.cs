/*
 * Extends the solid-wood control with file commands and NC-program queries, most of them written
 * as property setters, so assigning a value runs the operation. The DXF setters load, clean and
 * normalize a drawing into pelviToCtrl or write it out, and they clear the cached sort and layout
 * entries from its ProcessParams. OpenNcFileName loads the NC program into ncLines. The other NC
 * setters scan that array by index, forward or backward from the line they are given, and use
 * marker codes such as M201, M202, M203, M204, LineNo and PieceNo as boundaries. Their results go
 * into fields that the matching getters read back, so each of these setters depends on ncLines
 * already holding a program.
 */
using System.Linq;
namespace MatrixControl
{
    using netCore;
    using netMap;
    using netMapModel;
    using netModel;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Obledex.Phoenix.Framework;
    using Obledex.Phoenix.LogService;
    using Obledex.Phoenix.Localization;
    using netHoleModel;

    public partial class MatrixBoxSolidWood
    {
        /// <summary>
        /// Assigning a path imports that DXF into pelviToCtrl and runs the whole cleanup chain. A
        /// missing file, or a name that does not end in .dxf (checked case-insensitively), is
        /// ignored and nothing changes. The setter never writes importDxfFullFileName, so the
        /// getter returns whatever that field already held.
        /// </summary>
        public string ImportDxfFullFileName
        {
            get
            {
                return importDxfFullFileName;
            }
            set
            {
                if (!FileHelper.IsExistFile(value)) return;
                if (!value.ToLower().EndsWith(".dxf") ) return;
                if (customType == SolidWoodCustomerTypeFlags.MelraNex ||
                    customType == SolidWoodCustomerTypeFlags.GenTwoAxes || //20180202添加扩展项
                    customType == SolidWoodCustomerTypeFlags.X1X2YZ||
                    customType == SolidWoodCustomerTypeFlags.MelraNexDrillSlot||
                    customType == SolidWoodCustomerTypeFlags.MelraNex14Axis||
                    customType == SolidWoodCustomerTypeFlags.MelraNex13Axis||
                    customType == SolidWoodCustomerTypeFlags.ObleDex)
                {
                    // For these customer types the view quadrant is set before OpenDxf runs:
                    // OriginalXPosDir 0 gives Quad0, and any other value gives Quad1.
                    this.pelviToCtrl.CurQuadrant = Phoenix.G.SolidW.OriginalXPosDir == 0 ? Quadrant.Quad0 : Quadrant.Quad1;
                }
                // After OpenDxf fills Features, the filter below drops shapes with GeoType 0, and
                // polylines, lightweight polylines or polygons with fewer than two distinct
                // points. For any other shape type the as-cast yields null, the lifted comparison
                // null < 2 is false, and the shape is kept. A polyline whose two points compare
                // equal is removed.
                IxneNiaUtils.OpenDxf(this.pelviToCtrl, value);
                // 清除无效图元。

                pelviToCtrl.Features.RemoveAll(new Predicate<CFeature>(x => x.Shape.GeoType == 0 
                    || ((x.Shape as CPolyline)?.Points.Distinct().Count() < 2)||
                    ((x.Shape as CLwPolyLine)?.Points.Distinct().Count() < 2) ||
                    ((x.Shape as CPolygon)?.Points.Distinct().Count() < 2)

                    ));

                if(customType == SolidWoodCustomerTypeFlags.MelraNex)//专用类型,只需要默认使用0层的操作
                {
                    pelviToCtrl.Features.ForEach(f =>
                    {
                        f.Shape.LayerIndex = 0; //取消切割线层，给所有层都默认为0层
                    });
                }

                //专用类型，只需要加载0层的设置
                if (customType == SolidWoodCustomerTypeFlags.X1X2YZ || 
                    customType == SolidWoodCustomerTypeFlags.MelraNexDrillSlot ||
                    customType == SolidWoodCustomerTypeFlags.MelraNex14Axis ||
                    customType == SolidWoodCustomerTypeFlags.MelraNex13Axis||
                    customType == SolidWoodCustomerTypeFlags.ObleDex)
                {
                    // These types keep their layer indices and only load the default layer
                    // setting. MelraNex, GenTwoAxes and every type not listed here skip this call.
                    CSolidWood.ReadDefaultLayer(pelviToCtrl);
                }

                //排版设置信息移除。
                this.pelviToCtrl.ProcessParams.Remove("MachingSortFeature");
                // NewDxf clears the same ten keys, so any change to this list has to be made in
                // both places.
                this.pelviToCtrl.ProcessParams.Remove("MachingSortRect");
                this.pelviToCtrl.ProcessParams.Remove("ManuSortList");
                this.pelviToCtrl.ProcessParams.Remove("CloseFeatures");
                this.pelviToCtrl.ProcessParams.Remove("ManualMaxRect");
                this.pelviToCtrl.ProcessParams.Remove("CurSortFeatures");
                this.pelviToCtrl.ProcessParams.Remove("ManuSortFeaturs");
                this.pelviToCtrl.ProcessParams.Remove("ManualHasCrc");
                this.pelviToCtrl.ProcessParams.Remove("CurSortList");
                this.pelviToCtrl.ProcessParams.Remove("UnCloseFeatures");
                //polyline -> circle
                if (CSolidWood.GetPhoenixPathValue<bool>("Phoenix.G.SolidW.Polyline2Circle", true))
                {
                    // Runs after the invalid-shape filter, so Translate2Circle only sees the
                    // shapes that survived it. The tolerance ratio and the transition error are
                    // read from the Phoenix.G.SolidW settings path.
                    double toleranceRatio = CSolidWood.GetPhoenixPathValue<double>("Phoenix.G.SolidW.ToleranceRatio", 0.1);
                    double transError = CSolidWood.GetPhoenixPathValue<double>("Phoenix.G.SolidW.TransError", 0.1);
                    CSolidWood.Translate2Circle(pelviToCtrl, pelviToCtrl.Features, toleranceRatio, transError);
                }
                // These last steps run on the cleaned and converted geometry. The zero point is
                // located, the selection cleared and the view fitted, and only then is SaveTsk
                // called.
                this.FindZeroPointAuto();
                this.pelviToCtrl.UnselectAll();
                this.pelviToCtrl.Zoom2Fullext();
                this.SaveTsk();
            }
        }

        /// <summary>
        /// Assigning a path ending in .dxf creates its directory and saves pelviToCtrl there. Any
        /// other string saves to DxfPath instead. exportDxfFullFileName is not written here.
        /// </summary>
        public string ExportDxfFullFileName
        {
            get
            {
                return exportDxfFullFileName;
            }
            set
            {
                if (value.ToLower().EndsWith(".dxf"))
                {
                    FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(value));
                    IxneNiaUtils.SaveDxf(this.pelviToCtrl, value);
                }
                else
                {
                    IxneNiaUtils.SaveDxf(this.pelviToCtrl, this.DxfPath);
                }
            }
        }
        /// <summary>
        /// Write-only trigger: assigning true opens a save dialog and exports, and assigning false
        /// does nothing.
        /// </summary>
        public bool ExportDxf
        {
            set
            {
                if (value)
                {
                    try
                    {
                        Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                        saveFileDialog.Filter = "DXF |*.dxf";
                        // The initial folder comes from the MATRIX_NCFILES_DIR environment
                        // variable, with D:\NcFiles as the fallback, and CreateDirectory is called
                        // on it before the dialog opens. The suggested name is the current time in
                        // yyyyMMddHHmmss form.
                        string text = Environment.GetEnvironmentVariable("MATRIX_NCFILES_DIR") ?? "D:\\NcFiles";
                        FileHelper.CreateDirectory(text);
                        saveFileDialog.InitialDirectory = text;
                        saveFileDialog.FileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".dxf";
                        if (saveFileDialog.ShowDialog() == true)
                        {
                            // SaveFileDialog.FileName holds the full chosen path, and Path.Combine
                            // returns its second argument when that argument is rooted. So the
                            // file goes where the user picked, even outside the initial folder.
                            // Going through ExportDxfFullFileName also applies its extension check
                            // and directory creation.
                            this.ExportDxfFullFileName = System.IO.Path.Combine(text, saveFileDialog.FileName);
                            Log.Information(Localizer.LS("Prog.OutputDxfFinish", "导出dxf完成！"), null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the dialog or the save is only logged, at information
                        // level, and the export is abandoned.
                        Log.Information(ex.Message, null);
                    }
                }
            }
        }
        /// <summary>
        /// Assigning true clears the map, names it CGeoVar.DefaultMapName under the NC files
        /// folder, and drops the same cached sort keys as a DXF import. Assigning false does
        /// nothing.
        /// </summary>
        public bool NewDxf
        {
            set
            {
                if (value)
                {
                    IxneNiaUtils.NewMap(this.pelviToCtrl);
                    string ncFilesDir = Environment.GetEnvironmentVariable("MATRIX_NCFILES_DIR");
                    this.pelviToCtrl.CurFileName = (ncFilesDir != null ? ncFilesDir + "\\" : "D:\\\\NcFiles\\\\") + CGeoVar.DefaultMapName;
                    this.pelviToCtrl.ProcessParams.Remove("MachingSortFeature");
                    this.pelviToCtrl.ProcessParams.Remove("MachingSortRect");
                    this.pelviToCtrl.ProcessParams.Remove("ManuSortList");
                    this.pelviToCtrl.ProcessParams.Remove("CloseFeatures");
                    this.pelviToCtrl.ProcessParams.Remove("ManualMaxRect");
                    this.pelviToCtrl.ProcessParams.Remove("CurSortFeatures");
                    this.pelviToCtrl.ProcessParams.Remove("ManuSortFeaturs");
                    this.pelviToCtrl.ProcessParams.Remove("ManualHasCrc");
                    this.pelviToCtrl.ProcessParams.Remove("CurSortList");
                    this.pelviToCtrl.ProcessParams.Remove("UnCloseFeatures");
                }
            }
        }
        /// <summary>
        /// Loads the NC program into ncLines, which every restart and workpiece lookup here scans
        /// by zero-based index. If reading throws, the error is logged and neither ncLines nor
        /// openNcFileName changes.
        /// </summary>
        public string OpenNcFileName
        {
            set
            {
                try
                {
                    if (FileHelper.IsExistFile(value))
                    {
                        ncLines = FileHelper.GetAllLines(value);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, null);
                    return;
                }
                // The name is stored even when the file is missing. In that case
                // ncLines keeps the previous program.
                this.openNcFileName = value;
            }
        }

        /// <summary>
        /// Assigning a line index finds the first token containing U from that line forward and
        /// stores its number in curDis. It then scans backward for the highest Y of the preceding
        /// workpiece and stores it in preWorkMaxY. Nothing is updated when the index is greater
        /// than the line count.
        /// </summary>
        public int CurNcFileNo//U方向从加工到现在移动距离
        {
            set
            {
                if (ncLines.Count() >= value)
                {
                    // curDis is reset to 0 before the search. If no U token follows the index, it
                    // stays 0 and CurMoveUG90 keeps its previous value.
                    curDis = 0.0; bool isFind = false;
                    for (int i = value; i < ncLines.Count(); i++)
                    {
                        string[] strs = ncLines[i].Split(' ');
                        for (int j = 0; j < strs.Count(); j++)
                        {
                            if (strs[j].Contains("U"))
                            {
                                // Every U is stripped before parsing, so the token U-12.5 gives
                                // -12.5, and a remainder that does not parse makes TryParse write
                                // 0. G90 anywhere on that line marks the value as absolute.
                                double.TryParse(strs[j].Replace("U", ""), out curDis);

                                if(ncLines[i].Contains("G90"))
                                {
                                    CurMoveUG90 = true;
                                }
                                else
                                {
                                    CurMoveUG90 = false;
                                }

                                // Only the first U after the index counts: the inner break ends
                                // the token scan and isFind ends the line scan.
                                isFind = true;
                                break;
                            }
                        }
                        if (isFind == true)
                        {
                            break;
                        }
                    }

                    // 向前查找上一工件的最大Y坐标，遇到M201停止
                    preWorkMaxY = 0.0;
                    // preWorkMaxY doubles as the parse target, and maxY starts at 0, so negative
                    // or unparseable Y values never pull the result below 0.
                    double maxY = preWorkMaxY;
                    isFind = false;
                    for (int i = value - 1; i > 0; i--)
                    {
                        string[] strs = ncLines[i].Split(' ');
                        for (int j = 0; j < strs.Count(); j++)
                        {
                            if (strs[j].Contains("Y"))
                            {
                                double.TryParse(strs[j].Replace("Y", ""), out preWorkMaxY);
                                maxY = preWorkMaxY > maxY ? preWorkMaxY : maxY;
                                break;
                            }
                            if (strs[j].Contains("M201"))
                            {
                                isFind = true;
                                break;
                            }
                        }
                        if (isFind == true)
                        {
                            break;
                        }
                    }
                    preWorkMaxY = maxY;
                }
            }
        }

        /// <summary>
        /// U distance found by the last CurNcFileNo assignment, or 0 when none was found.
        /// </summary>
        public double CurUDistance
        {
            get
            {
                return curDis;
            }
        }
        //为传送带调整y坐标专用
        //UG90：true，表示使用绝对编程。mes发送程序时，2个U方向的  不是真实机床坐标，但要以此为依据，计算y坐标进行调整。
        public bool CurMoveUG90 { get; set; }

        /// <summary>
        /// Largest Y seen between the assigned line and the preceding M201, never below 0.
        /// </summary>
        public double PreWorkMaxY
        {
            get
            {
                return preWorkMaxY;
            }
        }

        /// <summary>
        /// Largest Y found by the last UpdateCurWorkpieceY assignment, or 0 when there was none.
        /// </summary>
        public double CurWorkpieceY
        {
            get
            {
                return curWorkpieceY;
            }
        }

        /// <summary>
        /// Scans forward from the assigned index plus two, skipping the two lines right after it,
        /// up to the first line containing M202 or the end of the file. It keeps the largest Y
        /// value, starting from 0, so negative values never count.
        /// </summary>
        public int UpdateCurWorkpieceY
        {
            set
            {
                curWorkpieceY = 0;

                for(int i = value + 2; i < ncLines.Length; i++)
                {
                    string line = ncLines[i];
                    if(line.Contains("M202"))
                    {
                        break;
                    }
                    else
                    {
                        // 处理空格问题
                        int startIndex= line.IndexOf("Y");
                        // Only the first Y on a line is read, up to the next space. In G01 X10
                        // Y25.5 F300 the text after Y is 25.5 F300, which is trimmed to 25.5. A
                        // space directly after Y is not trimmed, so the parse can fail and count
                        // as 0.
                        if(startIndex >= 0)
                        {
                            string strY = line.Substring(startIndex + 1);
                            int endIndex = strY.IndexOf(" ");
                            if(endIndex > 0)
                            {
                                strY = strY.Remove(endIndex); 
                            }

                            double tmp = 0;
                            double.TryParse(strY, out tmp);
                            curWorkpieceY = Math.Max(curWorkpieceY, tmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// NaN means the last UpdateCurWorkpieceCoorU found no U value or no program was loaded.
        /// </summary>
        public  double CurWorkpieceMaxU
        {
            get
            {
                return curWorkpieceMaxU;
            }
        }

        /// <summary>
        /// 0 when UpdateLastWorkpieceCoorU hit M203 or found no U. NaN only when no program was
        /// loaded.
        /// </summary>
        public double LastWorkpieceMaxU
        {
            get
            {
                return lastWorkpieceMaxU;
            }
        }

        /// <summary>
        /// Starting on the line after the assigned index, lines are ignored until one contains
        /// LineNo. After that, every matched U counts toward the maximum until a line with M204 or
        /// the end of the file. Lines containing LineNo are never parsed, and a later LineNo does
        /// not end the search.
        /// </summary>
        public int UpdateCurWorkpieceCoorU
        {
            set
            {
                // 根据当前行查找下一工件第一个加工坐标点U。
                curWorkpieceMaxU = double.NaN;

                if (ncLines == null || ncLines.Length == 0)
                {
                    return;
                }

                // The pattern is a regular expression that follows a literal U. Its first group is
                // parsed as the value, and a match that does not parse is skipped.
                string searchUStr = "U" + curWorkpieceCoorPattern;

                bool startSearchNext = false;

                int curLine = value + 1;

                for (; curLine < ncLines.Length; curLine++)
                {
                    if (ncLines[curLine].Contains("LineNo"))
                    { 
                        startSearchNext = true;
                        continue;
                    }
                    if(startSearchNext)
                    {
                        if (ncLines[curLine].Contains("M204"))
                        {
                            // 读到最后一个工件
                            break;
                        }

                        var matche = System.Text.RegularExpressions.Regex.Match(ncLines[curLine], searchUStr);
                        double u = 0d;
                        if (matche.Success && double.TryParse(matche.Groups[1].Value, out u))
                        {
                            // The first match replaces NaN, and later matches keep the larger
                            // value: matches 120, 95 and 140 give 140.
                            curWorkpieceMaxU = double.IsNaN(curWorkpieceMaxU) ? u : Math.Max(curWorkpieceMaxU, u);
                        }
                    }
                }
            }
        }

        public int UpdateLastWorkpieceCoorU
        {
            set
            {
                // 根据当前行查找上一工件第一个加工坐标点U。
                lastWorkpieceMaxU = double.NaN;

                if (ncLines == null || ncLines.Length == 0)
                {
                    return;
                }

                string searchUStr = "U" + curWorkpieceCoorPattern;

                // An index below 2 starts the loop below 0, so it is skipped and the result
                // becomes 0.
                int curLine = value - 2;

                for (; curLine >= 0; curLine--)
                {
                    if (ncLines[curLine].Contains("M203"))
                    {
                        lastWorkpieceMaxU = 0.0;
                        // 停止时读到最后一个工件，需重启第一个工件
                        break;
                    }
                    else if (ncLines[curLine].Contains("M204"))
                    {
                        // 开始时读到第二个工件，需重启第一个工件
                        break;
                    }

                    var matche = System.Text.RegularExpressions.Regex.Match(ncLines[curLine], searchUStr);
                    double u = 0d;
                    if (matche.Success && double.TryParse(matche.Groups[1].Value, out u))
                    {
                        lastWorkpieceMaxU = double.IsNaN(lastWorkpieceMaxU) ? u : Math.Max(lastWorkpieceMaxU, u);
                    }
                }

                // With no match the result is 0, so once a program is loaded this value is never
                // NaN.
                if (double.IsNaN(lastWorkpieceMaxU))
                {
                    lastWorkpieceMaxU = 0.0;
                }
            }
        }

        /// <summary>
        /// Sets ReStartNcNo and CurM201WorkPieceNo from a line index, reading WorkingMode
        /// dynamically from Phoenix.G.SolidW. Ignored when the index is greater than the line
        /// count.
        /// </summary>
        public int FindM201NcFileNo//设置UI界面第二个文本框
        {
            set
            {
                dynamic reStart = Phoenix.G.SolidW;
                if (ncLines.Count() >= value)
                {
                    //如果启用按工件编号重启功能
                    if (reStart.WorkingMode == (int)SolidWoodWorkingModeFlags.CuttingStartFromSpecifiedPiece)
                    {
                        for (int i = value - 1; i > 0; i--)
                        {
                            if (ncLines[i].Contains("PieceNo"))
                            {
                                this.ReStartNcNo = i + 1;
                                return;
                            }
                        }
                    }
                    else //默认以M201作为加工启动点
                    {
                        List<string> m201lines = ncLines.ToList().FindAll(l => { return l.Contains("M201"); });
                        this.CurM201WorkPieceNo = 0;
                        // ReStartNcNo drops by one per step, so when the loop reaches index i it
                        // equals i, not i plus one as in piece mode. With no earlier M201 it ends
                        // at 1 for any index of 1 or more, and CurM201WorkPieceNo stays 0.
                        this.ReStartNcNo = value;
                        // Example: value 50 with M201 at index 40 gives ReStartNcNo 40. The M201
                        // lines are then searched for the text N40 M201, and its position among
                        // them, counted from 1, becomes the piece number; if several lines contain
                        // that text, the last one wins. So a piece number is found only when that
                        // line's N number equals its index.
                        for (int i = value - 1; i > 0; i--)
                        {
                            --this.ReStartNcNo;
                            if (ncLines[i].Contains("M201"))
                            {
                                for (int j = 0; j < m201lines.Count; j++)
                                {
                                    if (m201lines[j].Contains("N" + this.ReStartNcNo + " M201"))
                                    {
                                        this.CurM201WorkPieceNo = (j + 1);
                                    }
                                }
                                return;
                            }
                        }
                    }
                }
            }
        }

        //对应当前M201的工件编号
        public int CurM201WorkPieceNo { get; set; }
        /// <summary>
        /// Restart line set by FindM201NcFileNo and FindReStartNcNoByLineNo. In M201 mode it equals
        /// the array index; in the other cases it is the index plus one.
        /// </summary>
        public int ReStartNcNo
        {
            get;
            set;
        }
        /// <summary>
        /// X from the LeftLineNoPos or RightLineNoPos entry for the last line number found. It is
        /// unchanged when neither table has that entry.
        /// </summary>
        public double ReStartX { get; set; }


        /// <summary>
        /// Finds a restart line by its text rather than by index, searching from the top so the
        /// first matching line wins. Values shorter than two characters are ignored. The test is
        /// Contains, so the value may match as part of longer text.
        /// </summary>
        public string FindReStartNcNoByLineNo
        {
            set
            {
                if (value.Length < 2) return;
                //如果启用按工件编号重启功能
                if (pelviToCtrl.ProcessParams["WorkingMode"] ==
                    (int)SolidWoodWorkingModeFlags.CuttingStartFromSpecifiedPiece)
                    {
                        // This mode check reads WorkingMode from pelviToCtrl.ProcessParams, not
                        // from the Phoenix settings that FindM201NcFileNo uses. The matching line
                        // must contain both the value and PieceNo.
                        for (int i = 0; i < ncLines.Count(); i++)
                        {
                            if (ncLines[i].Contains(value) && ncLines[i].Contains("PieceNo"))
                            {
                                this.ReStartNcNo = i + 1;
                                return;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ncLines.Count(); i++)
                        {
                            // Otherwise the line must contain the value and 1LineNo. ReStartNcNo
                            // becomes its index plus one, and ReStartX is looked up in the left
                            // position table first, then the right. The search stops at the first
                            // such line whether or not an X was found.
                            if (ncLines[i].Contains(value) && ncLines[i].Contains("1LineNo"))
                            {
                                this.ReStartNcNo = (i + 1);
                                var override1 = pelviToCtrl.ProcessParams["LeftLineNoPos"] as Dictionary<string, netDxf.Vector3>;
                                var override2 = pelviToCtrl.ProcessParams["RightLineNoPos"] as Dictionary<string, netDxf.Vector3>;
                                if (override1.ContainsKey(value))
                                {
                                    ReStartX = override1[value].X;
                                    return;
                                }
                                else if (override2.ContainsKey(value))
                                {
                                    ReStartX = override2[value].X;
                                    return;
                                }
                                break;
                            }
                        }
                    }
            }
        }
    }

}
