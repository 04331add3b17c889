/*
 * Builds the machining points for an ox-horn handle cut in a door panel, choosing one of three
 * routines by the lock machining style. Each routine reads the handle outline from the parameters,
 * turns it anticlockwise, extends it past the panel edges by the side avoid distance, offsets it
 * by the tool radius and keeps the points inside the panel range. The clear-edge routine gives one
 * pass at a single depth. The narrow and wide routines also step repeated offsets of a back
 * outline inward by at most the cut distance, collect each ring as a back track, and hand
 * everything to HandlesCommonUtil.GetMachingSpeedPointInLevel, then add safe-speed approach and
 * retract points. Every routine rotates its result when camParamSource.Direction is not Middle,
 * and the routines only read the shared fields handleTool, paramStation, machineStyle and
 * camParamSource.
 */
using netCore.RotatePanel;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using System;
using System.Collections.Generic;
using System.Linq;

using Obledex.Phoenix.Localization;
using static NceCrcHelper.NceCrcApi;

using netToolLib;
using netModel;
using netModel.Enum;
using netModel.netHole;

namespace netCore.MachinePoints
{

    /// <summary>
    /// 牛角拉手加工点
    /// </summary>
    public partial class OxHornThreePos : BaseHandlePos
    {
        /// <summary>
        /// 获取加工点
        /// </summary>
        /// <returns></returns>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Runs before the style dispatch so that each routine below works on checked
            // parameters.
            CheckParamHasValue();
            // Only these style values give points; the narrow and wide branches each accept both
            // the plain and the project variant.
            if (machineStyle == NewLockMachineStyle)
            {
                return GetMachingPointsClearEdge();
            }
            else if (machineStyle == MidNarrrowLockMachineStyle || machineStyle == MidNarrrowProjectLockMachineStyle)
            {
                return GetMachingPointsNarrow();
            }
            else if (machineStyle == MidWideLockMachineStyle || machineStyle == MidWideProjectLockMachineStyle)
            {
                return GetMachingPointsWide();
            }
            else
            {
                // An unknown style gives an empty list rather than an exception, so callers must
                // handle a path with no points.
                return new List<MachiningSpeedPoint>();
            }
        }

        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            // The panel and parameter arguments are passed in the opposite order to this method's
            // own signature.
            return GetOxhornTwoFromParamInBack(tempParam, tempPanel, styleEnum, handleVertexType);
        }
        #region 新锁
        /// <summary>
        /// 获取加工点----新锁
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // The vertex request passes MidWideLockMachineStyle and View3; the result tuple
            // carries the panel, the outline and the handle parameters.
            var pospanelandvertex = GetVertexesFromParam(true, MidWideLockMachineStyle, HandleViewType.View3);
            List<Vector3> originalVertex = netMap.GeoMapHelper.LwPolylineToPolyline(pospanelandvertex.Item2);
            PanelSimpleForRotate curPanel = pospanelandvertex.Item1;
            CDoorHandleParam handleParam = pospanelandvertex.Item3;
            double panelThickness = curPanel.Thickness;
            double panelMaxX = curPanel.MaxX;
            double panelMinX = curPanel.MinX;
            double panelMaxY = curPanel.MaxY;
            double panelMinY = curPanel.MinY;
            double panelLength = curPanel.Length;
            double panelWidth = curPanel.Width;
            List<LwPolylineVertex> backInPanel = new List<LwPolylineVertex>();
            // The outline is made anticlockwise before any offset so that the offset and extension
            // calls below always work on the same winding.
            if (!netMap.GeoMathUtil.IsPolygonAntiClockWise(originalVertex))
            {
                originalVertex.Reverse();
            }
            double toolDia = handleTool.Diameter;
            double toolRadio = toolDia * 0.5;
            int.TryParse(handleTool.Number, out int toolNum);
            double safeDist = handleTool.SafeDist;
            double cutDepth = handleParam.Depth;
            netToolLib.OperatePlaneFlags curDirection = handleParam.Direction;
            netToolLib.OperatePlaneFlags curface = handleParam.CurFace;
            netToolLib.OperatePlaneFlags arrowFace = handleParam.ArrowFace;
            crc_t toolCrc = crc_t.none;

            // The false flag selects one variant of the side avoid distance; the narrow routine
            // also asks for the true variant for its safe positions.
            double avoidDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            // Modes 1 and 2 are applied in turn to the same list; their result is not captured, so
            // only what they do to originalVertex carries forward.
            DeviceHelper.GetExtendMillingVertexByDistance(originalVertex, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 1);
            DeviceHelper.GetExtendMillingVertexByDistance(originalVertex, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 2);

            var machineTrack = new List<List<Vector3>>();
            // Offsets the outline by the tool radius with no controller compensation (crc_t.none),
            // so the points are tool-centre positions.
            List<Vector3> offsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(originalVertex, toolCrc, toolDia / 2, insert_t.delta_0_0);
            Dictionary<netToolLib.OperatePlaneFlags, double> dicSide = new Dictionary<netToolLib.OperatePlaneFlags, double>();
            // The Top side gets the tool radius plus the avoid distance as its margin when the
            // points are clipped to the panel range.
            dicSide.Add(netToolLib.OperatePlaneFlags.Top, toolDia * 0.5 + avoidDistance);
            List<Vector3> pointsInRange = HandlesCommonUtil.GetPointsInPanelRange(offsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);

            netToolLib.OperatePlaneFlags handleFace = doorhandleBase.ParamObj.CurFace;
            // Cut depth as a Z level: on the Front face it is measured down from the top surface,
            // otherwise up from zero; with thickness 18 and depth 5 this gives Z 13 on Front and Z
            // 5 on any other face.
            Vector3 move = new Vector3(0, 0, handleFace == netToolLib.OperatePlaneFlags.Front ? panelThickness - handleParam.Depth : handleParam.Depth);
            Vector3 beginPointExtend = handleFace != netToolLib.OperatePlaneFlags.Front ? new Vector3(0, 0, -handleTool.SafeDist) : new Vector3(0, 0, panelThickness + handleTool.SafeDist);
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            // Each point's Z is first reset to 0 and then shifted by move, so the whole contour is
            // cut at one depth with default speed points.
            pointsInRange.ForEach(p =>
            {
                machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + move));
            });
            if (camParamSource.Direction != netToolLib.OperatePlaneFlags.Middle)
            {
                // Rotates the points from the Middle orientation to the CAM direction; only the
                // rotated points (Item2) are kept.
                var pospanelandangle = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(netToolLib.OperatePlaneFlags.Middle, camParamSource.Direction), curPanel, machinePositions);
                machinePositions = pospanelandangle.Item2;
            }

            return machinePositions;
        }
        #endregion
        #region 中开标准锁

        /// <summary>
        /// 获取加工点----中开标准锁
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetMachingPointsNarrow()
        {
            // The vertex request uses the narrow lock style; this outline serves both as the
            // contour and as the start of the back offsets.
            var pospanelandvertexparam = GetVertexesFromParam(true, MidNarrrowLockMachineStyle, HandleViewType.View3);
            PanelSimpleForRotate curPanel = pospanelandvertexparam.Item1;
            CDoorHandleParam handleParam = pospanelandvertexparam.Item3;
            List<Vector3> originalVertex = netMap.GeoMapHelper.LwPolylineToPolyline(pospanelandvertexparam.Item2);

            double panelThickness = curPanel.Thickness;
            double panelMaxX = curPanel.MaxX;
            double panelMinX = curPanel.MinX;
            double panelMaxY = curPanel.MaxY;
            double panelMinY = curPanel.MinY;
            double panelLength = curPanel.Length;
            double panelWidth = curPanel.Width;
            List<LwPolylineVertex> parampospointinpanel = new List<LwPolylineVertex>();
            List<LwPolylineVertex> backpospointinpanel = new List<LwPolylineVertex>();
           
            if (!netMap.GeoMathUtil.IsPolygonAntiClockWise(originalVertex))
            {
                originalVertex.Reverse();
            }
            double toolDia = handleTool.Diameter;
            double toolRadio = toolDia * 0.5;
            int.TryParse(handleTool.Number, out int toolNum);
            double safeDist = handleTool.SafeDist;
            double cutDepth = handleParam.Depth;
            netToolLib.OperatePlaneFlags curDirection = handleParam.Direction;
            netToolLib.OperatePlaneFlags curface = handleParam.CurFace;
            netToolLib.OperatePlaneFlags arrowface = handleParam.ArrowFace;
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            crc_t toolCrc = crc_t.none;

            // avoidDist (true variant) is used only for the end extension and the safe approach
            // and retract points below.
            double avoidDist = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);

            // avoidDistance (false variant) drives the outline extension and the panel-range
            // margins.
            double avoidDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            DeviceHelper.GetExtendMillingVertexByDistance(originalVertex, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 1);
            DeviceHelper.GetExtendMillingVertexByDistance(originalVertex, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 2);
            // cutDistance is the largest step between neighbouring offset rings.
            double cutDistance = CommonPosUtil.GetCutLengthForDiameter(toolDia, paramStation.SlotToolSpacing, false);
            // The station limit caps the step only when it is positive and smaller; with a
            // computed step of 12 and a limit of 10 the step is 10, and a limit of 0 leaves 12.
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < cutDistance)
            {
                cutDistance = paramStation.HandleToolMaxFeedLength;
            }
            var backMachineTrack = new List<List<Vector3>>();
            List<Vector3> offsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(originalVertex, toolCrc, toolDia / 2, insert_t.delta_0_0);
            // Starts as the same list as offsetpoints; the loop later replaces backoffsetpoints
            // with new lists, so offsetpoints still holds the first offset contour.
            List<Vector3> backoffsetpoints = offsetpoints;
            List<netToolLib.OperatePlaneFlags> dire = new List<netToolLib.OperatePlaneFlags>();
            dire.Add(handleParam.Direction);

            Dictionary<netToolLib.OperatePlaneFlags, double> dicSide = new Dictionary<netToolLib.OperatePlaneFlags, double>();

            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> onlyBackTupleRangeList = null;
            // Fewer than two offset points means there is no outline to cut, and the else branch
            // throws a CamException.
            if (backoffsetpoints.Count > 1)
            {
                double backDist = 0;
                backDist = toolDia * 0.5;

                List<Vector3> backpointsInRange = new List<Vector3>();
                dicSide.Clear();
                dicSide.Add(netToolLib.OperatePlaneFlags.Top, toolRadio);

                // The Top margin for the first distance depends on the machining direction type:
                // PositiveUp uses the tool radius alone, any other type adds the avoid distance.
                var machineToolType = CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, handleParam.MachingDirection);
                if (machineToolType == (ToolTypeEnum)EveryToolPosTypeEnum.PositiveUp)
                {
                    dicSide.Clear();
                    dicSide.Add(netToolLib.OperatePlaneFlags.Top, toolRadio);
                }
                else
                {
                    dicSide.Clear();
                    dicSide.Add(netToolLib.OperatePlaneFlags.Top, avoidDistance + toolRadio);
                }
                // firstdistance is the extent of the clipped offset points measured towards
                // curDirection, and decides whether any back rings are needed.
                double firstdistance = DeviceHelper.GetDistanceToSideMax(HandlesCommonUtil.GetPointsInPanelRange(backoffsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio), curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                // backDist here is still the tool radius, so the rings start whenever
                // firstdistance exceeds minus that radius.
                if (firstdistance + backDist > 0D)
                {
                    double secondSng = 0D;

                    dicSide.Clear();
                    dicSide.Add(netToolLib.OperatePlaneFlags.Top, avoidDistance + toolRadio);
                    List<Vector3> firPointsInRange = HandlesCommonUtil.GetPointsInPanelRange(backoffsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);
                    // Builds range tuples from the points clipped with the larger margin and
                    // writes secondSng through ref; the tuples go unchanged to
                    // GetMachingSpeedPointInLevel.
                    onlyBackTupleRangeList = HandlesCommonUtil.GetRangeListTuple(handleParam, handleTool, paramStation, firPointsInRange, curPanel, handleParam.Direction, ref secondSng);

                    // From here backDist is the tool radius less secondSng; a positive secondSng
                    // makes backDist smaller than the radius, which later stops the loop once the
                    // remaining depth drops under one step.
                    backDist = toolRadio - secondSng;

                    double loopOffsetDist = firstdistance;
                    // The counter caps the loop at 100 passes, so it ends even if the offsets stop
                    // shrinking.
                    int loopCounts = 100;
                    List<Vector3> nextoffsetpoints = new List<Vector3>();
                    // Each pass offsets the current ring inward by a step and records the clipped
                    // ring as one back track; at least three points are needed to offset again.
                    while (loopCounts > 0 && backoffsetpoints.Count > 2)
                    {
                        loopCounts--;
                        double distt = cutDistance;
                        bool isNeedBreak = false;
                        // Remaining distance of the current ring towards curDirection; adding
                        // backDist gives the amount still to cut.
                        loopOffsetDist = DeviceHelper.GetDistanceToSideMax(backoffsetpoints, curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                       
                        // When the remaining amount equals cutDistance within 5e-5 the loop stops;
                        // otherwise a full step is taken, so with cutDistance 10 a remaining
                        // amount of 28 gives a step of 10.
                        if (loopOffsetDist + backDist >= cutDistance)
                        {
                            if (loopOffsetDist + backDist <= cutDistance + 5e-5)
                            {
                                isNeedBreak = true;
                            }
                            else
                            {
                                distt = cutDistance;
                            }
                        }
                        else if (loopOffsetDist + backDist < cutDistance && loopOffsetDist + backDist > 5e-5)
                        {
                            // Partial last step: the loop stops if backDist is under the radius or
                            // the ring is within half a step of the side; otherwise the step is
                            // the remaining distance, so with cutDistance 10, backDist equal to
                            // the radius and loopOffsetDist 6, the step is 6.
                            if (backDist < toolRadio)
                            {
                                isNeedBreak = true;
                            }
                            else if (loopOffsetDist < cutDistance * 0.5)
                            {
                                isNeedBreak = true;
                            }
                            else
                            {
                                distt = loopOffsetDist;
                            }
                        }
                        else
                        {
                            // A remaining amount of 5e-5 or less means nothing is left to cut.
                            isNeedBreak = true;
                        }

                        if (isNeedBreak)
                        {
                            break;
                        }

                        // When the full step gives one point or none, the same ring is retried
                        // with half the step before the pass gives up.
                        nextoffsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(backoffsetpoints, toolCrc, distt, insert_t.delta_0_0);
                        if (nextoffsetpoints.Count <= 1)
                        {
                            nextoffsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(backoffsetpoints, toolCrc, distt * 0.5, insert_t.delta_0_0);
                        }
                        // An accepted ring replaces the current one and is clipped with just the
                        // tool radius as Top margin before being stored.
                        if (nextoffsetpoints.Count > 1)
                        {
                            backoffsetpoints = nextoffsetpoints;
                            dicSide.Clear();
                            dicSide.Add(netToolLib.OperatePlaneFlags.Top, toolRadio);
                            List<Vector3> pointsList = HandlesCommonUtil.GetPointsInPanelRange(backoffsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);
                            backMachineTrack.Add(pointsList);
                        }
                        else if (nextoffsetpoints.Count == 1)
                        {
                            // A single point means the offset collapsed, so no further ring can be
                            // made; with no points at all the current ring is kept and the pass
                            // counter still runs down.
                            break;
                        }

                        // The same stop rules are checked again on the new ring, without choosing
                        // a step, so the loop ends at once instead of starting a pass that would
                        // only break.
                        loopOffsetDist = DeviceHelper.GetDistanceToSideMax(backoffsetpoints, curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);

                        if (loopOffsetDist + backDist >= cutDistance)
                        {
                            if (loopOffsetDist + backDist <= cutDistance + 5e-5)
                            {
                                break;
                            }
                        }
                        else if (loopOffsetDist + backDist < cutDistance && loopOffsetDist + backDist > 5e-5)
                        {
                            if (backDist < toolRadio)
                            {
                                break;
                            }
                            else if (loopOffsetDist < cutDistance * 0.5)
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

                // The contour pass itself is clipped with the avoid distance plus the radius as
                // Top margin, matching the clear-edge routine.
                if (offsetpoints.Count > 1)
                {
                    dicSide.Clear();
                    dicSide.Add(netToolLib.OperatePlaneFlags.Top, avoidDistance + toolDia * 0.5);
                    offsetpoints = HandlesCommonUtil.GetPointsInPanelRange(offsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);
                }
            }
            else
            {
                // Raised when the first offset yields fewer than two points.
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow", string.Empty);
            }

            // Combines the contour, the back rings and the range tuples into speed points for the
            // layered cut; the narrow routine passes null where the wide one passes an empty list.
            machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, handleParam, paramStation, offsetpoints, backMachineTrack, curface, cutDepth, curPanel, handleTool, null,
                onlyBackTupleRangeList, netToolLib.OperatePlaneFlags.Top);

            // If the path ends below panelMaxY plus avoidDist, one more point at that Y with the
            // same speed type is appended; netDxf Vector3 is a value type, so changing lastPoint
            // leaves the stored point unchanged.
            if (machinePositions.Count > 0)
            {
                Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                bool isNeedAddExtendPoint = false;
                if (lastPoint.Y < panelMaxY + avoidDist)
                {
                    lastPoint.Y = panelMaxY + avoidDist;
                    isNeedAddExtendPoint = true;
                }
                if (isNeedAddExtendPoint)
                {
                    machinePositions.Add(new MachiningSpeedPoint(lastPoint, machinePositions[machinePositions.Count - 1].SpeedType));
                }
            }
            Vector3 lastMoveFlag = Vector3.NaN;
            if (machinePositions.Count > 0)
            {
                lastMoveFlag = machinePositions[machinePositions.Count - 1].Point;
            }


            // The list can only be empty here if the layered call returned no points, since the
            // extension step only adds.
            if (machinePositions.Count <= 0)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points", string.Empty);
            }

            Vector3 vBegin = machinePositions[0].Point;
            Vector3 vEnd = machinePositions[machinePositions.Count - 1].Point;

            // The first and last points are moved to safe feed and retract positions clear of the
            // panel side, using avoidDist and the handle direction.
            vEnd = CommonPosUtil.GetSafePositionForFeedBackTool(vEnd, panelMaxX, panelMinX, panelMaxY, panelMinY, avoidDist, handleParam.Direction);
            vBegin = CommonPosUtil.GetSafePositionForFeedBackTool(vBegin, panelMaxX, panelMinX, panelMaxY, panelMinY, avoidDist, handleParam.Direction);
            // The safe start is inserted only if it differs from the first point by more than the
            // 0.1 tolerance.
            if (!machinePositions[0].Point.Equals(vBegin, 0.1))
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(vBegin, SpeedType.safeSpeed));
            }
            // The safe end is always appended, even when it equals the last point.
            machinePositions.Add(new MachiningSpeedPoint(vEnd, SpeedType.safeSpeed));
            
            // Rotation comes last, after the safe points are added, so those points rotate with
            // the rest of the path.
            if (camParamSource.Direction != netToolLib.OperatePlaneFlags.Middle)
            {
                var pospanelandangle = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(netToolLib.OperatePlaneFlags.Middle, camParamSource.Direction), curPanel, machinePositions);
                machinePositions = pospanelandangle.Item2;
            }
            return machinePositions;
        }
        #endregion

        #region 中开宽锁

        /// <summary>
        /// 获取加工点----中开宽锁
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetMachingPointsWide()
        {
            // The front outline is taken with the narrow style; the wide routine uses it only as
            // the inner limit for the back rings.
            var pospanelandvertexparam = GetVertexesFromParam(true, MidNarrrowLockMachineStyle, HandleViewType.View3);
            // The back outline is requested with MidWidePKLock and is the shape whose offsets form
            // both the contour and the rings.
            var backposition = GetVertexesFromBackSide(pospanelandvertexparam.Item1, pospanelandvertexparam.Item3, MachineStyleEnum.MidWidePKLock, HandleViewType.View3);
            
            PanelSimpleForRotate curPanel = pospanelandvertexparam.Item1;
            CDoorHandleParam handleParam = pospanelandvertexparam.Item3;
            List<Vector3> originalVertex = netMap.GeoMapHelper.LwPolylineToPolyline(pospanelandvertexparam.Item2);
            // Both outlines are turned into point lists here, and each is later oriented
            // anticlockwise and extended on its own.
            List<Vector3> backPostion = netMap.GeoMapHelper.LwPolylineToPolyline(backposition);
            double panelThickness = curPanel.Thickness;
            double panelMaxX = curPanel.MaxX;
            double panelMinX = curPanel.MinX;
            double panelMaxY = curPanel.MaxY;
            double panelMinY = curPanel.MinY;
            double panelLength = curPanel.Length;
            double panelWidth = curPanel.Width;
            if (!netMap.GeoMathUtil.IsPolygonAntiClockWise(originalVertex))
            {
                originalVertex.Reverse();
            }

            double toolDia = handleTool.Diameter;
            double toolRadio = toolDia * 0.5;
            // The full diameter, not the radius, is the clearance for the safe start and end
            // points in this routine.
            double toolRadio2 = toolDia;

            int.TryParse(handleTool.Number, out int toolNum);
            double safeDist = handleTool.SafeDist;
            double cutDepth = handleParam.Depth;
            netToolLib.OperatePlaneFlags curDirection = handleParam.Direction;
            netToolLib.OperatePlaneFlags curface = handleParam.CurFace;
            netToolLib.OperatePlaneFlags arrowface = handleParam.ArrowFace;
            crc_t toolCrc = crc_t.none;

            double avoidDistance = CommonHelper.GetSideAvoidDistance(handleTool,paramStation,false);

            DeviceHelper.GetExtendMillingVertexByDistance(originalVertex, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 1);
            DeviceHelper.GetExtendMillingVertexByDistance(originalVertex, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 2);
            // The back outline is oriented and extended independently of the front one, using the
            // same avoid distance and modes.
            if (!netMap.GeoMathUtil.IsPolygonAntiClockWise(backPostion))
            {
                backPostion.Reverse();
            }
            DeviceHelper.GetExtendMillingVertexByDistance(backPostion, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 1);
            DeviceHelper.GetExtendMillingVertexByDistance(backPostion, avoidDistance, toolDia, panelMaxX, panelMinX, panelMaxY, panelMinY, 2);
            double cutDistance = CommonPosUtil.GetCutLengthForDiameter(toolDia, paramStation.SlotToolSpacing, false); ;
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < cutDistance)
            {
                cutDistance = paramStation.HandleToolMaxFeedLength;
            }
            var machineTrack = new List<List<Vector3>>();
            var backMachineTrack = new List<List<Vector3>>();
           
            // Tool-centre offset of the front outline; it is never cut here and only bounds how
            // far the back rings may go.
            List<Vector3> offsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(originalVertex, toolCrc, toolDia / 2, insert_t.delta_0_0);
            // Tool-centre offset of the back outline; it seeds the ring loop and, once clipped,
            // becomes the contour pass.
            List<Vector3> backoffsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(backPostion, toolCrc, toolDia / 2, insert_t.delta_0_0);
            // loopoffsetpoints is the ring being stepped inward; backoffsetpoints keeps the first
            // back offset.
            List<Vector3> loopoffsetpoints = backoffsetpoints;
            List<netToolLib.OperatePlaneFlags> dire = new List<netToolLib.OperatePlaneFlags>();
            dire.Add(handleParam.Direction);
            double fadfa = toolDia * 0.5;
            Dictionary<netToolLib.OperatePlaneFlags, double> dicSide = new Dictionary<netToolLib.OperatePlaneFlags, double>();
            dicSide.Add(netToolLib.OperatePlaneFlags.Top, toolRadio);
            // Both offsets need at least two points, otherwise a CamException is thrown.
            if (loopoffsetpoints.Count > 1 && offsetpoints.Count > 1)
            {
                // firstDistanceWide is the extent of the clipped back points towards curDirection
                // and seeds backDist.
                double firstDistanceWide = DeviceHelper.GetDistanceToSideMax(HandlesCommonUtil.GetPointsInPanelRange(
                    backoffsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio),
                    curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                List<Vector3> pointsListNarrow = new List<Vector3>();
                // The front contour clipped with the radius margin; its extent, temdistanceNarrow,
                // is the limit the back rings are compared against.
                pointsListNarrow = HandlesCommonUtil.GetPointsInPanelRange(offsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);
                double firstDistanceNarrow = DeviceHelper.GetDistanceToSideMax(
                    pointsListNarrow,
                    curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                
                double temdistanceNarrow = firstDistanceNarrow;

                var originalpointsinrange = HandlesCommonUtil.GetPointsInPanelRange(originalVertex, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);
                DeviceHelper.GetDistanceToSideMax(
                    originalpointsinrange,
                    curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);

                // Unlike the narrow routine, the amount left to cut is backDist plus half the
                // diameter (fadfa), with no range tuple correction.
                double backDist = firstDistanceWide;
                if (backDist + fadfa > 0D)
                {
                    int looptimeAfter = 100;
                    List<Vector3> nextoffsetpoints = new List<Vector3>();
                    bool isBreakLoop = false;
                    // Up to 100 passes while the ring keeps at least three points.
                    while (looptimeAfter > 0 && loopoffsetpoints.Count > 2 && !isBreakLoop)
                    {
                        looptimeAfter--;
                        double distt = cutDistance;
                        bool isNeedBreak = false;

                        // A full step is taken while the remaining amount is at least cutDistance;
                        // with cutDistance 10 and fadfa 3, a backDist of 12 gives a step of 10.
                        backDist = DeviceHelper.GetDistanceToSideMax(loopoffsetpoints, curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                        if (backDist + fadfa >= cutDistance)
                        {
                            distt = cutDistance;
                        }
                        else if (backDist + fadfa < cutDistance && backDist + fadfa > 5e-5)
                        {
                            // For a partial step the loop stops when backDist is under half a
                            // step, otherwise the step equals backDist; with cutDistance 10 and
                            // fadfa 3, a backDist of 6 gives a step of 6 and a backDist of 4 ends
                            // the loop.
                            if (backDist < cutDistance * 0.5)
                            {
                                isNeedBreak = true;
                            }
                            else
                            {
                                distt = backDist;
                            }
                        }
                        else
                        {
                            isNeedBreak = true;
                        }

                        if (isNeedBreak)
                        {
                            break;
                        }

                        // As in the narrow routine, the step is halved once if the full offset
                        // yields one point or none.
                        nextoffsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(loopoffsetpoints, toolCrc, distt, insert_t.delta_0_0);

                        if (nextoffsetpoints.Count <= 1)
                        {
                            nextoffsetpoints = netMap.GeoMathUtil.PoylinePtVsDoCrc(loopoffsetpoints, toolCrc, distt * 0.5, insert_t.delta_0_0);
                        }
                        if (nextoffsetpoints.Count > 1)
                        {
                            dicSide.Clear();
                            dicSide.Add(netToolLib.OperatePlaneFlags.Top, toolRadio);
                            loopoffsetpoints = nextoffsetpoints;
                            List<Vector3> distpointsList = new List<Vector3>();
                            List<Vector3> pointsList = HandlesCommonUtil.GetPointsInPanelRange(loopoffsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);
                            // The checks against the front contour run only when that contour has
                            // at least two points; without them no ring is recorded.
                            if (nextoffsetpoints.Count > 1 && pointsListNarrow.Count > 1)
                            {
                                double firtestance = DeviceHelper.GetDistanceToSideMax(
                                    nextoffsetpoints,
                                    curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                                // Intersections between the new back ring and the front contour
                                // decide whether the back rings have reached the front outline.
                                var intersect = netMap.GeoMathUtil.LineIntersectContainTerminal(nextoffsetpoints, pointsListNarrow);
                                // With no crossing, the ring is kept only while its extent is
                                // still greater than the front contour's; otherwise the loop ends.
                                if (intersect.Count == 0)
                                {
                                    if (temdistanceNarrow < firtestance)
                                    {
                                        loopoffsetpoints = nextoffsetpoints;
                                        distpointsList = pointsList;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // With crossings, the loop ends only when both extents are
                                    // equal and every crossing lies at panelMaxY minus that extent
                                    // within 5e-5; in every other case the ring is kept.
                                    if (temdistanceNarrow == firtestance && intersect.All(o => netMap.GeoMathUtil.CompareDouble(panelMaxY - o.Item2.Y
                                        , temdistanceNarrow, 5e-5)))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        loopoffsetpoints = nextoffsetpoints;
                                        distpointsList = pointsList;
                                    }
                                }

                                // Only a ring that still has points inside the panel range is
                                // added as a back track.
                                if (distpointsList.Count > 0)
                                {
                                    backMachineTrack.Add(distpointsList);
                                }
                            }
                        }
                        else if (nextoffsetpoints.Count == 1)
                        {
                            break;
                        }

                        // The stop rules are checked again on the new ring so that the loop ends
                        // without starting a pass that would only break.
                        backDist = DeviceHelper.GetDistanceToSideMax(loopoffsetpoints, curDirection, panelMaxX, panelMinX, panelMaxY, panelMinY);
                        isNeedBreak = false;
                        if (backDist + fadfa < cutDistance)
                        {
                            if (backDist + fadfa > 5e-5)
                            {
                                if (backDist < cutDistance * 0.5)
                                {
                                    isNeedBreak = true;
                                }
                            }
                            else
                            {
                                isNeedBreak = true;
                            }
                        }

                        if (isNeedBreak)
                        {
                            break;
                        }
                    }
                }

                // The first back offset becomes the contour pass, clipped with the avoid distance
                // plus the radius as Top margin.
                if (backoffsetpoints.Count > 1)
                {
                    dicSide.Clear();
                    dicSide.Add(netToolLib.OperatePlaneFlags.Top, avoidDistance + toolDia * 0.5);
                    var pointstest = HandlesCommonUtil.GetPointsInPanelRange(backoffsetpoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicSide, toolRadio);
                    backoffsetpoints = pointstest;
                }
            }
            else
            {
                // Raised when either outline offsets to fewer than two points.
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow", string.Empty);
            }
            // The back contour and back rings go to the layered call; the front contour is not
            // passed on, and the range tuple argument is null.
            var machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, handleParam, paramStation, backoffsetpoints, backMachineTrack, curface, cutDepth, curPanel, handleTool, new List<Vector3>(),
                null, netToolLib.OperatePlaneFlags.Top);
           
            // Raised when the layered call returns no points; unlike the narrow routine, no end
            // extension towards panelMaxY is added here.
            if (machinePositions.Count <= 0)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points", string.Empty);
            }
            Vector3 vBegin = machinePositions[0].Point;
            Vector3 vEnd = machinePositions[machinePositions.Count - 1].Point;
            // Safe end and start positions use the full tool diameter as clearance, in the handle
            // direction.
            vEnd = CommonPosUtil.GetSafePositionForFeedBackTool(vEnd, panelMaxX, panelMinX, panelMaxY, panelMinY, toolRadio2, handleParam.Direction);
            vBegin = CommonPosUtil.GetSafePositionForFeedBackTool(vBegin, panelMaxX, panelMinX, panelMaxY, panelMinY, toolRadio2, handleParam.Direction);
            // As in the narrow routine, the safe start is inserted only beyond the 0.1 tolerance,
            // the safe end is always appended, and rotation is applied last.
            if (!machinePositions[0].Point.Equals(vBegin, 0.1))
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(vBegin, SpeedType.safeSpeed));
            }
            machinePositions.Add(new MachiningSpeedPoint(vEnd, SpeedType.safeSpeed));
            if (camParamSource.Direction != netToolLib.OperatePlaneFlags.Middle)
            {
                var pospanelandangle = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(netToolLib.OperatePlaneFlags.Middle, camParamSource.Direction), curPanel, machinePositions);
                machinePositions = pospanelandangle.Item2;
            }
            return machinePositions;
        }
        #endregion
    }
}
