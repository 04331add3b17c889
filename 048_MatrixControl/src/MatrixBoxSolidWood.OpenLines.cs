/*
 * Finds open polylines on layer 0 of the control's drawing and attaches them as lead-in and
 * lead-out lines to the sorted machining paths kept in pelviToCtrl.ProcessParams, next to a few
 * properties for the NC output folder and result. SaveUnCloseLines stores the open set under
 * "UnCloseFeatures". UpdateLineFeature works out the same set again and then needs
 * "MachingSortFeature", a list of groups of paths. In each group it frees lines already held as a
 * path's in-line or out-line, then joins the remaining lines to contours by hit-testing their
 * endpoints. Single-path groups also read "MachingSortRect" and the optional "LeftCutDirection".
 */
using netDxf;
using netMap;
using netMapModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace MatrixControl
{
    /// <summary>
    /// MatrixBoxSolidWood.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// Setting the path also creates the directory when it does not exist yet, so the folder is
        /// there once the property is set; the getter returns the stored string unchanged.
        /// </summary>
        public string FilesPath
        {
            get { return filesPath; }
            set
            {
                filesPath = value;
                //初始化文件存储路径
                if (!netCore.FileHelper.IsExistDirectory(filesPath))
                {
                    netCore.FileHelper.CreateDirectory(filesPath);
                }
            }
        }

        /// <summary>
        /// Read-only from outside; callers can check the outcome but cannot change it through this
        /// property.
        /// </summary>
        public bool SaveNcSuccess
        {
            get { return saveNcSuccess; }
        }

        public string SaveNcMsg
        {
            get { return saveNcMsg; }
            set { saveNcMsg = value; }
        }
        public string CustomerName
        {
            get { return customerName; }
            set
            {
                customerName = value;
                // Enum.TryParse writes customType in both cases: a name that matches no member
                // leaves customType at the enum's default value, not its previous one, and raises
                // no error.
                Enum.TryParse(customerName, out customType);
            }
        }

        public MachiningType MachiningType { set; get; }

        /// <summary>
        /// Only this class can assign the name; outside code can only read it.
        /// </summary>
        public string SaveNcFileName { get; private set; }

        public bool GenNcAutoLoad { get; set; }

        /// <summary>
        /// Collects every layer-0 CPolyline or CLwPolyLine whose first and last points do not meet
        /// and stores that list in ProcessParams["UnCloseFeatures"].
        /// </summary>
        private void SaveUnCloseLines()
        {
            // CPolyline features come first and CLwPolyLine features are appended after them, each
            // in Features order, so the result is grouped by shape type.
            var layer0Polylines = pelviToCtrl.Features.FindAll(t =>
            {
                if (t.Shape is CPolyline && t.Shape.LayerIndex == 0)
                    return true;
                return false;
            }).ToList();
            layer0Polylines.AddRange(pelviToCtrl.Features.FindAll(t =>
            {
                if (t.Shape is CLwPolyLine && t.Shape.LayerIndex == 0)
                    return true;
                return false;
            }).ToList());
            List<CFeature> unClosedLines = new List<CFeature>();
            for (int i = 0; i < layer0Polylines.Count; i++)
            {
                // items stays null only for shapes of neither type, which the two filters above
                // already exclude.
                List<Vector3> items = null;
                CPolyline pline;
                if ((pline = layer0Polylines[i].Shape as CPolyline) != null)
                {
                    items = pline.Points;
                }
                else
                {
                    CLwPolyLine lwpline;
                    if ((lwpline = layer0Polylines[i].Shape as CLwPolyLine) != null)
                    {
                        items = lwpline.Points;
                    }
                }
                if (items != null)
                {
                    //判断线段首尾坐标
                    //如果不存在全部相同坐标直接跳过
                    if (items.Distinct().Count() != 1)
                    {
                        // Distinct uses exact Vector3 equality, so a polyline whose points all
                        // coincide has one distinct value and is skipped. Any other polyline
                        // counts as open when its end points differ by more than the 0.1 tolerance
                        // of Equals.
                        if (!items[0].Equals(items[items.Count - 1], 0.1))
                        {
                            unClosedLines.Add(layer0Polylines[i]);
                        }
                    }
                }
            }
            // The entry is overwritten on each call; when nothing is open it holds an empty list
            // rather than keeping the old one.
            pelviToCtrl.ProcessParams["UnCloseFeatures"] = unClosedLines;
        }
        /// <summary>
        /// 匹配界面的线段集合
        /// </summary>
        private void UpdateLineFeature()
        {
            // Without stored sorted paths there is nothing to match against, so the method leaves
            // every feature and path unchanged.
            if (!pelviToCtrl.ProcessParams.ContainsKey("MachingSortFeature"))
                return;
            // Same open-line test as SaveUnCloseLines, worked out again from the current Features
            // instead of read from "UnCloseFeatures".
            List<CFeature> layer0Polylines = pelviToCtrl.Features.FindAll(t =>
            {
                if (t.Shape is CPolyline && t.Shape.LayerIndex == 0)
                    return true;
                return false;
            }).ToList();
            layer0Polylines.AddRange(pelviToCtrl.Features.FindAll(t =>
            {
                if (t.Shape is CLwPolyLine && t.Shape.LayerIndex == 0)
                    return true;
                return false;
            }).ToList());
            List<CFeature> unClosedLines = new List<CFeature>();
            for (int i = 0; i < layer0Polylines.Count; i++)
            {
                List<Vector3> items = null;
                CPolyline pline;
                if ((pline = layer0Polylines[i].Shape as CPolyline) != null)
                {
                    items = pline.Points;
                }
                else
                {
                    CLwPolyLine lwpline;
                    if ((lwpline = layer0Polylines[i].Shape as CLwPolyLine) != null)
                    {
                        items = lwpline.Points;
                    }
                }
                if (items != null)
                {
                    //判断线段首尾坐标
                    //如果不存在全部相同坐标直接跳过
                    if (items.Distinct().Count() != 1)
                    {
                        if (!items[0].Equals(items[items.Count - 1], 0.1))
                        {
                            unClosedLines.Add(layer0Polylines[i]);
                        }
                    }
                }
            }
            // The sorted paths found among the open lines are taken out of the open set. Sorted
            // paths that were not open are collected as closedContours, the only targets that
            // later hit-tests search.
            List<List<AutoLineFeatrue>> matchingsortfeature = pelviToCtrl.ProcessParams["MachingSortFeature"];
            var closedContours = new List<CFeature>();
            foreach (var group in matchingsortfeature)
            {
                foreach (var path in group)
                {
                    // RemoveAll returns how many features it removed. Zero means this path's
                    // contour was not among the open lines, so it becomes a hit-test target.
                    if (unClosedLines.RemoveAll(t => t.Shape.GenID == path.Polyline.Shape.GenID) == 0)
                        closedContours.Add(path.Polyline);
                }
            }
            foreach (var group in matchingsortfeature)
            {
                foreach (var path in group)
                {
                    // A line already held as this path's in-line is taken out of the open set so
                    // it is not assigned again below. It matches when any end of the stored
                    // in-line is within 0.1 of any end of the open line, and only the first such
                    // line is removed.
                    List<Vector3> inpoints = path.InLines.ToList();
                    int inindex = unClosedLines.FindIndex(t =>
                   {
                       List<Vector3> items = null;
                       CPolyline pline;
                       if ((pline = t.Shape as CPolyline) != null)
                       {
                           items = pline.Points;
                       }
                       else
                       {
                           CLwPolyLine lwpline;
                           if ((lwpline = t.Shape as CLwPolyLine) != null)
                           {
                               items = lwpline.Points;
                           }
                       }
                       if (items != null)
                       {
                           if (inpoints.FirstOrDefault().Equals(items.FirstOrDefault(), 0.1) ||
                           inpoints.FirstOrDefault().Equals(items.LastOrDefault(), 0.1) ||
                           inpoints.LastOrDefault().Equals(items.FirstOrDefault(), 0.1) ||
                           inpoints.LastOrDefault().Equals(items.LastOrDefault(), 0.1))
                               return true;
                       }
                       return false;
                   });
                    if (inindex != -1)
                        unClosedLines.RemoveAt(inindex);
                }
                // Only the last path of a non-empty group is checked for an out-line. If no open
                // line matches it any more, OutLines is set to null. Stored in-lines are not
                // cleared in the same case.
                if (group.Count != 0 && group.Last().OutLines != null)
                {
                    List<Vector3> outpoints = group.Last().OutLines.ToList();
                    int outindex = unClosedLines.FindIndex(t =>
                   {
                       List<Vector3> items = null;
                       CPolyline pline;
                       if ((pline = t.Shape as CPolyline) != null)
                       {
                           items = pline.Points;
                       }
                       else
                       {
                           CLwPolyLine lwpline;
                           if ((lwpline = t.Shape as CLwPolyLine) != null)
                           {
                               items = lwpline.Points;
                           }
                       }
                       if (items != null)
                       {
                           if (outpoints.FirstOrDefault().Equals(items.FirstOrDefault(), 0.1) ||
                           outpoints.FirstOrDefault().Equals(items.LastOrDefault(), 0.1) ||
                           outpoints.LastOrDefault().Equals(items.FirstOrDefault(), 0.1) ||
                           outpoints.LastOrDefault().Equals(items.LastOrDefault(), 0.1))
                               return true;
                       }
                       return false;

                   });
                    if (outindex != -1)
                        unClosedLines.RemoveAt(outindex);
                    else
                        group.Last().OutLines = null;
                }
            }
            // serial numbers the groups from 1. It advances once per group even when nothing is
            // attached, so it always equals the group's position plus one.
            int serial = 1;
            foreach (var group in matchingsortfeature)
            {
                foreach (var path in group)
                {
                    foreach (var line in unClosedLines)
                    {
                        List<Vector3> items = null;
                        CPolyline pline;
                        if ((pline = line.Shape as CPolyline) != null)
                        {
                            items = pline.Points;
                        }
                        else
                        {
                            CLwPolyLine lwpline;
                            if ((lwpline = line.Shape as CLwPolyLine) != null)
                            {
                                items = lwpline.Points;
                            }
                        }
                        // items is never null here, because unClosedLines holds only the two
                        // polyline types. Each endpoint is turned into a screen point with the
                        // current Zoom, CenterX/CenterY and map size before the hit test, so the
                        // result follows the current view.
                        PointF startPointF = CGeoUtil.WCSToPCS(new PointF((float)items[0].X, (float)items[0].Y), pelviToCtrl.Zoom,
                              pelviToCtrl.CenterX, pelviToCtrl.CenterY, pelviToCtrl.MapHeight, pelviToCtrl.MapWidth);
                        CFeature startHit = null;
                        // Only closedContours is searched, so an open line can never register as a
                        // hit on another open line.
                        CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl, closedContours, startPointF, ref startHit);
                        PointF endPointF = CGeoUtil.WCSToPCS(new PointF((float)items.Last().X, (float)items.Last().Y), pelviToCtrl.Zoom,
                                                   pelviToCtrl.CenterX, pelviToCtrl.CenterY, pelviToCtrl.MapHeight, pelviToCtrl.MapWidth);

                        CFeature endHit = null;
                        CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl, closedContours, endPointF, ref endHit);
                        if (startHit != null || endHit != null)
                        {
                            // A hit on a contour from another group is dropped by setting it to
                            // null, so only paths of the current group can take the line.
                            int startHitIndex = startHit == null ? -1 : group.FindIndex(t => { return t.Polyline.Shape.GenID == startHit.Shape.GenID; });
                            if (startHitIndex == -1) startHit = null;
                            int endHitIndex = endHit == null ? -1 : group.FindIndex(t => { return t.Polyline.Shape.GenID == endHit.Shape.GenID; });
                            if (endHitIndex == -1) endHit = null;
                            // Exactly one end touches a path of this group: the line is a
                            // candidate in-line for that path.
                            if (startHit != null && endHit == null || startHit == null && endHit != null)
                            {
                                // List.Reverse turns items around in place. After the reversal on
                                // a start hit, the last point lies on the contour, so the stored
                                // in-line runs toward it.
                                if (startHit != null)
                                    items.Reverse();
                                // One of the two indexes is -1, so Max picks the hit one; e.g.
                                // startHitIndex 2 and endHitIndex -1 give 2.
                                int outindex = Math.Max(startHitIndex, endHitIndex);
                                // A hit on the group's last path is not taken here. The scan goes
                                // on, and the out-line pass after this loop may use the line.
                                if (outindex != group.Count - 1)
                                {
                                    group[outindex].InLines = items.ToList();
                                    unClosedLines.Remove(line);
                                    CPolyline pline1;
                                    if ((pline1 = line.Shape as CPolyline) != null)
                                    {
                                        // Single-end in-lines are always numbered "{serial}_1."
                                        // whatever path they join; in the third group this gives
                                        // "3_1.".
                                        pline1.LineSortNo = string.Format("{0}_1.", serial);
                                    }
                                    else
                                    {
                                        CLwPolyLine lwpline1;
                                        if ((lwpline1 = line.Shape as CLwPolyLine) != null)
                                        {
                                            lwpline1.LineSortNo = string.Format("{0}_1.", serial);
                                        }
                                    }
                                    // The loop over unClosedLines must end right after a
                                    // Remove, because changing the list while enumerating it would
                                    // throw; each path takes at most one line per pass.
                                    break;
                                }

                            }

                            // Both ends touch paths of the group, so the line joins two of them.
                            // It becomes the out-line of the lower index and the in-line of the
                            // next one, taken only when the two hits sit next to each other in the
                            // group.
                            if (startHit != null && endHit != null && group.Count >= 2 && Math.Abs(startHitIndex - endHitIndex) == 1)
                            {
                                // The lower index gets the out-line and the next path the in-line;
                                // e.g. hits at 2 and 1 give outindex 1, curitem group[1], nextitem
                                // group[2].
                                int outindex = Math.Min(startHitIndex, endHitIndex);
                                var curitem = group[outindex];
                                var nextitem = group[outindex + 1];
                                // When the start touches the higher-index path, reversing makes
                                // the points run from curitem to nextitem.
                                if (startHit.Shape.GenID == group[outindex + 1].Polyline.Shape.GenID)
                                    items.Reverse();
                                // ToList makes a separate copy for each side, so the two paths
                                // never share one list object.
                                curitem.OutLines = items.ToList();
                                nextitem.InLines = items.ToList();
                                unClosedLines.Remove(line);
                                CPolyline pline1;
                                if ((pline1 = line.Shape as CPolyline) != null)
                                {
                                    // Connector numbers are (outindex + 1) * 2 + 1: joining paths
                                    // 0 and 1 in group 1 gives "1_3.", and joining paths 1 and 2
                                    // gives "1_5.".
                                    pline1.LineSortNo = string.Format("{0}_{1}.", serial, (outindex + 1) * 2 + 1);
                                }
                                else
                                {
                                    CLwPolyLine lwpline1;
                                    if ((lwpline1 = line.Shape as CLwPolyLine) != null)
                                    {
                                        lwpline1.LineSortNo = string.Format("{0}_{1}.", serial, (outindex + 1) * 2 + 1);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                // After all paths of the group, one more scan looks for an out-line of the group's
                // last path among the lines still open.
                foreach (var line in unClosedLines)
                {
                    List<Vector3> items = null;
                    CPolyline pline;
                    if ((pline = line.Shape as CPolyline) != null)
                    {
                        items = pline.Points;
                    }
                    else
                    {
                        CLwPolyLine lwpline;
                        if ((lwpline = line.Shape as CLwPolyLine) != null)
                        {
                            items = lwpline.Points;
                        }
                    }
                    PointF startPointF = CGeoUtil.WCSToPCS(new PointF((float)items[0].X, (float)items[0].Y), pelviToCtrl.Zoom,
                             pelviToCtrl.CenterX, pelviToCtrl.CenterY, pelviToCtrl.MapHeight, pelviToCtrl.MapWidth);
                    CFeature startHit = null;
                    CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl, closedContours, startPointF, ref startHit);
                    PointF endPointF = CGeoUtil.WCSToPCS(new PointF((float)items.Last().X, (float)items.Last().Y), pelviToCtrl.Zoom,
                                               pelviToCtrl.CenterX, pelviToCtrl.CenterY, pelviToCtrl.MapHeight, pelviToCtrl.MapWidth);

                    CFeature endHit = null;
                    CGeoUtil.IndentifyFeaturebyClick(pelviToCtrl, closedContours, endPointF, ref endHit);
                    if (startHit != null || endHit != null)
                    {
                        // As in the loop above, hits on contours outside this group are dropped
                        // before any decision is made.
                        int startHitIndex = startHit == null ? -1 : group.FindIndex(t => { return t.Polyline.Shape.GenID == startHit.Shape.GenID; });
                        if (startHitIndex == -1) startHit = null;
                        int endHitIndex = endHit == null ? -1 : group.FindIndex(t => { return t.Polyline.Shape.GenID == endHit.Shape.GenID; });
                        if (endHitIndex == -1) endHit = null;

                        var lastitem = group.LastOrDefault();
                        // The line is taken only when exactly one end touches a contour and that
                        // contour is the group's last path.
                        if (startHit != null && endHit == null && startHitIndex == group.Count - 1 ||
                            startHit == null && endHit != null && endHitIndex == group.Count - 1)
                        {
                            if (group.Count > 1)
                            {
                                // Reversing on an end hit makes the line start on the contour, so
                                // the out-line leads away from it.
                                if (endHit != null)
                                    items.Reverse();
                                lastitem.OutLines = items.ToList();
                                unClosedLines.Remove(line);
                            }
                            //单独一条线段 
                            else
                            {
                                // For a group with a single path, direction is decided by the
                                // limit rectangle's X values instead of which end was hit, and the
                                // points are not reversed.
                                var first = items.First();
                                var last = items.Last();
                                // The cast needs "MachingSortRect" to hold a CRectangle; this
                                // entry is read only for single-path groups.
                                var limitrect = (CRectangle)pelviToCtrl.ProcessParams["MachingSortRect"];
                                // leftbottomx holds LowRight.X and rightbottomx holds LowLeft.X,
                                // as named.
                                var leftbottomx = limitrect.LowRight.X;
                                var rightbottomx = limitrect.LowLeft.X;
                                // A missing "LeftCutDirection" counts as false. X values are
                                // compared with exact double equality, so an endpoint must sit
                                // exactly on the rectangle's X, with no tolerance.
                                if (pelviToCtrl.ProcessParams.ContainsKey("LeftCutDirection") && (bool)pelviToCtrl.ProcessParams["LeftCutDirection"])
                                {
                                    // With LeftCutDirection set, a line touching the LowRight X
                                    // becomes the out-line and one touching the LowLeft X the
                                    // in-line; the else branch swaps the two roles.
                                    if (leftbottomx.Equals(first.X) || leftbottomx.Equals(last.X))
                                    {
                                        lastitem.OutLines = items.ToList();
                                        unClosedLines.Remove(line);
                                    }
                                    else if (rightbottomx.Equals(first.X) || rightbottomx.Equals(last.X))
                                    {
                                        lastitem.InLines = items.ToList();
                                        unClosedLines.Remove(line);
                                    }
                                }
                                else
                                {
                                    if (leftbottomx.Equals(first.X) || leftbottomx.Equals(last.X))
                                    {
                                        lastitem.InLines = items.ToList();
                                        unClosedLines.Remove(line);
                                    }
                                    else if (rightbottomx.Equals(first.X) || rightbottomx.Equals(last.X))
                                    {
                                        lastitem.OutLines = items.ToList();
                                        unClosedLines.Remove(line);
                                    }
                                }
                            }
                            // The number is set only when the line was taken; otherwise the next
                            // candidate is tried.
                            if (unClosedLines.Contains(line))
                                continue;
                            // Out-lines are numbered group.Count * 2 + 1: a three-path group with
                            // serial 2 gives "2_7."; a single-path group gives "_3.", whether the
                            // line became its in-line or its out-line.
                            CPolyline pline1;
                            if ((pline1 = line.Shape as CPolyline) != null)
                            {
                                pline1.LineSortNo = string.Format("{0}_{1}.", serial, group.Count * 2 + 1);
                            }
                            else
                            {
                                CLwPolyLine lwpline1;
                                if ((lwpline1 = line.Shape as CLwPolyLine) != null)
                                {
                                    lwpline1.LineSortNo = string.Format("{0}_{1}.", serial, group.Count * 2 + 1);
                                }
                            }
                            // At most one line is taken per group in this pass, and the loop must
                            // end here because the line was just removed from the list being
                            // enumerated.
                            break;
                        }
                    }
                }
                // serial advances once per group, whether or not any line was attached to it.
                serial++;

            }
        }
    }
}
