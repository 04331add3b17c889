/*
 * Turns the door-handle parameters into an ordered list of machining points for a two-horn handle
 * cut from the front. GetMachingPoints picks one of two paths from machineStyle. The clear-edge
 * path mills one clipped contour at a single depth. The normal path first cuts a through contour
 * at full panel thickness, then clears a pocket contour with rings offset step by step toward the
 * panel side, and joins the two with retract moves. Both paths read state held by the base class:
 * handleTool, paramStation, camParamSource and doorhandleBase, plus the panel and parameters
 * returned by GetVertexesFromParam. Contours are made anticlockwise, extended by the side avoid
 * distance, offset by the tool radius and clipped to the panel range before they become points. At
 * the end the points are rotated whenever camParamSource.Direction is not kPosiY.
 */
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using static NceCrcHelper.NceCrcApi;
using System.Web;
using netCore.netMap;
using netCore.Util;
using netCore.RotatePanel;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// 双牛角拉手 - 正面
    /// </summary>
    public class OxHornSmallTwoPos : BaseHandlePos
    {
        #region 公共方法

        /// <summary>
        /// 获取加工坐标
        /// </summary>
        /// <returns></returns>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            #region 区分加工方式

            // Only OxHornToolTwoSmallTwo takes the clear-edge path; every other style falls
            // through to the normal through-plus-pocket path.
            if (machineStyle == MachineStyleEnum.OxHornToolTwoSmallTwo)
            {
                return GetMachingPointsClearEdge();
            }
            return GetMachingPointsNormal();

            #endregion
        }

        /// <summary>
        /// 从截面反面获取Polyline
        /// </summary>
        /// <param name="tempPanel">板件原始尺寸位置</param>
        /// <param name="tempParam">拉手参数</param>
        /// <param name="styleEnum">拉手加工方式</param>
        /// <param name="handleVertexType">当前拉手角度类型</param>
        /// <returns></returns>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            // Hands the work to GetOxhornTwoFromParamInBack; note that it takes the parameters
            // first and the panel second, the reverse of this method's order.
            return GetOxhornTwoFromParamInBack(tempParam, tempPanel, styleEnum, handleVertexType);
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 清边的双牛角拉手
        /// </summary>
        /// <returns></returns>
        private List<netG.MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            #region 数据取值，拉手初始化
            //当前的参数信息
            var tuple = GetVertexesFromParam(true, MachineStyleEnum.OxHornToolTwoBig2, HandleViewType.Bottom);
            //得到板件位置和范围
            PanelSimpleForRotate tempPanel = tuple.Item1;
            //拉手轮廓
            List<Vector3> tempPolyline = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(tuple.Item2, false, true);
            //参数
            CDoorHandleParam tempParam = tuple.Item3;

            // Thickness is needed below so that depth can be measured down from the top face when
            // the handle is on kPosiZ.
            double panelThick = tempPanel.Thickness;

            #region 获取板件范围

            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            double panelWidth = tempPanel.Width;

            #endregion

            #region 变量初始化，方便代码书写

            //是否为逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(tempPolyline)) tempPolyline.Reverse();

            double toolDiameter = handleTool.Diameter;
            double toolR = toolDiameter * 0.5;
            // TryParse leaves toolNumber at 0 when the tool number is not numeric, so a bad number
            // does not throw here.
            double.TryParse(handleTool.Number, out double toolNumber);
            double toolSafeDist = handleTool.SafeDist;
            double depth = tempParam.Depth;
            OperatePlaneFlags direction = tempParam.Direction;
            OperatePlaneFlags curFace = tempParam.CurFace;
            OperatePlaneFlags arrawFace = tempParam.ArrowFace;

            #endregion

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            #endregion

            #region 计算避让距离

            // NONE is passed as the compensation side to every PoylinePtVsDoCrc call in this
            // method.
            crc_t current_offset_orient_arg = crc_t.NONE;
            // Side avoid distance for this tool and station; it widens both the extended contour
            // and the clipping margin below.
            double current_offset_dist = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);

            #endregion

            #region 设计加工坐标的范围

            //得到安全的轮廓
            DeviceHelper.GetExtendMillingVertexByDistance(tempPolyline, current_offset_dist, toolDiameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.kNone);
            // The previous line extends the contour in mode 1 and this line extends it in mode 2.
            // The results are discarded, so the later steps use tempPolyline exactly as these
            // calls leave it.
            DeviceHelper.GetExtendMillingVertexByDistance(tempPolyline, current_offset_dist, toolDiameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.kNone);
            // Offsets the contour by the tool radius to give the tool-centre path; for example, a
            // 6 mm tool gives a 3 mm offset.
            var originalOutlineZig = GeoMathUtil.PoylinePtVsDoCrc(tempPolyline, current_offset_orient_arg, toolDiameter * 0.5, insert_t.NONE, false);

            #endregion

            #region 轮廓加工

            //板件范围内的轮廓
            Dictionary<OperatePlaneFlags, double> rangeOffset = new Dictionary<OperatePlaneFlags, double>();
            // The clip margin is the tool radius plus the avoid distance; for example, a 6 mm tool
            // with a 2 mm avoid distance lets points reach 5 mm past the panel edge.
            rangeOffset.Add(OperatePlaneFlags.kNone, toolDiameter * 0.5 + current_offset_dist);
            List<Vector3> outlineInPanel = HandlesCommonUtil.GetPointsInPanelRange(originalOutlineZig, maxX, minX, maxY, minY, rangeOffset, toolR);

            //加工深度
            Vector3 zCoor = doorhandleBase.ParamObj.CurFace == OperatePlaneFlags.kPosiZ
                ? new Vector3(0, 0, panelThick - depth)
                : new Vector3(0, 0, depth);

            // On the kPosiZ face the depth is measured from the top, so with an 18 mm panel and 5
            // mm depth the points sit at z = 13; on any other face they sit at z = 5.
            outlineInPanel.ForEach(p =>
            {
                // Any Z from the contour is dropped and replaced with the cutting height; every
                // point is marked BackHandleUpFast.
                machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zCoor, SpeedType.BackHandleUpFast, false, 0));
            });

            #endregion

            #region 判断是否需要转板

            // Points are built as if the handle faces kPosiY; for any other direction they are
            // rotated by the angle between kPosiY and that direction.
            if (camParamSource.Direction != OperatePlaneFlags.kPosiY)
            {
                // Only the rotated point list (Item2) is kept; the first item of the tuple is
                // ignored.
                var tempTuple = RotateCommon.GetRotateAngleForMachinePoints(
                    RotateCommon.GetRangleFromDirection(OperatePlaneFlags.kPosiY, camParamSource.Direction),
                    tempPanel, machinePositions);
                machinePositions = tempTuple.Item2;
            }
            #endregion

            // This path adds no separate lead-in or lead-out points; the list starts and ends on
            // the contour itself.
            return machinePositions;
        }

        /// <summary>
        /// 正常情况下的加工轮廓
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsNormal()
        {
            #region 数据取值，拉手初始化

            //刀具单次最大加工深度
            double toolMaxDepth = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, false, false, false, null);
            //当前的参数信息
            var tuple = GetVertexesFromParam(true, MachineStyleEnum.OxHornToolTwoBig1, HandleViewType.Bottom);
            //得到板件位置和范围
            PanelSimpleForRotate tempPanel = tuple.Item1;
            //切透部分的轮廓
            List<Vector3> throughPolyline = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(tuple.Item2, false, true);
            //参数
            CDoorHandleParam tempParam = tuple.Item3;

            // The through contour is cut in one pass, so a tool whose single-pass depth is less
            // than the panel thickness is rejected. For example, an 18 mm panel with a 15 mm limit
            // throws here.
            if (toolMaxDepth < tempPanel.Thickness)
            {
                throw new CamException(Localizer.LS("netCore.Log.CamExceptionToolDepthCanNotSupport", "当前拉手需要切透加工，所选刀具单次加工深度过小，无法加工。")
                    + "\r\nToolsNumber:" + handleTool.Number + " ToolsMaxDepthSingleTime:" + toolMaxDepth.ToString("0.00"), string.Empty);
            }

            //槽部分的轮廓
            List<Vector3> pocketPolyline = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(
                GetVertexesFromBackSide(tempPanel, tempParam, MachineStyleEnum.OxHornToolTwoBig2, HandleViewType.Bottom), false, true);

            // Used for the through depth and for the safe retract height.
            double panelThick = tempPanel.Thickness;

            #region 获取板件范围

            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;

            #endregion

            #region 变量初始化，方便代码书写

            //是否为逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(throughPolyline)) throughPolyline.Reverse();
            // Both contours are made anticlockwise so that the same offset setting grows each of
            // them in the same sense.
            if (!GeoMathUtil.IsPolygonAntiClockWise(pocketPolyline)) pocketPolyline.Reverse();

            double toolDiameter = handleTool.Diameter;
            double toolR = toolDiameter * 0.5;
            double toolSafeDist = handleTool.SafeDist;
            double depth = tempParam.Depth;
            OperatePlaneFlags direction = tempParam.Direction;
            OperatePlaneFlags curFace = tempParam.CurFace;

            #endregion

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            #endregion

            #region 计算避让距离和步距

            crc_t offsetOrient = crc_t.NONE;
            double avoidDist = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            // Retract points are pushed this far outside the panel; for example, a 2 mm avoid
            // distance plus a 3 mm radius gives 5 mm.
            double safeDist = avoidDist + toolR;

            DeviceHelper.GetExtendMillingVertexByDistance(throughPolyline, avoidDist, toolDiameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.kNone);
            DeviceHelper.GetExtendMillingVertexByDistance(throughPolyline, avoidDist, toolDiameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.kNone);
            DeviceHelper.GetExtendMillingVertexByDistance(pocketPolyline, avoidDist, toolDiameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.kNone);
            // Both contours get the same two extension passes as in the clear-edge path; their
            // results are discarded, so the lists are used as the calls leave them.
            DeviceHelper.GetExtendMillingVertexByDistance(pocketPolyline, avoidDist, toolDiameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.kNone);

            //每次进给的步距
            double feedLength = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, false);
            // The station cap only applies when it is positive and smaller than the computed step.
            // For example, a computed step of 4 with a cap of 3 gives 3, while a cap of 0 is
            // ignored.
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < feedLength)
            {
                feedLength = paramStation.HandleToolMaxFeedLength;
            }

            #endregion

            #region 设计加工坐标的范围

            // throughZigGroup is never filled, so the through cut follows only its outline, while
            // the pocket gets the offset rings collected in pocketZigGroup.
            List<List<Vector3>> throughZigGroup = new List<List<Vector3>>();
            List<List<Vector3>> pocketZigGroup = new List<List<Vector3>>();
            List<Vector3> throughOutline = GeoMathUtil.PoylinePtVsDoCrc(throughPolyline, offsetOrient, toolDiameter / 2, insert_t.NONE, false);
            List<Vector3> pocketOutline = GeoMathUtil.PoylinePtVsDoCrc(pocketPolyline, offsetOrient, toolDiameter / 2, insert_t.NONE, false);
            // curOutline starts at the pocket tool path and is replaced by each successful offset
            // ring in the loop.
            List<Vector3> curOutline = pocketOutline;
            // extraDist stays 0 throughout, so every curDistance + extraDist test compares just
            // curDistance.
            double extraDist = 0;
            Dictionary<OperatePlaneFlags, double> rangeOffset = new Dictionary<OperatePlaneFlags, double>();
            rangeOffset.Add(OperatePlaneFlags.kNone, toolR);

            // Both tool paths need at least two points; otherwise the method throws the "Wide and
            // Narrow" CamException below.
            if (curOutline.Count > 1 && throughOutline.Count > 1)
            {
                // pocketDistance is the largest distance, along the handle direction, from the
                // clipped pocket path to the panel side; it decides whether any clearing rings are
                // needed.
                double pocketDistance = DeviceHelper.GetDistanceToSideMax(
                    HandlesCommonUtil.GetPointsInPanelRange(pocketOutline, maxX, minX, maxY, minY, rangeOffset, toolR),
                    direction, maxX, minX, maxY, minY);
                double throughDistance = -extraDist;
                List<Vector3> throughRange = new List<Vector3>();
                // curOutline is pocketOutline and was checked above, so this branch runs and
                // throughRange is filled before the loop uses it.
                if (pocketOutline.Count > 1)
                {
                    throughRange = HandlesCommonUtil.GetPointsInPanelRange(throughOutline, maxX, minX, maxY, minY, rangeOffset, toolR);
                    throughDistance = DeviceHelper.GetDistanceToSideMax(throughRange, direction, maxX, minX, maxY, minY);
                }

                //逐步向外偏移槽的轮廓，得到Zig加工的轮廓
                double curDistance = pocketDistance;
                if (curDistance + extraDist > 0)
                {
                    // Caps the number of offset rings at 100 so that a contour that never reaches
                    // the side cannot loop forever.
                    int maxLoop = 100;
                    List<Vector3> offsetOutline = new List<Vector3>();
                    bool isFinish = false;
                    while (maxLoop > 0 && curOutline.Count > 2 && !isFinish)
                    {
                        maxLoop--;
                        double offsetDist = feedLength;
                        bool isStop = false;
                        curDistance = DeviceHelper.GetDistanceToSideMax(curOutline, direction, maxX, minX, maxY, minY);
                        // Chooses the step from the distance left. With a 4 mm step: 10 mm left
                        // steps 4; 3 mm left is at least half a step, so it steps 3 and lands on
                        // the side; 1.5 mm left is under half a step, so it stops; at 5e-05 or
                        // less it stops.
                        if (curDistance + extraDist >= feedLength)
                        {
                            offsetDist = feedLength;
                        }
                        else if (curDistance + extraDist > 5e-05)
                        {
                            if (curDistance < feedLength * 0.5)
                            {
                                isStop = true;
                            }
                            else
                            {
                                offsetDist = curDistance;
                            }
                        }
                        else
                        {
                            isStop = true;
                        }
                        if (isStop)
                        {
                            isFinish = true;
                            break;
                        }

                        // Grows the current ring by the chosen step.
                        offsetOutline = GeoMathUtil.PoylinePtVsDoCrc(curOutline, offsetOrient, offsetDist, insert_t.NONE, false);
                        if (offsetOutline.Count <= 1)
                        {
                            // If the full step collapses the outline to one point or none, the
                            // step is retried once at half size.
                            offsetOutline = GeoMathUtil.PoylinePtVsDoCrc(curOutline, offsetOrient, offsetDist * 0.5, insert_t.NONE, false);
                        }
                        if (offsetOutline.Count > 1)
                        {
                            curOutline = offsetOutline;
                            List<Vector3> rangeOutline = HandlesCommonUtil.GetPointsInPanelRange(curOutline, maxX, minX, maxY, minY, rangeOffset, toolR);
                            //与切透部分不相交且已超过切透部分时停止
                            if (throughRange.Count > 1)
                            {
                                double offsetDistance = DeviceHelper.GetDistanceToSideMax(offsetOutline, direction, maxX, minX, maxY, minY);
                                // When the ring no longer touches the through range and is already
                                // nearer the side than the through cut, the rest of the pocket is
                                // left to the through cut. The loop stops here without adding this
                                // ring.
                                if (GeoMathUtil.LineIntersectContainTerminal(offsetOutline, throughRange).Count == 0 && throughDistance > offsetDistance)
                                {
                                    break;
                                }
                            }
                            // The clipped ring, not the unclipped curOutline, is stored as a
                            // pocket clearing pass.
                            pocketZigGroup.Add(rangeOutline);
                        }
                        else if (offsetOutline.Count == 1)
                        {
                            // A one-point result means the offset collapsed, so no further rings
                            // are made.
                            break;
                        }

                        // Re-checks the distance with the same thresholds as the top of the loop,
                        // so the loop ends here and does not start another pass that would only
                        // stop.
                        curDistance = DeviceHelper.GetDistanceToSideMax(curOutline, direction, maxX, minX, maxY, minY);
                        if (curDistance + extraDist < feedLength)
                        {
                            if (curDistance + extraDist > 5e-05)
                            {
                                if (curDistance < feedLength * 0.5)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // The final outlines are re-clipped with a margin of half the tool diameter, which
                // equals toolR.
                rangeOffset.Clear();
                rangeOffset.Add(OperatePlaneFlags.kNone, toolDiameter * 0.5);
                if (pocketOutline.Count > 1)
                {
                    pocketOutline = HandlesCommonUtil.GetPointsInPanelRange(pocketOutline, maxX, minX, maxY, minY, rangeOffset, toolR);
                }
                if (throughOutline.Count > 1)
                {
                    throughOutline = HandlesCommonUtil.GetPointsInPanelRange(throughOutline, maxX, minX, maxY, minY, rangeOffset, toolR);
                }
            }
            else
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow", string.Empty);
            }

            #endregion

            #region 切透加工

            // The through cut goes past the panel thickness by the station's extra depth; for
            // example, 18 + 0.5 gives 18.5.
            double throughDepth = panelThick + paramStation.AdditionalDepthDoorHandle;
            // Builds the through-cut passes from its outline alone at throughDepth; this list then
            // becomes the start of the result.
            machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(
                doorhandleBase, tempParam, paramStation, throughOutline, throughZigGroup, curFace, throughDepth, tempPanel, handleTool, null, null,
                OperatePlaneFlags.kNone, 0, 0);

            //退刀到安全位置
            Vector3 throughEnd = machinePositions[machinePositions.Count - 1].Point;
            // Moves the last through-cut point outward by safeDist; a new point is added only if
            // it actually moved, and that point keeps the last point's speed type.
            throughEnd = CommonPosUtil.GetSafePositionForFeedBackTool(throughEnd, maxX, minX, maxY, minY, safeDist, OperatePlaneFlags.kNone);
            if (throughEnd != machinePositions[machinePositions.Count - 1].Point)
            {
                machinePositions.Add(new MachiningSpeedPoint(throughEnd, machinePositions[machinePositions.Count - 1].SpeedType, false, 0));
            }

            #endregion

            #region 槽加工

            // The last through-cut point is passed to the pocket pass list as its preceding point;
            // it stays NaN only if the through cut produced no points.
            Vector3 lastPoint = Vector3.NaN;
            if (machinePositions.Count > 0)
            {
                lastPoint = machinePositions[machinePositions.Count - 1].Point;
            }
            // The pocket is cut to the handle depth, not the through depth, using the clipped
            // rings gathered above.
            List<MachiningSpeedPoint> pocketPositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(
                doorhandleBase, tempParam, paramStation, pocketOutline, pocketZigGroup, curFace, depth, tempPanel, handleTool, new List<Vector3>() { lastPoint }, null,
                OperatePlaneFlags.kNone, 0, 0);

            // Both cuts must produce points; otherwise the method throws the "No points"
            // CamException.
            if (pocketPositions.Count > 0 && machinePositions.Count > 0)
            {
                Vector3 leavePoint = machinePositions[machinePositions.Count - 1].Point;
                Vector3 enterPoint = pocketPositions[0].Point;
                leavePoint = CommonPosUtil.GetSafePositionForFeedBackTool(leavePoint, maxX, minX, maxY, minY, safeDist, OperatePlaneFlags.kNone);
                enterPoint = CommonPosUtil.GetSafePositionForFeedBackTool(enterPoint, maxX, minX, maxY, minY, safeDist, OperatePlaneFlags.kNone);
                // The panel side next to each retract point decides whether the tool can move
                // between the cuts without lifting.
                OperatePlaneFlags leaveFace = CommonPosUtil.GetFacePosBesidePanel(new Vector2(leavePoint.X, leavePoint.Y), maxX, minX, maxY, minY);
                OperatePlaneFlags enterFace = CommonPosUtil.GetFacePosBesidePanel(new Vector2(enterPoint.X, enterPoint.Y), maxX, minX, maxY, minY);

                // The leave point is appended at Fast speed only when the retract actually moved
                // it.
                if (leavePoint != machinePositions[machinePositions.Count - 1].Point)
                {
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(leavePoint.X, leavePoint.Y, leavePoint.Z), SpeedType.Fast, false, 0));
                }

                //不在板件同一侧时，抬刀到安全高度再移动
                if (leaveFace != enterFace || leaveFace == OperatePlaneFlags.kNone || enterFace == OperatePlaneFlags.kNone)
                {
                    // The safe height sits above the top face for kPosiZ (for example, 18 + 10 =
                    // 28) and below the bottom face otherwise (-10).
                    Vector3 safeCoor = curFace == OperatePlaneFlags.kPosiZ
                        ? new Vector3(0, 0, panelThick + toolSafeDist)
                        : new Vector3(0, 0, -toolSafeDist);
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(leavePoint.X, leavePoint.Y, 0) + safeCoor, SpeedType.SafeFast, false, 0));
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(enterPoint.X, enterPoint.Y, 0) + safeCoor, SpeedType.SafeFast, false, 0));
                }
                else
                {
                    // On the same side the tool moves at the leave height to above the entry
                    // point, then to the entry height.
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(enterPoint.X, enterPoint.Y, leavePoint.Z), SpeedType.SafeFast, false, 0));
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(enterPoint.X, enterPoint.Y, enterPoint.Z), SpeedType.SafeFast, false, 0));
                }
                // The pocket points follow the connecting moves, so the result is through cut,
                // transfer, then pocket.
                machinePositions.AddRange(pocketPositions);
            }
            else
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points", string.Empty);
            }

            #endregion

            #region 进刀和退刀点

            Vector3 startPoint = machinePositions[0].Point;
            Vector3 endPoint = machinePositions[machinePositions.Count - 1].Point;
            endPoint = CommonPosUtil.GetSafePositionForFeedBackTool(endPoint, maxX, minX, maxY, minY, safeDist, tempParam.Direction);
            // Lead-in and lead-out are pushed outward by safeDist along tempParam.Direction,
            // unlike the earlier retracts, which use kNone.
            startPoint = CommonPosUtil.GetSafePositionForFeedBackTool(startPoint, maxX, minX, maxY, minY, safeDist, tempParam.Direction);
            if (!machinePositions[0].Point.Equals(startPoint, 0.1))
            {
                // A lead-in is inserted only if it lies more than 0.1 from the first point, but
                // the lead-out on the next line is always appended.
                machinePositions.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.Fast, false, 0));
            }
            machinePositions.Add(new MachiningSpeedPoint(endPoint, SpeedType.Fast, false, 0));

            #endregion

            #region 判断是否需要转板

            // Same rotation to camParamSource.Direction as in the clear-edge path, applied after
            // the lead-in and lead-out have been added.
            if (camParamSource.Direction != OperatePlaneFlags.kPosiY)
            {
                machinePositions = RotateCommon.GetRotateAngleForMachinePoints(
                    RotateCommon.GetRangleFromDirection(OperatePlaneFlags.kPosiY, camParamSource.Direction),
                    tempPanel, machinePositions).Item2;
            }

            #endregion

            // Returns the through cut, transfer moves, pocket and lead points in machining order.
            return machinePositions;
        }

        #endregion
    }
}
