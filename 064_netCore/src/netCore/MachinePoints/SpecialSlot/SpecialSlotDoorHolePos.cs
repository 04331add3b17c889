/*
 * Turns a door-lock hole parameter into a list of machining points for a panel, choosing a path by
 * the hole's face. Holes on the top or bottom face go through GetVertexesFromParam. It rotates
 * copies of the panel and the parameter so the hole points Right, builds the rounded outline in
 * GetVertexesFromBackSide, and rotates that outline back to the requested face. Holes on a side
 * face build the outline directly in the face plane. Both paths pass the outline to a DeviceHelper
 * routine for the cutting points, then add a start point above the first point and an exit point
 * offset by half the tool diameter. The side path finally maps its points back into panel
 * coordinates for each face.
 */
using netG;
using System;
using System.Collections.Generic;
using System.Linq;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using netCore.Util;
using netCore.ParamHelper;
using netCore.netMap;
using netHole;
using netDxf.Entities;
using netDxf;

namespace netCore.MachinePoints.SpecialSlot
{
    /// <summary>
    /// 门锁孔加工计算
    /// </summary>
    public class SpecialSlotDoorHolePos : BaseSpecialSlotPos
    {
        /// <summary>
        /// 获取加工点
        /// </summary>
        /// <returns></returns>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // 常用的方向门锁孔在上下表面，带锁孔在侧边
            CDoorHoleParam doorHoleParam = (CDoorHoleParam)ParamSource;
            PanelSimpleForRotate tempPanel = panelSimple;
            // Only Top and Bottom count as surface faces; every other face value, including Front,
            // Back, Left and Right, goes to the side routine.
            if (doorHoleParam.CurFace == OperatePlaneFlags.Top || doorHoleParam.CurFace == OperatePlaneFlags.Bottom)
            {
                return GetMachingPointsNormal();
            }
            else
            {
                return GetMachingPointsNormalSide();
            }
        }



