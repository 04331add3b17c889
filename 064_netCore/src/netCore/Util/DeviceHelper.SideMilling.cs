/*
 * Turns a side contour into an ordered list of machine positions that mill it in depth passes.
 * GetCircularMachingPointsForSide first sets the contour direction and compensation side. It then
 * builds nested offset rings toward the middle and adds edge strokes from GetPointsForEdgeSideAdd.
 * At each depth it repeats the strokes and rings, joined by rapid moves at -SafeDist.
 * GetSinglePocketMillingMachingPointsForSide cuts one compensated ring, optionally with lead
 * lines, at each depth. Both may reverse the caller's vertex list in place, and both frame a
 * non-empty result with points at Z 0. Depth grows with Z here, and negative Z lies above the
 * surface.
 */
using NceCrcHelper;
using static NceCrcHelper.NceCrcApi;
using netDxf;
using netG;
using netModel.Attachment;
using netModel.Param;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints;
using netCore.Model;
using netCore.netMap;

namespace netCore.Util
{
    public partial class DeviceHelper
    {

        /// <summary>
        /// 获取侧面单刀铣刀路点位（槽零件）
        /// </summary>
        /// <param name="millingVertexs">顶点坐标(机床坐标系的Z值已加上安全距离)</param>
        /// <param name="depth">铣削深度0-Z(单边，已加上刀具直径的一半)</param>
        /// <param name="machiningTool">加工刀具(方形刀不要输入刀径的一半，就输入刀具直径就可以准确加到Z线上)</param>
        /// <param name="preLength">加工X向长度</param>
        /// <param name="preWidth">加工Y向长度</param>
        /// <param name="isAntiClockWise">轮廓是否逆时针</param>
        /// <param name="paramStation">工位参数</param>
        /// <param name="panelHeight">板高</param>
        /// <param name="advanceSettingEnble">高级设置参数</param>
        /// <param name="advanceSetting">高级设置参数</param>
        /// <param name="hasCutDepth">已经铣过的深度</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetCircularMachingPointsForSide(Vector3 changeCenter, List<Vector3> millingVertexs, double depth, CTool machiningTool, double preLength, double preWidth, bool isAntiClockWise, GlobalProcessParamUtil paramStation, double panelHeight, bool advanceSettingEnble, AdvanceSettingEntity advanceSetting, double hasCutDepth = 0)
        {
            // Flips the contour in place, so the caller's list comes back reversed. The
            // compensation side is chosen for the final order. When the contour is already
            // counter-clockwise and isAntiClockWise is true, CrcFlag stays 0, which is crc_left.
            crc_t CrcFlag = 0;
            // The other three cases work like this. Counter-clockwise when clockwise is wanted
            // gives left compensation and a reversed list. Clockwise when clockwise is wanted
            // gives left with no reversal. Clockwise when counter-clockwise is wanted gives right
            // compensation and a reversed list.
            if (netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(millingVertexs))
            {
                if (!isAntiClockWise)
                {
                    CrcFlag = crc_t.CRC_COMPENSATION_LEFT;//顺铣补偿
                    millingVertexs.Reverse();

                }
            }
            else
            {
                CrcFlag = crc_t.CRC_COMPENSATION_LEFT;//铣刀左补偿
                if (isAntiClockWise)
                {
                    CrcFlag = crc_t.CRC_COMPENSATION_RIGHT;//顺铣补偿
                    millingVertexs.Reverse();
                }
            }

            // safeDist is the clearance for every rapid retract below, so each such point sits at
            // Z = -safeDist.
            double safeDist = machiningTool.SafeDist;
            double toolDiameter = machiningTool.Diameter;
            double toolOffsetX = toolDiameter * 0.5;


            // Rings are stored outermost first. At each depth they are joined in this order and
            // cut without lifting between them.
            List<List<Vector3>> InsidePointsList = new List<List<Vector3>>();
            List<Vector3> all = new List<Vector3>();



            double SizeX = preLength;
            double SizeY = preWidth;
            // min is the distance still open from the current ring to the middle of the pocket.
            // Example: preLength 100, preWidth 40 and diameter 10 give min 20. That exceeds the
            // radius of 5, so the first ring is offset by 5 and min drops to 10.
            double min = Math.Min(SizeX, SizeY) / 2d;
            //先补偿一次
            if (min > toolOffsetX)
            {
                // Fills all with the contour offset by the tool radius on the CrcFlag side, so the
                // tool edge runs along the contour.
                GeoMathUtil.PoylinePtVsDoCrcJudgeException(millingVertexs, ref all, CrcFlag, toolOffsetX);
                min = min - toolDiameter;
                SizeX = SizeX - toolDiameter * 2; ;
                SizeY = SizeY - toolDiameter * 2;
                // If min does not exceed the radius, no ring is added here. The loop below then
                // adds none either, because it needs an existing ring, so only edge strokes are
                // cut.
                InsidePointsList.Add(all);
            }


            //补偿刀道线条
            double cutLength = netCore.MachinePoints.CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, true);
            // Each later ring is offset from the previous ring by the step cutLength, not by the
            // radius.
            toolOffsetX = cutLength;
            // Example: min 10 and cutLength 8 give two rounds. The first adds a ring and leaves
            // min at 2. The last finds 1.9 below 4 and sets stop.
            int lineCount = (int)Math.Ceiling(min / cutLength);
            bool stop = false;
            for (int i = 0; i < lineCount; i++)
            {
                if (InsidePointsList.Count >= 1)
                {
                    if (i == lineCount - 1)
                    {
                        // Only the last round may stop. When less than half a step remains (with
                        // 0.1 tolerance), no ring is added, and the middle is cleared by the
                        // stroke built below instead.
                        if (min - 0.1 < toolOffsetX / 2d)
                        {
                            stop = true;
                            break;
                        }
                    }

                    List<Vector3> outList = new List<Vector3>();
                    GeoMathUtil.PoylinePtVsDoCrcJudgeException(InsidePointsList[InsidePointsList.Count - 1], ref outList, CrcFlag, toolOffsetX);
                    min = min - cutLength;
                    SizeX = SizeX - cutLength * 2;
                    SizeY = SizeY - cutLength * 2;
                    InsidePointsList.Add(outList);
                }
            }

