/*
 * Builds ordered toolpaths for oblique slots as lists of MachiningSpeedPoint, each pairing a 3D
 * position with a SpeedType and, for AnFeed points, a slow feed speed. Two saw-blade builders
 * place entry and exit points either along a start-to-end segment or around a slot rectangle
 * centred on XCoor/YCoor. They offset those points for half the saw thickness and for the blade's
 * chord at cutting depth, emit one of three routes picked from the slot's own method or the
 * station's default, and shift every point when the station swings the blade on five axes. Two
 * milling dispatchers pick one of four pass builders by the slot's processing method; each builder
 * splits the depth into passes and returns one list per pass, which the dispatcher closes with
 * retract moves and flattens in order. Slow-section length and speed come from GetBrokenLen and
 * GetBrokenSpeed, which prefer the slot's value over the station's, and no state is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netHole;
using netToolLib;
using netCore.Model;
using netG;
using netCore.netMap;



namespace netCore
{
    /// <summary>
    /// Holds only static methods; every input arrives as a parameter and every result is a freshly
    /// built list, so calls do not affect one another.
    /// </summary>
    public class ObliqueSlotPos
    {
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints()
        {
            return null;
        }
        /// <summary>
        /// 锯刀铣斜槽 --- 沿着斜边方向
        /// </summary>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedForSawInHypotenuse(netHole.CObliqueSlotParam ParamObj,CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
            double panelHeight,
            Vector2 startPoint, Vector2 endPoint, Vector2 hypotenuseVector,
            double Width, double Length)
        {

            // Points are appended in machining order; the caller runs them in list order, so the
            // order of the Add calls below is the route itself.
            var list = new List<MachiningSpeedPoint>();
            // anLen is the slot's BrokenSkinSpeed when that is positive, otherwise the station's
            // ObliqueSlotBrokenSpeed when positive, otherwise 0; it is attached to every AnFeed
            // point this method emits.
            double anLen = GetBrokenSpeed(paramStation, ParamObj);  //慢速速度
            // All working points start as NaN and only the Top and Bottom branches below assign
            // pTop and TargetpBottom, so for any other face every point built from them stays NaN.
            var pTop = Vector3.NaN;
            var py = Vector3.NaN;
            var TargetpEnd = Vector3.NaN;
            var TargetpBottom = Vector3.NaN;
            var pSafe = Vector3.NaN;
            var endp = Vector3.NaN;

            var wd = tool.Diameter;

            // hypotenuse runs from startPoint to endPoint and is the travel direction of the cut;
            // the later moves use it with a minus sign to step back behind the start and without a
            // sign to step past the end.
            Vector2 hypotenuse = GeoMathUtil.GetVectorFromPoints(startPoint, endPoint);
            // A Z-less 3D copy of the travel direction, needed because mode 2 adds it to 3D
            // points; it is scaled directly by a distance there, so its own length multiplies that
            // distance.
            var hypotenuse3d = new Vector3(hypotenuse.X, hypotenuse.Y, 0);


            // On the top face both ends of the cut sit at the slot floor, panelHeight - Depth;
            // with an 18 thick panel and depth 8 both points get Z = 10.
            if (ParamObj.CurFace == OperatePlaneFlags.Top)
            {
                #region 顶面
                pTop = new Vector3(startPoint.X, startPoint.Y, panelHeight - Depth);

                TargetpBottom = new Vector3(endPoint.X, endPoint.Y, panelHeight - Depth);

                // py and pSafe are offsets from the origin, not positions: py points back against
                // the travel direction and pSafe forward along it, each SafeDist long, and mode 3
                // adds them to pTop and endp to step clear of the slot ends.
                py = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), -hypotenuse, tool.SafeDist);
                pSafe = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), hypotenuse, tool.SafeDist);

                #endregion

            }
            else if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
            {
                #region 底面
                // On the bottom face the cut runs at Z = 0 and both ends are shifted by Width in
                // Y; Depth is not used for these points, so the cut height is measured later from
                // panelHeight instead.
                pTop = new Vector3(startPoint.X, startPoint.Y + Width, 0);

                TargetpBottom = new Vector3(endPoint.X, endPoint.Y + Width, 0);

                py = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), -hypotenuse, tool.SafeDist);
                pSafe = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), hypotenuse, tool.SafeDist);

                #endregion
            }
 

            // Only angles below 90 get the thickness offset; the offset divides by cos(angle),
            // which is zero at 90 degrees.
            if (ParamObj.Angle < 90)
            {
                // Half the saw thickness projected through the tilt: thickness 4 at 60 degrees
                // gives 2 / 0.5 = 4.
                var pStartOffset = tool.SawThickness * 0.5 / Math.Cos(ParamObj.Angle * MathHelper.DegToRad);

                // Start and end are both moved by the same offset, along the negated
                // hypotenuseVector parameter, so the cut stays parallel to the original segment.
                pTop = GeoMathUtil.MovePointAlongVector(pTop, -hypotenuseVector, pStartOffset);

                TargetpBottom = GeoMathUtil.MovePointAlongVector(TargetpBottom, -hypotenuseVector, pStartOffset);
            }

            // TargetpEnd is taken from pTop after the thickness offset but before the wm step
            // back, so it still marks the slot start; it later becomes the end of the slow entry
            // section.
            TargetpEnd = pTop;

            // endp, TargetpEnd2 and TargetpBottom share the slot end here; endp and TargetpEnd2
            // are fixed now, so the saw extension applied to TargetpBottom below does not reach
            // them.
            endp = TargetpBottom;
            var TargetpEnd2 = TargetpBottom;
            // r is the length of each slow (AnFeed) section at the two ends, from GetBrokenLen;
            // when it is 0 the slow sections shrink to nothing and their end points fall on the
            // slot ends.
            var r = GetBrokenLen(paramStation, ParamObj); //慢速数据长度

            var toolR = wd * 0.5;
            var wm = toolR;
            // Cut height above the slot floor: on the top face this equals Depth, on the bottom
            // face pTop.Z is 0, so it becomes the full panelHeight.
            var lenz = panelHeight - pTop.Z;
            // In five-axis modes 1 and 2 the blade cuts through the full panel thickness, so the
            // cut height is set to panelHeight whatever the slot depth.
            if (paramStation.AxisABOnlyRotateTool == 1 || paramStation.AxisABOnlyRotateTool == 2)//五轴锯摆角，切割高度为盘厚
            {
                lenz = panelHeight;
            }
            // Converts the vertical cut height into the length cut along the tilted blade plane:
            // height 10 at 60 degrees becomes 20.
            lenz /= Math.Cos(ParamObj.Angle * MathHelper.DegToRad);
            // wm is how far the blade's cut reaches along the slot, on each side of its centre, at
            // the surface. It stays the blade radius unless the blade plunges less than its
            // radius; then it is the half chord sqrt((2R - h)·h). Example R = 60, h = 20: sqrt(100
            // · 20) ≈ 44.7.
            if (toolR > lenz)
            {
                wm = Math.Sqrt((2 * toolR - lenz) * lenz);
            }

            // pTop is pushed back wm behind the start and endp wm past the end, so the blade
            // centre starts and finishes outside the slot by the reach of its cut.
            pTop = GeoMathUtil.MovePointAlongVector(pTop, -hypotenuse, wm);

            endp = GeoMathUtil.MovePointAlongVector(endp, hypotenuse, wm);

            // TargetpEnd becomes the slot start plus r along the travel direction: the point where
            // the slow entry section ends.
            TargetpEnd = GeoMathUtil.MovePointAlongVector(TargetpEnd, hypotenuse, r);

            // TargetpEnd3 is the slot end minus r, taken from the unextended end: the point where
            // the slow exit section begins.
            var TargetpEnd3 = GeoMathUtil.MovePointAlongVector(TargetpEnd2, -hypotenuse, r);


            // A positive ObliqueSlotSawExtendLen pushes only the final exit point further along
            // the slot; extend 5 puts the last point 5 past the slot end, while endp and
            // TargetpEnd3 keep their earlier values.
            if (paramStation.ObliqueSlotSawExtendLen > 0)
            {
                TargetpBottom = GeoMathUtil.MovePointAlongVector(TargetpBottom, hypotenuse, paramStation.ObliqueSlotSawExtendLen);
            }



            // Route mode: the slot's own value wins when non-zero; 0 falls back to the station's
            // ObliqueSlotMachingType, where 1 selects mode 2, 2 selects mode 3 and anything else
            // selects mode 1. A non-zero slot value other than 2 or 3 runs the mode 1 route.
            int CurrentCreateObliqueSlotProMethodForSaw = ParamObj.CurrentCreateObliqueSlotProMethodForSaw;
            if (CurrentCreateObliqueSlotProMethodForSaw == 0)
            {
                if (paramStation.ObliqueSlotMachingType == 1)
                {
                    CurrentCreateObliqueSlotProMethodForSaw = 2;
                }
                else if (paramStation.ObliqueSlotMachingType == 2)
                {
                    CurrentCreateObliqueSlotProMethodForSaw = 3;
                }
                else
                {
                    CurrentCreateObliqueSlotProMethodForSaw = 1;
                }
            }




            // Mode 3 cuts the far end first, then returns to the start along a lifted path and
            // cuts forward.
            if (CurrentCreateObliqueSlotProMethodForSaw == 3)
            {
                // The return path is offset by RebackSafeDistance, or by panelHeight + 10 when
                // that is zero or negative: 28 for an 18 thick panel.
                var rebackLenght = ParamObj.RebackSafeDistance;
                if (rebackLenght <= 0)
                {
                    rebackLenght = panelHeight + 10;
                }
                var pHeight = new Vector3(0, 0, 0);
                // pHeight is an offset vector of that length along the negated hypotenuseVector;
                // it is added to both ends of the return leg so the move back clears the slot.
                pHeight = GeoMathUtil.MovePointAlongVector(pHeight, -hypotenuseVector, rebackLenght);

                // Route: rapid to past the end, slow back to TargetpEnd3 so the last r of the slot
                // is cut from outside inward, rapid out by pSafe, shift by pHeight, travel back to
                // behind the start, drop in by py, reach pTop, slow to TargetpEnd, rapid to
                // TargetpEnd3, then slow to the final extended end.
                list.Add(new MachiningSpeedPoint(endp, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(TargetpEnd3.X, TargetpEnd3.Y, TargetpEnd3.Z), SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(endp + pSafe, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(endp + pSafe + pHeight, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pTop + py + pHeight, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pTop + py, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pTop, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(TargetpEnd.X, TargetpEnd.Y, TargetpEnd.Z), SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(new Vector3(TargetpEnd3.X, TargetpEnd3.Y, TargetpEnd3.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(TargetpBottom, SpeedType.AnFeed, false, anLen));
            }
            else if (CurrentCreateObliqueSlotProMethodForSaw == 2)
            {
                // Mode 2 first runs a raised pass along the slot, lifted along hz; hz uses
                // hypotenuseVector's X and Y with Z = 1 on the top face and the negated vector on
                // any other face, and it is not normalised.
                var hz = new Vector3(0, 0, 0);

                if (ParamObj.CurFace == OperatePlaneFlags.Top)
                {
                    hz.X = hypotenuseVector.X;
                    hz.Y = hypotenuseVector.Y;
                    hz.Z = 1;
                }
                else
                {
                    hz.X = -hypotenuseVector.X;
                    hz.Y = -hypotenuseVector.Y;
                    hz.Z = -1;
                }


                // The raised pass sits at lenz / 3 minus the station's ThroughHoleAddDepth along
                // hz: with lenz 20 and an add depth of 1, hz is scaled by about 5.67.
                var addZ = lenz / 3;

                var addZ2 = paramStation.ThroughHoleAddDepth;

                // Mode 2 route: rapid to the raised start, slow to the raised end of the entry
                // section, rapid past the final end by toolR + SafeDist still raised, drop to full
                // depth there, slow back r into the slot, then rapid back to pTop.
                list.Add(new MachiningSpeedPoint(new Vector3(pTop.X, pTop.Y, pTop.Z) + hz * (addZ - addZ2), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(TargetpEnd.X, TargetpEnd.Y, TargetpEnd.Z) + hz * (addZ - addZ2), SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(new Vector3(TargetpBottom.X, TargetpBottom.Y, TargetpBottom.Z) + hz * (addZ - addZ2) + hypotenuse3d * (toolR + tool.SafeDist), SpeedType.RapidFeed));
                // toolR + SafeDist keeps the blade outside the slot end before it drops to full
                // depth; with a 120 blade and SafeDist 10 the multiplier is 70.
                list.Add(new MachiningSpeedPoint(TargetpBottom + hypotenuse3d * (toolR + tool.SafeDist), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(TargetpBottom - hypotenuse3d * r, SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(pTop, SpeedType.RapidFeed));
            }
            else
            {
                // Mode 1 is a single pass: rapid to behind the start, slow through the entry
                // section, rapid to the start of the exit section, slow to the final end.
                list.Add(new MachiningSpeedPoint(pTop, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(TargetpEnd.X, TargetpEnd.Y, TargetpEnd.Z), SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(new Vector3(TargetpEnd3.X, TargetpEnd3.Y, TargetpEnd3.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(TargetpBottom, SpeedType.AnFeed, false, anLen));
            }




            //五轴锯摆角路径XY及Z轴修正值
            if (paramStation.AxisABOnlyRotateTool == 1 || paramStation.AxisABOnlyRotateTool == 2)
            {
                // The tilted blade's centre sits R·cos(angle) above its cutting edge. For R = 100
                // at 30°, dc is about 86.6. Every point is raised by this amount and shifted along
                // the slot vector by R·sin(angle).
                var dc = tool.Diameter * 0.5 * Math.Cos(ParamObj.Angle * MathHelper.DegToRad);//(cosθ)*(wd/2)
                // v is the blade centre's shift along the slot for the tilt, R·sin(angle); R = 100
                // at 30 degrees gives 50, paired with dc ≈ 86.6.
                double v = tool.Diameter * 0.5 * Math.Sin(ParamObj.Angle * MathHelper.DegToRad);
                // The adjusted vector is written back by building a new point that keeps the
                // original SpeedType, CanXYZGanged flag and MillingSpeed, so only the position
                // changes.
                for (int i = 0; i < list.Count; i++)
                {
                    //修正值
                    var pj = list[i].Point;
                    pj.Y += v * hypotenuseVector.Y;
                    pj.X += v * hypotenuseVector.X;
                    pj.Z += dc;
                    //路径XY及Z轴修正
                    list[i] = new MachiningSpeedPoint(pj, list[i].SpeedType, list[i].CanXYZGanged, list[i].MillingSpeed);
                }
            }
            // The list holds 4, 6 or 10 points for modes 1, 2 and 3; an unrecognised face gives
            // points made of NaN.
            return list;
        }


        /// <summary>
        /// 锯刀铣斜槽 -- 左右两侧
        /// </summary>
        /// <param name="curFace"></param>
        /// <param name="direction"></param>
        /// <param name="maxCutDepthSingleTime"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="Depth"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="XCoor"></param>
        /// <param name="YCoor"></param>
        /// <param name="Length"></param>
        /// <param name="Width"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedForSaw(OperatePlaneFlags curFace, netHole.CObliqueSlotParam ParamObj, OperatePlaneFlags direction,
            double maxCutDepthSingleTime,
            CTool tool,
            GlobalProcessParamUtil paramStation,
            int feedDirection,
             double Depth,
            double panelMaxX,
            double panelMinX,
            double panelMaxY,
            double panelMinY,
   
        double panelHeight, double XCoor, double YCoor,double Length,double Width)
        {

            // Same point model as the hypotenuse version, but the slot is an axis-aligned
            // rectangle centred on XCoor/YCoor, with Length along X for Left/Right and along Y for
            // Up/Down.
            var list = new List<MachiningSpeedPoint>();
            // anLen comes from GetBrokenSpeed: the slot's speed if positive, else the station's if
            // positive, else 0; every AnFeed point emitted below carries it.
            double anLen = GetBrokenSpeed(paramStation, ParamObj);  //慢速速度

            // pTop, pBottom and TargetpEnd are assigned only for Top or Bottom faces with Left,
            // Right, Up or Down directions; any other combination leaves them NaN.
            var pTop = Vector3.NaN;
            var pBottom = Vector3.NaN;
            var pxy = Vector3.NaN;
            var TargetpEnd = Vector3.NaN;
            var pxy2 = Vector3.NaN;
            var pxy3 = Vector3.NaN;
            var pxy21First = Vector3.NaN;
            var pxy21Next = Vector3.NaN;
            var pxy31 = Vector3.NaN;
            var wd = tool.Diameter;

            // Decides which length end the cut starts from: feedDirection 1 or 2 fixes it per
            // direction, any other value uses the station default.
            var isSideSawAntiClockWiseMachining = IsSideSawAntiClockWiseMachining(feedDirection, ParamObj.Direction, paramStation);
            #region 轨迹坐标
            // Branches read ParamObj.CurFace and ParamObj.Direction. pTop is on one width side at
            // the start end, pBottom on the other width side at slot depth, and TargetpEnd on
            // pBottom's side at the far length end.
            if (ParamObj.CurFace == OperatePlaneFlags.Top)
            {
                //顶面
                if (ParamObj.Direction == OperatePlaneFlags.Left)
                {
                    // Example, top face, Left, anticlockwise, XCoor 100, YCoor 50, Length 200,
                    // Width 10, panel 18, depth 8: pTop (0, 55, 18), pBottom (0, 45, 10),
                    // TargetpEnd (200, 45, 10).
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor - Length * 0.5, YCoor + Width * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor - Length * 0.5, YCoor - Width * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor + Length * 0.5, YCoor - Width * 0.5, panelHeight - Depth);

                        // pxy points back out of the slot from its start end and pxy2 forward past
                        // its far end, each SafeDist long; mode 3 adds them to step clear of the
                        // panel edges.
                        pxy = new Vector3(-tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(tool.SafeDist, 0, 0);
                    }
                    else
                    {
                        // The clockwise case mirrors the start along X: the cut starts at XCoor +
                        // Length/2 and runs toward smaller X, so pxy and pxy2 swap signs.
                        pTop = new Vector3(XCoor + Length * 0.5, YCoor + Width * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor + Length * 0.5, YCoor - Width * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor - Length * 0.5, YCoor - Width * 0.5, panelHeight - Depth);
                        pxy = new Vector3(tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(-tool.SafeDist, 0, 0);
                    }

                }
                else if (ParamObj.Direction == OperatePlaneFlags.Right)
                {
                    // Right uses the opposite width side from Left at the start point, and
                    // anticlockwise starts at the larger-X end.
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor + Length * 0.5, YCoor - Width * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor + Length * 0.5, YCoor + Width * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor - Length * 0.5, YCoor + Width * 0.5, panelHeight - Depth);
                        pxy = new Vector3(tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(-tool.SafeDist, 0, 0);
                    }
                    else
                    {
                        pTop = new Vector3(XCoor - Length * 0.5, YCoor - Width * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor - Length * 0.5, YCoor + Width * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor + Length * 0.5, YCoor + Width * 0.5, panelHeight - Depth);
                        pxy = new Vector3(-tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(tool.SafeDist, 0, 0);
                    }
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Up)
                {
                    // Up and Down run the length along Y, with Width spread across X;
                    // anticlockwise Up starts at the larger-Y end and runs toward smaller Y.
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor + Width * 0.5, YCoor + Length * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor - Width * 0.5, YCoor + Length * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor - Width * 0.5, YCoor - Length * 0.5, panelHeight - Depth);

                        pxy = new Vector3(0, tool.SafeDist, 0);
                        pxy2 = new Vector3(0, -tool.SafeDist, 0);
                    }
                    else
                    {
                        pTop = new Vector3(XCoor + Width * 0.5, YCoor - Length * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor - Width * 0.5, YCoor - Length * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor - Width * 0.5, YCoor + Length * 0.5, panelHeight - Depth);
                        pxy = new Vector3(0, -tool.SafeDist, 0);
                        pxy2 = new Vector3(0, tool.SafeDist, 0);
                    }
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Down)
                {
                    // Down mirrors Up: anticlockwise starts at the smaller-Y end and runs toward
                    // larger Y, on the opposite width side.
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor - Width * 0.5, YCoor - Length * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor + Width * 0.5, YCoor - Length * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor + Width * 0.5, YCoor + Length * 0.5, panelHeight - Depth);
                        pxy = new Vector3(0, -tool.SafeDist, 0);
                        pxy2 = new Vector3(0, tool.SafeDist, 0);
                    }
                    else
                    {
                        pTop = new Vector3(XCoor - Width * 0.5, YCoor + Length * 0.5, panelHeight);
                        pBottom = new Vector3(XCoor + Width * 0.5, YCoor + Length * 0.5, panelHeight - Depth);
                        TargetpEnd = new Vector3(XCoor + Width * 0.5, YCoor - Length * 0.5, panelHeight - Depth);
                        pxy = new Vector3(0, tool.SafeDist, 0);
                        pxy2 = new Vector3(0, -tool.SafeDist, 0);
                    }
                }
            }
            else if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
            {
                // 底面
                if (ParamObj.Direction == OperatePlaneFlags.Left)
                {
                    // On the bottom face pTop sits at Z = Depth and the cut points at Z = 0, and
                    // the width sides are swapped compared with the top face for the same
                    // direction and flag.
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor - Length * 0.5, YCoor - Width * 0.5, Depth);
                        pBottom = new Vector3(XCoor - Length * 0.5, YCoor + Width * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor + Length * 0.5, YCoor + Width * 0.5, 0);

                        pxy = new Vector3(-tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(tool.SafeDist, 0, 0);
                    }
                    else
                    {
                        pTop = new Vector3(XCoor + Length * 0.5, YCoor - Width * 0.5, Depth);
                        pBottom = new Vector3(XCoor + Length * 0.5, YCoor + Width * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor - Length * 0.5, YCoor + Width * 0.5, 0);
                        pxy = new Vector3(tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(-tool.SafeDist, 0, 0);
                    }

                }
                else if (ParamObj.Direction == OperatePlaneFlags.Right)
                {
                    // Bottom Right: anticlockwise starts at the larger-X end, with pTop on the
                    // larger-Y side and the cut on the smaller-Y side.
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor + Length * 0.5, YCoor + Width * 0.5, Depth);
                        pBottom = new Vector3(XCoor + Length * 0.5, YCoor - Width * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor - Length * 0.5, YCoor - Width * 0.5, 0);
                        pxy = new Vector3(tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(-tool.SafeDist, 0, 0);
                    }
                    else
                    {
                        pTop = new Vector3(XCoor - Length * 0.5, YCoor + Width * 0.5, Depth);
                        pBottom = new Vector3(XCoor - Length * 0.5, YCoor - Width * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor + Length * 0.5, YCoor - Width * 0.5, 0);
                        pxy = new Vector3(-tool.SafeDist, 0, 0);
                        pxy2 = new Vector3(tool.SafeDist, 0, 0);
                    }
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Up)
                {
                    // Bottom Up: anticlockwise starts at the larger-Y end, with pTop on the
                    // smaller-X side and the cut on the larger-X side.
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor - Width * 0.5, YCoor + Length * 0.5, Depth);
                        pBottom = new Vector3(XCoor + Width * 0.5, YCoor + Length * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor + Width * 0.5, YCoor - Length * 0.5, 0);
                        pxy = new Vector3(0, tool.SafeDist, 0);
                        pxy2 = new Vector3(0, -tool.SafeDist, 0);
                    }
                    else
                    {
                        pTop = new Vector3(XCoor - Width * 0.5, YCoor - Length * 0.5, Depth);
                        pBottom = new Vector3(XCoor + Width * 0.5, YCoor - Length * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor + Width * 0.5, YCoor + Length * 0.5, 0);
                        pxy = new Vector3(0, -tool.SafeDist, 0);
                        pxy2 = new Vector3(0, tool.SafeDist, 0);
                    }
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Down)
                {
                    // Bottom Down: anticlockwise starts at the smaller-Y end, with pTop on the
                    // larger-X side and the cut on the smaller-X side.
                    if (isSideSawAntiClockWiseMachining)
                    {
                        pTop = new Vector3(XCoor + Width * 0.5, YCoor - Length * 0.5, Depth);
                        pBottom = new Vector3(XCoor - Width * 0.5, YCoor - Length * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor - Width * 0.5, YCoor + Length * 0.5, 0);
                        pxy = new Vector3(0, -tool.SafeDist, 0);
                        pxy2 = new Vector3(0, tool.SafeDist, 0);
                    }
                    else
                    {
                        pTop = new Vector3(XCoor + Width * 0.5, YCoor + Length * 0.5, Depth);
                        pBottom = new Vector3(XCoor - Width * 0.5, YCoor + Length * 0.5, 0);
                        TargetpEnd = new Vector3(XCoor - Width * 0.5, YCoor - Length * 0.5, 0);
                        pxy = new Vector3(0, tool.SafeDist, 0);
                        pxy2 = new Vector3(0, -tool.SafeDist, 0);
                    }
                }
            }
            #endregion

            // The half-thickness offset shifts all three points across the slot, never along it,
            // so the panel-edge checks below on the length axis are unaffected.
            if (ParamObj.Angle < 90)
            {
                #region 调整坐标

                // Half the saw thickness over cos(angle): thickness 4 at 60 degrees moves each
                // point by 4; Left and Up subtract it, Right and Down add it.
                var pStartOffset = tool.SawThickness * 0.5 / Math.Cos(ParamObj.Angle * MathHelper.DegToRad);
                if (ParamObj.Direction == OperatePlaneFlags.Left)
                {
                    pTop.Y -= pStartOffset;
                    pBottom.Y -= pStartOffset;
                    TargetpEnd.Y -= pStartOffset;
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Right)
                {
                    pTop.Y += pStartOffset;
                    pBottom.Y += pStartOffset;
                    TargetpEnd.Y += pStartOffset;
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Up)
                {
                    pTop.X -= pStartOffset;
                    pBottom.X -= pStartOffset;
                    TargetpEnd.X -= pStartOffset;
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Down)
                {
                    pTop.X += pStartOffset;
                    pBottom.X += pStartOffset;
                    TargetpEnd.X += pStartOffset;
                }
                #endregion
            }

            // Working copies taken before any length-axis shift: pxy21First will mark the end of
            // the slow entry, pxy21Next the start of the slow exit, pxy3 the point past the far
            // end, and pxy31 the final point.
            pxy21First = pBottom;
            pxy3 = TargetpEnd;
            pxy21Next = TargetpEnd;
            pxy31 = TargetpEnd;

            // r is the slow-section length from GetBrokenLen; at 0 the entry and exit slow points
            // coincide with the slot ends.
            var r = GetBrokenLen(paramStation, ParamObj); //慢速数据长度

            var toolR = wd * 0.5;
            var wm = toolR;//有效距离

            // Cut height from pBottom: Depth on the top face; on the bottom face pBottom.Z is 0,
            // so it is panelHeight.
            var lenz = panelHeight - pBottom.Z;
            // Stretched along the tilted blade by 1/cos(angle) before the chord formula: height 8
            // at 45 degrees becomes about 11.3.
            lenz /= Math.Cos(ParamObj.Angle * MathHelper.DegToRad);

            // Same half-chord rule as the hypotenuse version: wm is the blade radius unless the
            // cut length is smaller, then sqrt((2R - h)·h); R = 60 and h = 11.3 give about 34.9.
            if (toolR > lenz)
            {
                wm = Math.Sqrt((2 * toolR - lenz) * lenz);
            }



            // On the bottom face the blade entry and exit are pushed 2 further out than the chord
            // alone.
            if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
            {
                wm += 2;
            }


            #region 处理方向送刀
            // XXDirect becomes the unit travel direction along the length axis, but only when pTop
            // lies within 0.1 of a panel edge on that axis; otherwise it stays zero and none of
            // the wm or r shifts below are applied.
            var XXDirect = Vector3.Zero;
            if (ParamObj.Direction == OperatePlaneFlags.Left || ParamObj.Direction == OperatePlaneFlags.Right)
            {
                // Start on the max-X edge: travel runs toward smaller X, so pBottom is pushed wm
                // outside the panel, pxy3 wm past the far end, pxy21First r into the slot and
                // pxy21Next r back from the far end.
                if (Math.Abs(pTop.X - panelMaxX) < 0.1)
                {
                    pBottom.X += wm;

                    pxy3.X -= wm;

                    pxy21First.X -= r;
                    pxy21Next.X += r;

                    // pxy31 moves past the far end only on the bottom face; on the top face the
                    // final point stays at the slot end unless the extension below moves it.
                    if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
                    {
                        pxy31.X -= wm;
                    }

                    XXDirect.X = -1;  //左
                }
                else if (Math.Abs(pTop.X - panelMinX) < 0.1)
                {
                    pBottom.X -= wm;

                    pxy3.X += wm;

                    pxy21First.X += r;
                    pxy21Next.X -= r;

                    if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
                    {
                        pxy31.X += wm;
                    }
                    XXDirect.X = 1;  // 右
                }

            }
            else if (ParamObj.Direction == OperatePlaneFlags.Up || ParamObj.Direction == OperatePlaneFlags.Down)
            {
                // Up and Down apply the same edge test and shifts on Y; a start on the max-Y edge
                // gives travel toward smaller Y.
                if (Math.Abs(pTop.Y - panelMaxY) < 0.1)
                {
                    pBottom.Y += wm;

                    pxy3.Y -= wm;

                    pxy21First.Y -= r;
                    pxy21Next.Y += r;

                    if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
                    {
                        pxy31.Y -= wm;
                    }
                    XXDirect.Y = -1;
                }
                else if (Math.Abs(pTop.Y - panelMinY) < 0.1)
                {
                    pBottom.Y -= wm;

                    pxy3.Y += wm;

                    pxy21First.Y += r;
                    pxy21Next.Y -= r;

                    if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
                    {
                        pxy31.Y += wm;
                    }
                    XXDirect.Y = 1;
                }
            }
            #endregion


            #region 板材边缘延长跳到废料区
            // A positive ObliqueSlotSawExtendLen pushes the final point pxy31 further outward when
            // the far end lies on a panel edge within 0.1: added at the max edge, subtracted at
            // the min edge. Extend 5 at panelMinX moves pxy31 5 further toward smaller X.
            if (paramStation.ObliqueSlotSawExtendLen > 0)
            {
                if (ParamObj.Direction == OperatePlaneFlags.Left || ParamObj.Direction == OperatePlaneFlags.Right)
                {
                    // Both edge checks run, and TargetpEnd is updated with pxy31 so the second
                    // check sees the already moved value; a slot whose end is not on an edge is
                    // left unchanged.
                    if (MathHelper.IsEqual(TargetpEnd.X, panelMaxX, 0.1))
                    {
                        TargetpEnd.X += paramStation.ObliqueSlotSawExtendLen;
                        pxy31.X += paramStation.ObliqueSlotSawExtendLen;
                    }
                    if (MathHelper.IsEqual(TargetpEnd.X, panelMinX, 0.1))
                    {
                        TargetpEnd.X -= paramStation.ObliqueSlotSawExtendLen;
                        pxy31.X -= paramStation.ObliqueSlotSawExtendLen;
                    }
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Up || ParamObj.Direction == OperatePlaneFlags.Down)
                {
                    if (MathHelper.IsEqual(TargetpEnd.Y, panelMaxY, 0.1))
                    {
                        TargetpEnd.Y += paramStation.ObliqueSlotSawExtendLen;
                        pxy31.Y += paramStation.ObliqueSlotSawExtendLen;
                    }
                    if (MathHelper.IsEqual(TargetpEnd.Y, panelMinY, 0.1))
                    {
                        TargetpEnd.Y -= paramStation.ObliqueSlotSawExtendLen;
                        pxy31.Y -= paramStation.ObliqueSlotSawExtendLen;
                    }
                }
            }
            #endregion





            // Route mode: the slot's non-zero value wins; 0 maps the station's
            // ObliqueSlotMachingType 1 to mode 2, 2 to mode 3 and anything else to mode 1.
            int CurrentCreateObliqueSlotProMethodForSaw = ParamObj.CurrentCreateObliqueSlotProMethodForSaw;
            if (CurrentCreateObliqueSlotProMethodForSaw == 0)
            {
                if (paramStation.ObliqueSlotMachingType == 1)
                {
                    CurrentCreateObliqueSlotProMethodForSaw = 2;
                }
                else if (paramStation.ObliqueSlotMachingType == 2)
                {
                    CurrentCreateObliqueSlotProMethodForSaw = 3;
                }
                else
                {
                    CurrentCreateObliqueSlotProMethodForSaw = 1;
                }
            }
            if (ParamObj.CurFace == OperatePlaneFlags.Bottom && CurrentCreateObliqueSlotProMethodForSaw == 2)
            {
                //底面不需要请求方式,下刀下不去
                CurrentCreateObliqueSlotProMethodForSaw = 1;
            }


            // Mode 3 cuts the far end first from outside inward, returns along a path shifted
            // across the slot, then cuts from the start end.
            if (CurrentCreateObliqueSlotProMethodForSaw == 3)
            {
                #region 板内返回式

                // The sideways shift is RebackSafeDistance, or panelHeight + 10 when that is not
                // positive; it is applied on Y for Left/Right and on X for Up/Down, with the sign
                // set by direction.
                var rebackLenght = ParamObj.RebackSafeDistance;
                if (rebackLenght <= 0)
                {
                    rebackLenght = panelHeight + 10;
                }
                var py = new Vector3(0, 0, 0);
                if (ParamObj.Direction == OperatePlaneFlags.Left)
                {
                    py.Y -= rebackLenght;
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Right)
                {
                    py.Y += rebackLenght;
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Up)
                {
                    py.X -= rebackLenght;
                }
                else if (ParamObj.Direction == OperatePlaneFlags.Down)
                {
                    py.X += rebackLenght;
                }

                // Route: rapid past the far end, slow back to pxy21Next, rapid out by pxy2, then
                // three RobotFeed moves sideways, across to behind the start and back in by pxy,
                // then pBottom, slow to pxy21First, rapid to pxy21Next and slow to the final
                // point.
                list.Add(new MachiningSpeedPoint(pxy3, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(pxy21Next.X, pxy21Next.Y, pxy21Next.Z), SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(pxy3 + pxy2, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pxy3 + pxy2 + py, SpeedType.RobotFeed));
                list.Add(new MachiningSpeedPoint(pBottom + pxy + py, SpeedType.RobotFeed));
                list.Add(new MachiningSpeedPoint(pBottom + pxy, SpeedType.RobotFeed));
                list.Add(new MachiningSpeedPoint(pBottom, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(pxy21First.X, pxy21First.Y, pxy21First.Z), SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(new Vector3(pxy21Next.X, pxy21Next.Y, pxy21Next.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pxy31, SpeedType.AnFeed, false, anLen));
                #endregion
            }
            else if (CurrentCreateObliqueSlotProMethodForSaw == 2)
            {
                #region 板外高进给
                // Mode 2 runs a first pass raised by lenz / 3 minus the station's
                // ThroughHoleAddDepth: lenz 12 with add depth 1 gives a lift of 3.
                var addZ = lenz / 3;

                var addZ2 = paramStation.ThroughHoleAddDepth;
                // The lift starts as a vertical vector and is tilted by the slot angle about X for
                // Left/Right or about Y for Up/Down, so it follows the blade plane.
                var hz = Vector3.UnitZ * (addZ - addZ2);

                // The rotation sign depends on direction and flips between the top face and other
                // faces, matching the mirrored layout of the points.
                if (ParamObj.CurFace == OperatePlaneFlags.Top)
                {
                    if (ParamObj.Direction == OperatePlaneFlags.Left)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitX, -ParamObj.Angle * MathHelper.DegToRad);
                    }
                    else if (ParamObj.Direction == OperatePlaneFlags.Right)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitX, ParamObj.Angle * MathHelper.DegToRad);
                    }
                    else if (ParamObj.Direction == OperatePlaneFlags.Up)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitY, ParamObj.Angle * MathHelper.DegToRad);
                    }
                    else if (ParamObj.Direction == OperatePlaneFlags.Down)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitY, -ParamObj.Angle * MathHelper.DegToRad);
                    }

                }
                else
                {
                    // Faces other than Top start from a downward lift, since the cut there is
                    // approached from below Z = 0.
                    hz = -Vector3.UnitZ * (addZ - addZ2);
                    if (ParamObj.Direction == OperatePlaneFlags.Left)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitX, ParamObj.Angle * MathHelper.DegToRad);
                    }
                    else if (ParamObj.Direction == OperatePlaneFlags.Right)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitX, -ParamObj.Angle * MathHelper.DegToRad);
                    }
                    else if (ParamObj.Direction == OperatePlaneFlags.Up)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitY, -ParamObj.Angle * MathHelper.DegToRad);
                    }
                    else if (ParamObj.Direction == OperatePlaneFlags.Down)
                    {
                        hz = MathHelper.RotateAboutAxis(hz, Vector3.UnitY, ParamObj.Angle * MathHelper.DegToRad);
                    }
                }

                // Mode 2 route: rapid to the lifted entry, slow through the entry section, rapid
                // past the final point by toolR + SafeDist along XXDirect, drop to full depth,
                // slow back r into the slot, then rapid to pBottom. When XXDirect is zero the
                // toolR + SafeDist and r offsets vanish.
                list.Add(new MachiningSpeedPoint(new Vector3(pBottom.X, pBottom.Y, pBottom.Z) + hz, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(pxy21First.X, pxy21First.Y, pxy21First.Z) + hz, SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(new Vector3(pxy31.X, pxy31.Y, pxy31.Z) + hz + XXDirect * (toolR + tool.SafeDist), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pxy31 + XXDirect * (toolR + tool.SafeDist), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pxy31 - XXDirect * r, SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(pBottom, SpeedType.RapidFeed));
                #endregion
            }
            else//标准方法
            {
                // Standard route: rapid to the entry outside the edge, slow through the entry
                // section, rapid to the start of the exit section, slow to the final point.
                list.Add(new MachiningSpeedPoint(pBottom, SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(pxy21First.X, pxy21First.Y, pxy21First.Z), SpeedType.AnFeed, false, anLen));
                list.Add(new MachiningSpeedPoint(new Vector3(pxy21Next.X, pxy21Next.Y, pxy21Next.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(pxy31, SpeedType.AnFeed, false, anLen));
            }


            //五轴锯摆角路径XY及Z轴修正值
            if (paramStation.AxisABOnlyRotateTool == 1 || paramStation.AxisABOnlyRotateTool == 2)
            {
                // The tilted blade's centre is lifted R·cos(angle) above the cut point and moved
                // R·sin(angle) across the slot; R = 100 at 30 degrees gives dc ≈ 86.6 and v = 50.
                var dc = tool.Diameter * 0.5 * Math.Cos(ParamObj.Angle * MathHelper.DegToRad);//(cosθ)*(wd/2)
                double v = tool.Diameter * 0.5 * Math.Sin(ParamObj.Angle * MathHelper.DegToRad);
                // The across-slot shift reverses for Right and Down and reverses again on the
                // bottom face, so Right on the bottom face ends with a positive shift.
                if (ParamObj.Direction == OperatePlaneFlags.Right || ParamObj.Direction == OperatePlaneFlags.Down)
                {
                    v = -v;
                }
                //正反面进刀位置轨迹会交换
                if (ParamObj.CurFace == OperatePlaneFlags.Bottom)
                {
                    v = -v;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    //修正值
                    var pj = list[i].Point;

                    // The shift is applied on Y for Left/Right and on X for Up/Down, across the
                    // slot rather than along it.
                    if (ParamObj.Direction == OperatePlaneFlags.Left || ParamObj.Direction == OperatePlaneFlags.Right)
                    {
                        pj.Y += v;
                    }
                    else if (ParamObj.Direction == OperatePlaneFlags.Up || ParamObj.Direction == OperatePlaneFlags.Down)
                    {
                        pj.X += v;
                    }
                    // Z is raised by dc for every point, then written back through a new point
                    // that keeps SpeedType, CanXYZGanged and MillingSpeed.
                    pj.Z += dc;
                    //路径XY及Z轴修正
                    list[i] = new MachiningSpeedPoint(pj, list[i].SpeedType, list[i].CanXYZGanged, list[i].MillingSpeed);
                }
            }

            // Returns 4, 6 or 10 points for modes 1, 2 and 3.
            return list;
        }



        /// <summary>
        /// Maps a feed direction and slot direction to the anticlockwise flag used to pick the
        /// starting end.
        /// </summary>
        private static bool IsSideSawAntiClockWiseMachining(int feedDir, OperatePlaneFlags direction, GlobalProcessParamUtil paramStation)
        {
            // feedDir 1 gives true for Left and Down and false for Right and Up; feedDir 2 gives
            // the opposite; any other feedDir, or a direction not listed, falls through to the
            // station's IsSideSawAntiClockWiseMachining.
            switch (feedDir)
            {
                case 1:
                    switch (direction)
                    {
                        case OperatePlaneFlags.Left:
                            return true;
                        case OperatePlaneFlags.Right:
                            return false;
                        case OperatePlaneFlags.Up:
                            return false;
                        case OperatePlaneFlags.Down:
                            return true;
                    }
                    break;
                case 2:
                    switch (direction)
                    {
                        case OperatePlaneFlags.Left:
                            return false;
                        case OperatePlaneFlags.Right:
                            return true;
                        case OperatePlaneFlags.Up:
                            return true;
                        case OperatePlaneFlags.Down:
                            return false;
                    }
                    break;
            }
            return paramStation.IsSideSawAntiClockWiseMachining;
        }


        /// <summary>
        /// 铣刀侧铣斜槽
        /// </summary>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="Depth"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsForVMillingInHypotenuse(netHole.CObliqueSlotParam ParamObj, CTool tool,
            GlobalProcessParamUtil paramStation,
            double Depth,
             double panelHeight,
            Vector2 startPoint, Vector2 endPoint)
        {
            // The result is every pass flattened in order, each closed by the retract moves added
            // below.
            var list = new List<MachiningSpeedPoint>();

            List<List<MachiningSpeedPoint>> listMachiningPoint = new List<List<MachiningSpeedPoint>>();
            // CurrentCreateObliqueSlotProcessingMethod selects the pass builder, 0 to 3; any other
            // value leaves listMachiningPoint empty and the method returns an empty list.
            if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 0)//严谨按照斜槽方向加工
            {
                listMachiningPoint = GetNotSetProcessingMethodMachiningPointsHypotenuse(ParamObj, tool, paramStation,
                 Depth,
                 panelHeight,
                 startPoint, endPoint);
            }
            else if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 1)//板外高速方法
            {
                listMachiningPoint = GetUseSlowSpeedMachiningPointsHypotenuse(ParamObj, tool, paramStation,
                    Depth,
                    panelHeight,
                    startPoint, endPoint);
            }
            else if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 2)//板外正常速度方法
            {
                listMachiningPoint = GetCutOutsiteBoardMachiningPointsHypotenuse(ParamObj, tool, paramStation,
                    Depth,
                    panelHeight,
                    startPoint, endPoint);
            }
            else if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 3)//贯穿式
            {
                listMachiningPoint = GetTwoEndFeedMachiningPointsHypotenuse(ParamObj, tool, paramStation,
                    Depth,
                    panelHeight,
                    startPoint, endPoint);
            }



            // Retract height: SafeDist above the panel top on the top face, SafeDist below Z = 0
            // on any other face.
            Vector3 MoveHeight = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight + tool.SafeDist)
                : new Vector3(0, 0, -tool.SafeDist);

            // Each non-empty pass gets a retract above its last point; all but the final pass also
            // get a move above their first point, which is where the next pass starts. With three
            // passes, two points are added to the first two and one to the last; empty passes are
            // skipped.
            for (var i = 0; i < listMachiningPoint.Count; i++)
            {
                //提刀
                if (listMachiningPoint[i].Count > 0)
                {
                    var endpoint = listMachiningPoint[i][listMachiningPoint[i].Count - 1].Point;
                    var firstpoint = listMachiningPoint[i][0].Point;

                    listMachiningPoint[i].Add(new MachiningSpeedPoint(new Vector3(endpoint.X, endpoint.Y, MoveHeight.Z), SpeedType.RobotFeed));
                    if (i != listMachiningPoint.Count - 1)
                    {
                        listMachiningPoint[i].Add(new MachiningSpeedPoint(new Vector3(firstpoint.X, firstpoint.Y, MoveHeight.Z), SpeedType.RobotFeed));
                    }

                    list.AddRange(listMachiningPoint[i]);
                }
            }
            return list;
        }



        /// <summary>
        /// V铣 严谨按照斜槽方向加工
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetNotSetProcessingMethodMachiningPointsHypotenuse(netHole.CObliqueSlotParam ParamObj, CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
             double panelHeight,
             Vector2 startPoint, Vector2 endPoint)
        {
            // One list is reused for every pass; GetRange copies it into listReturn before the
            // next Clear, so stored passes are not emptied.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();


            // A MaxCutDepthSingleTime under 0.1 in magnitude means a single pass at full depth.
            double maxCutDepthSingleTime = ParamObj.MaxCutDepthSingleTime;
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Pass count rounds up and the last pass is clamped to Depth: Depth 10 with 4 per pass
            // gives passes at 4, 8 and 10.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                // The pass height is measured down from panelHeight on the top face and up from Z
                // = 0 on any other face.
                Vector3 pMachiningHeight = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);
               
                // Each pass is a straight line from startPoint to endPoint at the pass height,
                // with no slow sections.
                list.Add(new MachiningSpeedPoint(new Vector3(startPoint.X, startPoint.Y, pMachiningHeight.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(endPoint.X, endPoint.Y, pMachiningHeight.Z), SpeedType.RapidFeed));

                listReturn.Add(list.GetRange(0, list.Count));
            }
            return listReturn;
        }

        /// <summary>
        ///  V铣 开槽方法 - 板外高速出槽
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetUseSlowSpeedMachiningPointsHypotenuse(netHole.CObliqueSlotParam ParamObj, CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
             double panelHeight,
             Vector2 startPoint, Vector2 endPoint)
        {
            // Each pass starts one tool diameter before the slot start, cuts slowly to brokenlen
            // inside it, moves at rapid feed to brokenlen before the end, then cuts slowly to one
            // diameter past the end.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();
            // brokenSpeed and brokenlen come from GetBrokenSpeed and GetBrokenLen, so a slot value
            // of 0 falls back to the station value, or to 0 when that is not positive.
            var brokenSpeed = GetBrokenSpeed(paramStation, ParamObj);
            var brokenlen = GetBrokenLen(paramStation, ParamObj);

            Vector2 hypotenuse = GeoMathUtil.GetVectorFromPoints(startPoint, endPoint);

            // procStartP and procEndP lie outside the slot by the tool diameter, brokenS and
            // brokenE inside it by brokenlen; all four are fixed for every pass.
            Vector2 procStartP = GeoMathUtil.MovePointAlongVector(startPoint, -hypotenuse, tool.Diameter);
            Vector2 procEndP = GeoMathUtil.MovePointAlongVector(endPoint, hypotenuse, tool.Diameter);
            Vector2 brokenS = GeoMathUtil.MovePointAlongVector(startPoint, hypotenuse, brokenlen);
            Vector2 brokenE = GeoMathUtil.MovePointAlongVector(endPoint, -hypotenuse, brokenlen);

            // A depth per pass under 0.1 in magnitude is replaced by Depth, giving one pass.
            double maxCutDepthSingleTime = ParamObj.MaxCutDepthSingleTime;
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Ceiling gives the pass count and the last pass is clamped to Depth: Depth 9 with 4
            // per pass gives 4, 8 and 9.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                Vector3 pMachiningHeight = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);

                
                // The four points alternate rapid and slow: both slot ends are cut at brokenSpeed,
                // the middle at rapid feed.
                list.Add(new MachiningSpeedPoint(new Vector3(procStartP.X, procStartP.Y, pMachiningHeight.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(brokenS.X, brokenS.Y, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                list.Add(new MachiningSpeedPoint(new Vector3(brokenE.X, brokenE.Y, pMachiningHeight.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(procEndP.X, procEndP.Y, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));

                listReturn.Add(list.GetRange(0, list.Count));
            }

            return listReturn;
        }

        /// <summary>
        /// V铣 开槽方法 - 板外正常速度出槽
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetCutOutsiteBoardMachiningPointsHypotenuse(netHole.CObliqueSlotParam ParamObj, CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
             double panelHeight,
             Vector2 startPoint, Vector2 endPoint)
        {
            // Each pass cuts the entry section slowly, runs the middle at rapid feed, lifts out
            // before the end, travels past the end, drops, and cuts the last section slowly from
            // outside inward.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();

            Vector2 hypotenuse = GeoMathUtil.GetVectorFromPoints(startPoint, endPoint);

            var brokenSpeed = GetBrokenSpeed(paramStation, ParamObj);
            var brokenlen = GetBrokenLen(paramStation, ParamObj);

            // The outside and inside points are computed once from the start and end, then reused
            // at each pass height.
            Vector2 procStartP = GeoMathUtil.MovePointAlongVector(startPoint, -hypotenuse, tool.Diameter);
            Vector2 procEndP = GeoMathUtil.MovePointAlongVector(endPoint, hypotenuse, tool.Diameter);
            Vector2 brokenS = GeoMathUtil.MovePointAlongVector(startPoint, hypotenuse, brokenlen);
            Vector2 brokenE = GeoMathUtil.MovePointAlongVector(endPoint, -hypotenuse, brokenlen);

            // A depth per pass under 0.1 in magnitude is replaced by Depth, giving one pass.
            double maxCutDepthSingleTime = ParamObj.MaxCutDepthSingleTime;
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Pass count rounds up; zcount is clamped so the final pass lands exactly at Depth.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                Vector3 pMachiningHeight = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);

                // addTool is the lift height for the hop over the slot end: SafeDist above the
                // panel top on the top face, SafeDist below Z = 0 otherwise.
                Vector3 addTool = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight + tool.SafeDist)
                   : new Vector3(0, 0, -tool.SafeDist);

                list.Add(new MachiningSpeedPoint(new Vector3(procStartP.X, procStartP.Y, pMachiningHeight.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(brokenS.X, brokenS.Y, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                list.Add(new MachiningSpeedPoint(new Vector3(brokenE.X, brokenE.Y, pMachiningHeight.Z), SpeedType.RapidFeed));
                // The tool leaves the cut at brokenE, so the final section is never cut in the
                // direction of travel; it is cut from procEndP back to brokenE.
                list.Add(new MachiningSpeedPoint(new Vector3(brokenE.X, brokenE.Y, addTool.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(procEndP.X, procEndP.Y, addTool.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(procEndP.X, procEndP.Y, pMachiningHeight.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(brokenE.X, brokenE.Y, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));

                listReturn.Add(list.GetRange(0, list.Count));
            }

            return listReturn;
        }

        /// <summary>
        ///  V铣 开槽方法 - 一端铣贯穿
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetTwoEndFeedMachiningPointsHypotenuse(netHole.CObliqueSlotParam ParamObj, CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
             double panelHeight,
             Vector2 startPoint, Vector2 endPoint)
        {
            // Each pass cuts the start section slowly and backs out, lifts and travels to past the
            // end, drops and cuts the end section slowly inward, then runs the middle at rapid
            // feed back to brokenS.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();

            Vector2 hypotenuse = GeoMathUtil.GetVectorFromPoints(startPoint, endPoint);



            var brokenSpeed = GetBrokenSpeed(paramStation, ParamObj);
            var brokenlen = GetBrokenLen(paramStation, ParamObj);

            // procStartP and procEndP sit one tool diameter outside the slot ends, brokenS and
            // brokenE brokenlen inside them.
            Vector2 procStartP = GeoMathUtil.MovePointAlongVector(startPoint, -hypotenuse, tool.Diameter);
            Vector2 procEndP = GeoMathUtil.MovePointAlongVector(endPoint, hypotenuse, tool.Diameter);
            Vector2 brokenS = GeoMathUtil.MovePointAlongVector(startPoint, hypotenuse, brokenlen);
            Vector2 brokenE = GeoMathUtil.MovePointAlongVector(endPoint, -hypotenuse, brokenlen);

            // A depth per pass under 0.1 in magnitude means a single pass at full depth.
            double maxCutDepthSingleTime = ParamObj.MaxCutDepthSingleTime;
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Ceiling gives the pass count and the last pass is clamped to Depth.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                Vector3 pMachiningHeight = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);

                // Lift height for the hop between the ends: SafeDist above the top, or SafeDist
                // below Z = 0 on any other face.
                Vector3 addTool = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight + tool.SafeDist)
                   : new Vector3(0, 0, -tool.SafeDist);

                list.Add(new MachiningSpeedPoint(new Vector3(procStartP.X, procStartP.Y, pMachiningHeight.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(brokenS.X, brokenS.Y, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                // Backing out to procStartP at cutting height keeps the tool in the already cut
                // entry section before it lifts.
                list.Add(new MachiningSpeedPoint(new Vector3(procStartP.X, procStartP.Y, pMachiningHeight.Z), SpeedType.RapidFeed));

                list.Add(new MachiningSpeedPoint(new Vector3(procStartP.X, procStartP.Y, addTool.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(procEndP.X, procEndP.Y, addTool.Z), SpeedType.RapidFeed));
                list.Add(new MachiningSpeedPoint(new Vector3(procEndP.X, procEndP.Y, pMachiningHeight.Z), SpeedType.RapidFeed));

                list.Add(new MachiningSpeedPoint(new Vector3(brokenE.X, brokenE.Y, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                // The closing move joins brokenE to brokenS at rapid feed, cutting the middle
                // after both ends are open.
                list.Add(new MachiningSpeedPoint(new Vector3(brokenS.X, brokenS.Y, pMachiningHeight.Z), SpeedType.RapidFeed));

                listReturn.Add(list.GetRange(0, list.Count));
            }

            return listReturn;
        }

    
        /// <summary>
        /// 铣刀水平开槽方法
        /// </summary>
        /// <param name="curFace"></param>
        /// <param name="direction"></param>
        /// <param name="maxCutDepthSingleTime"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="Depth"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsForVMilling(OperatePlaneFlags curFace, netHole.CObliqueSlotParam ParamObj, OperatePlaneFlags direction,
            double maxCutDepthSingleTime,
            CTool tool,
            GlobalProcessParamUtil paramStation,
            double Depth,
            double panelMaxX,
            double panelMinX,
            double panelMaxY,
            double panelMinY,
   
         double panelHeight)
        {
            // Same dispatch and retract scheme as the hypotenuse version, but the slot runs along
            // a panel edge given by the min and max coordinates.
            var list = new List<MachiningSpeedPoint>();

            List<List<MachiningSpeedPoint>> listMachiningPoint = new List<List<MachiningSpeedPoint>>();

            // brokenlen and brokenSpeed are resolved once here and passed to the builders that
            // need them.
            var brokenSpeed = GetBrokenSpeed(paramStation, ParamObj);
            var brokenlen = GetBrokenLen(paramStation, ParamObj);

            // The builders receive ParamObj's face, direction and depth per pass; a processing
            // method outside 0 to 3 leaves listMachiningPoint empty and the result is an empty
            // list.
            if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 0)//严谨按照斜槽方向加工
            {
                listMachiningPoint = GetNotSetProcessingMethodMachiningPoints(ParamObj.CurFace, ParamObj.Direction, ParamObj.MaxCutDepthSingleTime, tool, paramStation,
                 Depth,
                 panelMaxX,
                 panelMinX,
                 panelMaxY,
                 panelMinY,
                 panelHeight);
            }
            else if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 1)//板外高速方法
            {
                listMachiningPoint = GetUseSlowSpeedMachiningPoints(ParamObj.CurFace, ParamObj.Direction, brokenlen, brokenSpeed, ParamObj.MaxCutDepthSingleTime, tool, paramStation,
                      Depth,
                      panelMaxX,
                      panelMinX,
                      panelMaxY,
                      panelMinY,
                      panelHeight);
            }
            else if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 2)//板外正常速度方法
            {
                listMachiningPoint = GetCutOutsiteBoardMachiningPoints(ParamObj.CurFace, ParamObj.Direction, brokenlen, brokenSpeed, ParamObj.MaxCutDepthSingleTime, tool, paramStation,
                    Depth,
                    panelMaxX,
                    panelMinX,
                    panelMaxY,
                    panelMinY,
                    panelHeight);
            }
            else if (ParamObj.CurrentCreateObliqueSlotProcessingMethod == 3)//贯穿式
            {
                listMachiningPoint = GetTwoEndFeedMachiningPoints(ParamObj.CurFace, ParamObj.Direction, brokenlen, brokenSpeed, ParamObj.MaxCutDepthSingleTime, tool, paramStation,
                    Depth,
                    panelMaxX,
                    panelMinX,
                    panelMaxY,
                    panelMinY,
                    panelHeight);
            }



            // Retract height: SafeDist above the panel top on the top face, SafeDist below Z = 0
            // on any other face.
            Vector3 MoveHeight = ParamObj.CurFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight + tool.SafeDist)
                : new Vector3(0, 0, -tool.SafeDist);

            // Each non-empty pass gets a retract above its last point, and every pass but the last
            // a move above its first point, where the next pass begins; passes with no points are
            // skipped.
            for (var i = 0; i < listMachiningPoint.Count; i++)
            {
                //提刀
                if (listMachiningPoint[i].Count > 0)
                {
                    var endpoint = listMachiningPoint[i][listMachiningPoint[i].Count - 1].Point;
                    var firstpoint = listMachiningPoint[i][0].Point;

                    listMachiningPoint[i].Add(new MachiningSpeedPoint(new Vector3(endpoint.X, endpoint.Y, MoveHeight.Z), SpeedType.RobotFeed));
                    if (i != listMachiningPoint.Count - 1)
                    {
                        listMachiningPoint[i].Add(new MachiningSpeedPoint(new Vector3(firstpoint.X, firstpoint.Y, MoveHeight.Z), SpeedType.RobotFeed));
                    }
 
                    list.AddRange(listMachiningPoint[i]);
                }
            }
            return list;
        }
 


        /// <summary>
        /// V铣 严谨按照斜槽方向加工
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetNotSetProcessingMethodMachiningPoints(OperatePlaneFlags curFace, OperatePlaneFlags direction,
            double maxCutDepthSingleTime,
            CTool tool,
            GlobalProcessParamUtil paramStation,
            double Depth,
            double panelMaxX,
            double panelMinX,
            double panelMaxY,
            double panelMinY,
   
         double panelHeight)
        {
            // One list is reused per pass and copied into listReturn with GetRange, so the next
            // Clear does not empty stored passes.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();



            // A depth per pass under 0.1 in magnitude is replaced by Depth, giving one pass.
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Pass count rounds up and the last pass is clamped: Depth 10 with 3 per pass gives
            // passes at 3, 6, 9 and 10.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                // The pass height counts down from panelHeight on the top face and up from Z = 0
                // on any other face.
                Vector3 pMachiningHeight = curFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);

                //方向
                if (direction == OperatePlaneFlags.Left)
                {
                    // Left runs along the min-Y edge from min X to max X; Right uses the max-Y
                    // edge the same way. Up runs along the min-X edge from max Y to min Y, and
                    // Down along the max-X edge. Any other direction adds an empty pass, which the
                    // dispatcher skips.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                   panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                }
                else if (direction == OperatePlaneFlags.Right)
                {
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                }
                else if (direction == OperatePlaneFlags.Up)
                {
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                }
                else if (direction == OperatePlaneFlags.Down)
                {
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));


                }
                listReturn.Add(list.GetRange(0, list.Count));
            }

            return listReturn;
        }

        /// <summary>
        ///  V铣 开槽方法 - 板外高速出槽
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetUseSlowSpeedMachiningPoints(OperatePlaneFlags curFace, OperatePlaneFlags direction,
            double brokenlen,
            double brokenSpeed,
            double maxCutDepthSingleTime,
            CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
             double panelMaxX,
             double panelMinX,
             double panelMaxY,
             double panelMinY,
   
         double panelHeight)
        {
            // Each pass runs along the chosen panel edge: rapid from one diameter outside, slow to
            // brokenlen inside, rapid to brokenlen before the far edge, slow to one diameter past
            // it.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();

            // A depth per pass under 0.1 in magnitude means a single pass at full depth.
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Ceiling gives the pass count; the last pass is clamped to Depth.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                Vector3 pMachiningHeight = curFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);

                //方向
                if (direction == OperatePlaneFlags.Left)
                {
                    // Left example with minX 0, maxX 600, diameter 6 and brokenlen 5: X = -6
                    // rapid, 5 slow, 595 rapid, 606 slow, all at Y = panelMinY.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                    panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + brokenlen,
                    panelMinY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - brokenlen,
                    panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                    panelMinY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                else if (direction == OperatePlaneFlags.Right)
                {
                    // Right uses the same X sequence along the max-Y edge.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + brokenlen,
                  panelMaxY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - brokenlen,
                  panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                   panelMaxY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                else if (direction == OperatePlaneFlags.Up)
                {
                    // Up travels toward smaller Y on the min-X edge: maxY + diameter, maxY -
                    // brokenlen slow, minY + brokenlen rapid, minY - diameter slow.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                  panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMaxY - brokenlen, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY + brokenlen, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY - tool.Diameter, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                else if (direction == OperatePlaneFlags.Down)
                {
                    // Down uses the same Y sequence along the max-X edge.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY - brokenlen, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMinY + brokenlen, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMinY - tool.Diameter, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                listReturn.Add(list.GetRange(0, list.Count));
            }

            return listReturn;
        }

        /// <summary>
        /// V铣 开槽方法 - 板外正常速度出槽
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetCutOutsiteBoardMachiningPoints(OperatePlaneFlags curFace, OperatePlaneFlags direction,
            double brokenlen,
            double brokenSpeed,
            double maxCutDepthSingleTime,
            CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
             double panelMaxX,
             double panelMinX,
             double panelMaxY,
             double panelMinY,
   
         double panelHeight)
        {
            // Each pass cuts the entry section slowly, runs to the far section at rapid feed,
            // lifts, moves past the far edge, drops and cuts back inward slowly. The slow-section
            // length here is the station's BrokenSkinDistance, not the brokenlen passed in, while
            // the speed is still brokenSpeed.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();


            // A depth per pass under 0.1 in magnitude is replaced by Depth, giving one pass.
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Ceiling gives the pass count and zcount is clamped so the final pass lands exactly
            // at Depth.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                Vector3 pMachiningHeight = curFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);

                // Lift height for the hop past the far edge: SafeDist above the top, or SafeDist
                // below Z = 0 on any other face.
                Vector3 addTool = curFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight + tool.SafeDist)
                   : new Vector3(0, 0, -tool.SafeDist);

                //方向
                if (direction == OperatePlaneFlags.Left)
                {
                    // Left example with minX 0, maxX 600, diameter 6 and BrokenSkinDistance 5: -6,
                    // slow to 5, rapid to 595, lift, over to 606, drop, slow back to 595.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                    panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + paramStation.BrokenSkinDistance,
                    panelMinY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - paramStation.BrokenSkinDistance,
                    panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - paramStation.BrokenSkinDistance,
                    panelMinY, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                    panelMinY, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                    panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - paramStation.BrokenSkinDistance,
                   panelMinY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                else if (direction == OperatePlaneFlags.Right)
                {
                    // Right follows the same X sequence along the max-Y edge.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + paramStation.BrokenSkinDistance,
                  panelMaxY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - paramStation.BrokenSkinDistance,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - paramStation.BrokenSkinDistance,
                  panelMaxY, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                  panelMaxY, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - paramStation.BrokenSkinDistance,
                   panelMaxY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                else if (direction == OperatePlaneFlags.Up)
                {
                    // Up runs toward smaller Y on the min-X edge, lifting at minY +
                    // BrokenSkinDistance and cutting the last section back from minY - diameter.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                  panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMaxY - paramStation.BrokenSkinDistance, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY + paramStation.BrokenSkinDistance, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY + paramStation.BrokenSkinDistance, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                panelMinY - tool.Diameter, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY - tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY + paramStation.BrokenSkinDistance, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                else if (direction == OperatePlaneFlags.Down)
                {
                    // Down uses the same Y sequence along the max-X edge.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY - paramStation.BrokenSkinDistance, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMinY + paramStation.BrokenSkinDistance, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMinY + paramStation.BrokenSkinDistance, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                panelMinY - tool.Diameter, addTool.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                   panelMinY - tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMinY + paramStation.BrokenSkinDistance, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                }
                listReturn.Add(list.GetRange(0, list.Count));
            }

            return listReturn;
        }




        /// <summary>
        ///  V铣 开槽方法 - 一端铣贯穿
        /// </summary>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetTwoEndFeedMachiningPoints(OperatePlaneFlags curFace, OperatePlaneFlags direction,
            double brokenlen,
            double brokenSpeed,
            double maxCutDepthSingleTime,
            CTool tool,
            GlobalProcessParamUtil paramStation,
             double Depth,
             double panelMaxX,
             double panelMinX,
             double panelMaxY,
             double panelMinY,
   
         double panelHeight)
        {
            // Each pass cuts the entry end slowly and backs out, hops over the panel at lift
            // height to past the far edge, cuts that end slowly inward, then runs the middle at
            // rapid feed. The hop legs are RobotFeed moves.
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> listReturn = new List<List<MachiningSpeedPoint>>();

            // A depth per pass under 0.1 in magnitude means a single pass at full depth.
            if (Math.Abs(maxCutDepthSingleTime) < 0.1)
            {
                maxCutDepthSingleTime = Depth;
            }
            // Ceiling gives the pass count; the last pass is clamped to Depth.
            int inCount = (int)Math.Ceiling(Depth / maxCutDepthSingleTime);
            double zcount = 0;
            for (int inI = 0; inI < inCount; inI++)
            {
                list.Clear();

                zcount += maxCutDepthSingleTime;
                if (zcount > Depth)
                {
                    zcount = Depth;
                }

                Vector3 pMachiningHeight = curFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight - zcount)
                   : new Vector3(0, 0, zcount);

                // Lift height for the hop: SafeDist above the top, or SafeDist below Z = 0 on any
                // other face.
                Vector3 addTool = curFace == OperatePlaneFlags.Top ? new Vector3(0, 0, panelHeight + tool.SafeDist)
                   : new Vector3(0, 0, -tool.SafeDist);

                //方向
                if (direction == OperatePlaneFlags.Left)
                {
                    // Left example with minX 0, maxX 600, diameter 6 and brokenlen 5: -6, slow to
                    // 5, back to -6, lift, over to 606, drop, slow to 595, rapid to 5 to join the
                    // two ends.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                    panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + brokenlen,
                    panelMinY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                   panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                   panelMinY, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                  panelMinY, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                  panelMinY, pMachiningHeight.Z), SpeedType.RobotFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - brokenlen,
                    panelMinY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + brokenlen,
                    panelMinY, pMachiningHeight.Z), SpeedType.RapidFeed));
                }
                else if (direction == OperatePlaneFlags.Right)
                {
                    // Right repeats the Left sequence along the max-Y edge.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + brokenlen,
                  panelMaxY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX - tool.Diameter,
                  panelMaxY, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                 panelMaxY, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX + tool.Diameter,
                 panelMaxY, pMachiningHeight.Z), SpeedType.RobotFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - brokenlen,
                   panelMaxY, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX + brokenlen,
                   panelMaxY, pMachiningHeight.Z), SpeedType.RapidFeed));
                }
                else if (direction == OperatePlaneFlags.Up)
                {
                    // Up runs on the min-X edge: in from maxY + diameter slowly to maxY -
                    // brokenlen, back out, hop to minY - diameter, slow to minY + brokenlen, rapid
                    // to maxY - brokenlen.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                  panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMaxY - brokenlen, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                  panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                  panelMaxY + tool.Diameter, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                 panelMinY - tool.Diameter, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                panelMinY - tool.Diameter, pMachiningHeight.Z), SpeedType.RobotFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMinY + brokenlen, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMinX,
                   panelMaxY - brokenlen, pMachiningHeight.Z), SpeedType.RapidFeed));
                }
                else if (direction == OperatePlaneFlags.Down)
                {
                    // Down repeats the Up sequence along the max-X edge.
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY - brokenlen, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                panelMaxY + tool.Diameter, pMachiningHeight.Z), SpeedType.RapidFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                  panelMaxY + tool.Diameter, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                panelMinY - tool.Diameter, addTool.Z), SpeedType.RobotFeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                panelMinY - tool.Diameter, pMachiningHeight.Z), SpeedType.RobotFeed));

                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                   panelMinY + brokenlen, pMachiningHeight.Z), SpeedType.AnFeed, false, brokenSpeed));
                    list.Add(new MachiningSpeedPoint(new Vector3(panelMaxX,
                   panelMaxY - brokenlen, pMachiningHeight.Z), SpeedType.RapidFeed));
                }
                listReturn.Add(list.GetRange(0, list.Count));
            }

            return listReturn;
        }
 


        /// <summary>
        /// Slow-section length: the slot's BrokenSkinThickness when positive, else the station's
        /// ObliqueSlotBrokenLen when positive, else 0, so the result is never negative.
        /// </summary>
        private static double GetBrokenLen(GlobalProcessParamUtil paramStation, netHole.CObliqueSlotParam camParam)
        {
            if (camParam.BrokenSkinThickness > 0)  //操作员-客户端
            {
                return camParam.BrokenSkinThickness;
            }
            return paramStation.ObliqueSlotBrokenLen > 0 ? paramStation.ObliqueSlotBrokenLen : 0;
        }


        /// <summary>
        /// Slow-section speed: the slot's BrokenSkinSpeed when positive, else the station's
        /// ObliqueSlotBrokenSpeed when positive, else 0.
        /// </summary>
        private static double GetBrokenSpeed(GlobalProcessParamUtil paramStation, netHole.CObliqueSlotParam camParam)
        {

            if (camParam.BrokenSkinSpeed > 0)  //操作员-客户端
            {
                return camParam.BrokenSkinSpeed;
            }
            return paramStation.ObliqueSlotBrokenSpeed > 0 ? paramStation.ObliqueSlotBrokenSpeed : 0;
        }
    }
}
