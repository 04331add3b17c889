/*
 * Builds the machine route for milling out a slot pocket and returns it in world coordinates. The
 * slot outline is made counter-clockwise and offset by the tool radius to get a contour. If the
 * slot is wide enough, parallel cut lines are clipped to that contour. The cut segments are
 * chained in zigzag order, the contour is appended, and GetMachinePosForDepth turns this XY route
 * into depth points. A lead-in and a lead-out point are added, then each point is remapped for a
 * side operate plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netG;
using netHole;
using netModel.Enum;
using netToolLib;
using netCore.netMap;
using NceCrcHelper;
using static NceCrcHelper.NceCrcApi;

using netCore.Util;
using path = System.ValueTuple<System.Collections.Generic.List<netDxf.Vector3>, netDxf.Vector3>;
using paths = System.Collections.Generic.List<System.ValueTuple<System.Collections.Generic.List<netDxf.Vector3>, netDxf.Vector3>>;
using netCore.Model;
using netModel;
using netModel.Attachment;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        /// <summary>
        /// 槽铣孔
        /// </summary>
        /// <param name="slotBase">对象</param>
        /// <param name="panelMaxX">加工区域最大X坐标（世界坐标）</param>
        /// <param name="panelMinX">加工区域最小X坐标（世界坐标）</param>
        /// <param name="panelMaxY">加工区域最大Y坐标（世界坐标）</param>
        /// <param name="panelMinY">加工区域最小Y坐标（世界坐标）</param>
        /// <returns>机床路径集合（世界坐标）</returns>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsInner(CBaseSlot slotBase,
       double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, Model.GlobalProcessParamUtil paramStation, double panelheight,
            CTool slotTool,
            BaseCamObject SourceObject = null, bool advanceEnable = false,//是否开启开启提前下刀
            AdvanceSettingEntity advanceSetting = null)  //提前下刀配置
        {
            // Tool radius: used both as the compensation offset and as the length of the lead-in
            // and lead-out extensions.
            var halfDiameter = slotTool.Diameter * 0.5;
            var mid = crc_t.crc_left;


            // Outline vertexes come from the slot parameters. The same list is used later for the
            // slot centre, so the centre is taken from the un-offset outline.
            var vertexes = GeoMapHelper.LwPolylineToPolyline(ParamHelper.ParamToSlot.GetSlotVertexesFromParam(slotBase, OperatePlaneFlags.Unknown), true, true);

            // Forces counter-clockwise order, so crc_left compensation always puts the contour on
            // the same side of the outline. For a counter-clockwise outline, the left is the
            // interior.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes))
            {
                vertexes.Reverse();
            }
            var intersectVertexes = new List<Vector3>();
            var cutPath = new List<Vector3>();


            List<Vector3> offsetAfterPath = null;
            // On success, intersectVertexes holds the outline compensated by halfDiameter. That
            // list is both the final perimeter pass and the boundary the cut lines are clipped
            // against.
            if (!GeoMathUtil.PoylinePtVsDoCrcJudgeException(
                      vertexes, ref intersectVertexes,
                      mid, halfDiameter, insert_t.insert_mid))
            //如果不偏置
            {
                //判断是否合法
                if (!GeoMathUtil.PoylinePtVsDoCrcJudgeException(
                    vertexes, ref intersectVertexes,
                    mid, halfDiameter, insert_t.insert_mid))
                {
                    // No valid compensated contour means nothing can be milled, so an empty route
                    // is returned instead of throwing.
                    return new List<MachiningSpeedPoint>();
                }

                offsetAfterPath = intersectVertexes;
            }
            else
            {
                offsetAfterPath = intersectVertexes;
            }

            var slotVertexes = offsetAfterPath;
            // Bounding box of the compensated contour. It sets the range the cut lines step
            // through.
            var slotMaxY = slotVertexes.Max(o => o.Y);
            var slotMaxX = slotVertexes.Max(o => o.X);
            var slotMinY = slotVertexes.Min(o => o.Y);
            var slotMinX = slotVertexes.Min(o => o.X);

            //过长方向：默认Y方向最长
            var isLonggerYDirection = true;

            //以最长的方向为过长方向
            if (slotMaxY - slotMinY > slotMaxX - slotMinX)
            {
                // Despite the name, the flag is true when the X span is at least the Y span. In
                // that case cut lines run along X and step down through Y; otherwise they run
                // along Y and step through X.
                isLonggerYDirection = false;
            }

            Vector3 slotCenterVertex = Vector3.NaN;
            // Midpoint of the outline's bounding box. For example, X from 10 to 50 gives a centre
            // X of 30.
            slotCenterVertex.X = (vertexes.Min(o => o.X) + vertexes.Max(o => o.X)) * 0.5;
            slotCenterVertex.Y = (vertexes.Min(o => o.Y) + vertexes.Max(o => o.Y)) * 0.5;
            // Step between neighbouring cut lines, derived from the tool diameter and the
            // station's slot tool spacing.
            var xyGapDistance = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
            // When the stepped span is shorter than one step, no interior cut lines are made and
            // only the contour is milled.
            bool onlyCellOptional = true;
            if (isLonggerYDirection)
            {
                if (slotMaxY - slotMinY < xyGapDistance)
                    onlyCellOptional = false;
            }
            else if (slotMaxX - slotMinX < xyGapDistance)
                onlyCellOptional = false;



            var allSinglePath = new List<List<Vector3>>();
            //只有两个边
            if (onlyCellOptional)
            {
                // Bounds for the cut lines. The lines only need to cross the whole contour, so
                // they reach 100 beyond these values on each side.
                var maxX = panelMaxX;
                var minX = panelMinX;
                var minY = panelMinY;
                // On left and right planes the lower bound becomes 0. Front and back planes use
                // the panel's Y range in place of its X range.
                switch (slotBase.OperatePlane)
                {
                    case OperatePlaneFlags.LeftPlane:
                    case OperatePlaneFlags.RightPlane:
                        minY = 0;
                        break;
                    case OperatePlaneFlags.FontPlane:
                    case OperatePlaneFlags.BackPlane:
                        maxX = panelMaxY;
                        minX = panelMinY;
                        minY = 0;
                        break;
                }
                var cutPaths = new List<Vector3>();

                if (isLonggerYDirection)
                {
                    // The first line is one step below the top. For example, slotMaxY = 100,
                    // slotMinY = 0 and a step of 20 give lines at 80, 60, 40 and 20. Zero is
                    // skipped because the comparison is strict.
                    var startz = slotMaxY - xyGapDistance;
                    // Caps the count at 100 lines, so a tiny step cannot make the loop unbounded.
                    var cellTimes = 100;

                    //从上往下
                    while (cellTimes > 0 && startz > slotMinY)
                    {
                        cutPaths.Clear();
                        //从左往右
                        cutPaths.Add(new Vector3(minX - 100, startz, 0));
                        cutPaths.Add(new Vector3(maxX + 100, startz, 0));
                        //求相交点交点继续循环添加


                        //取得槽的截面所有交点，取出跟最外框的交点
                        var allCutIntersects = GeoMathUtil.LineIntersect(slotVertexes, cutPaths);

                        // Only the first and last intersections are kept, so each line becomes one
                        // straight segment. Lines that touch the contour at fewer than two points
                        // are dropped.
                        if (allCutIntersects.Count > 1)
                        {
                            allSinglePath.Add(new List<Vector3>{
                            new Vector3(
                            allCutIntersects[0].Item2.X,
                            allCutIntersects[0].Item2.Y,0),
                            new Vector3(
                            allCutIntersects[allCutIntersects.Count-1].Item2.X,
                            allCutIntersects[allCutIntersects.Count-1].Item2.Y,0)});
                        }
                        startz -= xyGapDistance;
                        cellTimes--;
                    }
                }
                else
                {
                    // Same stepping as the branch above, but with vertical lines moving from
                    // slotMaxX toward slotMinX.
                    var startx = slotMaxX - xyGapDistance;
                    var cellTimes = 100;
                    while (cellTimes > 0 && startx > slotMinX)
                    {
                        cutPaths.Clear();
                        cutPaths.Add(new Vector3(startx, minY - 100, 0));
                        // The upper end uses the larger of maxX and panelMaxY, plus 100.
                        cutPaths.Add(new Vector3(startx, Math.Max(maxX, panelMaxY) + 100, 0));
                        //求相交点交点继续循环添加

                        //取得槽的截面所有交点，取出跟最外框的交点
                        var allCutIntersects = GeoMathUtil.LineIntersect(slotVertexes, cutPaths);
                        if (allCutIntersects.Count > 1)
                        {
                            allSinglePath.Add(new List<Vector3>{
                            new Vector3(
                            allCutIntersects[0].Item2.X,
                            allCutIntersects[0].Item2.Y,0),
                            new Vector3(
                            allCutIntersects[allCutIntersects.Count-1].Item2.X,
                            allCutIntersects[allCutIntersects.Count-1].Item2.Y,0)});
                        }

                        startx -= xyGapDistance;
                        cellTimes--;
                    }

                }
            }

            bool first = true;
            Vector3 lastLast = Vector3.NaN;
            //是否在槽内,过长方向中去掉两端加工的槽
            var ptsInSlot = new List<Vector3>();
            if (allSinglePath.Count > 0)
            {
                // Chains the segments into one route. A segment is reversed when its start is
                // farther than its end from the previous segment's end, so the tool alternates
                // direction instead of returning across the slot.
                for (int n = 0; n < allSinglePath.Count; n++)
                {
                    if (n > 0)
                    {
                        lastLast = allSinglePath[n - 1][allSinglePath[n - 1].Count - 1];
                    }
                    Vector3 nearPoint = allSinglePath[n][0];
                    Vector3 farPoint = allSinglePath[n][allSinglePath[n].Count - 1];

                    // lastLast stays NaN for the first segment, so that segment keeps its order.
                    if (!Vector3.IsNaN(lastLast) && Vector3.Distance(lastLast, nearPoint) > Vector3.Distance(lastLast, farPoint))
                    {
                        allSinglePath[n].Reverse();
                    }

                    // The segments are flattened into one point list, in the order that was just
                    // chosen.
                    allSinglePath[n].ForEach(p => ptsInSlot.Add(p));

                }
            }

            //整个外框中去掉超限的槽




            if (intersectVertexes.Count > 1)
            {
                // After the loop, lastLast holds the end of the next-to-last segment, or NaN with
                // fewer than two segments. The contour is reversed only when that point is nearer
                // its last vertex than its first.
                Vector3 nearPoint = intersectVertexes[0];
                Vector3 farPoint = intersectVertexes[intersectVertexes.Count - 1];

                if (!Vector3.IsNaN(lastLast) && Vector3.Distance(lastLast, nearPoint) > Vector3.Distance(lastLast, farPoint))
                {
                    intersectVertexes.Reverse();
                }

                intersectVertexes.ForEach(p => ptsInSlot.Add(p));
            }
            //一圈的轨迹;
            var pts = GetMachinePosForDepth(ptsInSlot, paramStation, slotBase, slotTool, panelheight, true, advanceEnable, advanceSetting);
          

          

            #region 补充起始点
            // first is always true here, so the extension runs whenever depth points exist. pts
            // must be non-empty before indexing pts[0].
            if (first && pts.Count > 0)
            {
                var pt1 = pts[0].Point;
                var firstSpeedType = pts[0].SpeedType;
                var ptLast = pts[pts.Count - 1].Point;

                // The lead-out point is computed from the last point, the slot centre and the
                // distance halfDiameter. It keeps the last point's Z and is a Line move with the
                // flag false.
                var endExtend = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(ptLast.X, ptLast.Y), new Vector2(slotCenterVertex.X, slotCenterVertex.Y), halfDiameter);
                pts.Add(new MachiningSpeedPoint(new Vector3(endExtend.X, endExtend.Y, ptLast.Z), SpeedType.Line, false));

                var startExtend = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(pt1.X, pt1.Y), new Vector2(slotCenterVertex.X, slotCenterVertex.Y), halfDiameter);
                // The lead-in point is inserted in front and keeps the first point's speed type
                // and Z, so the route begins with the same kind of move.
                pts.Insert(0, new MachiningSpeedPoint(new Vector3(startExtend.X, startExtend.Y, pt1.Z), firstSpeedType, false));
            }
            #endregion


            // Z compensation for this slot, taken from the station's panel height compensation. It
            // is added only on the four side planes.
            var ydCompensation = slotBase.GetZComp(paramStation.PanelHeightComp);

            // Extra offset used only for a side slot whose source is the combined door hinge type.
            // Otherwise it stays 0.
            var xyz = 0.0;
            if (SourceObject != null && SourceObject.ParamSourceObj is CDoorHingeParam)
            {

                var param = SourceObject.ParamSourceObj as CDoorHingeParam;
                if (param.HingeType == HingeTypeEnum.倍速和合页合一 && slotBase.IsSide)
                {
                    xyz = param.OffsetDistance;
                }
            }

            var fragmentPts = new List<MachiningSpeedPoint>();
            foreach (var pt in pts)
            {
                //左视图正加工
                if (slotBase.OperatePlane == OperatePlaneFlags.LeftPlane)
                {
                    // For plane-local points, local Z becomes a distance from the panel's minimum
                    // Y and local Y becomes height. For example, panelMinY = 0, point (50, 10, 5),
                    // compensation 0.5 and xyz 0 give (50, 5, 10.5).
                    fragmentPts.Add(new MachiningSpeedPoint(
                        new Vector3(pt.Point.X,
                        panelMinY + pt.Point.Z + xyz, pt.Point.Y + ydCompensation), pt.SpeedType, pt.CanXYZGanged));
                }
                //右视图正加工
                else if (slotBase.OperatePlane == OperatePlaneFlags.RightPlane)
                {
                    // Mirrors the left plane: depth is measured inward from panelMaxY.
                    fragmentPts.Add(new MachiningSpeedPoint(
                        new Vector3(pt.Point.X,
                        panelMaxY - pt.Point.Z - xyz, pt.Point.Y + ydCompensation), pt.SpeedType, pt.CanXYZGanged));
                }
                //前视图正加工
                else if (slotBase.OperatePlane == OperatePlaneFlags.FontPlane)
                {
                    // Front plane: depth is measured from panelMinX and local X becomes world Y.
                    fragmentPts.Add(new MachiningSpeedPoint(
                        new Vector3(panelMinX + pt.Point.Z + xyz, pt.Point.X,
                        pt.Point.Y + ydCompensation), pt.SpeedType, pt.CanXYZGanged));
                }
                //后视图正加工
                else if (slotBase.OperatePlane == OperatePlaneFlags.BackPlane)
                {
                    // Back plane: depth is measured inward from panelMaxX, mirroring the front
                    // plane.
                    fragmentPts.Add(new MachiningSpeedPoint(
                        new Vector3(panelMaxX - pt.Point.Z - xyz, pt.Point.X,
                        pt.Point.Y + ydCompensation), pt.SpeedType, pt.CanXYZGanged));
                }
                //顶视图 正加工
                else
                {
                    // Any other plane, including top, is passed through unchanged, with no Z
                    // compensation or hinge offset.
                    fragmentPts.Add(pt);
                }
            }



            return fragmentPts;
        }
    }
}