            //中心点也是轮廓线
            if (stop && InsidePointsList.Count>0)
            {
                // Reached only when the last round stopped. The middle of the innermost ring's
                // bounding box is then cleared by a single point or by one stroke.
                List<Vector3> lineEdge = new List<Vector3>();
                Vector3 p1, p2;
                double minXValue = InsidePointsList[InsidePointsList.Count - 1].Min(p => p.X);
                double maxXValue = InsidePointsList[InsidePointsList.Count - 1].Max(p => p.X);
                double minYValue = InsidePointsList[InsidePointsList.Count - 1].Min(p => p.Y);
                double maxYValue = InsidePointsList[InsidePointsList.Count - 1].Max(p => p.Y);
                double midX = (maxXValue + minXValue) / 2;
                double midY = (maxYValue + minYValue) / 2;
                double dx = maxXValue - minXValue;
                double dy = maxYValue - minYValue;
                // When the box's longer side is under two diameters plus 0.1, a stroke would not
                // fit, so only changeCenter is used. Example: diameter 10 and an 18 by 12 box give
                // 18 - 10 - 0.1 < 10. A 40 by 12 box instead gets a stroke along X at midY, from
                // minX to maxX.
                if (Math.Max(dx, dy) - toolDiameter - 0.1 < toolDiameter)
                {
                     lineEdge.Add(changeCenter);
                }
                else
                {
                    if (dx > dy)
                    {
                        p1 = new Vector3(minXValue, midY, 0d);
                        p2 = new Vector3(maxXValue, midY, 0d);
                    }
                    else
                    {
                        p1 = new Vector3(midX, minYValue, 0d);
                        p2 = new Vector3(midX, maxYValue, 0d);
                    }

                    // The stroke is cut right after the innermost ring without lifting. It
                    // therefore starts from whichever end is nearer the ring's last point, which
                    // shortens that move.
                    Vector3 lastPt = InsidePointsList.LastOrDefault().LastOrDefault();

                    if (Vector3.DistanceXY(lastPt, p1) < Vector3.DistanceXY(lastPt, p2))
                    {
                        lineEdge.Add(p1);
                        lineEdge.Add(p2);
                    }
                    else
                    {
                        lineEdge.Add(p2);
                        lineEdge.Add(p1);
                    }
                }


                // Added as the last ring, so it is cut after all the rings at every depth.
                InsidePointsList.Add(lineEdge);


            }





