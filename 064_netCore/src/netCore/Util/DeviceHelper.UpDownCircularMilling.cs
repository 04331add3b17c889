/*
 * Builds ordered lists of MachiningSpeedPoint tool positions for two particleboard milling jobs.
 * The first is a pocket cut as rings offset inward from a polygon, walked from the innermost ring
 * outward and repeated at increasing depths. The second cuts edge slots into the panel from
 * outside wherever a polygon edge lies on the panel boundary. Both methods share one depth
 * schedule: an optional first-pass depth from the advance settings, then steps of the tool's cut
 * depth, with the last step clamped to the target. When baseZValue exceeds 0.1, Z is baseZValue
 * minus the cut depth and retracts go toward +Z; otherwise Z is the cut depth itself and retracts
 * are negative.
 */
using netCore.Model;
using netDxf;
using netG;
using netModel.Attachment;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

using netCore.netMap;
using netCore.MachinePoints;
using MathHelper = netDxf.MathHelper;
using NceCrcHelper;
using static NceCrcHelper.NceCrcApi;
using System.Linq;

namespace netCore.Util
{
    public partial class DeviceHelper
    {
        /// <summary>Callers of one version give no sourceType: 0, the general pocket (not source type 1).</summary>
        public static List<MachiningSpeedPoint> GetCircularMachingPointsForUpDown(Vector3 changeCenter, double rAngle, List<Vector3> millingVertexs, double depth, CTool machiningTool,
            double preLength, double preWidth, bool isAntiClockWise, GlobalProcessParamUtil paramStation, double baseZValue)
        {
            return GetCircularMachingPointsForUpDown(changeCenter, rAngle, millingVertexs, depth, machiningTool, preLength, preWidth, isAntiClockWise, paramStation, baseZValue, 0);
        }

