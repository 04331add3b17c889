/*
 * Produces the cutter path and the plan outline for a lock slot. GetMachiningSpeedPoints builds a
 * profile at the origin in the XZ plane with GetBasePoints or GetObliquePoints. It turns that
 * profile about Z for the lock direction, then flips or tilts it for the operating face, and last
 * shifts every point by the lock centre computed from the panel bounds and thickness. The two
 * vertex methods are separate from that path. Each returns a closed nine-vertex 2D polyline around
 * a given centre; one takes the direction as an argument, the other reads it from the parameters
 * and uses the opposite side assignment.
 */
using netCore.RotatePanel;
using netDxf;
using netDxf.Entities;
using netModel;
using netToolLib;
using System;
using System.Collections.Generic;
using netG;
using netHole;
using netCore.ParamHelper;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 锁点顶点信息
    /// </summary>
    public class LockPos
    {
        /// <summary>
        /// The order of steps matters: the direction turn comes first, the face transform second
        /// and the translation last, so both rotations act about the origin rather than the lock
        /// centre. Each point keeps its speed type throughout. The last constructor argument stays
        /// false through the rotations and is set true only on the translated points that are
        /// returned.
        /// </summary>
        public static List<netG.MachiningSpeedPoint> GetMachiningSpeedPoints(netHole.CLockParam curParamObj, PanelSimpleForRotate tempPanel, netToolLib.CTool tool)
        {
            List<netG.MachiningSpeedPoint> result = new List<netG.MachiningSpeedPoint>();

            //所有点旋转都以正X方向为0度
            if (curParamObj.ObliqueCraftType == 1)
            {
                // ObliqueCraftType 1 selects the eight-point ramped profile; any other value uses
                // the nine-point stepped profile.
                result = GetObliquePoints(curParamObj, tool);
            }
            else
            {
                result = GetBasePoints(curParamObj, tool);
            }

            //根据方向旋转：1正、2左、3右
            switch (curParamObj.Direction)
            {
                // A half turn about Z maps (x, y) to (-x, -y), so the base profile's wide end at
                // (-WideLength, 0) moves to (WideLength, 0); Z depths are unchanged by every turn
                // about Z.
                case LockDirection.Positive:
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            result[i] = new netG.MachiningSpeedPoint(netDxf.MathHelper.RotateAboutAxis(result[i].Point, Vector3.UnitZ, Math.PI), result[i].SpeedType, false);
                        }

                    }
                    break;
                case LockDirection.Right:
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            // 270 degrees maps (x, y) to (y, -x): (-WideLength, 0) becomes (0,
                            // WideLength) and the narrow end (NarrowLength, 0) becomes (0,
                            // -NarrowLength).
                            result[i] = new netG.MachiningSpeedPoint(netDxf.MathHelper.RotateAboutAxis(result[i].Point, Vector3.UnitZ, 270 * Math.PI / 180), result[i].SpeedType, false);
                        }
                    }
                    break;
                case LockDirection.Left:
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            // A quarter turn maps (x, y) to (-y, x): the wide end goes to (0,
                            // -WideLength) and the narrow end to (0, NarrowLength).
                            result[i] = new netG.MachiningSpeedPoint(netDxf.MathHelper.RotateAboutAxis(result[i].Point, Vector3.UnitZ, Math.PI / 2), result[i].SpeedType, false);
                        }
                    }
                    break;
                // Negative keeps the profile's own orientation; a value outside these four cases
                // is also left unturned, since the switch has no default.
                case LockDirection.Negative://不旋转
                    {
                    }
                    break;
            }

            // On the outside face a half turn negates Z, so the cut depths point the other way,
            // and the axis is chosen along the slot so its plan footprint stays put. About Y for
            // Left/Right gives (-x, y, -z), which keeps a slot lying on the Y axis in place. About
            // X for Positive/Negative gives (x, -y, -z), which keeps a slot on the X axis in
            // place.
            if (curParamObj.CurFace == OperatePlaneFlags.Outside)
            {
                switch (curParamObj.Direction)
                {
                    case LockDirection.Left:
                    case LockDirection.Right:
                        {
                            for (int i = 0; i < result.Count; i++)
                            {
                                result[i] = new netG.MachiningSpeedPoint(netDxf.MathHelper.RotateAboutAxis(result[i].Point, Vector3.UnitY, 180 * Math.PI / 180), result[i].SpeedType, false);
                            }
                        }
                        break;

                    case LockDirection.Positive:
                    case LockDirection.Negative:
                        {
                            for (int i = 0; i < result.Count; i++)
                            {
                                result[i] = new netG.MachiningSpeedPoint(netDxf.MathHelper.RotateAboutAxis(result[i].Point, Vector3.UnitX, 180 * Math.PI / 180), result[i].SpeedType, false);
                            }
                        }
                        break;
                }
            }
            else if ((curParamObj.CurFace == OperatePlaneFlags.TopSide1 || curParamObj.CurFace == OperatePlaneFlags.TopSide2
                || curParamObj.CurFace == OperatePlaneFlags.BottomSide1 || curParamObj.CurFace == OperatePlaneFlags.BottomSide2))
            {
                // Side faces tilt the profile about the origin, by 45 when IsOblique is set and by
                // 90 otherwise; IsOblique is tested separately from ObliqueCraftType, which chose
                // the profile. TopSide faces turn about X and BottomSide faces about Y. The two
                // faces of each pair differ only in the flag passed to RotatePointAroundAxis:
                // TopSide1 false, TopSide2 true, BottomSide1 true, BottomSide2 false.
                Vector3 centerPointRotate = Vector3.Zero;
                double rotateAngle = 45;
                if (!curParamObj.IsOblique)
                {
                    rotateAngle = 90;
                }
                if (curParamObj.CurFace == OperatePlaneFlags.TopSide1)
                {
                    Vector3 axis = Vector3.UnitX;
                    for (int i = 0; i < result.Count; i++)
                    {
                        Vector3 afterRotate = RotateCommon.RotatePointAroundAxis(result[i].Point, centerPointRotate, axis, rotateAngle, false);

                        result[i] = new netG.MachiningSpeedPoint(afterRotate, result[i].SpeedType, false);
                    }
                }
                else if (curParamObj.CurFace == OperatePlaneFlags.TopSide2)
                {
                    Vector3 axis = Vector3.UnitX;
                    for (int i = 0; i < result.Count; i++)
                    {
                        Vector3 afterRotate = RotateCommon.RotatePointAroundAxis(result[i].Point, centerPointRotate, axis, rotateAngle, true);

                        result[i] = new netG.MachiningSpeedPoint(afterRotate, result[i].SpeedType, false);
                    }
                }
                else if (curParamObj.CurFace == OperatePlaneFlags.BottomSide1)
                {
                    Vector3 axis = Vector3.UnitY;
                    for (int i = 0; i < result.Count; i++)
                    {
                        Vector3 afterRotate = RotateCommon.RotatePointAroundAxis(result[i].Point, centerPointRotate, axis, rotateAngle, true);

                        result[i] = new netG.MachiningSpeedPoint(afterRotate, result[i].SpeedType, false);
                    }
                }
                else if (curParamObj.CurFace == OperatePlaneFlags.BottomSide2)
                {
                    Vector3 axis = Vector3.UnitY;
                    for (int i = 0; i < result.Count; i++)
                    {
                        Vector3 afterRotate = RotateCommon.RotatePointAroundAxis(result[i].Point, centerPointRotate, axis, rotateAngle, false);

                        result[i] = new netG.MachiningSpeedPoint(afterRotate, result[i].SpeedType, false);
                    }
                }
            }

            // The centre comes from the lock parameters and the panel's bounding box and
            // thickness; adding it as the final step places the oriented profile on the panel.
            // Example: (0, 0, -12) with centre (100, 50, 18) becomes (100, 50, 6).
            var lockCenter = ParamHelper.ParamToLock.GetLockCenterFromParam(curParamObj, tempPanel.MaxX, tempPanel.MaxY, tempPanel.MinX, tempPanel.MinY, tempPanel.Thickness);
            for (int i = 0; i < result.Count; i++)
            {
                result[i] = new netG.MachiningSpeedPoint(result[i].Point + lockCenter, result[i].SpeedType, true);
            }

            return result;

        }

        /// <summary>
        /// Builds the stepped profile along X with Y kept at 0: rapid to safe height, enter at Z 0,
        /// plunge to the shallow depth, run to the wide end, drop to the deep depth, run across to
        /// the narrow end, return to X 0 and retract. Example with ShallowDepth 5, WideLength 20,
        /// DeepDepth 12, NarrowLength 30 and SafeDist S: (0,0,S), (0,0,0), (0,0,-5), (-20,0,-5),
        /// (-20,0,-12), (30,0,-12), (0,0,-12), (0,0,0), (0,0,S).
        /// </summary>
        private static List<netG.MachiningSpeedPoint> GetBasePoints(netHole.CLockParam curParamObj, netToolLib.CTool tool)
        {
            List<netG.MachiningSpeedPoint> result = new List<netG.MachiningSpeedPoint>();
            // Vector3 is a value type, so each Add stores the coordinates held at that moment;
            // later edits to tempPoint only shape the points that follow.
            Vector3 tempPoint = Vector3.Zero;
            //初始下刀点
            tempPoint.Z = tool.SafeDist;
            result.Add(new netG.MachiningSpeedPoint(tempPoint, SpeedType.RapidSpeed));

            //铣刀
            tempPoint.Z = 0;
            result.Add(new netG.MachiningSpeedPoint(tempPoint, SpeedType.EnterSpeed));
            tempPoint.Z = -curParamObj.ShallowDepth;
            // Points built without a speed type take the constructor's default.
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.X = -curParamObj.WideLength;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.Z = -curParamObj.DeepDepth;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.X = curParamObj.NarrowLength;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));

            // The retract happens at X 0, on the same line as the plunge, so the path starts and
            // ends over the origin that the lock centre is later added to.
            tempPoint.X = 0;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.Z = 0;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.Z = tool.SafeDist;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));

            return result;
        }

        /// <summary>
        /// Builds the ramped profile. Instead of a shallow step, the tool plunges to DeepDepth
        /// minus ObliqueDepth and then moves diagonally to full depth at X = ObliqueLength. Example
        /// with DeepDepth 12, ObliqueDepth 4, ObliqueLength 6, NarrowLength 30: (0,0,-8), then
        /// (6,0,-12), then (30,0,-12), back to (0,0,-12) and up. WideLength and ShallowDepth are
        /// not read here.
        /// </summary>
        private static List<netG.MachiningSpeedPoint> GetObliquePoints(netHole.CLockParam curParamObj, netToolLib.CTool tool)
        {
            List<netG.MachiningSpeedPoint> result = new List<netG.MachiningSpeedPoint>();
            Vector3 tempPoint = Vector3.Zero;

            //初始下刀点
            tempPoint.Z = tool.SafeDist;
            result.Add(new netG.MachiningSpeedPoint(tempPoint, SpeedType.RapidSpeed));

            //铣刀
            tempPoint.Z = 0;
            result.Add(new netG.MachiningSpeedPoint(tempPoint, SpeedType.EnterSpeed));
            tempPoint.Z = -(curParamObj.DeepDepth - curParamObj.ObliqueDepth);
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            // X and Z change together, so this is one diagonal move rather than two axis moves.
            tempPoint.X =curParamObj.ObliqueLength;
            tempPoint.Z = -curParamObj.DeepDepth;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.X = curParamObj.NarrowLength;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));

            tempPoint.X = 0;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.Z = 0;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));
            tempPoint.Z = tool.SafeDist;
            result.Add(new netG.MachiningSpeedPoint(tempPoint));

            return result;
        }

        /// <summary>
        /// 新顶点
        /// </summary>
        /// <param name="vectorCenter"></param>
        /// <param name="lockParam"></param>
        /// <param name="lockDirection"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetLockNewVertexesFromParam(Vector3 vectorCenter, netHole.CLockParam lockParam, netHole.LockDirection lockDirection)
        {
            // Traces two rectangles that share the edge through the centre. A narrow one,
            // NarrowWidth across and NarrowLength long, lies on one side; a wide one, WideWidth
            // across and lockWidthTemp long, lies on the other. The ninth vertex repeats the first
            // to close the outline, and only X and Y of vectorCenter are used.
            List<LwPolylineVertex> lines = new List<LwPolylineVertex>();

            var vectorX = vectorCenter.X;
            var vectorY = vectorCenter.Y;

            // With ObliqueCraftType 1 the wide part's length is WideWidth instead of WideLength;
            // for example WideWidth 16 and WideLength 20 give 16 when oblique and 20 otherwise.
            var lockWidthTemp = lockParam.ObliqueCraftType == 1 ? lockParam.WideWidth : lockParam.WideLength;

            // Negative puts the narrow part toward +X and the wide part toward -X, the same sides
            // as the unturned milling profile. Positive mirrors that, Left puts the wide part
            // toward -Y, and the final branch, taken for Right and any other value, puts it toward
            // +Y. For a non-oblique lock these match the footprints made by the Z turns in
            // GetMachiningSpeedPoints.
            if (lockDirection == netHole.LockDirection.Negative)
            {
                // Example with centre (0,0), NarrowWidth 10, NarrowLength 30, WideWidth 16,
                // lockWidthTemp 20: (0,-5), (30,-5), (30,5), (0,5), (0,8), (-20,8), (-20,-8),
                // (0,-8), (0,-5).
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowLength, vectorY - lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowLength, vectorY + lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.NarrowWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX - lockWidthTemp, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX - lockWidthTemp, vectorY - lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.WideWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));
            }
            else if (lockDirection == netHole.LockDirection.Positive)
            {
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockWidthTemp, vectorY - lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockWidthTemp, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowLength, vectorY + lockParam.NarrowWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowLength, vectorY - lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));
            }
            else if (lockDirection == netHole.LockDirection.Left)
            {
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY - lockWidthTemp));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY - lockWidthTemp));

                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY + lockParam.NarrowLength));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY + lockParam.NarrowLength));

                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
            }
            else
            {
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY - lockParam.NarrowLength));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY - lockParam.NarrowLength));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY));

                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY + lockWidthTemp));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY + lockWidthTemp));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY));

                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
            }

            return lines;
        }
        /// <summary>
        /// Builds the same outline as GetLockNewVertexesFromParam, but reads the direction from
        /// lockParam.Direction with each side assignment reversed. Positive here draws the other
        /// method's Negative shape and Negative draws its Positive shape. Right draws its Left
        /// shape, and the final branch, reached by Left, puts the wide part toward +Y. Moving a
        /// caller from one method to the other therefore reverses the slot.
        /// </summary>
        public static List<LwPolylineVertex> GetLockNewVertexesFromParamFirstCoorQurant(Vector3 vectorCenter, netHole.CLockParam lockParam)
        {
            List<LwPolylineVertex> lines = new List<LwPolylineVertex>();

            var vectorX = vectorCenter.X;
            var vectorY = vectorCenter.Y;

            // Same wide-length rule as in GetLockNewVertexesFromParam.
            var lockWidthTemp = lockParam.ObliqueCraftType == 1 ? lockParam.WideWidth : lockParam.WideLength;

            if (lockParam.Direction == netHole.LockDirection.Positive)
            {
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowLength, vectorY - lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowLength, vectorY + lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.NarrowWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX - lockWidthTemp, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX - lockWidthTemp, vectorY - lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.WideWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));
            }
            else if (lockParam.Direction == netHole.LockDirection.Negative)
            {
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockWidthTemp, vectorY - lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX + lockWidthTemp, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.WideWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY + lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowLength, vectorY + lockParam.NarrowWidth / 2));

                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowLength, vectorY - lockParam.NarrowWidth / 2));
                lines.Add(new LwPolylineVertex(vectorX, vectorY - lockParam.NarrowWidth / 2));
            }
            else if (lockParam.Direction == netHole.LockDirection.Right)
            {
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY - lockWidthTemp));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY - lockWidthTemp));

                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY + lockParam.NarrowLength));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY + lockParam.NarrowLength));

                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
            }
            else
            {
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY - lockParam.NarrowLength));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY - lockParam.NarrowLength));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.NarrowWidth / 2, vectorY));

                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY));
                lines.Add(new LwPolylineVertex(vectorX - lockParam.WideWidth / 2, vectorY + lockWidthTemp));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY + lockWidthTemp));
                lines.Add(new LwPolylineVertex(vectorX + lockParam.WideWidth / 2, vectorY));

                lines.Add(new LwPolylineVertex(vectorX + lockParam.NarrowWidth / 2, vectorY));
            }

            return lines;
        }
    }
}
