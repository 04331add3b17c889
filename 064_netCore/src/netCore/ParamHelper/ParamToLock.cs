/*
 * Builds a CBaseLock machining feature for a lock pocket on a panel from a CLockParam.
 * GetLockFromParam is the entry point. For the narrow front and back faces with both X and Y
 * offsets set, it first finds the panel centre's quadrant and calls BindDistanceForOffSet to turn
 * those offsets into edge distances. It then calls GetLockCenterFromParam to place the lock
 * centre, and rejects centres outside the face through canCreate. Otherwise it fills identity
 * codes, outline vertices, hole points and a bounding box along a narrow-face, oblique or
 * straight-edge path. The centre routines set one coordinate per switch, so the order of their
 * switches decides which value wins.
 */
using netCore.netMap;

using netDxf;
using netDxf.Entities;

using netHole;

using netToolLib;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless static helpers: each method works only on its arguments and writes its results
    /// into the passed CLockParam, the ref flag or the returned lock.
    /// </summary>
    public class ParamToLock
    {
        /// <summary>
        /// 因特殊锁偏移计算需要，需要象限值，然后根据坐标清空转化坐标
        /// </summary>
        /// <param name="CoorQurant"></param>
        /// <param name="CurLockParam"></param>
        /// <param name="curPanel"></param>
        public static void BindDistanceForOffSet(int CoorQurant, CLockParam CurLockParam, CBasePanel curPanel)
        {
            //公共的,用于获取平移物料的偏移量
            double x = Math.Abs(CurLockParam.XOffset);
            // Offsets are taken as absolute values, so the sign of XOffset/YOffset never matters
            // here; the quadrant alone decides which side of the panel they are measured from.
            double y = Math.Abs(CurLockParam.YOffset);

            //只有侧面要转化
            if (CurLockParam.CurFace == OperatePlaneFlags.窄边前面 || CurLockParam.CurFace == OperatePlaneFlags.窄边后面)
            {
                // py/ny take MaxX/MinX and px/nx take MaxY/MinY, so the left/right cases below use
                // X bounds and the top/bottom cases use Y bounds.
                var py = curPanel.MaxX;
                var px = curPanel.MaxY;
                var ny = curPanel.MinX;
                var nx = curPanel.MinY;

                //第一象限
                if (CoorQurant == 1)
                {
                    // In quadrant 1 the left and top distances are the raw offsets, while right
                    // and bottom are measured back from the far bound. Example: MaxX 600 and
                    // XOffset −100 give x = 100, so 右边侧面 gets 600 − 100 = 500; MinY −400 and
                    // YOffset 50 give 下边面 a distance of 400 − 50 = 350.
                    switch (CurLockParam.DirectionFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForDirectionFace = x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForDirectionFace = py - x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForDirectionFace = Math.Abs(nx) - y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForDirectionFace = y;
                            break;
                    }
                    // ArrowFace uses the same formulas as DirectionFace, so when both name the
                    // same face both distances come out equal.
                    switch (CurLockParam.ArrowFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForArrowFace = x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForArrowFace = py - x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForArrowFace = Math.Abs(nx) - y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForArrowFace = y;
                            break;
                    }
                }
                //第二象限
                else if (CoorQurant == 2)
                {
                    // In quadrant 2 the roles flip: right and bottom take the raw offsets, left
                    // and top are measured from |MinX| and |MaxY|. Example: MinX −600 and x = 100
                    // give 左边侧面 a distance of 500.
                    switch (CurLockParam.DirectionFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForDirectionFace = Math.Abs(ny) - x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForDirectionFace = x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForDirectionFace = y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForDirectionFace = Math.Abs(px) - y;
                            break;
                    }
                    switch (CurLockParam.ArrowFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForArrowFace = Math.Abs(ny) - x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForArrowFace = x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForArrowFace = y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForArrowFace = Math.Abs(px) - y;
                            break;
                    }
                }
                //第三象限
                else if (CoorQurant == 3)
                {
                    // Quadrant 3 uses exactly the same formulas as quadrant 2.
                    switch (CurLockParam.DirectionFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForDirectionFace = Math.Abs(ny) - x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForDirectionFace = x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForDirectionFace = y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForDirectionFace = Math.Abs(px) - y;
                            break;
                    }
                    switch (CurLockParam.ArrowFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForArrowFace = Math.Abs(ny) - x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForArrowFace = x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForArrowFace = y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForArrowFace = Math.Abs(px) - y;
                            break;
                    }
                }
                //第四象限
                else if (CoorQurant == 4)
                {
                    // Quadrant 4 matches quadrant 1, except that the right face uses |MaxX|
                    // instead of MaxX; the two differ only when MaxX is negative.
                    switch (CurLockParam.DirectionFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForDirectionFace = x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForDirectionFace = Math.Abs(py) - x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForDirectionFace = Math.Abs(nx) - y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForDirectionFace = y;
                            break;
                    }
                    switch (CurLockParam.ArrowFace)
                    {
                        case OperatePlaneFlags.左边侧面:
                            CurLockParam.DistanceForArrowFace = x;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            CurLockParam.DistanceForArrowFace = Math.Abs(py) - x;
                            break;
                        case OperatePlaneFlags.下边面:
                            CurLockParam.DistanceForArrowFace = Math.Abs(nx) - y;
                            break;
                        case OperatePlaneFlags.上边面:
                            CurLockParam.DistanceForArrowFace = y;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the lock feature for one lock param. The result is meaningful only when canCreate
        /// comes back true; when the centre is rejected, the returned lock carries just
        /// OperatePlane and IsOblique. oldLock, when given, supplies only the GuIdCode, so a
        /// rebuilt lock keeps its identity.
        /// </summary>
        public static CBaseLock GetLockFromParam(CBasePanel panel, CLockParam lockParamSource, CBaseLock oldLock, ref bool canCreate)
        {
            // Every later edit (offset zeroing, MachineId) goes to lockParam, the object returned
            // by ObjectHelper.DeepCopy, which also ends up as ParamObj; lockParamSource itself is
            // only read.
            CLockParam lockParam = ObjectHelper.DeepCopy(lockParamSource);
            var curLock = new CBaseLock();
            //得到锁位置其中一个方面的距离为0，则锁位在表面设置
            if (lockParam.CurFace == OperatePlaneFlags.窄边前面 || lockParam.CurFace == OperatePlaneFlags.窄边后面)
            {
                // Conversion runs only when both offsets are non-zero; if either is zero, the
                // stored DistanceForDirectionFace/DistanceForArrowFace values are used as they
                // are.
                if (lockParam.XOffset != 0 && lockParam.YOffset != 0)
                {
                    #region 获取象限  算法有点不同
                    //1234
                    int coorQurant = 4;
                    // The quadrant comes from the signs of the panel centre, and any centre with a
                    // zero X or Y keeps the default 4. Example: a centre at (−300, 200) gives
                    // quadrant 2.
                    if (panel.PanelCenter.X > 0 && panel.PanelCenter.Y > 0)
                        coorQurant = 1;
                    else if (panel.PanelCenter.X < 0 && panel.PanelCenter.Y > 0)
                        coorQurant = 2;
                    else if (panel.PanelCenter.X < 0 && panel.PanelCenter.Y < 0)
                        coorQurant = 3;
                    else if (panel.PanelCenter.X > 0 && panel.PanelCenter.Y < 0)
                        coorQurant = 4;
                    #endregion

                    // Must run before GetLockCenterFromParam, which reads only the distance
                    // fields. Zeroing the offsets afterwards means the copy kept as ParamObj
                    // carries the converted distances, and passing it through this method again
                    // skips the conversion.
                    BindDistanceForOffSet(coorQurant, lockParam, panel);//转化偏移量
                    lockParam.XOffset = 0;
                    lockParam.YOffset = 0;
                }
            }
            #region  操作和方向
            // OperatePlane is set before the plane test below, which reads it.
            curLock.OperatePlane = lockParamSource.CurFace;
            curLock.IsOblique = lockParamSource.IsOblique;
            #endregion
            double maxX, maxY, minX, minY, thickness;
            maxX = panel.MaxX;
            maxY = panel.MaxY;
            minX = panel.MinX;
            minY = panel.MinY;

            thickness = panel.Thickness;

            // pos keeps NaN in any coordinate that none of the face settings in
            // GetLockCenterFromParam touches.
            var pos = GetLockCenterFromParam(lockParam, maxX, maxY, minX, minY, thickness);

            // A centre outside the face's actual XY area aborts here with canCreate = false,
            // leaving the lock with no centre, vertices, tool or identity.
            if (!GeoMapHelper.IsPtFInActualPlaneXY(panel, pos, curLock.OperatePlane))
            {
                canCreate = false;
                return curLock;
            }
            curLock.CenterPoint = pos;
            curLock.Depth = lockParam.DeepDepth;

            curLock.ToolNo = lockParam.ToolNum;
            // Identity priority is oldLock's GuIdCode, then a non-empty MachineId, otherwise the
            // CBaseLock default. The chosen code is written back to MachineId and used as both
            // parent codes, so the lock is its own parent.
            if (oldLock != null)
                curLock.GuIdCode = oldLock.GuIdCode;
            else if (!string.IsNullOrEmpty(lockParam.MachineId))
                curLock.GuIdCode = lockParam.MachineId;
            lockParam.MachineId = curLock.GuIdCode;
            curLock.ParentMainGuIdCode = curLock.GuIdCode;
            curLock.ParentGuIdCode = curLock.GuIdCode;
            curLock.MachineStyle = netModel.Enum.MachineStyleEnum.锁孔;
            curLock.ParamObj = lockParam;

            // An empty ToolNum still becomes ToolNo but adds nothing to ToolsList.
            if (!string.IsNullOrEmpty(lockParam.ToolNum))
                curLock.ToolsList.Add(lockParam.ToolNum);

            // Only simplePanel.Thickness is read below, for the Z levels of front-face holes.
            var simplePanel = new netModel.PanelSimpleForRotate(panel.Length, panel.Width,
                panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);

            var holes = new List<Vector3>();

            // There are three exclusive paths: narrow front/back faces, oblique locks on any other
            // face, and straight locks on the four edge faces. A non-oblique lock on any other
            // face gets no vertices or bounds but is still marked creatable.
            if (lockParam.CurFace == OperatePlaneFlags.窄边前面 || lockParam.CurFace == OperatePlaneFlags.窄边后面)
            {
                // On the narrow faces the outline is drawn directly in panel XY around pos, using
                // the param's own direction.
                var vertexes = MachinePoints.LockPos.GetLockNewVertexesFromParam(pos, lockParam, lockParam.Direction);

                curLock.Vertexes.AddRange(vertexes);

                // XY bounds come from the outline vertices; Max/Min throw
                // InvalidOperationException if GetLockNewVertexesFromParam returned none.
                curLock.XMax = curLock.Vertexes.Max(o => o.Position.X);
                curLock.YMax = curLock.Vertexes.Max(o => o.Position.Y);
                curLock.XMin = curLock.Vertexes.Min(o => o.Position.X);
                curLock.YMin = curLock.Vertexes.Min(o => o.Position.Y);
                // Each vertex gives two points, one on the face and one Depth into the panel. The
                // front face sits at Z = Thickness and goes down, the back face at Z = 0 and goes
                // up. Example: Thickness 18 and Depth 12 give a front Z range of 6–18 and a back
                // range of 0–12.
                if (lockParam.CurFace == OperatePlaneFlags.窄边前面)
                {
                    for (int i = 0; i < curLock.Vertexes.Count; i++)
                    {
                        var pt = curLock.Vertexes[i].Position;
                        holes.Add(new Vector3(pt.X, pt.Y, simplePanel.Thickness));
                        holes.Add(new Vector3(pt.X, pt.Y, simplePanel.Thickness - curLock.Depth));
                    }
                    curLock.ZMax = simplePanel.Thickness;
                    curLock.ZMin = simplePanel.Thickness - curLock.Depth;
                }
                else if (lockParam.CurFace == OperatePlaneFlags.窄边后面)
                {
                    for (int i = 0; i < curLock.Vertexes.Count; i++)
                    {
                        var pt = curLock.Vertexes[i].Position;
                        holes.Add(new Vector3(pt.X, pt.Y, 0));
                        holes.Add(new Vector3(pt.X, pt.Y, curLock.Depth));
                    }
                    curLock.ZMax = curLock.Depth;
                    curLock.ZMin = 0;
                }
            }
            //非平开锁处理
            else if (lockParam.IsOblique)
            {
                // Clockwise/UnClockwise become the absolute direction for that edge; for example,
                // Clockwise becomes Near on 下边面 and Up on 左边侧面. Any other direction, or a face not
                // listed, passes through unchanged.
                var tempDir = lockParam.Direction;

                #region 转换方向

                switch (lockParam.CurFace)
                {
                    case OperatePlaneFlags.下边面:
                        if (lockParam.Direction == LockDirection.Clockwise)
                        {
                            tempDir = LockDirection.Near;
                        }
                        else if (lockParam.Direction == LockDirection.UnClockwise)
                        {
                            tempDir = LockDirection.Far;
                        }
                        break;
                    case OperatePlaneFlags.上边面:
                        if (lockParam.Direction == LockDirection.Clockwise)
                        {
                            tempDir = LockDirection.Far;
                        }
                        else if (lockParam.Direction == LockDirection.UnClockwise)
                        {
                            tempDir = LockDirection.Near;
                        }
                        break;
                    case OperatePlaneFlags.左边侧面:
                        if (lockParam.Direction == LockDirection.Clockwise)
                        {
                            tempDir = LockDirection.Up;
                        }
                        else if (lockParam.Direction == LockDirection.UnClockwise)
                        {
                            tempDir = LockDirection.Down;
                        }
                        break;
                    case OperatePlaneFlags.右边侧面:
                        if (lockParam.Direction == LockDirection.Clockwise)
                        {
                            tempDir = LockDirection.Down;
                        }
                        else if (lockParam.Direction == LockDirection.UnClockwise)
                        {
                            tempDir = LockDirection.Up;
                        }
                        break;
                }

                #endregion 转换方向

                var vertexes = MachinePoints.LockPos.GetLockNewVertexesFromParam(pos, lockParam, tempDir);
                curLock.Vertexes.AddRange(vertexes);

                // Bounds start as the single point pos. The edge side is then pushed out to the
                // panel edge, and the opposite side grows inward by the scaled depth and width.
                curLock.XMax = pos.X;
                curLock.YMax = pos.Y;
                curLock.XMin = pos.X;
                curLock.YMin = pos.Y;
                curLock.ZMin = pos.Z;
                curLock.ZMax = pos.Z;

                switch (lockParam.CurFace)
                {
                    case OperatePlaneFlags.下边面:
                        curLock.YMin = panel.MinY;
                        break;
                    case OperatePlaneFlags.上边面:
                        curLock.YMax = panel.MaxY;
                        break;
                    case OperatePlaneFlags.左边侧面:
                        curLock.XMin = panel.MinX;
                        break;
                    case OperatePlaneFlags.右边侧面:
                        curLock.XMax = panel.MaxX;
                        break;
                }

                // Depth and width are scaled by √2 before extending the bounds. Example: Depth 10
                // and WideWidth 5 give 14.142 and 7.071, so a 下边面 lock's YMax becomes pos.Y +
                // 21.213.
                var tempDepth = curLock.Depth * Math.Sqrt(2);

                var tempWide = lockParam.WideWidth * Math.Sqrt(2);

                switch (lockParam.CurFace)
                {
                    case OperatePlaneFlags.下边面:
                        curLock.YMax = curLock.YMax + tempDepth + tempWide;
                        break;
                    case OperatePlaneFlags.上边面:
                        curLock.YMin = curLock.YMin - tempDepth - tempWide;
                        break;
                    case OperatePlaneFlags.左边侧面:
                        curLock.XMax = curLock.XMax + tempDepth + tempWide;
                        break;
                    case OperatePlaneFlags.右边侧面:
                        curLock.XMin = curLock.XMin - tempDepth - tempWide;
                        break;
                }

                // Width widens both ends of the Z range. Depth extends it downward when
                // DirectionFace is 窄边前面, otherwise upward. Example: with the values above and
                // pos.Z 9, 窄边前面 gives Z from −12.213 to 16.071.
                if (lockParam.DirectionFace == OperatePlaneFlags.窄边前面)
                {
                    curLock.ZMin = curLock.ZMin - tempWide - tempDepth;
                    curLock.ZMax = curLock.ZMax + tempWide;
                }
                else
                {
                    curLock.ZMin = curLock.ZMin - tempWide;
                    curLock.ZMax = curLock.ZMax + tempWide + tempDepth;
                }
            }
            else if (lockParam.CurFace == OperatePlaneFlags.上边面 || lockParam.CurFace == OperatePlaneFlags.下边面
                || lockParam.CurFace == OperatePlaneFlags.左边侧面 || lockParam.CurFace == OperatePlaneFlags.右边侧面)
            {
                // The outline is built in face-local 2D coordinates: along X and Z for the
                // top/bottom faces, along Y and Z for the left/right faces.
                Vector3 tempCenter = Vector3.Zero;
                if (lockParam.CurFace == OperatePlaneFlags.上边面 || lockParam.CurFace == OperatePlaneFlags.下边面)
                {
                    tempCenter.X = pos.X;
                    tempCenter.Y = pos.Z;
                }
                else
                {
                    tempCenter.X = pos.Y;
                    tempCenter.Y = pos.Z;
                }
                //方向转换  开靠近上边的变成方向上边  开邻近上边的为方向左边 此时锁位转换
                var tempDirection = lockParam.Direction;
                if (lockParam.Direction == LockDirection.Near || lockParam.Direction == LockDirection.Clockwise)
                {
                    tempDirection = LockDirection.Up;
                }
                else if (lockParam.Direction == LockDirection.Far || lockParam.Direction == LockDirection.UnClockwise)
                {
                    tempDirection = LockDirection.Down;
                }
                var tempVertexes = MachinePoints.LockPos.GetLockNewVertexesFromParam(tempCenter, lockParam, tempDirection);

                // For Clockwise/UnClockwise each vertex is rotated π/2 about the local centre:
                // offset to the origin, rotated around Z, then offset back.
                if (lockParam.Direction == LockDirection.Clockwise || lockParam.Direction == LockDirection.UnClockwise)
                {
                    var centerSimple = new Vector2(tempCenter.X, tempCenter.Y);
                    foreach (var vertex in tempVertexes)
                    {
                        var rotatePoint = MathHelper.RotateAboutAxis(vertex.Position - centerSimple, Vector3.UnitZ, System.Math.PI / 2.0) + centerSimple;
                        curLock.Vertexes.Add(new LwPolylineVertex(rotatePoint));
                    }
                }
                else
                {
                    curLock.Vertexes.AddRange(tempVertexes);
                }

                var tempHolelist = new List<Vector3>();
                foreach (var pt in curLock.Vertexes)
                {
                    // Starting from NaN, each point takes its face coordinate from the panel edge
                    // and the other two from the local vertex, which maps the 2D outline back onto
                    // the edge face in panel space.
                    Vector3 origin = Vector3.NaN;
                    switch (lockParam.CurFace)
                    {
                        case OperatePlaneFlags.下边面:
                            origin.Y = panel.MinY;
                            break;
                        case OperatePlaneFlags.上边面:
                            origin.Y = panel.MaxY;
                            break;
                        case OperatePlaneFlags.左边侧面:
                            origin.X = panel.MinX;
                            break;
                        case OperatePlaneFlags.右边侧面:
                            origin.X = panel.MaxX;
                            break;
                    }
                    if (lockParam.CurFace == OperatePlaneFlags.上边面 || lockParam.CurFace == OperatePlaneFlags.下边面)
                    {
                        origin.X = pt.Position.X;

                        origin.Z = pt.Position.Y;
                    }
                    else
                    {
                        origin.Y = pt.Position.X;
                        origin.Z = pt.Position.Y;
                    }
                    tempHolelist.Add(origin);
                }
                // Points holds only the face-level outline; MainPoints below holds those points
                // plus their copies Depth into the panel.
                curLock.Points = tempHolelist;

                #region 孔

                // Each face point is paired with a point Depth inward: +Y from 下边面, −Y from 上边面,
                // +X from 左边侧面 and −X from 右边侧面. Example: 上边面 at MaxY 800 with Depth 12 gives a
                // second point at Y 788.
                foreach (var item in tempHolelist)
                {
                    holes.Add(item);
                    switch (lockParam.CurFace)
                    {
                        case OperatePlaneFlags.下边面:
                            holes.Add(item + new Vector3(0, curLock.Depth, 0));
                            break;
                        case OperatePlaneFlags.上边面:
                            holes.Add(item - new Vector3(0, curLock.Depth, 0));
                            break;
                        case OperatePlaneFlags.左边侧面:
                            holes.Add(item + new Vector3(curLock.Depth, 0, 0));
                            break;
                        case OperatePlaneFlags.右边侧面:
                            holes.Add(item - new Vector3(curLock.Depth, 0, 0));
                            break;
                    }
                }
                curLock.MainPoints = holes;

                #endregion 孔

                // These bounds cover both face and inner points on all three axes; an empty vertex
                // list would make Max/Min throw.
                curLock.XMax = holes.Max(o => o.X);
                curLock.YMax = holes.Max(o => o.Y);
                curLock.XMin = holes.Min(o => o.X);
                curLock.YMin = holes.Min(o => o.Y);
                curLock.ZMax = holes.Max(o => o.Z);
                curLock.ZMin = holes.Min(o => o.Z);
            }
            // A param with IsProcess false forces ProcessFlags.Handle; otherwise the lock keeps
            // its default status.
            curLock.ProcessStatus = lockParam.IsProcess ? curLock.ProcessStatus : netHoleModel.ProcessFlags.Handle;
            // canCreate is true on every path past the plane test, including a CurFace that no
            // branch handles.
            canCreate = true;
            return curLock;
        }
        #region 产生可操作锁位

        /// <summary>
        /// Builds the lock centre in three passes. CurFace fixes the coordinate of the face itself;
        /// DirectionFace and ArrowFace each then set one coordinate as a distance in from that
        /// panel side. A later pass overwrites an earlier one on the same axis, and any axis none
        /// of them sets stays NaN.
        /// </summary>
        public static Vector3 GetLockCenterFromParam(CLockParam lockParam, double panelMaxX, double panelMaxY, double panelMinX, double panelMinY, double panelthickness)
        {
            Vector3 pos = Vector3.NaN;
            switch (lockParam.CurFace)
            {
                case OperatePlaneFlags.窄边前面:
                    pos.Z = panelthickness;
                    break;
                case OperatePlaneFlags.窄边后面:
                    pos.Z = 0;
                    break;
                case OperatePlaneFlags.下边面:
                    pos.Y = panelMinY;
                    if (lockParam.IsOblique)   //斜锁  当选择斜锁方式的时候，那么对话框中要选择规划面和侧面的具体位置，要求数据要更新
                    {
                        // An oblique lock sits inside the edge: moved in by (thickness −
                        // DepthLeave) and back by DistanceForDirectionFace. Example: MinY 0,
                        // thickness 18, DepthLeave 3 and distance 5 give Y = 0 + 15 − 5 = 10.
                        pos.Y = panelMinY + (panelthickness - lockParam.DepthLeave) - lockParam.DistanceForDirectionFace;
                    }
                    break;
                case OperatePlaneFlags.上边面:
                    pos.Y = panelMaxY;
                    if (lockParam.IsOblique)
                    {
                        pos.Y = panelMaxY - (panelthickness - lockParam.DepthLeave) + lockParam.DistanceForDirectionFace;
                    }
                    break;
                case OperatePlaneFlags.左边侧面:
                    pos.X = panelMinX;
                    if (lockParam.IsOblique)
                    {
                        pos.X = panelMinX + (panelthickness - lockParam.DepthLeave) - lockParam.DistanceForDirectionFace;
                    }
                    break;
                case OperatePlaneFlags.右边侧面:
                    pos.X = panelMaxX;
                    if (lockParam.IsOblique)
                    {
                        pos.X = panelMaxX - (panelthickness - lockParam.DepthLeave) + lockParam.DistanceForDirectionFace;
                    }
                    break;
            }
            // Distances count upward from MinY/MinX/0 and downward from MaxY/MaxX/thickness. If
            // DirectionFace is the same edge as CurFace, this replaces the oblique value above.
            // Example: 窄边前面 with distance 9 and thickness 18 gives Z = 9.
            switch (lockParam.DirectionFace)
            {
                case OperatePlaneFlags.下边面:
                    pos.Y = panelMinY + lockParam.DistanceForDirectionFace;
                    break;
                case OperatePlaneFlags.上边面:
                    pos.Y = panelMaxY - lockParam.DistanceForDirectionFace;
                    break;
                case OperatePlaneFlags.左边侧面:
                    pos.X = panelMinX + lockParam.DistanceForDirectionFace;
                    break;
                case OperatePlaneFlags.右边侧面:
                    pos.X = panelMaxX - lockParam.DistanceForDirectionFace;
                    break;
                case OperatePlaneFlags.窄边前面:
                    pos.Z = panelthickness - lockParam.DistanceForDirectionFace;
                    break;
                case OperatePlaneFlags.窄边后面:
                    pos.Z = 0 + lockParam.DistanceForDirectionFace;
                    break;
            }
            // ArrowFace only sets X or Y; a narrow ArrowFace leaves Z as set above.
            switch (lockParam.ArrowFace)
            {
                case OperatePlaneFlags.下边面:
                    pos.Y = panelMinY + lockParam.DistanceForArrowFace;
                    break;
                case OperatePlaneFlags.上边面:
                    pos.Y = panelMaxY - lockParam.DistanceForArrowFace;
                    break;
                case OperatePlaneFlags.左边侧面:
                    pos.X = panelMinX + lockParam.DistanceForArrowFace;
                    break;
                case OperatePlaneFlags.右边侧面:
                    pos.X = panelMaxX - lockParam.DistanceForArrowFace;
                    break;
            }

            return pos;
        }

        /// <summary>
        /// Same CurFace handling as GetLockCenterFromParam, but without the narrow faces; here
        /// DirectionFace can only set Z.
        /// </summary>
        public static Vector3 GetLockCenterFromParamInFirstQurandt(CLockParam lockParam, double panelMaxX, double panelMaxY, double panelMinX, double panelMinY, double panelthickness)
        {
            Vector3 pos = Vector3.NaN;
            switch (lockParam.CurFace)
            {
                case OperatePlaneFlags.下边面:
                    pos.Y = panelMinY;
                    if (lockParam.IsOblique)   //斜锁  当选择斜锁方式的时候，那么对话框中要选择规划面和侧面的具体位置，要求数据要更新
                    {
                        pos.Y = panelMinY + (panelthickness - lockParam.DepthLeave) - lockParam.DistanceForDirectionFace;
                    }
                    break;
                case OperatePlaneFlags.上边面:
                    pos.Y = panelMaxY;
                    if (lockParam.IsOblique)
                    {
                        pos.Y = panelMaxY - (panelthickness - lockParam.DepthLeave) + lockParam.DistanceForDirectionFace;
                    }
                    break;
                case OperatePlaneFlags.左边侧面:
                    pos.X = panelMinX;
                    if (lockParam.IsOblique)
                    {
                        pos.X = panelMinX + (panelthickness - lockParam.DepthLeave) - lockParam.DistanceForDirectionFace;
                    }
                    break;
                case OperatePlaneFlags.右边侧面:
                    pos.X = panelMaxX;
                    if (lockParam.IsOblique)
                    {
                        pos.X = panelMaxX - (panelthickness - lockParam.DepthLeave) + lockParam.DistanceForDirectionFace;
                    }
                    break;
            }
            // Only narrow DirectionFace values are applied, so an oblique edge lock keeps the
            // inward position computed above.
            switch (lockParam.DirectionFace)
            {
                case OperatePlaneFlags.窄边前面:
                    pos.Z = panelthickness - lockParam.DistanceForDirectionFace;
                    break;
                case OperatePlaneFlags.窄边后面:
                    pos.Z = 0 + lockParam.DistanceForDirectionFace;
                    break;
            }
            // Each edge measures from the opposite bound: 下边面 from MaxY, 上边面 from MinY, 左边侧面 from
            // MaxX and 右边侧面 from MinX. Example: 下边面 with MaxY 800 and distance 100 gives Y = 700.
            switch (lockParam.ArrowFace)
            {
                case OperatePlaneFlags.下边面:
                    pos.Y = panelMaxY - lockParam.DistanceForArrowFace;
                    break;
                case OperatePlaneFlags.上边面:
                    pos.Y = panelMinY + lockParam.DistanceForArrowFace;
                    break;
                case OperatePlaneFlags.左边侧面:
                    pos.X = panelMaxX - lockParam.DistanceForArrowFace;
                    break;
                case OperatePlaneFlags.右边侧面:
                    pos.X = panelMinX + lockParam.DistanceForArrowFace;
                    break;
            }

            return pos;
        }

        #endregion 产生可操作锁位
    }
}
