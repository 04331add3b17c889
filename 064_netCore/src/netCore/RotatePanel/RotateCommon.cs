/*
 * Rotates rectangular panel geometry in quarter turns, and flips it about Y, for outlines, 3D
 * points, machining points and whole CBasePanel objects. The point methods find the panel's
 * quadrant from its centre, swap length/width and bounds unless the turn is exactly pi, rotate
 * about Z through the origin, and then add the offset from GetDeltaPtvFromRotateAxis, which moves
 * the turned points back into that quadrant. Side-face edge points are lifted into 3D, turned by
 * the angle GetRangleFromDirection gives between two faces, and projected onto the target face.
 * Panel-level methods pass the same kind of offset to CHoleMath.RotatePanel. The remaining helpers
 * detect full-length straight edges, blank tool numbers, and rotate single points given in
 * degrees.
 */
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using netG;
using netCore.netMap;
using netModel.netG;
using netModel.netHole;

namespace netCore.RotatePanel
{
    /// <summary>
    /// Stateless static helpers: the class has no fields, so every method works only on its
    /// arguments.
    /// </summary>
    public class RotateCommon
    {
        /// <summary>
        /// 根据长宽、圆角和角度获得矩形轮廓的顶点
        /// </summary>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="radius"></param>
        /// <param name="rAngle"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetLwPolyLineByLength(double length, double width, double radius, double rAngle)
        {
            // Builds a closed five-vertex rectangle centred on the origin, whose last vertex
            // repeats the first. It rotates every vertex by rAngle and then, for a positive
            // radius, asks GeoMapHelper to round the four corners. rAngle is read in degrees here
            // because it goes to RotatePointAroundCenter.
            System.Collections.Generic.List<LwPolylineVertex> returnValue = new System.Collections.Generic.List<LwPolylineVertex>();
            double lengthHalf = length * 0.5;
            double widthHalf = width * 0.5;
            #region 圆角半径处理
            // The radius is kept just under half of each side so that the corners cannot meet. For
            // example, length 600, width 400 and radius 250 give widthHalf 200, so rad becomes
            // 199.9; lengthHalf 300 then leaves it there.
            double rad = radius;
            if (rad >= (widthHalf))
            {
                rad = widthHalf - 0.1;
            }
            // This second check runs on the already-clamped value, so the smaller half side always
            // wins.
            if (rad >= (lengthHalf))
            {
                rad = lengthHalf - 0.1;
            }
            #endregion

            //点
            LwPolylineVertex position0 = new LwPolylineVertex(-lengthHalf, -widthHalf);
            LwPolylineVertex position1 = new LwPolylineVertex(lengthHalf, -widthHalf);
            LwPolylineVertex position2 = new LwPolylineVertex(lengthHalf, widthHalf);
            LwPolylineVertex position3 = new LwPolylineVertex(-lengthHalf, widthHalf);
            // position4 is a separate instance with position0's coordinates, and it closes the
            // outline.
            LwPolylineVertex position4 = new LwPolylineVertex(-lengthHalf, -widthHalf);

            returnValue.Add(position0);
            returnValue.Add(position1);
            returnValue.Add(position2);
            returnValue.Add(position3);
            returnValue.Add(position4);

            //写入旋转后对应的坐标值
            for (int i = 0; i < returnValue.Count; i++)
            {
                // The rotation is anticlockwise about the origin. It writes into the same vertex
                // objects that position0..position3 reference, so the corner calls below see
                // rotated coordinates.
                returnValue[i].Position = RotatePointAroundCenter(returnValue[i].Position, new Vector2(0, 0), rAngle, true);
            }

            // The test uses the raw radius, but rad, the clamped value, is what gets inserted. A
            // radius of 0 or less skips corner insertion entirely.
            if (radius > 0)
            {
                // Each call receives one of the original vertex objects, which locates its corner
                // in the list. position4 is not passed, so the closing duplicate gets no rounding
                // call of its own.
                GeoMapHelper.InsertRCornerToVertexes(returnValue, position0, rad);
                GeoMapHelper.InsertRCornerToVertexes(returnValue, position1, rad);
                GeoMapHelper.InsertRCornerToVertexes(returnValue, position2, rad);
                GeoMapHelper.InsertRCornerToVertexes(returnValue, position3, rad);

            }
            return returnValue;
        }

        /// <summary>
        /// 根据需要转到的工具台方向与原先的工具台方向获取旋转角度,初始状态为方向2
        /// </summary>
        /// <param name="oldDirection"></param>
        /// <param name="newDirection"></param>
        /// <returns></returns>
        public static double GetRangleFromDirection(OperatePlaneFlags oldDirection, OperatePlaneFlags newDirection)
        {
            // Maps each direction to a quarter-turn count. Direction2 is 0 and Direction1 is 2 in
            // both tables. Direction3 and Direction4 differ between old and new (old: 3→3, 4→1;
            // new: 4→3, 3→1). Any other flag value counts as 0.
            int oldType = 0;
            if (oldDirection == OperatePlaneFlags.Direction2)
            {
                oldType = 0;
            }
            else if (oldDirection == OperatePlaneFlags.Direction1)
            {
                oldType = 2;
            }
            else if (oldDirection == OperatePlaneFlags.Direction3)
            {
                oldType = 3;
            }
            else if (oldDirection == OperatePlaneFlags.Direction4)
            {
                oldType = 1;
            }

            int newType = 0;
            if (newDirection == OperatePlaneFlags.Direction2)
            {
                newType = 0;
            }
            else if (newDirection == OperatePlaneFlags.Direction1)
            {
                newType = 2;
            }
            else if (newDirection == OperatePlaneFlags.Direction4)
            {
                newType = 3;
            }
            else if (newDirection == OperatePlaneFlags.Direction3)
            {
                newType = 1;
            }

            // The sum modulo 4 picks the turn. For example, old Direction1 (2) to new Direction4
            // (3) gives 5 % 4 = 1, a half-pi turn. Old Direction2 to new Direction1 gives 2, which
            // is pi.
            int rangleIndex = (oldType + newType) % 4;
            // The result is in radians and is always one of 0, half pi, pi or 1.5 pi.
            double rAngle = 0;
            if (rangleIndex == 1)
            {
                rAngle = MathHelper.HalfPI;
            }
            else if (rangleIndex == 2)
            {
                rAngle = MathHelper.PI;
            }
            else if (rangleIndex == 3)
            {
                rAngle = ((1.5d) * MathHelper.PI);
            }

            return rAngle;
        }

