/*
 * Produces machining toolpath points for a lock pocket, and a 2D outline of the same pocket.
 * GetMachiningSpeedPoints picks a profile from GetBasePoints or GetObliquePoints. The profile is
 * built at the origin with Y = 0, narrow part toward +X. It is then oriented in a fixed order: a
 * turn about Z for the lock direction, then a flip or tilt for the face being cut, and last a
 * shift to the lock center computed from the panel bounds. GetLockNewVertexesFromParam is
 * independent of that chain and draws the pocket footprint as a closed nine-vertex polyline around
 * a given center.
 */
using netCore.ParamHelper;
using netCore.RotatePanel;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netToolLib;
using System;
using System.Collections.Generic;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 锁位置点
    /// </summary>
    public class LockPos
    {
        /// <summary>
        /// 获取锁的gcode位置点
        /// </summary>
        /// <param name="curParamObj"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(CLockParam curParamObj, PanelSimpleForRotate tempPanel, CTool tool)
        {
            // The profile is chosen only by ObliqueCraftType: 1 selects the ramped profile, and
            // any other value selects the stepped one.
            List<MachiningSpeedPoint> PointsList = new List<MachiningSpeedPoint>();
            //获取锁的基础的坐标点

            if (curParamObj.ObliqueCraftType == 1)
                PointsList = LockPos.GetObliquePoints(curParamObj, tool);
            else
                PointsList = LockPos.GetBasePoints(curParamObj, tool);

            // BaseLeft and BaseRight are relative to the cut face and are resolved to an absolute
            // direction below. On a face other than the four thickness faces they stay unresolved,
            // and the Z-turn switch then leaves the points as they are, as it does for Right.
            LockDirection direction = curParamObj.Direction;
            
            if (direction == LockDirection.BaseLeft)
            {
                switch (curParamObj.CurFace)
                {
                    case OperatePlaneFlags.THICKNESS_LEFT:
                        direction = LockDirection.Down;
                      
                        break;
                    case OperatePlaneFlags.THICKNESS_RIGHT:
                        direction = LockDirection.Up;
                     
                        break;
                    case OperatePlaneFlags.THICKNESS_UP:
                        direction = LockDirection.Left;
                      
                        break;
                    case OperatePlaneFlags.THICKNESS_DOWN:
                        direction = LockDirection.Right;
                     
                        break;
                }
            }
            else if (direction == LockDirection.BaseRight)
            {
                // BaseRight yields the opposite direction of BaseLeft on every face, e.g.
                // THICKNESS_LEFT gives Down for BaseLeft but Up here.
                switch (curParamObj.CurFace)
                {
                    case OperatePlaneFlags.THICKNESS_LEFT:
                        direction = LockDirection.Up;
                      
                        break;
                    case OperatePlaneFlags.THICKNESS_RIGHT:
                        direction = LockDirection.Down;
                        
                        break;
                    case OperatePlaneFlags.THICKNESS_UP:
                        direction = LockDirection.Right;
                       
                        break;
                    case OperatePlaneFlags.THICKNESS_DOWN:
                        direction = LockDirection.Left;
                       
                        break;
                }
            }
            // The profiles are built facing Right, so Right needs no turn. Each other direction
            // rotates every point about Z through the origin by the given angle in degrees,
            // converted to radians for the call.
            switch (direction)
            {
                case LockDirection.Left:
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        // A 180° turn about Z negates X and Y, so the narrow end at (NarrowLength,
                        // 0, z) moves to (-NarrowLength, 0, z) and the wide side moves to +X. Each
                        // point keeps its SpeedType; these intermediate rebuilds pass false as the
                        // third argument.
                        PointsList[i] = new MachiningSpeedPoint(MathHelper.RotateAboutAxis(PointsList[i].Point, Vector3.UnitZ, 180 * Math.PI / 180), PointsList[i].SpeedType, false, 0);
                    }
                    break;
                case LockDirection.Down:
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        PointsList[i] = new MachiningSpeedPoint(MathHelper.RotateAboutAxis(PointsList[i].Point, Vector3.UnitZ, 270 * Math.PI / 180), PointsList[i].SpeedType, false, 0);
                    }
                    break;
                case LockDirection.Up:
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        PointsList[i] = new MachiningSpeedPoint(MathHelper.RotateAboutAxis(PointsList[i].Point, Vector3.UnitZ, 90 * Math.PI / 180), PointsList[i].SpeedType, false, 0);
                    }
                    break;
                case LockDirection.Right:
                    break;
            }

            // On the ANY face the profile is turned upside down. The original Direction, not the
            // resolved one, picks the flip axis: Y for Up and Down, X otherwise. In each case the
            // axis already lies along the lock, so the long axis stays put while Z is negated and
            // the depths point to +Z.
            if (curParamObj.CurFace == OperatePlaneFlags.ANY)
            {
                LockDirection lockDirection = curParamObj.Direction;
                if (lockDirection == LockDirection.Up || lockDirection == LockDirection.Down)
                {
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        PointsList[i] = new MachiningSpeedPoint(MathHelper.RotateAboutAxis(PointsList[i].Point, Vector3.UnitY, 180 * Math.PI / 180), PointsList[i].SpeedType, false, 0);
                    }
                }
                else
                {
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        PointsList[i] = new MachiningSpeedPoint(MathHelper.RotateAboutAxis(PointsList[i].Point, Vector3.UnitX, 180 * Math.PI / 180), PointsList[i].SpeedType, false, 0);
                    }
                }

            }
            else if (curParamObj.CurFace == OperatePlaneFlags.THICKNESS_LEFT || curParamObj.CurFace == OperatePlaneFlags.THICKNESS_RIGHT
              || curParamObj.CurFace == OperatePlaneFlags.THICKNESS_UP || curParamObj.CurFace == OperatePlaneFlags.THICKNESS_DOWN)
            {
                // Edge faces tilt the profile about the origin by 90, or by 45 when IsOblique is
                // set. LEFT and RIGHT turn about X, UP and DOWN about Y. Within each pair the last
                // argument differs: false for LEFT and DOWN, true for RIGHT and UP.
                Vector3 origin = new Vector3(0, 0, 0);
                double angle = 90;
                if (curParamObj.IsOblique)
                    angle = 45;
                if (curParamObj.CurFace == OperatePlaneFlags.THICKNESS_LEFT)
                {
                
                    Vector3 axis = Vector3.UnitX;
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        Vector3 raotePoint = RotateCommon.RotatePointAroundAxis(PointsList[i].Point, origin, axis, angle, false);
                        PointsList[i] = new MachiningSpeedPoint(raotePoint, PointsList[i].SpeedType, false, 0);
                    }
                }
                else if (curParamObj.CurFace == OperatePlaneFlags.THICKNESS_RIGHT)
                {
                  
                    Vector3 axis = Vector3.UnitX;
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        Vector3 raotePoint = RotateCommon.RotatePointAroundAxis(PointsList[i].Point, origin, axis, angle, true);
                        PointsList[i] = new MachiningSpeedPoint(raotePoint, PointsList[i].SpeedType, false, 0);
                    }
                }
                else if (curParamObj.CurFace == OperatePlaneFlags.THICKNESS_UP)
                {
                    Vector3 axis = Vector3.UnitY;
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        Vector3 raotePoint = RotateCommon.RotatePointAroundAxis(PointsList[i].Point, origin, axis, angle, true);
                        PointsList[i] = new MachiningSpeedPoint(raotePoint, PointsList[i].SpeedType, false, 0);
                    }
                }
                else if (curParamObj.CurFace == OperatePlaneFlags.THICKNESS_DOWN)
                {
                 
                    Vector3 axis = Vector3.UnitY;
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        Vector3 raotePoint = RotateCommon.RotatePointAroundAxis(PointsList[i].Point, origin, axis, angle, false);
                        PointsList[i] = new MachiningSpeedPoint(raotePoint, PointsList[i].SpeedType, false, 0);
                    }
                }
            }
            //获取锁的中心点
            Vector3 panelSimpleCenter = ParamToLock.GetLockCenterFromParam(curParamObj, tempPanel.MaxX, tempPanel.MaxY,
                tempPanel.MinX, tempPanel.MinY, tempPanel.Thickness);

            // The lock center from ParamToLock, derived from the panel's bounds and thickness, is
            // added to every point. The rebuilt points carry true again, where the rebuilds above
            // passed false.
            for (int i = 0; i < PointsList.Count; i++)
            {
                PointsList[i] = new MachiningSpeedPoint(PointsList[i].Point + panelSimpleCenter, PointsList[i].SpeedType, true, 0);
            }


            // No step changes the count: nine points for the stepped profile, eight for the ramped
            // one.
            return PointsList;
        }
        /// <summary>
        /// 针对普通锁的计算锁位置点的方式
        /// </summary>
        /// <param name="curParamObj"></param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetBasePoints(CLockParam curParamObj, CTool tool)
        {
            // Stepped profile. Example with SafeDist 10, ShallowDepth 5, DeepDepth 15, WideLength
            // 30, NarrowLength 20: (0,0,10), (0,0,0), (0,0,-5), (-30,0,-5), (-30,0,-15),
            // (20,0,-15), (0,0,-15), (0,0,0), (0,0,10).
            List<MachiningSpeedPoint> PointsList = new List<MachiningSpeedPoint>();
            // temp accumulates: each step changes one coordinate and keeps the others from the
            // previous point, so the order of assignments defines the path.
            Vector3 temp = Vector3.Zero;
            temp.Z = tool.SafeDist;
            // Only the first point is CHANGE_TOOL, at SafeDist above the origin; all later moves
            // use WORK_FEEDRATE, including the final retract.
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.CHANGE_TOOL, true, 0));
            temp.Z = 0;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.Z = -curParamObj.ShallowDepth;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            // The wide side is cut at ShallowDepth out to -WideLength. The plunge to DeepDepth
            // happens at that far end, and the deep pass then runs across to +NarrowLength before
            // returning to X = 0.
            temp.X = -curParamObj.WideLength;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.Z = -curParamObj.DeepDepth;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.X = curParamObj.NarrowLength;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.X = 0;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            // Retracts straight up at the origin, first to the surface and then to SafeDist.
            temp.Z = 0;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.Z = tool.SafeDist;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            return PointsList;
        }
        /// <summary>
        /// 对于斜面工艺的锁的获取锁位置点的方式
        /// </summary>
        /// <param name="curParamObj"></param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetObliquePoints(CLockParam curParamObj, CTool tool)
        {
            //该算法主要是计算锁方向向右的时候锁位置点
            List<MachiningSpeedPoint> PointsList = new List<MachiningSpeedPoint>();
            // Ramped profile, eight points, built for the Right direction like the stepped one and
            // oriented by the same caller steps.
            Vector3 temp = Vector3.Zero;
            temp.Z = tool.SafeDist;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.CHANGE_TOOL, true, 0));
            temp.Z = 0;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            // Entry depth is DeepDepth minus ObliqueDepth. The next point moves X and Z together,
            // a ramp descending ObliqueDepth over ObliqueLength. For example, DeepDepth 15,
            // ObliqueDepth 5 and ObliqueLength 8 give (0,0,-10) then (8,0,-15).
            temp.Z = -(curParamObj.DeepDepth - curParamObj.ObliqueDepth);
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.X = curParamObj.ObliqueLength;
            temp.Z = -curParamObj.DeepDepth;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            // Unlike the stepped profile, nothing is cut toward -X. The deep pass goes out to
            // NarrowLength and back to X = 0 before the same retract.
            temp.X = curParamObj.NarrowLength;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.X = 0;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.Z = 0;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            temp.Z = tool.SafeDist;
            PointsList.Add(new MachiningSpeedPoint(temp, SpeedType.WORK_FEEDRATE, true, 0));
            return PointsList;
        }
        /// <summary>
        /// 根据锁参数计算锁的Point
        /// </summary>
        /// <param name="vectorCenter">锁中心点</param>
        /// <param name="lockParam">锁参数</param>
        /// <param name="lockDirection">锁方向</param>
        /// <returns>锁Points列表</returns>
        public static List<LwPolylineVertex> GetLockNewVertexesFromParam(Vector3 vectorCenter, CLockParam lockParam, LockDirection lockDirection)
        {
            // Builds a closed outline of nine vertices, the last repeating the first. Any
            // direction other than Left, Right, Up or Down, such as BaseLeft or BaseRight, returns
            // an empty list.
            List<LwPolylineVertex> points = new List<LwPolylineVertex>();

            // Only X and Y of the center are used; the vertices carry no Z.
            double x = vectorCenter.X;
            double y = vectorCenter.Y;
            //宽部的长度
          

            double wideLength = lockParam.ObliqueCraftType == 1 ? lockParam.WideWidth : lockParam.WideLength;
            //窄部的宽度
             
             double narrowWidth = lockParam.NarrowWidth;
            //窄部的长度
           
            double narrowLength = lockParam.NarrowLength;
           //宽部的宽度
           
            double wideWidth = lockParam.WideWidth;

            
    

            // The center is the junction of the narrow and wide parts, not the middle of the
            // outline. Example for Right with center (100,50), narrowWidth 10, narrowLength 20,
            // wideWidth 30, wideLength 40: (100,45), (120,45), (120,55), (100,55), (100,65),
            // (60,65), (60,35), (100,35), (100,45).
            if (lockDirection == LockDirection.Right)
            {


                points.Add(new LwPolylineVertex(x , y - narrowWidth / 2));
                points.Add(new LwPolylineVertex(x + narrowLength , y - narrowWidth / 2));
                points.Add(new LwPolylineVertex(x + narrowLength , y + narrowWidth / 2));
                points.Add(new LwPolylineVertex(x , y + narrowWidth / 2));
                points.Add(new LwPolylineVertex(x , y + wideWidth / 2));
                points.Add(new LwPolylineVertex(x - wideLength, y + wideWidth / 2));
                points.Add(new LwPolylineVertex(x - wideLength , y - wideWidth / 2));
                points.Add(new LwPolylineVertex(x , y - wideWidth / 2));
                points.Add(new LwPolylineVertex(x , y - narrowWidth / 2));
            }
            else if (lockDirection == LockDirection.Left)
            {
                // Left mirrors Right across the center: the wide part extends toward +X and the
                // narrow part toward -X.
                points.Add(new LwPolylineVertex(x, y - narrowWidth / 2));
                points.Add(new LwPolylineVertex(x, y - wideWidth / 2));
                points.Add(new LwPolylineVertex(x + wideLength, y - wideWidth / 2));
                points.Add(new LwPolylineVertex(x + wideLength, y + wideWidth / 2));
                points.Add(new LwPolylineVertex(x, y + wideWidth / 2));
                points.Add(new LwPolylineVertex(x, y + narrowWidth / 2));
                points.Add(new LwPolylineVertex(x - narrowLength, y + narrowWidth / 2));
                points.Add(new LwPolylineVertex(x - narrowLength, y - narrowWidth / 2));
                points.Add(new LwPolylineVertex(x, y - narrowWidth / 2));
            }
            else if (lockDirection == LockDirection.Up)
            {
                // Up puts the narrow part toward +Y and the wide part toward -Y; Down below is its
                // mirror image.
                points.Add(new LwPolylineVertex(x + narrowWidth / 2, y));
                points.Add(new LwPolylineVertex(x + wideWidth / 2, y));
                points.Add(new LwPolylineVertex(x + wideWidth / 2, y - wideLength));
                points.Add(new LwPolylineVertex(x - wideWidth / 2, y - wideLength));
                points.Add(new LwPolylineVertex(x - wideWidth / 2, y));
                points.Add(new LwPolylineVertex(x - narrowWidth / 2, y));
                points.Add(new LwPolylineVertex(x - narrowWidth / 2, y + narrowLength));
                points.Add(new LwPolylineVertex(x + narrowWidth / 2, y + narrowLength));
                points.Add(new LwPolylineVertex(x + narrowWidth / 2, y));
            }
            else if (lockDirection == LockDirection.Down)
            {
                points.Add(new LwPolylineVertex(x + narrowWidth / 2, y));
                points.Add(new LwPolylineVertex(x + narrowWidth / 2, y - narrowLength));
                points.Add(new LwPolylineVertex(x - narrowWidth / 2, y - narrowLength));
                points.Add(new LwPolylineVertex(x - narrowWidth / 2, y));
                points.Add(new LwPolylineVertex(x - wideWidth / 2, y));
                points.Add(new LwPolylineVertex(x - wideWidth / 2, y + wideLength));
                points.Add(new LwPolylineVertex(x + wideWidth / 2, y + wideLength));
                points.Add(new LwPolylineVertex(x + wideWidth / 2, y));
                points.Add(new LwPolylineVertex(x + narrowWidth / 2, y));
            }
            return points;
        }
    }
}
