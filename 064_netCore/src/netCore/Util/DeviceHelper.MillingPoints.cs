/*
 * Builds the ordered tool-path points for one milling feature on a panel. The outline is offset
 * for tool compensation, the total depth is split into passes, and each pass becomes one or more
 * point groups; the groups are then joined with retract moves into one list. Pockets are cleared
 * by a zigzag of parallel scan lines cut against an offset boundary, followed by a contour pass
 * along the compensated outline. Open outlines and contours are traced directly along their
 * compensated polyline. Some lists are built once before the pass loop and reversed in place on
 * later passes. The caller's vertex list is reversed, trimmed and extended in place on some paths,
 * and the static IshypotenuseSideHole flag is read and cleared here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netG;
using netCore;
using netCore.netMap;
using netCore.MachinePoints;
using NceCrcHelper;
using netModel.Model;
using netToolLib;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netHole;
using netCore.Model;
using netHoleModel;

namespace netCore.Util
{
    /// <summary>
    /// 规则机器专门生成点位程序
    /// </summary>
    public partial class DeviceHelper
    {


        /// <summary>
        /// 获取铣铣型(不用于铣槽)
        /// </summary>
        /// <param name="millingVertexs"></param>
        /// <param name="toolOffset"></param>
        /// <param name="isPocket"></param>
        /// <param name="depth"></param>
        /// <param name="isCornerOrEdgeMilling"></param>
        /// <param name="isSingleClamp">是否整块铣削</param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMillingMachiningPoints(List<Vector3> millingVertexs, ToolOffset toolOffset, bool isPocket, double depth, bool isCornerOrEdgeMilling, bool isSingleClamp, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, bool IsNeedReverse, bool CanReverse, double panelheight, bool isoutmilling, CTool machineTool, CamObjectType objSouceType, netHole.CBaseMilling baseMilling = null, ToolMachineFaceEnum machineFace = ToolMachineFaceEnum.All, bool advanceSettingEnble = false, AdvanceSettingEntity advanceSetting = null, double hasCutDepth = 0)
        {
            // Panel extents and centre come from the bounds passed in, not from the vertices.
            // panelCenter is only handed on to AddBrokenSkinStyle1Or2MachingPoints.
            double panelLength = panelMaxX - panelMinX;
            double panelWid = panelMaxY - panelMinY;
            Vector3 panelCenter = new Vector3((panelMaxX + panelMinX) / 2, (panelMaxY + panelMinY) / 2, 0);
            var op = machineTool.OperatePlane;
            // Any operate plane other than the two vertical ones counts as horizontal. An explicit
            // machineFace overrides this: Top and Bottom force vertical, and any other face except
            // All forces horizontal.
            bool isHorziontal = op != OperatePlaneFlags.UpAtaveVertical && op != OperatePlaneFlags.BottomAtateVertical;
            switch (machineFace)
            {
                case ToolMachineFaceEnum.All:
                    break;
                case ToolMachineFaceEnum.Top:
                case ToolMachineFaceEnum.Bottom:
                    isHorziontal = false;
                    break;
                default:
                    isHorziontal = true;
                    break;
            }

            // 机器安全距离
            var safeDist = machineTool.SafeDist;
            // millingRadius holds the tool's Diameter. Every compensation offset below uses
            // millingRadius / 2, while the linking step compares XY gaps with the full
            // millingRadius.
            var millingRadius = machineTool.Diameter;
            // For tenon sources the value is reduced by 0.0001, which slightly narrows every
            // offset derived from it.
            if (objSouceType == CamObjectType.Tenon)
            {
                millingRadius -= 0.0001f;
            }
            bool isInSkin = false;

            // polylinePoints is the compensated outline traced as the contour pass. ExtendPoints
            // is the boundary that scan lines are intersected with. LastYPositions is the pocket
            // zigzag, which is kept across passes and reversed in place when reversal is allowed.
            List<Vector3> polylinePoints = new List<Vector3>();
            List<Vector3> ExtendPoints = new List<Vector3>();
            List<Vector3> LastYPositions = new List<Vector3>();
            // A start and end within 0.1 of each other mark a closed outline. This only gates the
            // lead-in point added for through-cut vertical contours.
            bool xySameStart_End = Vector3.Distance(millingVertexs[0], millingVertexs[millingVertexs.Count - 1]) < 0.1;
            bool isCanrev = true;
            // Out-milling types 2, 3 and 4 disable alternating direction between passes; otherwise
            // the caller's CanReverse decides. Type 3 can still clear the flag later, depending on
            // where the path starts and ends.
            if (isoutmilling)
            {
                if (paramStation.OutMillingMachingType == 4
                    || paramStation.OutMillingMachingType == 3
                    || paramStation.OutMillingMachingType == 2)
                {
                    isCanrev = false;
                }
                else
                {
                    isCanrev = CanReverse;
                }
            }
            else
            {
                isCanrev = CanReverse;
            }
            var canRevForPocket = false;
            // Compensation side defaults to left; only pockets lying wholly inside the panel
            // replace it from toolOffset.
            var ampliPolylinePoints = NceCrcApi.crc_t.CRC_LEFT;
            bool isExtend = false;
            // ampliOriginPt stays NaN for non-pocket paths. isExtend is false there, so the end
            // extension that reads it never runs.
            Vector3 ampliOriginPt = Vector3.NaN;
            // Bounding box of the feature. Max and Min throw on an empty list, so millingVertexs
            // must hold at least one point.
            var maxX = millingVertexs.Max(p => p.X);
            var minX = millingVertexs.Min(p => p.X);
            var maxY = millingVertexs.Max(p => p.Y);
            var minY = millingVertexs.Min(p => p.Y);

            if (isPocket)
            {
                bool millingVertexs_IsClockWise = false;
                // Pockets are normalised to anticlockwise order by reversing the caller's list in
                // place. millingVertexs_IsClockWise remembers this so left and right compensation
                // can be swapped, keeping the tool on the side the caller asked for.
                if (!GeoMathUtil.IsPolygonAntiClockWise(millingVertexs))
                {
                    millingVertexs.Reverse();
                    millingVertexs_IsClockWise = true;
                }
                // Pocket paths get extra start and end points near the box centre at the very end,
                // except for the four-row back and front machine styles.
                isExtend = true;
                if (baseMilling != null)
                {
                    if (baseMilling.MachineStyle == MachineStyleEnum.FourRowBack || baseMilling.MachineStyle == MachineStyleEnum.FourRowFront)
                    {
                        isExtend = false;
                    }
                }
                ampliOriginPt.X = (minX + maxX) * 0.5;
                ampliOriginPt.Y = (minY + maxY) * 0.5;

                // In-plate means the box stays more than 0.1 inside every panel edge. Otherwise
                // the pocket is open to at least one edge, and canRevForPocket then allows the
                // type 4 open-pocket entrance.
                bool isInPlate = maxX < panelMaxX - 0.1
                    && minX > panelMinX + 0.1
                    && maxY < panelMaxY - 0.1
                    && minY > panelMinY + 0.1;

                //step1
                canRevForPocket = !isInPlate;
                //step2
                bool isXFirst = false;
                bool isForwards = true;
                bool isArc = true;
                // isXFirst picks scan lines parallel to X (stepping in Y) or parallel to Y
                // (stepping in X). isForwards orders the crossings on each line. isArc false makes
                // the stepping start from the max side with a negative step.
                if (machineTool.IsOblique)
                {
                    isXFirst = maxX - minX > maxY - minY;
                }
                else if (isHorziontal)
                {
                    //判断水平
                    isXFirst = true;
                    // Horizontal tools always use X-parallel lines, running forwards when the
                    // pocket reaches the min-X edge.
                    isForwards = minX < panelMinX + 0.1;
                }
                else if (!isInPlate && maxX < panelMaxX - 0.1 && minX > panelMinX + 0.1)
                {
                    // An X range strictly inside the panel means the pocket is open to the bottom
                    // or top edge. Lines then run parallel to Y, forwards when the pocket touches
                    // the min-Y edge.
                    isXFirst = false;
                    isForwards = minY < panelMinY + 0.1;
                }
                else if (!isInPlate && maxY < panelMaxY - 0.1 && minY > panelMinY + 0.1)
                {
                    // A Y range strictly inside the panel means the pocket is open to the left or
                    // right edge. Lines then run parallel to X, forwards when the pocket touches
                    // the min-X edge.
                    isXFirst = true;
                    isForwards = minX < panelMinX + 0.1;
                }
                else if (!isInPlate)
                {
                    // Remaining open pockets touch a corner and keep Y-parallel lines. At
                    // max-X/min-Y the crossings run backwards; at max-X/max-Y they also step down
                    // from max X; at min-X/max-Y only the stepping flips; min-X/min-Y keeps the
                    // defaults.
                    if (maxX > panelMaxX - 0.1 && minY < panelMinY + 0.1)
                    {
                        isForwards = false;
                    }
                    else if (maxX > panelMaxX - 0.1 && maxY > panelMaxY - 0.1)
                    {
                        isForwards = false;
                        isArc = false;
                    }
                    else if (minX < panelMinX + 0.1 && maxY > panelMaxY - 0.1)
                    {
                        isArc = false;
                    }
                }
                else if (objSouceType == CamObjectType.HoleGroup && isHorziontal)
                {
                    isXFirst = false;
                }
                else
                {
                    // Closed pockets sweep along the longer box side; for example, a box 200 wide
                    // and 80 tall gives X-parallel lines.
                    isXFirst = maxX - minX > maxY - minY;
                }

                List<Vector3> dir = new List<Vector3>();
                List<Tuple<int, Vector2>> end = new List<Tuple<int, Vector2>>();
                List<List<Tuple<int, Vector2>>> env = new List<List<Tuple<int, Vector2>>>();
                ExtendPoints = new List<Vector3>();
                polylinePoints = new List<Vector3>();

                #region YOpen

                //step3
                if (isInPlate)
                {
                    // Only in-plate pockets take toolOffset here. Because of the swap, a clockwise
                    // input with Left becomes CRC_RIGHT on the now anticlockwise list. Center
                    // disables compensation.
                    switch (toolOffset)
                    {
                        case ToolOffset.Left:
                            ampliPolylinePoints = millingVertexs_IsClockWise ? NceCrcApi.crc_t.CRC_RIGHT : NceCrcApi.crc_t.CRC_LEFT;
                            break;
                        case ToolOffset.Right:
                            ampliPolylinePoints = millingVertexs_IsClockWise ? NceCrcApi.crc_t.CRC_LEFT : NceCrcApi.crc_t.CRC_RIGHT;
                            break;
                        case ToolOffset.Center:
                            ampliPolylinePoints = NceCrcApi.crc_t.CRC_NONE;
                            break;
                    }
                }

                // Left compensation offsets the scan boundary by half of millingRadius plus up to
                // 1 more. A value of 6 gives 3 + 1 = 4 and a value of 1.2 gives 0.6 + 0.6 = 1.2,
                // while the contour is offset by the half alone (3 or 0.6). Open pockets always
                // land here.
                if (ampliPolylinePoints == NceCrcApi.crc_t.CRC_LEFT)
                {
                    var detaOffset = millingRadius / 2 + Math.Min(1, millingRadius / 2);
                    ExtendPoints = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, ampliPolylinePoints, detaOffset, NceCrcApi.insert_t.INSERT_NONE, false);
                    polylinePoints = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, ampliPolylinePoints, millingRadius / 2, NceCrcApi.insert_t.INSERT_NONE, false);
                }
                else if (ampliPolylinePoints == NceCrcApi.crc_t.CRC_RIGHT)
                {
                    // Right compensation uses the raw outline list itself as the scan boundary and
                    // offsets only the contour, by half of millingRadius.
                    ExtendPoints = millingVertexs;
                    polylinePoints = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, ampliPolylinePoints, millingRadius / 2, NceCrcApi.insert_t.INSERT_NONE, false);
                }
                else
                {
                    // With no compensation, the contour is the raw outline and the scan boundary
                    // is offset left by half of millingRadius.
                    ExtendPoints = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, NceCrcApi.crc_t.CRC_LEFT, millingRadius / 2, NceCrcApi.insert_t.INSERT_NONE, false);
                    polylinePoints = millingVertexs;
                }
                #endregion
                //step4
                var deltaOffset = CommonPosUtil.GetCutLengthForDiameter(millingRadius, paramStation.SlotToolSpacing, false);
                if (!isArc)
                {
                    deltaOffset = -deltaOffset;
                }
                //step5
                if (isXFirst)
                {//铣X
                    // Lines reach 100 beyond the panel in X so they cross the whole boundary. The
                    // first line sits one step inside the box edge plus half of millingRadius. For
                    // example, minY 0, maxY 50, millingRadius 10 and a step of 8 give lines at 13,
                    // 21, 29 and 37, stopping before 45.
                    var miliEndY = isArc ? (maxY - millingRadius / 2) : (minY + millingRadius / 2);
                    Vector3 ampliStartPoint = new Vector3(panelMinX - 100, isArc ? (minY + millingRadius / 2) : (maxY - millingRadius / 2), 0);
                    Vector3 ampliEndPoint = new Vector3(panelMaxX + 100, ampliStartPoint.Y, 0);
                    ampliStartPoint.Y += deltaOffset;
                    ampliEndPoint.Y += deltaOffset;
                    while (isArc ? (ampliStartPoint.Y < miliEndY) : (ampliStartPoint.Y > miliEndY))//step5
                    {
                        dir = new List<Vector3> { ampliStartPoint, ampliEndPoint };
                        end = GeoMathUtil.LineIntersect(ExtendPoints, dir);
                        // A line with fewer than two crossings within half of millingRadius of
                        // miliEndY is retried once at miliEndY minus that half minus 0.1 (39.9 in
                        // the example above), so the last strip still gets a pass. Other lines
                        // with fewer than two crossings are dropped.
                        if (end.Count <= 1)
                        {
                            if ((isArc ? (ampliStartPoint.Y < miliEndY && ampliStartPoint.Y >= miliEndY - millingRadius / 2) : (ampliStartPoint.Y > miliEndY && ampliStartPoint.Y < miliEndY + millingRadius / 2))) //step5.1
                            {
                                Vector3 tmpAmpliStartPoint = ampliStartPoint;
                                Vector3 tmpAmpliEndPoint = ampliEndPoint;
                                tmpAmpliStartPoint.Y = isArc ? (miliEndY - millingRadius / 2 - 0.1) : (miliEndY + millingRadius / 2 + 0.1);
                                tmpAmpliEndPoint.Y = tmpAmpliStartPoint.Y;
                                dir = new List<Vector3> { tmpAmpliStartPoint, tmpAmpliEndPoint };
                                end = GeoMathUtil.LineIntersect(ExtendPoints, dir);
                            }
                        }
                        if (end.Count > 1)
                        {
                            // Crossings are ordered so the first one lies on the start side chosen
                            // by isForwards; only the first two entries are used afterwards.
                            if (isForwards ? end[0].Item2.X > end[end.Count - 1].Item2.X : end[0].Item2.X < end[end.Count - 1].Item2.X)
                            {
                                end.Reverse();
                            }
                            env.Add(end);
                        }
                        ampliStartPoint.Y += deltaOffset;
                        ampliEndPoint.Y += deltaOffset;
                    }
                }
                else
                {//铣Y
                    // Same sweep mirrored: lines parallel to Y spanning the panel plus 100 on each
                    // side, stepping in X.
                    var miliEndX = isArc ? (maxX - millingRadius / 2) : (minX + millingRadius / 2);
                    Vector3 ampliStartPoint = new Vector3(isArc ? (minX + millingRadius / 2) : (maxX - millingRadius / 2), panelMinY - 100, 0);
                    Vector3 ampliEndPoint = new Vector3(ampliStartPoint.X, panelMaxY + 100, 0);
                    ampliStartPoint.X += deltaOffset;
                    ampliEndPoint.X += deltaOffset;
                    while (isArc ? (ampliStartPoint.X < miliEndX) : (ampliStartPoint.X > miliEndX))
                    {
                        dir = new List<Vector3> { ampliStartPoint, ampliEndPoint };
                        end = GeoMathUtil.LineIntersect(ExtendPoints, dir);
                        if (end.Count <= 1)
                        {
                            // Same near-end retry as the X sweep, applied on X.
                            if (isArc ? (ampliStartPoint.X < miliEndX && ampliStartPoint.X >= miliEndX - millingRadius / 2) : (ampliStartPoint.X > miliEndX && ampliStartPoint.X < miliEndX + millingRadius / 2))
                            {
                                Vector3 tmpAmpliStartPoint = ampliStartPoint;
                                Vector3 tmpAmpliEndPoint = ampliEndPoint;
                                tmpAmpliStartPoint.X = isArc ? (miliEndX - millingRadius / 2 - 0.1) : (miliEndX + millingRadius / 2 + 0.1);
                                tmpAmpliEndPoint.X = tmpAmpliStartPoint.X;
                                dir = new List<Vector3> { tmpAmpliStartPoint, tmpAmpliEndPoint };
                                end = GeoMathUtil.LineIntersect(ExtendPoints, dir);
                            }
                        }
                        if (end.Count > 1)
                        {
                            if (isForwards ? end[0].Item2.Y > end[end.Count - 1].Item2.Y : end[0].Item2.Y < end[end.Count - 1].Item2.Y)
                            {
                                end.Reverse();
                            }
                            env.Add(end);
                        }
                        ampliStartPoint.X += deltaOffset;
                        ampliEndPoint.X += deltaOffset;
                    }
                }
                // A single scan line gives one straight pass between its first two crossings.
                if (env.Count == 1)
                {
                    LastYPositions.Add(new Vector3(env[0][0].Item2.X, env[0][0].Item2.Y, 0));
                    LastYPositions.Add(new Vector3(env[0][1].Item2.X, env[0][1].Item2.Y, 0));
                }
                else if (env.Count > 1)
                {
                    for (int i = 0; i < env.Count - 1; i++)
                    {

                        if (i == 0)
                        {
                            LastYPositions.Add(new Vector3(env[i][0].Item2.X, env[i][0].Item2.Y, 0));
                        }
                        if (i % 2 == 0)
                        {
                            LastYPositions.AddRange(GeoMathUtil.GetSplitPoints(ExtendPoints, env[i][1], env[i + 1][1], isXFirst, isArc));
                            if (i == env.Count - 2)
                            {
                                LastYPositions.Add(new Vector3(env[i + 1][0].Item2.X, env[i + 1][0].Item2.Y, 0));
                            }
                        }
                        else
                        {
                            LastYPositions.AddRange(GeoMathUtil.GetSplitPoints(ExtendPoints, env[i][0], env[i + 1][0], isXFirst, isArc));
                            if (i == env.Count - 2)
                            {
                                LastYPositions.Add(new Vector3(env[i + 1][1].Item2.X, env[i + 1][1].Item2.Y, 0));
                            }
                        }
                    }
                }
            }
            else
            {
                //step5
                if (IsNeedReverse)
                {//需要XY轴颠倒即反向
                    // Non-pocket outlines are reversed in place when asked, and left and right are
                    // swapped below so the tool stays on the same side of the material.
                    millingVertexs.Reverse();
                }

                //如果是开放式型腔，则此步骤需要判断补偿方向，然后重新补偿型腔（XY轴会对调）

                var ampliInputCrcForOpenPocket = NceCrcApi.crc_t.CRC_LEFT;
                // Center has no case here and leaves CRC_LEFT, but the contour then uses the raw
                // vertices.
                switch (toolOffset)
                {
                    case ToolOffset.Left:
                        ampliInputCrcForOpenPocket = IsNeedReverse ? NceCrcApi.crc_t.CRC_RIGHT : NceCrcApi.crc_t.CRC_LEFT;
                        break;
                    case ToolOffset.Right:
                        ampliInputCrcForOpenPocket = IsNeedReverse ? NceCrcApi.crc_t.CRC_LEFT : NceCrcApi.crc_t.CRC_RIGHT;
                        break;
                }

                ampliPolylinePoints = ampliInputCrcForOpenPocket;


                //step6 最终使用此结果进行点位计算
                polylinePoints = toolOffset == ToolOffset.Center
                    ? millingVertexs
                    : GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, ampliPolylinePoints, millingRadius / 2, NceCrcApi.insert_t.INSERT_NONE, false);

            }

            // cutDepth starts at the depth already cut, so the passes continue from there.
            var cutDepth = hasCutDepth;
            var addedDepth = 0.0;
            // Vertical tools cutting the full panel thickness go deeper by AdditionalDepth, or by
            // AdditionalDepthKeyHole for key holes.
            if (!isHorziontal && depth >= panelheight)
            {
                addedDepth = paramStation.AdditionalDepth;
                if (objSouceType == CamObjectType.KeyHole)
                {
                    addedDepth = paramStation.AdditionalDepthKeyHole;
                }
            }


            //侧孔不需要额外铣深
            if (IshypotenuseSideHole)
            {
                // The flag is cleared once read, so it cancels the extra depth for this call only.
                addedDepth = 0;
                IshypotenuseSideHole = false;
            }
            // cutNormalFirstWithoutBuffDepth is the depth of each normal pass; cutDeltaDepth is
            // the depth of the first pass only.
            var cutNormalFirstWithoutBuffDepth = CommonPosUtil.GetCutDepthForTool(machineTool, paramStation, isHorziontal, isSingleClamp, advanceSettingEnble, advanceSetting);
            var cutDeltaDepth = cutNormalFirstWithoutBuffDepth;
            // With advance settings whose first depth is positive and below the single maximum,
            // the first pass reaches FirstMachingDepth. It takes the remainder when part is
            // already cut (cut 2, first 5 gives 3), and the full value when nothing is cut. Once
            // hasCutDepth has reached FirstMachingDepth, the normal depth is kept.
            if (advanceSettingEnble && advanceSetting != null && advanceSetting.FirstMachingDepth > 0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                if (hasCutDepth > 0 && hasCutDepth < advanceSetting.FirstMachingDepth)
                {
                    cutDeltaDepth = advanceSetting.FirstMachingDepth - hasCutDepth;
                }
                else if (hasCutDepth < advanceSetting.FirstMachingDepth)
                {
                    cutDeltaDepth = advanceSetting.FirstMachingDepth;
                }
            }
            var TpCutDepth = depth + addedDepth;
            var loopCount = 1;
            // One first pass plus enough normal passes for the rest, rounded up. For depth 18 plus
            // 0.2 extra, nothing cut, first 5 and normal 6: 1 + ceil(13.2 / 6) = 4 passes at cut
            // depths 5, 11, 17 and 18.2 (clamped). When the total fits in the first pass, one pass
            // remains.
            if (TpCutDepth > cutDeltaDepth)//因之前计算刀数很复杂很容易出错之类，因为参数的不确定性也不易批量修改，故在直接在这里根据总深度与深度进行计算刀数
            {
                loopCount += (int)Math.Ceiling(((TpCutDepth - hasCutDepth) - cutDeltaDepth) / cutNormalFirstWithoutBuffDepth);
            }

            // The Sub, SubIn and SubOut lists are scratch lists reused every pass. Their contents
            // are copied with GetRange into machinePositionsGroupSub before Clear, so each group
            // owns its own points.
            List<MachiningSpeedPoint> machinePositionsSub = new List<MachiningSpeedPoint>();
            var machinePositionsGroupSub = new List<List<MachiningSpeedPoint>>();
            List<MachiningSpeedPoint> machinePositionsSubIn = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> machinePositionsSubOut = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> extendEntrance = new List<MachiningSpeedPoint>();

            // cutOutMiddle and extendEntrance hold the type 4 open-pocket entry.
            // isMillingPosReverse turns off retract links once a lead-in point is inserted.
            // lastZposUp keeps the previous pass's Z for that lead-in.
            bool cutOutMiddle = false;
            bool isMillingPosReverse = true;
            double lastZposUp = 0;
            //step7

            for (int totalLoop = 0; totalLoop < loopCount; totalLoop++)
            {
                //step8
                if (totalLoop == 0)
                {
                    cutDepth = cutDepth + cutDeltaDepth;
                }
                else
                {
                    cutDepth = cutDepth + cutNormalFirstWithoutBuffDepth;
                }
                // The last pass is clamped so it never goes past the total depth.
                if (cutDepth > TpCutDepth)
                {
                    cutDepth = TpCutDepth;
                }
                var actualPreparlelHeight = panelheight;
                // Top-side machining measures Z down from the panel top; other sides measure up
                // from zero. zCoorAbove therefore works out to panelheight + safeDist or
                // -safeDist. For example, height 18, cut 5 and safe 20 give zCoor 13 and
                // zCoorAbove 38.
                Vector3 zCoor = op == OperatePlaneFlags.UpAtaveVertical ? new Vector3(0, 0, actualPreparlelHeight - cutDepth) : new Vector3(0, 0, cutDepth);
                Vector3 zCoorAbove = op == OperatePlaneFlags.UpAtaveVertical ? new Vector3(0, 0, zCoor.Z + cutDepth + safeDist) : new Vector3(0, 0, zCoor.Z - cutDepth - safeDist);

                // An explicit face overrides the operate plane: Top uses the top-side formula and
                // every other face uses the other one.
                if (machineFace != ToolMachineFaceEnum.All)
                {
                    zCoor = machineFace == ToolMachineFaceEnum.Top ? new Vector3(0, 0, actualPreparlelHeight - cutDepth) : new Vector3(0, 0, cutDepth);
                    zCoorAbove = machineFace == ToolMachineFaceEnum.Top ? new Vector3(0, 0, zCoor.Z + cutDepth + safeDist) : new Vector3(0, 0, zCoor.Z - cutDepth - safeDist);
                }

                //step9
                if (isPocket)
                {
                    if (isHorziontal)
                    {
                        // Horizontal pockets get an entry group from
                        // GetMillingPointsForEdgeSideAdd, which can set isInSkin. Vertical pockets
                        // get edge groups appended directly by ExcuteCloseEdgePosition.
                        var firstMachingForAdd = GetMillingPointsForEdgeSideAdd(millingVertexs, machineTool, cutDepth, panelWid, ref isInSkin);
                        if (firstMachingForAdd.Count > 0)
                        {
                            machinePositionsGroupSub.Add(firstMachingForAdd);
                        }
                    }
                    else
                    {
                        ExcuteCloseEdgePosition(machinePositionsGroupSub, isHorziontal, baseMilling, panelLength, panelWid, panelheight, millingVertexs, machineTool, panelMaxX, panelMinX, panelMaxY, panelMinY, cutDepth, ref isInSkin);

                    }
                    // From the second pass on, a point lifted by UpHeightForLamination (up for
                    // top-side, down otherwise) is appended after the last point of the last
                    // group, before the next zigzag.
                    if (totalLoop > 0 && paramStation.UpHeightForLamination > 0)
                    {
                        Vector3 zCorrForUp = op == OperatePlaneFlags.UpAtaveVertical ? new Vector3(0, 0, paramStation.UpHeightForLamination) : new Vector3(0, 0, -paramStation.UpHeightForLamination);
                        zCorrForUp = machineFace == ToolMachineFaceEnum.All ? zCorrForUp
                            : machineFace == ToolMachineFaceEnum.Top ? new Vector3(0, 0, paramStation.UpHeightForLamination) : new Vector3(0, 0, -paramStation.UpHeightForLamination);
                        var pzCount = machinePositionsGroupSub.Count - 1;
                        if (machinePositionsGroupSub.Count > 0 && machinePositionsGroupSub[pzCount].Count > 0)
                        {
                            Vector3 upPt = machinePositionsGroupSub[pzCount][machinePositionsGroupSub[pzCount].Count - 1].Point;
                            machinePositionsGroupSub[pzCount].Add(new MachiningSpeedPoint(upPt + zCorrForUp));
                        }
                    }
                    // Reversing in place means that, with reversal allowed, the zigzag runs back
                    // and forth on alternate passes.
                    if (isCanrev && totalLoop > 0)
                    {
                        LastYPositions.Reverse();
                    }
                    LastYPositions.ForEach(p =>
                    {
                        machinePositionsSubIn.Add(new MachiningSpeedPoint(p + zCoor));
                    });

                    if (machinePositionsSubIn.Count > 0)
                    {
                        // The zigzag becomes its own group at this pass's depth.
                        machinePositionsGroupSub.Add(machinePositionsSubIn.GetRange(0, machinePositionsSubIn.Count));
                        machinePositionsSubIn.Clear();
                    }

                    var lastPTPoints = new List<Vector3>();
                    // Every pass except the last of a corner or edge milling ends with the closed
                    // contour. That last pass goes instead to the open-outline branch.
                    if (totalLoop < loopCount - 1 || (totalLoop == loopCount - 1 && !isCornerOrEdgeMilling))
                    {
                        //重新寻找polylinePoints的第一个点
                        var minIndex = -1;
                        // The contour starts at the polyline vertex nearest the zigzag's end, or
                        // at its own first point when there is no zigzag, which keeps the link
                        // between them short.
                        var lastPt = LastYPositions.Count > 0 ? LastYPositions[LastYPositions.Count - 1] : polylinePoints[0];
                        double deltaMin = double.MaxValue;
                        for (int i = 0; i < polylinePoints.Count; i++)
                        {
                            var delta = Vector3.Distance(lastPt, polylinePoints[i]);
                            if (delta < deltaMin)
                            {
                                deltaMin = delta;
                                minIndex = i;
                            }
                        }

                        // The rotation assumes a closed polyline whose last point repeats the
                        // first: it takes minIndex to the end, then 1 to minIndex, skipping index
                        // 0. For P0..P4 with P4 = P0 and minIndex 2, this gives P2, P3, P4, P1,
                        // P2, which is still closed.
                        for (int i = 0; i < polylinePoints.Count; i++)
                        {
                            if (i >= minIndex)
                            {
                                lastPTPoints.Add(polylinePoints[i]);
                            }
                        }
                        for (int i = 0; i < polylinePoints.Count; i++)
                        {
                            if (i > 0 && i <= minIndex)
                            {
                                lastPTPoints.Add(polylinePoints[i]);
                            }
                        }
                        lastPTPoints.ForEach(p =>
                        {
                            machinePositionsSubIn.Add(new MachiningSpeedPoint(p + zCoor));
                        });
                        if (machinePositionsSubIn.Count > 0)
                        {
                            machinePositionsGroupSub.Add(machinePositionsSubIn.GetRange(0, machinePositionsSubIn.Count));
                            machinePositionsSubIn.Clear();
                        }
                    }
                    else
                    {
                        // The first vertex is removed from the caller's list, and a second one too
                        // when the new first vertex lies within 0.1 of a panel corner. This leaves
                        // an open outline.
                        millingVertexs.RemoveAt(0);
                        if ((Math.Abs(millingVertexs[0].X - panelMinX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMinY) < 0.1)
                            || (Math.Abs(millingVertexs[0].X - panelMaxX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMinY) < 0.1)
                            || (Math.Abs(millingVertexs[0].X - panelMaxX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMaxY) < 0.1)
                            || (Math.Abs(millingVertexs[0].X - panelMinX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMaxY) < 0.1))
                        {
                            millingVertexs.RemoveAt(0);
                        }

                        // Type 0 traces that outline once at this depth and skips the rest of the
                        // pass.
                        if (paramStation.OutMillingMachingType == 0)
                        {
                            lastPTPoints = toolOffset == ToolOffset.Center
                                ? millingVertexs
                                : GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, ampliPolylinePoints, millingRadius / 2, NceCrcApi.insert_t.INSERT_NONE, false);
                            lastPTPoints.ForEach(p =>
                            {
                                machinePositionsSubOut.Add(new MachiningSpeedPoint(p + zCoor));
                            });
                            if (machinePositionsSubOut.Count > 0)
                            {
                                machinePositionsGroupSub.Add(machinePositionsSubOut.GetRange(0, machinePositionsSubOut.Count));
                                machinePositionsSubOut.Clear();
                            }
                            continue;
                        }

                        //20200527 添加开放式型腔工艺 槽铣为切入点，并且只能是成槽铣削
                        if (canRevForPocket && isPocket && paramStation.OutMillingMachingType == 4)
                        {
                            var edgePoints = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, ampliPolylinePoints, millingRadius / 2, NceCrcApi.insert_t.INSERT_NONE, false);
                            if (edgePoints.Count > 0)
                            {
                                cutOutMiddle = true;
                                extendEntrance.Add(new MachiningSpeedPoint(new Vector3(edgePoints[edgePoints.Count - 1].X, edgePoints[edgePoints.Count - 1].Y, 0) + zCoor, SpeedType.Low));
                                extendEntrance.Add(new MachiningSpeedPoint(new Vector3(edgePoints[0].X, edgePoints[0].Y, 0) + zCoor, SpeedType.Low));
                            }
                        }
                        #region 开放式点检查
                        //step10 开放式检查
                        Vector3 p1 = millingVertexs[1];
                        Vector3 p0 = millingVertexs[0];
                        Vector3 ep = (p0 - p1);
                        ep.Normalize();
                        ep *= (Vector3.Distance(p0, p1) + 10);
                        p0 = p1 + ep;
                        millingVertexs[0] = p0;

                        p1 = millingVertexs[millingVertexs.Count - 2];
                        p0 = millingVertexs[millingVertexs.Count - 1];
                        ep = (p0 - p1);
                        ep.Normalize();
                        ep *= (Vector3.Distance(p0, p1) + 10);
                        p0 = p1 + ep;
                        millingVertexs[millingVertexs.Count - 1] = p0;

                        var polylinePoints1 = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, NceCrcApi.crc_t.CRC_LEFT, millingRadius / 2, NceCrcApi.insert_t.INSERT_NONE, false);
                        // Type 3 checks which panel edges the ends touch. Y boundaries are near or
                        // beyond 0 and ±panelWid, depending on IsSidePressYLargerThanPawY; X
                        // boundaries are near or beyond 0 or -panelLength. A start on a Y boundary
                        // with an end on an X boundary keeps the direction, the mirrored case
                        // reverses both lists, and either case fixes the direction.
                        if (paramStation.OutMillingMachingType == 3)
                        {
                            double tmpFirstY = millingVertexs[0].Y;
                            double tmpLastY = millingVertexs[millingVertexs.Count - 1].Y;
                            double tmpFirstX = millingVertexs[0].X;
                            double tmpLastX = millingVertexs[millingVertexs.Count - 1].X;

                            if (((paramStation.IsSidePressYLargerThanPawY && (tmpFirstY > panelWid - 0.1 || tmpFirstY < 0.1))
                                || (!paramStation.IsSidePressYLargerThanPawY && (tmpFirstY < -panelWid + 0.1 || tmpFirstY > -0.1)))
                                && (tmpLastX < -panelLength + 0.1 || tmpLastX > -0.1))
                            {
                                isCanrev = false;
                            }
                            else if ((tmpFirstX < -panelLength + 0.1 || tmpFirstX > -0.1)
                                && ((paramStation.IsSidePressYLargerThanPawY && (tmpLastY > panelWid - 0.1 || tmpLastY < 0.1))
                                || (!paramStation.IsSidePressYLargerThanPawY && (tmpLastY < -panelWid + 0.1 || tmpLastY > -0.1))))
                            {
                                isCanrev = false;
                                millingVertexs.Reverse();
                                polylinePoints1.Reverse();
                            }
                        }

                        // When direction is still free, the outline is turned so its start is
                        // nearer the end of the zigzag.
                        if (isCanrev)
                        {
                            Vector3 lastPt = LastYPositions.Count > 0 ? LastYPositions[LastYPositions.Count - 1] : polylinePoints1[0];
                            double distStart = Vector3.Distance(polylinePoints1[0], lastPt);
                            double distEnd = Vector3.Distance(polylinePoints1[polylinePoints1.Count - 1], lastPt);
                            if (distStart > distEnd)
                            {
                                millingVertexs.Reverse();
                                polylinePoints1.Reverse();
                            }
                        }

                        var machiningflag = (MillingMachingType)paramStation.OutMillingMachingType;

                        // Points for the chosen MillingMachingType are written into
                        // machinePositionsSubOut and grouped below.
                        AddBrokenSkinStyle1Or2MachingPoints(polylinePoints1, zCoor, zCoorAbove, machinePositionsSubOut, panelMaxX, panelMinX, panelMaxY, panelMinY, panelLength, panelWid, panelCenter, paramStation, millingRadius, machiningflag);


                        if (machinePositionsSubIn.Count > 0)
                        {
                            machinePositionsGroupSub.Add(machinePositionsSubIn.GetRange(0, machinePositionsSubIn.Count));
                            machinePositionsSubIn.Clear();
                        }

                        if (machinePositionsSubOut.Count > 0)
                        {
                            machinePositionsGroupSub.Add(machinePositionsSubOut.GetRange(0, machinePositionsSubOut.Count));
                            machinePositionsSubOut.Clear();
                        }

                        #endregion

                    }

                }
                else
                {
                    // Non-pocket type 3 checks on the first pass only, using absolute coordinates,
                    // so edges within 0.1 of 0 or of the full length or width match with either
                    // sign. An outline running from a Y edge to an X edge keeps its direction, the
                    // mirrored case is reversed once, and both stop later alternation.
                    if (totalLoop == 0 && paramStation.OutMillingMachingType == 3)
                    {
                        double tmpFirstY = Math.Abs(millingVertexs[0].Y);
                        double tmpLastY = Math.Abs(millingVertexs[millingVertexs.Count - 1].Y);
                        double tmpFirstX = Math.Abs(millingVertexs[0].X);
                        double tmpLastX = Math.Abs(millingVertexs[millingVertexs.Count - 1].X);

                        if (((tmpFirstY > panelWid - 0.1 && tmpFirstY < panelWid + 0.1) || (tmpFirstY > -0.1 && tmpFirstY < 0.1))
                            && ((tmpLastX > panelLength - 0.1 && tmpLastX < panelLength + 0.1) || (tmpLastX > -0.1 && tmpLastX < 0.1)))
                        {
                            isCanrev = false;
                        }
                        else if (((tmpFirstX > panelLength - 0.1 && tmpFirstX < panelLength + 0.1) || (tmpFirstX > -0.1 && tmpFirstX < 0.1))
                            && ((tmpLastY > panelWid - 0.1 && tmpLastY < panelWid + 0.1) || (tmpLastY > -0.1 && tmpLastY < 0.1)))
                        {
                            isCanrev = false;
                            polylinePoints.Reverse();
                        }
                    }

                    // Reversing in place on every pass after the first makes passes alternate:
                    // original, reversed, original, and so on.
                    if (isCanrev && totalLoop > 0)
                    {
                        polylinePoints.Reverse();
                    }

                    //柜体外形，铣削方向在顺铣与逆铣上需要进行区分
                    if (isoutmilling && (IsOutMillingNeedReverse(polylinePoints, panelMaxX, panelMinX, panelMaxY, panelMinY)))
                    {
                        polylinePoints.Reverse();
                    }

                    // Out-milling with a non-zero type builds its points through
                    // AddBrokenSkinStyle1Or2MachingPoints, which also gets zCoorAbove. Otherwise
                    // every point is placed at this pass's depth.
                    if (isoutmilling && paramStation.OutMillingMachingType != 0)
                    {
                        var machiningflag = (MillingMachingType)paramStation.OutMillingMachingType;
                        AddBrokenSkinStyle1Or2MachingPoints(polylinePoints, zCoor, zCoorAbove, machinePositionsSub, panelMaxX, panelMinX, panelMaxY, panelMinY, panelLength, panelWid, panelCenter, paramStation, millingRadius, machiningflag);
                    }
                    else
                    {
                        polylinePoints.ForEach(p =>
                        {
                            machinePositionsSub.Add(new MachiningSpeedPoint(p + zCoor));
                        });
                    }

                    if (!isHorziontal && !isoutmilling)
                    {
                        //沟槽距边缘距离大于0时  是为了产品型腔时柜体没铣断问题 追加一些指令 
                        var plateContourCutPointDistance = paramStation.PlateContourCutPointDistance;

                        // Closed vertical contours cut through the panel (depth within 0.1 of the
                        // thickness) get a lead-in point from GetLeadingEdgePointCollection when
                        // PlateContourCutPointDistance is positive.
                        if (xySameStart_End && plateContourCutPointDistance > 0 && (depth >= panelheight - 0.1))
                        {
                            var leadInPoint = GetLeadingEdgePointCollection(machinePositionsSub, plateContourCutPointDistance);
                            // For top-side machining, the lead-in Z is the panel top on the first
                            // pass and the previous pass's depth afterwards.
                            if ((machineTool.OperatePlane == OperatePlaneFlags.UpAtaveVertical && machineFace == ToolMachineFaceEnum.All)
                                || machineFace == ToolMachineFaceEnum.Top)
                            {
                                leadInPoint.Z = panelheight;
                                if (totalLoop > 0)
                                {
                                    leadInPoint.Z = lastZposUp;
                                }
                            }
                            machinePositionsSub.Insert(0, new MachiningSpeedPoint(leadInPoint));

                            // Once this is set, no retract moves are added between any groups of
                            // this result.
                            isMillingPosReverse = false;
                        }

                    }

                    machinePositionsGroupSub.Add(machinePositionsSub.GetRange(0, machinePositionsSub.Count));
                    machinePositionsSub.Clear();

                }
                // Set only at the end of a pass, so a type 0 pass that continues early does not
                // update it.
                lastZposUp = zCoor.Z;
            }

            //step11
            Vector3 safeZpos = op == OperatePlaneFlags.UpAtaveVertical ? new Vector3(0, 0, panelheight + safeDist) : new Vector3(0, 0, -safeDist);
            safeZpos = machineFace == ToolMachineFaceEnum.All ? safeZpos
                : machineFace == ToolMachineFaceEnum.Top ? new Vector3(0, 0, panelheight + safeDist) : new Vector3(0, 0, -safeDist);

            var allMachiningPointsAppendExtend = new List<MachiningSpeedPoint>();
            // The type 4 entry points become the first two groups, each holding a single point.
            if (cutOutMiddle && extendEntrance.Count == 2)
            {
                machinePositionsGroupSub.Insert(0, new List<MachiningSpeedPoint> { extendEntrance[0] });
                machinePositionsGroupSub.Insert(1, new List<MachiningSpeedPoint> { extendEntrance[1] });
            }

            // For contours whose tool MillDirection is not 2, each group's points are reversed in
            // place; the order of the groups is kept.
            if (baseMilling != null && baseMilling.IsContour && machineTool.MillDirection != 2)
            {
                machinePositionsGroupSub.ForEach(s => s.Reverse());
            }

            for (int realsub = 0; realsub < machinePositionsGroupSub.Count; realsub++)
            {
                // A retract between groups is skipped in two cases. One is a horizontal tool
                // moving less than millingRadius + 0.1 in XY, with the previous Z below the next
                // start Z plus 0.1 and not in skin. The other is an XY move under millingRadius to
                // a start no shallower than the previous end. For example, top-side with value 6,
                // ending at (10,10,13) and next starting at (12,10,7) moves directly, while a
                // start at (50,10,7) gets a retract.
                if (realsub > 0 && isMillingPosReverse)
                {
                    var lastingRealIndex = machinePositionsGroupSub[realsub - 1].Count - 1;
                    Vector3 lastRealPoint = machinePositionsGroupSub[realsub - 1][lastingRealIndex].Point;
                    Vector3 firstRealPoint = machinePositionsGroupSub[realsub][0].Point;
                    if (!(isHorziontal && Vector3.DistanceXY(lastRealPoint, firstRealPoint) < millingRadius + 0.1 && lastRealPoint.Z < firstRealPoint.Z + 0.1 && !isInSkin))
                    {
                        //XY平面，但是并不是所有点均在同一Z高度剔除该情况
                        if (Vector3.DistanceXY(lastRealPoint, firstRealPoint) < millingRadius
                            && ((((machineFace == ToolMachineFaceEnum.All && op == OperatePlaneFlags.UpAtaveVertical) || machineFace == ToolMachineFaceEnum.Top)
                                    && lastRealPoint.Z > firstRealPoint.Z - 0.1)
                                || (((machineFace == ToolMachineFaceEnum.All && op == OperatePlaneFlags.BottomAtateVertical) || machineFace == ToolMachineFaceEnum.Bottom)
                                    && lastRealPoint.Z < firstRealPoint.Z + 0.1)))
                        {

                        }
                        else
                        {
                            // The retract rises at the old XY at low speed, then crosses at safe
                            // height to the new XY.
                            allMachiningPointsAppendExtend.Add(new MachiningSpeedPoint(new Vector3(lastRealPoint.X, lastRealPoint.Y, 0) + safeZpos, SpeedType.Low));
                            if (paramStation.IsDoorWallStyle)
                            {
                                // Door wall style marks the approach with BorderPenetrale instead
                                // of the default speed type.
                                allMachiningPointsAppendExtend.Add(new MachiningSpeedPoint(new Vector3(firstRealPoint.X, firstRealPoint.Y, 0) + safeZpos, SpeedType.BorderPenetrale));
                            }
                            else
                            {
                                allMachiningPointsAppendExtend.Add(new MachiningSpeedPoint(new Vector3(firstRealPoint.X, firstRealPoint.Y, 0) + safeZpos));
                            }
                        }
                    }
                }

                allMachiningPointsAppendExtend.AddRange(machinePositionsGroupSub[realsub]);
            }


            // Pocket paths get an end point from GetExtendPosByDistanceDirection, using the last
            // point, the box centre and half of millingRadius, at the same Z. The matching start
            // point is added only when not in skin.
            if (isExtend && allMachiningPointsAppendExtend.Count > 0)
            {
                Vector3 startPoint = allMachiningPointsAppendExtend[0].Point;
                Vector3 endPoint = allMachiningPointsAppendExtend[allMachiningPointsAppendExtend.Count - 1].Point;
                Vector2 endExtendPt = GetExtendPosByDistanceDirection(new Vector2(endPoint.X, endPoint.Y), new Vector2(ampliOriginPt.X, ampliOriginPt.Y), millingRadius * 0.5);
                Vector3 extendEndPoint = new Vector3(endExtendPt.X, endExtendPt.Y, endPoint.Z);
                allMachiningPointsAppendExtend.Add(new MachiningSpeedPoint(extendEndPoint));
                Vector2 startExtendPt = GetExtendPosByDistanceDirection(new Vector2(startPoint.X, startPoint.Y), new Vector2(ampliOriginPt.X, ampliOriginPt.Y), millingRadius * 0.5);
                Vector3 extendStartPoint = new Vector3(startExtendPt.X, startExtendPt.Y, startPoint.Z);
                if (!isInSkin)
                {
                    allMachiningPointsAppendExtend.Insert(0, new MachiningSpeedPoint(extendStartPoint));
                }

            }

            // Horizontal paths are framed by points at Z 0 over the first and last XY.
            if (isHorziontal && allMachiningPointsAppendExtend.Count > 0)
            {
                allMachiningPointsAppendExtend.Insert(0, new MachiningSpeedPoint(new Vector3(allMachiningPointsAppendExtend[0].Point.X, allMachiningPointsAppendExtend[0].Point.Y, 0)));
                allMachiningPointsAppendExtend.Add(new MachiningSpeedPoint(new Vector3(allMachiningPointsAppendExtend[allMachiningPointsAppendExtend.Count - 1].Point.X, allMachiningPointsAppendExtend[allMachiningPointsAppendExtend.Count - 1].Point.Y, 0)));
            }

            // Contour points all take the tool's MachingSpeed, or CutMillingSpeed when that speed
            // is zero within 0.00005. Each element is rebuilt and written back to the list.
            if (baseMilling != null && baseMilling.IsContour)
            {
                for (int i = 0; i < allMachiningPointsAppendExtend.Count; i++)
                {
                    var p = allMachiningPointsAppendExtend[i];
                    p.MillingSpeed = Math.Abs(machineTool.MachingSpeed) < 0.00005 ? paramStation.CutMillingSpeed : machineTool.MachingSpeed;
                    allMachiningPointsAppendExtend[i] = p;
                }
            }

            if (allMachiningPointsAppendExtend.Count > 0)
            {
                // The first point is set to low speed, and its CanXYZGanged value is kept.
                allMachiningPointsAppendExtend[0] = new MachiningSpeedPoint(allMachiningPointsAppendExtend[0].Point, SpeedType.Low, allMachiningPointsAppendExtend[0].CanXYZGanged);
            }
            return allMachiningPointsAppendExtend;
        }

    }
}