        /// <summary>Callers of one version rotate only the panel: no outline points.</summary>
        public static Tuple<PanelSimpleForRotate, List<LwPolylineVertex>> GetRotateAngleForLwPolyline(double rAngle, PanelSimpleForRotate oldpanel)
        {
            // Passes an empty list, so only the panel part of the tuple carries data and the point
            // list comes back empty.
            return GetRotateAngleForLwPolyline(rAngle, oldpanel, new List<LwPolylineVertex>());
        }

        /// <summary>
        /// 获取点位信息
        /// </summary>
        /// <param name="rAngle"></param>
        /// <param name="oldpanel"></param>
        /// <param name="listPos"></param>
        /// <returns></returns>
        public static Tuple<PanelSimpleForRotate, List<LwPolylineVertex>> GetRotateAngleForLwPolyline(double rAngle, PanelSimpleForRotate oldpanel,
            List<LwPolylineVertex> listPos)
        {
            // The quadrant comes from the panel centre. X > 0 with Y >= 0 is first, X <= 0 with Y
            // > 0 is second, and X < 0 with Y <= 0 is third. Anything else is fourth, including
            // the origin and points on the negative Y axis.
            netHoleModel.Quadrant curQuadrant = netHoleModel.Quadrant.forth;
            Vector3 center = oldpanel.PanelCenter;
            if (center.Y >= 0 && center.X > 0)
            {
                curQuadrant = netHoleModel.Quadrant.first;
            }
            else if (center.Y > 0 && center.X <= 0)
            {
                curQuadrant = netHoleModel.Quadrant.second;
            }
            else if (center.Y <= 0 && center.X < 0)
            {
                curQuadrant = netHoleModel.Quadrant.third;
            }

            // The old panel stays unmodified, so its bounds are still available for the swap
            // below.
            PanelSimpleForRotate newPanel = new PanelSimpleForRotate(oldpanel.Length, oldpanel.Width, oldpanel.Thickness, oldpanel.MaxX, oldpanel.MinX, oldpanel.MaxY, oldpanel.MinY);

            Vector3 normal = Vector3.UnitZ;
            // The offset is computed from the unswapped length and width. It is added after
            // rotation to shift the turned points back into the quadrant.
            Vector3 Vector = GetDeltaPtvFromRotateAxis(normal, newPanel.Length, newPanel.Width, newPanel.Thickness, curQuadrant, rAngle);
            // This is an exact comparison. Only exactly Math.PI keeps the footprint; every other
            // angle, zero included, swaps length with width and the X bounds with the Y bounds.
            if (!rAngle.Equals(Math.PI))
            {
                newPanel.Length = oldpanel.Width;
                newPanel.Width = oldpanel.Length;
                // coe mirrors the swapped ranges in the second and fourth quadrants. In the first
                // quadrant, X 0..600 and Y 0..400 become X 0..400 and Y 0..600. In the fourth
                // quadrant, X 0..600 and Y -400..0 give new X from 0 and 400 (0..400), and new Y
                // from -600 and 0 (-600..0).
                int coe = 1;
                if (curQuadrant == netHoleModel.Quadrant.second || curQuadrant == netHoleModel.Quadrant.forth)
                {
                    coe = -1;
                }
                newPanel.MaxX = Math.Max(oldpanel.MaxY * coe, oldpanel.MinY * coe);
                newPanel.MinX = Math.Min(oldpanel.MaxY * coe, oldpanel.MinY * coe);
                newPanel.MaxY = Math.Max(oldpanel.MaxX * coe, oldpanel.MinX * coe);
                newPanel.MinY = Math.Min(oldpanel.MaxX * coe, oldpanel.MinX * coe);
            }
            Vector3 temp = Vector3.Zero;
            System.Collections.Generic.List<LwPolylineVertex> listTemp = new System.Collections.Generic.List<LwPolylineVertex>();
            // A null list yields an empty result rather than an exception, because the null test
            // is part of the loop condition.
            for (int i = 0; listPos != null && i < listPos.Count; i++)
            {
                // Only X and Y are copied, and temp.Z stays 0, so the output vertices lie in the
                // XY plane.
                temp.X = listPos[i].Position.X;
                temp.Y = listPos[i].Position.Y;
                // Rotates about the Z axis through the origin by rAngle in radians, then adds the
                // offset. Example, first quadrant, 600 by 400 panel: the point (600, 0) turned by
                // half pi lands at (0, 600), and the offset (400, 0, 0) moves it to (400, 600),
                // inside the swapped X 0..400, Y 0..600.
                Vector3 newposition = MathHelper.RotateAboutAxis(temp, normal, rAngle) + Vector;
                // Each vertex's bulge is carried over unchanged.
                listTemp.Add(new LwPolylineVertex(newposition.X, newposition.Y, listPos[i].Bulge));
            }
            return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>>(newPanel, listTemp);
        }

