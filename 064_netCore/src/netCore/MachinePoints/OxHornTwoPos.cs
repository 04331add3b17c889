/*
 * Builds the ordered tool positions for milling a handle cut-out on a panel. The points are
 * computed in a frame where the handle sits on the 后面 side, then rotated back to
 * camParamSource.Direction. GetMachingPoints picks one of two routines from machineStyle. The 带清边
 * routine offsets one contour by the tool radius and mills it at a single depth. The other routine
 * is a through-cut: it pairs a front contour with a back contour, steps the back contour inward in
 * layers, and joins the two sides with safe retract moves. Both routines read the inherited fields
 * handleTool, paramStation, machineStyle, doorhandleBase and camParamSource.
 */
using netCore.netMap;
using netCore.Util;
using netG;
using netHole;
using NceCrcHelper;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using netDxf;
using netDxf.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;
using netCore.RotatePanel;
using crc_t = NceCrcHelper.NceCrcApi.crc_t;
using insert_t = NceCrcHelper.NceCrcApi.insert_t;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Handle position generator that makes the milling route from the handle outline given by the
    /// inherited GetVertexesFromParam and from its own back-side outline.
    /// </summary>
    public class OxHornTwoPos : BaseHandlePos
    {
        /// <summary>
        /// Only MachineStyleEnum.带清边 gets the single-contour route; every other style value falls
        /// through to the two-sided through-cut route.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            if (machineStyle == MachineStyleEnum.带清边)
            {
                return GetMachingPointsClearEdge();
            }
            else
            {
                return GetMachingPointsNormal();
            }
        }

        /// <summary>
        /// Passes the arguments on to GetOxhornTwoFromParamInBack in a different order.
        /// GetMachingPointsNormal calls this with the same tempPanel and param it got for the front
        /// contour, so both contours share one coordinate frame.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            return GetOxhornTwoFromParamInBack(tempParam, tempPanel, styleEnum, handleVertexType);
        }

        /// <summary>
        /// Single-contour route: adjusts the outline against the panel bounds, offsets it by the
        /// tool radius, keeps the points inside the allowed range, and sets them all at one Z
        /// depth.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // Item1 is the panel in the rotated frame, Item2 the handle outline and Item3 the
            // handle parameters; every bound and depth below comes from these three.
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> tempResult = GetVertexesFromParam(true, MachineStyleEnum.铣型_牛角形_长牛角形_无界墙, HandleViewType.底面燕尾槽);

            PanelSimpleForRotate tempPanel = tempResult.Item1;
            List<Vector3> points = GeoMapHelper.LwPolylineToPolyline(tempResult.Item2);
            CDoorHandleParam param = tempResult.Item3;

            // The bounds feed the contour extension and the range filter. They must come from
            // tempPanel, the rotated panel, because the outline is in that frame.
            double thickness = tempPanel.Thickness;
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            double length = tempPanel.Length;
            double width = tempPanel.Width;

            //拉手各加工点逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(points))
            {
                // The crL offset at the PoylinePtVsDoCrc call depends on winding, so a
                // counterclockwise contour keeps the tool on one consistent side of the outline.
                points.Reverse();
            }

            double diameter = handleTool.Diameter;
            double handleDiameter = diameter * 0.5;
            // A tool number that is not numeric leaves toolNumber at 0; no exception is raised.
            int.TryParse(handleTool.Number, out int toolNumber);
            double safeDist = handleTool.SafeDist;
            double cutDepth = param.Depth;
            OperatePlaneFlags direction = param.Direction;
            OperatePlaneFlags curFace = param.CurFace;
            OperatePlaneFlags arrowFace = param.ArrowFace;

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            crc_t direec = crc_t.crL;
            // The false flag selects one of the two side-avoid values that CommonHelper can
            // return; the through-cut route also asks for the true variant.
            var sideAvoid = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            #region 获取侧避让后的机床刀位路线
            // Modes 1 and 2 run one after the other on the same points list, using sideAvoid, the
            // diameter and the panel bounds. Both run before the radius offset, so the offset
            // works on the adjusted outline.
            DeviceHelper.GetExtendMillingVertexByDistance(points, sideAvoid, diameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.双面铣);
            DeviceHelper.GetExtendMillingVertexByDistance(points, sideAvoid, diameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.双面铣);
            #endregion
            // Feed-step cap: the value comes from the diameter and SlotToolSpacing, and
            // HandleToolMaxFeedLength replaces it only when positive and smaller. Example:
            // computed 12 with a setting of 8 gives 8; a setting of 0 keeps 12.
            var maxDis1 = CommonPosUtil.GetCutLengthForDiameter(diameter, paramStation.SlotToolSpacing, false);
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < maxDis1)
            {
                maxDis1 = paramStation.HandleToolMaxFeedLength;
            }
            // Offsets the contour by the tool radius (diameter / 2) on the crL side. With a 12 mm
            // tool the centre path lies 6 mm from the outline.
            var computePoints = GeoMathUtil.PoylinePtVsDoCrc(points, direec, diameter / 2, insert_t.ins_law, false);

            Dictionary<OperatePlaneFlags, double> sideCrc = new Dictionary<OperatePlaneFlags, double>();
            // The range filter keeps a margin of radius plus side avoidance. For example, a 12 mm
            // tool with sideAvoid 5 gives 6 + 5 = 11.
            sideCrc.Add(OperatePlaneFlags.双面铣, diameter * 0.5 + sideAvoid);
            List<Vector3> toolPoint = HandlesCommonUtil.GetPointsInPanelRange(computePoints, maxX, minX, maxY, minY, sideCrc, handleDiameter);

            // The depth side comes from doorhandleBase.ParamObj.CurFace. On 底面 the tool works from
            // the far face, so Z = thickness - depth; for example, 18 - 5 = 13. On any other face
            // Z is the depth itself.
            Vector3 toolZPoint = doorhandleBase.ParamObj.CurFace == OperatePlaneFlags.底面 ? new Vector3(0, 0, thickness - param.Depth) :
                                                                                         new Vector3(0, 0, param.Depth);

            toolPoint.ForEach(p =>
            {
                // Each point's own Z is dropped and replaced by the single cut depth, and every
                // point gets SpeedType.铣型.
                machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + toolZPoint, SpeedType.铣型, false));
            });

            //反转回原位置
            if (camParamSource.Direction != OperatePlaneFlags.后面)
            {
                // Rotates the finished points from the 后面 frame to the real direction; a panel
                // already facing 后面 needs no rotation.
                var tempRangle = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.后面, camParamSource.Direction), tempPanel, machinePositions);
                machinePositions = tempRangle.Item2;
            }

            return machinePositions;
        }

        /// <summary>
        /// Through-cut route: mills the front contour at full thickness and the back contour in
        /// inward layers. It then chains the two with a safe transition and adds entry and exit
        /// moves.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsNormal()
        {
            // Single-pass depth allowed for this tool and station, used only for the check below.
            double toolMaxDepthSingleTime = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, false, false, false);

            //获取正面燕尾槽刀路
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> tempResult = GetVertexesFromParam(true, MachineStyleEnum.铣型_牛角形, HandleViewType.底面燕尾槽);

            PanelSimpleForRotate tempPanel = tempResult.Item1;
            List<Vector3> points = GeoMapHelper.LwPolylineToPolyline(tempResult.Item2);
            CDoorHandleParam param = tempResult.Item3;

            // The front contour is cut through the whole panel in one pass. With thickness 18 and
            // a single-pass depth of 15, this throws and reports the tool number and depth
            // formatted to two decimals.
            if (toolMaxDepthSingleTime < tempPanel.Thickness)
            {
                throw new CamException(Localizer.LS("netCore.Log.CamExceptionToolDepthCanNotSupport", "当前拉手需要切透加工，所选刀具单次加工深度过小，无法加工。") +
                    "\r\nToolsNumber:" + handleTool.Number + " ToolsMaxDepthSingleTime:" + toolMaxDepthSingleTime.ToString("0.00"));
            }

            //获取反面燕尾槽刀路
            List<Vector3> rotatepoints1 = GeoMapHelper.LwPolylineToPolyline(GetVertexesFromBackSide(tempPanel, param, MachineStyleEnum.铣型_牛角形_长牛角形_无界墙, HandleViewType.底面燕尾槽));

            double thickness = tempPanel.Thickness;
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            double length = tempPanel.Length;
            double width = tempPanel.Width;

            // Both contours are made counterclockwise so that the crL offsets below move each one
            // toward the same side.
            if (!GeoMathUtil.IsPolygonAntiClockWise(points))
            {
                points.Reverse();
            }
            if (!GeoMathUtil.IsPolygonAntiClockWise(rotatepoints1))
            {
                rotatepoints1.Reverse();
            }

            double diameter = handleTool.Diameter;
            double handleDiameter = diameter * 0.5;
            int.TryParse(handleTool.Number, out int toolNumber);
            double safeDist = handleTool.SafeDist;
            double cutDepth = param.Depth;
            OperatePlaneFlags direction = param.Direction;
            OperatePlaneFlags curFace = param.CurFace;
            OperatePlaneFlags arrowFace = param.ArrowFace;
            // sideAvoid (flag true) is used later for the end-point push-out and the safe transfer
            // positions. sideAvoident (flag false) drives the contour extension and the filter
            // margins.
            var sideAvoid = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            crc_t direec = crc_t.crL;
            var sideAvoident = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            #region 获取侧避让后的机床刀位路线
            // Extends both the front and back contours with modes 1 and 2 before any offset.
            // Skipping the back contour would leave the two sides with different reach.
            DeviceHelper.GetExtendMillingVertexByDistance(points, sideAvoident, diameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.双面铣);
            DeviceHelper.GetExtendMillingVertexByDistance(points, sideAvoident, diameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.双面铣);
            DeviceHelper.GetExtendMillingVertexByDistance(rotatepoints1, sideAvoident, diameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.双面铣);
            DeviceHelper.GetExtendMillingVertexByDistance(rotatepoints1, sideAvoident, diameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.双面铣);
            #endregion

            // maxDis is the largest inward step between two back-side layers, capped by
            // HandleToolMaxFeedLength the same way as in the clear-edge route.
            var maxDis = CommonPosUtil.GetCutLengthForDiameter(diameter, paramStation.SlotToolSpacing, false);
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < maxDis)
            {
                maxDis = paramStation.HandleToolMaxFeedLength;
            }

            // pointsWithLevelList is later milled with the front contour, and antippWithLevelList
            // with the back contour; the layer loop fills one or the other depending on
            // isCalcNegative.
            List<List<Vector3>> pointsWithLevelList = new List<List<Vector3>>();
            List<List<Vector3>> antippWithLevelList = new List<List<Vector3>>();
            // Radius offsets of the front and back contours; these full paths are the base passes,
            // and the layers are added on top of them.
            var computePoints = GeoMathUtil.PoylinePtVsDoCrc(points, direec, diameter / 2, insert_t.ins_law, false);
            var computePointsFan = GeoMathUtil.PoylinePtVsDoCrc(rotatepoints1, direec, diameter / 2, insert_t.ins_law, false);

            // curFanPoints is the moving back layer; each accepted step replaces it with a
            // further-offset copy.
            var curFanPoints = computePointsFan;

            #region 计算刀路
            List<OperatePlaneFlags> faces = new List<OperatePlaneFlags>();
            faces.Add(param.Direction);
            //侧避让+刀具半径
            double computeDis1 = diameter * 0.5;
            #region 计算机床加工坐标 铣各边路线
            // For the first distance measurements the filter margin is just the tool radius, with
            // no side avoidance.
            Dictionary<OperatePlaneFlags, double> sideCrc = new Dictionary<OperatePlaneFlags, double>();
            sideCrc.Clear();
            sideCrc.Add(OperatePlaneFlags.双面铣, handleDiameter);
            #endregion

            #region 获取交错路线
            // Both offset paths need at least two points; otherwise the else branch throws the
            // "Wide and Narrow" exception.
            if (curFanPoints.Count > 1 && computePoints.Count > 1)
            {
                // distance1 is the back path's distance to the side in param.Direction after range
                // filtering; it seeds curDis for the loop test.
                var poly1 = HandlesCommonUtil.GetPointsInPanelRange(computePointsFan, maxX, minX, maxY, minY, sideCrc, handleDiameter);
                double distance1 = DeviceHelper.GetDistanceToSideMax(poly1, param.Direction, maxX, minX, maxY, minY);
                // distance2 starts at minus the radius and is replaced by the front path's
                // measured distance. It is the front reference that back layers are compared
                // against.
                double distance2 = -computeDis1;
                List<Vector3> poly2 = new List<Vector3>();
                if (computePointsFan.Count > 1)
                {
                    poly2 = HandlesCommonUtil.GetPointsInPanelRange(computePoints, maxX, minX, maxY, minY, sideCrc, handleDiameter);
                    distance2 = DeviceHelper.GetDistanceToSideMax(poly2, param.Direction, maxX, minX, maxY, minY);
                }
                double curDis = distance1;
                // Layers are only generated when the back path's reach plus the radius is
                // positive; otherwise the base paths are used as they are.
                if ((curDis + computeDis1) > 0)
                {
                    //计算能切削的最大深度
                    int maxLevelNumber = 100;

                    bool meetCondition = false;

                    //散方向是否终止加工
                    bool isCalcNegative = true;

                    // In climb milling (顺铣) the layer filter margin is the radius alone; otherwise
                    // sideAvoident is added to it.
                    if (CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, param.MachingDirection) == CutFlagEnum.顺铣)
                    {
                        sideCrc.Clear();
                        sideCrc.Add(OperatePlaneFlags.双面铣, handleDiameter);
                    }
                    else
                    {
                        sideCrc.Clear();
                        sideCrc.Add(OperatePlaneFlags.双面铣, sideAvoident + handleDiameter);
                    }

                    // The loop is capped at 100 passes. It also stops once the layer shrinks to
                    // two points or fewer, or once meetCondition is set.
                    while (maxLevelNumber > 0 && curFanPoints.Count > 2 && !meetCondition)
                    {
                        #region 正反单次加工之和需要大于最大加工深度
                        maxLevelNumber--;

                        double tempCutMaxLevel = maxDis;
                        bool needBreak = false;

                        // Step choice, with maxDis 10 and radius 3: curDis 20 gives 23 ≥ 10, so
                        // the step is 10; curDis 6 gives 9 < 10 and 6 ≥ 5, so the step is 6;
                        // curDis 4 has 4 < 5, so the loop stops. A reach of 0.00005 or less also
                        // stops it.
                        curDis = DeviceHelper.GetDistanceToSideMax(curFanPoints, param.Direction, maxX, minX, maxY, minY);

                        if (curDis + computeDis1 >= maxDis)
                        {
                            if (!isCalcNegative && curDis + computeDis1 <= maxDis + 0.00005)
                            {
                                needBreak = true;
                            }
                            else
                            {
                                tempCutMaxLevel = maxDis;
                            }
                        }
                        else if (curDis + computeDis1 < maxDis && curDis + computeDis1 > 0.00005)
                        {
                            if (curDis < (maxDis / 2))
                            {
                                needBreak = true;
                            }
                            else
                            {
                                tempCutMaxLevel = curDis;
                            }
                        }
                        else
                        {
                            needBreak = true;
                        }
                        if (needBreak)
                        {
                            if (!isCalcNegative)
                            {
                                meetCondition = true;
                            }
                            break;
                        }
                        #endregion

                        #region 根据线进行加工
                        // Offsets the current back layer inward by the chosen step, using the same
                        // crL side as the base offsets.
                        var curPoints = GeoMathUtil.PoylinePtVsDoCrc(curFanPoints, direec, tempCutMaxLevel, insert_t.ins_law, false);

                        if (curPoints.Count <= 1)
                        {
                            // If a full step collapses the layer to one point or none, it retries
                            // at half the step; for example, 10 becomes 5.
                            curPoints = GeoMathUtil.PoylinePtVsDoCrc(curFanPoints, direec, tempCutMaxLevel / 2, insert_t.ins_law, false);
                        }
                        if (curPoints.Count > 1)
                        {
                            curFanPoints = curPoints;
                            List<Vector3> filterCutPoints = new List<Vector3>();

                            // The clipped copy uses the current sideCrc margin, which depends on
                            // the milling-direction choice above.
                            var isFilter = HandlesCommonUtil.GetPointsInPanelRange(curFanPoints, maxX, minX, maxY, minY, sideCrc, handleDiameter);
                            if (curPoints.Count > 1 && poly2.Count > 1)
                            {
                                var currXMax1 = DeviceHelper.GetDistanceToSideMax(curPoints, param.Direction, maxX, minX, maxY, minY);

                                if (isCalcNegative)
                                {
                                    // While isCalcNegative holds, the new layer is compared with
                                    // the front path. If they do not cross and distance2 exceeds
                                    // the layer's own distance, the loop ends without recording
                                    // this layer.
                                    var isContanin = GeoMathUtil.LineIntersectContainTerminal(curPoints, poly2);
                                    if (isContanin.Count == 0)
                                    {
                                        if (distance2 > currXMax1)
                                        {
                                            meetCondition = false;
                                            break;
                                        }
                                        else
                                        {
                                            curFanPoints = curPoints;
                                            filterCutPoints = isFilter;
                                        }
                                    }
                                    else
                                    {
                                        filterCutPoints = isFilter;
                                        curFanPoints = curPoints;
                                    }
                                }
                                else
                                {
                                    filterCutPoints = isFilter;
                                    curFanPoints = curPoints;
                                }
                                // A layer that the range filter empties is not recorded, but
                                // curFanPoints still advances to it.
                                if (filterCutPoints.Count > 0)
                                {
                                    if (isCalcNegative)
                                    {
                                        antippWithLevelList.Add(filterCutPoints);
                                    }
                                    else
                                    {
                                        pointsWithLevelList.Add(filterCutPoints);
                                    }
                                }
                            }
                        }
                        //只有一个点 直接退出
                        else if (curPoints.Count == 1)
                        {
                            // A layer reduced to a single point cannot be milled as a path, so
                            // layering ends here.
                            meetCondition = false;
                            break;
                        }
                        #endregion

                        #region 从正反两边夹逼中心
                        //刀路小于一定深度后 认为加工结束 退出循环
                        curDis = DeviceHelper.GetDistanceToSideMax(curFanPoints, param.Direction, maxX, minX, maxY, minY);
                        // Re-measures after the step with the same thresholds. With maxDis 10, a
                        // remaining reach of 12 continues, 7 with curDis 4 (below 5) stops, and 7
                        // with curDis 6 continues.
                        if (isCalcNegative)
                        {
                            needBreak = false;
                            if (curDis + computeDis1 >= maxDis)
                            {
                                continue;
                            }
                            else if (curDis + computeDis1 < maxDis && curDis + computeDis1 > 0.00005)
                            {
                                if (curDis < (maxDis / 2))
                                {
                                    needBreak = true;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                needBreak = true;
                            }
                            if (needBreak)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // In this branch, the loop continues only while the reach is above
                            // maxDis plus the tolerance or curDis is at least half of maxDis;
                            // otherwise meetCondition ends it.
                            if (curDis + computeDis1 >= maxDis)
                            {
                                if (curDis + computeDis1 > maxDis + 0.00005)
                                {
                                    continue;
                                }
                            }
                            else if (curDis + computeDis1 < maxDis && curDis + computeDis1 > 0.00005)
                            {
                                if (curDis >= (maxDis / 2))
                                {
                                    continue;
                                }
                            }
                            meetCondition = true;
                            break;
                        }

                        #endregion
                    }
                }

                #region 修改正面的铣削路线 使两边的避让参数一致
                // Both full paths are filtered again with radius plus sideAvoident, so the front
                // and back base passes use the same avoidance margin.
                sideCrc.Clear();
                //正面往反面挪动一个避让距离
                sideCrc.Add(OperatePlaneFlags.双面铣, sideAvoident + handleDiameter);
                #endregion
                #region 镜像加工后路线
                if (computePointsFan.Count > 1)
                {
                    computePointsFan = HandlesCommonUtil.GetPointsInPanelRange(computePointsFan, maxX, minX, maxY, minY, sideCrc, handleDiameter);
                }
                if (computePoints.Count > 1)
                {
                    computePoints = HandlesCommonUtil.GetPointsInPanelRange(computePoints, maxX, minX, maxY, minY, sideCrc, handleDiameter);
                }
                #endregion
            }
            else
            {
                // Reached when either offset path has fewer than two points, so no two-sided route
                // can be built.
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow");
            }
            #endregion
            #endregion

            #region 计算路径            
            // The front pass goes to full thickness plus AdditionalDepthDoorHandle, for example 18
            // + 0.5 = 18.5, so it cuts past the far face.
            double thickness1 = thickness + paramStation.AdditionalDepthDoorHandle;
            // Front route: the front base path plus any front layers, built into levels by the
            // helper.
            machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, param, paramStation, computePoints, pointsWithLevelList, curFace, thickness1, tempPanel, handleTool);
            // On the param.Direction side, the final front point is pushed out to sideAvoid beyond
            // the panel edge. For example, 右面 with maxX 600, sideAvoid 5 and X 590 adds a point at
            // X 605 with the last point's speed type.
            var faceChangePoint = machinePositions[machinePositions.Count - 1].Point;
            bool hasChangeEndPoint = false;
            if (direction == OperatePlaneFlags.右面 && faceChangePoint.X < maxX + sideAvoid)
            {
                faceChangePoint.X = maxX + sideAvoid;
                hasChangeEndPoint = true;
            }
            else if (direction == OperatePlaneFlags.后面 && faceChangePoint.Y < maxY + sideAvoid)
            {
                faceChangePoint.Y = maxY + sideAvoid;
                hasChangeEndPoint = true;
            }
            else if (direction == OperatePlaneFlags.左面 && faceChangePoint.X > minX - sideAvoid)
            {
                faceChangePoint.X = minX - sideAvoid;
                hasChangeEndPoint = true;
            }
            else if (direction == OperatePlaneFlags.前面 && faceChangePoint.Y > minY - sideAvoid)
            {
                faceChangePoint.Y = minY - sideAvoid;
                hasChangeEndPoint = true;
            }
            if (hasChangeEndPoint)
            {
                machinePositions.Add(new MachiningSpeedPoint(faceChangePoint, machinePositions[machinePositions.Count - 1].SpeedType, false));
            }
            #endregion

            #region 反面燕尾槽路线
            // NaN marks "no start point" when the front route is empty;
            // GetMachingSpeedPointInLevel receives it as the back route's start.
            Vector3 starNegativePoint = Vector3.NaN;
            if (machinePositions.Count > 0)
            {
                starNegativePoint = machinePositions[machinePositions.Count - 1].Point;
            }
            // Back route at cutDepth, built from the back base path and the back layers collected
            // in the loop, starting from where the front route ended.
            var machinePositions1 = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, param, paramStation, computePointsFan, antippWithLevelList, curFace, cutDepth, tempPanel, handleTool, new List<Vector3>() { starNegativePoint });
            //如果铣削完反面的坐标点不为空 把正反面的坐标点连接起来 一起放到正面的路线中
            if (machinePositions1.Count > 0 && machinePositions.Count > 0)
            {
                Vector3 p1 = machinePositions[machinePositions.Count - 1].Point;
                Vector3 p2 = machinePositions1[0].Point;
                // Both junction points are moved to safe positions outside the panel, using
                // sideAvoid.
                p1 = CommonPosUtil.GetSafePositionForFeedBackTool(p1, maxX, minX, maxY, minY, sideAvoid);
                p2 = CommonPosUtil.GetSafePositionForFeedBackTool(p2, maxX, minX, maxY, minY, sideAvoid);
                OperatePlaneFlags tempDirection = CommonPosUtil.GetFacePosBesidePanel(new Vector2(p1.X, p1.Y), maxX, minX, maxY, minY);
                OperatePlaneFlags tempDirection1 = CommonPosUtil.GetFacePosBesidePanel(new Vector2(p2.X, p2.Y), maxX, minX, maxY, minY);
                if (p1 != machinePositions[machinePositions.Count - 1].Point)
                {
                    // An idle (空走) move is added only if the safe position differs from where the
                    // front route actually ended.
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(p1.X, p1.Y, p1.Z), SpeedType.空走, false));
                }
                // When the two points sit beside different sides of the panel, the tool lifts to
                // safe Z and crosses at that height. On 底面 that height is thickness + safeDist,
                // for example 18 + 20 = 38; otherwise it is -safeDist.
                if (tempDirection != tempDirection1 || tempDirection == OperatePlaneFlags.双面铣 || tempDirection == OperatePlaneFlags.双面铣)
                {
                    var safePos1 = curFace == OperatePlaneFlags.底面 ? new Vector3(0, 0, thickness + safeDist) : new Vector3(0, 0, -safeDist);

                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(p1.X, p1.Y, 0) + safePos1, SpeedType.下降, false));

                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(p2.X, p2.Y, 0) + safePos1, SpeedType.下降, false));
                }
                else
                {
                    // On the same side the tool moves across at the front end's Z and then goes to
                    // the back start's Z, with no lift.
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(p2.X, p2.Y, p1.Z), SpeedType.下降, false));
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(p2.X, p2.Y, p2.Z), SpeedType.下降, false));
                }
                machinePositions.AddRange(machinePositions1);
            }
            else
            {
                // Both routes must yield points, because the junction needs the last front point
                // and the first back point.
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points");
            }
            #endregion

            #region 安全退刀路线
            // Entry and exit points are pushed outside the panel on the param.Direction side.
            Vector3 p3 = machinePositions[0].Point;
            Vector3 p4 = machinePositions[machinePositions.Count - 1].Point;
            p4 = CommonPosUtil.GetSafePositionForFeedBackTool(p4, maxX, minX, maxY, minY, sideAvoid, param.Direction);
            p3 = CommonPosUtil.GetSafePositionForFeedBackTool(p3, maxX, minX, maxY, minY, sideAvoid, param.Direction);

            // An entry move is inserted only when the first point lies farther than 0.1 from its
            // safe position.
            if (!(machinePositions[0].Point.Equals(p3, 0.1)))
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(p3, SpeedType.空走, false));
            }

            // An exit move is always appended, even when the last point already lies outside the
            // panel.
            machinePositions.Add(new MachiningSpeedPoint(p4, SpeedType.空走, false));
            #endregion

            //反转回原位置
            if (camParamSource.Direction != OperatePlaneFlags.后面)
            {
                // Rotates the whole chained route from the 后面 frame back to
                // camParamSource.Direction, the same way as in the single-contour route.
                var tempRangle = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.后面, camParamSource.Direction), tempPanel, machinePositions);
                machinePositions = tempRangle.Item2;
            }

            return machinePositions;
        }
    }
}
