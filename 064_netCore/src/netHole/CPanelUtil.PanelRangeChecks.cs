/*
 * Moves a panel and its machining features so that one chosen corner of the outline's bounding box
 * lands on the origin, and provides range tests that check panel geometry against machine
 * settings. UpdateToCurQuadrantFromFirst computes a single translation vector from the outline and
 * adds it to the holes, slots, millings, lamellos, locks, oblique holes and custom diagrams. For
 * CPlane panels it also adds the thickness to Z, and afterwards it clips up/down slots against the
 * moved outline. GetXZeroYRange and GetYZeroXRange both use GetYZeroLineList to find outline runs
 * lying on x = 0 or y = 0, and CheckPanelCanFixLocation uses the x = 0 runs to test overlap with a
 * configured fixed-location range. The IsInPanel overloads test points strictly inside bounds
 * shrunk by a tolerance, and DoublePanelObjsIsRight rejects feature mixes that the chosen
 * double-panel mode cannot machine.
 */
using netCore.Model;
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel.netG;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// Translates the panel so the bounding-box corner picked by curQuadrant becomes (0,0). The
        /// bounds are read once before anything moves, so every feature shifts by the same vector.
        /// A size mismatch is only flagged; the move still runs.
        /// </summary>
        private static void UpdateToCurQuadrantFromFirst(CBasePanel panel, Quadrant curQuadrant)
        {
            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            double height = 0;

            // Bounds come from the points of the converted polyline, not straight from the vertex
            // list, and are taken before any vertex is moved.
            var outlinePoints = GeoMapHelper.LwPolylineToPolyline(panel.Vertexes, false, true);
            maxX = outlinePoints.Max(v => v.X);
            minX = outlinePoints.Min(v => v.X);
            maxY = outlinePoints.Max(v => v.Y);
            minY = outlinePoints.Min(v => v.Y);

            // A bounding size that differs from Length or Width by more than 0.1 marks the panel
            // as faulty. The message carries the X difference when X is off, otherwise the Y
            // difference. Example: a bounding width of 600.3 for Length 600 appends about 0.3.
            if (Math.Abs(maxX - minX - panel.Length) > 0.1 || Math.Abs(maxY - minY - panel.Width) > 0.1)
            {
                panel.PanelError = true;
                panel.PanelErrorMsg = Localizer.LS("Matrix.Panel", "板材：") + panel.PID + "\r\n" +  Localizer.LS("netG.PanelOutlineNotMatchLengthOrWidth", "板材长宽与轮廓不匹配！")
                    + (Math.Abs(maxX - minX - panel.Length) > 0.1 ? Math.Abs(maxX - minX - panel.Length).ToString() : Math.Abs(maxY - minY - panel.Width).ToString());
            }

            // refV is the negated corner, so adding it moves that corner to the origin. Example
            // with bounds X 100..700, Y 50..450: Quadrant1 gives (-700,-50), leaving X in -600..0
            // and Y in 0..400. Quadrant2 leaves both ranges at or below 0, and Quadrant3 gives X
            // 0..600, Y -400..0. Quadrant4 and any other value give X 0..600, Y 0..400.
            Vector2 refV = Vector2.Zero;
            switch (curQuadrant)
            {
                case Quadrant.Quadrant1:
                    refV -= new Vector2(maxX, minY);
                    break;
                case Quadrant.Quadrant2:
                    refV -= new Vector2(maxX, maxY);
                    break;
                case Quadrant.Quadrant3:
                    refV -= new Vector2(minX, maxY);
                    break;
                case Quadrant.Quadrant4:
                default:
                    refV -= new Vector2(minX, minY);
                    break;
            }

            // Only CPlane panels get a Z shift, equal to the absolute thickness. It is added to
            // holes, slots, lamellos and oblique holes, but not to outline vertices, millings,
            // locks or custom diagrams.
            if (panel is CPlane)
            {
                height = Math.Abs(panel.Thickness);
            }
            // 轮廓
            for (int i = 0; i < panel.Vertexes.Count; i++)
            {
                // Outline vertices move in place; the slot clipping below rebuilds its outline
                // from these moved vertices.
                panel.Vertexes[i].Position += refV;
            }
            // 孔
            for (int i = 0; i < panel.Holes.Count; i++)
            {
                panel.Holes[i].CenterPoint += new Vector3(refV.X, refV.Y, height);
            }
            for (int i = 0; i < panel.ObjCollection.Count; i++)
            {
                if (panel.ObjCollection[i].ObjectType == CamObjectType.CustomDiagram)
                {
                    // CustomerPosCoors can hold relative steps (see CoordinateMethod 1 below), so
                    // the points are made absolute first. This lets the shift apply to every point
                    // rather than only to the first one.
                    CCustomDiagramParam param = ((netModel.netHole.BasePanelHoleSlot.BaseCustomDiagram)panel.ObjCollection[i]).ParamObj;
                    List<Vector2> points = netCore.ParamHelper.ParamToCustomDiagram.ConvertToAbsolutePosition(param.CustomerPosCoors, param.CoordinateMethod).Select(it => it.Position).ToList();
                    // Each translated point is written back into CustomerPosCoors by index, so points
                    // must keep the same count and order as CustomerPosCoors.
                    points = points.Select(it => it = it + new Vector2(refV.X, refV.Y)).ToList();
                    for (int p = 0; p < points.Count; p++)
                    {
                        param.CustomerPosCoors[p].X = points[p].X;
                        param.CustomerPosCoors[p].Y = points[p].Y;
                    }
                    // CoordinateMethod 1 stores each point after the first as a step from the
                    // previous one, so the shifted absolute points are turned back into steps.
                    // Example: absolute (10,0),(30,0),(30,20) become (10,0),(20,0),(0,20).
                    if (param.CoordinateMethod == 1)
                    {
                        Vector2 last = Vector2.Zero;
                        for (int p = 0; p < param.CustomerPosCoors.Count; p++)
                        {
                            if (p == 0)
                            {
                                last = param.CustomerPosCoors[p].Position;
                            }
                            else
                            {
                                param.CustomerPosCoors[p].X = param.CustomerPosCoors[p].X - last.X;
                                param.CustomerPosCoors[p].Y = param.CustomerPosCoors[p].Y - last.Y;
                                // last is advanced by the step just written, so it again equals
                                // this point's absolute position for the next iteration.
                                last.X += param.CustomerPosCoors[p].X;
                                last.Y += param.CustomerPosCoors[p].Y;
                            }
                        }
                    }
                    // Rectangle and hole centers are stored as absolute values, so they are
                    // shifted directly in X and Y with no conversion.
                    points = param.CustomerRectangles.Select(it => new Vector2(it.CenterPointX, it.CenterPointY)).ToList();
                    points = points.Select(it => it = it + new Vector2(refV.X, refV.Y)).ToList();
                    for (int p = 0; p < param.CustomerRectangles.Count; p++)
                    {
                        param.CustomerRectangles[p].CenterPointX = points[p].X;
                        param.CustomerRectangles[p].CenterPointY = points[p].Y;
                    }
                    points = param.CustomerHoles.Select(it => new Vector2(it.CenterPointX, it.CenterPointY)).ToList();
                    points = points.Select(it => it = it + new Vector2(refV.X, refV.Y)).ToList();
                    for (int p = 0; p < param.CustomerHoles.Count; p++)
                    {
                        param.CustomerHoles[p].CenterPointX = points[p].X;
                        param.CustomerHoles[p].CenterPointY = points[p].Y;
                    }
                }
            }
            // 槽
            double startZ = 0;
            double endZ = 0;
            // Rebuilt after the vertices moved, so slots are clipped against the panel's new
            // position rather than the old one.
            var movedOutline = GeoMapHelper.LwPolylineToPolyline(panel.Vertexes, false, true);
            List<Vector3> slotSegment = new List<Vector3>();
            Vector2 crossPoint = Vector2.NaN;
            for (int i = 0; i < panel.Slots.Count; i++)
            {
                panel.Slots[i].StartPoint += new Vector3(refV.X, refV.Y, height);
                panel.Slots[i].EndPoint += new Vector3(refV.X, refV.Y, height);
                // Only up/down slots are clipped. Both ends are saved in Z first because the
                // intersection yields only X and Y, and a clipped end keeps its own Z.
                if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Down ||
                    panel.Slots[i].OperatePlane == OperatePlaneFlags.Up)
                {
                    startZ = panel.Slots[i].StartPoint.Z;
                    endZ = panel.Slots[i].EndPoint.Z;
                    slotSegment.Clear();
                    slotSegment.Add(panel.Slots[i].StartPoint);
                    slotSegment.Add(panel.Slots[i].EndPoint);
                    Vector3 midP = Vector3.MidPoint(panel.Slots[i].StartPoint, panel.Slots[i].EndPoint);
                    bool isEndInPanel = GeoMathUtil.PointInPolygon(panel.Slots[i].EndPoint, movedOutline);
                    if (!isEndInPanel)
                    {
                        // A point not found inside the polygon still counts as in the panel when
                        // its X or Y is within 0.1 of 0, Length or Width. Points lying on those
                        // lines are therefore not clipped.
                        isEndInPanel = GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.X, 0, 0.1) ||
                            GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.Y, 0, 0.1) ||
                                GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.X, panel.Length, 0.1) ||
                                GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.Y, panel.Width, 0.1);
                    }
                    if (!isEndInPanel)
                    {
                        // The end is clipped along the half of the slot from its midpoint to its
                        // end. If LineIntersect finds no crossing, the end stays where it was.
                        slotSegment[0] = midP;
                        if (GeoMathUtil.LineIntersect(slotSegment, movedOutline, ref crossPoint))
                        {
                            panel.Slots[i].EndPoint = new Vector3(crossPoint.X, crossPoint.Y, endZ);
                        }
                    }
                    bool isStartInPanel = GeoMathUtil.PointInPolygon(panel.Slots[i].StartPoint, movedOutline);
                    if (!isStartInPanel)
                    {
                        isStartInPanel = GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.X, 0, 0.1) ||
                            GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.Y, 0, 0.1) ||
                                GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.X, panel.Length, 0.1) ||
                                GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.Y, panel.Width, 0.1);
                    }
                    if (!isStartInPanel)//槽起点不在板内
                    {
                        // Index 1 still holds the end point, so both entries are reset to form the
                        // half of the slot from its start to its midpoint.
                        slotSegment[0] = panel.Slots[i].StartPoint;
                        slotSegment[1] = midP;
                        if (!isStartInPanel && GeoMathUtil.LineIntersect(slotSegment, movedOutline, ref crossPoint))
                        {
                            panel.Slots[i].StartPoint = new Vector3(crossPoint.X, crossPoint.Y, startZ);
                        }
                    }
                }
                if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Down ||
                    panel.Slots[i].OperatePlane == OperatePlaneFlags.Up)
                {
                    // Slots with a corner radius above 0.1 get their vertices regenerated here,
                    // after clipping, so the rounded shape follows the new ends.
                    if (panel.Slots[i].CornerRadius > 0.1)
                    {
                        panel.Slots[i].Vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(panel.Slots[i], false);
                    }
                }
                // Runs for every slot, whatever its plane, once its points have been moved and
                // clipped.
                CSlotUtil.UpdateSlotPoints(panel.Slots[i]);
            }
            // 其他铣
            for (int i = 0; i < panel.Millings.Count; i++)
            {
                // Side millings move only when FromParamType is 5, and then only their
                // SideRCornerParam position in X and Y; other side millings keep their
                // coordinates. Non-side millings move each vertex in 2D.
                if (panel.Millings[i].IsSide)
                {
                    if (panel.Millings[i].FromParamType == 5)
                    {
                        panel.Millings[i].SideRCornerParam.Position += new Vector3(refV.X, refV.Y, 0);
                    }
                }
                else
                {
                    for (int j = 0; j < panel.Millings[i].Vertexes.Count; j++)
                    {
                        panel.Millings[i].Vertexes[j].Position += refV;
                    }
                }
            }
            // 拉米诺
            for (int i = 0; i < panel.Lamellos.Count; i++)
            {
                panel.Lamellos[i].CenterPoint += new Vector3(refV.X, refV.Y, height);
            }
            //卡扣
            for (int i = 0; i < panel.Locks.Count; i++)
            {
                // Locks move only when both offsets are non-zero. A lock with either offset at 0
                // keeps its values. Locks without ParamObj are skipped.
                if (panel.Locks[i].ParamObj != null && panel.Locks[i].ParamObj.XOffset != 0 && panel.Locks[i].ParamObj.YOffset != 0)
                {
                    panel.Locks[i].ParamObj.XOffset += refV.X;
                    panel.Locks[i].ParamObj.YOffset += refV.Y;
                }
            }
            //斜孔
            for (int i = 0; i < panel.ObliqueHoles.Count; i++)
            {
                // Both ends of the oblique hole's axis shift by the same vector, so its direction
                // and length are unchanged.
                panel.ObliqueHoles[i].CenterPoint += new Vector3(refV.X, refV.Y, height);
                panel.ObliqueHoles[i].BottomCenterPoint += new Vector3(refV.X, refV.Y, height);
            }
        }

        /// <summary>
        /// Returns one (min, max) Y pair for each run of outline vertices lying on x = 0 within
        /// 0.1. Only the first and last vertex of a run set the pair. Example: the rectangle
        /// (0,0),(100,0),(100,50),(0,50) gives one pair, (0,50).
        /// </summary>
        public static List<Tuple<double, double>> GetXZeroYRange(List<LwPolylineVertex> vertexes)
        {
            var range = new List<Tuple<double, double>>();

            List<List<LwPolylineVertex>> lines = GetYZeroLineList(vertexes);
            for (int i = 0; i < lines.Count; i++)
            {
                List<LwPolylineVertex> line = lines[i];
                double a = line[0].Position.Y;
                double b = line[line.Count - 1].Position.Y;

                range.Add(new Tuple<double, double>(Math.Min(a, b), Math.Max(a, b)));
            }

            return range;
        }

        /// <summary>
        /// Works like GetXZeroYRange, but for runs on y = 0, and returns X pairs. The same
        /// rectangle gives (0,100), from the run [v0, v1].
        /// </summary>
        public static List<Tuple<double, double>> GetYZeroXRange(List<LwPolylineVertex> vertexes)
        {
            var range = new List<Tuple<double, double>>();

            List<List<LwPolylineVertex>> lines = GetYZeroLineList(vertexes, false);
            for (int i = 0; i < lines.Count; i++)
            {
                List<LwPolylineVertex> line = lines[i];
                double a = line[0].Position.X;
                double b = line[line.Count - 1].Position.X;

                range.Add(new Tuple<double, double>(Math.Min(a, b), Math.Max(a, b)));
            }

            return range;
        }

        /// <summary>
        /// Splits the vertex list into runs of consecutive vertices on the axis line, using X when
        /// isYAxis is true and Y otherwise. A closing run that wraps from the last vertex back to
        /// the first is joined into one run.
        /// </summary>
        private static List<List<LwPolylineVertex>> GetYZeroLineList(List<LwPolylineVertex> vertexes, bool isYAxis = true)
        {
            LwPolylineVertex v;
            var lines = new List<List<LwPolylineVertex>>();
            var line = new List<LwPolylineVertex>();

            for (int i = 0; i < vertexes.Count; i++)
            {
                v = vertexes[i];

                if (isYAxis == true)
                {
                    if (Math.Abs(v.Position.X) > 0.1)
                    {
                        if (line.Count > 0)
                        {
                            lines.Add(line);
                            line = new List<LwPolylineVertex>();
                        }
                    }
                    else
                    {
                        line.Add(v);
                    }
                }
                else
                {
                    if (Math.Abs(v.Position.Y) > 0.1)
                    {
                        if (line.Count > 0)
                        {
                            lines.Add(line);
                            line = new List<LwPolylineVertex>();
                        }
                    }
                    else
                    {
                        line.Add(v);
                    }
                }
            }
            if (line.Count > 0)
            {
                // When the final run reaches the last vertex and the first stored run began at
                // vertex 0, the two form one run across the closing edge. The tail is placed in
                // front so the run stays in order. Example: with the rectangle above, runs [v0]
                // and tail [v3] merge into [v3, v0].
                if (lines.Count > 0 && lines[0][0] == vertexes[0])
                {
                    line.AddRange(lines[0]);
                    lines[0] = line;
                }
                else
                {
                    lines.Add(line);
                }
            }
            // Single-vertex runs touch the axis at only one point and give no segment, so they are
            // dropped. An empty input gives an empty list.
            lines.RemoveAll((l) => l.Count < 2);

            return lines;
        }

        /// <summary>
        /// Strict test against the bounds of the vertex positions, shrunk by machiningTolerance on
        /// every side. Example: X bounds 0..600 with tolerance 2 accept x only in (2, 598), and a
        /// point exactly on 2 is outside. A negative tolerance widens the box.
        /// </summary>
        public static bool IsInPanel(CBasePanel panel, double x, double y, double machiningTolerance)
        {
            double maxX = panel.Vertexes.Max(v => v.Position.X);
            double minX = panel.Vertexes.Min(v => v.Position.X);

            double maxY = panel.Vertexes.Max(v => v.Position.Y);
            double minY = panel.Vertexes.Min(v => v.Position.Y);

            return x < maxX - machiningTolerance && x > minX + machiningTolerance && y < maxY - machiningTolerance && y > minY + machiningTolerance;
        }

        /// <summary>Callers of one version give no tolerance: strictly inside the bounds.</summary>
        public static bool IsInPanel(double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double x, double y)
        {
            return IsInPanel(panelMaxX, panelMinX, panelMaxY, panelMinY, x, y, 0);
        }

        /// <summary>
        /// The bounds are given as max then min for each axis, unlike the point, which is given as
        /// x then y.
        /// </summary>
        public static bool IsInPanel(double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double x, double y, double machiningTolerance)
        {
            return x < panelMaxX - machiningTolerance && x > panelMinX + machiningTolerance && y < panelMaxY - machiningTolerance && y > panelMinY + machiningTolerance;
        }

        /// <summary>
        /// Adds a Z test from 0 up to Thickness. Example: Thickness 18 with tolerance 0.5 needs z
        /// in (0.5, 17.5).
        /// </summary>
        private static bool IsInPanel(CBasePanel panel, double x, double y, double z, double machiningTolerance)
        {
            double maxX = panel.Vertexes.Max(v => v.Position.X);
            double minX = panel.Vertexes.Min(v => v.Position.X);

            double maxY = panel.Vertexes.Max(v => v.Position.Y);
            double minY = panel.Vertexes.Min(v => v.Position.Y);

            double maxZ = panel.Thickness;
            double minZ = 0;

            return x < maxX - machiningTolerance && x > minX + machiningTolerance && y < maxY - machiningTolerance && y > minY + machiningTolerance && z < maxZ - machiningTolerance && z > minZ + machiningTolerance;
        }


        /// <summary>
        /// Returns false only when fixed location is on and no x = 0 run of the outline overlaps
        /// FixedLocationRange, so a panel with no such run fails. Item1 and Item2 are used as the
        /// low and high ends.
        /// </summary>
        public static bool CheckPanelCanFixLocation(GlobalProcessParamUtil paramStation, CBasePanel panel)
        {
            if (paramStation.UsingFixLocation == 1)
            {
                var range = paramStation.FixedLocationRange;

                List<Tuple<double, double>> xZeroRange = GetXZeroYRange(panel.Vertexes);

                bool contain = false;
                foreach (var r in xZeroRange)
                {
                    // Two ranges miss each other when one lies wholly above or below the other,
                    // with 0.1 of slack. Example: run (0,50) against range (60,80) gives 50.1 <
                    // 60, so that run is skipped. Against range (50.05,80) it overlaps.
                    if(r.Item1 - 0.1 > range.Item2 || r.Item2 + 0.1 < range.Item1)
                    {
                        continue;
                    }
                    else
                    {
                        contain = true;
                        break;
                    }
                }
                if (contain == false)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 上下操作校验
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="doublepanelmodetype">0-否；1-上下；2-左右；</param>
        /// <returns></returns>
        public static bool DoublePanelObjsIsRight(CBasePanel panel, int doublepanelmodetype, double tolerance, out string msg)
        {
            // msg stays empty on success and is set only on the two failure paths.
            msg = "";
            if (doublepanelmodetype == 0) { return true; }
            // Panels already marked as translated double-panel data skip both checks and pass.
            if (!panel.IsTranslatedDoublePanelData)
            {
                // First rule, applied to any non-zero mode: a panel fails when it has features on
                // both the Down and Up planes. Holes, slots, millings, other objects, locks and
                // lamellos are counted, but oblique holes are not.
                if (panel.Holes.Count(h => h.OperatePlane == OperatePlaneFlags.Down) > 0
                    || panel.Slots.Count(s => s.OperatePlane == OperatePlaneFlags.Down) > 0
                    || panel.Millings.Count(s => s.OperatePlane == OperatePlaneFlags.Down) > 0
                    || panel.ObjCollection.Count(s => s.OperatePlane == OperatePlaneFlags.Down) > 0
                    || panel.Locks.Count(s => s.OperatePlane == OperatePlaneFlags.Down) > 0
                    || panel.Lamellos.Count(s => s.OperatePlane == OperatePlaneFlags.Down) > 0)
                {
                    if (panel.Holes.Count(h => h.OperatePlane == OperatePlaneFlags.Up) > 0
                        || panel.Slots.Count(s => s.OperatePlane == OperatePlaneFlags.Up) > 0
                        || panel.Millings.Count(s => s.OperatePlane == OperatePlaneFlags.Up) > 0
                        || panel.ObjCollection.Count(s => s.OperatePlane == OperatePlaneFlags.Up) > 0
                        || panel.Locks.Count(s => s.OperatePlane == OperatePlaneFlags.Up) > 0
                        || panel.Lamellos.Count(s => s.OperatePlane == OperatePlaneFlags.Up) > 0)
                    {
                        msg = Localizer.LS("MultiTaskManage.DoublePanelModeUpDownError", "双板模式不能同时加工正反面");
                        return false;
                    }
                }
                // Second rule, applied to any mode other than 0 and 1: no Up or Down feature may
                // reach Thickness minus tolerance. Example: Thickness 18 with tolerance 0.5 fails
                // any depth of 17.5 or more. Locks are measured by ParamObj.DeepDepth instead of
                // Depth.
                if (doublepanelmodetype != 1)
                {
                    if (panel.Holes.Count(h => (h.OperatePlane == OperatePlaneFlags.Down || h.OperatePlane == OperatePlaneFlags.Up) && h.Depth >= panel.Thickness - tolerance) > 0
                        || panel.Slots.Count(h => (h.OperatePlane == OperatePlaneFlags.Down || h.OperatePlane == OperatePlaneFlags.Up) && h.Depth >= panel.Thickness - tolerance) > 0
                        || panel.Millings.Count(h => (h.OperatePlane == OperatePlaneFlags.Down || h.OperatePlane == OperatePlaneFlags.Up) && h.Depth >= panel.Thickness - tolerance) > 0
                        || panel.ObjCollection.Count(h => (h.OperatePlane == OperatePlaneFlags.Down || h.OperatePlane == OperatePlaneFlags.Up) && (h.Depth >= panel.Thickness - tolerance)) > 0
                        || panel.Locks.Count(h => (h.OperatePlane == OperatePlaneFlags.Down || h.OperatePlane == OperatePlaneFlags.Up) && h.ParamObj.DeepDepth >= panel.Thickness - tolerance) > 0
                        || panel.Lamellos.Count(h => (h.OperatePlane == OperatePlaneFlags.Down || h.OperatePlane == OperatePlaneFlags.Up) && h.Depth >= panel.Thickness - tolerance) > 0)
                    {
                        msg = Localizer.LS("MultiTaskManage.DoublePanelModeDepthExceedError", "双板模式通孔通槽类只支持 1 镜像加工");
                        return false;
                    }
                }
            }
            return true;
        }

    }
}