        /// <summary>
        /// 封边标记位置 对应转到纵切面
        /// </summary>
        /// <param name="oldpanel"></param>
        /// <param name="listPos"></param>
        /// <param name="tempFace"></param>
        /// <param name="targetFace"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetRotateAngleForLwPolylineForSide(PanelSimpleForRotate oldpanel,
            List<LwPolylineVertex> listPos,OperatePlaneFlags tempFace, OperatePlaneFlags targetFace)
        {
            // When the source and target faces are the same, no mapping is needed and an empty
            // list is returned, not a copy of the input.
            if (tempFace == targetFace)
            {
                return new List<LwPolylineVertex>();
            }
            // Edge points are 2D in the face's own plane: the first coordinate runs along the face
            // and the second is height, which becomes Z.
            var maxX = oldpanel.MaxX;
            var minX = oldpanel.MinX;
            var maxY = oldpanel.MaxY;
            var minY = oldpanel.MinY;
            List<Vector3> vectorPos = new List<Vector3>();
            // Direction2 is the max-Y face and Direction1 the min-Y face, so there the point's X
            // stays panel X. Direction3 (min X) and Direction4 (max X) put the point's X on panel
            // Y. GetFacesNoGap uses the same pairing of faces to bounds.
            if (tempFace == OperatePlaneFlags.Direction2)
            {
                foreach( var item in listPos)
                {
                    vectorPos.Add(new Vector3(item.Position.X,maxY,item.Position.Y));
                }
            }
            else if (tempFace == OperatePlaneFlags.Direction1)
            {
                foreach (var item in listPos)
                {
                    vectorPos.Add(new Vector3(item.Position.X, minY, item.Position.Y));
                }
            }
            else if (tempFace == OperatePlaneFlags.Direction3)
            {
                foreach (var item in listPos)
                {
                    vectorPos.Add(new Vector3(minX, item.Position.X, item.Position.Y));
                }
            }
            else if (tempFace == OperatePlaneFlags.Direction4)
            {
                foreach (var item in listPos)
                {
                    vectorPos.Add(new Vector3(maxX, item.Position.X, item.Position.Y));
                }
            }
            // The turn between the faces comes from GetRangleFromDirection, with the source face
            // as old and the target face as new.
            var directionAngle = GetRangleFromDirection(tempFace, targetFace);
            // Only the rotated points are kept; the rotated panel bounds are discarded. Height in
            // Z survives, because the rotation is about Z and the Z-axis offset has Z = 0.
            vectorPos = GetRotateAngleForVector(directionAngle, oldpanel, vectorPos).Item2;
            List<LwPolylineVertex> listTemp = new List<LwPolylineVertex>();
            // If the source face is none of the four directions, no 3D points are made and the
            // counts differ for any non-empty input, so an empty list is returned. Matching counts
            // also keep index i valid for reading listPos bulges.
            if (vectorPos.Count == listPos.Count)
            {
                // Projecting back to 2D takes the coordinate along the target face: X for the
                // Y-faces and Y for the X-faces, with Z as the second coordinate. A target outside
                // the four directions gives an empty list.
                if(targetFace == OperatePlaneFlags.Direction2 || targetFace == OperatePlaneFlags.Direction1)
                {
                    for (int i = 0; i < vectorPos.Count; i++)
                    {
                        listTemp.Add(new LwPolylineVertex(vectorPos[i].X, vectorPos[i].Z, listPos[i].Bulge));
                    }
                }
                else if (targetFace == OperatePlaneFlags.Direction3 || targetFace == OperatePlaneFlags.Direction4)
                {
                    for (int i = 0; i < vectorPos.Count; i++)
                    {
                        listTemp.Add(new LwPolylineVertex(vectorPos[i].Y, vectorPos[i].Z, listPos[i].Bulge));
                    }
                }
            }
            return listTemp;
        }

        /// <summary>
        /// 获取点位信息
        /// </summary>
        /// <param name="rAngle"></param>
        /// <param name="oldpanel"></param>
        /// <param name="listPos"></param>
        /// <returns></returns>
        public static Tuple<PanelSimpleForRotate, System.Collections.Generic.List<Vector3>> GetRotateAngleForVector(double rAngle, PanelSimpleForRotate oldpanel,
            System.Collections.Generic.List<Vector3> listPos)
        {
            // Uses the same quadrant rule, bounds swap and offset as the outline version, but
            // carries full 3D points.
            netHoleModel.Quadrant curQuadrant = netHoleModel.Quadrant.forth;
            Vector3 center = oldpanel.PanelCenter;
            if (center.Y >= 0 && center.X > 0)
            {
                curQuadrant = netHoleModel.Quadrant.first;
            }
            else if (center.Y > 0 && center.X <= 0)
            {
                curQuadrant = netHoleModel.Quadrant.second;
            }
            else if (center.Y <= 0 && center.X < 0)
            {
                curQuadrant = netHoleModel.Quadrant.third;
            }

            PanelSimpleForRotate newPanel = new PanelSimpleForRotate(oldpanel.Length, oldpanel.Width, oldpanel.Thickness, oldpanel.MaxX, oldpanel.MinX, oldpanel.MaxY, oldpanel.MinY);

            Vector3 normal = Vector3.UnitZ;
            Vector3 Vector = GetDeltaPtvFromRotateAxis(normal, newPanel.Length, newPanel.Width, newPanel.Thickness, curQuadrant, rAngle);
            if (!rAngle.Equals(Math.PI))
            {
                // The temporary holds the old length because Length is overwritten first.
                var tempLength = newPanel.Length;
                newPanel.Length = newPanel.Width;
                newPanel.Width = tempLength;
                int coe = 1;
                if (curQuadrant == netHoleModel.Quadrant.second || curQuadrant == netHoleModel.Quadrant.forth)
                {
                    coe = -1;
                }
                newPanel.MaxX = Math.Max(oldpanel.MaxY * coe, oldpanel.MinY * coe);
                newPanel.MinX = Math.Min(oldpanel.MaxY * coe, oldpanel.MinY * coe);
                newPanel.MaxY = Math.Max(oldpanel.MaxX * coe, oldpanel.MinX * coe);
                newPanel.MinY = Math.Min(oldpanel.MaxX * coe, oldpanel.MinX * coe);
            }
            Vector3 temp = Vector3.Zero;
            System.Collections.Generic.List<Vector3> listTemp = new System.Collections.Generic.List<Vector3>();
            for (int i = 0; listPos != null && i < listPos.Count; i++)
            {
                // Z is copied too. A Z-axis rotation leaves it unchanged and the Z-axis offset has
                // Z = 0, so each point keeps its height.
                temp.X = listPos[i].X;
                temp.Y = listPos[i].Y;
                temp.Z = listPos[i].Z;
                Vector3 newposition = MathHelper.RotateAboutAxis(temp, normal, rAngle) + Vector;
                listTemp.Add(newposition);
            }
            return new Tuple<PanelSimpleForRotate, System.Collections.Generic.List<Vector3>>(newPanel, listTemp);
        }