        /// <summary>
        /// 得到颗粒板的圆形下刀加工点的方法
        /// </summary>
        public static List<MachiningSpeedPoint> GetCircularMachingPointsForUpDown(Vector3 changeCenter, double rAngle, List<Vector3> millingVertexs, double depth, CTool machiningTool,
            double preLength, double preWidth, bool isAntiClockWise, GlobalProcessParamUtil paramStation, double baseZValue, int sourceType, bool advanceSettingEnble = false, AdvanceSettingEntity advanceSetting = null, double hasCutDepth = 0)
        {
            // Only the XY of the centre is used. With Z cleared, adding zCoor to the centre later
            // gives exactly the pass Z, the same as for the ring points.
            changeCenter.Z = 0;
            crc_t crcType = crc_t.crct_UNKNOWN;
            // The orientation check picks the offset side and the vertex order. A CCW polygon
            // asked for CCW keeps its order and crct_UNKNOWN. A CCW polygon asked for CW is
            // reversed and uses crct_POSITIVE. A CW polygon asked for CW keeps its order with
            // crct_POSITIVE. A CW polygon asked for CCW is reversed and set back to crct_UNKNOWN.
            // List.Reverse works in place, so the caller's millingVertexs is left in the new
            // order.
            if (GeoMathUtil.IsPolygonAntiClockWise(millingVertexs))
            {
                if (isAntiClockWise)
                {

                }
                else
                {
                    crcType = crc_t.crct_POSITIVE;
                    millingVertexs.Reverse();
                }
            }
            else
            {
                crcType = crc_t.crct_POSITIVE;
                if (isAntiClockWise)
                {
                    crcType = crc_t.crct_UNKNOWN; //暂未处理非闭合多段线
                    millingVertexs.Reverse();
                }
            }

            double safeDist = machiningTool.SafeDist;
            double cutDiameter = machiningTool.Diameter;
            // radius starts as the tool radius for the outermost offset and is later reassigned to
            // the step between rings.
            double radius = cutDiameter / 2.0f;
            // Collects rings from outermost to innermost. The plunge point is later added at both
            // ends and the list reversed, so cutting runs from the inside out.
            List<List<Vector3>> crcVertexsBuffers = new List<List<Vector3>>();

            List<Vector3> firstCirclePoints = new List<Vector3>();
            double headLenth = preLength;
            double headWidth = preWidth;
            // radiusR is half the smaller pre-dimension still to clear, and headLenth/headWidth
            // track the remaining rectangle; each ring subtracts from all three. Example: a 100 by
            // 60 pocket gives radiusR 30.
            double radiusR = Math.Min(headLenth, headWidth) / 2.0f;
            if (radiusR > radius)
            {
                // The first ring is offset from the outline by the tool radius so the cutter edge
                // follows the boundary. A full diameter is then charged against radiusR and twice
                // that against each side. With a 10 mm tool the example becomes radiusR 20 and a
                // 80 by 40 remainder.
                GeoMathUtil.PoylinePtVsDoCrcJudgeException(millingVertexs, ref firstCirclePoints, crcType, radius, insert_t.insert_ATTACH);
                radiusR -= cutDiameter;
                headLenth -= cutDiameter * 2;
                headWidth -= cutDiameter * 2;
                // If the pocket is no wider than the tool, this ring is skipped and
                // crcVertexsBuffers stays empty. The loop below then adds nothing, and each pass
                // reduces to the centre point.
                crcVertexsBuffers.Add(firstCirclePoints);
            }

            // sourceType 1 passes false to GetCutLengthForDiameter, which derives the ring step
            // from the diameter and SlotToolSpacing.
            bool isCLX3 = sourceType != 1;
            double cutLenthForDiameter = CommonPosUtil.GetCutLengthForDiameter(cutDiameter, paramStation.SlotToolSpacing, isCLX3);
            radius = cutLenthForDiameter;
            // The ring count is the remaining half-width divided by the step, rounded up.
            // Continuing the example with a step of 8: ceil(20 / 8) = 3.
            int crcNum = (int)Math.Ceiling(radiusR / cutLenthForDiameter);
            bool hasMiddleResidue = false;
            for (int i = 0; i < crcNum; i++)
            {
                if (crcVertexsBuffers.Count >= 1)
                {
                    // On the last planned ring, if less than half a step (minus a 0.1 tolerance)
                    // is left, no full offset is made and the leftover is handled after the loop.
                    // Example: after two rings radiusR is 4, and 4 - 0.1 < 8 / 2, so the third
                    // ring becomes the residue step.
                    if (i == crcNum - 1 && radiusR - 0.1 < radius / 2.0f)
                    {
                        //最后余量处理
                        hasMiddleResidue = true;
                        break;
                    }
                    else
                    {
                        List<Vector3> modify = new List<Vector3>();
                        // Each new ring is offset by one step from the ring before it, not from
                        // the outline, so consecutive rings sit one step apart.
                        GeoMathUtil.PoylinePtVsDoCrcJudgeException(crcVertexsBuffers[crcVertexsBuffers.Count - 1], ref modify, crcType, radius, insert_t.insert_ATTACH);

                        // In the example this gives radiusR 20 → 12 → 4 and sides 80 by 40 → 64 by
                        // 24 → 48 by 8.
                        radiusR = radiusR - radius;
                        headLenth -= radius * 2;
                        headWidth -= radius * 2;
                        crcVertexsBuffers.Add(modify);
                    }
                }
            }
            if (hasMiddleResidue && crcVertexsBuffers.Count > 0)
            {
                List<Vector3> modify = new List<Vector3>();
                //考虑刀具和加工间距的情况下，让下刀尽量集中在高点的情况
                if (Math.Sqrt(headLenth * headLenth * 0.25f + headWidth * headWidth * 0.25f) - 0.1 < cutDiameter * 0.5f)
                {
                    modify.Add(changeCenter);
                    crcVertexsBuffers.Add(modify);
                }
                else
                {
                    double length = Math.Min(headLenth, headWidth);  //宽度或高度和最大的较小值
                    if (length > 0 && crcVertexsBuffers.Count > 0)
                    {
                        //当线剩余不大时，半径可能是刀具半径，这样加工的话下刀点和加工点有碰撞风险
                        double radius2 = Math.Min(cutDiameter * 0.5, (length + paramStation.SlotToolSpacing) * 0.5);
                        GeoMathUtil.PoylinePtVsDoCrcJudgeException(crcVertexsBuffers[crcVertexsBuffers.Count - 1], ref modify, crcType,
                            radius2, insert_t.insert_ATTACH);
                        if (modify.Count > 0)
                        {
                            crcVertexsBuffers.Add(modify);
                        }
                    }
                }
            }

            Vector3 startDownPoint = changeCenter;
            // The plunge point is the first vertex of the innermost ring. It falls back to the
            // centre when there are no rings or the last ring is empty.
            if (crcVertexsBuffers.Count > 0 && crcVertexsBuffers[crcVertexsBuffers.Count - 1].Count > 0)
            {
                startDownPoint = crcVertexsBuffers[crcVertexsBuffers.Count - 1][0];
            }

            // For sourceType 1 the plunge is at the centre whatever the rings are.
            if (sourceType == 1)
            {
                startDownPoint = changeCenter;
            }

            // The plunge point is placed at both ends of the ring list and the list is then
            // reversed, giving plunge, innermost ring, …, outermost ring, plunge. Each depth pass
            // therefore starts and ends at the plunge XY, so the next pass can go straight down
            // there.
            crcVertexsBuffers.Insert(0, new List<Vector3>() { startDownPoint });
            crcVertexsBuffers.Add(new List<Vector3>() { startDownPoint });

            #region 加工点
            crcVertexsBuffers.Reverse();
            List<List<Vector3>> firstCrcVertexsBuffers = new List<List<Vector3>>();
            // isZAdd selects the Z convention. downPointOffset is the clearance height: baseZValue
            // plus SafeDist in the first convention, or minus SafeDist in the other.
            bool isZAdd = baseZValue > 0.1;
            Vector3 downPointOffset = isZAdd ? new Vector3(0, 0, baseZValue + safeDist) : new Vector3(0, 0, -safeDist);

            // zDelta1 is the per-pass step for this tool, taking the advance settings into account
            // when they are enabled.
            double zDelta1 = CommonPosUtil.GetCutDepthForTool(machiningTool, paramStation, true, false, advanceSettingEnble, advanceSetting);
            double targetDepth = depth;
            // When the requested depth is within 0.1 of baseZValue or beyond it, the target is
            // extended by AdditionalDepth.
            if (targetDepth > (baseZValue - 0.1))
            {
                targetDepth = targetDepth + paramStation.AdditionalDepth;
            }
            double firstCutDepth = zDelta1;
            // The advance first-pass depth applies only when it is positive and below
            // SingleMaxMachingDepth. If some depth is already cut but less than it, the first pass
            // tops up the difference. If hasCutDepth is zero or less, it is used as is. If
            // hasCutDepth already reaches it, the normal step is kept. Example: first depth 3 and
            // hasCutDepth 1 give a first pass of 2.
            if (advanceSettingEnble && advanceSetting != null && advanceSetting.FirstMachingDepth > 0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                if (hasCutDepth > 0 && hasCutDepth < advanceSetting.FirstMachingDepth)
                {
                    firstCutDepth = advanceSetting.FirstMachingDepth - hasCutDepth;
                }
                else if (hasCutDepth < advanceSetting.FirstMachingDepth)
                {
                    firstCutDepth = advanceSetting.FirstMachingDepth;
                }
            }

            int maxCrcGroup = 1;
            if (targetDepth > firstCutDepth)
            {
                // The pass count is one first pass plus enough full steps for the rest. Example:
                // targetDepth 18, hasCutDepth 0, firstCutDepth 5 and zDelta1 6 give 1 + ceil(13 /
                // 6) = 4 passes, reaching 5, 11, 17 and finally 18 after clamping.
                maxCrcGroup += (int)Math.Ceiling((targetDepth - hasCutDepth - firstCutDepth) / zDelta1);
            }

            List<List<MachiningSpeedPoint>> firstCrcPositionsBuffers = new List<List<MachiningSpeedPoint>>();
            List<List<MachiningSpeedPoint>> firstCrcDownBuffers = new List<List<MachiningSpeedPoint>>();
            // cutDepthFromDepth accumulates from the depth already cut. Clamping keeps the final
            // pass exactly at targetDepth.
            double cutDepthFromDepth = hasCutDepth;
            for (int j = 0; j < maxCrcGroup; j++)
            {
                if (j == 0)
                {
                    cutDepthFromDepth += firstCutDepth;
                }
                else
                {
                    cutDepthFromDepth += zDelta1;
                }
                if (cutDepthFromDepth > targetDepth)
                {
                    cutDepthFromDepth = targetDepth;
                }

                // In the first convention, baseZValue 18 at depth 5 gives Z 13; in the other, Z is
                // simply 5.
                Vector3 zCoor = isZAdd ? new Vector3(0, 0, baseZValue - cutDepthFromDepth) : new Vector3(0, 0, cutDepthFromDepth);

                //新方式 线槽到线槽 连续加工
                List<MachiningSpeedPoint> machinePositionsEdgeList = new List<MachiningSpeedPoint>();
                //根据板件极限长度判断是否在此线槽加工
                foreach (var buffers in firstCrcVertexsBuffers)
                {
                    if (machinePositionsEdgeList.Count > 0 && buffers.Count > 0)
                    {
                        Vector3 offset = machinePositionsEdgeList[machinePositionsEdgeList.Count - 1].Point;
                        Vector3 arc = buffers[0];

                        machinePositionsEdgeList.Add(new MachiningSpeedPoint(new Vector3(offset.X, offset.Y, 0) + downPointOffset, SpeedType.Destination, false, 0));
                        machinePositionsEdgeList.Add(new MachiningSpeedPoint(new Vector3(arc.X, arc.Y, 0) + downPointOffset, SpeedType.MillingRotate, false, 0));
                    }

                    buffers.ForEach((pp) =>
                    {
                        machinePositionsEdgeList.Add(new MachiningSpeedPoint(pp + zCoor, SpeedType.X, false, 0));
                    });
                }
                if (machinePositionsEdgeList.Count > 0)
                {
                    machinePositionsEdgeList[0] = new MachiningSpeedPoint(machinePositionsEdgeList[0].Point, SpeedType.Destination,machinePositionsEdgeList[0].CanXYZGanged,0);
                }
                firstCrcDownBuffers.Add(machinePositionsEdgeList); //刀到线槽路径
                List<MachiningSpeedPoint> machinePositionsCutList = new List<MachiningSpeedPoint>();
                // A pass is the whole inside-out ring sequence at this pass's Z. Its first point
                // is re-marked as SpeedType.Destination while keeping its CanXYZGanged flag.
                crcVertexsBuffers.ForEach((p) =>
                {
                    p.ForEach((pp) =>
                    {
                        machinePositionsCutList.Add(new MachiningSpeedPoint(pp + zCoor, SpeedType.X, false, 0));
                    });
                });
                if (machinePositionsCutList.Count > 0)
                {
                    machinePositionsCutList[0] = new MachiningSpeedPoint(machinePositionsCutList[0].Point, SpeedType.Destination, machinePositionsCutList[0].CanXYZGanged, 0);
                }

                // Only the final pass drops its trailing copy of the plunge point, so the path
                // ends on the outermost ring. Earlier passes keep that copy so they end where the
                // next pass begins.
                if (j == maxCrcGroup - 1)
                {
                    machinePositionsCutList.RemoveAt(machinePositionsCutList.Count - 1);
                }
                firstCrcPositionsBuffers.Add(machinePositionsCutList); //线槽轨迹
            }

            List<MachiningSpeedPoint> points = new List<MachiningSpeedPoint>();
            for (int i = 0; i < firstCrcPositionsBuffers.Count; i++)
            {
                if (firstCrcDownBuffers.Count == firstCrcPositionsBuffers.Count)
                {
                    points.AddRange(firstCrcDownBuffers[i]);
                }

                // Between passes, the previous pass's last point is compared in XY with the next
                // pass's first point. When they are close, the tool stays down, lifting by
                // UpHeightForLamination first if that is set. Otherwise it retracts to the
                // clearance height, moves over the next start and descends. Because passes start
                // and end at the plunge XY, the close case is the usual one.
                if (points.Count > 0)
                {
                    Vector3 offset = points[points.Count - 1].Point;
                    Vector3 arc = firstCrcPositionsBuffers[i][0].Point;

                    if (firstCrcDownBuffers[i].Count < 1 && Vector3.DistanceXY(offset, arc) < cutDiameter + 0.1)  //当前面点和线槽的起始点重合时,抬刀
                    {
                        //机床抬刀高度
                        if (paramStation.UpHeightForLamination > 0)
                        {
                            // The lift direction follows the Z convention: +Z when isZAdd, −Z
                            // otherwise, matching downPointOffset.
                            Vector3 dir = isZAdd ? new Vector3(0, 0, paramStation.UpHeightForLamination) : new Vector3(0, 0, -paramStation.UpHeightForLamination);
                            points.Add(new MachiningSpeedPoint(offset + dir, SpeedType.X, false, 0));
                        }
                    }
                    else
                    {
                        // Retracts at the current XY, then makes a MillingRotate move above the
                        // next start at the same clearance height.
                        points.Add(new MachiningSpeedPoint(new Vector3(offset.X, offset.Y, 0) + downPointOffset, SpeedType.Destination, false, 0));
                        points.Add(new MachiningSpeedPoint(new Vector3(arc.X, arc.Y, 0) + downPointOffset, SpeedType.MillingRotate, false, 0));
                    }
                }
                points.AddRange(firstCrcPositionsBuffers[i]);
            }
            #endregion
            return points;
        }

