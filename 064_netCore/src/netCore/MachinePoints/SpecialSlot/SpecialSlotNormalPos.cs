/*
 * Builds CNC tool paths and preview outlines for a rectangular slot cut in from one edge of a
 * panel face. GetMachingPoints picks a strategy by machine style. Each strategy first calls
 * GetVertexesFromParam, which copies the slot parameters and a panel outline, then rotates them so
 * the slot is seen from a fixed face: positive Y for top and bottom faces, negative Y for side
 * faces. GetVertexesFromBackSide then traces the slot outline in that view. The strategies lay out
 * 2D passes at Z=0, repeat them for each depth step, and map the points back to the real face.
 * They read ParamSource, panelSimple, Tool, paramStation, AdvanceEnable and AdvanceSetting from
 * the base class.
 */
using NceCrcHelper;
using netCore.Model;
using netCore.netMap;
using netCore.RotatePanel;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints.SpecialSlot
{
    /// <summary>
    /// 铣导槽。
    /// </summary>
    public class SpecialSlotNormalPos : BaseSpecialSlotPos
    {
        /// <summary>
        /// 获取加工坐标点集合.
        /// </summary>
        /// <returns></returns>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // FZ15 gets one contour pass per depth. FZ14 gets either ring milling or the
            // plunge-and-offset strategy, depending on slot width and milling mode.
            if (this.machineStyle == MachineStyleEnum.FZ15)
            {
                return GetForwardOrBackwardMachiningPointsClearEdge();
            }
            else if (this.machineStyle == MachineStyleEnum.FZ14)
            {
                return GetForwardOrBackwardMachiningPointsInBack();
            }

            // Any other machine style returns null rather than an empty list, so callers must
            // check for null before iterating.
            return null;
        }

        /// <summary>
        /// 获取点集合相关对象（矩形）.
        /// </summary>
        public override Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> GetVertexesFromParam(SpacialSlotViewVertexType VertexType = SpacialSlotViewVertexType.WithClearEdge, OperatePlaneFlags targetFace= OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
        {
            // This list stays empty when VertexType is None. The tuple then carries an empty list,
            // and the rotation steps that require Count > 0 are skipped.
            List<LwPolylineVertex> lwPolylineVertices = new List<LwPolylineVertex>();
            // A separate panel copy is built so rotating it never changes the bounds stored in
            // panelSimple.
            var tempPanel = new PanelSimpleForRotate(this.panelSimple.Length, this.panelSimple.Width, this.panelSimple.Thickness, this.panelSimple.MaxX,
                this.panelSimple.MinX, this.panelSimple.MaxY, this.panelSimple.MinY);
            // Deep copy, because the face, direction and arrow face are rewritten below. The copy
            // comes back as Item3, and callers use it as camParam, while ParamSource keeps the
            // user's original orientation.
            SpecialSlotParam clonedParam = (SpecialSlotParam)ObjectHelper.DeepCopy(this.ParamSource);
            // Top and bottom faces are normalized so the slot Direction points along positive Y.
            // Side faces, in the else branch, are normalized so the face itself becomes negative
            // Y.
            if (clonedParam.CurFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS || clonedParam.CurFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                if (clonedParam.Direction != OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
                {
                    // The angle turns the current Direction onto positive Y. Only the panel is
                    // rotated here (null vertex list, Item1 taken), because the outline is built
                    // afterwards in the already-rotated frame.
                    var AngleRotateCorC = RotateCommon.GetRangleFromDirection(clonedParam.Direction, OperatePlaneFlags.ENM_POSITIVE_Y_AXIS);
                    tempPanel = RotateCommon.GetRotateAngleForLwPolyline(AngleRotateCorC, tempPanel, null).Item1;
                    OperatePlaneFlags AngleRotateA = OperatePlaneFlags.ENM_POSITIVE_Z_AXIS;
                    // All three orientation fields are recomputed from the same rotation and
                    // written back together, with the A rotation fixed at positive Z, so face,
                    // direction and arrow face stay consistent with the rotated panel.
                    var RotateResult = CHoleMath.UpdateFaceArrowDirectionRotateResult(AngleRotateCorC, AngleRotateA, clonedParam.CurFace, clonedParam.Direction, clonedParam.ArrowFace);
                    clonedParam.CurFace = RotateResult.Item1;
                    clonedParam.Direction = RotateResult.Item2;
                    clonedParam.ArrowFace = RotateResult.Item3;
                }
                if (VertexType != SpacialSlotViewVertexType.None)
                {
                    lwPolylineVertices = GetVertexesFromBackSide(tempPanel, clonedParam, VertexType);
                }
                // Callers asking for the positive-Y view get the normalized frame directly. Every
                // strategy in this class asks for exactly this view for top and bottom faces.
                if (targetFace == OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
                {
                    return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>(tempPanel, lwPolylineVertices, clonedParam);
                }
                // For any other target view, the outline is rotated from positive Y onto that
                // face. The returned panel stays the one in the positive-Y frame, since only Item2
                // of the rotation result is kept.
                if (targetFace != OperatePlaneFlags.ENM_POSITIVE_Y_AXIS && clonedParam.Direction == OperatePlaneFlags.ENM_POSITIVE_Y_AXIS && lwPolylineVertices.Count > 0)
                {
                    var AngleRotateCorC = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.ENM_POSITIVE_Y_AXIS, targetFace);
                   lwPolylineVertices = RotateCommon.GetRotateAngleForLwPolyline(AngleRotateCorC, tempPanel, lwPolylineVertices).Item2;
                }
            }
            else
            {
                // Side faces are turned so the machined face becomes negative Y. The outline is
                // then built with the side-face coordinates (length by thickness) in
                // GetVertexesFromBackSide.
                if (clonedParam.CurFace != OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS)
                {
                    var AngleRotateCorC = RotateCommon.GetRangleFromDirection(clonedParam.CurFace, OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS);
                    tempPanel = RotateCommon.GetRotateAngleForLwPolyline(AngleRotateCorC, tempPanel, null).Item1;
                    OperatePlaneFlags AngleRotateA = OperatePlaneFlags.ENM_POSITIVE_Z_AXIS;
                    var RotateResult = CHoleMath.UpdateFaceArrowDirectionRotateResult(AngleRotateCorC, AngleRotateA, clonedParam.CurFace, clonedParam.Direction, clonedParam.ArrowFace);
                    clonedParam.CurFace = RotateResult.Item1;
                    clonedParam.Direction = RotateResult.Item2;
                    clonedParam.ArrowFace = RotateResult.Item3;
                }
                if (VertexType != SpacialSlotViewVertexType.None)
                {
                    lwPolylineVertices = GetVertexesFromBackSide(tempPanel, clonedParam, VertexType, OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS);
                }
                if (targetFace == OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS)
                {
                    return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>(tempPanel, lwPolylineVertices, clonedParam);
                }
                // This is the same extra rotation as the top and bottom branch, but keyed on the
                // face being negative Y. If the list is empty, or the face did not end up as
                // negative Y, the unrotated outline falls through to the return below.
                if (targetFace != OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS&& (clonedParam.CurFace== OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS) && lwPolylineVertices.Count > 0)
                {
                    var AngleRotateCorC = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS, targetFace);
                    lwPolylineVertices = RotateCommon.GetRotateAngleForLwPolyline(AngleRotateCorC, tempPanel, lwPolylineVertices).Item2;
                }
             
            }
            // Reached when the target view differs from the normalized one. The tuple then holds
            // the normalized panel and either rotated or unrotated vertices, as decided above.
            return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>(tempPanel, lwPolylineVertices, clonedParam);
        }
        /// <summary>
        /// 获取加工视图点集合.
        /// </summary>
        /// <returns></returns>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, object tempParam, SpacialSlotViewVertexType VertexType, OperatePlaneFlags targetFace = OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
        {
            List<LwPolylineVertex> lwPolylineVertices = new List<LwPolylineVertex>();
            SpecialSlotParam specialSlotParam = (SpecialSlotParam)tempParam;
            // On top and bottom faces, Length holds the panel's MaxX, not its length, so X
            // positions are measured from the panel's maximum or minimum X edge. The side-face
            // branch replaces it with the true length and MinX with 0.
            double Length = tempPanel.MaxX;
            double MinX = tempPanel.MinX;
            double MaxY = tempPanel.MaxY;
            LwPolylineVertex point1 = new LwPolylineVertex();
            LwPolylineVertex point2 = new LwPolylineVertex();
            LwPolylineVertex point3 = new LwPolylineVertex();
            LwPolylineVertex point4 = new LwPolylineVertex();
            // Angle is 0, so every "± Angle" term below leaves the coordinates unchanged.
            double Angle = 0;
            double ArrowDistance = specialSlotParam.ArrowDistance;
            double Slotheight = specialSlotParam.Length;
            double Slotwidth = specialSlotParam.Width;
            double Radius = specialSlotParam.Radius;
            // The corner radius is clamped to the slot width, then to half the slot length.
            // Example: width 10, length 16, radius 12 becomes 10, then 8, so the two rounded
            // corners fit in the length.
            if (Radius > Slotwidth)
            {
                Radius = Slotwidth;
            }
            if (Radius > Slotheight * 0.5)
            {
                Radius = Slotheight * 0.5;
            }
            // On top and bottom faces the slot hangs down from MaxY by the slot width.
            // ArrowDistance is measured from the edge named by ArrowFace. Example: MaxX 600,
            // ArrowDistance 50, length 100 with positive X gives X from 550 down to 450.
            if (specialSlotParam.CurFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS || specialSlotParam.CurFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                if (specialSlotParam.ArrowFace == OperatePlaneFlags.ENM_POSITIVE_X_AXIS)
                {

                    point1 = new LwPolylineVertex(Length - ArrowDistance - (Angle), MaxY);
                    point2 = new LwPolylineVertex(Length - ArrowDistance - (Angle), MaxY - Slotwidth);
                    point3 = new LwPolylineVertex(Length - ArrowDistance - (Slotheight) + (Angle), MaxY - Slotwidth);
                    point4 = new LwPolylineVertex(Length - ArrowDistance - (Slotheight) + (Angle), MaxY);
                }
                else if (specialSlotParam.ArrowFace == OperatePlaneFlags.ENM_NEGATIVE_X_AXIS)
                {
                    // For a negative-X arrow, the distance runs from MinX toward larger X. If
                    // ArrowFace is neither X face, all four points stay default-constructed
                    // vertices.
                    point1 = new LwPolylineVertex(MinX + ArrowDistance + (Angle), MaxY);
                    point2 = new LwPolylineVertex(MinX + ArrowDistance + (Angle), MaxY - Slotwidth);
                    point3 = new LwPolylineVertex(MinX + ArrowDistance +(Slotheight) - (Angle), MaxY - Slotwidth);
                    point4 = new LwPolylineVertex(MinX + ArrowDistance +(Slotheight) - (Angle), MaxY  );
                }
            }
            else
            {
                // Side faces use a length-by-thickness frame with X from 0 to the panel length.
                // Here the arrow faces map the other way round: negative X measures from Length,
                // positive X from 0.
                Length = tempPanel.Length;
                MinX = 0;
                double Thickness = tempPanel.Thickness;
                // AngleRotate and the Thickness base set which side the slot grows from. Normally
                // it starts at Y=Thickness and goes down. For Direction negative Z it starts at 0
                // and goes up. Example: thickness 18, width 8 gives Y from 18 to 10, or from 0 to
                // 8.
                double AngleRotate = 1;
                if (specialSlotParam.Direction == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
                {
                    AngleRotate = -1;
                    Thickness = 0;
                }
                if (specialSlotParam.ArrowFace == OperatePlaneFlags.ENM_NEGATIVE_X_AXIS)
                {
                    point1 = new LwPolylineVertex(Length - ArrowDistance - (Angle), Thickness*AngleRotate);
                    point2 = new LwPolylineVertex(Length - ArrowDistance - (Angle), Thickness -     Slotwidth* AngleRotate);
                    point3 = new LwPolylineVertex(Length - ArrowDistance - (Slotheight) + (Angle), Thickness - Slotwidth * AngleRotate);
                    point4 = new LwPolylineVertex(Length - ArrowDistance - (Slotheight) + (Angle), Thickness);
                }
                else
                {
                    // Only a positive-X arrow is handled here; any other ArrowFace leaves the
                    // default-constructed points.
                    if ( specialSlotParam.ArrowFace== OperatePlaneFlags.ENM_POSITIVE_X_AXIS)
                    {
                        point1 = new LwPolylineVertex(MinX + ArrowDistance + (Angle), Thickness);
                        point2 = new LwPolylineVertex(MinX + ArrowDistance + (Angle), Thickness - Slotwidth * AngleRotate);
                        point3 = new LwPolylineVertex(MinX + ArrowDistance + (Slotheight) - (Angle), Thickness - Slotwidth * AngleRotate);
                        point4 = new LwPolylineVertex(MinX + ArrowDistance + (Slotheight) - (Angle), Thickness);
                    }
                }
            }

            // Points 1 and 4 lie on the panel edge and points 2 and 3 lie inside, so the list
            // traces the three inner sides of the slot. Callers rely on the first and last entries
            // being the two edge points.
            lwPolylineVertices.Add(point1);
            lwPolylineVertices.Add(point2);
            lwPolylineVertices.Add(point3);
            lwPolylineVertices.Add(point4);
            // WithClearEdge repeats the first point, closing the rectangle along the panel edge.
            // PrimaryCurve, which the strategies use, leaves it open.
            if (VertexType == SpacialSlotViewVertexType.WithClearEdge)
            {
                lwPolylineVertices.Add(point1);
            }
            // 导槽要求都是逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineVertices.Select(o => o.Position).ToList()))
            {
                // 若不是逆时针 反转一下
                GeoMapHelper.SetVertexReverse(lwPolylineVertices);
            }
            // Only the two inner corners are rounded; corners on the panel edge stay square. This
            // runs after the orientation fix so the inserted arcs follow the final vertex order.
            if (Radius > 0)
            {
                GeoMapHelper.InsertRCornerToVertexes(lwPolylineVertices, point2, Radius);
                GeoMapHelper.InsertRCornerToVertexes(lwPolylineVertices, point3, Radius);
            }

            return lwPolylineVertices;
        }

        /// <summary>
        /// 获取步距碎边长度
        /// </summary>
        /// <param name="camParam"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="allowBig">是否允许碎边厚度大于刀具半径.</param>
        /// <returns>单位 毫米.</returns>
        public static double GetStepBrokenLen(SpecialSlotParam camParam, CTool tool, GlobalProcessParamUtil paramStation, bool allowBig = false)
        {
            // Returns 0 when BrokenSkinThickness is zero or negative, which callers treat as "no
            // setting".
            double stepBrokenLen = 0;

            if (camParam.BrokenSkinThickness > 0)
            {
                // A thickness below the tool radius is used as is. A larger one is used only when
                // allowBig is set; otherwise the radius is used. Example, diameter 12: thickness 4
                // gives 4, 8 gives 6 (allowBig false) or 8 (true), and exactly 6 gives 6.
                if (camParam.BrokenSkinThickness < tool.Diameter / 2)
                    stepBrokenLen = camParam.BrokenSkinThickness;// 碎边厚度小于刀具半径 取设置值。
                else if (allowBig && camParam.BrokenSkinThickness > tool.Diameter / 2)
                {// 允许碎边比刀具半径大 则取用户自定义值。
                    stepBrokenLen = camParam.BrokenSkinThickness;
                }
                else
                    stepBrokenLen = tool.Diameter / 2;//刀具半径
            }

            return stepBrokenLen;
        }

        /// <summary>
        /// 获取环切铣削点集合（导槽宽度大于刀径）.
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetCircularMachingPoints()
        {
            // Depth, length, width, direction and face come from the unrotated ParamSource. The
            // milling and clear-edge settings come from the rotated copy in vertexResult.Item3.
            SpecialSlotParam slotParam = (SpecialSlotParam)this.ParamSource;
            double depth = slotParam.Depth;    // 深度
            double length = slotParam.Length;   // 长度
            double width = slotParam.Width;    // 宽度
            // With angle 0, the centre pass below runs along X (slot length) or along Y (slot
            // width).
            double angle = 0;
            double toolDiameter = Tool.Diameter; // 刀具直径
            double toolRadius = toolDiameter * 0.5;     // 半径

            OperatePlaneFlags direction = slotParam.Direction; // 加工方向
            OperatePlaneFlags curFace = slotParam.CurFace;  // 当前加工面
            OperatePlaneFlags viewFace = direction;

            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> vertexResult = null;
            if (curFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS || curFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                viewFace = OperatePlaneFlags.ENM_POSITIVE_Y_AXIS;
                vertexResult = GetVertexesFromParam(SpacialSlotViewVertexType.PrimaryCurve, viewFace);
            }
            else
            {
                viewFace = OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS;
                vertexResult = GetVertexesFromParam(SpacialSlotViewVertexType.PrimaryCurve, viewFace);
            }

            var vertexes = vertexResult.Item2;       // 点集合
            // The open three-sided outline is turned into a 3D polyline and closed by repeating
            // its first point, so the ring offsets below work on a closed contour.
            List<Vector3> polyline = GeoMapHelper.LwPolylineToPolyline(vertexResult.Item2, false, true);
            List<Vector3> contour = new List<Vector3>();
            contour.AddRange(polyline);
            contour.Add(new Vector3(contour[0].X, contour[0].Y, contour[0].Z));

            PanelSimpleForRotate rotatedPanel = vertexResult.Item1;
            SpecialSlotParam camParam = (SpecialSlotParam)vertexResult.Item3;

            // 轮廓中心点
            double minX = contour.Min(c => c.X);
            double maxX = contour.Max(c => c.X);
            double minY = contour.Min(c => c.Y);
            double maxY = contour.Max(c => c.Y);
            Vector3 centerPoint = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, 0);

            // Right compensation is used on the anticlockwise contour. When millingDirection is 1,
            // both the side and the contour order are flipped further down.
            NceCrcHelper.NceCrcApi.crc_t crcType = NceCrcHelper.NceCrcApi.crc_t.RADIUS_RIGHT;
            if (!GeoMathUtil.IsPolygonAntiClockWise(contour))
            {
                contour.Reverse();
            }

            // 碎边及清根的偏移方向
            Vector2 sideVector = new Vector2(0, 1);
            if (curFace != OperatePlaneFlags.ENM_POSITIVE_Z_AXIS && curFace != OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS
                && direction == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                sideVector = new Vector2(0, -1);
            }

            // 计算起点和终点
            Vector2 slotVector = GeoMathUtil.GetVectorFromPoints(vertexes[0].Position, vertexes[vertexes.Count - 1].Position);
            Vector2 startPoint = GeoMathUtil.MovePointAlongVector(vertexes[0].Position, slotVector, toolRadius);
            Vector2 endPoint = GeoMathUtil.MovePointAlongVector(vertexes[vertexes.Count - 1].Position, -slotVector, toolRadius);

            // 计算避让距离
            double avoidDistance = CommonHelper.GetSideAvoidDistance(Tool, paramStation, true);
            // Only the Y of safePoint is used: it is the retract line outside the panel edge,
            // avoidDistance beyond the start point.
            Vector2 safePoint = GeoMathUtil.MovePointAlongVector(startPoint, sideVector, avoidDistance);

            int millingDirection = camParam.ForwardOrBackwardMilling;
            int cleanEdgeDirection = camParam.CleanEdgeDirection;
            // On side faces the forward/backward setting is swapped (1 and 2); any other value
            // passes through unchanged.
            if (curFace == OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS || curFace == OperatePlaneFlags.ENM_POSITIVE_Y_AXIS
                || curFace == OperatePlaneFlags.ENM_NEGATIVE_X_AXIS || curFace == OperatePlaneFlags.ENM_POSITIVE_X_AXIS)
            {
                if (camParam.ForwardOrBackwardMilling == 2)
                {
                    millingDirection = 1;
                }
                else if (camParam.ForwardOrBackwardMilling == 1)
                {
                    millingDirection = 2;
                }
            }

            // 清根
            List<List<Vector3>> clearEdgeLines = new List<List<Vector3>>();
            List<MachiningSpeedPoint> clearEdgePoints = new List<MachiningSpeedPoint>();
            double clearEdgeOffset = 0;
            double stepOver = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, true);
            if (camParam.ClearEdgeThickness > 0)
            {
                double clearEdgeThickness = camParam.ClearEdgeThickness;
                int maxLoop = 20;// 最大循环次数
                // These start one tool radius outside the edge, so an offset of t puts the tool's
                // inner flank t inside the edge.
                Vector2 lineStart = GeoMathUtil.MovePointAlongVector(startPoint, sideVector, toolRadius);
                Vector2 lineEnd = GeoMathUtil.MovePointAlongVector(endPoint, sideVector, toolRadius);

                while (maxLoop > 0 && clearEdgeOffset < clearEdgeThickness - 0.00005)
                {
                    maxLoop--;
                    List<Vector3> edgeLine = new List<Vector3>();
                    clearEdgeOffset += stepOver;
                    if (clearEdgeOffset > clearEdgeThickness) clearEdgeOffset = clearEdgeThickness;
                    Vector2 offsetStart = GeoMathUtil.MovePointAlongVector(lineStart, -sideVector, clearEdgeOffset);
                    Vector2 offsetEnd = GeoMathUtil.MovePointAlongVector(lineEnd, -sideVector, clearEdgeOffset);
                    edgeLine.Add(new Vector3(offsetStart.X, offsetStart.Y, 0));
                    edgeLine.Add(new Vector3(offsetEnd.X, offsetEnd.Y, 0));
                    clearEdgeLines.Add(edgeLine);
                }

                if (clearEdgeLines.Count > 0)
                {
                    List<MachiningSpeedPoint> machiningSpeedPointsEdgeSub = new List<MachiningSpeedPoint>();
                    for (int lineIndex = 0; lineIndex < clearEdgeLines.Count; lineIndex++)
                    {
                        List<Vector3> edgeLine = clearEdgeLines[lineIndex];
                        Vector3 lineFirst = edgeLine[0];
                        Vector3 lineLast = edgeLine[edgeLine.Count - 1];
                        // Modes 1 and 2 cut each line as its own excursion: safe Y, the line, safe
                        // Y. The loop's winding decides whether to reverse it, so mode 2 runs
                        // anticlockwise and mode 1 clockwise.
                        if (camParam.CleanEdgeDirection == 1 || camParam.CleanEdgeDirection == 2)
                        {
                            List<MachiningSpeedPoint> machiningSpeedPointsEdgeSubTemp = new List<MachiningSpeedPoint>();
                            machiningSpeedPointsEdgeSubTemp.Add(new MachiningSpeedPoint(new Vector3(lineFirst.X, safePoint.Y, lineFirst.Z), SpeedType.Safe, false, 0));
                            edgeLine.ForEach(delegate (Vector3 edgePoint)
                            {
                                machiningSpeedPointsEdgeSubTemp.Add(new MachiningSpeedPoint(edgePoint, SpeedType.MillingSideSlideClearEdge, false, camParam.ClearEdgeSpeed));
                            });
                            machiningSpeedPointsEdgeSubTemp.Add(new MachiningSpeedPoint(new Vector3(lineLast.X, safePoint.Y, lineLast.Z), SpeedType.Safe, false, 0));

                            List<Vector3> edgePolygon = new List<Vector3>() { new Vector3(lineFirst.X, safePoint.Y, lineFirst.Z) };
                            edgePolygon.AddRange(edgeLine);
                            edgePolygon.Add(new Vector3(lineLast.X, safePoint.Y, lineLast.Z));
                            bool isAntiClockWise = GeoMathUtil.IsPolygonAntiClockWise(edgePolygon);
                            if ((!isAntiClockWise && cleanEdgeDirection == 2) || (isAntiClockWise && cleanEdgeDirection == 1))
                            {
                                machiningSpeedPointsEdgeSubTemp.Reverse();
                            }
                            machiningSpeedPointsEdgeSub.AddRange(machiningSpeedPointsEdgeSubTemp);
                        }
                        else
                        {
                            if (machiningSpeedPointsEdgeSub.Count > 0)
                            {
                                Vector3 lastEdgePoint = machiningSpeedPointsEdgeSub[machiningSpeedPointsEdgeSub.Count - 1].Point;
                                if (Vector3.Distance(lastEdgePoint, lineFirst) > Vector3.Distance(lastEdgePoint, lineLast))
                                {
                                    edgeLine.Reverse();
                                }
                            }
                            edgeLine.ForEach(delegate (Vector3 edgePoint)
                            {
                                machiningSpeedPointsEdgeSub.Add(new MachiningSpeedPoint(edgePoint, SpeedType.MillingSideSlideClearEdge, false, camParam.ClearEdgeSpeed));
                            });
                        }
                    }

                    if (machiningSpeedPointsEdgeSub.Count > 0)
                    {
                        // In chained mode, one safe approach and one exit wrap the whole chain. In
                        // modes 1 and 2 each excursion already carries its own.
                        if (camParam.CleanEdgeDirection == 0)
                        {
                            Vector3 subFirst = machiningSpeedPointsEdgeSub[0].Point;
                            Vector3 subLast = machiningSpeedPointsEdgeSub[machiningSpeedPointsEdgeSub.Count - 1].Point;
                            clearEdgePoints.Add(new MachiningSpeedPoint(new Vector3(subFirst.X, safePoint.Y, subFirst.Z), SpeedType.Safe, false, 0));
                            clearEdgePoints.AddRange(machiningSpeedPointsEdgeSub);
                            clearEdgePoints.Add(new MachiningSpeedPoint(new Vector3(subLast.X, safePoint.Y, subLast.Z), SpeedType.Safe, false, 0));
                        }
                        else
                        {
                            clearEdgePoints.AddRange(machiningSpeedPointsEdgeSub);
                        }
                    }
                }
            }

            // 碎边
            List<MachiningSpeedPoint> brokenStartPoints = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> brokenEndPoints = new List<MachiningSpeedPoint>();
            bool hasBrokenSkin = false;
            // Unlike the plunge strategy, here the 0.1 fallback runs before hasBrokenSkin is set.
            // So any tool with a positive radius gets broken-skin plunges, even with no thickness
            // set.
            double brokenLen = GetStepBrokenLen(camParam, Tool, paramStation, true);
            if (brokenLen <= 0.1) brokenLen = toolRadius;// 若步距小于0.1 则取刀具半径。
            if (brokenLen > 0)
            {
                hasBrokenSkin = true;
            }
            // Example: diameter 12 with no thickness gives 6. A slot only 4 wide then caps it at
            // 4.
            if (brokenLen > camParam.Width) brokenLen = camParam.Width;// 若步距大于导槽宽 则取导槽宽。

            if (hasBrokenSkin)
            {
                // One plunge is made at each slot end, from the safe line down to brokenBase plus
                // brokenOffset and back. The tool's inner flank then reaches brokenLen inside the
                // edge. For side faces in negative Z both vectors flip sign together.
                List<Vector2> brokenPoints = new List<Vector2>() { startPoint, endPoint };
                double brokenOffset = toolRadius;
                if (curFace != OperatePlaneFlags.ENM_POSITIVE_Z_AXIS &&
                    curFace != OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS && direction == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
                {
                    brokenOffset = -toolRadius;
                }
                Vector2 brokenBase = GeoMathUtil.MovePointAlongVector(startPoint, -sideVector, brokenLen);
                brokenStartPoints.Add(new MachiningSpeedPoint(new Vector3(brokenPoints[0].X, safePoint.Y, 0), SpeedType.Safe, false, 0));
                brokenStartPoints.Add(new MachiningSpeedPoint(new Vector3(brokenPoints[0].X, brokenBase.Y + brokenOffset, 0), SpeedType.BreakWorktable, false, camParam.BrokenSkinSpeed));
                brokenStartPoints.Add(new MachiningSpeedPoint(new Vector3(brokenPoints[0].X, safePoint.Y, 0), SpeedType.Safe, false, 0));

                brokenEndPoints.Add(new MachiningSpeedPoint(new Vector3(brokenPoints[1].X, safePoint.Y, 0), SpeedType.Safe, false, 0));
                brokenEndPoints.Add(new MachiningSpeedPoint(new Vector3(brokenPoints[1].X, brokenBase.Y + brokenOffset, 0), SpeedType.BreakWorktable, false, camParam.BrokenSkinSpeed));
                brokenEndPoints.Add(new MachiningSpeedPoint(new Vector3(brokenPoints[1].X, safePoint.Y, 0), SpeedType.Safe, false, 0));
            }

            // Mode 1 uses left compensation on the reversed contour, which reverses the cutting
            // direction of every ring.
            if (millingDirection == 1)
            {
                crcType = NceCrcHelper.NceCrcApi.crc_t.RADIUS_LEFT;
                contour.Reverse();
            }

            // 环切路径
            double safeDist = Tool.SafeDist;
            List<List<Vector3>> rings = new List<List<Vector3>>();
            List<Vector3> firstRing = new List<Vector3>();
            double remainLength = length;
            double remainWidth = width;
            double remainHalf = Math.Min(remainLength, remainWidth) / 2;
            // If half of the smaller slot dimension is not more than the tool radius, no ring is
            // made. The later loop also adds nothing, and the path reduces to a plunge at the
            // entry point.
            if (remainHalf > toolRadius)
            {
                GeoMathUtil.PoylinePtVsDoCrcJudgeException(contour, ref firstRing, crcType, toolRadius, NceCrcHelper.NceCrcApi.insert_t.LINE);
                remainHalf -= toolDiameter;
                remainLength -= toolDiameter * 2;
                remainWidth -= toolDiameter * 2;
                rings.Add(firstRing);
            }

            double ringStep = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, true);
            // Example: width 24, diameter 10, step 8. The first ring leaves remainHalf 2, so
            // ringCount is ceil(2/8) = 1.
            int ringCount = (int)Math.Ceiling(remainHalf / ringStep);
            bool hasCenterPass = false;
            for (int ringIndex = 0; ringIndex < ringCount; ringIndex++)
            {
                if (rings.Count >= 1)
                {
                    // On the final ring, if what remains (with 0.1 tolerance) is under half a
                    // step, a centre pass replaces the ring. In the example, 1.9 < 4 gives a
                    // centre pass.
                    if (ringIndex == ringCount - 1 && remainHalf - 0.1 < ringStep / 2)
                    {
                        hasCenterPass = true;
                        break;
                    }
                    List<Vector3> ring = new List<Vector3>();
                    GeoMathUtil.PoylinePtVsDoCrcJudgeException(rings[rings.Count - 1], ref ring, crcType, ringStep, NceCrcHelper.NceCrcApi.insert_t.LINE);
                    remainHalf -= ringStep;
                    remainLength -= ringStep * 2;
                    remainWidth -= ringStep * 2;
                    rings.Add(ring);
                }
            }

            // 中心剩余部分
            if (hasCenterPass && rings.Count > 0)
            {
                List<Vector3> centerPath = new List<Vector3>();
                // If the remaining half-diagonal (with 0.1 tolerance) fits under the tool radius,
                // a single plunge at the centre clears it. Otherwise a line runs along the longer
                // remaining dimension. Example: length 100 and width 24 leave 80 by 4,
                // half-diagonal about 40, so a line from centre +40 to −40 in X.
                if (Math.Sqrt(remainLength * remainLength * 0.25 + remainWidth * remainWidth * 0.25) - 0.1 < toolRadius)
                {
                    centerPath.Add(centerPoint);
                }
                else
                {
                    Vector3 pathStart;
                    Vector3 pathEnd;
                    if (remainLength > remainWidth)
                    {
                        pathStart = new Vector3(centerPoint.X + Math.Cos(angle * (Math.PI / 180)) * remainLength / 2, centerPoint.Y + Math.Sin(angle * (Math.PI / 180)) * remainLength / 2, 0);
                        pathEnd = new Vector3(centerPoint.X + Math.Cos((angle + 180) * (Math.PI / 180)) * remainLength / 2, centerPoint.Y + Math.Sin((angle + 180) * (Math.PI / 180)) * remainLength / 2, 0);
                    }
                    else
                    {
                        pathStart = new Vector3(centerPoint.X + Math.Cos((angle + 90) * (Math.PI / 180)) * remainWidth / 2, centerPoint.Y + Math.Sin((angle + 90) * (Math.PI / 180)) * remainWidth / 2, 0);
                        pathEnd = new Vector3(centerPoint.X + Math.Cos((angle - 90) * (Math.PI / 180)) * remainWidth / 2, centerPoint.Y + Math.Sin((angle - 90) * (Math.PI / 180)) * remainWidth / 2, 0);
                    }
                    // The end nearer the innermost ring's last point is put first, then the pair
                    // is reversed, so the centre pass finishes next to the ring that is cut after
                    // it.
                    Vector3 lastRingPoint = rings.LastOrDefault().LastOrDefault();
                    if (Vector3.DistanceXY(lastRingPoint, pathStart) < Vector3.DistanceXY(lastRingPoint, pathEnd))
                    {
                        centerPath.Add(pathStart);
                        centerPath.Add(pathEnd);
                    }
                    else
                    {
                        centerPath.Add(pathEnd);
                        centerPath.Add(pathStart);
                    }
                    centerPath.Reverse();
                }
                rings.Add(centerPath);
            }

            // The innermost path's first point becomes the plunge point. It is placed at both
            // ends, so each depth pass starts and finishes there, ready for the next plunge.
            Vector3 entryPoint = centerPoint;
            if (rings.Count > 0 && rings[rings.Count - 1].Count > 0)
            {
                entryPoint = rings[rings.Count - 1][0];
            }
            rings.Insert(0, new List<Vector3>() { entryPoint });
            rings.Add(new List<Vector3>() { entryPoint });
            // After reversal the order is entry, centre pass, rings from innermost to outermost,
            // entry.
            rings.Reverse();// 由里向外切削

            // 多刀切削.
            Vector3 safeOffset = new Vector3(0, 0, safeDist);
            // Cut depth comes from the tool and station settings. A valid advanced first depth
            // (positive and below the single maximum) replaces it for the first pass only.
            double cutDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, true, false, this.AdvanceEnable, this.AdvanceSetting);
            double firstDepth = cutDepth;
            if (this.AdvanceEnable && this.AdvanceSetting != null
                && this.AdvanceSetting.FirstMachingDepth > 0
                && this.AdvanceSetting.FirstMachingDepth < this.AdvanceSetting.SingleMaxMachingDepth)
            {
                firstDepth = this.AdvanceSetting.FirstMachingDepth;
            }

            // Example: depth 20, first depth 6, cut depth 8 gives 1 + ceil(14/8) = 3 passes, at 6,
            // 14 and 20 (22 clamped to 20).
            int passCount = 1;
            if (depth > firstDepth)
            {
                passCount += (int)Math.Ceiling((depth - firstDepth) / cutDepth);
            }

            List<MachiningSpeedPoint> ringPoints = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> brokenStartResult = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> brokenEndResult = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> clearEdgeResult = new List<MachiningSpeedPoint>();
            double currentDepth = 0;
            for (int pass = 0; pass < passCount; pass++)
            {
                if (pass == 0)
                {
                    currentDepth += firstDepth;
                }
                else
                {
                    currentDepth += cutDepth;
                }
                if (currentDepth > depth) // 如果大于最大切削深度 等于最大切削深度
                {
                    currentDepth = depth;
                }

                // Each template is copied down to the current depth. The broken-skin, clear-edge
                // and ring lists collect all passes, so each operation reaches full depth before
                // the next operation starts.
                Vector3 zCoor = new Vector3(0, 0, -currentDepth);
                foreach (MachiningSpeedPoint brokenPoint in brokenStartPoints)
                {
                    brokenStartResult.Add(new MachiningSpeedPoint(brokenPoint.Point + zCoor, brokenPoint.SpeedType, brokenPoint.CanXYZGanged, brokenPoint.MillingSpeed));
                }
                foreach (MachiningSpeedPoint brokenPoint in brokenEndPoints)
                {
                    brokenEndResult.Add(new MachiningSpeedPoint(brokenPoint.Point + zCoor, brokenPoint.SpeedType, brokenPoint.CanXYZGanged, brokenPoint.MillingSpeed));
                }
                if (clearEdgePoints.Count > 0)
                {
                    foreach (MachiningSpeedPoint edgePoint in clearEdgePoints)
                    {
                        clearEdgeResult.Add(new MachiningSpeedPoint(edgePoint.Point + zCoor, edgePoint.SpeedType, edgePoint.CanXYZGanged, edgePoint.MillingSpeed));
                    }
                }

                List<MachiningSpeedPoint> machinePositionsCutList = new List<MachiningSpeedPoint>();
                rings.ForEach(delegate (List<Vector3> ringPath)
                {
                    ringPath.ForEach(delegate (Vector3 ringPoint)
                    {
                        machinePositionsCutList.Add(new MachiningSpeedPoint(ringPoint + zCoor, SpeedType.Milling, false, 0));
                    });
                });
                if (machinePositionsCutList.Count > 0)
                {
                    // Each pass's first ring point is retyped as Worktable with speed 0, marking
                    // it as the plunge into that pass.
                    machinePositionsCutList[0] = new MachiningSpeedPoint(machinePositionsCutList[0].Point, SpeedType.Worktable, machinePositionsCutList[0].CanXYZGanged, 0);
                }
                if (pass == passCount - 1)
                {
                    // Only the last pass drops its trailing entry point; on earlier passes that
                    // point returns the tool to where the next, deeper pass begins.
                    machinePositionsCutList.RemoveAt(machinePositionsCutList.Count - 1);
                }
                ringPoints.AddRange(machinePositionsCutList);
            }

            // 碎边、清根、环切的先后顺序
            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            // When all three operations exist, the two plunge sets are ordered so the second one
            // is nearer the clear-edge start, which follows directly.
            if (brokenStartResult.Count > 0 && brokenEndResult.Count > 0 && clearEdgeResult.Count > 0)
            {
                Vector3 brokenStart = brokenStartResult[0].Point;
                Vector3 brokenEnd = brokenEndResult[0].Point;
                Vector3 clearEdgeStart = clearEdgeResult[0].Point;
                if (Vector3.Distance(brokenStart, clearEdgeStart) > Vector3.Distance(clearEdgeStart, brokenEnd))
                {
                    machinePositionsResult.AddRange(brokenStartResult);
                    machinePositionsResult.AddRange(brokenEndResult);
                }
                else
                {
                    machinePositionsResult.AddRange(brokenEndResult);
                    machinePositionsResult.AddRange(brokenStartResult);
                }
                machinePositionsResult.AddRange(clearEdgeResult);
            }
            else
            {
                if (brokenStartResult.Count > 0)
                {
                    machinePositionsResult.AddRange(brokenStartResult);
                }
                if (brokenEndResult.Count > 0)
                {
                    machinePositionsResult.AddRange(brokenEndResult);
                }
                if (clearEdgeResult.Count > 0)
                {
                    machinePositionsResult.AddRange(clearEdgeResult);
                }
            }

            // Before the rings, the tool rises to safeDist above Z=0 over the last point and
            // travels at that height to above the first ring point.
            if (ringPoints.Count > 0)
            {
                Vector3 lastPoint = machinePositionsResult[machinePositionsResult.Count - 1].Point;
                Vector3 firstRingPoint = ringPoints[0].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, lastPoint.Y, 0) + safeOffset, SpeedType.Safe, false, 0));
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(firstRingPoint.X, firstRingPoint.Y, 0) + safeOffset, SpeedType.Safe, false, 0));
                machinePositionsResult.AddRange(ringPoints);
            }

            // The whole path is wrapped with points at safe height over its first and last
            // positions. The opening one is then retyped as Worktable.
            if (machinePositionsResult.Count > 0)
            {
                Vector3 resultFirst = machinePositionsResult[0].Point;
                machinePositionsResult.Insert(0, new MachiningSpeedPoint(new Vector3(resultFirst.X, resultFirst.Y, 0) + safeOffset, SpeedType.Milling, false, 0));
                Vector3 resultLast = machinePositionsResult[machinePositionsResult.Count - 1].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(resultLast.X, resultLast.Y, 0) + safeOffset, SpeedType.Milling, false, 0));
            }
            if (machinePositionsResult.Count > 0)
            {
                machinePositionsResult[0] = new MachiningSpeedPoint(machinePositionsResult[0].Point, SpeedType.Worktable, machinePositionsResult[0].CanXYZGanged, 0);
            }

            // Z is mapped from depth below Z=0 onto the real face. The top face adds the
            // thickness; the bottom face flips the sign so cuts go up from 0. Example: thickness
            // 18, depth 6 gives Z 12 on top and 6 on the bottom.
            Vector3 zOffset = new Vector3(0, 0, 0);
            int zSign = 1;
            OperatePlaneFlags camFace = camParam.CurFace;
            double panelThickness = rotatedPanel.Thickness;
            double panelMaxX = rotatedPanel.MaxX;
            double panelMinX = rotatedPanel.MinX;
            double panelMaxY = rotatedPanel.MaxY;
            double panelMinY = rotatedPanel.MinY;
            double panelLength = rotatedPanel.Length;
            double panelWidth = rotatedPanel.Width;

            if (camFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS
                    || camFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                if (camFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS)
                {
                    zOffset = new Vector3(0, 0, panelThickness);
                    zSign = 1;
                }
                else if (camFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
                {
                    zOffset = new Vector3(0, 0, 0);
                    zSign = -1;
                }

                for (int index = 0; index < machinePositionsResult.Count; index++)
                {
                    Vector3 original = machinePositionsResult[index].Point;
                    Vector3 moved = new Vector3(original.X, original.Y, zSign * original.Z) + zOffset;
                    machinePositionsResult[index] = new MachiningSpeedPoint(moved, machinePositionsResult[index].SpeedType,
                                        machinePositionsResult[index].CanXYZGanged, machinePositionsResult[index].MillingSpeed);
                }

                // Points are rotated back from the positive-Y frame onto the slot's real
                // Direction, using the panel from that frame.
                if (direction != OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
                {
                    machinePositionsResult = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.ENM_POSITIVE_Y_AXIS, direction), rotatedPanel, machinePositionsResult).Item2;
                }
                return machinePositionsResult;
            }
            else
            {
                // On side faces, faceOffset places the cutting plane inside the original panel
                // bounds, inset from the min face or the max face by OffsetDistance. Example:
                // negative X with MinX 0 and offset 5 gives 5. Each view point and its Z are then
                // mapped with both the rotated and original bounds.
                double offsetDistance = camParam.OffsetDistance; //自定义的偏移值, 不一定等于param.OffsetDistance.
                List<MachiningSpeedPoint> facePoints = new List<MachiningSpeedPoint>();
                double faceOffset = 0;
                switch (curFace)
                {
                    case OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS:
                        faceOffset = panelSimple.MinY + offsetDistance;
                        break;
                    case OperatePlaneFlags.ENM_POSITIVE_Y_AXIS:
                        faceOffset = panelSimple.MaxY - offsetDistance;
                        break;
                    case OperatePlaneFlags.ENM_NEGATIVE_X_AXIS:
                        faceOffset = panelSimple.MinX + offsetDistance;
                        break;
                    case OperatePlaneFlags.ENM_POSITIVE_X_AXIS:
                        faceOffset = panelSimple.MaxX - offsetDistance;
                        break;
                    default:
                        break;
                }
                foreach (var resultPoint in machinePositionsResult)
                {
                    var point2D = new Vector2(resultPoint.Point.X, resultPoint.Point.Y);
                    var facePoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(viewFace, curFace, faceOffset, 0, point2D, resultPoint.Point.Z,
                               panelMinX, panelMinY, panelMaxX, panelMaxY,
                               panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY,
                               panelWidth, panelLength);
                    facePoints.Add(new MachiningSpeedPoint(new Vector3(facePoint.X, facePoint.Y, facePoint.Z), resultPoint.SpeedType, resultPoint.CanXYZGanged, resultPoint.MillingSpeed));
                }
                return facePoints;
            }
        }

        /// <summary>
        /// 获取正/反铣削（槽底插铣、侧面铣削加碎边）点集合（允许旋转）
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsInBack()
        {
            SpecialSlotParam slotParam = (SpecialSlotParam)this.ParamSource;
            // Modes 1 and 2 switch to ring milling only when the slot is wider than the tool
            // (0.00005 tolerance). Every other case uses the plunge-and-offset path below.
            if (slotParam.ForwardOrBackwardMilling == 1 || slotParam.ForwardOrBackwardMilling == 2)//宽度大于刀径使用环切
            {
                if (slotParam.Width > Tool.Diameter + 0.00005)
                {
                    return GetCircularMachingPoints();
                }
            }

            OperatePlaneFlags direction = slotParam.Direction;
            OperatePlaneFlags curFace = slotParam.CurFace;
            OperatePlaneFlags viewFace = direction;
            // isSideFace is passed to GetCutDepthForTool, so side faces can get a different step
            // depth.
            bool isSideFace = false;
            if (curFace == OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS || curFace == OperatePlaneFlags.ENM_POSITIVE_Y_AXIS ||
              curFace == OperatePlaneFlags.ENM_NEGATIVE_X_AXIS || curFace == OperatePlaneFlags.ENM_POSITIVE_X_AXIS)
                isSideFace = true;
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> vertexResult = null;
            if (curFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS
                  || curFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                viewFace = OperatePlaneFlags.ENM_POSITIVE_Y_AXIS;
                vertexResult = GetVertexesFromParam(SpacialSlotViewVertexType.PrimaryCurve, viewFace);
            }
            else
            {
                viewFace = OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS;
                vertexResult = GetVertexesFromParam(SpacialSlotViewVertexType.PrimaryCurve, viewFace);
            }

            var vertexes = vertexResult.Item2;
            List<Vector3> polyline = GeoMapHelper.LwPolylineToPolyline(vertexResult.Item2, false, true);
            var rotatedPanel = vertexResult.Item1;
            SpecialSlotParam camParam = (SpecialSlotParam)vertexResult.Item3;

            Vector2 sideVector = new Vector2(0, 1);
            if (curFace != OperatePlaneFlags.ENM_POSITIVE_Z_AXIS &&
               curFace != OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS && direction == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                sideVector = new Vector2(0, -1);
            }

            if (!GeoMathUtil.IsPolygonAntiClockWise(polyline))
            {
                polyline.Reverse();// 使轮廓按逆时针运作.
            }
            double toolDiameter = Tool.Diameter;
            double toolRadius = toolDiameter * 0.5;

            //处理碎边方向
            Vector2 slotVector = GeoMathUtil.GetVectorFromPoints(vertexes[0].Position, vertexes[vertexes.Count - 1].Position);
            Vector2 startPoint = GeoMathUtil.MovePointAlongVector(vertexes[0].Position, slotVector, toolRadius);
            Vector2 endPoint = GeoMathUtil.MovePointAlongVector(vertexes[vertexes.Count - 1].Position, -slotVector, toolRadius);
            double avoidDistance = CommonHelper.GetSideAvoidDistance(Tool, paramStation, true);

            Vector2 safePoint = GeoMathUtil.MovePointAlongVector(startPoint, sideVector, avoidDistance);
            // Here hasBrokenSkin is decided before the 0.1 fallback, so plunges happen only when
            // BrokenSkinThickness is positive. The fallback and width cap only size those plunges.
            bool hasBrokenSkin = false;
            double brokenLen = GetStepBrokenLen(camParam, Tool, paramStation, true);

            if (brokenLen > 0)
            {
                hasBrokenSkin = true;
            }

            if (brokenLen <= 0.1) brokenLen = toolRadius;// 若步距小于0.1 则取刀具半径。
            if (brokenLen > camParam.Width) brokenLen = camParam.Width;// 若步距大于导槽宽 则取导槽宽。

            List<List<Vector3>> clearEdgeLines = new List<List<Vector3>>();
            double clearEdgeOffset = 0;
            double stepOver = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, true);

            if (camParam.ClearEdgeThickness > 0)
            {

                double clearEdgeThickness = camParam.ClearEdgeThickness;

                int maxLoop = 20;// 最大循环次数

                Vector2 lineStart = GeoMathUtil.MovePointAlongVector(startPoint, sideVector, toolRadius);

                Vector2 lineEnd = GeoMathUtil.MovePointAlongVector(endPoint, sideVector, toolRadius);

                while (maxLoop > 0
                && clearEdgeOffset < clearEdgeThickness - 0.00005)
                {
                    maxLoop--;

                    List<Vector3> edgeLine = new List<Vector3>();
                    clearEdgeOffset = clearEdgeOffset + stepOver;
                    if (clearEdgeOffset > clearEdgeThickness)
                    {
                        clearEdgeOffset = clearEdgeThickness;
                    }

                    Vector2 offsetStart = GeoMathUtil.MovePointAlongVector(lineStart, -sideVector, clearEdgeOffset);
                    Vector2 offsetEnd = GeoMathUtil.MovePointAlongVector(lineEnd, -sideVector, clearEdgeOffset);

                    edgeLine.Add(new Vector3(offsetStart.X, offsetStart.Y, 0));
                    edgeLine.Add(new Vector3(offsetEnd.X, offsetEnd.Y, 0));
                    clearEdgeLines.Add(edgeLine);

                }
            }

            var crcType = NceCrcHelper.NceCrcApi.crc_t.RADIUS_RIGHT;

            // A tool name starting with "T" in ToolNoClearEdge adds 1 to the first offset, leaving
            // stock for the clear-edge pass. An unset (null) tool number adds nothing.
            double extraOffset = slotParam.ToolNoClearEdge != null && slotParam.ToolNoClearEdge.StartsWith("T") ? 1 : 0;
            // The first path is the outline offset by the tool radius (plus any extra), with right
            // compensation on the anticlockwise outline, so the tool runs just inside the slot
            // walls.
            List<Vector3> firstOffset = GeoMathUtil.PoylinePtVsDoCrc(polyline, crcType, toolDiameter / 2 + (extraOffset), NceCrcHelper.NceCrcApi.insert_t.LINE, false);

            List<Vector3> lastOffset = firstOffset;

            List<List<Vector3>> offsetPaths = new List<List<Vector3>>();

            offsetPaths.Add(firstOffset);

            // usedLength and usedWidth estimate how much of the slot the offsets already cover.
            // Each new offset adds stepOver to the width and twice that to the length, and
            // offsetting stops once either estimate passes the slot size.
            double usedLength = toolDiameter + stepOver;

            double usedWidth = clearEdgeOffset + toolDiameter * 0.5 + stepOver * 0.5;

            int maxOffsetLoop = 100;// 防止异常数据进入死循环 导致程序卡死
            // Example: diameter 10, step 8, no clear edge gives usedWidth 9. A slot 30 wide gets
            // offsets at 17, 25 and 33 on that estimate, so four paths in all; at most 100 extra
            // offsets are made.
            if (lastOffset.Count > 1
                && camParam.Length > usedLength
                && camParam.Width > usedWidth)
            {
                var isLast = false;
                while (maxOffsetLoop > 0
                && lastOffset.Count > 2
                && camParam.Length > usedLength
                && camParam.Width > usedWidth)
                {
                    maxOffsetLoop--;
                    var nextOffset = GeoMathUtil.PoylinePtVsDoCrc(lastOffset, crcType, stepOver, NceCrcHelper.NceCrcApi.insert_t.LINE, false);
                    usedWidth += stepOver;
                    usedLength += stepOver * 2;
                    // When a full step collapses the path to one point or none, a half step is
                    // tried once, and the loop then ends whatever that gives.
                    if (nextOffset.Count <= 1)
                    {
                        nextOffset = GeoMathUtil.PoylinePtVsDoCrc(lastOffset, crcType, stepOver * 0.5, NceCrcHelper.NceCrcApi.insert_t.LINE, false);
                        isLast = true;
                        usedWidth = -stepOver * 0.5;
                        usedLength = -stepOver;
                    }
                    if (nextOffset.Count > 1)
                    {
                        offsetPaths.Add(nextOffset);
                        lastOffset = nextOffset;
                    }

                    if (isLast) break;
                }
            }
            else if (lastOffset.Count <= 1)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
            }

            offsetPaths.Reverse();// 将集合反过来 由里向外排序


            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            // The clear-edge order depends on CleanEdgeDirection, the view face, and whether the
            // slot runs toward larger X. Any CleanEdgeDirection other than 1 or 2 keeps the
            // zigzag.
            int clearEdgeOrder = 0;// 0：隔行反向，1：全部反向，2：保持原向


            if (camParam.CleanEdgeDirection == 1)
            {

                if (viewFace == OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
                {
                    if (startPoint.X < endPoint.X)
                    {
                        clearEdgeOrder = 2;
                    }
                    else
                    {
                        clearEdgeOrder = 1;
                    }
                }
                else if (viewFace == OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS)
                {
                    if (startPoint.X < endPoint.X)
                    {
                        clearEdgeOrder = 1;
                    }
                    else
                    {
                        clearEdgeOrder = 2;
                    }
                }
            }
            else if (camParam.CleanEdgeDirection == 2)
            {

                if (viewFace == OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
                {
                    if (startPoint.X < endPoint.X)
                    {
                        clearEdgeOrder = 1;
                    }
                    else
                    {
                        clearEdgeOrder = 2;
                    }
                }
                else if (viewFace == OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS)
                {
                    if (startPoint.X < endPoint.X)
                    {
                        clearEdgeOrder = 2;
                    }
                    else
                    {
                        clearEdgeOrder = 1;
                    }
                }
            }

            for (int lineIndex = 0; lineIndex < clearEdgeLines.Count; lineIndex++)
            {
                var edgeLine = clearEdgeLines[lineIndex];
                if (clearEdgeOrder == 0)
                {
                    if (lineIndex % 2 == 1)
                    {
                        edgeLine.Reverse();
                    }
                }
                else if (clearEdgeOrder == 1)
                {
                    edgeLine.Reverse();
                }

                Vector3 lineFirst = edgeLine[0];

                // In ordered modes, the tool retracts to the safe line before each later line and
                // re-enters at its start. In zigzag mode it moves straight from one line's end to
                // the next line's start.
                if (lineIndex > 0)
                {
                    if (clearEdgeOrder == 1 || clearEdgeOrder == 2)
                    {
                        Vector3 previous = machinePositions[machinePositions.Count - 1].Point;
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(previous.X, safePoint.Y, previous.Z), SpeedType.Safe, false, 0));

                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(lineFirst.X, safePoint.Y, previous.Z), SpeedType.Safe, false, 0));

                        machinePositions.Add(new MachiningSpeedPoint(lineFirst, SpeedType.Worktable, false, 0));
                    }
                }
                edgeLine.ForEach(delegate (Vector3 edgePoint)
                {
                    machinePositions.Add(new MachiningSpeedPoint(edgePoint, SpeedType.MillingSideSlideClearEdge, false, camParam.ClearEdgeSpeed));
                });

                // After the last clear-edge line the tool retracts to the safe line at Z=0, ready
                // for the offset paths.
                if (lineIndex == clearEdgeLines.Count - 1)
                {
                    Vector3 lineEndPoint = machinePositions[machinePositions.Count - 1].Point;
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(lineEndPoint.X, safePoint.Y, 0), SpeedType.Safe, false, 0));
                }

            }

            List<MachiningSpeedPoint> brokenPoints = new List<MachiningSpeedPoint>();

            if (hasBrokenSkin)
            {
                // With clear-edge lines present, the plunge ends are ordered so the second plunge
                // is at the X nearer the first clear-edge point.
                List<Vector2> brokenEnds = new List<Vector2>() { startPoint, endPoint };
                if (clearEdgeLines.Count > 0)
                {
                    Vector3 firstPoint = machinePositions[0].Point;
                    if (Math.Abs(firstPoint.X - brokenEnds[0].X) < Math.Abs(firstPoint.X - brokenEnds[1].X))
                    {
                        brokenEnds.Reverse();
                    }
                }

                double brokenOffset = toolRadius;
                if (curFace != OperatePlaneFlags.ENM_POSITIVE_Z_AXIS &&
                curFace != OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS && direction == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
                {
                    brokenOffset = -toolRadius;
                }
                Vector2 brokenBase = GeoMathUtil.MovePointAlongVector(startPoint, -sideVector, brokenLen);
                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(brokenEnds[0].X, safePoint.Y, 0), SpeedType.Safe, false, 0));

                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(brokenEnds[0].X, brokenBase.Y + brokenOffset, 0), SpeedType.BreakWorktable, false, camParam.BrokenSkinSpeed));

                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(brokenEnds[0].X, safePoint.Y, 0), SpeedType.Safe, false, 0));

                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(brokenEnds[1].X, safePoint.Y, 0), SpeedType.Safe, false, 0));

                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(brokenEnds[1].X, brokenBase.Y + brokenOffset, 0), SpeedType.BreakWorktable, false, camParam.BrokenSkinSpeed));

                // When clear-edge lines follow, the final retract is left out, and the tool goes
                // from the second plunge straight into the first clear-edge line.
                if (clearEdgeLines.Count < 1)
                {
                    brokenPoints.Add(new MachiningSpeedPoint(new Vector3(brokenEnds[1].X, safePoint.Y, 0), SpeedType.Safe, false, 0));
                }
            }

            machinePositions.InsertRange(0, brokenPoints);
            // On the positive-Z face only, the forward/backward setting is swapped; other values
            // pass through unchanged.
            int millingOrder = slotParam.ForwardOrBackwardMilling;
            if (curFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS) // 逆时针加工
            {
                switch (millingOrder)
                {
                    case 1:
                        millingOrder = 2;
                        break;
                    case 2:
                        millingOrder = 1;
                        break;
                    default:

                        break;
                }
            }

            // Mode 0 alternates the direction of successive offset paths; mode 2 reverses every
            // path; mode 1 keeps them. Only the first path, and later paths in modes 1 and 2, get
            // a retract, traverse and Worktable re-entry.
            for (int pathIndex = 0; pathIndex < offsetPaths.Count; pathIndex++)
            {
                List<Vector3> offsetPath = offsetPaths[pathIndex];
                if (millingOrder == 0)
                {
                    if (pathIndex % 2 == 1)
                    {
                        offsetPath.Reverse();
                    }
                }
                else if (millingOrder == 2)
                {
                    offsetPath.Reverse();
                }
                Vector3 pathFirst = offsetPath[0];
                if (pathIndex == 0)
                {
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(pathFirst.X, safePoint.Y, pathFirst.Z), SpeedType.Safe, false, 0));
                    machinePositions.Add(new MachiningSpeedPoint(pathFirst, SpeedType.Worktable, false, 0));
                }
                else if (millingOrder == 1 || millingOrder == 2)
                {
                    Vector3 previous = machinePositions[machinePositions.Count - 1].Point;

                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(previous.X, safePoint.Y, previous.Z), SpeedType.Safe, false, 0));
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(pathFirst.X, safePoint.Y, previous.Z), SpeedType.Safe, false, 0));
                    machinePositions.Add(new MachiningSpeedPoint(pathFirst, SpeedType.Worktable, false, 0));// 此点仅快移至。
                }

                offsetPath.ForEach(delegate (Vector3 pathPoint)
                {
                    // The contour points are cut at the tool's milling speed.
                    machinePositions.Add(new MachiningSpeedPoint(pathPoint, SpeedType.Milling, false, Tool.MachingSpeed));
                });
            }

            Vector3 lastPosition = machinePositions[machinePositions.Count - 1].Point;

            // A final retract to the safe line closes the template that is replayed at each depth.
            machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPosition.X, safePoint.Y, lastPosition.Z), SpeedType.Safe, false, 0));

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();

            double slotDepth = camParam.Depth;

            double safeDist = Tool.SafeDist;

            // Each pass replays the whole template (plunges, clear-edge lines, offsets) at the new
            // depth. Template Z is dropped and CanXYZGanged is set false on every copy.
            if (machinePositions.Count > 0)
            {
                // 多刀切削.
                double currentDepth = 0;

                double cutDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, isSideFace, false, this.AdvanceEnable, this.AdvanceSetting);

                double firstDepth = cutDepth;
                if (this.AdvanceEnable && this.AdvanceSetting != null
                    && this.AdvanceSetting.FirstMachingDepth > 0
                    && this.AdvanceSetting.FirstMachingDepth < this.AdvanceSetting.SingleMaxMachingDepth)
                {
                    firstDepth = this.AdvanceSetting.FirstMachingDepth;
                }

                int passCount = 1;
                if (slotDepth > firstDepth)
                {
                    passCount += (int)Math.Ceiling((slotDepth - firstDepth) / cutDepth);
                }


                Vector3 safeOffset = new Vector3(0, 0, safeDist);

                for (int pass = 0; pass < passCount; pass++)
                {
                    if (pass == 0)
                    {
                        currentDepth = currentDepth + firstDepth;
                    }
                    else
                    {
                        currentDepth = currentDepth + cutDepth;
                    }
                    if (currentDepth > slotDepth) // 如果大于最大切削深度 等于最大切削深度
                    {
                        currentDepth = slotDepth;
                    }

                    Vector3 zCoor = new Vector3(0, 0, -currentDepth);
                    machinePositions.ForEach(delegate(MachiningSpeedPoint p)
                    {
                        machinePositionsResult.Add(new MachiningSpeedPoint(
                             new Vector3(p.Point.X, p.Point.Y, 0) + zCoor,
                             p.SpeedType, false, p.MillingSpeed));
                    });
                }

                // One safe-height point is added before all passes and one after them; between
                // passes the tool stays at depth, moving along the safe line.
                Vector3 positionFirst = machinePositions[0].Point;
                machinePositionsResult.Insert(0, new MachiningSpeedPoint(new Vector3(positionFirst.X, positionFirst.Y, 0) + safeOffset, SpeedType.Safe, false, 0));
                Vector3 positionLast = machinePositions[machinePositions.Count - 1].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(positionLast.X, positionLast.Y, 0) + safeOffset, SpeedType.Safe, false, 0));
            }


            Vector3 zOffset = new Vector3(0, 0, 0);

            int zSign = 1;
            OperatePlaneFlags camFace = camParam.CurFace;
            double panelThickness = rotatedPanel.Thickness;
            double panelMaxX = rotatedPanel.MaxX;
            double panelMinX = rotatedPanel.MinX;
            double panelMaxY = rotatedPanel.MaxY;
            double panelMinY = rotatedPanel.MinY;
            double panelLength = rotatedPanel.Length;
            double panelWidth = rotatedPanel.Width;

            // Same face mapping as in ring milling: top faces are shifted by the thickness, bottom
            // faces have Z flipped, then points are rotated back to the real Direction.
            if (camFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS
                    || camFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                if (camFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS)
                {
                    zOffset = new Vector3(0, 0, panelThickness);
                    zSign = 1;
                }
                else if (camFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
                {
                    zOffset = new Vector3(0, 0, 0);
                    zSign = -1;
                }

                for (int index = 0; index < machinePositionsResult.Count; index++)
                {
                    Vector3 original = machinePositionsResult[index].Point;

                    Vector3 moved = new Vector3(original.X, original.Y, zSign * original.Z) + zOffset;
                    machinePositionsResult[index] = new MachiningSpeedPoint(moved, machinePositionsResult[index].SpeedType,
                                        machinePositionsResult[index].CanXYZGanged, machinePositionsResult[index].MillingSpeed);
                }

                if (direction != OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
                {
                    Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> rotateResult =
                        RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.ENM_POSITIVE_Y_AXIS, direction), rotatedPanel, machinePositionsResult);
                    machinePositionsResult = rotateResult.Item2;
                }

                return machinePositionsResult;
            }
            else
            {
                // Side faces are mapped through the same plane offset and
                // GetVector3FromVertexByFaceNormal call as in ring milling.
                double offsetDistance = camParam.OffsetDistance; //自定义的偏移值, 不一定等于param.OffsetDistance.
                List<MachiningSpeedPoint> facePoints = new List<MachiningSpeedPoint>();
                double faceOffset = 0;
                switch (curFace)
                {
                    case OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS:
                        faceOffset = panelSimple.MinY + offsetDistance;
                        break;
                    case OperatePlaneFlags.ENM_POSITIVE_Y_AXIS:
                        faceOffset = panelSimple.MaxY - offsetDistance;
                        break;
                    case OperatePlaneFlags.ENM_NEGATIVE_X_AXIS:
                        faceOffset = panelSimple.MinX + offsetDistance;
                        break;
                    case OperatePlaneFlags.ENM_POSITIVE_X_AXIS:
                        faceOffset = panelSimple.MaxX - offsetDistance;
                        break;
                    default:
                        break;
                }
                foreach (var resultPoint in machinePositionsResult)
                {
                    var point2D = new Vector2(resultPoint.Point.X, resultPoint.Point.Y);
                    var facePoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(viewFace, curFace, faceOffset, 0, point2D, resultPoint.Point.Z,
                               panelMinX, panelMinY, panelMaxX, panelMaxY,
                               panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY,
                               panelWidth, panelLength);
                    facePoints.Add(new MachiningSpeedPoint(new Vector3(facePoint.X, facePoint.Y, facePoint.Z), resultPoint.SpeedType, resultPoint.CanXYZGanged, resultPoint.MillingSpeed));
                }
                return facePoints;
            }
        }

        /// <summary>
        /// 获取正/反铣削（沿轮廓铣削）点集合（允许旋转）
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsClearEdge()
        {
            // Makes one contour pass per depth. There are no broken-skin plunges, no clear-edge
            // lines and no inner offsets.
            SpecialSlotParam slotParam = (SpecialSlotParam)this.ParamSource;

            OperatePlaneFlags direction = slotParam.Direction;
            OperatePlaneFlags curFace = slotParam.CurFace;

            OperatePlaneFlags viewFace = direction;
            bool isSideFace = false;
            if (curFace == OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS || curFace == OperatePlaneFlags.ENM_POSITIVE_Y_AXIS ||
              curFace == OperatePlaneFlags.ENM_NEGATIVE_X_AXIS || curFace == OperatePlaneFlags.ENM_POSITIVE_X_AXIS)
                isSideFace = true;
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> vertexResult = null;
            if (curFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS
                || curFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                viewFace = OperatePlaneFlags.ENM_POSITIVE_Y_AXIS;
                vertexResult = GetVertexesFromParam(SpacialSlotViewVertexType.PrimaryCurve, viewFace);

            }
            else
            {
                viewFace = OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS;
                vertexResult = GetVertexesFromParam(SpacialSlotViewVertexType.PrimaryCurve, viewFace);
            }

            var vertexes = vertexResult.Item2;
            List<Vector3> polyline = GeoMapHelper.LwPolylineToPolyline(vertexResult.Item2, false, true);
            var rotatedPanel = vertexResult.Item1;

            SpecialSlotParam camParam = (SpecialSlotParam)vertexResult.Item3;
            Vector2 sideVector = new Vector2(0, 1);
            if (curFace != OperatePlaneFlags.ENM_POSITIVE_Z_AXIS &&
               curFace != OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS && direction == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                sideVector = new Vector2(0, -1);
            }
            if (!GeoMathUtil.IsPolygonAntiClockWise(polyline))
            {
                polyline.Reverse();// 使轮廓按逆时针运作.
            }
            double toolDiameter = Tool.Diameter;
            // The first vertex, an edge point, is used unmoved; only its safe-line Y is needed
            // here.
            Vector2 startPoint = vertexes[0].Position;
            double avoidDistance = CommonHelper.GetSideAvoidDistance(Tool, paramStation, true);

            Vector2 safePoint = GeoMathUtil.MovePointAlongVector(startPoint, sideVector, avoidDistance);

            NceCrcHelper.NceCrcApi.crc_t crcType = NceCrcHelper.NceCrcApi.crc_t.RADIUS_RIGHT;
            // The outline is offset by the tool radius with right compensation, so the tool
            // follows the slot walls from the inside.
            List<Vector3> offsetPath = GeoMathUtil.PoylinePtVsDoCrc(polyline, crcType, toolDiameter / 2, NceCrcHelper.NceCrcApi.insert_t.LINE, false);

            // The positive-Z swap matches the plunge strategy. After it only mode 2 reverses the
            // path; modes 0 and 1 keep it.
            int millingOrder = slotParam.ForwardOrBackwardMilling;
            if (curFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS)
            {
                switch (millingOrder)
                {
                    case 1:
                        millingOrder = 2;
                        break;
                    case 2:
                        millingOrder = 1;
                        break;
                    default:

                        break;
                }
            }
            if (millingOrder == 2)
            {
                offsetPath.Reverse();
            }

            // Template: approach on the safe line, Worktable to the path start, the contour at
            // milling speed, and a retract to the safe line.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            Vector3 pathFirst = offsetPath[0];
            machinePositions.Add(new MachiningSpeedPoint(new Vector3(pathFirst.X, safePoint.Y, pathFirst.Z), SpeedType.Safe, false, 0));
            machinePositions.Add(new MachiningSpeedPoint(pathFirst, SpeedType.Worktable, false, 0));
            offsetPath.ForEach(delegate (Vector3 pathPoint)
            {
                machinePositions.Add(new MachiningSpeedPoint(pathPoint, SpeedType.Milling, false, Tool.MachingSpeed));
            });
            Vector3 pathLast = offsetPath[offsetPath.Count - 1];
            machinePositions.Add(new MachiningSpeedPoint(new Vector3(pathLast.X, safePoint.Y, pathLast.Z), SpeedType.Safe, false, 0));

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();

            double slotDepth = camParam.Depth;

            double safeDist = Tool.SafeDist;

            if (machinePositions.Count > 0)
            {
                // 多刀切削.
                double currentDepth = 0;

                double cutDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, isSideFace, false, this.AdvanceEnable, this.AdvanceSetting);

                double firstDepth = cutDepth;
                if (this.AdvanceEnable && this.AdvanceSetting != null
                    && this.AdvanceSetting.FirstMachingDepth > 0
                    && this.AdvanceSetting.FirstMachingDepth < this.AdvanceSetting.SingleMaxMachingDepth)
                {
                    firstDepth = this.AdvanceSetting.FirstMachingDepth;
                }

                int passCount = 1;
                if (slotDepth > firstDepth)
                {
                    passCount += (int)Math.Ceiling((slotDepth - firstDepth) / cutDepth);
                }


                Vector3 safeOffset = new Vector3(0, 0, safeDist);


                for (int pass = 0; pass < passCount; pass++)
                {
                    if (pass == 0)
                    {
                        currentDepth = currentDepth + firstDepth;
                    }
                    else
                    {
                        currentDepth = currentDepth + cutDepth;
                    }
                    if (currentDepth > slotDepth) // 如果大于最大切削深度 等于最大切削深度
                    {
                        currentDepth = slotDepth;
                    }

                    Vector3 zCoor = new Vector3(0, 0, -currentDepth);
                    // Unlike the plunge strategy, each pass here first rises to safe height over
                    // the previous end, then moves above the template start, so the tool leaves
                    // the surface between depths.
                    if (machinePositionsResult.Count > 0)
                    {
                        Vector3 previous = machinePositionsResult[machinePositionsResult.Count - 1].Point;
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(previous.X, previous.Y, 0) + safeOffset,
                                      SpeedType.Safe, false, 0));
                    }
                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + safeOffset,
                                      SpeedType.Safe, false, 0));

                    machinePositions.ForEach(delegate (MachiningSpeedPoint p)
                    {
                        machinePositionsResult.Add(new MachiningSpeedPoint(
                             new Vector3(p.Point.X, p.Point.Y, 0) + zCoor,
                             p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                    });
                }

                // A last safe-height point over the template's end finishes the path.
                Vector3 positionLast = machinePositions[machinePositions.Count - 1].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(positionLast.X, positionLast.Y, 0) + safeOffset, SpeedType.Safe, false, 0));
            }


            Vector3 zOffset = new Vector3(0, 0, 0);

            int zSign = 1;
            OperatePlaneFlags camFace = camParam.CurFace;
            double panelThickness = rotatedPanel.Thickness;
            double panelMaxX = rotatedPanel.MaxX;
            double panelMinX = rotatedPanel.MinX;
            double panelMaxY = rotatedPanel.MaxY;
            double panelMinY = rotatedPanel.MinY;
            double panelLength = rotatedPanel.Length;
            double panelWidth = rotatedPanel.Width;

            if (camFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS
                    || camFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
            {
                if (camFace == OperatePlaneFlags.ENM_POSITIVE_Z_AXIS)
                {
                    zOffset = new Vector3(0, 0, panelThickness);
                    zSign = 1;
                }
                else if (camFace == OperatePlaneFlags.ENM_NEGATIVE_Z_AXIS)
                {
                    zOffset = new Vector3(0, 0, 0);
                    zSign = -1;
                }

                for (int index = 0; index < machinePositionsResult.Count; index++)
                {
                    Vector3 original = machinePositionsResult[index].Point;

                    Vector3 moved = new Vector3(original.X, original.Y, zSign * original.Z) + zOffset;
                    machinePositionsResult[index] = new MachiningSpeedPoint(moved, machinePositionsResult[index].SpeedType,
                                        machinePositionsResult[index].CanXYZGanged, machinePositionsResult[index].MillingSpeed);
                }

                // The rotation back uses the angle from positive Y to the Direction held by
                // slotBase.ParamObj.
                if (direction != OperatePlaneFlags.ENM_POSITIVE_Y_AXIS)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.ENM_POSITIVE_Y_AXIS, slotBase.ParamObj.Direction);
                    Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> rotateResult =
                        RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, rotatedPanel, machinePositionsResult);
                    machinePositionsResult = rotateResult.Item2;
                }

                return machinePositionsResult;
            }
            else
            {
                // Side faces use the same plane offset and face mapping as the other two
                // strategies.
                double offsetDistance = camParam.OffsetDistance; //自定义的偏移值, 不一定等于param.OffsetDistance.
                List<MachiningSpeedPoint> facePoints = new List<MachiningSpeedPoint>();
                double faceOffset = 0;
                switch (curFace)
                {
                    case OperatePlaneFlags.ENM_NEGATIVE_Y_AXIS:
                        {
                            faceOffset = panelSimple.MinY + offsetDistance;
                        }
                        break;
                    case OperatePlaneFlags.ENM_POSITIVE_Y_AXIS:
                        {
                            faceOffset = panelSimple.MaxY - offsetDistance;
                        }
                        break;
                    case OperatePlaneFlags.ENM_NEGATIVE_X_AXIS:
                        {
                            faceOffset = panelSimple.MinX + offsetDistance;
                        }
                        break;
                    case OperatePlaneFlags.ENM_POSITIVE_X_AXIS:
                        {
                            faceOffset = panelSimple.MaxX - offsetDistance;
                        }
                        break;
                    default:
                        break;
                }
                foreach (var resultPoint in machinePositionsResult)
                {
                    var point2D = new Vector2(resultPoint.Point.X, resultPoint.Point.Y);
                    var facePoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(viewFace, curFace, faceOffset, 0, point2D, resultPoint.Point.Z,
                               panelMinX, panelMinY, panelMaxX, panelMaxY,
                               panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY,
                               panelWidth, panelLength);
                    facePoints.Add(new MachiningSpeedPoint(new Vector3(facePoint.X, facePoint.Y, facePoint.Z), resultPoint.SpeedType, resultPoint.CanXYZGanged, resultPoint.MillingSpeed));
                }

                return facePoints;
            }
        }
    }
}