        /// <summary>
        /// 获取加工点信息
        /// </summary>
        /// <param name="rAngle"></param>
        /// <param name="oldpanel"></param>
        /// <param name="listPos"></param>
        /// <returns></returns>
        public static Tuple<PanelSimpleForRotate, System.Collections.Generic.List<MachiningSpeedPoint>> GetRotateAngleForMachinePoints(double rAngle, PanelSimpleForRotate oldpanel,
            System.Collections.Generic.List<MachiningSpeedPoint> listPos)
        {
            // Machining-point variant with the same quadrant, swap and offset logic, where each
            // point also keeps its speed settings.
            netHoleModel.Quadrant curQuadrant = netHoleModel.Quadrant.forth;
            Vector3 center = oldpanel.PanelCenter;
            if (center.Y >= 0 && center.X > 0)
            {
                curQuadrant = netHoleModel.Quadrant.first;
            }
            else if (center.Y > 0 && center.X <= 0)
            {
                curQuadrant = netHoleModel.Quadrant.second;
            }
            else if (center.Y <= 0 && center.X < 0)
            {
                curQuadrant = netHoleModel.Quadrant.third;
            }

            PanelSimpleForRotate newPanel = new PanelSimpleForRotate(oldpanel.Length, oldpanel.Width, oldpanel.Thickness, oldpanel.MaxX, oldpanel.MinX, oldpanel.MaxY, oldpanel.MinY);

            Vector3 normal = Vector3.UnitZ;
            Vector3 Vector = GetDeltaPtvFromRotateAxis(normal, newPanel.Length, newPanel.Width, newPanel.Thickness, curQuadrant, rAngle);
            if (!rAngle.Equals(Math.PI))
            {
                var tempLength = newPanel.Length;
                newPanel.Length = newPanel.Width;
                newPanel.Width = tempLength;
                int coe = 1;
                if (curQuadrant == netHoleModel.Quadrant.second || curQuadrant == netHoleModel.Quadrant.forth)
                {
                    coe = -1;
                }
                newPanel.MaxX = Math.Max(oldpanel.MaxY * coe, oldpanel.MinY * coe);
                newPanel.MinX = Math.Min(oldpanel.MaxY * coe, oldpanel.MinY * coe);
                newPanel.MaxY = Math.Max(oldpanel.MaxX * coe, oldpanel.MinX * coe);
                newPanel.MinY = Math.Min(oldpanel.MaxX * coe, oldpanel.MinX * coe);
            }
            Vector3 temp = Vector3.Zero;
            System.Collections.Generic.List<MachiningSpeedPoint> listTemp = new System.Collections.Generic.List<MachiningSpeedPoint>();
            for (int i = 0; listPos != null && i < listPos.Count; i++)
            {
                temp.X = listPos[i].Point.X;
                temp.Y = listPos[i].Point.Y;
                // temp.Z is never assigned and stays 0 throughout the loop, so the source point's
                // Z is written back after the rotation.
                Vector3 newposition = MathHelper.RotateAboutAxis(temp, normal, rAngle) + Vector;
                newposition.Z = listPos[i].Point.Z;
                // SpeedType, CanXYZGanged and MillingSpeed are copied from the source point into
                // the new MachiningSpeedPoint.
                listTemp.Add(new MachiningSpeedPoint(newposition, listPos[i].SpeedType, listPos[i].CanXYZGanged, listPos[i].MillingSpeed));
            }
            return new Tuple<PanelSimpleForRotate, System.Collections.Generic.List<MachiningSpeedPoint>>(newPanel, listTemp);
        }

        public static CBasePanel GetRotateAnglePanelNoOverTurn(double rAngle, netHoleModel.Quadrant curQuadrant, double coorAngle, CBasePanel panel)
        {
            // Works on the object DeepCopy returns. It strips the up/down part panel links and the
            // sub-part dictionary before rotating, so the returned panel carries no part panels.
            CBasePanel clonePanel = ObjectHelper.DeepCopy(panel);
            clonePanel.HasUpPartPanel = false;
            clonePanel.HasDownPartPanel = false;
            clonePanel.DownPanel = null;
            clonePanel.UpPartPanel = null;
            clonePanel.DownPartPanel = null;
            clonePanel.SubPartRotatePanelDic.Clear();
            Vector3 normal = Vector3.UnitZ;
            // The caller supplies the quadrant here; it is not derived from the centre. The offset
            // uses the passed panel's dimensions.
            Vector3 Vector = GetDeltaPtvFromRotateAxis(normal, panel.Length, panel.Width, panel.Thickness, curQuadrant, rAngle);
            // This is only a Z-axis turn with no flip about Y.
            CHoleMath.RotatePanel(clonePanel, rAngle, normal, coorAngle, Vector);

            return clonePanel;
        }

