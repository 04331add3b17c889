/*
 * Builds the machining points for the second hole of a horned hinge handle: the tool path is
 * worked out as if the panel faced FRONT, then rotated to the real direction when it doesn't.
 * GetMachingPoints picks a route from the inherited machineStyle. The clear-edge route offsets one
 * outline by the tool radius and drops it to a single depth. The normal route compensates a front
 * outline and a back-side outline, steps extra offset passes outward from the back-side one, and
 * joins the two holes with safe moves before adding entry and exit moves. Both routes read the
 * inherited handleTool, paramStation, doorhandleBase and camParamSource.
 */
using NceCrcHelper;
using netCore;
using netCore.MachinePoints;
using netCore.netMap;
using netCore.Util;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MachinePoints
{
    public class OxHornTwoPos : BaseHandlePos
    {
        //生产有角铰链第二个孔
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // CLEARLINETWO gets the single-depth clear-edge path; every other machine style goes
            // through the two-hole normal path.
            if (machineStyle == MachineStyleEnum.CLEARLINETWO)
            {
                return GetMachingPointsClearEdge();
            }
            return GetMachingPointsNormal();
        }

        /// <summary>
        /// Hands the parameters to GetOxhornTwoFromParamInBack with the param ahead of the panel,
        /// the reverse of this method's own argument order.
        /// </summary>
        public override List<netDxf.Entities.LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            return GetOxhornTwoFromParamInBack(tempParam, tempPanel, styleEnum, handleVertexType);
        }

        #region 通孔的加工点位

        /// <summary>
        /// Produces one cutting contour at one depth, with no stepped passes and no separate second
        /// hole.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // The tuple returned for the OXHORNBACK style and OxHornBack view holds the panel, the
            // outline polyline and the handle parameters, in that order.
            var tuple = GetVertexesFromParam(true, MachineStyleEnum.OXHORNBACK, HandleViewType.OxHornBack);
            PanelSimpleForRotate panelgg = tuple.Item1;
            List<netDxf.Vector3> vertexes = GeoMapHelper.LwPolylineToPolyline(tuple.Item2);
            CDoorHandleParam paramObject = tuple.Item3;
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            double panelThickness = panelgg.Thickness;
            double panelMaxX = panelgg.MaxX, panelMinX = panelgg.MinX, panelMaxY = panelgg.MaxY, panelMinY = panelgg.MinY;
            // Putting the outline in anticlockwise order makes the right-hand compensation below
            // fall on the same side of the outline however it was drawn.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes))
            {
                vertexes.Reverse();
            }

            double handleToolDiamter = handleTool.Diameter;
            double handleToolRadius = handleToolDiamter * 0.5;

            NceCrcApi.crc_t crcWay = NceCrcApi.crc_t.right;

            double cutSideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation,false);
            // Both calls run on the outline list with modes 1 and 2, and their results are not
            // kept, so any effect reaches the path only through that list.
            DeviceHelper.GetExtendMillingVertexByDistance(vertexes, cutSideDistance, handleToolDiamter, panelMaxX, panelMinX, panelMaxY, panelMinY, 1);
            DeviceHelper.GetExtendMillingVertexByDistance(vertexes, cutSideDistance, handleToolDiamter, panelMaxX, panelMinX, panelMaxY, panelMinY, 2);

            // Offsetting by half the diameter turns the outline into the path of the tool centre.
            List<netDxf.Vector3> extendVertexes1 = GeoMathUtil.PoylinePtVsDoCrc(vertexes, crcWay, handleToolDiamter / 2, NceCrcApi.insert_t.NOT_INSERT);


            // Only the FLIP entry is filled, with radius plus side distance; for example a 6 mm
            // tool with a 2 mm side distance gives 5.
            Dictionary<OperatePlaneFlags, double> avoidDist = new Dictionary<OperatePlaneFlags, double>();
            avoidDist.Add(OperatePlaneFlags.FLIP, handleToolDiamter * 0.5 + cutSideDistance);

            var targetVertexs1 = HandlesCommonUtil.GetPointsInPanelRange(extendVertexes1, panelMaxX,
             panelMinX, panelMaxY, panelMinY, avoidDist, handleToolRadius);

            // On the UP face the cut level is measured down from the top surface, otherwise up
            // from zero: with an 18 mm panel and a 5 mm depth, Z is 13 on UP and 5 otherwise.
            netDxf.Vector3 tCoorOffset = ((BaseParam3D)doorhandleBase.ParamObj).CurFace == OperatePlaneFlags.UP ? new netDxf.Vector3(0, 0, (panelThickness - paramObject.Depth)) : new netDxf.Vector3(0, 0, paramObject.Depth);

            targetVertexs1.ForEach(p =>
            {
                // Each point's own Z is dropped and replaced by the face offset, so the whole
                // contour is one flat CUT level.
                machinePositions.Add(new MachiningSpeedPoint(new netDxf.Vector3(p.X, p.Y, 0) + tCoorOffset, SpeedType.CUT));
            });

            // Points were computed for a FRONT-facing panel, so for any other direction the list
            // is replaced by the rotated copy in Item2.
            if (((BaseParam3D)camParamSource).Direction != OperatePlaneFlags.FRONT)
            {
                var result = RotatePanel.RotateCommon.GetRotateAngleForMachinePoints(RotatePanel.RotateCommon
                     .GetRangleFromDirection(OperatePlaneFlags.FRONT, ((BaseParam3D)camParamSource).Direction)
                     , panelgg, machinePositions);
                machinePositions = result.Item2;
            }
            return machinePositions;
        }


        #endregion

        #region 非通孔的加工点位
        /// <summary>
        /// Cuts the front hole through the full thickness in stepped passes, then travels to the
        /// back-side hole and cuts it at the handle depth.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsNormal()
        {
            // This is the deepest cut the tool can make in a single pass, and it is compared with
            // the panel thickness below.
            double cutDepth = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, false);
            //取出拉手铰链外沿的点位
            var tuple = GetVertexesFromParam(true, MachineStyleEnum.TWOSIDEBORING, HandleViewType.OxHornBack);
            PanelSimpleForRotate panelgg = tuple.Item1;
             List<netDxf.Vector3> vertexes = GeoMapHelper.LwPolylineToPolyline(tuple.Item2);
            CDoorHandleParam paramObject = tuple.Item3;

             // The front hole is cut through in one pass, so a tool that reaches less than the
             // thickness stops the job. For example, 15 mm on an 18 mm panel throws, and the
             // message gives the tool number and the depth to two decimals.
             if (cutDepth < panelgg.Thickness)
             {
                 throw new CamException(Obledex.Phoenix.Localization.Localizer.LS("netCore.Log.CamExceptionToolDepthCanNotSupport", "当前拉手需要切透加工，所选刀具单次加工深度过小，无法加工。") + "\r\nToolsNumber:" + handleTool.Number + " ToolsMaxDepthSingleTime:" + cutDepth.ToString("0.00"));
             }

             // The second contour is the back-side outline for the same panel and parameters,
             // requested with the OXHORNBACK style and OxHornBack view.
             List<netDxf.Vector3> vertexes2 = GeoMapHelper.LwPolylineToPolyline(GetVertexesFromBackSide(panelgg, paramObject, MachineStyleEnum.OXHORNBACK, HandleViewType.OxHornBack));
             
             double panelThickness = panelgg.Thickness;
             double panelMaxX = panelgg.MaxX, panelMinX = panelgg.MinX, panelMaxY = panelgg.MaxY, panelMinY = panelgg.MinY;

            // Both outlines are put in the same winding so that right-hand compensation moves each
            // of them the same way.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes))
            {
                vertexes.Reverse();
            }
            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes2))
            {
                vertexes2.Reverse();
            }


            double handleToolDiamter = handleTool.Diameter;
            double handleToolRadius = handleToolDiamter * 0.5;

            double handleToolSafeDist = handleTool.SafeDist;
            double doorhandleTwoDepth = paramObject.Depth;
            OperatePlaneFlags doorHandleDirection = paramObject.Direction;
            OperatePlaneFlags handleCurFace = paramObject.CurFace;

            // Called without the third argument, unlike cutSideDistance below, so the two
            // distances can differ. This one places the safe points outside the panel.
            double afterAvoidDepth = CommonHelper.GetSideAvoidDistance(handleTool, paramStation);

            List<MachiningSpeedPoint> machingPositions = new List<MachiningSpeedPoint>();
            NceCrcApi.crc_t crcWay = NceCrcApi.crc_t.right;

            double cutSideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            DeviceHelper.GetExtendMillingVertexByDistance(vertexes, cutSideDistance, handleToolDiamter, panelMaxX, panelMinX, panelMaxY, panelMinY, 1);
            DeviceHelper.GetExtendMillingVertexByDistance(vertexes, cutSideDistance, handleToolDiamter, panelMaxX, panelMinX, panelMaxY, panelMinY, 2);
            DeviceHelper.GetExtendMillingVertexByDistance(vertexes2, cutSideDistance, handleToolDiamter, panelMaxX, panelMinX, panelMaxY, panelMinY, 1);
            DeviceHelper.GetExtendMillingVertexByDistance(vertexes2, cutSideDistance, handleToolDiamter, panelMaxX, panelMinX, panelMaxY, panelMinY, 2);

            // Step per pass comes from the diameter and the slot spacing, and is capped only when
            // the station maximum is positive: a computed 8 with a maximum of 5 gives 5, and a
            // maximum of 0 leaves 8.
            double everytimeCutLength = CommonPosUtil.GetCutLengthForDiameter(handleToolDiamter, paramStation.SlotToolSpacing);
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < everytimeCutLength)
            {
                everytimeCutLength = paramStation.HandleToolMaxFeedLength;
            }
         
            // Each entry is one clipped offset pass. Passes made while isFirst1 is set go to
            // cutLines2, others to cutLines1.
            var cutLines1 = new List<List<netDxf.Vector3>>();
            var cutLines2 = new List<List<netDxf.Vector3>>();

            List<netDxf.Vector3> extendVertexes1 = GeoMathUtil.PoylinePtVsDoCrc(vertexes, crcWay, handleToolDiamter / 2, NceCrcApi.insert_t.NOT_INSERT);
            List<netDxf.Vector3> extendVertexes2 = GeoMathUtil.PoylinePtVsDoCrc(vertexes2, crcWay, handleToolDiamter / 2, NceCrcApi.insert_t.NOT_INSERT);

            // The stepping starts from the compensated back-side path, and each accepted pass
            // replaces it with the next offset.
            List<netDxf.Vector3> tempArcPath = extendVertexes2;

            #region 循环生成多刀具补偿线

            // Radius margin added to each remaining distance before comparing it with the step
            // length.
            double sideRadiusX2 = handleToolRadius * 1;
            Dictionary<OperatePlaneFlags, double> avoidDist = new Dictionary<OperatePlaneFlags, double>();
            avoidDist.Clear();
  
            avoidDist.Add(OperatePlaneFlags.FLIP, handleToolRadius);
           
            // Both compensated contours need at least two points; otherwise the positions are
            // rejected with the Wide and Narrow error.
            if (tempArcPath.Count > 1 && extendVertexes1.Count>1)
            {
                var targetVertexsModify3 = HandlesCommonUtil.GetPointsInPanelRange(extendVertexes2, panelMaxX,
                 panelMinX, panelMaxY, panelMinY, avoidDist, handleToolRadius);
                // dist12 is the greatest distance of the clipped back-side points toward the
                // handle direction side, and it seeds the first go/no-go check.
                var dist12 = DeviceHelper.GetDistanceToSideMax(targetVertexsModify3, doorHandleDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);

                // Defaults to minus the radius; it is replaced by the front contour's side
                // distance when the back-side path has more than one point.
                Double sideRadius = -sideRadiusX2;
                List<netDxf.Vector3> targetVertexs2 = new List<netDxf.Vector3>();
                if (extendVertexes2.Count > 1)
                {
                    targetVertexs2 = HandlesCommonUtil.GetPointsInPanelRange(extendVertexes1, panelMaxX,
                         panelMinX, panelMaxY, panelMinY, avoidDist, handleToolRadius);
                    sideRadius = DeviceHelper.GetDistanceToSideMax(targetVertexs2, doorHandleDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                }
                double sideRadiusX = dist12;
                double sideRadiusSum = sideRadiusX + sideRadiusX2;
               
                // No passes are stepped when the back-side distance plus the radius is not
                // positive.
                if (sideRadiusSum>0)
                {
                    // Hard cap of 100 passes so the loop ends even if the distances never settle.
                    int extendLoop = 100;
                    List<netDxf.Vector3> arcPoints = new List<netDxf.Vector3>();
                    bool isLast1 = false;
                    bool isFirst1 = true;
                    // A machine direction of 0 clips passes one radius beyond the panel; any other
                    // value adds the side distance to that.
                    if (CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, paramObject.MachingDirection) == 0)
                    {
                        avoidDist.Clear();
                        avoidDist.Add(OperatePlaneFlags.FLIP, handleToolRadius);
                    }
                    else
                    {
                        avoidDist.Clear();
                        avoidDist.Add(OperatePlaneFlags.FLIP, cutSideDistance + handleToolRadius);
                    }
                    // The loop stops at the cap, when the path has fewer than three points, or
                    // once isLast1 is set.
                    while (extendLoop-- > 0 && tempArcPath.Count > 2 && !isLast1)
                    {
                        double vCutLength = everytimeCutLength;
                        bool isLastOne2 = false;
                        // Remaining distance plus radius decides the step. With step 8 and radius
                        // 3: distance 10 gives 13, a full step of 8. Distance 4 gives 7, and since
                        // 4 is not under half a step it steps 4. Distance 3 is under 4, so this is
                        // the last pass.
                        sideRadiusSum = DeviceHelper.GetDistanceToSideMax(tempArcPath, doorHandleDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                        if (sideRadiusSum + sideRadiusX2  >= everytimeCutLength)
                        {
                            // The 0.00005 tolerance treats a remainder equal to one step as
                            // finished, but only after the first pass.
                            if (!isFirst1 && (sideRadiusSum + sideRadiusX2 ) <= (everytimeCutLength + 0.00005))
                            {
                                isLastOne2 = true;
                            }
                            else
                            {
                                vCutLength = everytimeCutLength;
                            }
                        }
                        else if (sideRadiusSum + sideRadiusX2  < everytimeCutLength && sideRadiusSum + sideRadiusX2 > 0.00005)
                        {
                            if (sideRadiusSum < everytimeCutLength * 0.5)
                            {
                                isLastOne2 = true;
                            }
                            else
                            {
                                vCutLength = sideRadiusSum;
                            }
                        }
                        else
                            isLastOne2 = true;

                       

                        // A last-pass result on the first pass leaves the loop without cutting
                        // anything more; later ones also mark the loop as done.
                        if (isLastOne2)
                        {
                           if (isFirst1)
                            {
                                break;
                            }
                            else
                            {
                                isLast1 = true;
                                break;
                            }
                        }
                        // The next pass is the current path offset outward by the step. If that
                        // collapses to one point or none, half the step is tried.
                        arcPoints = GeoMathUtil.PoylinePtVsDoCrc(tempArcPath, crcWay, vCutLength, NceCrcApi.insert_t.NOT_INSERT);
                        if (arcPoints.Count <= 1)
                        {
                            arcPoints = GeoMathUtil.PoylinePtVsDoCrc(tempArcPath, crcWay, vCutLength * 0.5, NceCrcApi.insert_t.NOT_INSERT);
                        }
                        if (arcPoints.Count > 1)
                        {
                            tempArcPath = arcPoints;
                            List<netDxf.Vector3> targetVertexs = new List<netDxf.Vector3>();
                            List<netDxf.Vector3> targetVertexsArcNextCut = HandlesCommonUtil.GetPointsInPanelRange(tempArcPath, panelMaxX,
                                panelMinX, panelMaxY, panelMinY, avoidDist, handleToolRadius);

                            // A pass is recorded only when the front contour produced at least two
                            // clipped points.
                            if (arcPoints.Count > 1 && targetVertexs2.Count > 1)
                            {
                                var distNextCrcArc = DeviceHelper.GetDistanceToSideMax(arcPoints, doorHandleDirection, panelMaxX,
                                    panelMinX, panelMaxY, panelMinY);
                                if (isFirst1)
                                {
                                    // On the first pass, a new path that neither crosses the front
                                    // contour nor reaches as far as it toward the side ends the
                                    // loop, and that pass is not kept.
                                    bool isIntersectAfterCrc = GeoMathUtil.LineIntersectContainTerminal(arcPoints, targetVertexs2).Count > 0;
                                    if (isIntersectAfterCrc == false)
                                    {
                                        if (sideRadius > distNextCrcArc)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            tempArcPath = arcPoints;
                                            targetVertexs = targetVertexsArcNextCut;
                                        }
                                    }
                                    else
                                    {
                                        tempArcPath = arcPoints;
                                        targetVertexs = targetVertexsArcNextCut;
                                    }
                                }
                                else
                                {
                                    tempArcPath = arcPoints;
                                    targetVertexs = targetVertexsArcNextCut;
                                }
                                // Passes clipped down to no points inside the allowed range are
                                // not kept.
                                if(targetVertexs.Count>0)
                                {
                                    if(isFirst1)
                                        cutLines2.Add(targetVertexs);
                                    else
                                        cutLines1.Add(targetVertexs);
                                }
                                
                            }
                        }
                        else if (arcPoints.Count == 1)
                        {
                            // A path that collapsed to a single point cannot be offset further, so
                            // stepping ends.
                            break;
                        }


                        // After a pass the remaining distance is measured again, using the same
                        // thresholds as at the top of the loop.
                        sideRadiusSum = DeviceHelper.GetDistanceToSideMax(tempArcPath, doorHandleDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                        if (isFirst1)
                        {
                            // On the first pass the loop goes on while at least a full step, or at
                            // least half a step, is left, and breaks otherwise.
                            isLastOne2 = false;                            
                            if (sideRadiusSum + sideRadiusX2 >= everytimeCutLength)
                            {
                                continue;
                            }
                            else if (sideRadiusSum +sideRadiusX2< everytimeCutLength
                            && sideRadiusSum + sideRadiusX2 > 0.00005)
                            {
                                if (sideRadiusSum  < everytimeCutLength * 0.5)
                                {
                                    isLastOne2 = true;
                                }
                            }
                            else
                                isLastOne2 = true;

                            if (!isLastOne2)
                            {
                                continue;
                            }
                            else
                                break;
                        }
                        else
                        {
                            // Later passes go on under the same thresholds; any other result marks
                            // the loop as finished before breaking.
                            if (sideRadiusSum + sideRadiusX2 >= everytimeCutLength)
                            {
                                if (!(sideRadiusSum + sideRadiusX2 <= everytimeCutLength + 0.00005))
                                    continue;
                                else
                                    isLast1 = true;
                            }
                            else if (sideRadiusSum + sideRadiusX2 < everytimeCutLength
                        && sideRadiusSum + sideRadiusX2 > 0.00005)
                            {
                                if (!(sideRadiusSum < everytimeCutLength * 0.5))
                                    continue;
                                else
                                    isLast1 = true;
                            }
                            else
                               isLast1 = true;
                            break;
                        }                         
                    }                   
                }
               
                // Both finished contours are clipped with radius plus side distance, whichever
                // machine direction was used for the passes.
                avoidDist.Clear();
                avoidDist.Add(OperatePlaneFlags.FLIP, cutSideDistance + handleToolRadius);

                if (extendVertexes2.Count > 1)
                {
                    extendVertexes2 = HandlesCommonUtil.GetPointsInPanelRange(extendVertexes2, panelMaxX,
                 panelMinX, panelMaxY, panelMinY, avoidDist, handleToolRadius);
                }
                               
                if (extendVertexes1.Count > 1)
                {
                    extendVertexes1 = HandlesCommonUtil.GetPointsInPanelRange(extendVertexes1, panelMaxX,
                     panelMinX, panelMaxY, panelMinY, avoidDist, handleToolRadius);
                }
            }
            else
            {
                 throw new CamException(Obledex.Phoenix.Localization.Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow");
            }
            #endregion
            // The front hole goes the full thickness plus the station's extra handle depth so that
            // it cuts through; the second hole uses the handle's own Depth.
            double tempDepth1 = panelThickness + paramStation.AdditionalDepthDoorHandle;
            //生成在前面的点位
            machingPositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, paramObject, paramStation, extendVertexes1, cutLines1, handleCurFace,
             tempDepth1, panelgg, handleTool);

                
            //先处理第一个点
            var startPositionPoint = machingPositions[machingPositions.Count - 1].Point;
            // When the front hole ends short of the handle side, an extra point is added outside
            // the panel. For example, on the RIGHT side with MaxX 600, a distance of 10 and a last
            // X of 595, a point at X 610 is appended with the last point's speed type.
            bool isChange = false;
            if (doorHandleDirection == OperatePlaneFlags.RIGHT && startPositionPoint.X < panelMaxX + afterAvoidDepth)
            {
                startPositionPoint.X = panelMaxX + afterAvoidDepth;
                isChange = true;
            }
            else if (doorHandleDirection == OperatePlaneFlags.FRONT && startPositionPoint.Y < panelMaxY + afterAvoidDepth)
            {
                startPositionPoint.Y = panelMaxY + afterAvoidDepth;
                isChange = true;
            }
            else if (doorHandleDirection == OperatePlaneFlags.LEFT && startPositionPoint.X > panelMinX - afterAvoidDepth)
            {
                startPositionPoint.X = panelMinX - afterAvoidDepth;
                isChange = true;
            }
            else if (doorHandleDirection == OperatePlaneFlags.BACK && startPositionPoint.Y > panelMinY - afterAvoidDepth)
            {
                startPositionPoint.Y = panelMinY - afterAvoidDepth;
                isChange = true;
            }

            if (isChange)
            {
                machingPositions.Add(new MachiningSpeedPoint(startPositionPoint,
                    machingPositions[machingPositions.Count - 1].SpeedType));
            }
                

            // NaN stands for no previous point; otherwise the last point of the front hole is
            // passed in as the reference for generating the second hole.
            netDxf.Vector3 lastPoint = netDxf.Vector3.NaN;
            if (machingPositions.Count > 0)
            {
                lastPoint = machingPositions[machingPositions.Count - 1].Point;
            }

            //生成第二个孔的点位
            var holePositions2 = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, paramObject, paramStation, extendVertexes2, cutLines2,
                handleCurFace, doorhandleTwoDepth, panelgg, handleTool,
                new List<netDxf.Vector3>() { lastPoint });

            // Both holes must have points, or the job stops with the No points error.
            if (holePositions2.Count > 0 && machingPositions.Count > 0)
            {
                    //计算两个孔加工点位之间的移动路径
                    netDxf.Vector3 startPosition = machingPositions[machingPositions.Count - 1].Point;
                    netDxf.Vector3 endPosition = holePositions2[0].Point;

                    // Both ends of the link move are first pushed to safe positions outside the
                    // panel before the travel between holes is planned.
                    startPosition = CommonPosUtil.GetSafePositionForFeedBackTool(startPosition,
                        panelMaxX, panelMinX, panelMaxY, panelMinY, afterAvoidDepth);
                    endPosition = CommonPosUtil.GetSafePositionForFeedBackTool(endPosition, panelMaxX,
                        panelMinX, panelMaxY, panelMinY, afterAvoidDepth);

                    // The side of the panel each safe point lies beside decides whether the tool
                    // can travel around the edge or must lift.
                    OperatePlaneFlags postionSide1 = CommonPosUtil.GetFacePosBesidePanel(new netDxf.Vector2(startPosition.X, startPosition.Y),
                        panelMaxX, panelMinX, panelMaxY, panelMinY);
                    OperatePlaneFlags postionSide2 = CommonPosUtil.GetFacePosBesidePanel(new netDxf.Vector2(endPosition.X, endPosition.Y),
                        panelMaxX, panelMinX, panelMaxY, panelMinY);

                    // The extra MOVE is added only when the safe start differs from where the
                    // front hole ended.
                    if (startPosition != machingPositions[machingPositions.Count - 1].Point)
                    {
                        machingPositions.Add(new MachiningSpeedPoint(new netDxf.Vector3(startPosition.X, startPosition.Y, startPosition.Z)
                            , SpeedType.MOVE));
                    }

                    // When both points lie beside the same non-FLIP side, the tool travels across
                    // at the start height and then moves to the end height. Otherwise it lifts
                    // clear of the face: with an 18 mm panel and a safe distance of 5, that is Z
                    // 23 on UP and -5 on the other face.
                    if (postionSide1 == postionSide2 && postionSide1 != OperatePlaneFlags.FLIP)
                    {
                        machingPositions.Add(new MachiningSpeedPoint(new netDxf.Vector3(endPosition.X, endPosition.Y, startPosition.Z)
                            , SpeedType.QUICKMOVE));
                        machingPositions.Add(new MachiningSpeedPoint(new netDxf.Vector3(endPosition.X, endPosition.Y, endPosition.Z)
                          , SpeedType.QUICKMOVE));
                    }
                    else
                    {
                        var temoZCoor = handleCurFace == OperatePlaneFlags.UP ?
                            new netDxf.Vector3(0, 0, panelThickness + handleToolSafeDist) : new netDxf.Vector3(0, 0, -handleToolSafeDist);
                        machingPositions.Add(new MachiningSpeedPoint(new netDxf.Vector3(startPosition.X, startPosition.Y, 0) + temoZCoor
                            , SpeedType.QUICKMOVE));

                        machingPositions.Add(new MachiningSpeedPoint(new netDxf.Vector3(endPosition.X, endPosition.Y, 0) + temoZCoor
                         , SpeedType.QUICKMOVE));
                    }
                    // Second hole points follow the link move, so the list runs front hole,
                    // travel, back-side hole.
                    machingPositions.AddRange(holePositions2);
            }
            else
            {
                throw new CamException(Obledex.Phoenix.Localization.Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points");
            }
                                            
            // Entry and exit are pushed to safe positions, this time using the handle direction.
            netDxf.Vector3 pt_start = machingPositions[0].Point;
            netDxf.Vector3 pt_end = machingPositions[machingPositions.Count - 1].Point;
            pt_end = CommonPosUtil.GetSafePositionForFeedBackTool(pt_end, panelMaxX, panelMinX, panelMaxY, panelMinY
                , afterAvoidDepth, doorHandleDirection);
            pt_start = CommonPosUtil.GetSafePositionForFeedBackTool(pt_start, panelMaxX, panelMinX, panelMaxY, panelMinY
                , afterAvoidDepth, doorHandleDirection);

            // A lead-in MOVE is added only when the safe start is more than 0.1 away from the
            // first point. The exit MOVE is always appended.
            if (!machingPositions[0].Point.Equals(pt_start, 0.1))
            {
                machingPositions.Insert(0, new MachiningSpeedPoint(pt_start, SpeedType.MOVE));
            }
            machingPositions.Add(new MachiningSpeedPoint(pt_end, SpeedType.MOVE));

            // As in the clear-edge path, the finished list is rotated from FRONT to the actual
            // direction.
            if (((BaseParam3D)camParamSource).Direction != OperatePlaneFlags.FRONT)
            {
                var result = RotatePanel.RotateCommon.GetRotateAngleForMachinePoints(RotatePanel.RotateCommon
                    .GetRangleFromDirection(OperatePlaneFlags.FRONT, ((BaseParam3D)camParamSource).Direction)
                    , panelgg, machingPositions);
                machingPositions = result.Item2;
            }

            return machingPositions;
        }
        #endregion


    }
}
