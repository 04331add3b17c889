/*
 * Partial code of a WPF user control that loads, cleans, marks and exports DXF drawings held in
 * pelviToCtrl, and links open layer-0 polylines to the sorted machining contours as lead-in and
 * lead-out lines. Setting ImportDxfFullFileName opens the file, removes degenerate shapes, applies
 * per-customer quadrant and layer rules, clears earlier sort results, converts small polylines to
 * circles, finds the zero point and saves the task. CustomerName must be set before importing,
 * because the import branches on the customType it parses. UpdateLineFeature does nothing until
 * ProcessParams holds a "MachingSortFeature" entry, and it edits the InLines/OutLines of those
 * sorted items in place.
 */
using netHoleModel;
using netMap;
using netMapModel;
using Obledex.Phoenix.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace MatrixControl
{
    public partial class MatrixBoxSolidWood : UserControl
    {
        //添加未闭合轮廓线
        private void SaveUnCloseLines()
        {
            // Only layer-0 shapes are scanned; both polyline kinds are gathered into one list so a
            // single loop can test them.
            List<CFeature> polyline = pelviToCtrl.Features.FindAll(t => t.Shape is CPolyline && t.Shape.LayerIndex == 0).ToList();
            polyline.AddRange(pelviToCtrl.Features.FindAll(t => t.Shape is CLwPolyLine && t.Shape.LayerIndex == 0).ToList());
            List<CFeature> unClosedLines = new List<CFeature>();
            // A line counts as open when it has more than one distinct point and its first and
            // last points differ by more than 0.1; for example, points (0,0),(5,0),(5,5) are open,
            // but a last point of (0.05,0) counts as closed.
            for (int i = 0; i < polyline.Count; i++)
            {
                // CPolyline is tried first; a shape of neither type leaves linePoints null and is
                // skipped.
                List<netDxf.Vector3> linePoints = null;
                var polylineShape = polyline[i].Shape as CPolyline;
                if (polylineShape != null)
                {
                    linePoints = polylineShape.Points;
                }
                else
                {
                    var lwPolylineShape = polyline[i].Shape as CLwPolyLine;
                    if (lwPolylineShape != null)
                    {
                        linePoints = lwPolylineShape.Points;
                    }
                }
                if (linePoints != null)
                {
                    //过滤只有一个点。
                    if (linePoints.Distinct().Count() != 1)
                    {
                        //过滤非封闭多线段
                        if (!linePoints[0].Equals(linePoints[linePoints.Count - 1], 0.1))
                        {
                            // Open lines are also selected, so the view highlights them.
                            polyline[i].IsSelected = true;
                            unClosedLines.Add(polyline[i]);
                        }
                    }
                }
            }
            // The result replaces any earlier "UnCloseFeatures" entry, so each call reflects the
            // current features only.
            pelviToCtrl.ProcessParams["UnCloseFeatures"] = unClosedLines;
        }
        //查找排序后的连接。
        private void UpdateLineFeature()
        {
            // Without a sort result there are no items to attach lines to, so nothing changes.
            if (!pelviToCtrl.ProcessParams.ContainsKey("MachingSortFeature"))
            {
                return;
            }
            //组装多线段
            List<CFeature> polyline = pelviToCtrl.Features.FindAll(t => t.Shape is CPolyline && t.Shape.LayerIndex == 0).ToList();
            // The open-line scan repeats the one in SaveUnCloseLines but does not select anything.
            polyline.AddRange(pelviToCtrl.Features.FindAll(t => t.Shape is CLwPolyLine && t.Shape.LayerIndex == 0).ToList());
            List<CFeature> unClosedLines = new List<CFeature>();
            for (int i = 0; i < polyline.Count; i++)
            {
                List<netDxf.Vector3> linePoints = null;
                var polylineShape = polyline[i].Shape as CPolyline;
                if (polylineShape != null)
                {
                    linePoints = polylineShape.Points;
                }
                else
                {
                    var lwPolylineShape = polyline[i].Shape as CLwPolyLine;
                    if (lwPolylineShape != null)
                    {
                        linePoints = lwPolylineShape.Points;
                    }
                }
                if (linePoints != null)
                {
                    //过滤只有一个点。
                    if (linePoints.Distinct().Count() != 1)
                    {
                        //过滤非封闭多线段
                        var point = linePoints[0];
                        if (!linePoints[0].Equals(linePoints[linePoints.Count - 1], 0.1))
                        {
                            unClosedLines.Add(polyline[i]);
                        }
                    }
                }
            }
            // Each inner list is one group of sorted contours, in machining order; its items carry
            // the contour polyline plus optional InLines (lead-in points) and OutLines (lead-out
            // points).
            var matchingSortFeatures = pelviToCtrl.ProcessParams["MachingSortFeature"] as List<List<AutoLineFeatrue>>;
            // features collects only the closed sorted contours; it is the candidate set for every
            // endpoint hit test below.
            List<CFeature> features = new List<CFeature>();
            //计算手动排序的线
            foreach (var items in matchingSortFeatures)
            {
                foreach (var item in items)
                {
                    //过滤不闭合连
                    if (unClosedLines.RemoveAll(t => item.Polyline.Shape.GenID == t.Shape.GenID) == 0)
                    {
                        // RemoveAll returning zero means the sorted polyline was not open; an open
                        // polyline in the sort is dropped from unClosedLines and is never
                        // hit-tested as a lead line.
                        features.Add(item.Polyline);
                    }
                }
            }
            //删除关联的闭合线。
            foreach (var items in matchingSortFeatures)
            {
                foreach (var item in items)
                {
                    // Open lines that already match existing InLines points within 0.1 are
                    // removed, so links made by an earlier call are not added twice.
                    var points = item.InLines.ToList();
                    // Only the first open line matching within 0.1 is removed per item.
                    int index = unClosedLines.FindIndex(t => points.Exists(m => m.Equals(t.Shape.StartPoint, 0.1) || m.Equals(t.Shape.EndPoint, 0.1)));
                    if (index != -1)
                    {
                        unClosedLines.RemoveAt(index);
                    }
                }
                // Only the last item of a group owns an outgoing line; empty groups and groups
                // without OutLines are skipped.
                if (items.Count == 0 || items.Last().OutLines == null)
                {
                    continue;
                }
                else
                {
                    var points = items.Last().OutLines.ToList();
                    int index = unClosedLines.FindIndex(t => points.Exists(m => m.Equals(t.Shape.StartPoint, 0.1) || m.Equals(t.Shape.EndPoint, 0.1)));
                    if (index != -1)
                    {
                        unClosedLines.RemoveAt(index);
                    }
                    else
                    {
                        // When no open line matches the stored OutLines any more, the lead-out is
                        // cleared so it does not point at a line that no longer exists.
                        items.Last().OutLines = null;
                    }
                }
            }
            //剩余处理闭合曲线
            foreach (var items in matchingSortFeatures)
            {
                foreach (var item in items)
                {
                    // The item variable is not used inside; the loop just repeats the scan once
                    // per item, and each pass links at most one line, because it breaks right
                    // after a removal.
                    foreach (var line in unClosedLines)
                    {
                        List<netDxf.Vector3> linePoints = null;
                        var lines = line.Shape as CPolyline;
                        if (lines != null)
                        {
                            linePoints = lines.Points;
                        }
                        else
                        {
                            var lines1 = line.Shape as CLwPolyLine;
                            if (lines1 != null)
                            {
                                linePoints = lines1.Points;
                            }
                        }
                        // Endpoints are converted to screen coordinates with the current Zoom,
                        // centre and map size before hit testing, so what an endpoint touches
                        // depends on the current view.
                        PointF startPointF = CGeoUtil.WCSToPCS(new PointF((float)linePoints[0].X, (float)linePoints[0].Y),
                                            pelviToCtrl.Zoom,
                                            pelviToCtrl.CenterX,
                                            pelviToCtrl.CenterY,
                                            pelviToCtrl.MapHeight,
                                            pelviToCtrl.MapWidth);
                        CFeature hitFeature = null;
                        // hitFeature receives the closed contour at the start point, if any; the
                        // end point is tested the same way below.
                        CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl,
                                                               features,
                                                               startPointF,
                                                               ref hitFeature);
                        PointF endPointF = CGeoUtil.WCSToPCS(new PointF((float)linePoints.Last().X, (float)linePoints.Last().Y),
                                                                        pelviToCtrl.Zoom,
                                                                        pelviToCtrl.CenterX,
                                                                        pelviToCtrl.CenterY,
                                                                        pelviToCtrl.MapHeight,
                                                                        pelviToCtrl.MapWidth);
                        CFeature hitFeature1 = null;
                        CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl,
                                                               features,
                                                               endPointF,
                                                               ref hitFeature1);
                        if (hitFeature != null || hitFeature1 != null)
                        {
                            // A hit counts only if the contour belongs to the current group; a hit
                            // in another group is discarded by nulling it.
                            int i = hitFeature == null ? -1 : items.FindIndex(t => t.Polyline.Shape.GenID == hitFeature.Shape.GenID);
                            if (i == -1)
                                hitFeature = null;
                            int j = hitFeature1 == null ? -1 : items.FindIndex(t => t.Polyline.Shape.GenID == hitFeature1.Shape.GenID);
                            if (j == -1)
                                hitFeature1 = null;
                            // Exactly one end touches a contour in this group, so the line is a
                            // lead-in to that contour.
                            if (hitFeature != null && hitFeature1 == null || hitFeature == null && hitFeature1 != null)
                            {
                                if (hitFeature != null)
                                {
                                    // When the start point is on the contour, the points are
                                    // reversed so the line ends on the contour it leads into.
                                    linePoints.Reverse();
                                }
                                // One of i and j is -1, so Max picks the valid index; for example,
                                // i = -1 and j = 2 gives k = 2.
                                int k = Math.Max(i, j);
                                // A lead touching the last contour of the group is left for the
                                // outgoing pass below.
                                if (k != items.Count - 1)
                                {
                                    items[k].InLines = linePoints.ToList();
                                    unClosedLines.Remove(line);
                                    // Breaking after Remove is required, since the foreach over
                                    // unClosedLines cannot continue once that list has changed.
                                    break;
                                }
                            }
                            if (hitFeature != null && hitFeature1 != null)
                            {
                                // Both ends touch contours, so the line is used only if they are
                                // neighbours in the sequence, such as i = 3 and j = 4; it then
                                // bridges one contour to the next.
                                if (items.Count >= 2 && Math.Abs(i - j) == 1)
                                {
                                    int k = Math.Min(i, j);
                                    AutoLineFeatrue leftFeature = items[k];
                                    AutoLineFeatrue rightFeature = items[k + 1];
                                    // If the start point lies on the later contour, the points are
                                    // reversed so the bridge runs from items[k] to items[k+1].
                                    if (hitFeature.Shape.GenID == items[k + 1].Polyline.Shape.GenID)
                                    {
                                        //方向反转了
                                        linePoints.Reverse();
                                    }
                                    // Both sides get separate copies of the same points, so later
                                    // reversals of linePoints do not change them.
                                    leftFeature.OutLines = linePoints.ToList();
                                    rightFeature.InLines = linePoints.ToList();
                                    unClosedLines.Remove(line);
                                    break;
                                }
                            }
                        }
                    }
                }
                // After the per-item pass, the lines still left are checked once more as the
                // lead-out of the group's last contour.
                foreach (var line in unClosedLines)
                {
                    List<netDxf.Vector3> linePoints = null;
                    var lines = line.Shape as CPolyline;
                    if (lines != null)
                    {
                        linePoints = lines.Points;
                    }
                    else
                    {
                        var lines1 = line.Shape as CLwPolyLine;
                        if (lines1 != null)
                        {
                            linePoints = lines1.Points;
                        }
                    }
                    PointF startPointF = CGeoUtil.WCSToPCS(new PointF((float)linePoints[0].X, (float)linePoints[0].Y),
                                        pelviToCtrl.Zoom,
                                        pelviToCtrl.CenterX,
                                        pelviToCtrl.CenterY,
                                        pelviToCtrl.MapHeight,
                                        pelviToCtrl.MapWidth);
                    CFeature hitFeature = null;
                    CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl,
                                                           features,
                                                           startPointF,
                                                           ref hitFeature);
                    PointF endPointF = CGeoUtil.WCSToPCS(new PointF((float)linePoints.Last().X, (float)linePoints.Last().Y),
                                                                    pelviToCtrl.Zoom,
                                                                    pelviToCtrl.CenterX,
                                                                    pelviToCtrl.CenterY,
                                                                    pelviToCtrl.MapHeight,
                                                                    pelviToCtrl.MapWidth);
                    CFeature hitFeature1 = null;
                    CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl,
                                                           features,
                                                           endPointF,
                                                           ref hitFeature1);
                    // i and j are computed as in the per-item pass; a hit outside the current
                    // group is treated as no hit.
                    if (hitFeature != null || hitFeature1 != null)
                    {
                        int i = hitFeature == null ? -1 : items.FindIndex(t => t.Polyline.Shape.GenID == hitFeature.Shape.GenID);
                        if (i == -1)
                            hitFeature = null;
                        int j = hitFeature1 == null ? -1 : items.FindIndex(t => t.Polyline.Shape.GenID == hitFeature1.Shape.GenID);
                        if (j == -1)
                            hitFeature1 = null;
                        // item is the last contour; the condition below makes sure the single
                        // touching end lies on it, so it is not null when used.
                        var item = items.LastOrDefault();
                        if (hitFeature != null && hitFeature1 == null && i == items.Count - 1 ||
                            hitFeature == null && hitFeature1 != null && j == items.Count - 1)
                        {
                            // With several contours, a line touching only the last one must be its
                            // exit.
                            if (items.Count > 1)
                            {
                                // When the end point touches the contour, the points are reversed
                                // so the lead-out starts on the contour.
                                if (hitFeature1 != null)
                                {
                                    linePoints.Reverse();
                                }
                                item.OutLines = linePoints.ToList();
                                unClosedLines.Remove(line);
                                break;
                            }
                            else
                            {
                                //items只有一个元素，特殊处理
                                var first = linePoints.First();
                                var last = linePoints.Last();
                                // For a single contour there is no neighbour to show direction, so
                                // the side of the sort rectangle that the line reaches decides
                                // between lead-in and lead-out.
                                var rect = pelviToCtrl.ProcessParams["MachingSortRect"] as CRectangle;
                                // l takes LowRight.X and r takes LowLeft.X; both are compared with
                                // the endpoint X values by exact double equality, with no
                                // tolerance.
                                var l = rect.LowRight.X;
                                var r = rect.LowLeft.X;
                                // A missing "LeftCutDirection" entry behaves like true: a line
                                // reaching l becomes the lead-in and a line reaching r the
                                // lead-out; false swaps the roles.
                                if (!pelviToCtrl.ProcessParams.ContainsKey("LeftCutDirection") || pelviToCtrl.ProcessParams["LeftCutDirection"] == true)
                                {
                                    // The points are stored in their original order here, without
                                    // the reversal used in the multi-item cases.
                                    if (l.Equals(first.X) || l.Equals(last.X))
                                    {
                                        item.InLines = linePoints.ToList();
                                        unClosedLines.Remove(line);
                                        break;
                                    }
                                    else if (r.Equals(first.X) || r.Equals(last.X))
                                    {
                                        item.OutLines = linePoints.ToList();
                                        unClosedLines.Remove(line);
                                        break;
                                    }
                                }
                                else
                                {
                                    if (l.Equals(first.X) || l.Equals(last.X))
                                    {
                                        item.OutLines = linePoints.ToList();
                                        unClosedLines.Remove(line);
                                        break;
                                    }
                                    else if (r.Equals(first.X) || r.Equals(last.X))
                                    {
                                        item.InLines = linePoints.ToList();
                                        unClosedLines.Remove(line);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 文件的路径
        /// </summary>
        public string FilesPath
        {
            get
            {
                return filesPath;
            }
            set
            {
                // The value is stored first; the directory is then created if absent, so later
                // writes to this path do not fail.
                filesPath = value;
                //如果目录不存在就生成一个，避免下次设置的时候出现异常。
                if (!netCore.FileHelper.IsExistDirectory(filesPath))
                {
                    netCore.FileHelper.CreateDirectory(filesPath);
                }
            }
        }
        /// <summary>
        /// 保存NC成功
        /// </summary>
        public bool SaveNcSuccess
        {
            get
            {
                // Only readable here; the value is set through the backing field.
                return saveNcSuccess;
            }
        }
        /// <summary>
        /// 保存NC信息
        /// </summary>
        public string SaveNcMsg
        {
            get
            {
                return saveNcMsg;
            }
            set
            {
                saveNcMsg = value;
            }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName
        {
            get
            {
                return customerName;
            }
            set
            {
                customerName = value;
                // A name that parses to no SolidWoodCustomerTypeFlags member leaves customType at
                // the enum's default value, as Enum.TryParse defines; import behaviour depends on
                // this field.
                Enum.TryParse(customerName, out customType);
            }
        }

        /// <summary>
        /// 机器类型1--请切锯  2--加工铣
        /// </summary>
        public MachiningType MachiningType
        {
            // Plain auto property; nothing here reacts when it changes.
            get;
            set;
        }

        /// <summary>
        /// 保存加工程序的文件名称
        /// </summary>
        public string SaveNcFileName { get; private set; }

        /// <summary>
        /// 生成加工程序，导入加工完毕自动加载到点动窗体
        /// </summary>
        public bool GenNcAutoLoad { get; set; }

        /// <summary>
        /// Dxf文件的完整路径
        /// </summary>
        public string ImportDxfFullFileName
        {
            get
            {
                return importDxfFullFileName;
            }
            set
            {
                //添加文件后缀名限制
                if (!netCore.FileHelper.IsExistFile(value) ||
                    !value.ToLower().EndsWith(".dxf"))
                {
                    // A missing file or a name not ending in ".dxf" (compared in lower case, so
                    // ".DXF" passes) is ignored and nothing is loaded.
                    return;
                }

                // For these customer types the quadrant is chosen before loading: OriginalXPosDir
                // equal to 0 selects the second quadrant, and any other value the first.
                if (customType == SolidWoodCustomerTypeFlags.MelraNex ||
                    customType == SolidWoodCustomerTypeFlags.GenTwoAxes ||
                    customType == SolidWoodCustomerTypeFlags.X1X2YZ ||
                    customType == SolidWoodCustomerTypeFlags.MelraNexDrillSlot ||
                    customType == SolidWoodCustomerTypeFlags.MelraNex14Axis ||
                    customType == SolidWoodCustomerTypeFlags.MelraNex13Axis ||
                    customType == SolidWoodCustomerTypeFlags.ObleDex)
                {
                    pelviToCtrl.CurQuadrant = Phoenix.G.SolidW.OriginalXPosDir == 0 ? Quadrant.SecondQuadrant : Quadrant.FirstQuadrant;
                }

                // Loading replaces the control's features; all cleanup below works on the newly
                // loaded set.
                IxneNiaUtils.OpenDxf(pelviToCtrl, value);

                // Shapes with GeoType None, and any CPolyline, CLwPolyLine or CPolygon with fewer
                // than two distinct points, are removed; every other shape is kept.
                pelviToCtrl.Features.RemoveAll(x =>
                {
                    // Each type check falls through only when the shape is not that type or has at
                    // least two distinct points; failing any check reaches the final return true.
                    if (x.Shape.GeoType != GeometryTypeFlags.None)
                    {
                        var pline = x.Shape as CPolyline;
                        if (pline == null || pline.Points.Distinct().Count() >= 2)
                        {
                            var pline1 = x.Shape as CLwPolyLine;
                            if (pline1 == null || pline1.Points.Distinct().Count() >= 2)
                            {
                                var poly = x.Shape as CPolygon;
                                return poly != null && poly.Points.Distinct().Count() < 2;
                            }
                        }
                    }
                    return true;
                });
                // MelraNex drawings have every shape moved to layer 0, so all of them take part in
                // the layer-0 open-line scans.
                if (customType == SolidWoodCustomerTypeFlags.MelraNex)
                {
                    pelviToCtrl.Features.ForEach(f =>
                    {
                        f.Shape.LayerIndex = 0;
                    });
                }
                if (customType == SolidWoodCustomerTypeFlags.X1X2YZ ||
                    customType == SolidWoodCustomerTypeFlags.MelraNexDrillSlot ||
                    customType == SolidWoodCustomerTypeFlags.MelraNex14Axis ||
                    customType == SolidWoodCustomerTypeFlags.MelraNex13Axis ||
                    customType == SolidWoodCustomerTypeFlags.ObleDex)
                {
                    // These types read their default layer setup instead of flattening layers.
                    CSolidWood.ReadDefaultLayer(pelviToCtrl);
                }
                //清理分拣与自动排序参数
                pelviToCtrl.ProcessParams.Remove("MachingSortFeature");
                // The sort group, sort rectangle, manual list and open-line entries belong to the
                // previous drawing; removing them also makes UpdateLineFeature return early until
                // a new sort is stored.
                pelviToCtrl.ProcessParams.Remove("MachingSortRect");
                pelviToCtrl.ProcessParams.Remove("ManuSortList");
                pelviToCtrl.ProcessParams.Remove("UnCloseFeatures");


                //小圆孔加工成圆。
                if (CSolidWood.GetPhoenixPathValue("Phoenix.G.SolidW.Polyline2Circle", true) == true)
                {
                    // Conversion is on by default; the tolerance ratio and transfer error each
                    // default to 0.1 when the Phoenix path has no value.
                    double CircleToleranceRatio = CSolidWood.GetPhoenixPathValue("Phoenix.G.SolidW.ToleranceRatio", 0.1);
                    double CircleTransError = CSolidWood.GetPhoenixPathValue("Phoenix.G.SolidW.TransError", 0.1);
                    CSolidWood.Translate2Circle(pelviToCtrl, pelviToCtrl.Features, CircleToleranceRatio, CircleTransError);
                }

                ////自动查找板件原点
                FindZeroPointAuto();
                //清除选择的要素
                pelviToCtrl.UnselectAll();
                //显示全部要素
                pelviToCtrl.Zoom2Fullext();
                // The order matters: zero-point search runs on the cleaned and converted features,
                // and the task is saved last, after the view is reset.
                SaveTsk();
            }
        }

        /// <summary>
        /// Dxf文件的完整路径
        /// </summary>
        public string ExportDxfFullFileName
        {
            get
            {
                return exportDxfFullFileName;
            }
            set
            {
                // Setting this property saves at once: a ".dxf" name (any case) gets its directory
                // created and is written there.
                if (value.ToLower().EndsWith(".dxf"))
                {
                    netCore.FileHelper.CreateDirectory(netCore.FileHelper.GetFileDirByPath(value));
                    // The value is not stored in exportDxfFullFileName, so the getter does not
                    // return the name just set.
                    IxneNiaUtils.SaveDxf(pelviToCtrl, value);
                }
                else
                {
                    // Any other name is ignored and the drawing is written to DxfPath instead.
                    IxneNiaUtils.SaveDxf(pelviToCtrl, DxfPath);
                }
            }
        }
    }
}