        public static CBasePanel GetRotateAnglePanel(RotatePanelEnum destState, netHoleModel.Quadrant curQuadrant, double coorAngle, CBasePanel panel)
        {
            // Item1 says whether to flip about Y first, and Item2 is the Z-axis angle in radians
            // applied afterwards. States not listed keep (false, 0), so the result is just the
            // detached copy with no rotation.
            Tuple<bool, double> angle = new Tuple<bool, double>(false, 0);
            switch (destState)
            {
                case RotatePanelEnum.VerticalLeftLongSide:
                    angle = new Tuple<bool, double>(false, MathHelper.ThreeHalfPI);
                    break;
                case RotatePanelEnum.VerticalRightLongSide:
                    angle = new Tuple<bool, double>(false, MathHelper.PI);
                    break;
                case RotatePanelEnum.VerticalCrossSide:
                    angle = new Tuple<bool, double>(false, MathHelper.HalfPI);
                    break;
                case RotatePanelEnum.TorizonalLeftShortSide:
                    angle = new Tuple<bool, double>(true, 0);
                    break;
                case RotatePanelEnum.TorizonalRightShortSide:
                    angle = new Tuple<bool, double>(true, MathHelper.PI);
                    break;
                case RotatePanelEnum.TorizonalLeftLongSide:
                    angle = new Tuple<bool, double>(true, MathHelper.ThreeHalfPI);
                    break;
                case RotatePanelEnum.TorizonalRightLongSide:
                    angle = new Tuple<bool, double>(true, MathHelper.HalfPI);
                    break;
                default:
                    break;
            }
            CBasePanel clonePanel = ObjectHelper.DeepCopy(panel);
            clonePanel.HasUpPartPanel = false;
            clonePanel.HasDownPartPanel = false;
            clonePanel.DownPanel = null;
            clonePanel.UpPartPanel = null;
            clonePanel.DownPartPanel = null;
            clonePanel.SubPartRotatePanelDic.Clear();
            // Order matters: the flip runs first, and the Z offset below reads the clone's
            // dimensions after it.
            if (angle.Item1)
            {
                RotatePanelWithUnitY(curQuadrant, coorAngle, clonePanel);
            }
            // A zero angle skips the Z turn entirely, so GetDeltaPtvFromRotateAxis is never called
            // with it.
            if (angle.Item2 > 0)
            {
                Vector3 Vector = GetDeltaPtvFromRotateAxis(Vector3.UnitZ, clonePanel.Length, clonePanel.Width, clonePanel.Thickness, curQuadrant, angle.Item2);
                CHoleMath.RotatePanel(clonePanel, angle.Item2, Vector3.UnitZ, coorAngle, Vector);
            }

            return clonePanel;
        }

        public static CBasePanel GetRotateAnglePanel(PanelRotateResultState destState, netHoleModel.Quadrant curQuadrant, double coorAngle, CBasePanel panel)
        {
            // Handles three result states. Left short side up is a pi turn about Z only, left long
            // side up is a Y flip only, and right short side up is both. Any other state leaves
            // the copy unrotated.
            Tuple<bool, double> angle = new Tuple<bool, double>(false, 0);
            switch (destState)
            {
                case PanelRotateResultState.TorizonalLeftShortSideUp:
                    angle = new Tuple<bool, double>(false, MathHelper.PI);
                    break;
                case PanelRotateResultState.TorizonalLeftLongSideUp:
                    angle = new Tuple<bool, double>(true, 0);
                    break;
                case PanelRotateResultState.TorizonalRightShortSideUp:
                    angle = new Tuple<bool, double>(true, MathHelper.PI);
                    break;
                default:
                    break;
            }
            CBasePanel clonePanel = ObjectHelper.DeepCopy(panel);
            clonePanel.HasUpPartPanel = false;
            clonePanel.HasDownPartPanel = false;
            clonePanel.DownPanel = null;
            clonePanel.UpPartPanel = null;
            clonePanel.DownPartPanel = null;
            clonePanel.SubPartRotatePanelDic.Clear();
            if (angle.Item1)
            {
                RotatePanelWithUnitY(curQuadrant, coorAngle, clonePanel);
            }
            if (angle.Item2 > 0)
            {
                Vector3 Vector = GetDeltaPtvFromRotateAxis(Vector3.UnitZ, clonePanel.Length, clonePanel.Width, clonePanel.Thickness, curQuadrant, angle.Item2);
                CHoleMath.RotatePanel(clonePanel, angle.Item2, Vector3.UnitZ, coorAngle, Vector);
            }

            return clonePanel;
        }

        /// <summary>
        /// Turns the passed panel by pi about the Y axis. With a positive thickness, the offset is
        /// (xlen, 0, thickness), where xlen is the length signed for the quadrant. For example, a
        /// 600 long, 18 thick panel gets (600, 0, 18) in the first quadrant and (-600, 0, 18) in
        /// the second.
        /// </summary>
        public static void RotatePanelWithUnitY(netHoleModel.Quadrant curQuadrant, double coorAngle, CBasePanel panel)
        {
            //只有横切需要绕Y轴旋转
            double killRoundAngle = MathHelper.PI;
            Vector3 Vector = GetDeltaPtvFromRotateAxis(Vector3.UnitY, panel.Length, panel.Width, panel.Thickness, curQuadrant, killRoundAngle);
            CHoleMath.RotatePanel(panel, killRoundAngle, Vector3.UnitY, coorAngle, Vector);
        }

