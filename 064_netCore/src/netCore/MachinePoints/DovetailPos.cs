/*
 * Turns a door dovetail joint's parameters, a panel's bounds and a tool into ordered lists of
 * MachiningSpeedPoint tool positions. GetMachiningSpeedPoints is the entry point: it picks a
 * generator from MachineStyleEnum and, for any other style, from IsMale. The straight male and
 * female routines work from tenon centres returned by ParamToDoorDovetail.UpdateCenterPoint and
 * build most passes in a 2D plane before placing them in 3D. The oblique routines rotate a copy of
 * the panel and parameters so the joint faces Left, cut trapezoid outlines in depth steps, and
 * rotate the points back. The blind-tenon routines combine passes along the edge with arc profiles
 * tessellated from a netDxf polyline, and every routine links separate sub-paths with lift or
 * retract points offset by the tool's safe distances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using netModel;
using netG;
using netCore.Model;
using netCore.ParamHelper;
using netModel.Enum;
using netModel.netHole.BasePanelHoleSlot;
using netCore.RotatePanel;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using NceCrcHelper;
using netDxf;
using netDxf.Entities;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Holds only static methods and no fields, so each call depends only on its arguments and the
    /// helpers it calls, and calls need no particular order.
    /// </summary>
    public class DovetailPos
    {
        /// <summary>
        /// 获取煤气桦和斜桦的加工点位
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(BaseDoorDovetail dovetailBase, GlobalProcessParamUtil paramStation, PanelSimpleForRotate panelSimple, CTool tool, MachineStyleEnum machineStyle)
        {
            // ParamObj supplies every joint dimension used below: Distance, Length, Width, Depth,
            // Angle, TenonLength, TenonCount and the face and direction flags.
            DoorDovetailParam dovetailParam = dovetailBase.ParamObj;
            // Styles are tested in a fixed order. IsMale decides between the male and female
            // routines only when the style matches none of the six listed values, so a new style
            // needs its own branch here.
            if (machineStyle == MachineStyleEnum.MaleOblique) 
            {
                // The male oblique routine takes the whole joint object, but it reads only
                // ParamObj from it.
                return GetMaleObliqueMachiningPoints(dovetailBase, tool, panelSimple, paramStation);
            }
            else if (machineStyle == MachineStyleEnum.FeMaleObliqueSide)
            {
                // The oblique-side variant needs no tenon centres, so it receives only the
                // parameter object.
                return GetFeMaleObliqueSideMachiningPoints(dovetailParam, tool, panelSimple, paramStation);
            }
            else if (machineStyle == MachineStyleEnum.FeMaleOblique)
            {
                return GetFeMaleObliqueMachiningPoints(dovetailBase, tool, panelSimple, paramStation);
            }
            else if (machineStyle == MachineStyleEnum.BlindTenonOblique)
            {
                double distance = dovetailParam.Distance;
                // sideObliqueDis is the horizontal run of a flank that drops TenonLength at Angle,
                // and sideDis is what is left of Length after that run. Example: TenonLength 10,
                // Angle 45° and Length 30 give a run of 10 and sideDis 20.
                double sideObliqueDis = dovetailParam.TenonLength / Math.Tan(dovetailParam.Angle * (Math.PI / 180));
                double sideDis = (dovetailParam.Length - sideObliqueDis);
                if (dovetailParam.IsMale)
                {
                    // For a male part the start distance is pulled back by sideDis. With the
                    // numbers above, Distance 50 becomes 30, and that value goes on as the
                    // callee's sideObliqueDis.
                    distance -= sideDis;
                }
                // downZDis is the material left below the tenon. Example: Thickness 18 with
                // TenonLength 10 gives 8.
                double downZDis = panelSimple.Thickness - dovetailParam.TenonLength;
                return GetBlindTenonObliqueMachiningPoints(dovetailParam.Direction, distance, downZDis, tool, panelSimple, paramStation);
            }
            else if (machineStyle == MachineStyleEnum.BlindTenonMale)
            {
                // Distance becomes the inset from each end of the edge, and TenonCount sets how
                // many half-circle arcs the profile gets.
                return GetBlindTenonMaleMachiningPoints(dovetailParam.Direction, dovetailParam.Distance, dovetailParam.TenonCount, dovetailParam.TenonLength, dovetailParam.Angle, tool, panelSimple, paramStation);
            }
            else if (machineStyle == MachineStyleEnum.BlindTenonFemale)
            {
                return GetBlindTenonFemaleMachiningPoints(dovetailParam.Direction, dovetailParam.Distance, dovetailParam.TenonCount, dovetailParam.TenonLength, dovetailParam.Angle, tool, panelSimple, paramStation);
            }
            else
            {
                // Any style not listed above, including values added to the enum later, falls
                // through to this choice.
                if (dovetailParam.IsMale)
                {
                    return GetMaleMachiningPoints(dovetailBase, tool, panelSimple);
                }
                else
                {
                    return GetFemaleMachiningPoints(dovetailBase, tool, panelSimple);
                }
            }
        }

        //煤气榫
        /// <summary>
        /// 获取煤气榫加工点位
        /// </summary>
        private static List<MachiningSpeedPoint> GetMaleMachiningPoints(BaseDoorDovetail dovetailBase, CTool tool, PanelSimpleForRotate panelSimple)
        {
            DoorDovetailParam dovetailParam = dovetailBase.ParamObj;
            var retMachiningPoints = new List<MachiningSpeedPoint>();
            // Half the tool diameter. The code uses it as the tool radius to put the tool centre
            // outside edges and to space neighbouring passes.
            var toolMinX = tool.Diameter / 2;

            var millingSpeed = dovetailParam.MachiningSpeed;
            var retActPointList = new List<List<Vector3>>(); // 用于返回的数据

            // Horizontal run of the angled flank over the joint depth: Depth / tan(Angle).
            var disFromTip = dovetailParam.Depth / Math.Tan(dovetailParam.Angle * (Math.PI / 180));
            // Height of the first straight pass: Width minus that run. Example: Width 10, Depth 5
            // and Angle 45° give a run of 5 and a base height of 5.
            var halidorsalis = dovetailParam.Width - disFromTip;

            // Height still to be cleared above that base. With Thickness 18 and the example above
            // this is 13.
            double retForActPath = panelSimple.Thickness - halidorsalis; //计算出要走的方向上的一直线，到中点就停止

            // That height is split into bands one diameter tall and rounded up. Example: 13 / 6
            // gives 3 passes for a tool of diameter 6.
            int machingCount = (int)Math.Ceiling(retForActPath / tool.Diameter); //需要加工的次数
            for (var i = 0; i < machingCount; i++)
            {
                // Pass i is raised by an odd multiple of the radius (r, 3r, 5r, ...), so
                // neighbouring passes are one diameter apart. With r = 3 and base height 5, the
                // passes run at Z 8, 14 and 20.
                var sepZ = new Vector3(0, 0, toolMinX * (2 * i + 1)); //计算深度信息
                Vector3 actPointLeft = new Vector3();
                Vector3 actPointRight = new Vector3();

                var actPointList = new List<Vector3>();

                if (dovetailParam.Direction == OperatePlaneFlags.Left)
                {
                    // For Left the pass runs along X from one radius outside MinX to one radius
                    // outside MaxX, inset Depth from MaxY. Only the start point gets the Z offset;
                    // the end point copies its Y and Z.
                    actPointLeft = sepZ + new Vector3(panelSimple.MinX - toolMinX, panelSimple.MaxY - dovetailParam.Depth, halidorsalis);
                    actPointRight = new Vector3(panelSimple.MaxX + toolMinX, actPointLeft.Y, actPointLeft.Z);
                    // ArrowFace Up swaps the two ends, so the pass runs from the MaxX side toward
                    // MinX. Any other face keeps the MinX-to-MaxX order.
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.Up)
                    {
                        actPointLeft = new Vector3(panelSimple.MaxX + toolMinX, actPointLeft.Y, actPointLeft.Z);
                        actPointRight = new Vector3(panelSimple.MinX - toolMinX, actPointRight.Y, actPointRight.Z);
                    }
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.Right)
                {
                    // Right mirrors Left, with the pass inset Depth from MinY instead.
                    actPointLeft = sepZ + new Vector3(panelSimple.MinX - toolMinX, panelSimple.MinY + dovetailParam.Depth, halidorsalis);
                    actPointRight = new Vector3(panelSimple.MaxX + toolMinX, actPointLeft.Y, actPointLeft.Z);
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.Up)
                    {
                        actPointLeft = new Vector3(panelSimple.MaxX + toolMinX, actPointLeft.Y, actPointLeft.Z);
                        actPointRight = new Vector3(panelSimple.MinX - toolMinX, actPointRight.Y, actPointRight.Z);
                    }
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.Up)
                {
                    // Up and Down run the pass along Y from MaxY + r to MinY - r. It is inset
                    // Depth from MinX for Up or from MaxX for Down, and ArrowFace Left reverses
                    // it.
                    actPointLeft = sepZ + new Vector3(panelSimple.MinX + dovetailParam.Depth, panelSimple.MaxY + toolMinX, halidorsalis);
                    actPointRight = new Vector3(actPointLeft.X, panelSimple.MinY - toolMinX, actPointLeft.Z);
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.Left)
                    {
                        actPointLeft = new Vector3(actPointLeft.X, panelSimple.MinY - toolMinX, actPointLeft.Z);
                        actPointRight = new Vector3(actPointRight.X, panelSimple.MaxY + toolMinX, actPointRight.Z);
                    }
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.Down)
                {
                    actPointLeft = sepZ + new Vector3(panelSimple.MaxX - dovetailParam.Depth, panelSimple.MaxY + toolMinX, halidorsalis);
                    actPointRight = new Vector3(actPointLeft.X, panelSimple.MinY - toolMinX, actPointLeft.Z);
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.Left)
                    {
                        actPointLeft = new Vector3(actPointLeft.X, panelSimple.MinY - toolMinX, actPointLeft.Z);
                        actPointRight = new Vector3(actPointRight.X, panelSimple.MaxY + toolMinX, actPointRight.Z);
                    }
                }

                actPointList.Add(actPointLeft); //矩形的一个顶点
                actPointList.Add(actPointRight); //矩形的另外顶点


                // Every odd pass is reversed so the tool zigzags. Each pass then starts where the
                // previous one ended, instead of crossing back over the panel.
                if (i % 2 != 0)
                {
                    actPointList.Reverse();
                }
                retActPointList.Add(actPointList);
            }

            for (int i = 0; i < retActPointList.Count; i++)
            {
                foreach (var item in retActPointList[i])
                {
                    // All straight passes are feed moves at the joint's MachiningSpeed. No lift is
                    // placed between them because the zigzag already joins their ends.
                    retMachiningPoints.Add(new MachiningSpeedPoint(item, SpeedType.Down, false, dovetailParam.MachiningSpeed));
                }
            }
            // After the last pass the tool lifts straight up. It keeps the last XY, and Z becomes
            // Thickness + SafeDist through GetMaleUpPoint.
            Vector3 upPoint = new Vector3(retMachiningPoints.LastOrDefault().Point.X,
                retMachiningPoints.LastOrDefault().Point.Y, 0)
                + GetMaleUpPoint(tool, panelSimple);
            retMachiningPoints.Add(new MachiningSpeedPoint(upPoint, SpeedType.Up, false, 0));

            Tuple<Vector2, Vector2> maleTop = new Tuple<Vector2, Vector2>(
                      new Vector2(),
                      new Vector2());


            // Tenon centres, adjusted for the tool radius by UpdateCenterPoint. Each centre gets a
            // rectangle pocket on one side and, unless the straight type is selected, a head pass.
            var dowelCenterList = ParamToDoorDovetail.UpdateCenterPoint(dovetailParam, dovetailBase.CenterPointList, toolMinX);
            List<MachiningSpeedPoint> retList = new List<MachiningSpeedPoint>();
            for (int i = 0; i < dowelCenterList.Count; i++)
            {
                double rectangleWidth = dovetailParam.IntervalDistance;
                double rectangleHeight = dovetailParam.Length;
                Tuple<Vector3, Vector3> theshortLineMachingPoints = GetMaleLeftRightPointFromCenter(dowelCenterList[i], dovetailParam, tool);
                // The first tenon is treated as an end point. Its pocket then reaches all the way
                // to the panel edge on the ArrowFace side, instead of stopping machingWidth away.
                if (i == 0)
                {
                    retList = GetMachinePointsForReactangle(dovetailParam, theshortLineMachingPoints, true, false,
                        panelSimple, halidorsalis, tool);
                }
                else
                {
                    retList = GetMachinePointsForReactangle(dovetailParam, theshortLineMachingPoints, false, false,
                       panelSimple, halidorsalis, tool);
                }
                // Each pocket is wrapped in two Up moves at clearance height above its first and
                // last points, so the tool leaves and re-enters vertically between pockets. The
                // point named downPoint is also a lift.
                Vector3 upPoint1 = new Vector3(retList.First().Point.X,
                    retList.First().Point.Y, 0)
                    + GetMaleUpPoint(tool, panelSimple);
                Vector3 downPoint = new Vector3(retList.Last().Point.X,
                    retList.Last().Point.Y, 0)
                    + GetMaleUpPoint(tool, panelSimple);
                retList.Insert(0, new MachiningSpeedPoint(upPoint1, SpeedType.Up, false, 0));
                retList.Add(new MachiningSpeedPoint(downPoint, SpeedType.Up, false, 0));
                retMachiningPoints.AddRange(retList);
                // AddRange has already copied the entries into retMachiningPoints, so clearing
                // only empties the working list.
                retList.Clear();
            }

            // The last centre's end points decide whether the far end of the row still has
            // material. Indexing here needs at least one centre; an empty list throws.
            var lastLeftRightCenter = GetMaleLeftRightPointFromCenter(dowelCenterList[dowelCenterList.Count - 1],
                                    dovetailParam, tool);

            // With isEndpoint and isAwap both true, the pocket lies on the side opposite ArrowFace
            // and runs from the last tenon to the far panel edge. NeedCutLastRectangle skips it
            // when that tenon end already lies outside the panel.
            if (NeedCutLastRectangle(lastLeftRightCenter, panelSimple, dovetailParam))
            {
                retList = GetMachinePointsForReactangle(dovetailParam, lastLeftRightCenter, true, true, panelSimple,
                       halidorsalis, tool);
                Vector3 upPoint1 = new Vector3(retList.First().Point.X,
                    retList.First().Point.Y, 0)
                   + GetMaleUpPoint(tool, panelSimple);
                Vector3 downPoint = new Vector3(retList.Last().Point.X,
                    retList.Last().Point.Y, 0)
                    + GetMaleUpPoint(tool, panelSimple);
                retList.Insert(0, new MachiningSpeedPoint(upPoint1, SpeedType.Up, false, 0));
                retList.Add(new MachiningSpeedPoint(downPoint, SpeedType.Up, false, 0));
                retMachiningPoints.AddRange(retList);
                retList.Clear();
            }
            // StraightDowelType 1 ends after the straight passes and the pockets, so the angled
            // head profiles below are not cut.
            if (dovetailParam.StraightDowelType == 1)//直榫
            {
                return retMachiningPoints;
            }

            // 左右梯形开始进行加工
            foreach (var dowelCenter in dowelCenterList)
            {
                List<MachiningSpeedPoint> maleLeftRightActPoints = new List<MachiningSpeedPoint>();

                // Head profile points become feed moves at the joint's speed. They are then
                // wrapped in the same lift-out and lift-in points as the pockets.
                foreach (var item in GetMaleHeadMachinePoints(dovetailParam, dowelCenter, tool))
                {
                    maleLeftRightActPoints.Add(new MachiningSpeedPoint(item, SpeedType.Down, false, dovetailParam.MachiningSpeed));
                }
                Vector3 upPoint1 = new Vector3(maleLeftRightActPoints.First().Point.X,
                    maleLeftRightActPoints.First().Point.Y, 0)
                    + GetMaleUpPoint(tool, panelSimple);
                Vector3 downPoint = new Vector3(maleLeftRightActPoints.Last().Point.X,
                    maleLeftRightActPoints.Last().Point.Y, 0)
                    + GetMaleUpPoint(tool, panelSimple);
                maleLeftRightActPoints.Insert(0, new MachiningSpeedPoint(upPoint1, SpeedType.Up, false, 0));
                maleLeftRightActPoints.Add(new MachiningSpeedPoint(downPoint, SpeedType.Up, false, 0));
                retMachiningPoints.AddRange(maleLeftRightActPoints);
                maleLeftRightActPoints.Clear();
            }
            return retMachiningPoints;
        }

        /// <summary>
        /// Returns false only when, for the given Direction and ArrowFace pair, the head point the
        /// far-end pocket would start from already lies beyond the panel on the side that pocket
        /// runs to. Example: Left with ArrowFace Up tests Item1.X against MaxX, because the flipped
        /// pocket runs from Item1 toward MaxX. Every other combination returns true.
        /// </summary>
        private static bool NeedCutLastRectangle(Tuple<Vector3, Vector3> head, PanelSimpleForRotate panelSimple, DoorDovetailParam dovetailParam)
        {
            bool ret = true;
            if (dovetailParam.Direction == OperatePlaneFlags.Left && dovetailParam.ArrowFace == OperatePlaneFlags.Up)
            {
                if (head.Item1.X > panelSimple.MaxX)
                {
                    ret = false;
                }
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Left && dovetailParam.ArrowFace == OperatePlaneFlags.Down)
            {
                if (head.Item2.X < panelSimple.MinX)
                {
                    ret = false;
                }
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Right && dovetailParam.ArrowFace == OperatePlaneFlags.Up)
            {
                if (head.Item2.X > panelSimple.MaxX)
                {
                    ret = false;
                }
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Right && dovetailParam.ArrowFace == OperatePlaneFlags.Down)
            {
                if (head.Item1.X < panelSimple.MinX)
                {
                    ret = false;
                }
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up && dovetailParam.ArrowFace == OperatePlaneFlags.Right)
            {
                if (head.Item1.Y > panelSimple.MaxY)
                {
                    ret = false;
                }
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up && dovetailParam.ArrowFace == OperatePlaneFlags.Left)
            {
                if (head.Item2.Y < panelSimple.MinY)
                {
                    ret = false;
                }
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Down && dovetailParam.ArrowFace == OperatePlaneFlags.Right)
            {
                if (head.Item2.Y > panelSimple.MaxY)
                {
                    ret = false;
                }
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Down && dovetailParam.ArrowFace == OperatePlaneFlags.Left)
            {
                if (head.Item1.Y < panelSimple.MinY)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取矩形的加工点位
        /// </summary>
        private static List<List<Vector2>> GetInnerRectangleMachiningPoints(double length, double width,
            Vector2 centerPoint, CTool tool)
        {
            // Clears a length-by-width rectangle around centerPoint with rings. A centre line,
            // shortened by one radius at each end, is offset to both sides at growing distances,
            // and each offset pair becomes one closed loop.
            var toolMinX = tool.Diameter / 2;

            // One sub-list per ring, plus the two single-point lists added at the end.
            var retActPointList = new List<List<Vector2>>();

            // forceHeight tracks how much of the width the rings already cover. Each full ring
            // adds two diameters, because it cuts one diameter-wide band on each side of the
            // centre line.
            double forceHeight = 0;

            List<Vector2> topLine = new List<Vector2>();
            // The centre line stops one radius short of each end, so the tool's edge, not its
            // centre, reaches the rectangle's short sides.
            topLine.Add(new Vector2(centerPoint.X - length / 2 + toolMinX, centerPoint.Y));
            topLine.Add(new Vector2(centerPoint.X + length / 2 - toolMinX, centerPoint.Y));
            int tempForToolRadis = 1;
            while (forceHeight < width)
            {

                double tempForsetHeight = 0;
                // When no more than one diameter of width is left, the last ring is placed at
                // width / 2 and forceHeight is set to width, which ends the loop. Example: width
                // 16 and diameter 6 give a first ring at 3 covering 12; with 4 left, the second
                // ring sits at 8.
                if (!((width - forceHeight) > tool.Diameter))
                {
                    if (width == forceHeight)
                    {
                        continue;
                    }
                    else
                    {
                        tempForsetHeight = width / 2;
                        forceHeight = width;
                    }
                }
                else
                {
                    // Otherwise ring offsets step through odd multiples of the radius: r, 3r, 5r,
                    // and so on.
                    tempForsetHeight = toolMinX * tempForToolRadis;
                    forceHeight += tool.Diameter * 2;
                    tempForToolRadis += 2;
                }
                // Offset copies of the centre line on its two sides at the ring distance, computed
                // by the NceCrc helper with linear corner insertion.
                var rightLineVectory3List = netCore.netMap.GeoMathUtil.PoylinePtVsDoCrc(topLine, NceCrcApi.crc_t.crc_t_r, tempForsetHeight, NceCrcApi.insert_t.insert_t_linear);
                var leftLineVectory3List = netCore.netMap.GeoMathUtil.PoylinePtVsDoCrc(topLine, NceCrcApi.crc_t.crc_t_l, tempForsetHeight, NceCrcApi.insert_t.insert_t_linear);
                retActPointList.Add(new List<Vector2>());
                // Five points close each ring. It starts and ends on the same end of one offset
                // line and crosses to the other line at both ends.
                retActPointList.LastOrDefault().Add(leftLineVectory3List.LastOrDefault());
                retActPointList.LastOrDefault().Add(rightLineVectory3List.LastOrDefault());
                retActPointList.LastOrDefault().Add(rightLineVectory3List.FirstOrDefault());
                retActPointList.LastOrDefault().Add(leftLineVectory3List.FirstOrDefault());
                retActPointList.LastOrDefault().Add(leftLineVectory3List.LastOrDefault());
            }

            // Rings were built from the centre outward, so reversing puts the outermost ring
            // first.
            retActPointList.Reverse();


            // 计算最上面和最下面的两个点
            var pointUp = new Vector2(centerPoint.X + length / 2 - toolMinX,
                centerPoint.Y + width / 2 + toolMinX);
            // pointUp sits at the right end of the centre line, one radius beyond the upper long
            // side. It is added as a one-point list at both the start and the end, so the whole
            // path begins and ends there.
            List<Vector2> rightDownList = new List<Vector2>();
            rightDownList.Add(pointUp);
            List<Vector2> leftDownList = new List<Vector2>();
            leftDownList.Add(pointUp);
            retActPointList.Insert(0, rightDownList);
            retActPointList.Add(leftDownList);
            return retActPointList;
        }
        /// <summary>
        /// 获取煤气榫头部的加工点位
        /// </summary>
        private static List<Vector3> GetMaleHeadMachinePoints(DoorDovetailParam dovetailParam, Vector3 centerPoint, CTool tool)
        {
            List<List<Vector2>> headMachingPoints = new List<List<Vector2>>();

            var dowelLen = dovetailParam.Length;//当然Length 是加了两倍的刀具半径的

            var toolMinX = tool.Diameter / 2;
            // Flank run over Depth, as in GetMaleLeftRightPointFromCenter. retForActPath is the
            // radius minus that run; it moves the two middle points both sideways and upward.
            var halidorsalis = dovetailParam.Depth / Math.Tan(dovetailParam.Angle * (Math.PI / 180));
            var retForActPath = toolMinX - halidorsalis;

            // Item1 and Item2 are the two ends of the tenon's top line, already lowered by Width
            // minus the radius.
            Tuple<Vector3, Vector3> lemaleHeadActPoints = GetMaleLeftRightPointFromCenter(centerPoint, dovetailParam, tool);

            var maleHeadActPoints = new List<Vector3>();

            // Six points outline the head: Item1, Item1 raised by the centre's Z, two points moved
            // by retForActPath, Item2 raised, and Item2. The direction branches only choose the
            // axis and sign of the sideways move.
            maleHeadActPoints.Add(lemaleHeadActPoints.Item1);
            maleHeadActPoints.Add(lemaleHeadActPoints.Item1 + new Vector3(0, 0, centerPoint.Z));

            if (dovetailParam.Direction == OperatePlaneFlags.Left)
            {
                maleHeadActPoints.Add(lemaleHeadActPoints.Item1 + new Vector3(-retForActPath, 0, centerPoint.Z + retForActPath));
                maleHeadActPoints.Add(lemaleHeadActPoints.Item2 + new Vector3(retForActPath, 0, centerPoint.Z + retForActPath));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up)
            {
                maleHeadActPoints.Add(lemaleHeadActPoints.Item1 + new Vector3(0, -retForActPath, centerPoint.Z + retForActPath));
                maleHeadActPoints.Add(lemaleHeadActPoints.Item2 + new Vector3(0, retForActPath, centerPoint.Z + retForActPath));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Down)
            {
                maleHeadActPoints.Add(lemaleHeadActPoints.Item1 + new Vector3(0, retForActPath, centerPoint.Z + retForActPath));
                maleHeadActPoints.Add(lemaleHeadActPoints.Item2 + new Vector3(0, -retForActPath, centerPoint.Z + retForActPath));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Right)
            {
                maleHeadActPoints.Add(lemaleHeadActPoints.Item1 + new Vector3(retForActPath, 0, centerPoint.Z + retForActPath));
                maleHeadActPoints.Add(lemaleHeadActPoints.Item2 + new Vector3(-retForActPath, 0, centerPoint.Z + retForActPath));
            }

            maleHeadActPoints.Add(lemaleHeadActPoints.Item2 + new Vector3(0, 0, centerPoint.Z));
            maleHeadActPoints.Add(lemaleHeadActPoints.Item2);

            List<LwPolylineVertex> maleHeadVertexList = new List<LwPolylineVertex>();
            // A bulge of tan(π/8) makes the segments after vertices 1 and 3 quarter-circle arcs,
            // because a bulge is the tangent of a quarter of the arc's included angle.
            var stepLength = Math.Tan(Math.PI / 8);
            NceCrcApi.crc_t tempCrc = NceCrcApi.crc_t.crc_t_r;
            // Right and Down flip the bulge sign and switch the compensation side, so their
            // profile mirrors the Left and Up profile.
            if (dovetailParam.Direction == OperatePlaneFlags.Right || dovetailParam.Direction == OperatePlaneFlags.Down)
            {
                stepLength = stepLength * (-1);
                tempCrc = NceCrcApi.crc_t.crc_t_l;
            }
            // The outline is projected into the vertical plane across the edge: X and Z for Left
            // and Right, Y and Z for Up and Down. For any other Direction the vertex list stays
            // empty.
            if (dovetailParam.Direction == OperatePlaneFlags.Left || dovetailParam.Direction == OperatePlaneFlags.Right)
            {
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[0].X, maleHeadActPoints[0].Z, 0));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[1].X, maleHeadActPoints[1].Z, stepLength));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[2].X, maleHeadActPoints[2].Z, 0));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[3].X, maleHeadActPoints[3].Z, stepLength));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[4].X, maleHeadActPoints[4].Z, 0));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[5].X, maleHeadActPoints[5].Z, 0));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up || dovetailParam.Direction == OperatePlaneFlags.Down)
            {
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[0].Y, maleHeadActPoints[0].Z, 0));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[1].Y, maleHeadActPoints[1].Z, stepLength));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[2].Y, maleHeadActPoints[2].Z, 0));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[3].Y, maleHeadActPoints[3].Z, stepLength));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[4].Y, maleHeadActPoints[4].Z, 0));
                maleHeadVertexList.Add(new LwPolylineVertex(maleHeadActPoints[5].Y, maleHeadActPoints[5].Z, 0));
            }

            // The outline is offset by the tool radius, with arcs inserted at the corners, and
            // converted to plain points. This gives tool-centre positions.
            var retPath = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(netCore.netMap.GeoMathUtil.PoylinePtVsDoCrc(maleHeadVertexList, tempCrc, toolMinX,
               NceCrcHelper.NceCrcApi.insert_t.insert_t_arc), false, true);

            List<Vector2> machiningPoints = new List<Vector2>();

            retPath.ForEach(p =>
            {
                machiningPoints.Add(new Vector2(p.X, p.Y));
            });

            List<Vector3> actualVector3List = new List<Vector3>();
            // Points return to 3D keeping the centre's fixed coordinate: its Y for Left and Right,
            // its X for Up and Down. The profile's second coordinate becomes Z.
            if (dovetailParam.Direction == OperatePlaneFlags.Right || dovetailParam.Direction == OperatePlaneFlags.Left)
            {
                machiningPoints.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(p.X, centerPoint.Y, p.Y));
                });
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up || dovetailParam.Direction == OperatePlaneFlags.Down)
            {
                machiningPoints.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(centerPoint.X, p.X, p.Y));
                });
            }

            return actualVector3List;
        }
        /// <summary>
        /// Offset added to a point whose Z was set to zero, giving the clearance height Thickness +
        /// SafeDist. Every lift in the straight male routine uses it.
        /// </summary>
        private static Vector3 GetMaleUpPoint(CTool tool, PanelSimpleForRotate panelSimple)
        {
            return new Vector3(0, 0, panelSimple.Thickness + tool.SafeDist);
        }
        /// <summary>
        /// Places (along-edge, height) pairs in 3D on the line inset Depth from the joint edge.
        /// These are the same lines the straight male passes use, so the pockets line up with them.
        /// </summary>
        private static List<Vector3> CovertVector2ToVetor3ForMale(List<Vector2> machiningPoints, DoorDovetailParam dovetailParam, PanelSimpleForRotate panelSimple)
        {
            List<Vector3> actualVector3List = new List<Vector3>();


            // Right uses Y = MinY + Depth, Left Y = MaxY - Depth, Up X = MinX + Depth and Down X =
            // MaxX - Depth. Any other Direction returns an empty list.
            if (dovetailParam.Direction == OperatePlaneFlags.Right)
            {
                machiningPoints.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(p.X, panelSimple.MinY + dovetailParam.Depth, p.Y));
                });
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Left)
            {
                machiningPoints.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(p.X, panelSimple.MaxY - dovetailParam.Depth, p.Y));
                });
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up)
            {
                machiningPoints.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(panelSimple.MinX + dovetailParam.Depth, p.X, p.Y));
                });
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Down)
            {
                machiningPoints.ForEach(p =>
                {
                    actualVector3List.Add(new Vector3(panelSimple.MaxX - dovetailParam.Depth, p.X, p.Y));
                });
            }

            return actualVector3List;
        }
        /// <summary>
        /// 返回的是:实际左边加工点和实际右边加工点
        /// </summary>
        private static Tuple<Vector3, Vector3> GetMaleLeftRightPointFromCenter(Vector3 center, DoorDovetailParam dovetailParam, CTool tool)
        {
            Vector3 first;
            Vector3 second;
            // retForActPath is half of Length minus the flank run over Depth. Example: Length 30,
            // Depth 5 and Angle 45° give 15 - 5 = 10.
            var halidorsalis = dovetailParam.Depth / Math.Tan(dovetailParam.Angle * (Math.PI / 180));

            double retForActPath = 0.5 * dovetailParam.Length - halidorsalis;

            // Both points are lowered by Width minus the radius. Example: Width 10 with radius 3
            // lowers them by 7.
            double toolUsedForActPath = dovetailParam.Width - tool.Diameter / 2;
            switch (dovetailParam.Direction)
            {
                // For Left, first lies at +retForActPath on X and second at -retForActPath. Right
                // swaps the signs, and Up and Down do the same on Y. Example: with the numbers
                // above, a Left centre at X 100 gives 110 and 90.
                case OperatePlaneFlags.Left:
                    first = center + new Vector3(retForActPath, 0, -toolUsedForActPath);
                    second = center + new Vector3(-retForActPath, 0, -toolUsedForActPath);
                    break;
                case OperatePlaneFlags.Right:
                    first = center + new Vector3(-retForActPath, 0, -toolUsedForActPath);
                    second = center + new Vector3(retForActPath, 0, -toolUsedForActPath);
                    break;
                case OperatePlaneFlags.Up:
                    first = center + new Vector3(0, retForActPath, -toolUsedForActPath);
                    second = center + new Vector3(0, -retForActPath, -toolUsedForActPath);
                    break;
                case OperatePlaneFlags.Down:
                    first = center + new Vector3(0, -retForActPath, -toolUsedForActPath);
                    second = center + new Vector3(0, retForActPath, -toolUsedForActPath);
                    break;
                // Any other direction yields two zero vectors rather than points near the centre.
                default:
                    first = new Vector3();
                    second = new Vector3();
                    break;
            }
            return new Tuple<Vector3, Vector3>(first, second);
        }
        /// <summary>
        /// 返回的是，煤气榫探出来那一半的最开始的点
        /// </summary>
        private static Vector3 GetFemalFirstPointFromCenter(Vector3 center, DoorDovetailParam dovetailParam, CTool tool)
        {
            Vector3 first = new Vector3();
            // The point is moved from the centre by Width minus the radius across the edge: +Y for
            // Left, -Y for Right, -X for Up, +X for Down. Example: Width 20 with radius 3 moves it
            // 17. Other directions return the zero vector.
            var toolUsedForActPath = dovetailParam.Width - tool.Diameter / 2;
            switch (dovetailParam.Direction)
            {
                case OperatePlaneFlags.Left:
                    first = center + new Vector3(0, toolUsedForActPath, 0);
                    break;
                case OperatePlaneFlags.Right:
                    first = center + new Vector3(0, -toolUsedForActPath, 0);
                    break;
                case OperatePlaneFlags.Up:
                    first = center + new Vector3(-toolUsedForActPath, 0, 0);
                    break;
                case OperatePlaneFlags.Down:
                    first = center + new Vector3(toolUsedForActPath, 0, 0);
                    break;
            }
            return first;
        }
        /// <summary>
        /// 梯形榫，煤气母
        /// </summary>
        private static List<MachiningSpeedPoint> GetFemaleMachiningPoints(BaseDoorDovetail dovetailBase, CTool tool, PanelSimpleForRotate panelSimple)
        {
            DoorDovetailParam dovetailParam = dovetailBase.ParamObj;
            var machiningSpeedPoints = new List<MachiningSpeedPoint>();
            var toolMinX = tool.Diameter / 2;
            double millingSpeed = dovetailParam.MachiningSpeed;
            Vector3 upPoint = new Vector3();
            // Retract offset of SafeDist along the same axis and sign as the end-point offset in
            // GetFemalFirstPointFromCenter. The tool therefore enters and leaves sideways past the
            // slot's outer end, not vertically.
            if (dovetailParam.Direction == OperatePlaneFlags.Right)
            {
                upPoint = new Vector3(0, -tool.SafeDist, 0);
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Left)
            {
                upPoint = new Vector3(0, tool.SafeDist, 0);
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up)
            {
                upPoint = new Vector3(-tool.SafeDist, 0, 0);
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Down)
            {
                upPoint = new Vector3(tool.SafeDist, 0, 0);
            }
            // Working list reused for every centre. It must be cleared after each centre, or
            // earlier centres' points would be added again.
            List<MachiningSpeedPoint> tempMachiningSpeedPoints = new List<MachiningSpeedPoint>();
            // One slot is cut per tenon centre, with the centres adjusted for the tool radius.
            List<Vector3> dowelCenterList = ParamToDoorDovetail.UpdateCenterPoint(dovetailParam, dovetailBase.CenterPointList, toolMinX);
            foreach (var dowelCenter in dowelCenterList)
            {
                Vector3 actLeftPoint = GetFemalFirstPointFromCenter(dowelCenter, dovetailParam, tool);
                double tempLen = 0;
                int intForLen = 1;// 用什么的方式计算，这计算的就是单方向上的平行线的数量
                List<Vector3> actPointList = new List<Vector3>();
                // A slot no wider than the tool is cut with one straight move in to the centre and
                // straight back out.
                if (dovetailParam.Length <= tool.Diameter)
                {
                    actPointList.Add(actLeftPoint);
                    actPointList.Add(dowelCenter);
                    actPointList.Add(actLeftPoint);
                }
                else if (dovetailParam.Length <= 2 * tool.Diameter)
                {
                    // Up to two diameters wide, one U-shaped loop is enough. Its side offset
                    // Length/2 - r puts the tool edges on the slot sides. Example: Length 10 and
                    // diameter 6 give offset 2, with the tool edges at ±5.
                    double changedRadius = dovetailParam.Length / 2 - toolMinX;
                    List<Vector3> theFirstPointPathList = GetFemalVector3sFromParam
                        (dovetailParam, dowelCenter, changedRadius, panelSimple, tool);
                    actPointList.AddRange(theFirstPointPathList);
                }
                else
                {
                    // Wider slots get loops at offsets r, 3r, 5r, ..., each adding two diameters
                    // of width. The loop stops before another pair would pass Length.
                    while (tempLen < dovetailParam.Length)
                    {
                        List<Vector3> theFirstPointPathList = GetFemalVector3sFromParam
                            (dovetailParam, dowelCenter, toolMinX * intForLen, panelSimple, tool);
                        actPointList.AddRange(theFirstPointPathList);
                        tempLen += tool.Diameter * 2;
                        if (tempLen + tool.Diameter * 2 > dovetailParam.Length)
                        {
                            break;
                        }
                        intForLen = intForLen + 2;
                    }
                    // A remainder under two diameters gets one more loop at intForLen·r +
                    // remainder/2, so its outer edge lands on Length/2. Example: Length 30 and
                    // diameter 6 give loops at 3 and 9 covering 24; the remainder of 6 adds a loop
                    // at 12, whose edge reaches 15.
                    double tempForSecondValue = dovetailParam.Length - tempLen;// 最后多出来的部分
                    if (tempForSecondValue > 0 && tempForSecondValue < 2 * tool.Diameter)
                    {
                        double radius = intForLen * toolMinX + tempForSecondValue / 2;
                        List<Vector3> theFirstPointPathList = GetFemalVector3sFromParam
                            (dovetailParam, dowelCenter, radius, panelSimple, tool);
                        actPointList.AddRange(theFirstPointPathList);
                    }
                }
                actPointList.ForEach(p =>
                {
                    tempMachiningSpeedPoints.Add(new MachiningSpeedPoint(p, SpeedType.Down, false, dovetailParam.MachiningSpeed));
                });

                // Each centre's path is bracketed by sideways retract points offset by upPoint,
                // marked Up with speed 0.
                tempMachiningSpeedPoints.Insert(0, new MachiningSpeedPoint(tempMachiningSpeedPoints.First().Point
                    + upPoint, SpeedType.Up, false, 0));
                tempMachiningSpeedPoints.Add(new MachiningSpeedPoint(tempMachiningSpeedPoints.Last().Point
                    + upPoint, SpeedType.Up, false, 0));
                machiningSpeedPoints.AddRange(tempMachiningSpeedPoints);
                tempMachiningSpeedPoints.Clear();
            }
            // Final vertical lift by Thickness + SafeDist from the last point. Last() needs at
            // least one centre and throws on an empty list.
            machiningSpeedPoints.Add(new MachiningSpeedPoint(machiningSpeedPoints.Last().Point + new Vector3(0, 0, panelSimple.Thickness + tool.SafeDist), SpeedType.Up, false, 0));

            return machiningSpeedPoints;
        }
        private static List<Vector3> GetFemalVector3sFromParam(DoorDovetailParam dovetailParam, Vector3 centerPoint,
            double radius, PanelSimpleForRotate panelSimple, CTool tool)
        {
            List<LwPolylineVertex> vertexesList = new List<LwPolylineVertex>();
            // The segment from the slot's outer end point to the centre is offset by radius on
            // both sides.
            Vector3 first = GetFemalFirstPointFromCenter(centerPoint, dovetailParam, tool);
            var tempVectorList = new List<Vector3>() { first, centerPoint };

            var tempResultVector3List = netCore.netMap.GeoMathUtil.PoylinePtVsDoCrc(
                tempVectorList, NceCrcHelper.NceCrcApi.crc_t.crc_t_r, radius,
                NceCrcHelper.NceCrcApi.insert_t.insert_t_linear, false);
            var firstVector3List = netCore.netMap.GeoMathUtil.PoylinePtVsDoCrc(
                tempVectorList, NceCrcHelper.NceCrcApi.crc_t.crc_t_l, radius,
                NceCrcHelper.NceCrcApi.insert_t.insert_t_linear, false);
            // MachiningDirection 0 goes in along one offset line, across at the centre end and
            // back out along the other. 1 runs the same U the other way, and any other value
            // yields no points. The U stays open at the outer end, where the tool enters and
            // leaves.
            if (dovetailParam.MachiningDirection == 0)
            {
                vertexesList.Add(new LwPolylineVertex(firstVector3List.First().X, firstVector3List.First().Y));
                vertexesList.Add(new LwPolylineVertex(firstVector3List.Last().X, firstVector3List.Last().Y));
                vertexesList.Add(new LwPolylineVertex(tempResultVector3List.Last().X, tempResultVector3List.Last().Y));
                vertexesList.Add(new LwPolylineVertex(tempResultVector3List.First().X, tempResultVector3List.First().Y));
            }
            else if (dovetailParam.MachiningDirection == 1)
            {
                vertexesList.Add(new LwPolylineVertex(tempResultVector3List.First().X, tempResultVector3List.First().Y));
                vertexesList.Add(new LwPolylineVertex(tempResultVector3List.Last().X, tempResultVector3List.Last().Y));
                vertexesList.Add(new LwPolylineVertex(firstVector3List.Last().X, firstVector3List.Last().Y));
                vertexesList.Add(new LwPolylineVertex(firstVector3List.First().X, firstVector3List.First().Y));
            }
            var actVector3List = new List<Vector3>();

            vertexesList.ForEach(p =>
            {
                // Only X and Y of the offset points are kept. Z comes from the centre, so each
                // loop lies flat at the centre's height.
                actVector3List.Add(new Vector3(p.Position.X, p.Position.Y, centerPoint.Z));
            });
            return actVector3List;
        }
        /// <summary>
        /// 斜梯形的榫子算出的是，每个榫子周围的点
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachinePointsForReactangle(DoorDovetailParam dovetailParam,
            Tuple<Vector3, Vector3> points, bool isEndpoint, bool isAwap, PanelSimpleForRotate panelSimple,
            double usedHeight, CTool tool)
        {
            var machiningSpeedPoints = new List<MachiningSpeedPoint>();
            Vector3 endPoint = new Vector3();
            Vector3 startPoint = new Vector3();
            Vector3 startZ = new Vector3();
            Vector3 endZ = new Vector3();
            double forLength = 0;
            double toolMinX = tool.Diameter / 2;
            // Flank run over Depth, as used in the other male helpers.
            var halidorsalis = dovetailParam.Depth / Math.Tan(dovetailParam.Angle * (Math.PI / 180));

            Tuple<Vector2, Vector2> maleTop = new Tuple<Vector2, Vector2>(Vector2.Zero, Vector2.Zero);
            // Gap between facing end points of neighbouring tenons. Each end lies Length/2 - run
            // from its centre, so the gap is IntervalDistance - Length + 2·run. Example:
            // IntervalDistance 60, Length 30 and run 5 give 40.
            var machingWidth = dovetailParam.IntervalDistance - dovetailParam.Length + 2 * halidorsalis;
            OperatePlaneFlags onePointArrowFace = OperatePlaneFlags.None;
            // For the far-end pocket the face is flipped to the side opposite ArrowFace, so the
            // pocket runs from the last tenon away from the others. Every other call uses
            // ArrowFace directly.
            if (isEndpoint && isAwap)
            {
                if (dovetailParam.Direction == OperatePlaneFlags.Left || dovetailParam.Direction == OperatePlaneFlags.Right)
                {
                    onePointArrowFace = dovetailParam.ArrowFace == OperatePlaneFlags.Up ? OperatePlaneFlags.Down : OperatePlaneFlags.Up;
                }
                else if (dovetailParam.Direction == OperatePlaneFlags.Up || dovetailParam.Direction == OperatePlaneFlags.Down)
                {
                    onePointArrowFace = dovetailParam.ArrowFace == OperatePlaneFlags.Left ? OperatePlaneFlags.Right : OperatePlaneFlags.Left;
                }

            }
            else
            {
                onePointArrowFace = dovetailParam.ArrowFace;
            }
            // 计算 每个改变的点的位置
            if (dovetailParam.Direction == OperatePlaneFlags.Left && onePointArrowFace == OperatePlaneFlags.Up)
            {
                // Each of the eight branches fixes one end of the pocket at a tenon point (Item1
                // or Item2). The other end goes machingWidth along the edge, or to the panel edge
                // when isEndpoint is set; the copies raised by usedHeight give the pocket's top.
                endPoint = points.Item2;
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                // Example for Left and Up when not at an end: with Item2 at X 90 and machingWidth
                // 40, the pocket spans X 50 to 90, so forLength is 40.
                startZ = (isEndpoint) ? new Vector3(panelSimple.MinX, endPoint.Y, 0) : endPoint + new Vector3(-machingWidth, 0, 0);
                endZ = startZ + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.X - endPoint.X);
                // maleTop is a single pass one radius off the pocket's end, used only when the
                // pocket is about one tool wide.
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(startPoint.X - toolMinX, startPoint.Z + toolMinX),
                       new Vector2(endPoint.X - toolMinX, endPoint.Z));

            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Left && onePointArrowFace == OperatePlaneFlags.Down)
            {
                startZ = points.Item1;
                endZ = startZ + new Vector3(0, 0, usedHeight);
                // For an end pocket in this orientation the far end is set to MaxX, so the pocket
                // runs from the tenon to the panel edge.
                endPoint = (isEndpoint) ? new Vector3(panelSimple.MaxX, startZ.Y, 0) : startZ + new Vector3(machingWidth, 0, 0);
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.X - endPoint.X);
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(endZ.X + toolMinX, endZ.Z + toolMinX),
                       new Vector2(startZ.X + toolMinX, startZ.Z));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Right && onePointArrowFace == OperatePlaneFlags.Up)
            {
                startZ = points.Item1;
                endZ = startZ + new Vector3(0, 0, usedHeight);
                endPoint = (isEndpoint) ? new Vector3(panelSimple.MinX, startZ.Y, 0) : startZ + new Vector3(-machingWidth, 0, 0);
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.X - endPoint.X);
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(endZ.X - toolMinX, endZ.Z + toolMinX),
                       new Vector2(startZ.X - toolMinX, startZ.Z));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Right && onePointArrowFace == OperatePlaneFlags.Down)
            {
                endPoint = points.Item2;
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                startZ = (isEndpoint) ? new Vector3(panelSimple.MaxX, endPoint.Y, 0) : endPoint + new Vector3(machingWidth, 0, 0);
                endZ = startZ + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.X - endPoint.X);
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(startPoint.X + toolMinX, startPoint.Z + toolMinX),
                       new Vector2(endPoint.X + toolMinX, endPoint.Z));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up && onePointArrowFace == OperatePlaneFlags.Right)
            {
                endPoint = points.Item2;
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                startZ = (isEndpoint) ? new Vector3(endPoint.X, panelSimple.MinY, 0) : endPoint + new Vector3(0, -machingWidth, 0);
                endZ = startZ + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.Y - endPoint.Y);
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(startPoint.Y - toolMinX, startPoint.Z + toolMinX),
                       new Vector2(endPoint.Y - toolMinX, endPoint.Z));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Up && onePointArrowFace == OperatePlaneFlags.Left)
            {
                startZ = points.Item1;
                endZ = startZ + new Vector3(0, 0, usedHeight);
                endPoint = (isEndpoint) ? new Vector3(startZ.X, panelSimple.MaxY, 0) : startZ + new Vector3(0, machingWidth, 0);
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.Y - endPoint.Y);
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(endZ.Y + toolMinX, startPoint.Z + toolMinX),
                       new Vector2(startZ.Y + toolMinX, endPoint.Z));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Down && onePointArrowFace == OperatePlaneFlags.Right)
            {
                startZ = points.Item1;
                endZ = startZ + new Vector3(0, 0, usedHeight);
                endPoint = (isEndpoint) ? new Vector3(startZ.X, panelSimple.MinY, 0) : startZ + new Vector3(0, -machingWidth, 0);
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.Y - endPoint.Y);
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(endZ.Y - toolMinX, startPoint.Z + toolMinX),
                       new Vector2(startZ.Y - toolMinX, endPoint.Z));
            }
            else if (dovetailParam.Direction == OperatePlaneFlags.Down && onePointArrowFace == OperatePlaneFlags.Left)
            {
                endPoint = points.Item2;
                startPoint = endPoint + new Vector3(0, 0, usedHeight);
                startZ = (isEndpoint) ? new Vector3(endPoint.X, panelSimple.MaxY, 0) : endPoint + new Vector3(0, machingWidth, 0);
                endZ = startZ + new Vector3(0, 0, usedHeight);
                forLength = Math.Abs(startZ.Y - endPoint.Y);
                maleTop = new Tuple<Vector2, Vector2>(new Vector2(startPoint.Y + toolMinX, startPoint.Z + toolMinX),
                       new Vector2(endPoint.Y + toolMinX, endPoint.Z));
            }
            // The first coordinate is halfway along the edge. The second is halfway between the
            // pocket's bottom and top, i.e. usedHeight/2 above the end point.
            Vector2 middlePoint = new Vector2((startZ.X + endPoint.X) / 2, (startPoint.Z + endPoint.Z) / 2);
            if (dovetailParam.Direction == OperatePlaneFlags.Down || dovetailParam.Direction == OperatePlaneFlags.Up)
            {
                middlePoint = new Vector2((startZ.Y + endPoint.Y) / 2, (startPoint.Z + endPoint.Z) / 2);
            }
            List<List<Vector2>> retPathList = new List<List<Vector2>>();
            // A pocket no longer than one diameter plus 0.1 gets the single two-point pass.
            // Example with diameter 6: 6.05 gives one pass, while 6.2 gives rings from
            // GetInnerRectangleMachiningPoints.
            if (toolMinX * 2 > forLength + 0.1 || Math.Abs(toolMinX * 2 - forLength) < 0.1)
            {
                retPathList.Add(new List<Vector2>());
                retPathList.FirstOrDefault().Add(maleTop.Item1);
                retPathList.FirstOrDefault().Add(maleTop.Item2);
            }
            else
            {
                // Rings in the (along-edge, height) plane, sized forLength by usedHeight and
                // centred on middlePoint.
                retPathList = GetInnerRectangleMachiningPoints(forLength, usedHeight, middlePoint, tool);
            }
            List<Vector2> flatList = new List<Vector2>();
            for (int i = 0; i < retPathList.Count; i++)
            {
                // MachiningDirection 1 reverses the points within each sub-path. The order of the
                // sub-paths is unchanged.
                if (dovetailParam.MachiningDirection == 1)
                {
                    retPathList[i].Reverse();
                }
                flatList.AddRange(retPathList[i]);
            }
            List<MachiningSpeedPoint> retActMachingPointList = new List<MachiningSpeedPoint>();

            // The flattened points are placed on the Depth-inset line and all become feed moves.
            // Lift points are added by the caller.
            foreach (Vector3 item in CovertVector2ToVetor3ForMale(flatList, dovetailParam, panelSimple))
            {
                retActMachingPointList.Add(new MachiningSpeedPoint(item, SpeedType.Down, false, dovetailParam.MachiningSpeed));
            }
            return retActMachingPointList;
        }


        private static List<MachiningSpeedPoint> GetFeMaleObliqueSideMachiningPoints(DoorDovetailParam waistDowelParam, CTool tool, PanelSimpleForRotate panelSimple, GlobalProcessParamUtil paramStation)
        {
            // Points for the slanted face come from CommonPosUtil, with MachiningSpeed passed for
            // both speed arguments. They are then turned onto the 45° face below.
            List<MachiningSpeedPoint> retMachiningPoints = CommonPosUtil.GetObliqueFaceMachiningPoints(waistDowelParam.Direction, waistDowelParam.ObliquePlaneFace,
                waistDowelParam.MachiningDirection, waistDowelParam.MachiningSpeed, waistDowelParam.MachiningSpeed, tool, panelSimple, paramStation);
            // These defaults stay in effect for any direction other than the four handled: an axis
            // through (100,0,0) along Y, 45° and no shift.
            Vector3 rotateA = new Vector3(0, 0, 0);
            Vector3 rotateB = new Vector3(100, 0, 0);
            Vector3 rotateC = new Vector3(0, 1, 0);
            double angle = 45;
            // Each direction turns the points about an axis along the joint edge: along X through
            // MaxY at -45° for Left, through MinY at +45° for Right. Before turning, each point is
            // shifted outward by Thickness/√2, about 12.73 for Thickness 18.
            if (waistDowelParam.Direction == OperatePlaneFlags.Left)
            {
                rotateB = new Vector3(0, panelSimple.MaxY, 0);
                rotateC = new Vector3(1, 0, 0);
                angle = -45;
                rotateA = new Vector3(0, panelSimple.Thickness / Math.Sqrt(2), 0);
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Right)
            {
                rotateB = new Vector3(0, panelSimple.MinY, 0);
                rotateC = new Vector3(1, 0, 0);
                angle = 45;
                rotateA = new Vector3(0, -panelSimple.Thickness / Math.Sqrt(2), 0);
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Up)
            {
                // Up and Down use an axis along Y through MinX at -45° or MaxX at +45°, with the
                // same outward shift on X.
                rotateB = new Vector3(panelSimple.MinX, 0, 0);
                rotateC = new Vector3(0, 1, 0);
                angle = -45;
                rotateA = new Vector3(-panelSimple.Thickness / Math.Sqrt(2), 0, 0);
            }
            else if (waistDowelParam.Direction == OperatePlaneFlags.Down)
            {
                rotateB = new Vector3(panelSimple.MaxX, 0, 0);
                rotateC = new Vector3(0, 1, 0);
                angle = 45;
                rotateA = new Vector3(panelSimple.Thickness / Math.Sqrt(2), 0, 0);
            }

            List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();

            for (int i = 0; i < retMachiningPoints.Count; i++)
            {
                MachiningSpeedPoint item = retMachiningPoints[i];
                // Only the position changes; SpeedType, CanXYZGanged and MillingSpeed are carried
                // over unchanged.
                Vector3 rotPoint = RotateCommon.RotatePointAroundAxis(item.Point + rotateA, rotateB, rotateC, angle, true);
                machiningSpeedPoints.Add(new MachiningSpeedPoint(rotPoint, item.SpeedType, item.CanXYZGanged, item.MillingSpeed));
            }
            return machiningSpeedPoints;
        }

        /// <summary>
        /// 斜榫的加工
        /// </summary>
        private static List<MachiningSpeedPoint> GetMaleObliqueMachiningPoints(BaseDoorDovetail dovetailBase, CTool tool, PanelSimpleForRotate panelSimple, GlobalProcessParamUtil paramStation)
        {
            List<MachiningSpeedPoint> retMachiningPoints = new List<MachiningSpeedPoint>();

            DoorDovetailParam dovetailParam = dovetailBase.ParamObj;

            // Works on a rotated copy in which the joint edge faces Left, so only one layout is
            // needed. The result is rotated back near the end.
            Tuple<PanelSimpleForRotate, DoorDovetailParam> camParamTemp = GetVertexesFromParam(panelSimple, dovetailParam);

            DoorDovetailParam camParam = camParamTemp.Item2;

            PanelSimpleForRotate panelSimpleTemp = camParamTemp.Item1;

            // Multiplying the copy's thickness by √2 gives the length across a 45° face, e.g. 18
            // becomes about 25.46. The outline builder still receives the original thickness as
            // cutDepth.
            panelSimpleTemp.Thickness = panelSimpleTemp.Thickness * Math.Sqrt(2);

            List<List<Vector3>> mainActPointList = GetMachingLwVertexFromBack(camParam, panelSimpleTemp, tool.Diameter, panelSimple.Thickness);

            // isPositive sets the direction in which each pocket loop is traversed. It is inverted
            // when the working Direction is Left.
            bool isPositive = camParam.MachiningDirection == 1;
            if (camParam.Direction == OperatePlaneFlags.Left)
            {
                isPositive = !isPositive;
            }


            var toolMinX = tool.Diameter * 0.5;


            // Depth per pass comes from the station settings. Zero or negative becomes 1000, which
            // reaches full depth in one pass for any working depth below that.
            var cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0, tool, paramStation, true, false);
            if (cutDepth <= 0)
            {
                cutDepth = 1000;
            }
            double cutDepthTemp = 0;
            // Male pockets are cut only half of the scaled thickness deep.
            double thickness = panelSimpleTemp.Thickness * 0.5;
            // vectorOffset moves the first and last points of the whole path along Y by that depth
            // plus SafeDist. retractDis lifts between pockets in Z by radius + SafeDistForSide +
            // scaled thickness.
            Vector3 vectorOffset = new Vector3(0, thickness + tool.SafeDist, 0);
            Vector3 retractDis = new Vector3(0, 0, tool.Diameter * 0.5 + tool.SafeDistForSide + panelSimpleTemp.Thickness);

            List<Vector3> tempVectorList = new List<Vector3>();

            for (int k = 0; k < mainActPointList.Count; k++)
            {
                List<Vector3> tempList = mainActPointList[k];

                // Widths of the outline's two parallel sides: points 0 and 3 lie at one height and
                // points 1 and 2 at the other, in the order GetMachingLwVertexFromBackSub builds
                // them.
                double width = Math.Abs(tempList[0].X - tempList[3].X);
                double bottomWidth = Math.Abs(tempList[1].X - tempList[2].X);

                bool isAboveToolWidth = MathHelper.IsEqual(width, tool.Diameter, 0.1);
                bool isBottomAboveToolWidth = MathHelper.IsEqual(bottomWidth, tool.Diameter, 0.1);

                //存在真正中间那一块
                double minPosX = Math.Min(tempList[0].X, tempList[3].X);
                double maxPosX = Math.Max(tempList[0].X, tempList[3].X);
                bool isBothAboveToolWidth = (isAboveToolWidth && isBottomAboveToolWidth);
                // When both sides are within 0.1 of the tool diameter, the pocket is cut as one
                // slot along its centre line, from the middle of one side to the middle of the
                // other and back.
                if (isBothAboveToolWidth)
                {
                    cutDepthTemp = 0;
                    List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                    Vector3 topLeftPoint = new Vector3((tempList[0].X + tempList[3].X) * 0.5, tempList[0].Y, tempList[0].Z);
                    Vector3 bottomLeftPoint = new Vector3((tempList[1].X + tempList[2].X) * 0.5, tempList[1].Y, tempList[1].Z);

                    // Each depth step goes cutDepth deeper, and the last one is clamped to
                    // thickness. Example: thickness 12.73 with step 5 gives depths 5, 10 and
                    // 12.73.
                    while (cutDepthTemp < thickness - 0.00005)
                    {
                        cutDepthTemp += cutDepth;

                        if (cutDepthTemp > thickness)
                        {
                            cutDepthTemp = thickness;
                        }

                        Vector3 tempLeftP = topLeftPoint;
                        Vector3 tempRightP = bottomLeftPoint;

                        if (tempLeftP.Y > panelSimpleTemp.Thickness)
                        {
                            tempLeftP.Y = panelSimpleTemp.Thickness;
                        }

                        if (bottomLeftPoint.Y < 0)
                        {
                            bottomLeftPoint.Y = 0;
                        }
                        // Until full depth, both slot ends are pulled inward by the depth still to
                        // go, so shallower passes are shorter.
                        if (cutDepthTemp < thickness)
                        {
                            tempLeftP.Y = tempLeftP.Y - (thickness - cutDepthTemp);
                            tempRightP.Y = tempRightP.Y + (thickness - cutDepthTemp);

                        }

                        tempVectorList.Clear();
                        tempVectorList.Add(tempLeftP);
                        tempVectorList.Add(tempRightP);
                        tempVectorList.Add(tempLeftP);
                        tempVectorList.ForEach(p =>
                        {
                            // The 2D Y becomes Z, and depth goes into world Y, measured down from
                            // the working panel's MaxY.
                            childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimpleTemp.MaxY - cutDepthTemp, p.Y), SpeedType.Down, false, camParam.MachiningSpeed));
                        });
                    }
                    if (childMachinePositions.Count > 0)
                    {
                        Vector3 first = childMachinePositions.FirstOrDefault().Point;
                        Vector3 last = childMachinePositions.LastOrDefault().Point;
                        childMachinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(first.X, first.Y, 0) +
                        retractDis, SpeedType.Down, false, 0));
                        childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(last.X, last.Y, 0) + retractDis,
                            SpeedType.Down, false, camParam.MachiningSpeed));
                        retMachiningPoints.AddRange(childMachinePositions);
                    }
                }
                else if ((width > tool.Diameter - 0.00005) && (bottomWidth > tool.Diameter - 0.00005))
                {

                    cutDepthTemp = 0;
                    List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                    while (cutDepthTemp < (thickness - 0.00005) && cutDepth > 0)
                    {
                        cutDepthTemp += cutDepth;
                        if (cutDepthTemp > thickness)
                        {
                            cutDepthTemp = thickness;
                        }
                        List<Vector3> tempPathList = new List<Vector3>();

                        Vector3 tempPoint2 = tempList[0];
                        Vector3 tempPoint3 = tempList[1];
                        Vector3 tempPoint0 = tempList[3];
                        Vector3 tempPoint1 = tempList[2];

                        // Before full depth, all four corners are pulled toward the middle height
                        // by the remaining depth. At full depth the outline is used unchanged.
                        // Either way it is closed by repeating its first point.
                        if (cutDepthTemp < thickness)
                        {

                            tempPoint2.Y = tempPoint2.Y - (thickness - cutDepthTemp);
                            tempPoint3.Y = tempPoint3.Y + (thickness - cutDepthTemp);
                            tempPoint0.Y = tempPoint0.Y - (thickness - cutDepthTemp);
                            tempPoint1.Y = tempPoint1.Y + (thickness - cutDepthTemp);

                            tempPathList.Add(tempPoint2);
                            tempPathList.Add(tempPoint3);
                            tempPathList.Add(tempPoint1);
                            tempPathList.Add(tempPoint0);
                            tempPathList.Add(tempPoint2);
                        }
                        else
                        {
                            tempPathList.AddRange(tempList);
                            tempPathList.Add(tempList[0]);
                        }

                        // The outline is made counter-clockwise before GetInnerToolArc derives the
                        // tool paths inside it.
                        if (!netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(tempPathList))
                        {
                            tempPathList.Reverse();
                        }
                        List<List<Vector3>> resultEntity = CommonPosUtil.GetInnerToolArc(tempPathList, tool.Diameter, paramStation);
                        tempVectorList.Clear();
                        for (int i = 0; i < resultEntity.Count; i++)
                        {
                            // When isPositive is false, each path is reversed to cut in the
                            // opposite direction.
                            if (!isPositive)
                            {
                                resultEntity[i].Reverse();
                            }
                            tempVectorList.AddRange(resultEntity[i]);
                        }

                        tempVectorList.ForEach(p =>
                        {
                            childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimpleTemp.MaxY - cutDepthTemp, p.Y), SpeedType.Down, false, camParam.MachiningSpeed));
                        });
                        //最后闭成一环

                        if (tempVectorList.Count > 0)
                        {
                            // A path whose ends already match in X and Y is left as it is.
                            // Otherwise its first point is appended so the pass closes on itself.
                            if (tempVectorList[0].X == tempVectorList[tempVectorList.Count - 1].X
                                    && tempVectorList[0].Y == tempVectorList[tempVectorList.Count - 1].Y)
                            {
                                //内部
                                continue;
                            }
                            else
                            {
                                //外部
                                Vector3 first = tempVectorList[0];
                                childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(first.X, panelSimpleTemp.MaxY - cutDepthTemp, first.Y), SpeedType.Down, false, camParam.MachiningSpeed));
                            }
                        }
                    }

                    if (childMachinePositions.Count > 0)
                    {
                        Vector3 first = childMachinePositions.FirstOrDefault().Point;
                        Vector3 last = childMachinePositions.LastOrDefault().Point;

                        // first and last are local copies, so only the X of the two lift points
                        // changes. GetInnerPosForTwoSide moves that X inside the opening, so the
                        // tool enters and leaves within the pocket.
                        first.X = GetInnerPosForTwoSide(first.X, minPosX, maxPosX, toolMinX);
                        last.X = GetInnerPosForTwoSide(last.X, minPosX, maxPosX, toolMinX);

                        childMachinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(first.X, first.Y, 0)
                        + retractDis, SpeedType.Down, false, 0));
                        childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(last.X, last.Y, 0) + retractDis, SpeedType.Down, false, camParam.MachiningSpeed));

                        retMachiningPoints.AddRange(childMachinePositions);

                    }

                }

                else
                {
                    // An outline narrower than the tool on either side cannot be cut. It throws a
                    // CamException that reports the tool diameter.
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + Localizer.LS("netMap.UI.ToolRadius", "刀具直径: " + tool.Diameter),
                        String.Empty);
                }


            }
            if (retMachiningPoints.Count > 0)
            {
                // The whole path starts and ends at a point offset along Y by vectorOffset,
                // outside the face being cut.
                retMachiningPoints.Insert(0, new MachiningSpeedPoint(retMachiningPoints.FirstOrDefault().Point + vectorOffset, SpeedType.Down, false, 0));
                retMachiningPoints.Add(new MachiningSpeedPoint(retMachiningPoints.LastOrDefault().Point + vectorOffset, SpeedType.Down, false, 0));
            }
            if (dovetailParam.Direction != OperatePlaneFlags.Left)
            {
                // Points are turned from the working Left orientation back to the real Direction,
                // using the scaled working panel.
                retMachiningPoints = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Left,
                dovetailParam.Direction), panelSimpleTemp, retMachiningPoints).Item2;
            }

            // For a Front oblique face the whole path is tilted 45° about the edge axis, as in the
            // oblique-side routine. The Thickness/√2 shift is applied only when IsMale.
            if (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.Front)
            {
                Vector3 rotateA = new Vector3(0, 0, 0);
                Vector3 rotateB = new Vector3(100, 0, 0);
                Vector3 rotateC = new Vector3(0, 1, 0);
                double angle = 45;
                if (dovetailParam.Direction == OperatePlaneFlags.Left)
                {
                    rotateB = new Vector3(0, panelSimple.MaxY, 0);
                    rotateC = new Vector3(1, 0, 0);
                    angle = -45;
                    if (dovetailParam.IsMale)
                    {
                        rotateA = new Vector3(0, panelSimple.Thickness / Math.Sqrt(2), 0);
                    }

                }
                else if (dovetailParam.Direction == OperatePlaneFlags.Right)
                {
                    rotateB = new Vector3(0, panelSimple.MinY, 0);
                    rotateC = new Vector3(1, 0, 0);
                    angle = 45;
                    if (dovetailParam.IsMale)
                    {
                        rotateA = new Vector3(0, -panelSimple.Thickness / Math.Sqrt(2), 0);
                    }

                }
                else if (dovetailParam.Direction == OperatePlaneFlags.Up)
                {
                    rotateB = new Vector3(panelSimple.MinX, 0, 0);
                    rotateC = new Vector3(0, 1, 0);
                    angle = -45;
                    if (dovetailParam.IsMale)
                    {
                        rotateA = new Vector3(-panelSimple.Thickness / Math.Sqrt(2), 0, 0);
                    }

                }
                else if (dovetailParam.Direction == OperatePlaneFlags.Down)
                {
                    rotateB = new Vector3(panelSimple.MaxX, 0, 0);
                    rotateC = new Vector3(0, 1, 0);
                    angle = 45;
                    if (dovetailParam.IsMale)
                    {
                        rotateA = new Vector3(panelSimple.Thickness / Math.Sqrt(2), 0, 0);
                    }
                }

                List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();

                for (int i = 0; i < retMachiningPoints.Count; i++)
                {
                    MachiningSpeedPoint item = retMachiningPoints[i];
                    Vector3 rotPoint = RotateCommon.RotatePointAroundAxis(item.Point + rotateA, rotateB, rotateC, angle, true);
                    machiningSpeedPoints.Add(new MachiningSpeedPoint(rotPoint, item.SpeedType, item.CanXYZGanged, item.MillingSpeed));
                }
                retMachiningPoints = machiningSpeedPoints;
            }
            return retMachiningPoints;
        }

        /// <summary>
        /// Keeps posX when a tool of this radius fits there inside [minPosX, maxPosX]. If the span
        /// is at least one diameter it returns one of the two limit positions, otherwise the
        /// middle. Example: min 10, max 30, radius 3, posX 5: |3 - 10| = 7 is not above |30 - 3| =
        /// 27, so 13 is returned.
        /// </summary>
        private static double GetInnerPosForTwoSide(double posX, double minPosX, double maxPosX, double toolRadius)
        {
            bool isPosXGood = ((minPosX + toolRadius <= posX) && (maxPosX - toolRadius >= posX));
            if (isPosXGood)
            {
                return posX;
            }
            else
            {
                bool isInnerWidthGood = ((maxPosX - minPosX >= toolRadius * 2));
                if (isInnerWidthGood)
                {
                    if (Math.Abs(toolRadius - minPosX) > Math.Abs(maxPosX - toolRadius))
                    {
                        return maxPosX - toolRadius;
                    }
                    else
                    {
                        return minPosX + toolRadius;
                    }

                }
                else
                {
                    return (maxPosX + minPosX) * 0.5;
                }
            }
        }
        /// <summary>
        /// Follows the male oblique routine but differs in several ways. It uses the unscaled
        /// working thickness and cuts full-depth pockets. Narrow outlines do not throw, lift points
        /// are not centred, and no final tilt is applied.
        /// </summary>
        private static List<MachiningSpeedPoint> GetFeMaleObliqueMachiningPoints(BaseDoorDovetail dovetailBase, CTool tool, PanelSimpleForRotate panelSimple, GlobalProcessParamUtil paramStation)
        {
            List<MachiningSpeedPoint> retMachiningPoints = new List<MachiningSpeedPoint>();

            DoorDovetailParam dovetailParam = dovetailBase.ParamObj;

            Tuple<PanelSimpleForRotate, DoorDovetailParam> camParamTemp = GetVertexesFromParam(panelSimple, dovetailParam);

            DoorDovetailParam camParam = camParamTemp.Item2;

            PanelSimpleForRotate panelSimpleTemp = camParamTemp.Item1;

            List<List<Vector3>> mainActPointList = GetMachingLwVertexFromBack(camParam, panelSimpleTemp, tool.Diameter, panelSimple.Thickness);

            bool isPositive = camParam.MachiningDirection == 1;
            if (camParam.Direction == OperatePlaneFlags.Left)
            {
                isPositive = !isPositive;
            }
            var cutDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(0, tool, paramStation, true, false);
            if (cutDepth <= 0)
            {
                cutDepth = 1000;
            }
            double cutDepthTemp = 0;
            // Female pockets go the full working thickness deep. The retract height uses the
            // original panel's thickness.
            double thickness = panelSimpleTemp.Thickness;
            Vector3 vectorOffset = new Vector3(0, thickness + tool.SafeDist, 0);
            Vector3 retractDis = new Vector3(0, 0, tool.Diameter * 0.5 + tool.SafeDistForSide + panelSimple.Thickness);

            List<Vector3> tempVectorList = new List<Vector3>();
            for (int k = 0; k < mainActPointList.Count; k++)
            {
                List<Vector3> tempList = mainActPointList[k];
                // Only the width between points 0 and 3 decides whether the outline is cut as a
                // single slot.
                if (MathHelper.IsEqual(Math.Abs(tempList[0].X - tempList[3].X), tool.Diameter, 0.1))
                {
                    cutDepthTemp = 0;
                    List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                    Vector3 topLeftPoint = new Vector3((tempList[0].X + tempList[3].X) * 0.5, tempList[0].Y, tempList[0].Z);
                    Vector3 bottomLeftPoint = new Vector3((tempList[1].X + tempList[2].X) * 0.5, tempList[1].Y, tempList[1].Z);

                    while (cutDepthTemp < thickness - 0.00005)
                    {
                        cutDepthTemp += cutDepth;

                        if (cutDepthTemp > thickness)
                        {
                            cutDepthTemp = thickness;
                        }

                        Vector3 tempLeftP = topLeftPoint;
                        Vector3 tempRightP = bottomLeftPoint;

                        if (tempLeftP.Y > panelSimpleTemp.Thickness)
                        {
                            tempLeftP.Y = panelSimpleTemp.Thickness;
                        }

                        if (bottomLeftPoint.Y < 0)
                        {
                            bottomLeftPoint.Y = 0;
                        }
                        // Until full depth only the upper end of the slot is pulled in; the lower
                        // end stays where it is.
                        if (cutDepthTemp < thickness)
                        {
                            tempLeftP.Y = tempLeftP.Y - (thickness - cutDepthTemp);

                        }
                        tempVectorList.Clear();
                        tempVectorList.Add(tempLeftP);
                        tempVectorList.Add(tempRightP);
                        tempVectorList.Add(tempLeftP);
                        tempVectorList.ForEach(p =>
                        {
                            childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimpleTemp.MaxY - cutDepthTemp, p.Y), SpeedType.Down, false, camParam.MachiningSpeed));
                        });
                    }
                    if (childMachinePositions.Count > 0)
                    {

                        Vector3 first = childMachinePositions.FirstOrDefault().Point;
                        Vector3 last = childMachinePositions.LastOrDefault().Point;
                        childMachinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(first.X, first.Y, 0)
                            + retractDis, SpeedType.Down, false, 0));
                        childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(last.X, last.Y, 0) + retractDis, SpeedType.Down, false, camParam.MachiningSpeed));

                        retMachiningPoints.AddRange(childMachinePositions);
                    }
                }
                else
                {
                    List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                    cutDepthTemp = 0;
                    while (cutDepthTemp < (thickness - 0.00005))
                    {
                        cutDepthTemp += cutDepth;
                        if (cutDepthTemp > thickness)
                        {
                            cutDepthTemp = thickness;
                        }
                        List<Vector3> tempPathList = new List<Vector3>();

                        Vector3 tempPoint2 = tempList[0];
                        Vector3 tempPoint3 = tempList[1];
                        Vector3 tempPoint0 = tempList[3];
                        Vector3 tempPoint1 = tempList[2];

                        // Only corners 0 and 3 move by the remaining depth while 1 and 2 stay, so
                        // the pocket deepens from one side.
                        if (cutDepthTemp < thickness)
                        {
                            tempPoint2.Y = tempPoint2.Y - (thickness - cutDepthTemp);
                            tempPoint0.Y = tempPoint0.Y - (thickness - cutDepthTemp);
                            tempPathList.Add(tempPoint2);
                            tempPathList.Add(tempPoint3);
                            tempPathList.Add(tempPoint1);
                            tempPathList.Add(tempPoint0);
                            tempPathList.Add(tempPoint2);
                        }
                        else
                        {
                            tempPathList.AddRange(tempList);
                            tempPathList.Add(tempList[0]);
                        }
                        if (!netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(tempPathList))
                        {
                            tempPathList.Reverse();
                        }

                        List<List<Vector3>> resultEntity = CommonPosUtil.GetInnerToolArc(tempPathList, tool.Diameter, paramStation);
                        tempVectorList.Clear();
                        for (int i = 0; i < resultEntity.Count; i++)
                        {
                            if (!isPositive)
                            {
                                resultEntity[i].Reverse();
                            }

                            tempVectorList.AddRange(resultEntity[i]);
                        }


                        tempVectorList.ForEach(p =>
                        {
                            childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimpleTemp.MaxY - cutDepthTemp, p.Y), SpeedType.Down, false, camParam.MachiningSpeed));
                        });
                        //最后闭成一环
                        if (tempVectorList.Count > 0)
                        {
                            if (tempVectorList[0].X == tempVectorList[tempVectorList.Count - 1].X
                                    && tempVectorList[0].Y == tempVectorList[tempVectorList.Count - 1].Y)
                            {
                                //内部
                                continue;
                            }
                            else
                            {
                                //外部
                                Vector3 first = tempVectorList[0];
                                childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(first.X, panelSimpleTemp.MaxY - cutDepthTemp, first.Y), SpeedType.Down, false, camParam.MachiningSpeed));
                            }
                        }
                    }

                    if (childMachinePositions.Count > 0)
                    {

                        Vector3 first = childMachinePositions.FirstOrDefault().Point;
                        Vector3 last = childMachinePositions.LastOrDefault().Point;

                        childMachinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(first.X, first.Y, 0)
                            + retractDis, SpeedType.Down, false, 0));
                        childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(last.X, last.Y, 0) + retractDis, SpeedType.Down, false, camParam.MachiningSpeed));

                        retMachiningPoints.AddRange(childMachinePositions);
                    }
                }
            }
            if (retMachiningPoints.Count > 0)
            {
                retMachiningPoints.Insert(0, new MachiningSpeedPoint(retMachiningPoints.FirstOrDefault().Point + vectorOffset, SpeedType.Down, false, 0));
                retMachiningPoints.Add(new MachiningSpeedPoint(retMachiningPoints.LastOrDefault().Point + vectorOffset, SpeedType.Down, false, 0));
            }
            if (dovetailParam.Direction != OperatePlaneFlags.Left)
            {
                retMachiningPoints = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Left,
                dovetailParam.Direction), panelSimpleTemp, retMachiningPoints).Item2;
            }
            return retMachiningPoints;
        }
        private static Tuple<PanelSimpleForRotate, DoorDovetailParam> GetVertexesFromParam(PanelSimpleForRotate panelSimple, DoorDovetailParam camParamSource)
        {
            var retVertexList = new List<LwPolylineVertex>();//轮廓点

            // A new panel object with the same bounds, so changes to the working copy do not reach
            // the caller's panel.
            PanelSimpleForRotate camPanel = new PanelSimpleForRotate(panelSimple.Length, panelSimple.Width,
              panelSimple.Thickness, panelSimple.MaxX, panelSimple.MinX, panelSimple.MaxY, panelSimple.MinY);

            // Deep copy, so rewriting CurFace, Direction and ArrowFace does not change the joint's
            // own parameters.
            DoorDovetailParam camParam = ObjectHelper.DeepCopy(camParamSource);

            if (camParamSource.Direction != OperatePlaneFlags.Left)
            {
                // Angle from the real Direction to Left. The panel and the face, direction and
                // arrow flags are turned by it, with Front as the tool face. A joint already
                // facing Left is not rotated.
                double rangle = RotateCommon.GetRangleFromDirection(camParamSource.Direction, OperatePlaneFlags.Left);
                camPanel = RotateCommon.GetRotateAngleForLwPolyline(rangle, camPanel, null).Item1;
                OperatePlaneFlags tempKnifeFace = OperatePlaneFlags.Front;
                Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> knifeFaceDirectArrowFace = netHole.CHoleMath.UpdateFaceArrowDirectionRotateResult(rangle, tempKnifeFace, camParam.CurFace, camParam.Direction, camParam.ArrowFace);
                camParam.CurFace = knifeFaceDirectArrowFace.Item1;
                camParam.Direction = knifeFaceDirectArrowFace.Item2;
                camParam.ArrowFace = knifeFaceDirectArrowFace.Item3;
            }
            return new Tuple<PanelSimpleForRotate, DoorDovetailParam>(camPanel, camParam);
        }

        private static List<List<Vector3>> GetMachingLwVertexFromBack(DoorDovetailParam dovetailParam,
PanelSimpleForRotate panel, double tooldiameter, double cutDepth)
        {
            var retVertexList = new List<List<Vector3>>();

            double topExtLen;
            double bottomExtLen;
            var toolMinX = tooldiameter * 0.5;
            double accordingToMiter;
            double accordingToUp;
            if (dovetailParam.IsMale)
            {
                // Male allowances. Example: Angle 45° and radius 3 give topExtLen = 3/sin45 ≈ 4.24
                // and bottomExtLen = 3 + 4.24 ≈ 7.24. Multiplying back by sin45 gives
                // accordingToMiter 3 and accordingToUp ≈ 5.12.
                topExtLen = tooldiameter * 0.5 / Math.Sin(dovetailParam.Angle * (Math.PI / 180));
                bottomExtLen = (tooldiameter * 0.5) / Math.Tan(dovetailParam.Angle * (Math.PI / 180)) + tooldiameter * 0.5 / Math.Sin(dovetailParam.Angle * (Math.PI / 180));

                accordingToMiter = topExtLen * Math.Sin(dovetailParam.Angle * (Math.PI / 180));
                accordingToUp = bottomExtLen * Math.Sin(dovetailParam.Angle * (Math.PI / 180));
            }
            else
            {
                // For female joints both extensions and both allowances are one radius.
                topExtLen = tooldiameter * 0.5;
                bottomExtLen = tooldiameter * 0.5;

                accordingToMiter = topExtLen;
                accordingToUp = bottomExtLen;
            }
            // One outline per tenon, starting at Distance - Length/2 + k·IntervalDistance while
            // that start stays within panel.Length. Example: Distance 50, Length 30,
            // IntervalDistance 100 and length 400 give starts 35, 135, 235 and 335.
            // IntervalDistance must be positive for this loop to end.
            for (double tempAdd = 0; tempAdd + dovetailParam.Distance - 0.5 * dovetailParam.Length <= panel.Length; tempAdd += dovetailParam.IntervalDistance)
            {
                var tempPaths = GetMachingLwVertexFromBackSub(dovetailParam, dovetailParam.Distance - 0.5 * dovetailParam.Length + tempAdd, tooldiameter, panel.MinX, panel.MinY, panel.MaxX,
                panel.MaxY, panel.Length, panel.Width, panel.Thickness, topExtLen, bottomExtLen, cutDepth);
                retVertexList.Add(tempPaths);
            }

            var minX = panel.MinX;
            var maxX = panel.MaxX;
            // 让其有头有尾
            if (dovetailParam.IsMale)
            {
                // For male joints the tenons stay and the material between them is cut. The
                // outlines are turned into gap pieces between neighbouring tenons, plus a head
                // piece before the first and a tail piece after the last.
                Vector3 startHead = new Vector3();
                Vector3 startTail = new Vector3();
                Vector3 endHead = new Vector3();
                Vector3 endTail = new Vector3();
                bool isFirstEdit = false;
                bool isLastEdit = false;
                // Head and tail pieces reach accordingToMiter above the top and accordingToUp
                // below zero, so the tool clears both faces.
                startHead.Y = panel.Thickness + accordingToMiter;
                startTail.Y = panel.Thickness + accordingToMiter;
                endHead.Y = 0 - accordingToUp;
                endTail.Y = 0 - accordingToUp;
                if (dovetailParam.ArrowFace == OperatePlaneFlags.Up)
                {
                    //	 第一个是否需要改变
                    if ((retVertexList[0][0].X <= minX + 0.00005) && (retVertexList[0][1].X <= minX + 0.00005))
                    {
                        isFirstEdit = false;
                    }
                    else if (retVertexList[0][0].X < minX + toolMinX)
                    {
                        // If the top corner lies within one radius of minX, the head is placed one
                        // diameter beyond it. The bottom follows the same rule unless that would
                        // stay inside the panel, in which case it sits at minX - r.
                        startHead.X = retVertexList[0][0].X - tooldiameter;
                        if (retVertexList[0][1].X - tooldiameter < minX)
                        {
                            endHead.X = retVertexList[0][1].X - tooldiameter;
                        }
                        else
                        {
                            endHead.X = minX - toolMinX;
                        }

                        isFirstEdit = true;
                    }
                    else
                    {
                        // Otherwise both head points sit one radius outside minX.
                        startHead.X = minX - toolMinX;
                        endHead.X = minX - toolMinX;
                        isFirstEdit = true;

                    }
                    //最后一个是否需要改变
                    if ((retVertexList[retVertexList.Count - 1][3].X > maxX - 0.00005)
                        && (retVertexList[retVertexList.Count - 1][2].X > maxX - 0.00005))
                    {
                        isLastEdit = false;
                    }
                    else if (retVertexList[retVertexList.Count - 1][3].X > maxX - toolMinX)
                    {
                        // The tail mirrors the head rules at maxX, using corners 3 and 2 of the
                        // last outline.
                        startTail.X = retVertexList[retVertexList.Count - 1][3].X + tooldiameter;
                        if ((retVertexList[retVertexList.Count - 1][2].X + tooldiameter > maxX))
                        {
                            endTail.X = retVertexList[retVertexList.Count - 1][2].X + tooldiameter;
                        }
                        else
                        {
                            endTail.X = maxX + toolMinX;
                        }

                        isLastEdit = true;
                    }
                    else
                    {
                        startTail.X = maxX + toolMinX;
                        endTail.X = maxX + toolMinX;
                        isLastEdit = true;

                    }
                }
                else if (dovetailParam.ArrowFace == OperatePlaneFlags.Down)
                {
                    //	 第一个是否需要改变
                    if ((retVertexList[0][0].X > maxX - 0.00005) && (retVertexList[0][1].X > maxX - 0.00005))
                    {
                        // ArrowFace Down mirrors the Up rules, testing the head against maxX and
                        // the tail against minX.
                        isFirstEdit = false;
                    }
                    else if (retVertexList[0][0].X > maxX - toolMinX)
                    {
                        startHead.X = retVertexList[0][0].X + tooldiameter;
                        if ((retVertexList[0][1].X + tooldiameter > maxX))
                        {
                            endHead.X = retVertexList[0][1].X + tooldiameter;
                        }
                        else
                        {
                            endHead.X = maxX + toolMinX;
                        }

                        isFirstEdit = true;
                    }
                    else
                    {
                        startHead.X = maxX + toolMinX;
                        endHead.X = maxX + toolMinX;
                        isFirstEdit = true;

                    }

                    //最后一个是否需要改变
                    if ((retVertexList[retVertexList.Count - 1][3].X < minX + 0.00005)
                        && (retVertexList[retVertexList.Count - 1][2].X < minX + 0.00005))
                    {
                        isLastEdit = false;
                    }
                    else if (retVertexList[retVertexList.Count - 1][3].X <= minX + toolMinX)
                    {
                        startTail.X = retVertexList[retVertexList.Count - 1][3].X - tooldiameter;
                        if ((retVertexList[retVertexList.Count - 1][2].X - tooldiameter < minX))
                        {
                            endTail.X = retVertexList[retVertexList.Count - 1][2].X - tooldiameter;
                        }
                        else
                        {
                            endTail.X = minX - toolMinX;
                        }

                        isLastEdit = true;
                    }
                    else
                    {
                        startTail.X = minX - toolMinX;
                        endTail.X = minX - toolMinX;
                        isLastEdit = true;
                    }
                }

                if (retVertexList.Count > 0)
                {
                    List<List<Vector3>> tempPathList = new List<List<Vector3>>();
                    for (int i = 0; i < retVertexList.Count; i++)
                    {
                        List<Vector3> tempPnts = new List<Vector3>();
                        if (i == 0)
                        {
                            if (isFirstEdit)
                            {
                                tempPnts.Add(startHead);
                                tempPnts.Add(endHead);
                                tempPnts.Add(retVertexList[i][1]);
                                tempPnts.Add(retVertexList[i][0]);
                                tempPathList.Add(tempPnts);
                            }
                        }
                        else
                        {
                            // A gap piece joins the previous outline's far corners (3 and 2) to
                            // the current outline's near corners (1 and 0). This keeps the
                            // top-bottom-bottom-top order that the callers index.
                            tempPnts.Add(retVertexList[i - 1][3]);
                            tempPnts.Add(retVertexList[i - 1][2]);
                            tempPnts.Add(retVertexList[i][1]);
                            tempPnts.Add(retVertexList[i][0]);
                            tempPathList.Add(tempPnts);
                        }

                        if (i == retVertexList.Count - 1)
                        {
                            if (isLastEdit)
                            {
                                tempPnts = new List<Vector3>();
                                tempPnts.Add(retVertexList[i][3]);
                                tempPnts.Add(retVertexList[i][2]);
                                tempPnts.Add(endTail);
                                tempPnts.Add(startTail);
                                tempPathList.Add(tempPnts);
                            }
                        }
                    }
                    // For male joints the list now holds only the pieces to cut, not the tenon
                    // outlines.
                    retVertexList = tempPathList;
                }
            }
            else
            {
                if (retVertexList.Count > 0)
                {
                    if (dovetailParam.ArrowFace == OperatePlaneFlags.Up)
                    {
                        // For female joints the outlines themselves are the pockets. An end
                        // outline touching the panel edge and narrower than the tool there is
                        // widened to one diameter from its opposite corner. Example: ArrowFace Up,
                        // minX 0, corner 3 at 4 and diameter 6 move corner 0 to -2.
                        if (CMathHelper.CompareDouble(retVertexList[0][0].X, minX))
                        {
                            if (retVertexList[0][3].X - retVertexList[0][0].X < tooldiameter)
                            {
                                retVertexList[0][0] = new Vector3(retVertexList[0][3].X - tooldiameter, retVertexList[0][0].Y, retVertexList[0][0].Z);
                            }
                        }
                        if (CMathHelper.CompareDouble(retVertexList[0][1].X, minX))
                        {
                            if (retVertexList[0][2].X - retVertexList[0][1].X < tooldiameter)
                            {
                                retVertexList[0][1] = new Vector3(retVertexList[0][2].X - tooldiameter, retVertexList[0][1].Y, retVertexList[0][1].Z);
                            }
                        }
                        Vector3 last = retVertexList[retVertexList.Count - 1][3];
                        Vector3 lastSecond = retVertexList[retVertexList.Count - 1][2];

                        Vector3 lastfirst = retVertexList[retVertexList.Count - 1][0];
                        Vector3 lastFirstSecond = retVertexList[retVertexList.Count - 1][1];

                        // The same widening is applied at maxX to the last outline, using its
                        // corners 3 and 2 against 0 and 1.
                        if (CMathHelper.CompareDouble(last.X, maxX))
                        {
                            if (last.X - lastfirst.X < tooldiameter)
                            {
                                retVertexList[retVertexList.Count - 1][3] =
                                        new Vector3(lastfirst.X + tooldiameter, last.Y, last.Z);
                            }
                        }
                        if (CMathHelper.CompareDouble(lastSecond.X, maxX))
                        {
                            if (lastSecond.X - lastFirstSecond.X < tooldiameter)
                            {
                                retVertexList[retVertexList.Count - 1][2] =
                                        new Vector3(lastFirstSecond.X + tooldiameter, lastSecond.Y, lastSecond.Z);
                            }
                        }
                    }
                    else if (dovetailParam.ArrowFace == OperatePlaneFlags.Down)
                    {
                        // ArrowFace Down applies the same widening with the roles of minX and maxX
                        // swapped.
                        if (CMathHelper.CompareDouble(retVertexList[0][0].X, maxX))
                        {
                            if (retVertexList[0][0].X - retVertexList[0][3].X < tooldiameter)
                            {
                                retVertexList[0][0] = new Vector3(retVertexList[0][3].X + tooldiameter, retVertexList[0][0].Y, retVertexList[0][0].Z);
                            }
                        }
                        if (CMathHelper.CompareDouble(retVertexList[0][1].X, maxX))
                        {
                            if (retVertexList[0][1].X - retVertexList[0][2].X < tooldiameter)
                            {
                                retVertexList[0][1] = new Vector3(retVertexList[0][2].X + tooldiameter, retVertexList[0][1].Y, retVertexList[0][1].Z);
                            }
                        }
                        Vector3 last = retVertexList[retVertexList.Count - 1][3];
                        Vector3 lastSecond = retVertexList[retVertexList.Count - 1][2];

                        Vector3 lastfirst = retVertexList[retVertexList.Count - 1][0];
                        Vector3 lastFirstSecond = retVertexList[retVertexList.Count - 1][1];

                        if (CMathHelper.CompareDouble(last.X, minX))
                        {
                            if (lastfirst.X - last.X < tooldiameter)
                            {
                                retVertexList[retVertexList.Count - 1][3] =
                                        new Vector3(lastfirst.X - tooldiameter, last.Y, last.Z);
                            }
                        }
                        if (CMathHelper.CompareDouble(lastSecond.X, minX))
                        {
                            if (lastFirstSecond.X - lastSecond.X < tooldiameter)
                            {
                                retVertexList[retVertexList.Count - 1][2] =
                                        new Vector3(lastFirstSecond.X - tooldiameter, lastSecond.Y, lastSecond.Z);
                            }
                        }
                    }
                }
            }
            return retVertexList;
        }
        private static List<Vector3> GetMachingLwVertexFromBackSub(DoorDovetailParam dovetailParam, double distanceToEdge, double tooldiameter,
            double panelMinX, double panelMinY, double panelMaxX, double panelMaxY,
            double panelLength, double panelWidth, double panelHeight, double topExtLen, double bottomExtLen, double cutDepth)
        {
            var vertexList = new List<Vector3>();

            var startHead = new Vector3();
            var startTail = new Vector3();
            var endHead = new Vector3();
            var endTail = new Vector3();

            double retForWidth;
            double retForIncline_width;
            double retForObliqueOffset = 0;
            double retForDowelLength;


            if (dovetailParam.IsMale)
            {
                retForWidth = panelHeight;
                // Male: incline is the horizontal run of each flank over cutDepth, and the
                // straight part is Length minus twice that, so the four X values still span
                // Length. Example: cutDepth 18 and Angle 60° give a run of about 10.39; Length 40
                // leaves about 19.21.
                retForIncline_width = cutDepth / Math.Tan(dovetailParam.Angle * (Math.PI / 180));
                retForDowelLength = dovetailParam.Length - retForIncline_width * 2;
            }
            else
            {
                retForWidth = panelHeight;
                retForIncline_width = 0;
                // Female: there is no flank run; the outline is shifted by (panelHeight -
                // cutDepth)/tan(Angle) and shortened by twice that. When the two heights are equal
                // the shift is zero and the full Length is kept.
                retForObliqueOffset = (panelHeight - cutDepth) / Math.Tan(dovetailParam.Angle * (Math.PI / 180));
                retForDowelLength = dovetailParam.Length - retForObliqueOffset * 2;
            }

            var predefinedCutDepth = retForWidth;


            // All corners span the full panelHeight. For a Front face corners 0 and 3 sit at
            // panelHeight and 1 and 2 at 0; otherwise it is the other way round.
            if (dovetailParam.ObliquePlaneFace == OperatePlaneFlags.Front)
            {
                startHead.Y = panelHeight;
                startTail.Y = panelHeight - predefinedCutDepth;
                endHead.Y = startTail.Y;
                endTail.Y = panelHeight;
            }
            else
            {
                startHead.Y = 0;
                startTail.Y = predefinedCutDepth;
                endHead.Y = startTail.Y;
                endTail.Y = 0;
            }
            if (dovetailParam.ArrowFace == OperatePlaneFlags.Up)
            {

                // ArrowFace Up lays the corners out from panelMinX + distanceToEdge toward larger
                // X.
                startHead.X = (panelMinX + distanceToEdge - retForObliqueOffset);
                startTail.X = startHead.X + retForIncline_width;
                endHead.X = startTail.X + retForDowelLength;
                endTail.X = endHead.X + retForIncline_width;

            }
            else if (dovetailParam.ArrowFace == OperatePlaneFlags.Down)
            {
                // ArrowFace Down measures distanceToEdge back from panelMinX + panelLength toward
                // smaller X. Any other face leaves X at 0 until clamping.
                startHead.X = ((panelMinX + panelLength) - distanceToEdge + retForObliqueOffset);
                startTail.X = startHead.X - retForIncline_width;
                endHead.X = startTail.X - retForDowelLength;
                endTail.X = endHead.X - retForIncline_width;

            }

            // Every corner is clamped into the panel's X range and into [0, panelHeight]. After
            // this, only the extensions below can move a corner outside.
            if (startHead.X > panelMaxX)
            {
                startHead.X = panelMaxX;
            }
            if (startHead.X < panelMinX)
            {
                startHead.X = panelMinX;
            }

            if (startHead.Y > panelHeight)
            {
                startHead.Y = panelHeight;
            }
            if (startHead.Y < 0)
            {
                startHead.Y = 0;
            }

            if (endTail.X > panelMaxX)
            {
                endTail.X = panelMaxX;
            }
            if (endTail.X < panelMinX)
            {
                endTail.X = panelMinX;
            }

            if (endTail.Y > panelHeight)
            {
                endTail.Y = panelHeight;
            }
            if (endTail.Y < 0)
            {
                endTail.Y = 0;
            }

            if (startTail.X > panelMaxX)
            {
                startTail.X = panelMaxX;
            }
            if (startTail.X < panelMinX)
            {
                startTail.X = panelMinX;
            }

            if (startTail.Y > panelHeight)
            {
                startTail.Y = panelHeight;
            }
            if (startTail.Y < 0)
            {
                startTail.Y = 0;
            }

            if (endHead.X > panelMaxX)
            {
                endHead.X = panelMaxX;
            }
            if (endHead.X < panelMinX)
            {
                endHead.X = panelMinX;
            }

            if (endHead.Y > panelHeight)
            {
                endHead.Y = panelHeight;
            }
            if (endHead.Y < 0)
            {
                endHead.Y = 0;
            }

            //求从属向量 
            Vector3 vectorST = netCore.netMap.GeoMathUtil.GetVector3FromPoints(startTail, startHead);
            // The top corners are pushed outward along their flank lines by topExtLen. The bottom
            // corners move the opposite way along the same lines by bottomExtLen, adding the
            // caller's tool-radius allowances.
            Vector3 vectorET = netCore.netMap.GeoMathUtil.GetVector3FromPoints(endHead, endTail);

            startHead = netCore.netMap.GeoMathUtil.MovePointAlongVector(startHead, vectorST, topExtLen);
            endTail = netCore.netMap.GeoMathUtil.MovePointAlongVector(endTail, vectorET, topExtLen);

            startTail = netCore.netMap.GeoMathUtil.MovePointAlongVector(startTail, -vectorST, bottomExtLen);
            endHead = netCore.netMap.GeoMathUtil.MovePointAlongVector(endHead, -vectorET, bottomExtLen);
            // The order startHead, startTail, endHead, endTail is what every caller indexes as
            // points 0 to 3.
            vertexList.Add(startHead);
            vertexList.Add(startTail);
            vertexList.Add(endHead);
            vertexList.Add(endTail);
            return vertexList;
        }
        /// <summary>
        /// 盲榫斜加工
        /// </summary>
        private static List<MachiningSpeedPoint> GetBlindTenonObliqueMachiningPoints(OperatePlaneFlags direction,
            double sideObliqueDis, double downZDis, CTool tool, PanelSimpleForRotate panelSimple, GlobalProcessParamUtil paramStation)
        {
            double machingSpeed = tool.MachingSpeed;

            double feedSpeed = tool.FeedSpeed;

            double toolDiameter = tool.Diameter;

            double toolRadius = tool.Diameter / 2;
            // Each coordinate of a 45° move of one radius, r/√2; for example about 2.12 for radius
            // 3.
            double yDistanceOrXDistance = toolRadius / Math.Sqrt(2);
            double safeDistance = tool.SafeDist;

            double setDistance = 0;

            //子加工步骤列表(将加工的点按照加工顺序加入直这个列表里面)
            List<Vector3> machingStepVectorList = new List<Vector3>();
            // Spacing between neighbouring passes, taken from the tool diameter and the station's
            // slot spacing.
            double cutLength = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, false);
            // Offsets along the edge start at 0 and rise by cutLength while below sideObliqueDis -
            // r. The loop only exits at or past that limit, so the next test always adds a final
            // offset exactly at it. Example: 20, radius 3 and cutLength 5 give 0, 5, 10, 15 and
            // 17.
            while (setDistance < sideObliqueDis - toolRadius)
            {
                // Offsets run along Y for Up and Down and along X otherwise, matching the
                // direction of the edge.
                if (direction == OperatePlaneFlags.Up || direction == OperatePlaneFlags.Down)
                {
                    machingStepVectorList.Add(new Vector3(0, setDistance, 0));
                }
                else
                {
                    machingStepVectorList.Add(new Vector3(setDistance, 0, 0));
                }
                setDistance += cutLength;
            }

            if (setDistance > sideObliqueDis - toolRadius - 0.1)
            {
                if (direction == OperatePlaneFlags.Up || direction == OperatePlaneFlags.Down)
                {
                    machingStepVectorList.Add(new Vector3(0, sideObliqueDis - toolRadius, 0));
                }
                else
                {
                    machingStepVectorList.Add(new Vector3(sideObliqueDis - toolRadius, 0, 0));
                }
            }

            double size = 0;

            if (direction == OperatePlaneFlags.Up || direction == OperatePlaneFlags.Down)
            {
                size = (panelSimple.MaxY - panelSimple.MinY);
            }
            else if (direction == OperatePlaneFlags.Left || direction == OperatePlaneFlags.Right)
            {
                size = (panelSimple.MaxX - panelSimple.MinX);
            }
            // Here tenonLen is the panel thickness, not the joint's TenonLength.
            double tenonLen = panelSimple.Thickness;

            Vector3 lineXDirPoints = new Vector3()
            {
                Z = tenonLen
            };

            // vector3Slash points 45° inward from the edge and upward: unit Z plus 1 on the axis
            // across the edge, signed toward the panel.
            Vector3 vector3Slash = Vector3.UnitZ;

            switch (direction)
            {
                case OperatePlaneFlags.Right:
                    vector3Slash.Y = 1;
                    lineXDirPoints.X = panelSimple.MinX;
                    lineXDirPoints.Y = panelSimple.MinY + tenonLen;
                    break;

                case OperatePlaneFlags.Left:
                    vector3Slash.Y = -1;
                    lineXDirPoints.X = panelSimple.MinX;
                    lineXDirPoints.Y = panelSimple.MaxY - tenonLen;
                    break;

                case OperatePlaneFlags.Up:
                    vector3Slash.X = 1;
                    lineXDirPoints.X = panelSimple.MinX + tenonLen;
                    lineXDirPoints.Y = panelSimple.MinY;
                    break;

                case OperatePlaneFlags.Down:
                    vector3Slash.X = -1;
                    lineXDirPoints.X = panelSimple.MaxX - tenonLen;
                    lineXDirPoints.Y = panelSimple.MinY;
                    break;
                default:
                    break;
            }

            // lineXDirPoints sits on the top face one thickness in from the edge. Subtracting
            // slash·thickness lands on the edge at Z 0, so each pass runs down a 45° diagonal.
            // Example: Left, MaxY 500 and Thickness 18 give (MinX, 482, 18) to (MinX, 500, 0).
            var lineXDirPointsUp = lineXDirPoints - vector3Slash * tenonLen;

            // Exit point, set back from the diagonal's lower end by r/√2 - downZDis against the
            // slant. It is later shifted by the last step offset.
            Vector3 relIncPoints = lineXDirPointsUp - vector3Slash * (yDistanceOrXDistance - downZDis);

            List<Vector3> actMachiningVector3List = new List<Vector3>();

            for (int i = 0; i < machingStepVectorList.Count; i++)
            {
                // Even steps run down the diagonal and odd steps run back up, so consecutive steps
                // join without extra moves.
                if (i % 2 == 0)
                {
                    actMachiningVector3List.Add(lineXDirPoints + machingStepVectorList[i]);
                    actMachiningVector3List.Add(lineXDirPointsUp + machingStepVectorList[i]);
                }
                else
                {
                    actMachiningVector3List.Add(lineXDirPointsUp + machingStepVectorList[i]);
                    actMachiningVector3List.Add(lineXDirPoints + machingStepVectorList[i]);
                }
                if (i == machingStepVectorList.Count - 1)
                {
                    relIncPoints += machingStepVectorList[i];
                }
            }

            // Two inserts at the front: first a lead-in point r/√2 along the slant from the first
            // pass, then a point SafeDist above that, which becomes the very first point.
            actMachiningVector3List.Insert(0, actMachiningVector3List[0] + vector3Slash * yDistanceOrXDistance);
            actMachiningVector3List.Insert(0, actMachiningVector3List[0] + new Vector3(0, 0, safeDistance));
            actMachiningVector3List.Add(relIncPoints);

            // The exit point is copied and moved one diameter past MaxX (or MaxY), so the tool
            // crosses beyond the far end of the edge. adasdiy3 holds the edge length and shifts
            // the second set of passes to that end.
            Vector3 tempRel = new Vector3(relIncPoints.ToArray());
            Vector3 adasdiy3 = new Vector3();
            if (direction == OperatePlaneFlags.Up || direction == OperatePlaneFlags.Down)
            {
                tempRel.Y = panelSimple.MaxY + toolDiameter;
                adasdiy3.Y = size;
            }
            else
            {
                tempRel.X = panelSimple.MaxX + toolDiameter;
                adasdiy3.X = size;
            }
            actMachiningVector3List.Add(tempRel);

            // From there the tool moves along the slant by 2·r/√2 - downZDis + thickness, then
            // back one diameter toward the panel before the second set starts.
            actMachiningVector3List.Add(actMachiningVector3List[actMachiningVector3List.Count - 1] + vector3Slash * (yDistanceOrXDistance - downZDis + tenonLen + yDistanceOrXDistance));
            if (direction == OperatePlaneFlags.Up || direction == OperatePlaneFlags.Down)
            {
                actMachiningVector3List.Add(actMachiningVector3List[actMachiningVector3List.Count - 1] - new Vector3(0, toolDiameter, 0));
            }
            else
            {
                actMachiningVector3List.Add(actMachiningVector3List[actMachiningVector3List.Count - 1] - new Vector3(toolDiameter, 0, 0));
            }
            // The second set mirrors the first from the far end inward by subtracting each offset,
            // so both ends of the edge are cut and the middle is left.
            for (int i = 0; i < machingStepVectorList.Count; i++)
            {
                if (i % 2 == 0)
                {
                    actMachiningVector3List.Add(lineXDirPoints + adasdiy3 - machingStepVectorList[i]);
                    actMachiningVector3List.Add(lineXDirPointsUp + adasdiy3 - machingStepVectorList[i]);
                }
                else
                {
                    actMachiningVector3List.Add(lineXDirPointsUp + adasdiy3 - machingStepVectorList[i]);
                    actMachiningVector3List.Add(lineXDirPoints + adasdiy3 - machingStepVectorList[i]);
                }
            }
            // Final lift by Thickness + SafeDist above the last pass point.
            actMachiningVector3List.Add(actMachiningVector3List[actMachiningVector3List.Count - 1] + new Vector3(0, 0, panelSimple.Thickness + safeDistance));

            List<MachiningSpeedPoint> retMachiningPoints = new List<MachiningSpeedPoint>();

            actMachiningVector3List.ForEach(s =>
            {
                // Every point uses the tool's MachingSpeed with the MillingSpeed type and ganged
                // XYZ. The straight male and female routines use the joint's MachiningSpeed
                // instead.
                retMachiningPoints.Add(new MachiningSpeedPoint(s, SpeedType.MillingSpeed, true, machingSpeed));
            });
            return retMachiningPoints;
        }
        /// <summary>
        /// 获取盲榫的煤气榫的加工点位
        /// </summary>
        private static List<MachiningSpeedPoint> GetBlindTenonMaleMachiningPoints(OperatePlaneFlags direction,
            double sideDis, int count, double tenonLength, double angle, CTool tool, PanelSimpleForRotate panelSimple, GlobalProcessParamUtil paramStation)
        {
            double machingSpeed = tool.MachingSpeed;

            double feedSpeed = tool.FeedSpeed;

            double toolDiameter = tool.Diameter;

            double toolRadius = tool.Diameter / 2;



            // Clearance used for the lift points of both parts of this path.
            double safeDistOnSide = CommonHelper.GetSideAvoidDistance(tool, paramStation, true);


            double singleSideDis, singleLenDis, sepLenDis;

            singleSideDis = sideDis;

            // singleLenDis is how far the passes sit in from the edge, Thickness - tenonLength.
            // sepLenDis adds one radius to give the first pass height.
            singleLenDis = panelSimple.Thickness - tenonLength;
            sepLenDis = singleLenDis + toolRadius;

            double cutLength = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, false);
            // Extra pass levels: (tenonLength - diameter)/cutLength rounded up, plus one. Example:
            // Thickness 18, tenonLength 12, diameter 6 and cutLength 4 give inset 6 and heights 9,
            // 13 and 17.
            int sepcount = (int)Math.Ceiling((tenonLength - toolDiameter) / cutLength);

            List<List<Vector3>> machingSpeedPointList = new List<List<Vector3>>();
            for (int i = 0; i < sepcount + 1; i++)
            {
                List<Vector3> stepStepPoints = new List<Vector3>();
                double zCoor = sepLenDis + i * cutLength;
                // Each level is a line parallel to the edge, inset singleLenDis, from sideDis in
                // from one end to sideDis in from the other. Other directions leave the level
                // empty.
                switch (direction)
                {
                    case OperatePlaneFlags.Right:
                        stepStepPoints.Add(new Vector3(panelSimple.MinX + singleSideDis, panelSimple.MinY + singleLenDis, zCoor));
                        stepStepPoints.Add(new Vector3(panelSimple.MaxX - singleSideDis, panelSimple.MinY + singleLenDis, zCoor));
                        break;

                    case OperatePlaneFlags.Left:
                        stepStepPoints.Add(new Vector3(panelSimple.MinX + singleSideDis, panelSimple.MaxY - singleLenDis, zCoor));
                        stepStepPoints.Add(new Vector3(panelSimple.MaxX - singleSideDis, panelSimple.MaxY - singleLenDis, zCoor));
                        break;

                    case OperatePlaneFlags.Up:
                        stepStepPoints.Add(new Vector3(panelSimple.MinX + singleLenDis, panelSimple.MinY + singleSideDis, zCoor));
                        stepStepPoints.Add(new Vector3(panelSimple.MinX + singleLenDis, panelSimple.MaxY - singleSideDis, zCoor));
                        break;

                    case OperatePlaneFlags.Down:
                        stepStepPoints.Add(new Vector3(panelSimple.MaxX - singleLenDis, panelSimple.MinY + singleSideDis, zCoor));
                        stepStepPoints.Add(new Vector3(panelSimple.MaxX - singleLenDis, panelSimple.MaxY - singleSideDis, zCoor));
                        break;
                    default:
                        break;
                }
                machingSpeedPointList.Add(stepStepPoints);
            }




            List<Vector3> flatPathList = new List<Vector3>();

            // 由于只加工一遍，后续始终适用两个点
            for (int i = 0; i < machingSpeedPointList.Count; i++)
            {
                // Even levels are reversed so the levels zigzag. The first level therefore starts
                // at the far end.
                if (i % 2 == 0)
                {
                    machingSpeedPointList[i].Reverse();
                }
                flatPathList.AddRange(machingSpeedPointList[i]);
            }

            Vector3 previousPoint = flatPathList[flatPathList.Count - 1];

            // Lift points at Thickness + r + safeDistOnSide are added above the last and the first
            // points.
            flatPathList.Add(new Vector3(previousPoint.X, previousPoint.Y, panelSimple.Thickness + toolRadius + safeDistOnSide));

            Vector3 afterPoint = flatPathList[0];

            flatPathList.Insert(0, new Vector3(afterPoint.X, afterPoint.Y, panelSimple.Thickness + toolRadius + safeDistOnSide));

            List<MachiningSpeedPoint> retMachiningPoints = new List<MachiningSpeedPoint>();

            //真正的加工点
            flatPathList.ForEach(s =>
            {
                retMachiningPoints.Add(new MachiningSpeedPoint(s, SpeedType.MillingSpeed, true, machingSpeed));
            });


            // Second part, an arc profile. tenonLen is the flank run tenonLength/tan(angle), and
            // dowelWidth is the diameter minus it. Example: tenonLength 12 and angle 75° give a
            // run of about 3.22, so with diameter 6 dowelWidth is about 2.78.
            double tenonLen = tenonLength / Math.Tan(angle * (Math.PI / 180));
            double dowelWidth = toolDiameter - tenonLen;

            List<LwPolylineVertex> lwPolyLineVertexs = new List<LwPolylineVertex>();

            for (int i = 0; i <= count; i++)
            {
                // count + 1 vertices at height r, spaced 2·dowelWidth apart from sideDis -
                // dowelWidth, each with bulge -1. Each span between consecutive vertices is a half
                // circle of radius dowelWidth. Example with the numbers above and sideDis 50:
                // 47.22, 52.78, 58.35, ...
                lwPolyLineVertexs.Add(new LwPolylineVertex(sideDis - dowelWidth + i * (dowelWidth * 2), toolRadius, -1));
            }

            var rectPoly = new LwPolyline();
            rectPoly.Vertexes.AddRange(lwPolyLineVertexs);

            rectPoly.Normal = Vector3.UnitZ;

            // PolygonalVertexes breaks the arcs into short straight segments, using precision 20,
            // and returns their points.
            var tempPoints = rectPoly.PolygonalVertexes(20, MathHelper.Epsilon, MathHelper.Epsilon);

            List<Vector3> tempStep = new List<Vector3>();

            for (int i = 0; i < tempPoints.Count; i++)
            {
                tempStep.Add(new Vector3(tempPoints[i].X, tempPoints[i].Y, 0));
            }
            //将旋转成侧立加工的点位
            List<Vector3> vSPoints = new List<Vector3>();

            tempStep.ForEach(v =>
            {
                // A quarter turn about X stands the flat profile up in the vertical plane along
                // the edge, shifted by MinX.
                vSPoints.Add(MathHelper.RotateAboutAxis(v, Vector3.UnitX, Math.PI * 0.5) + new Vector3(panelSimple.MinX, 0, 0));

            });

            if (direction == OperatePlaneFlags.Up || direction == OperatePlaneFlags.Down)
            {
                List<Vector3> tempVectors = new List<Vector3>();

                tempVectors.AddRange(vSPoints);
                vSPoints.Clear();
                tempVectors.ForEach(v =>
                {
                    // For Up and Down a further quarter turn about Z makes the profile run along Y
                    // from MinY.
                    vSPoints.Add(MathHelper.RotateAboutAxis(v, Vector3.UnitZ, Math.PI * 0.5) + new Vector3(0, panelSimple.MinY, 0));
                });
            }

            List<Vector3> retSPoints = new List<Vector3>();

            // The profile is then moved onto the line one thickness in from the edge: MinY +
            // Thickness for Right, MaxY - Thickness for Left, MinX + Thickness for Up and MaxX -
            // Thickness for Down.
            switch (direction)
            {
                case OperatePlaneFlags.Right:
                    vSPoints.ForEach(v =>
                    {
                        retSPoints.Add(
                            v + new Vector3(0, panelSimple.MinY + panelSimple.Thickness, 0)
                            );
                    });
                    break;
                case OperatePlaneFlags.Left:
                    vSPoints.ForEach(v =>
                    {
                        retSPoints.Add(
                            v + new Vector3(0, panelSimple.MaxY - panelSimple.Thickness, 0)
                            );
                    });
                    break;
                case OperatePlaneFlags.Up:
                    vSPoints.ForEach(v =>
                    {
                        retSPoints.Add(
                            v + new Vector3(panelSimple.MinX + panelSimple.Thickness, 0, 0)
                            );
                    });
                    break;
                case OperatePlaneFlags.Down:
                    vSPoints.ForEach(v =>
                    {
                        retSPoints.Add(
                            v + new Vector3(panelSimple.MaxX - panelSimple.Thickness, 0, 0)
                            );
                    });
                    break;
                default:
                    break;
            }

            // Lift points diameter + safeDistOnSide above the last and first arc points. They are
            // appended after the straight passes, so one list holds both parts.
            retSPoints.Add(retSPoints[retSPoints.Count - 1] + new Vector3(0, 0, toolDiameter + safeDistOnSide));

            retSPoints.Insert(0, retSPoints[0] + new Vector3(0, 0, toolDiameter + safeDistOnSide));

            retSPoints.ForEach(s =>
            {
                retMachiningPoints.Add(new MachiningSpeedPoint(s, SpeedType.MillingSpeed, true, machingSpeed));
            });

            return retMachiningPoints;
        }
        /// <summary>
        /// 获取盲榫的煤气母的加工点位
        /// </summary>
        private static List<MachiningSpeedPoint> GetBlindTenonFemaleMachiningPoints(OperatePlaneFlags direction,
            double sideDis, int count, double tenonLength, double angle, CTool tool, PanelSimpleForRotate panelSimple, GlobalProcessParamUtil paramStation)
        {
            double machingSpeed = tool.MachingSpeed;

            double feedSpeed = tool.FeedSpeed;

            double toolDiameter = tool.Diameter;

            double toolRadius = tool.Diameter / 2;



            var safeDist = tool.SafeDist;
            double singleLenDis;

            singleLenDis = tenonLength;

            // Height of the arc profile: tenonLength below the top face.
            double zCoor = panelSimple.Thickness - singleLenDis;


            double dowelWidth = tenonLength / Math.Tan(angle * (Math.PI / 180));
            // The arcs have radius dowelLen, the diameter minus the flank run. Here count vertices
            // give count - 1 half circles. Example: count 3, sideDis 50 and dowelLen 2.78 put
            // vertices at 50, 55.57 and 61.14.
            double dowelLen = toolDiameter - dowelWidth;

            List<LwPolylineVertex> lwPolyLineVertexs = new List<LwPolylineVertex>();

            for (int i = 0; i < count; i++)
            {
                lwPolyLineVertexs.Add(new LwPolylineVertex(sideDis + i * (dowelLen * 2), toolRadius, -1));
            }

            var rectPoly = new LwPolyline();
            rectPoly.Vertexes.AddRange(lwPolyLineVertexs);

            rectPoly.Normal = Vector3.UnitZ;

            var tempPoints = rectPoly.PolygonalVertexes(20, MathHelper.Epsilon, MathHelper.Epsilon);

            List<Vector3> tempStep = new List<Vector3>();

            for (int i = 0; i < tempPoints.Count; i++)
            {
                tempStep.Add(new Vector3(tempPoints[i].X, tempPoints[i].Y, 0));
            }
            //将旋转成侧立加工的点位
            List<Vector3> vSPoints = new List<Vector3>();

            tempStep.ForEach(v =>
            {
                // The profile lies flat at zCoor. Left stays unrotated from (MinX, MaxY -
                // Thickness); Right is turned 180° about Z from (MaxX, MinY + Thickness). Up turns
                // 90° from (MinX + Thickness, MinY) and Down 270° from (MaxX - Thickness, MaxY);
                // other directions add no points.
                switch (direction)
                {
                    case OperatePlaneFlags.Right:
                        vSPoints.Add(MathHelper.RotateAboutAxis(v, Vector3.UnitZ, Math.PI) + new Vector3(panelSimple.MaxX, panelSimple.MinY + panelSimple.Thickness, zCoor));
                        break;
                    case OperatePlaneFlags.Left:
                        vSPoints.Add(
                                   v + new Vector3(panelSimple.MinX, panelSimple.MaxY - panelSimple.Thickness, zCoor)
                            );
                        break;
                    case OperatePlaneFlags.Up:
                        vSPoints.Add(
                            MathHelper.RotateAboutAxis(v, Vector3.UnitZ, Math.PI * 0.5) + new Vector3(panelSimple.MinX + panelSimple.Thickness, panelSimple.MinY, zCoor)
                            );
                        break;
                    case OperatePlaneFlags.Down:
                        vSPoints.Add(
                            MathHelper.RotateAboutAxis(v, Vector3.UnitZ, Math.PI * 1.5) + new Vector3(panelSimple.MaxX - panelSimple.Thickness, panelSimple.MaxY, zCoor)
                            );
                        break;
                    default:
                        break;
                }

            });

            // Lift points diameter + SafeDist above the last and first points. This routine uses
            // tool.SafeDist, not the side avoidance distance used by the male blind routine.
            vSPoints.Add(vSPoints[vSPoints.Count - 1] + new Vector3(0, 0, toolDiameter + safeDist));

            vSPoints.Insert(0, vSPoints[0] + new Vector3(0, 0, toolDiameter + safeDist));

            List<MachiningSpeedPoint> retMachiningPoints = new List<MachiningSpeedPoint>();

            vSPoints.ForEach(s =>
            {
                retMachiningPoints.Add(new MachiningSpeedPoint(s, SpeedType.MillingSpeed, true, machingSpeed));
            });

            return retMachiningPoints;
        }
    }
}