        #region 颗粒板内切割加工点集合
        public static List<MachiningSpeedPoint> GetCircularMachingPointsForUpDownBrokenEdge(List<Vector3> millingVertexs,
          double depth, double brokenLen, CTool machiningTool, bool isAntiClockWise,
          OperatePlaneFlags face, GlobalProcessParamUtil paramStation, double baseZValue,
          double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelHeight, double machineSpeedSource, double brokenSpeedSource, double downZSpeedSource, Vector3 preMachineLast, bool advanceSettingEnble, AdvanceSettingEntity advanceSetting, double hasCutDepth)
        {
            // A closed outline that repeats its first vertex needs at least four entries to form
            // three edges.
            if (millingVertexs.Count < 4)
            {
                return new List<MachiningSpeedPoint>();
            }
            double brokenLenSource = brokenLen;
            double brokenLen1 = brokenLen;

            double safeDist = machiningTool.SafeDist;
            double cutDiameter = machiningTool.Diameter;
            double sideAvoidDistance = CommonHelper.GetSideAvoidDistance(machiningTool, paramStation, true);
            double radius = cutDiameter / 2.0;

            #region 颗粒板内切割偏移路径
            // A brokenLen below 0.1 means the station's BrokenSkinDistance is used, raised to at
            // least one tool diameter. Example: 6 with a 10 mm tool becomes 10.
            if (brokenLenSource < 0.1)
            {
                brokenLen1 = paramStation.BrokenSkinDistance;
                if (brokenLen1 < cutDiameter)
                {
                    brokenLen1 = cutDiameter;
                }
            }
            double brokenSpeed = brokenSpeedSource;
            // Speed follows the same rule: below 0.1 it falls back to InBrokenSkinSlotSpeed, and a
            // lower advance MachingSpeed caps the result.
            if (brokenSpeed < 0.1)
            {
                brokenSpeed = paramStation.InBrokenSkinSlotSpeed;
            }
            if (advanceSettingEnble && advanceSetting != null && advanceSetting.MachingSpeed < brokenSpeed)
            {
                brokenSpeed = advanceSetting.MachingSpeed;
            }
            List<List<MachiningSpeedPoint>> machiningSpeedPointSCs = new List<List<MachiningSpeedPoint>>();

            // When the outline repeats its first vertex at the end, the copy is left out of the
            // count. The modulo indexing then wraps to the real first vertex, and no zero-length
            // edge is formed.
            int millingVertexsGetCoungt = millingVertexs.Count;
            if (MathHelper.IsEqual(millingVertexs[0].X, millingVertexs[millingVertexs.Count - 1].X) && MathHelper.IsEqual(millingVertexs[0].Y, millingVertexs[millingVertexs.Count - 1].Y))
            {
                millingVertexsGetCoungt--;
            }

            for (int i = 0; i < millingVertexsGetCoungt; i++)
            {
                Vector3 p1 = millingVertexs[i];
                Vector3 p2 = millingVertexs[(i + 1) % millingVertexsGetCoungt];

                // Slots are made only on edges that are axis-aligned, at least a tool diameter
                // long (0.1 tolerance), and lying on a panel bound: X at panelMinX or panelMaxX
                // for vertical edges, Y at panelMinY or panelMaxY for horizontal ones. Each such
                // edge yields one point group.
                if ((MathHelper.IsEqual(p1.X, p2.X) && (Math.Abs(p1.Y - p2.Y) >= cutDiameter - 0.1) && ((MathHelper.IsEqual(p1.X, panelMaxX) || MathHelper.IsEqual(p1.X, panelMinX))))
                  || (MathHelper.IsEqual(p1.Y, p2.Y) && (Math.Abs(p1.X - p2.X) >= cutDiameter - 0.1) && (MathHelper.IsEqual(p1.Y, panelMaxY) || MathHelper.IsEqual(p1.Y, panelMinY))))
                {
                    // p0 and p3 are the vertices before p1 and after p2, wrapping around the
                    // outline. Their distances to the edge ends bound the slot lengths below.
                    Vector3 p0 = millingVertexs[(i - 1 + millingVertexsGetCoungt) % millingVertexsGetCoungt]; //找前一个点
                    Vector3 p3 = millingVertexs[(i + 2) % millingVertexsGetCoungt]; //寻找下一个线前的点
                    Vector2 start = new Vector2(p1.X, p1.Y);
                    Vector2 end = new Vector2(p2.X, p2.Y);
                    Vector2 prev = new Vector2(p0.X, p0.Y);
                    Vector2 next = new Vector2(p3.X, p3.Y);
                    //p1 和 p2 点坐标

                    Vector2 move = Vector2.NaN;
                    Vector2 moveOut = Vector2.NaN;
                    Vector2 outwardNormal = Vector2.NaN;

                    Vector2 p1Safe = Vector2.NaN;
                    Vector2 p2Safe = Vector2.NaN;
                    Vector2 p1SafeRad = Vector2.NaN;
                    Vector2 p2SafeRad = Vector2.NaN;

                    Vector2 p1EdgeStart = Vector2.NaN;
                    Vector2 p2EdgeEnd = Vector2.NaN;
                    bool isRightRotate = true;

                    double brokenLen_1 = brokenLen1;
                    double brokenLen_2 = brokenLen1;
                    // Each slot is capped at the neighbouring segment length plus the tool radius.
                    // Example: brokenLen 20, radius 5 and a previous segment of 8 give 8 < 15, so
                    // brokenLen_1 becomes 13.
                    if (Vector2.Distance(start, prev) < brokenLen_1 - radius)
                    {
                        brokenLen_1 = Vector2.Distance(start, prev) + radius;
                    }
                    if (Vector2.Distance(end, next) < brokenLen_2 - radius)
                    {
                        brokenLen_2 = Vector2.Distance(end, next) + radius;
                    }

                    // For each boundary side, move points out of the panel: +X at panelMaxX, −X at
                    // panelMinX, −Y at panelMinY, +Y at panelMaxY. moveOut and outwardNormal point
                    // along the edge, from p1 and from p2 toward the edge's middle. isRightRotate,
                    // derived from isAntiClockWise and the edge direction, picks which end is cut
                    // first.
                    if (MathHelper.IsEqual(p1.X, p2.X) && MathHelper.IsEqual(p1.X, panelMaxX))
                    {
                        if (p1.Y > p2.Y)
                        {
                            move = new Vector2(1, 0);
                            moveOut = new Vector2(0, -1);
                            outwardNormal = new Vector2(0, 1);
                            if (isAntiClockWise)
                            {
                                isRightRotate = true;
                            }
                            else
                            {
                                isRightRotate = false;
                            }
                        }
                        else
                        {
                            move = new Vector2(1, 0);
                            moveOut = new Vector2(0, 1);
                            outwardNormal = new Vector2(0, -1);
                            if (isAntiClockWise)
                            {
                                isRightRotate = false;
                            }
                            else
                            {
                                isRightRotate = true;
                            }
                        }
                    }
                    else if (MathHelper.IsEqual(p1.X, p2.X) && MathHelper.IsEqual(p1.X, panelMinX))
                    {
                        if (p1.Y > p2.Y)
                        {
                            move = new Vector2(-1, 0);
                            moveOut = new Vector2(0, -1);
                            outwardNormal = new Vector2(0, 1);
                            if (isAntiClockWise)
                            {
                                isRightRotate = false;
                            }
                            else
                            {
                                isRightRotate = true;
                            }
                        }
                        else
                        {
                            move = new Vector2(-1, 0);
                            moveOut = new Vector2(0, 1);
                            outwardNormal = new Vector2(0, -1);
                            if (isAntiClockWise)
                            {
                                isRightRotate = true;
                            }
                            else
                            {
                                isRightRotate = false;
                            }
                        }
                    }
                    else if (MathHelper.IsEqual(p1.Y, p2.Y) && MathHelper.IsEqual(p1.Y, panelMinY))
                    {
                        if (p1.X > p2.X)
                        {
                            move = new Vector2(0, -1);
                            moveOut = new Vector2(-1, 0);
                            outwardNormal = new Vector2(1, 0);
                            if (isAntiClockWise)
                            {
                                isRightRotate = true;
                            }
                            else
                            {
                                isRightRotate = false;
                            }
                        }
                        else
                        {
                            move = new Vector2(0, -1);
                            moveOut = new Vector2(1, 0);
                            outwardNormal = new Vector2(-1, 0);
                            if (isAntiClockWise)
                            {
                                isRightRotate = false;
                            }
                            else
                            {
                                isRightRotate = true;
                            }
                        }
                    }
                    else if (MathHelper.IsEqual(p1.Y, p2.Y) && MathHelper.IsEqual(p1.Y, panelMaxY))
                    {
                        if (p1.X > p2.X)
                        {
                            move = new Vector2(0, 1);
                            moveOut = new Vector2(-1, 0);
                            outwardNormal = new Vector2(1, 0);
                            if (isAntiClockWise)
                            {
                                isRightRotate = false;
                            }
                            else
                            {
                                isRightRotate = true;
                            }
                        }
                        else
                        {
                            move = new Vector2(0, 1);
                            moveOut = new Vector2(1, 0);
                            outwardNormal = new Vector2(-1, 0);
                            if (isAntiClockWise)
                            {
                                isRightRotate = true;
                            }
                            else
                            {
                                isRightRotate = false;
                            }
                        }
                    }

                    if (!Vector2.IsNaN(move))
                    {
                        // p1Safe and p2Safe are the edge ends pulled inward along the edge by the
                        // tool radius. Example: a vertical edge at panelMaxX from Y 100 to Y 0
                        // with a 10 mm tool gives Y 95 and Y 5.
                        p1Safe = GeoMathUtil.MovePointAlongVector(start, moveOut, radius);
                        p2Safe = GeoMathUtil.MovePointAlongVector(end, outwardNormal, radius);

                        // SafeRad points sit sideAvoidDistance outside the panel as entry and exit
                        // points. EdgeStart and EdgeEnd sit one radius outside, where the cutter
                        // just touches the panel edge. Deep points lie brokenLen_1 or brokenLen_2
                        // back inward from there. Example: at panelMaxX = 600, EdgeStart is at X
                        // 605, and brokenLen 20 puts deepStartPoi at X 585, so the cutter reaches
                        // X 580, 20 into the panel.
                        p1SafeRad = GeoMathUtil.MovePointAlongVector(p1Safe, move, sideAvoidDistance);
                        p2SafeRad = GeoMathUtil.MovePointAlongVector(p2Safe, move, sideAvoidDistance);

                        p1EdgeStart = GeoMathUtil.MovePointAlongVector(p1Safe, move, radius);
                        p2EdgeEnd = GeoMathUtil.MovePointAlongVector(p2Safe, move, radius);

                        Vector2 deepStartPoi = GeoMathUtil.MovePointAlongVector(p1EdgeStart, -move, brokenLen_1);
                        Vector2 deepEndPoi = GeoMathUtil.MovePointAlongVector(p2EdgeEnd, -move, brokenLen_2);

                        List<MachiningSpeedPoint> points = new List<MachiningSpeedPoint>();
                        // Right rotation starts at the p1 end: in from p1SafeRad, slot to
                        // deepStartPoi at brokenSpeed, then back out. If there is room, it then
                        // slots the p2 end, runs along the edge line from p2Safe to p1Safe, and
                        // returns to p1SafeRad. The group thus ends where it began and can be
                        // repeated at each depth.
                        if (isRightRotate)
                        {
                            points.Add(new MachiningSpeedPoint(new Vector3(p1SafeRad.X, p1SafeRad.Y, 0), SpeedType.X, false, 0));  //进刀
                            points.Add(new MachiningSpeedPoint(new Vector3(p1EdgeStart.X, p1EdgeStart.Y, 0), SpeedType.MachiningArc, false, 0)); //入槽
                            points.Add(new MachiningSpeedPoint(new Vector3(deepStartPoi.X, deepStartPoi.Y, 0), SpeedType.MachiningArc, false, brokenSpeed));  //起始点槽中直线加工

                            points.Add(new MachiningSpeedPoint(new Vector3(p1SafeRad.X, p1SafeRad.Y, 0), SpeedType.X, false, 0));     //返回进刀点

                            // The distance is measured from the original p1 vertex, not from
                            // p1SafeRad. When it is too short, only the first end's slot is cut.
                            if (Vector2.Distance(start, p2SafeRad) > cutDiameter + 0.1)  //安全高度小于刀具半径，不需要增加出入刀点
                            {
                                points.Add(new MachiningSpeedPoint(new Vector3(p2SafeRad.X, p2SafeRad.Y, 0), SpeedType.MillingRotate, false, 0));  //出刀
                                points.Add(new MachiningSpeedPoint(new Vector3(p2EdgeEnd.X, p2EdgeEnd.Y, 0), SpeedType.MachiningArc, false, 0));  //入槽
                                points.Add(new MachiningSpeedPoint(new Vector3(deepEndPoi.X, deepEndPoi.Y, 0), SpeedType.MachiningArc, false, brokenSpeed));  //终点槽中直线加工
                                points.Add(new MachiningSpeedPoint(new Vector3(p2Safe.X, p2Safe.Y, 0), SpeedType.MachiningArc, false, 0)); //退出
                                points.Add(new MachiningSpeedPoint(new Vector3(p1Safe.X, p1Safe.Y, 0), SpeedType.MachiningArc, false, 0));  //回到P1点
                                points.Add(new MachiningSpeedPoint(new Vector3(p1SafeRad.X, p1SafeRad.Y, 0), SpeedType.X, false, 0));  //P1起始点
                            }
                            machiningSpeedPointSCs.Add(points);
                        }
                        else
                        {
                            // Left rotation mirrors this starting from the p2 end. The room check
                            // is still from start to p2SafeRad.
                            points.Add(new MachiningSpeedPoint(new Vector3(p2SafeRad.X, p2SafeRad.Y, 0), SpeedType.X, false, 0));  //进刀
                            points.Add(new MachiningSpeedPoint(new Vector3(p2EdgeEnd.X, p2EdgeEnd.Y, 0), SpeedType.MachiningArc, false, 0)); //入槽
                            points.Add(new MachiningSpeedPoint(new Vector3(deepEndPoi.X, deepEndPoi.Y, 0), SpeedType.MachiningArc, false, brokenSpeed));  //起始点槽中直线加工

                            points.Add(new MachiningSpeedPoint(new Vector3(p2SafeRad.X, p2SafeRad.Y, 0), SpeedType.X, false, 0)); //返回进刀点

                            if (Vector2.Distance(start, p2SafeRad) > cutDiameter + 0.1)  //安全高度小于刀具半径，不需要增加出入刀点
                            {
                                points.Add(new MachiningSpeedPoint(new Vector3(p1SafeRad.X, p1SafeRad.Y, 0), SpeedType.MillingRotate, false, 0));  //出刀
                                points.Add(new MachiningSpeedPoint(new Vector3(p1EdgeStart.X, p1EdgeStart.Y, 0), SpeedType.MachiningArc, false, 0));  //入槽
                                points.Add(new MachiningSpeedPoint(new Vector3(deepStartPoi.X, deepStartPoi.Y, 0), SpeedType.MachiningArc, false, brokenSpeed));  //终点槽中直线加工
                                points.Add(new MachiningSpeedPoint(new Vector3(p1Safe.X, p1Safe.Y, 0), SpeedType.MachiningArc, false, 0)); //退出
                                points.Add(new MachiningSpeedPoint(new Vector3(p2Safe.X, p2Safe.Y, 0), SpeedType.MachiningArc, false, 0));  //回到P2点
                                points.Add(new MachiningSpeedPoint(new Vector3(p2SafeRad.X, p2SafeRad.Y, 0), SpeedType.X, false, 0));  //P2起始点
                            }
                            machiningSpeedPointSCs.Add(points);
                        }



                    }
                    else
                    {
                        //一个垂直线也没有
                        return new List<MachiningSpeedPoint>();
                    }
                }
            }
            #endregion

            #region 加工点
            //机床加工点集合
            List<List<MachiningSpeedPoint>> firstCrcVertexsBuffers = machiningSpeedPointSCs;
            // The depth setup matches the pocket method, with two differences. AdditionalDepth is
            // added only for face S. A hasCutDepth equal to FirstMachingDepth still takes
            // FirstMachingDepth as the first pass.
            bool isZAdd = baseZValue > 0.1;

            double zDelta1 = CommonPosUtil.GetCutDepthForTool(machiningTool, paramStation, true, false, advanceSettingEnble, advanceSetting);
            double targetDepth = depth;
            if (face == OperatePlaneFlags.S && targetDepth > (baseZValue - 0.1))
            {
                targetDepth = targetDepth + paramStation.AdditionalDepth;
            }
            double firstCutDepth = zDelta1;
            if (advanceSettingEnble && advanceSetting != null && advanceSetting.FirstMachingDepth > 0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                if (hasCutDepth > 0 && hasCutDepth < advanceSetting.FirstMachingDepth)
                {
                    firstCutDepth = advanceSetting.FirstMachingDepth - hasCutDepth;
                }
                else if (hasCutDepth <= advanceSetting.FirstMachingDepth)
                {
                    firstCutDepth = advanceSetting.FirstMachingDepth;
                }
            }

            int maxCrcGroup = 1;
            if (targetDepth > firstCutDepth)
            {
                maxCrcGroup += (int)Math.Ceiling((targetDepth - hasCutDepth - firstCutDepth) / zDelta1);
            }
            List<List<MachiningSpeedPoint>> allCrcPositionsBuffers = new List<List<MachiningSpeedPoint>>();
            // Each group is repeated once per depth pass, keeping each point's speed type, ganging
            // flag and milling speed, which gives one list per edge holding all its passes.
            foreach (var buffers in firstCrcVertexsBuffers)
            {
                List<MachiningSpeedPoint> crcPositionsBuffers = new List<MachiningSpeedPoint>();
                double cutDepthFromDepth = hasCutDepth;
                for (int j = 0; j < maxCrcGroup; j++)
                {
                    if (j == 0)
                    {
                        cutDepthFromDepth += firstCutDepth;
                    }
                    else
                    {
                        cutDepthFromDepth += zDelta1;
                    }
                    if (cutDepthFromDepth > targetDepth)
                    {
                        cutDepthFromDepth = targetDepth;
                    }

                    Vector3 zCoor = isZAdd ? new Vector3(0, 0, baseZValue - cutDepthFromDepth) : new Vector3(0, 0, cutDepthFromDepth);

                    foreach (var buffers1 in buffers)
                    {
                        crcPositionsBuffers.Add(new MachiningSpeedPoint(buffers1.Point + zCoor, buffers1.SpeedType, buffers1.CanXYZGanged, buffers1.MillingSpeed));
                    }
                }
                allCrcPositionsBuffers.Add(crcPositionsBuffers);
            }

            // With several edge groups and a known previous tool position, the group list is
            // reversed when the first group's entry point is nearer in XY to preMachineLast than
            // the last group's entry point is.
            if (allCrcPositionsBuffers.Count > 1 && !Vector3.IsNaN(preMachineLast))
            {
                //有多种方向的颗粒板内切割时,此处为判断哪个方向切割.

                if (allCrcPositionsBuffers[0] != null && allCrcPositionsBuffers[0].Count > 0)
                {
                    if (allCrcPositionsBuffers[allCrcPositionsBuffers.Count - 1] != null && allCrcPositionsBuffers[allCrcPositionsBuffers.Count - 1].Count > 0)
                    {
                        Vector3 preskinStart = allCrcPositionsBuffers[0][0].Point;
                        Vector3 preskinEnd = allCrcPositionsBuffers[allCrcPositionsBuffers.Count - 1][0].Point;
                        if (Vector3.DistanceXY(preskinStart, preMachineLast) < Vector3.DistanceXY(preskinEnd, preMachineLast))
                        {
                            allCrcPositionsBuffers.Reverse();
                        }
                    }
                }
            }
            // Groups are joined one by one through MergeMchinePosintsFromList, which receives the
            // face, the tool, the panel bounds and the panel height along with each group.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            for (int i = 0; i < allCrcPositionsBuffers.Count; i++)
            {
                CommonPosUtil.MergeMchinePosintsFromList(machinePositions, allCrcPositionsBuffers[i], paramStation, face, machiningTool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelHeight, 0);
            }
            #endregion
            return machinePositions;
        }
        #endregion
    }
}