        /// <summary>
        /// 获取与触发器无间隙的面
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static Dictionary<OperatePlaneFlags, bool> GetFacesNoGap(CBasePanel panel)
        {
            // All four faces start false, and a face becomes true only when a matching straight
            // edge is found.
            Dictionary<OperatePlaneFlags, bool> resDic = new Dictionary<OperatePlaneFlags, bool> {
                { OperatePlaneFlags.Direction3,false},
                { OperatePlaneFlags.Direction2,false},
                { OperatePlaneFlags.Direction4,false},
                { OperatePlaneFlags.Direction1,false},
            };
            // This 0.5 tolerance is used for the end-coordinate and length comparisons. The MaxX
            // and MaxY checks use CompareDouble's default tolerance instead.
            const float thousand = 0.5f;

            // Only consecutive pairs are examined, so the edge from the last vertex back to the
            // first counts only if the list repeats the first vertex at the end. With fewer than
            // two vertices, every face stays false.
            for (int i = 0; i < panel.Vertexes.Count - 1; i++)
            {
                // A straight segment (zero bulge) with equal X ends is vertical. It counts when
                // its length matches the panel width, for example width 400 with ends at Y 0 and
                // 399.6.
                if (GeoMathUtil.CompareDouble(panel.Vertexes[i].Bulge, 0)
                    && GeoMathUtil.CompareDouble(panel.Vertexes[i].Position.X, panel.Vertexes[i + 1].Position.X, thousand))
                {
                    // A full-width vertical edge lying on MaxX marks Direction4. Any other
                    // full-width vertical edge, wherever it lies, marks Direction3.
                    if (GeoMathUtil.CompareDouble(Math.Abs(panel.Vertexes[i].Position.Y - panel.Vertexes[i + 1].Position.Y), panel.Width, thousand))
                    {
                        //判断还要判断这个线段是不是跟门板的顶点一致,是的话是无间隙的
                        if (GeoMathUtil.CompareDouble(panel.Vertexes[i].Position.X, panel.MaxX))
                        {
                            resDic[OperatePlaneFlags.Direction4] = true;
                        }
                        else
                        {
                            resDic[OperatePlaneFlags.Direction3] = true;
                        }
                    }
                }
                else if (GeoMathUtil.CompareDouble(panel.Vertexes[i].Bulge, 0)
                    && GeoMathUtil.CompareDouble(panel.Vertexes[i].Position.Y, panel.Vertexes[i + 1].Position.Y, thousand))
                {
                    // Horizontal straight edges are tested only when the vertical test fails. A
                    // full-length one on MaxY marks Direction2, and any other marks Direction1.
                    if (GeoMathUtil.CompareDouble(Math.Abs(panel.Vertexes[i].Position.X - panel.Vertexes[i + 1].Position.X), panel.Length, thousand))
                    {
                        if (GeoMathUtil.CompareDouble(panel.Vertexes[i].Position.Y, panel.MaxY))
                        {
                            resDic[OperatePlaneFlags.Direction2] = true;
                        }
                        else
                        {
                            resDic[OperatePlaneFlags.Direction1] = true;
                        }
                    }
                }
            }
            return resDic;
        }



        /// <summary>
        /// 来料判断是长宽否反向了
        /// </summary>
        /// <param name="rotateAngleR"></param>
        /// <param name="curQuadrant"></param>
        /// <param name="coorAngle"></param>
        /// <param name="panel"></param>
        /// <param name="sixSideDrillParamUtil"></param>
        /// <param name="isFirstRotateForLongLength"></param>
        public static void JudgeLengthWith(double rotateAngleR, netHoleModel.Quadrant curQuadrant,
            double coorAngle, CBasePanel panel, netCore.Model.GlobalProcessParamUtil sixSideDrillParamUtil, ref bool isFirstRotateForLongLength)
        {
            // The flag is reset on every call, so it is true only if this call rotated the panel.
            isFirstRotateForLongLength = false;
            // Only a panel shorter in length than in width is turned. Equal sides or a longer
            // length leave everything untouched.
            if (panel.Length < panel.Width)
            {
                // The offset is taken from the pre-rotation dimensions. The same offset is reused
                // for all part panels below so they move with the main panel. The passed panel
                // itself is changed, not a copy.
                Vector3 deltaPtv = GetDeltaPtvFromRotateAxis(Vector3.UnitZ, panel.Length, panel.Width, panel.Thickness, curQuadrant, rotateAngleR);
                //进来先转,将长和宽对调
                CHoleMath.RotatePanel(panel, rotateAngleR, Vector3.UnitZ, coorAngle, deltaPtv);
                //存储一个第一次翻转过的状态
                isFirstRotateForLongLength = true;
                // Part panels are turned only for the FourTop2SidesHor device type, and only when
                // both the up and down part flags are set.
                if (sixSideDrillParamUtil.DeviceTypeAll == DeviceTypeEnum.FourTop2SidesHor &&
                    panel.HasDownPartPanel && panel.HasUpPartPanel)
                {
                    CHoleMath.RotatePanel(panel.UpPartPanel, rotateAngleR, Vector3.UnitZ, coorAngle, deltaPtv);
                    CHoleMath.RotatePanel(panel.DownPartPanel, rotateAngleR, Vector3.UnitZ, coorAngle, deltaPtv);
                    // A null or empty sub-part dictionary is skipped; otherwise every entry gets
                    // the same rotation and offset.
                    if (panel.SubPartRotatePanelDic != null && panel.SubPartRotatePanelDic.Count > 0)
                    {
                        foreach (RotatePanelEnum item in panel.SubPartRotatePanelDic.Keys)
                        {
                            CHoleMath.RotatePanel(panel.SubPartRotatePanelDic[item], rotateAngleR, Vector3.UnitZ, coorAngle, deltaPtv);
                        }
                    }

                }
            }
        }