            // Built from the contour after any reversal, so the strokes follow the vertex order of
            // the chosen direction.
            List<List<Vector3>> arcList = GetPointsForEdgeSideAdd(millingVertexs, machiningTool, panelHeight);




            // millingHeight is the depth step for every pass after the first.
            double millingHeight = netCore.MachinePoints.CommonPosUtil.GetCutDepthForTool(machiningTool, paramStation, true, false, advanceSettingEnble, advanceSetting);

            //进刀点
            double millFirstHeight = millingHeight;
            // When advanced settings apply and FirstMachingDepth lies between 0 and
            // SingleMaxMachingDepth, the first pass goes down to that depth from the top. Example:
            // FirstMachingDepth 3 with hasCutDepth 1 gives a first step of 2. hasCutDepth 0 gives
            // 3, and hasCutDepth 4 keeps millingHeight.
            if (advanceSettingEnble&&advanceSetting!=null)
            {
                if (advanceSetting.FirstMachingDepth > 0  && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
                {
                    if (hasCutDepth > 0 && hasCutDepth < advanceSetting.FirstMachingDepth)
                    {
                        millFirstHeight = advanceSetting.FirstMachingDepth- hasCutDepth;
                    }
                    else if (hasCutDepth >= advanceSetting.FirstMachingDepth)
                    {
                        //第一刀可以不进刀
                    }
                    else
                    {
                        millFirstHeight = advanceSetting.FirstMachingDepth;
                    }
                }
            }

            int depthCount = 1;

            // Example: depth 10, hasCutDepth 0, a first step of 3 and millingHeight 4 give 1 +
            // ceil(7 / 4) = 3 passes. They run at 3, 7 and 10, the last clamped from 11. When
            // depth does not exceed the first step, one pass is made.
            if (depth > millFirstHeight)
                depthCount = depthCount + (int)Math.Ceiling((depth - hasCutDepth - millFirstHeight) / millingHeight);

            List<List<MachiningSpeedPoint>> PointsList = new List<List<MachiningSpeedPoint>>();
            List<List<MachiningSpeedPoint>> arcPointList = new List<List<MachiningSpeedPoint>>();
            // Passes start below the material already removed, so Z values are absolute depths
            // rather than offsets from hasCutDepth.
            double tmpDepth = hasCutDepth;

            Vector3 safeV = new Vector3(0, 0, -safeDist);
            for (int i = 0; i < depthCount; i++)
            {
                if (i == 0)
                    tmpDepth += millFirstHeight;
                else
                    tmpDepth += millingHeight;
                // Clamping keeps the final pass exactly at depth.
                if (tmpDepth > depth)
                {
                    tmpDepth = depth;
                }
                Vector3 zCordinate = new Vector3(0, 0, tmpDepth);
                Vector3 zCordinateRetract = new Vector3(0, 0, zCordinate.Z - tmpDepth - safeDist);
                List<MachiningSpeedPoint> machinePositions1 = new List<MachiningSpeedPoint>();
                // Each edge stroke is cut at this pass's depth. Between strokes the tool goes up
                // to -safeDist above the last point, moves across above the next start, then feeds
                // down with that stroke's first HighSpeed point.
                foreach (List<Vector3> arc in arcList)
                {


                    if (machinePositions1.Count > 0 && arc.Count > 0)
                    {
                        Vector3 ss = machinePositions1[machinePositions1.Count - 1].Point;
                        Vector3 ee = arc[0];
                         machinePositions1.Add(new MachiningSpeedPoint(new Vector3(ss.X, ss.Y, 0) + safeV, SpeedType.G00,false));
                         machinePositions1.Add(new MachiningSpeedPoint(new Vector3(ee.X, ee.Y, 0) + safeV, SpeedType.G00,false));
                    }
                    arc.ForEach(pp => machinePositions1.Add(new MachiningSpeedPoint(pp + zCordinate, SpeedType.HighSpeed,false)));
                }
   
                if (machinePositions1.Count > 0)
                {
                    Vector3 ss = machinePositions1[0].Point;
                    // In the first pass, the first point keeps its position but is marked
                    // MachineVarSpeed. Later passes instead get a rapid point above it, so the
                    // tool enters from safe height.
                    if (i == 0)
                    {
                        machinePositions1[0] = new MachiningSpeedPoint(machinePositions1[0].Point, SpeedType.MachineVarSpeed, machinePositions1[0].CanXYZGanged, 0);
                    }
                    else
                        machinePositions1.Insert(0, new MachiningSpeedPoint(new Vector3(ss.X, ss.Y, 0) + safeV, SpeedType.G00,false));

                    Vector3 ee = machinePositions1[machinePositions1.Count - 1].Point;
                    // Every stroke pass ends with a retract above its last point, and the ring
                    // transition below starts from there.
                    machinePositions1.Add(new MachiningSpeedPoint(new Vector3(ee.X, ee.Y, 0) + safeV, SpeedType.G00,false));
                }

                arcPointList.Add(machinePositions1);


                //平铣铣刀圆轮廓
                List<MachiningSpeedPoint> machinePositionsCut = new List<MachiningSpeedPoint>();
                // All rings, plus the middle stroke if there is one, become one continuous cutting
                // sequence at this depth.
                InsidePointsList.ForEach(p =>
                {
                    p.ForEach(pp => machinePositionsCut.Add(new MachiningSpeedPoint(pp + zCordinate, SpeedType.HighSpeed,false)));
                });

                if (machinePositionsCut.Count > 0)
                {
                    // Only the first ring point is marked MachineVarSpeed; the rest stay
                    // HighSpeed.
                    machinePositionsCut[0] = new MachiningSpeedPoint(machinePositionsCut[0].Point, SpeedType.MachineVarSpeed,machinePositionsCut[0].CanXYZGanged,0);
                }

                PointsList.Add(machinePositionsCut);
            }
            double upHeightForLamination = paramStation.UpHeightForLamination; //防压抬刀高度
            Vector3 upZCordinate = new Vector3(0, 0, -upHeightForLamination);
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            // Merges the passes so that, for each depth, the edge strokes come first and the rings
            // follow.
            for (int i = 0; i < PointsList.Count; i++)
            {
                // Both lists get one entry per pass in the loop above, so their counts match.
                if (arcPointList.Count == PointsList.Count)
                {
                    // Before the strokes of a later pass, a retract above the current end is
                    // added. The strokes' own leading rapid then moves the tool across.
                    if (arcPointList[i].Count > 0 && machinePositions.Count > 0)
                    {
                       Vector3 ss = machinePositions[machinePositions.Count - 1].Point;
                       machinePositions.Add(new MachiningSpeedPoint(new Vector3(ss.X, ss.Y, 0) + safeV, SpeedType.G00,false));
                    }
                    machinePositions.AddRange(arcPointList[i]);
                }
                if (machinePositions.Count > 0 && PointsList[i].Count > 0)
                {
                    Vector3 firstpt1 = machinePositions[machinePositions.Count - 1].Point;
                    Vector3 firstpt2 = PointsList[i][0].Point;
                    // With no edge strokes in this pass and a lift height below 0.1, the tool
                    // moves across at its current Z as a cutting move. Otherwise it rises by
                    // upHeightForLamination from its current Z and crosses at that height.
                    // Example: after a stroke pass ending at -safeDist = -5, a lift of 2 crosses
                    // at Z -7.
                    if (arcPointList[i].Count < 1 && upHeightForLamination < 0.1) //防压抬刀时不跳刀
                    {
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstpt2.X, firstpt2.Y, firstpt1.Z), SpeedType.HighSpeed,false));
                    }
                    else
                    {
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstpt1.X, firstpt1.Y, firstpt1.Z) + upZCordinate, SpeedType.G00,false));
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstpt2.X, firstpt2.Y, firstpt1.Z) + upZCordinate, SpeedType.G00,false));
                    }
                }
                // The ring pass then starts from that point, so the drop to its first point is a
                // MachineVarSpeed move.
                machinePositions.AddRange(PointsList[i]);

            }



            if (machinePositions.Count > 0)
            {
                // Frames the whole path with a point at Z 0 above its first position and another
                // above its last. The inserted first point is then marked MachineVarSpeed.
                machinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0), SpeedType.HighSpeed,false));
                machinePositions.Add(new MachiningSpeedPoint(new Vector3(machinePositions[machinePositions.Count - 1].Point.X, machinePositions[machinePositions.Count - 1].Point.Y, 0), SpeedType.HighSpeed,false));
            }

            if (machinePositions.Count > 0)
            {
                machinePositions[0] = new MachiningSpeedPoint(machinePositions[0].Point, SpeedType.MachineVarSpeed,machinePositions[0].CanXYZGanged, 0);
            }

            return machinePositions;
        }

        /// <summary>
        /// 获取侧面单刀铣刀路点位（菱形，六边形，异形，槽零件）
        /// </summary>
        /// <param name="millingVertexs">顶点坐标(机床坐标系的Z值已加上安全距离)</param>
        /// <param name="depth">铣削深度0-Z(单边，已加上刀具直径的一半)</param>
        /// <param name="machiningTool">加工刀具(方形刀不要输入刀径的一半，就输入刀具直径就可以准确加到Z线上)</param>
        /// <param name="isAntiClockWise">轮廓是否逆时针</param>
        /// <param name="paramStation">工位参数</param>
        /// <param name="pocketMillingType">铣底面时铣削方式</param>
        /// <param name="autoLine">自动引线</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetSinglePocketMillingMachingPointsForSide(List<Vector3> millingVertexs, double depth,
            CTool machiningTool, bool isAntiClockWise, GlobalProcessParamUtil paramStation, int pocketMillingType, double baseZValue, ParamAutoLineForMilling autoLine = null)
        {
            // Chooses direction and compensation side the same way as the method above, including
            // reversing the caller's list in place.
            crc_t CrcFlag = 0;
            if (netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(millingVertexs))
            {
                if (!isAntiClockWise)
                {
                    CrcFlag = crc_t.CRC_COMPENSATION_LEFT;//顺铣补偿
                    millingVertexs.Reverse();

                }
            }
            else
            {
                CrcFlag = crc_t.CRC_COMPENSATION_LEFT;//铣刀左补偿
                if (isAntiClockWise)
                {
                    CrcFlag = crc_t.CRC_COMPENSATION_RIGHT;//顺铣补偿
                    millingVertexs.Reverse();
                }
            }

            // Type 3 swaps the compensation side but keeps the vertex order. A flag of 0 is left
            // unchanged.
            if(pocketMillingType == 3)
            {
                if(CrcFlag == crc_t.CRC_COMPENSATION_LEFT)
                {
                    CrcFlag = crc_t.CRC_COMPENSATION_RIGHT;
                }
                else if(CrcFlag == crc_t.CRC_COMPENSATION_RIGHT)
                {
                    CrcFlag = crc_t.CRC_COMPENSATION_LEFT;
                }
            }

            double safeDist = machiningTool.SafeDist;
            double toolDiameter = machiningTool.Diameter;
            double toolOffsetX = toolDiameter * 0.5;

            List<List<Vector3>> InsidePointsList = new List<List<Vector3>>();
            List<Vector3> all = new List<Vector3>();
            // Type 2 cuts on the contour itself with no radius offset. Other types offset by the
            // radius on the CrcFlag side.
            if (pocketMillingType == 2)
            {
                all.AddRange(millingVertexs);
            }
            else
            {
                GeoMathUtil.PoylinePtVsDoCrcJudgeException(millingVertexs, ref all, CrcFlag, toolOffsetX);
            }

            // With lead settings, a successful GetAutoLineVector call replaces the ring with five
            // lists cut in order: start, end, outer, outer reversed, and inser. The reversed copy
            // sends the tool back over the outer points before the inser list. If the call fails,
            // the plain ring is cut.
            if (autoLine != null)
            {
                List<Vector3> lieftStarPoints = new List<Vector3>();
                List<Vector3> lieftOuterPoints = new List<Vector3>();
                List<Vector3> lieftInserPoints = new List<Vector3>();
                List<Vector3> lieftEndPoints = new List<Vector3>();
                string errMsg = "";
                if (CMathHelper.GetAutoLineVector(all, autoLine.AutoLineDistance, autoLine.InLineAngle, autoLine.InLineLen,
                    autoLine.OutLineAngle, autoLine.OutLineLen, lieftStarPoints, lieftOuterPoints, lieftEndPoints,
                    lieftInserPoints, ref errMsg))
                {
                    InsidePointsList.Add(lieftStarPoints);
                    InsidePointsList.Add(lieftEndPoints);
                    InsidePointsList.Add(lieftOuterPoints);
                    List<Vector3> tmpList = new List<Vector3>();
                    tmpList.AddRange(lieftOuterPoints);
                    tmpList.Reverse();
                    InsidePointsList.Add(tmpList);
                    InsidePointsList.Add(lieftInserPoints);
                }
                else
                {
                    InsidePointsList.Add(all);
                }
            }
            else
            {
                InsidePointsList.Add(all);
            }
          
            // Advanced settings are not passed here, so every pass uses the same step.
            double millingHeight = netCore.MachinePoints.CommonPosUtil.GetCutDepthForTool(machiningTool, paramStation, true, false, false, null);

            double realDepth = depth;
            // When depth reaches baseZValue within 0.1, AdditionalDepth is added. Example:
            // baseZValue 18, depth 18 and AdditionalDepth 0.5 give 18.5.
            if (realDepth > baseZValue - 0.1)
            {
                realDepth += paramStation.AdditionalDepth;
            }
            // Example: realDepth 18.5 with millingHeight 5 gives 4 passes, at 5, 10, 15 and 18.5.
            // A realDepth of 0 gives no passes and an empty result.
            int depthCount = (int)Math.Ceiling(realDepth / millingHeight);

            List<List<MachiningSpeedPoint>> PointsList = new List<List<MachiningSpeedPoint>>();
            double tmpDepth = 0;

            for (int i = 0; i < depthCount; i++)
            {
                tmpDepth += millingHeight;
                if (tmpDepth > realDepth)
                {
                    tmpDepth = realDepth;
                }
                Vector3 zCordinate = new Vector3(0, 0, tmpDepth);
                Vector3 zCordinateRetract = new Vector3(0, 0, zCordinate.Z - tmpDepth - safeDist);
        
                //平铣铣刀圆轮廓
                List<MachiningSpeedPoint> machinePositionsCut = new List<MachiningSpeedPoint>();
                // Every pass repeats the same lists at a deeper Z, joined without lifting.
                InsidePointsList.ForEach(p =>
                {
                    p.ForEach(pp =>
                        machinePositionsCut.Add(new MachiningSpeedPoint(pp + zCordinate, SpeedType.HighSpeed,false)));
                });
                PointsList.Add(machinePositionsCut);
            }

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();


            Vector3 safeV = new Vector3(0, 0, -safeDist);
            for (int i = 0; i < PointsList.Count; i++)
            {

                // Between passes, the tool retracts only if the previous end and the next start
                // are at least a diameter plus 0.1 apart in XY. It then goes to -safeDist above
                // the end, marked MachineVarSpeed, and rapids above the next start. When they are
                // closer, the next pass's first point follows directly, so the tool moves down
                // from where it stopped.
                if (i>0)
                {
                    Vector3 pre = PointsList[i-1][PointsList[i - 1].Count-1].Point;
                    Vector3 end = PointsList[i][0].Point;
                    if (Vector3.DistanceXY(pre, end) >= toolDiameter+0.1)
                    {
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(pre.X, pre.Y, 0) + safeV, SpeedType.MachineVarSpeed, false));
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(end.X, end.Y, 0) + safeV, SpeedType.G00, false));
                    }
                   
                   
                }


                machinePositions.AddRange(PointsList[i]);
               
            }

      
            if (machinePositions.Count > 0)
            {
                // Frames the path at Z 0 and marks the first point MachineVarSpeed, the same way
                // as the method above.
                machinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0), SpeedType.HighSpeed, false));
                machinePositions.Add(new MachiningSpeedPoint(new Vector3(machinePositions[machinePositions.Count - 1].Point.X, machinePositions[machinePositions.Count - 1].Point.Y, 0), SpeedType.HighSpeed, false));
            }

            if (machinePositions.Count > 0)
            {
                machinePositions[0] = new MachiningSpeedPoint(machinePositions[0].Point, SpeedType.MachineVarSpeed, machinePositions[0].CanXYZGanged, 0);
            }
            return machinePositions;
        }

        /// <summary>
        /// 得到侧面添加的线
        /// </summary>
        /// <param name="millingVertexs"></param>
        /// <param name="machiningTool"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        public static List<List<Vector3>> GetPointsForEdgeSideAdd(List<Vector3> millingVertexs, CTool machiningTool, double panelHeight)
        {
           
            // Projects the contour to XY and finds where it crosses two horizontal lines. One lies
            // 0.1 above Y 0, the other 0.1 below panelHeight, and each reaches 100 past the
            // contour's X range. Each pair of crossings gives one five-point stroke along a panel
            // edge, returned at Z 0 for the caller to lower.
            List<List<Vector3>> points = new List<List<Vector3>>();
            double toolDiameter = machiningTool.Diameter;
            List<Vector2> millingVertexsV2 = new List<Vector2>();
            List<Vector2> lowerCutLine = new List<Vector2>();
            List<Vector2> upperCutLine = new List<Vector2>();
            millingVertexs.ForEach(v => { millingVertexsV2.Add(new Vector2(v.X, v.Y)); });
            double xmin = millingVertexsV2.Min(v => v.X);
            double xmax = millingVertexsV2.Max(v => v.X);
            double xDis = xmax - xmin;
            lowerCutLine.Add(new Vector2(xmin - 100, 0.1));
            lowerCutLine.Add(new Vector2(xmax + 100, 0.1));
            upperCutLine.Add(new Vector2(xmin - 100, panelHeight - 0.1));
            upperCutLine.Add(new Vector2(xmax + 100, panelHeight - 0.1));

            // Strokes stay at least a tool radius inside the contour's Y range. Lower strokes are
            // capped at maxylimit, and upper ones are raised to minylimit.
            double maxylimit = millingVertexsV2.Max(o => o.Y) - toolDiameter * 0.5;
            double minylimit = millingVertexsV2.Min(o => o.Y) + toolDiameter * 0.5;
            //加竖线
            List<Tuple<int, Vector2>> inter1 = GeoMathUtil.LineIntersect(millingVertexsV2, lowerCutLine);
            // Crossings are used in consecutive pairs, and an odd last crossing is dropped.
            for (int i = 0; i < inter1.Count; i += 2)
            {
                if (i + 1 >= inter1.Count)
                {
                    break;
                }
                // Spans shorter than one diameter are skipped.
                if (Vector2.Distance(inter1[i].Item2, inter1[i + 1].Item2) < toolDiameter)
                {
                     continue;
                }

                double spanMidX = (inter1[i].Item2.X + inter1[i + 1].Item2.X) / 2;
                double spanWidth = Math.Abs(inter1[i].Item2.X - inter1[i + 1].Item2.X);
                // Each end moves a radius in X toward the span's middle, so the tool edge stops at
                // the crossing.
                double deta1 = inter1[i].Item2.X < spanMidX ? toolDiameter / 2d : -toolDiameter / 2d;
                double deta2 = inter1[i + 1].Item2.X < spanMidX ? toolDiameter / 2d : -toolDiameter / 2d;
                // A span covering nearly the full contour width (within 0.1) gets an extra radius
                // step in Y at each end. Otherwise endStepY is 0 and the repeated points coincide.
                double endStepY = spanWidth > xDis - 0.1 ? toolDiameter / 2d : 0;
                List<Vector3> arcs1 = new List<Vector3>();
                // Lower strokes run at the crossing's Y minus 0.1, which is Y 0, since the
                // crossing lies on the line at 0.1. Example: diameter 10, crossings at X 20 and
                // 80, and a contour X range of 20 to 80 make endStepY 5. The points are then
                // (25,0), (25,5), (25,0), (75,0) and (75,5), each capped at maxylimit.
                double strokeY = inter1[i].Item2.Y - 0.1;
                if (strokeY >  maxylimit)
                {
                    strokeY = maxylimit;
                }

                arcs1.Add(new Vector3(inter1[i].Item2.X + deta1, strokeY, 0));
                strokeY = inter1[i].Item2.Y - 0.1 + endStepY;
                if (strokeY > maxylimit)
                {
                    strokeY = maxylimit;
                }

                arcs1.Add(new Vector3(inter1[i].Item2.X + deta1, strokeY, 0));
                strokeY = inter1[i].Item2.Y - 0.1;
                if (strokeY > maxylimit)
                {
                    strokeY = maxylimit;
                }

                arcs1.Add(new Vector3(inter1[i].Item2.X + deta1, strokeY, 0));
                strokeY = inter1[i + 1].Item2.Y - 0.1;
                if (strokeY > maxylimit)
                {
                    strokeY = maxylimit;
                }

                arcs1.Add(new Vector3(inter1[i + 1].Item2.X + deta2, strokeY, 0));
                strokeY = inter1[i + 1].Item2.Y - 0.1 + endStepY;
                if (strokeY > maxylimit)
                {
                    strokeY = maxylimit;
                }

                arcs1.Add(new Vector3(inter1[i + 1].Item2.X + deta2, strokeY, 0));

                points.Add(arcs1);
            }

            //加竖线
            List<Tuple<int, Vector2>> inter2 = GeoMathUtil.LineIntersect(millingVertexsV2, upperCutLine);
            // Mirrors the lower pass at the top. Strokes run at the crossing's Y plus 0.1, which
            // is panelHeight, step down by endStepY at each end, and are raised to at least
            // minylimit.
            for (int i = 0; i < inter2.Count; i += 2)
            {
                if (i + 1 >= inter2.Count)
                {
                    break;
                }

                if (Vector2.Distance(inter2[i].Item2, inter2[i + 1].Item2) < toolDiameter)
                {
                     continue;
                }

                double spanMidX = (inter2[i].Item2.X + inter2[i + 1].Item2.X) / 2;
                double spanWidth = Math.Abs(inter2[i].Item2.X - inter2[i + 1].Item2.X);
                double deta1 = inter2[i].Item2.X < spanMidX ? toolDiameter / 2d : -toolDiameter / 2d;
                double deta2 = inter2[i + 1].Item2.X < spanMidX ? toolDiameter / 2d : -toolDiameter / 2d;
                double endStepY = spanWidth > xDis - 0.1 ? toolDiameter / 2d : 0;
                List<Vector3> arcs1 = new List<Vector3>();

                double strokeY = inter2[i].Item2.Y + 0.1;
                if (strokeY < minylimit)
                {
                    strokeY = minylimit;
                }

                arcs1.Add(new Vector3(inter2[i].Item2.X + deta1, strokeY, 0));
                strokeY = inter2[i].Item2.Y + 0.1 - endStepY;
                if (strokeY < minylimit)
                {
                    strokeY = minylimit;
                }

                arcs1.Add(new Vector3(inter2[i].Item2.X + deta1, strokeY, 0));
                strokeY = inter2[i].Item2.Y + 0.1;
                if (strokeY < minylimit)
                {
                    strokeY = minylimit;
                }

                arcs1.Add(new Vector3(inter2[i].Item2.X + deta1, strokeY, 0));
                strokeY = inter2[i + 1].Item2.Y + 0.1;
                if (strokeY < minylimit)
                {
                    strokeY = minylimit;
                }

                arcs1.Add(new Vector3(inter2[i + 1].Item2.X + deta2, strokeY, 0));
                strokeY = inter2[i + 1].Item2.Y + 0.1 - endStepY;
                if (strokeY < minylimit)
                {
                    strokeY = minylimit;
                }

                arcs1.Add(new Vector3(inter2[i + 1].Item2.X + deta2, strokeY, 0));

                points.Add(arcs1);
            }
            // Lower strokes come before upper ones, and the caller cuts them in this order.
            return points;

        }
    }
}