        /// <summary>
        /// 从参数获取点，专门用于计算上下面数据，通过本函数返回的数据可以做后续变换计算，空间点保留和POLYLINE都保留
        /// </summary>
        /// <returns></returns>
        public override Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> GetVertexesFromParam(SpacialSlotViewVertexType VertexType = SpacialSlotViewVertexType.POLYLINE,
                                                                                            OperatePlaneFlags targetFace = OperatePlaneFlags.Right)
        {
            // Stays empty when VertexType is NONE, so a caller can ask for only the rotated panel
            // and parameter.
            List<LwPolylineVertex> tempResult = new List<LwPolylineVertex>();
            // A new panel is built from panelSimple's sizes and bounds, so the rotations below
            // change this copy and leave the shared panelSimple untouched.
            PanelSimpleForRotate tmpPanel = new PanelSimpleForRotate(panelSimple.Length, panelSimple.Width, panelSimple.Thickness, panelSimple.MaxX,
                panelSimple.MinX, panelSimple.MaxY, panelSimple.MinY);
            // Deep copy, so the CurFace, Direction and ArrowFace values overwritten after rotation
            // stay in the returned tuple and ParamSource keeps its own values.
            CDoorHoleParam doorHoleParam = (CDoorHoleParam)ObjectHelper.DeepCopy(ParamSource);
            // 要单独处理，说明面在左右侧面上。刀不是从后面上方下刀的，所以面是上下两面。
            if (doorHoleParam.CurFace == OperatePlaneFlags.Top || doorHoleParam.CurFace == OperatePlaneFlags.Bottom)
            {
                // A top or bottom hole is normalised onto the Right direction; a hole already
                // pointing Right skips the rotation.
                if (doorHoleParam.Direction != OperatePlaneFlags.Right)
                {
                    // Angle that turns the hole's Direction onto Right. The panel is rotated by it
                    // with a null vertex list, and only the rotated panel in Item1 is kept.
                    double tmpDouble = RotatePanel.RotateCommon.GetRangleFromDirection(doorHoleParam.Direction, OperatePlaneFlags.Right);
                    var temp = RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(tmpDouble, tmpPanel, null);
                    tmpPanel = temp.Item1;
                    OperatePlaneFlags tmpCurFace = OperatePlaneFlags.Top;
                    // 根据旋转的偏差修正一下面 arrow面 方向
                    var result = CHoleMath.UpdateFaceArrowDirectionRotateResult(tmpDouble, tmpCurFace, doorHoleParam.CurFace, doorHoleParam.Direction, doorHoleParam.ArrowFace);
                    // Face, direction and arrow face are recomputed for the same angle, so the
                    // parameter agrees with the rotated panel before the outline is built from
                    // both.
                    doorHoleParam.CurFace = result.Item1; doorHoleParam.Direction = result.Item2; doorHoleParam.ArrowFace = result.Item3;
                }
                if (VertexType != SpacialSlotViewVertexType.NONE)
                {
                    // The outline is built in the Right orientation from the rotated panel and the
                    // updated parameter.
                    tempResult = GetVertexesFromBackSide(tmpPanel, doorHoleParam, VertexType, OperatePlaneFlags.Right);
                }
                // A Right target returns the outline as it is; any other target may need one more
                // rotation below.
                if (targetFace == OperatePlaneFlags.Right)
                {
                    return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>(tmpPanel, tempResult, doorHoleParam);
                }
                else
                {
                    // 要再判断一下，是从上下面还是侧面转到侧面
                    if (targetFace != OperatePlaneFlags.Right && doorHoleParam.Direction == OperatePlaneFlags.Right
                        && tempResult.Count > 0)
                    {
                        // Rotates the outline from Right onto targetFace, reusing the rotated
                        // panel. This happens only when the updated Direction is Right and the
                        // outline is not empty; otherwise the Right-oriented outline is returned
                        // unchanged.
                        double tmpDouble = RotatePanel.RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Right, targetFace);
                        tempResult = RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(tmpDouble, tmpPanel, tempResult).Item2;
                    }
                }
            }
            else
            {
                // 要单独处理，说明面在左右侧面上
                // 刀不是从后面上方下刀的，所以面是上下两面。
                if (doorHoleParam.CurFace != OperatePlaneFlags.Left)
                {
                    // Side holes are normalised onto the Left face instead, using the same
                    // panel-only rotation and face, direction and arrow update as the top and
                    // bottom branch.
                    double tmpDouble = RotatePanel.RotateCommon.GetRangleFromDirection(doorHoleParam.CurFace, OperatePlaneFlags.Left);
                    var temp = RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(tmpDouble, tmpPanel, null);
                    tmpPanel = temp.Item1;
                    OperatePlaneFlags tmpCurFace = OperatePlaneFlags.Top;
                    // 根据旋转的偏差修正一下面 arrow面 方向
                    var result = CHoleMath.UpdateFaceArrowDirectionRotateResult(tmpDouble, tmpCurFace, doorHoleParam.CurFace, doorHoleParam.Direction, doorHoleParam.ArrowFace);
                    doorHoleParam.CurFace = result.Item1; doorHoleParam.Direction = result.Item2; doorHoleParam.ArrowFace = result.Item3;
                }
                if (VertexType != SpacialSlotViewVertexType.NONE)
                {
                    // Outline for the side face, built in the Left orientation.
                    tempResult = GetVertexesFromBackSide(tmpPanel, doorHoleParam, VertexType, OperatePlaneFlags.Left);
                }
                if (targetFace == OperatePlaneFlags.Left)
                {
                    return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>(tmpPanel, tempResult, doorHoleParam);
                }
                else
                {
                    // 要再判断一下，是从上下面还是侧面转到侧面
                    if (targetFace != OperatePlaneFlags.Left && doorHoleParam.CurFace == OperatePlaneFlags.Left
                        && tempResult.Count > 0)
                    {
                        // Rotates the outline from Left to targetFace, but only when the updated
                        // CurFace is Left and an outline exists.
                        double tmpDouble = RotatePanel.RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Left, targetFace);
                        tempResult = RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(tmpDouble, tmpPanel, tempResult).Item2;
                    }
                }
            }
            // Reached when a target other than the normalised face was requested; Item3 is the
            // updated parameter copy, typed as object.
            return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>(tmpPanel, tempResult, doorHoleParam);
        }

        /// <summary>
        /// 从参数部分计算图形点，计算的像是后面看上去的图形
        /// 由于调用GetVertexesFromBackSide时候，tempPanel和tempParam已经处理过方向变化因素
        /// 所以主体计算中不需要再考虑方向因素
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, object tempParam, SpacialSlotViewVertexType VertexType, OperatePlaneFlags targetFace = OperatePlaneFlags.Right)
        {
            // tempParam must be a CDoorHoleParam; any other type throws InvalidCastException at
            // this cast.
            CDoorHoleParam doorHoleParam = (CDoorHoleParam)tempParam;
            double length = doorHoleParam.Length;
            double width = doorHoleParam.Width;
            double radius = doorHoleParam.Radius;
            // Length and width are raised to at least the diameter so the rounded corners fit. For
            // example, Length 10 with Radius 8 becomes 16. Only the top and bottom branch uses
            // these raised values.
            if (length < radius * 2)
            {
                length = radius * 2;
            }
            if (width < radius * 2)
            {
                width = radius * 2;
            }
            List<LwPolylineVertex> result = new List<LwPolylineVertex>();
            if (doorHoleParam.CurFace == OperatePlaneFlags.Top || doorHoleParam.CurFace == OperatePlaneFlags.Bottom)
            {
                Vector3 center = GetCenterForDoorHole(tempPanel, doorHoleParam);
                // Flattened to the Z=0 plane so that the outline is two-dimensional.
                center.Z = 0;
                double tmpLength = length;
                double tmpWidth = width;
                // A Front or Back direction swaps the two sizes passed to the outline builder, so
                // 40 by 20 is passed as 20 by 40.
                if (doorHoleParam.Direction == OperatePlaneFlags.Front || doorHoleParam.Direction == OperatePlaneFlags.Back)
                {
                    tmpLength = width;
                    tmpWidth = length;
                }
                result = LineHelper.GetLwPolylineVertex(tmpLength, tmpWidth, radius, center);
            }
            else
            {
                // Side faces use the raw Length and Width. The 3D centre is projected onto the
                // face plane: X and Z for Left and Right faces, Y and Z for Front and Back faces.
                Vector3 center = ParamToDoorHole.GetCenterForDoorHole(doorHoleParam, tempPanel.Thickness, tempPanel.MaxX, tempPanel.MinX, tempPanel.MaxY, tempPanel.MinY);
                double tmpLength = doorHoleParam.Length;
                double tmpWidth = doorHoleParam.Width;
                Vector3 center2D = new Vector3(center.X, center.Z, 0);
                if (doorHoleParam.CurFace == OperatePlaneFlags.Front || doorHoleParam.CurFace == OperatePlaneFlags.Back)
                {
                    center2D = new Vector3(center.Y, center.Z, 0);
                }
                result = LineHelper.GetLwPolylineVertex(tmpLength, tmpWidth, radius, center2D);
            }
            return result;
        }



        /// <summary>
        /// 获取锁孔中心，该中心是在上下平面Z=0的平面内
        /// </summary>
        /// <param name="tempPanel"></param>
        /// <param name="doorHoleParam"></param>
        /// <returns></returns>
        private Vector3 GetCenterForDoorHole(PanelSimpleForRotate tempPanel, CDoorHoleParam doorHoleParam)
        {
            // Uses the given panel's thickness and X/Y bounds, so when a rotated panel copy is
            // passed, the centre follows that copy.
            return ParamToDoorHole.GetCenterForDoorHole(doorHoleParam, tempPanel.Thickness, tempPanel.MaxX, tempPanel.MinX, tempPanel.MaxY, tempPanel.MinY);
        }

        /// <summary>
        /// 根据常见面的孔参数获加工数据
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsNormal()
        {
            CDoorHoleParam doorHoleParam = (CDoorHoleParam)ParamSource;
            PanelSimpleForRotate tempPanel = panelSimple;
            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
            double length = doorHoleParam.Length;
            double width = doorHoleParam.Width;
            double radius = doorHoleParam.Radius;
            if (width < radius * 2)
            {
                width = radius * 2;
            }
            // The hole's own direction becomes the target face for GetVertexesFromParam. The
            // outline is therefore normalised to Right and then rotated back into that direction.
            OperatePlaneFlags tmpDirection = doorHoleParam.Direction;
            Vector3 centerForDoorHole = Vector3.NaN;
            // 门锁孔是在上下表面
            CDoorHoleParam tempParam = doorHoleParam;
            List<LwPolylineVertex> resultVertex = new List<LwPolylineVertex>();
            // Centre taken from the unrotated panelSimple. It is passed to the helper and also
            // serves as the direction target for the exit point.
            centerForDoorHole = GetCenterForDoorHole(tempPanel, doorHoleParam);
            // 实际加工时候的坐标系应该是下面的
            var tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.ALL, tmpDirection);
            if (tempResult != null)
            {
                resultVertex = tempResult.Item2;
            }
            // An empty outline produces an empty point list instead of a toolpath.
            if (resultVertex == null || resultVertex.Count == 0)
            {
                return new List<MachiningSpeedPoint>();
            }
            // mmp里通用的代码
            List<Vector3> polyLine = resultVertex.LwPolylineToPolyline(true);
            // Bounding box of the outline: the X span is passed to the helper as width and the Y
            // span as length.
            double polylineMaxX = polyLine.Max(o => o.X);
            double polylineMinX = polyLine.Min(o => o.X);
            double polylineMaxY = polyLine.Max(o => o.Y);
            double polylineMinY = polyLine.Min(o => o.Y);
            double tmpWidth = (polylineMaxX - polylineMinX);
            double tmpLength = (polylineMaxY - polylineMinY);

            double thickness = tempPanel.Thickness;
            double centerSurfaceZ = tempPanel.Thickness;
            // Surface Z is the panel top (Thickness) for a Top hole and 0 for a Bottom hole. The
            // helper's over-depth argument is fixed at 0.
            if (tempParam.CurFace == OperatePlaneFlags.Top)
            {
                centerSurfaceZ = panelSimple.Thickness;
            }
            else
            {
                centerSurfaceZ = 0;
            }
            // 由于centerSurfaceZ此时的考量是不是允许超深加工，所以下面的函数对超深特意用0，以保证逻辑清晰
            result = DeviceHelper.GetCircularMachingPointsForUpDown(centerForDoorHole, 0, polyLine, tempParam.Depth, Tool, tmpWidth, tmpLength, true, paramStation, centerSurfaceZ);
            #region 拼加工点数据，首先加入起刀点，和结束点
            // 整个加工下刀平面为Z正，实际上还是在下面加工的
            // 参考点计算时候的考虑
            Vector3 startPosXYZ = new Vector3(0, 0, thickness + Tool.SafeDist);
            // 整个SingleSlotPos类，基本都是按照下刀的z向上加工
            // centerTopZ是用来考虑超深加工留量的
            if (tempParam.CurFace == OperatePlaneFlags.Bottom)
            {
                // 下刀深度实际是Z几这里不考虑，因为essentials的z值会给成负数，为了能让下刀深度正常，这里做下调整
                startPosXYZ = new Vector3(0, 0, -Tool.SafeDist);
            }
            // Start point at the first cutting point's XY, raised to the safe height. With
            // Thickness 18 and SafeDist 5, Z is 23 for a Top hole and -5 for a Bottom hole.
            // result[0] is read directly, so the helper must return at least one point.
            Vector3 startPos = new Vector3(result[0].Point.X, result[0].Point.Y, 0) + startPosXYZ;
            // Inserted at index 0 as a MOVE, so the tool approaches before the first cut.
            result.Insert(0, new MachiningSpeedPoint(startPos, SpeedType.MOVE, true, Tool.MachingSpeed));
            // 加工完成点，从最后一个点沿着刀轨方向延伸一个刀半径的距离
            Vector2 exendPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(result[result.Count - 1].Point.X, result[result.Count - 1].Point.Y), new Vector2(centerForDoorHole.X, centerForDoorHole.Y), (double)Tool.Diameter / 2);
            // 但这里还是抬刀离开表面，所以使用centerSurfaceZ，在下面和侧面相似函数有差异不要统一
            Vector3 endPosXYZ = new Vector3(0, 0, thickness + Tool.SafeDist);
            // 整个SingleSlotPos类，基本都是按照下刀的z向上加工
            // centerTopZ是用来考虑超深加工留量的
            if (tempParam.CurFace == OperatePlaneFlags.Bottom)
            {
                // 下刀深度实际是Z几这里不考虑，因为essentials的z值会给成负数，这里如果给成x+，实际是抬刀时候用
                // 要兼容一下
                endPosXYZ = new Vector3(0, 0, -Tool.SafeDist);
            }
            // Exit point: the extended XY, found from the last cutting point and the hole centre
            // at half the tool diameter, lifted to the same safe height as the start point.
            Vector3 finalBoundryPointVector3 = new Vector3(exendPoint.X, exendPoint.Y, 0) + endPosXYZ;
            // Appended as the final MOVE, so the list runs start point, cutting points, exit
            // point.
            result.Add(new MachiningSpeedPoint(finalBoundryPointVector3, SpeedType.MOVE, true, Tool.MachingSpeed));
            #endregion
            return result;
        }

        /// <summary>
        /// 侧面孔计算参数
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsNormalSide()
        {
            CDoorHoleParam doorHoleParam = (CDoorHoleParam)ParamSource;
            PanelSimpleForRotate tempPanel = panelSimple;
            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
            double length = doorHoleParam.Length;
            double width = doorHoleParam.Width;
            double radius = doorHoleParam.Radius;
            if (width < radius * 2)
            {
                width = radius * 2;
            }
            OperatePlaneFlags tmpDirection = doorHoleParam.Direction;
            Vector3 centerForDoorHole = Vector3.NaN;
            CDoorHoleParam tempParam = doorHoleParam;
            // Centre taken from panelSimple without any rotation. tmpPos is reused at the end as
            // the origin for mapping the points back into 3D.
            Vector3 tmpPos = ParamToDoorHole.GetCenterForDoorHole(doorHoleParam, panelSimple.Thickness, panelSimple.MaxX, panelSimple.MinX, panelSimple.MaxY, panelSimple.MinY);
            double tmpLength = doorHoleParam.Length;
            double tmpWidth = doorHoleParam.Width;
            // 在上下面看时候，X值和越小，越往右，而Y值越大越往上，符合直接调换
            Vector3 center2D = new Vector3(tmpPos.X, tmpPos.Z, 0);
            // Front and Back faces use panel Y as the outline's X, while Left and Right faces use
            // panel X. The same split decides the mapping at the end of this method.
            if (doorHoleParam.CurFace == OperatePlaneFlags.Front || doorHoleParam.CurFace == OperatePlaneFlags.Back)
            {
                center2D = new Vector3(tmpPos.Y, tmpPos.Z, 0);
            }
            centerForDoorHole = center2D;
            // The outline is built directly in the face plane, without the rotation step that
            // GetVertexesFromParam applies.
            List<LwPolylineVertex> resultVertex = LineHelper.GetLwPolylineVertex(tmpLength, tmpWidth, radius, center2D);
            if (resultVertex == null || resultVertex.Count == 0)
            {
                return new List<MachiningSpeedPoint>();
            }
            // mmp里通用的代码
            List<Vector3> polyLine = resultVertex.LwPolylineToPolyline(true);
            // Bounding box spans of the outline, passed to the side helper as length and width.
            double polylineMaxX = polyLine.Max(o => o.X);
            double polylineMinX = polyLine.Min(o => o.X);
            double polylineMaxY = polyLine.Max(o => o.Y);
            double polylineMinY = polyLine.Min(o => o.Y);
            double length3D = (polylineMaxX - polylineMinX);
            double width3D = polylineMaxY - polylineMinY;

            double thickness = tempPanel.Thickness;
            // Passed as true for every side face; the panel thickness is passed as the 2D width,
            // together with the Advance settings.
            bool isLeftRightFace = true;
            double width2D = tempPanel.Thickness;
            // centerForDoorHole holds the hole centre in the outline plane. It is passed as it is, and the
            // exit point below uses its X and Y as the direction target.
            result = DeviceHelper.GetCircularMachingPointsForSide(centerForDoorHole, polyLine,  tempParam.Depth, Tool, length3D, width3D,
                isLeftRightFace, paramStation, width2D, this.AdvanceEnable, this.AdvanceSetting
                );
            // 所有拿到的点都要在Z方向乘以-1
            for (int i = 0; i < result.Count; i++)
            {
                // Every returned Z is negated before the start and end points are added, so 12
                // becomes -12. The updated element is written back into the list.
                var temp = result[i]; temp.UpdateZValue(result[i].Point.Z * -1);
                result[i] = temp;
            }
            #region 拼加工点数据，首先加入起刀点，和结束点
            // 整个加工下刀平面为Z正，实际上还是在下面加工的
            Vector3 startPosXYZ = new Vector3(0, 0, Tool.SafeDist);
            // Start point at the first point's XY with Z = SafeDist. Z here is measured from the
            // face, not from the panel thickness, because the final mapping adds it to tmpPos.
            Vector3 startPos = new Vector3(result[0].Point.X, result[0].Point.Y, 0) + startPosXYZ;
            result.Insert(0, new MachiningSpeedPoint(startPos, SpeedType.MOVE, true, Tool.MachingSpeed));
            // 加工完成点，从最后一个点沿着刀轨方向延伸一个刀半径的距离
            Vector2 exendPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(result[result.Count - 1].Point.X, result[result.Count - 1].Point.Y), new Vector2(centerForDoorHole.X, centerForDoorHole.Y), (double)Tool.Diameter / 2);
            // The first exit point keeps the last cutting point's Z, so the tool moves sideways at
            // depth by half the tool diameter before lifting.
            Vector3 finalBoundryPointVector3 = new Vector3(exendPoint.X, exendPoint.Y, result[result.Count - 1].Point.Z);
            Vector3 endPosXYZ = new Vector3(0, 0, Tool.SafeDist);
            Vector3 endPos = new Vector3(exendPoint.X, exendPoint.Y, 0) + endPosXYZ;
            // 这个的逻辑应该能用，至少point和起始点的z值是相等的
            result.Add(new MachiningSpeedPoint(finalBoundryPointVector3, SpeedType.MOVE, true, Tool.MachingSpeed));
            // Then the tool lifts to SafeDist at the same XY, giving two end points in this path
            // against one in the top and bottom path.
            result.Add(new MachiningSpeedPoint(endPos, SpeedType.MOVE, true, Tool.MachingSpeed));
            #endregion
            #region 前几面还得把坐标信息给反转回去
            List<MachiningSpeedPoint> tmpResult = new List<MachiningSpeedPoint>();
            // Maps each point back into the panel: outline X and Y become panel Y and Z for Front
            // and Back faces. The local Z moves along X from tmpPos.X. With tmpPos.X 600 and
            // SafeDist 5, the start point lands at X 595 on Front and 605 on Back.
            if (doorHoleParam.CurFace == OperatePlaneFlags.Front)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    Vector3 pos = result[i].Point;
                    // The speed argument here is 0, not Tool.MachingSpeed; SpeedType and
                    // CanXYZGanged are carried over unchanged.
                    tmpResult.Add(new MachiningSpeedPoint(new Vector3(tmpPos.X - pos.Z, pos.X, pos.Y),
                        result[i].SpeedType, result[i].CanXYZGanged, 0));
                }
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Back)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    Vector3 pos = result[i].Point;
                    tmpResult.Add(new MachiningSpeedPoint(new Vector3(tmpPos.X + pos.Z, pos.X, pos.Y),
                        result[i].SpeedType, result[i].CanXYZGanged, 0));
                }
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Left)
            {
                // For Left and Right faces, outline X and Y become panel X and Z. Left subtracts
                // the local Z from tmpPos.Y and Right adds it, matching the Front and Back pattern
                // along X.
                for (int i = 0; i < result.Count; i++)
                {
                    Vector3 pos = result[i].Point;
                    tmpResult.Add(new MachiningSpeedPoint(new Vector3(pos.X, tmpPos.Y - pos.Z, pos.Y),
                        result[i].SpeedType, result[i].CanXYZGanged, 0));
                }
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.Right)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    Vector3 pos = result[i].Point;
                    tmpResult.Add(new MachiningSpeedPoint(new Vector3(pos.X, tmpPos.Y + pos.Z, pos.Y),
                        result[i].SpeedType, result[i].CanXYZGanged, 0));
                }
            }
            // A CurFace other than these four leaves tmpResult empty, so the method then returns
            // no points.
            result = tmpResult;
            #endregion
            return result;
        }
    }
}