        public static Vector3 GetDeltaPtvFromRotateAxis(Vector3 normal, double xlen, double ylen, double zlen, netHoleModel.Quadrant quadrant, double rAngle)
        {
            // The extents are signed to point into the quadrant: second negates X, third negates
            // both, and fourth negates Y. The first quadrant and any other value keep them as
            // passed. Z is never signed by quadrant.
            switch (quadrant)
            {
                case netHoleModel.Quadrant.second:
                    {
                        xlen *= -1; break;
                    }
                case netHoleModel.Quadrant.third:
                    {
                        xlen *= -1;
                        ylen *= -1;
                        break;
                    }
                case netHoleModel.Quadrant.forth:
                    {
                        ylen *= -1; break;
                    }
                default:
                    break;
            }
            // For a Z axis with same-sign extents, an angle above pi (1.5 pi) shifts by xlen in Y,
            // one below pi (half pi) shifts by ylen in X, and exactly pi shifts by both. Example,
            // first quadrant, 600 by 400: half pi gives (400, 0, 0), 1.5 pi gives (0, 600, 0), and
            // pi gives (600, 400, 0).
            if (normal == Vector3.UnitZ || normal == -Vector3.UnitZ)
            {
                if ((xlen > 0 && ylen > 0) || (xlen < 0 && ylen < 0))
                {
                    if (rAngle > Math.PI)
                    {
                        return new Vector3(0, xlen, 0);
                    }
                    else if (rAngle < Math.PI)
                    {
                        return new Vector3(ylen, 0, 0);
                    }
                    else
                    {
                        return new Vector3(xlen, ylen, 0);
                    }
                }
                else if ((xlen < 0 && ylen > 0) || (xlen > 0 && ylen < 0))
                {
                    // Mixed signs (second and fourth quadrants) use the negated other extent. For
                    // example, the second quadrant with 600 by 400 gives xlen -600 and ylen 400,
                    // so half pi yields (0, 600, 0) and 1.5 pi yields (-400, 0, 0).
                    if (rAngle > Math.PI)
                    {
                        return new Vector3(-ylen, 0, 0);
                    }
                    else if (rAngle < Math.PI)
                    {
                        return new Vector3(0, -xlen, 0);
                    }
                    else
                    {
                        return new Vector3(xlen, ylen, 0);
                    }
                }
            }
            else if (normal == Vector3.UnitX || normal == -Vector3.UnitX)
            {
                // The X axis pairs thickness with the Y extent, and the Y-axis branch below pairs
                // thickness with the X extent, using the same above/below/equal-to-pi split.
                if ((zlen > 0 && ylen > 0) || (zlen < 0 && ylen < 0))
                {
                    if (rAngle > Math.PI)
                    {
                        return new Vector3(0, zlen, 0);
                    }
                    else if (rAngle < Math.PI)
                    {
                        return new Vector3(0, 0, ylen);
                    }
                    else
                    {
                        return new Vector3(0, ylen, zlen);
                    }
                }
                else if ((zlen < 0 && ylen > 0) || (zlen > 0 && ylen < 0))
                {
                    if (rAngle > Math.PI)
                    {
                        return new Vector3(0, 0, -ylen);
                    }
                    else if (rAngle < Math.PI)
                    {
                        return new Vector3(0, -zlen, 0);
                    }
                    else
                    {
                        return new Vector3(0, ylen, zlen);
                    }
                }
            }
            else if (normal == Vector3.UnitY || normal == -Vector3.UnitY)
            {
                if ((zlen > 0 && xlen > 0) || (zlen < 0 && xlen < 0))
                {
                    if (rAngle > Math.PI)
                    {
                        return new Vector3(zlen, 0, 0);
                    }
                    else if (rAngle < Math.PI)
                    {
                        return new Vector3(0, 0, xlen);
                    }
                    else
                    {
                        return new Vector3(xlen, 0, zlen);
                    }
                }
                else if ((zlen < 0 && xlen > 0) || (zlen > 0 && xlen < 0))
                {
                    if (rAngle > Math.PI)
                    {
                        return new Vector3(0, 0, -xlen);
                    }
                    else if (rAngle < Math.PI)
                    {
                        return new Vector3(-zlen, 0, 0);
                    }
                    else
                    {
                        return new Vector3(xlen, 0, zlen);
                    }
                }
            }
            // A zero extent matches neither sign test, and an axis other than ±X, ±Y or ±Z matches
            // no branch, so both fall through to a zero offset.
            return Vector3.Zero;
        }

        public static void RemovePanelObjectTool(CBasePanel panel,
            netCore.Model.GlobalProcessParamUtil paramstation)
        {
            // Clearing happens only when the helper does not report a PTP/door-wall device and
            // PanelRotateToolsAuto is exactly 1; otherwise the panel is left as it is.
            if (!DeviceTypeHelper.IsPTPAndDoorWallDevice(paramstation.DeviceTypeAll))
            {
                if (paramstation.PanelRotateToolsAuto == 1)
                {
                    // Every feature collection on the panel has its tool numbers set to empty
                    // strings. Holes and oblique holes also get IsSetTool cleared, and parameter
                    // objects are cleared where checked for null.
                    if (panel.Holes.Count > 0)
                    {
                        foreach (CBaseHole baseHole in panel.Holes)
                        {
                            baseHole.ToolNo = "";
                            baseHole.IsSetTool = false;
                        }
                    }
                    if (panel.Slots.Count > 0)
                    {
                        foreach (CBaseSlot baseSlot in panel.Slots)
                        {
                            baseSlot.ToolNo = "";
                            baseSlot.ToolNoClearEdge = "";
                            baseSlot.InnerSlotToolNo = "";
                            if (baseSlot.ParamObj != null)
                            {
                                baseSlot.ParamObj.ToolNum = "";
                                baseSlot.ParamObj.ToolNoClearEdge = "";
                                baseSlot.ParamObj.InnerToolNum = "";
                            }
                        }
                    }
                    if (panel.Millings.Count > 0)
                    {
                        foreach (CBaseMilling baseMilling in panel.Millings)
                        {
                            baseMilling.ToolNo = "";
                            if (baseMilling.MillingParam != null)
                            {
                                baseMilling.MillingParam.SetToolNum = "";
                                baseMilling.MillingParam.ToolNoClearEdge = "";
                                baseMilling.MillingParam.InnerCraftToolNo = "";
                            }
                            if (baseMilling.SideRCornerParam != null)
                            {
                                baseMilling.SideRCornerParam.ToolNo = "";
                            }
                        }
                    }
                    if (panel.ObliqueSlots.Count > 0)
                    {
                        foreach (CBaseObliqueSlot baseOblSlot in panel.ObliqueSlots)
                        {
                            baseOblSlot.ToolNo = "";
                            if (baseOblSlot.ParamObj != null)
                            {
                                baseOblSlot.ParamObj.ToolNo = "";
                            }
                        }
                    }
                    if (panel.ObliqueHoles.Count > 0)
                    {
                        foreach (CBaseObliqueHole baseOblHole in panel.ObliqueHoles)
                        {
                            baseOblHole.ToolNo = "";
                            baseOblHole.IsSetTool = false;
                        }
                    }
                    if (panel.DoorHandles.Count > 0)
                    {
                        foreach (CBaseDoorHandle baseOblSlot in panel.DoorHandles)
                        {
                            baseOblSlot.ToolNo = "";
                            baseOblSlot.ToolNoClearEdge = "";
                            baseOblSlot.InnerSlotToolNo = "";
                            baseOblSlot.ParamObj.ToolNo = "";
                            baseOblSlot.ParamObj.ToolNoClearEdge = "";
                            baseOblSlot.ParamObj.ToolNoInner = "";
                            baseOblSlot.ParamObj.ToolNoSlotInner = "";
                            baseOblSlot.ParamObj.ToolNoSlotSide = "";
                        }
                    }
                    if (panel.DoorGemels.Count > 0)
                    {
                        foreach (CBaseDoorGemel baseOblSlot in panel.DoorGemels)
                        {
                            // Door gemels are cleared through the BaseCamObject cast, which
                            // touches only ToolNo and ToolNoClearEdge.
                            var temp = (BaseCamObject)baseOblSlot;
                            temp.ToolNo = "";
                            temp.ToolNoClearEdge = "";
                        }
                    }
                    if (panel.Lamellos.Count > 0)
                    {
                        foreach (CBaseLamello lamello in panel.Lamellos)
                        {
                            lamello.ToolNo = "";
                            if (lamello.ParamObj != null)
                            {
                                lamello.ParamObj.ToolNo = "";
                            }

                        }
                    }
                    if (panel.Locks.Count > 0)
                    {
                        foreach (CBaseLock baseLockSlot in panel.Locks)
                        {
                            baseLockSlot.ToolNo = "";
                            if (baseLockSlot.ParamObj != null)
                            {
                                baseLockSlot.ParamObj.ToolNum = "";
                            }
                        }
                    }
                    // Door handles held in ObjCollection are cleared the same way as those in
                    // DoorHandles; other object types there are left alone.
                    if (panel.ObjCollection.Count > 0)
                    {
                        foreach (var baseCam in panel.ObjCollection)
                        {
                            if (baseCam.ObjectType == CamObjectType.DoorHandle)
                            {
                                var baseOblSlot = (CBaseDoorHandle)baseCam;
                                baseOblSlot.ToolNo = "";
                                baseOblSlot.ToolNoClearEdge = "";
                                baseOblSlot.InnerSlotToolNo = "";
                                baseOblSlot.ParamObj.ToolNo = "";
                                baseOblSlot.ParamObj.ToolNoClearEdge = "";
                                baseOblSlot.ParamObj.ToolNoInner = "";
                                baseOblSlot.ParamObj.ToolNoSlotInner = "";
                                baseOblSlot.ParamObj.ToolNoSlotSide = "";
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 绕轴进行旋转
        /// </summary>
        /// <param name="point">点位</param>
        /// <param name="axisPoint">轴点点位信息</param>
        /// <param name="axisDirection">轴方向</param>
        /// <param name="angleDegrees">转动的角度</param>
        /// <param name="clockwise">是否顺时针</param>
        /// <returns></returns>
        public static Vector3 RotatePointAroundAxis(Vector3 point, Vector3 axisPoint, Vector3 axisDirection, double angleDegrees, bool clockwise = true)
        {
            // The angle is in degrees, and any magnitude under 0.1 returns the point unchanged.
            if (Math.Abs(angleDegrees) < 0.1) return point;
            // When clockwise is true, which is the default, the angle is negated before the
            // right-hand rotation below.
            double AngleRadian = (clockwise ? -1 : 1) * angleDegrees * Math.PI / 180;
            double cos = Math.Cos(AngleRadian);
            double sin = Math.Sin(AngleRadian);
            Vector3 u = axisDirection;
            u.Normalize(); // 确保轴方向为单位向量

            // The point is shifted so the axis passes through the origin, rotated with Rodrigues'
            // formula v cos + (u × v) sin + u (u · v)(1 − cos), and then shifted back.
            double px = point.X - axisPoint.X;
            double py = point.Y - axisPoint.Y;
            double pz = point.Z - axisPoint.Z;

            double crossX = u.Y * pz - u.Z * py;
            double crossY = u.Z * px - u.X * pz;
            double crossZ = u.X * py - u.Y * px;

            double dot = u.X * px + u.Y * py + u.Z * pz;

            // Example: point (1, 0, 0), axis through the origin along Z, 90 degrees. With
            // clockwise false the cross product is (0, 1, 0) and the dot product 0, giving about
            // (0, 1, 0); with clockwise true it gives about (0, −1, 0).
            double newX = px * cos + crossX * sin + u.X * (dot * (1 - cos));
            double newY = py * cos + crossY * sin + u.Y * (dot * (1 - cos));
            double newZ = pz * cos + crossZ * sin + u.Z * (dot * (1 - cos));

            return new Vector3(
                newX + axisPoint.X,
                newY + axisPoint.Y,
                newZ + axisPoint.Z
            );
        }

        /// <summary>
        /// 绕任意点旋转
        /// </summary>
        /// <param name="pointA"></param>
        /// <param name="centerB"></param>
        /// <param name="angle"></param>
        /// <param name="isAntiClockwise"></param>
        /// <returns></returns>
        public static Vector2 RotatePointAroundCenter(Vector2 pointA, Vector2 centerB, double angle, bool isAntiClockwise)
        {
            // 将角度转换为弧度
            double radianAngle = angle * Math.PI / 180;
            // The angle is in degrees. Passing false negates it, so a positive angle turns
            // clockwise.
            if (!isAntiClockwise)
            {
                radianAngle = -radianAngle;
            }

            double deltaX = pointA.X - centerB.X;
            double deltaY = pointA.Y - centerB.Y;

            // 计算旋转后的坐标
            double rotatedX = deltaX * Math.Cos(radianAngle) - deltaY * Math.Sin(radianAngle);
            // This is the standard 2D rotation about centreB. For example, (1, 0) turned about the
            // origin by 90 degrees anticlockwise gives about (0, 1), since cos 90° in floating
            // point is not exactly 0.
            double rotatedY = deltaX * Math.Sin(radianAngle) + deltaY * Math.Cos(radianAngle);

            // 返回旋转后的坐标
            return new Vector2(rotatedX + centerB.X, rotatedY + centerB.Y);
        }
    }
}
