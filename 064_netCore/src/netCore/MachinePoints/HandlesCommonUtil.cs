/*
 * Builds milling tool paths over the XY bounds of a rectangular panel. GetOutLineInBack lays an
 * open outline along one to three panel edges. GetRangeListTuple intersects that outline with the
 * contour to form stepped edge-clearing passes. GetMachingSpeedPointInLevel orders broken-skin
 * runs, edge-clearing passes, extra point lists and the contour into XY passes, each starting near
 * the previous end or in the requested direction. GetMachinePosZBeside then repeats those passes
 * at every cut depth, with linking moves routed outside the panel. Several steps reorder or extend
 * the caller's lists in place, and the remaining helpers clip paths to a grown panel rectangle or
 * build a two-depth slot side extension cut.
 */
using netDxf.Entities;
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using NceCrcHelper;
using netCore.Model;
using netCore.ParamHelper;
using netCore.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;
using netToolLib;
using EnumFlags = netModel.netHole.EnumFlags;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Holds only static methods and no fields, so all state between calls travels in the lists
    /// passed in. Several methods reverse, insert into or overwrite elements of those caller-owned
    /// lists, and later steps depend on the new order.
    /// </summary>
    public class HandlesCommonUtil
    {
        /// <summary>
        /// Builds a single down-and-back stroke through the middle of the in-panel part of a
        /// contour. The points inside the panel give an XY box, and if that box is wider in X than
        /// the tool, the stroke runs at the box's middle X from above the box down near its bottom
        /// and back up. Returns an empty list when the box is narrower.
        /// </summary>
        public static List<Vector3> GetLineMachineFromBack(GlobalProcessParamUtil paramStation, List<Vector3> millingPointsTemp, CDoorHandleParam camParam, double tooldiam, double safeDistance, PanelSimpleForRotate simplePanel)
        {
            double panelLength = simplePanel.Length;
            double panelWitdh = simplePanel.Width;
            double panelMaxX = simplePanel.MaxX;
            double panelMinX = simplePanel.MinX;
            double panelMaxY = simplePanel.MaxY;
            double panelMinY = simplePanel.MinY;
            List<Vector3> millingPointsBack = new List<Vector3>();
            // LINQ Max and Min below throw InvalidOperationException on an empty sequence, so at
            // least one point must survive this filter.
            List<Vector3> runPointsTempIn = CommonPosUtil.GetPointsInPanelRange(millingPointsTemp, 0, panelMaxX, panelMinX, panelMaxY, panelMinY);
            double maxYInPanel = runPointsTempIn.Max(o => o.Y);
            double maxXInPanel = runPointsTempIn.Max(o => o.X);
            double minYInPanel = runPointsTempIn.Min(o => o.Y);
            double minXInPanel = runPointsTempIn.Min(o => o.X);
            // The 0.1 slack lets a width just under the tool diameter still count. Example: X from
            // 100 to 111.95 with a 12 tool gives 11.95 > 11.9, so a stroke is made; X from 100 to
            // 111.8 gives none.
            if (maxXInPanel - minXInPanel > tooldiam - 0.1)
            {
                Vector3 backPoints1 = Vector3.NaN;
                Vector3 backPoints2 = Vector3.NaN;
               
                // Worked example: X 100..160, Y 20..50, tool 12 and safeDistance 5 give a stroke
                // at X = 130, with the top at Y = 50 + 6 + 5 = 61 and the bottom at Y = 20 + 6 =
                // 26. At the bottom the tool circle's edge reaches exactly Y = 20.
                backPoints1.X = (maxXInPanel + minXInPanel) * 0.5;
                backPoints1.Y = maxYInPanel + tooldiam * 0.5 + safeDistance;
                backPoints2.X = (maxXInPanel + minXInPanel) * 0.5;
                backPoints2.Y = minYInPanel + tooldiam * 0.5;
                if (backPoints1 != Vector3.NaN && backPoints2 != Vector3.NaN)
                {
                    // Top, bottom, top: the tool goes down and returns to the start, so whatever
                    // follows begins from the outer point above the box.
                    millingPointsBack.Add(backPoints1);
                    millingPointsBack.Add(backPoints2);
                    millingPointsBack.Add(backPoints1);
                }
            }
            return millingPointsBack;
        }

        /// <summary>
        /// Fills line with an open polyline that follows one, two or three panel edges, chosen from
        /// the handle type, Direction and ArrowFace. lineSub receives only the corner points, which
        /// are also placed between the start and end of line. GetRangeListTuple passes both lists
        /// to DoorHandlePos.GetPointByOutLineInterAndSide. A positive expanelLen moves the edge
        /// runs outward and a negative one moves them inward. The open ends reach 100 past the
        /// panel.
        /// </summary>
        public static void GetOutLineInBack(CDoorHandleParam camParam, List<Vector3> line, List<Vector3> lineSub, PanelSimpleForRotate simplePanel, double expanelLen = 0)
        {    
            double panelMaxX = simplePanel.MaxX;
            double panelMinX = simplePanel.MinX;
            double panelMaxY = simplePanel.MaxY;
            double panelMinY = simplePanel.MinY;
            double panelLength = simplePanel.Length;
            double panelWitdh = simplePanel.Width;
            // Both outputs are cleared first, so whatever they held is lost and the caller may
            // reuse the same lists for each pass.
            line.Clear();
            lineSub.Clear();
            Vector3 startpos = Vector3.NaN;
            Vector3 endpos = Vector3.NaN;

            // For C and O types, specialLength is compared with the panel length. When it equals
            // panelLength and the special X distance is under 0.1, the C/O handling below changes
            // nothing and both faces keep Direction.
            double specialLength = ParamToDoorHandle.GetSpecialLength(camParam, panelLength, panelWitdh);
            // tempDir and camParamOutPanelFace both start as Direction, and the branches below
            // change at most one of them. The resulting pair picks one of four outline shapes. If
            // the two stay equal, no pair matches and the single maxY run in the final else is
            // used.
            OperatePlaneFlags tempDir = camParam.Direction;
            OperatePlaneFlags camParamInPanelFace = camParam.Direction;
            OperatePlaneFlags camParamOutPanelFace = camParam.Direction;
            // B, BT and OBT types take the out face opposite to ArrowFace: 推面 gives 拉面 and 拉面
            // gives 推面. Any other ArrowFace leaves the out face equal to Direction.
            if (camParam.DoorHandleType == EnumFlags.DoorHandlesType.B_Type ||
                camParam.DoorHandleType == EnumFlags.DoorHandlesType.BT_Type ||
                camParam.DoorHandleType == EnumFlags.DoorHandlesType.OBT_Type)
            {
                if (camParam.ArrowFace == OperatePlaneFlags.推面)
                {
                    camParamOutPanelFace = OperatePlaneFlags.拉面;
                }
                else if (camParam.ArrowFace == OperatePlaneFlags.拉面)
                {
                    camParamOutPanelFace = OperatePlaneFlags.推面;
                }
            }
            else if (camParam.DoorHandleType == EnumFlags.DoorHandlesType.C_Type ||
                camParam.DoorHandleType == EnumFlags.DoorHandlesType.O_Type)
            {
                // For C and O types the choice depends on where the special span lies along the
                // panel length.
                double specialDistX = ParamToDoorHandle.GetSpecialDistanceX(camParam, panelLength, panelWitdh);
                if (specialDistX >= 0.1 || specialLength != panelLength)
                {
                    // Here the span starts within 0.1 of zero, and by the outer test it is shorter
                    // than the panel, so the same opposite-face swap as for the B types applies.
                    if (specialDistX < 0.1)
                    {
                        if (camParam.ArrowFace == OperatePlaneFlags.推面)
                        {
                            camParamOutPanelFace = OperatePlaneFlags.拉面;
                        }
                        else if (camParam.ArrowFace == OperatePlaneFlags.拉面)
                        {
                            camParamOutPanelFace = OperatePlaneFlags.推面;
                        }
                    }
                    else if (specialDistX + specialLength > panelLength - 0.1)
                    {
                        // The span ends within 0.1 of the panel end; for example panelLength 600,
                        // specialDistX 200 and specialLength 400 give 600 > 599.9. ArrowFace 拉面
                        // then sets tempDir to 拉面, and ArrowFace 推面 sets the out face to 推面, while
                        // the other value stays Direction. A span lying in the middle changes
                        // nothing.
                        if (camParam.ArrowFace == OperatePlaneFlags.拉面)
                        {
                            tempDir = OperatePlaneFlags.拉面;
                        }
                        else if (camParam.ArrowFace == OperatePlaneFlags.推面)
                        {
                            camParamOutPanelFace = OperatePlaneFlags.推面;
                        }
                    }
                }
            }
            // Follows the maxY edge and then the minX edge. The path runs from 100 past maxX along
            // Y = maxY + expanelLen to the corner at minX - expanelLen, then down to 100 below
            // minY. Example: panel X 0..600, Y 0..400 and expanelLen 2 give (700, 402), (-2, 402),
            // (-2, -100).
            if ((tempDir == OperatePlaneFlags.右 && camParamOutPanelFace == OperatePlaneFlags.推面) ||
                (tempDir == OperatePlaneFlags.推面 && camParamOutPanelFace == OperatePlaneFlags.右))
            {
                startpos = new Vector3(panelMaxX + 100, panelMaxY + expanelLen, 0);
                lineSub.Add(new Vector3(panelMinX - expanelLen, panelMaxY + expanelLen, 0));
                endpos = new Vector3(panelMinX - expanelLen, panelMinY - 100, 0);
            }
            else if ((tempDir == OperatePlaneFlags.右 && camParamOutPanelFace == OperatePlaneFlags.拉面) ||
                (tempDir == OperatePlaneFlags.拉面 && camParamOutPanelFace == OperatePlaneFlags.右))
            {
                // Mirror of the previous shape: along the maxY edge from 100 before minX to the
                // maxX corner, then down the maxX side to 100 below minY.
                startpos = new Vector3(panelMinX - 100, panelMaxY + expanelLen, 0);
                lineSub.Add(new Vector3(panelMaxX + expanelLen, panelMaxY + expanelLen, 0));
                endpos = new Vector3(panelMaxX + expanelLen, panelMinY - 100, 0);
            }
            else if ((tempDir == OperatePlaneFlags.推面 && camParamOutPanelFace == OperatePlaneFlags.拉面) ||
                (tempDir == OperatePlaneFlags.拉面 && camParamOutPanelFace == OperatePlaneFlags.推面))
            {
                // Three sides: up the minX side, across the maxY edge and down the maxX side. Both
                // ends lie 100 below minY, and both corners go into lineSub.
                startpos = new Vector3(panelMinX - expanelLen, panelMinY - 100, 0);
                lineSub.Add(new Vector3(panelMinX - expanelLen, panelMaxY + expanelLen, 0));
                lineSub.Add(new Vector3(panelMaxX + expanelLen, panelMaxY + expanelLen, 0));
                endpos = new Vector3(panelMaxX + expanelLen, panelMinY - 100, 0);
            }
            else
            {
                // No corner: a straight run along the maxY edge, extended 100 past both X ends,
                // and lineSub stays empty.
                startpos = new Vector3(panelMinX - 100, panelMaxY + expanelLen, 0);
                endpos = new Vector3(panelMaxX + 100, panelMaxY + expanelLen, 0);
            }
            // Inserting at index 0 of the cleared list gives the order start, corners, end.
            line.Insert(0, startpos);
            line.AddRange(lineSub);
            line.Add(endpos);
        }

        /// <summary>Callers of one version name the range list lastRangeList (listTupleRange).</summary>
        public static List<MachiningSpeedPoint> GetMachingSpeedPointInLevel(CBaseDoorHandle doorhandleBase, CDoorHandleParam camParam, GlobalProcessParamUtil paramStation,
            List<Vector3> millingPointsLast, List<List<Vector3>> pointListCollection, OperatePlaneFlags objCurFace, double objDepth, PanelSimpleForRotate simplePanel, CTool handleTool,
            List<Vector3> prePosList, List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> lastRangeList)
        {
            // Passes the range list through by name to the overload below, leaving directionFace,
            // offSetDistance and hasCutDepth at their defaults of 空, 0 and 0.
            return GetMachingSpeedPointInLevel(doorhandleBase, camParam, paramStation, millingPointsLast, pointListCollection, objCurFace, objDepth, simplePanel, handleTool, prePosList, listTupleRange: lastRangeList);
        }

        /// <summary>
        /// Builds one level in three steps. It derives the clean-edge and machining direction codes
        /// from the tool, station and handle parameters, then asks
        /// GetMachiningSpeedPointFromCollection for the ordered XY pass lists. GetMachinePosZBeside
        /// then expands those passes into depth layers with linking moves. The lists passed in may
        /// come back reordered or extended, because the pass builder changes them in place.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachingSpeedPointInLevel(
            CBaseDoorHandle doorhandleBase,
            CDoorHandleParam camParam,
            GlobalProcessParamUtil paramStation,
            List<Vector3> millingPointsLast,
            List<List<Vector3>> pointListCollection,
            OperatePlaneFlags objCurFace,
            double objDepth,
            PanelSimpleForRotate simplePanel,
            CTool handleTool,
            List<Vector3> prePosList = null,
            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> listTupleRange = null,
            OperatePlaneFlags directionFace = OperatePlaneFlags.空,
            double offSetDistance = 0,
            double hasCutDepth = 0)
        {
            List<MachiningSpeedPoint> pointList = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> speedPointsList = new List<List<MachiningSpeedPoint>>();

            // Two separate codes. The clean-edge code is passed on as millingDirection and orients
            // the edge-clearing passes. The handle code is passed as machingDirection and orients
            // the broken-skin, collection and contour passes; 0, 1 and 2 are the values tested
            // downstream.
            int machinedirectionsideclear = CommonPosUtil.GetMachineDirectionForHandleSide(handleTool, paramStation, camParam.CleanEdgeDirection);
            int machinedirectionhandle = CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, camParam.MachingDirection);
            speedPointsList.AddRange(GetMachiningSpeedPointFromCollection(paramStation, camParam,
                millingPointsLast, pointListCollection, handleTool, machinedirectionsideclear, machinedirectionhandle, simplePanel,
                listTupleRange, prePosList));

            // Every depth layer repeats all passes, so the result holds about the layer count
            // times the total pass points, plus the linking points.
            return GetMachinePosZBeside(paramStation, speedPointsList, objCurFace,
                objDepth, simplePanel, handleTool, directionFace, offSetDistance, hasCutDepth);
        }

        //一方到三级刀的铣边列表
        public static List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> GetRangeListTuple(CDoorHandleParam camParam, CTool handleTool, GlobalProcessParamUtil paramStation,
             List<Vector3> millingPointsLast, PanelSimpleForRotate tempPanel, OperatePlaneFlags directionFace, ref double edgeClearLength)
        {
            // Splits the contour into edge-clearing passes that step inward from the panel edge.
            // Each pass intersects millingPointsLast with an outline shifted by the tool radius
            // minus edgeClearLength, and stores the three lists that DoorHandlePos returns. The
            // result is empty unless NeedClearEdge is 1 and the clear thickness is positive.
            // edgeClearLength ends as the clearance of the last pass built; it is reset to 0 only
            // when NeedClearEdge is 1 and otherwise keeps the caller's value.
            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> listTupleRange = new List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>>();
            if (camParam.NeedClearEdge == 1)
            {
                double panelMaxX = tempPanel.MaxX;
                double panelMinX = tempPanel.MinX;
                double panelMaxY = tempPanel.MaxY;
                double panelMinY = tempPanel.MinY;

                // A thickness of zero or less builds no passes and leaves edgeClearLength at 0.
                double clearTotalThickness = CommonHelper.GetClearEdgeThickness(camParam, handleTool, paramStation);
                // toolrespace is the step between passes: the station's slot spacing applied to
                // the tool diameter, capped by HandleToolMaxFeedLength when that limit is positive
                // and smaller.
                double toolrespace = CommonPosUtil.GetCutLengthForDiameter(handleTool.Diameter, paramStation.SlotToolSpacing, false);
                if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < toolrespace)
                {
                    toolrespace = paramStation.HandleToolMaxFeedLength;
                }
                double halftoolDiam = handleTool.Diameter * 0.5;
                edgeClearLength = 0;
                if (clearTotalThickness > 0)
                {
                    // The passes run from edgeStartMinLength to edgeStartMaxLength. A clear
                    // thickness no greater than the tool radius gives passes from the thickness to
                    // the radius. A thicker clear starts one step in and ends at the thickness.
                    // Example: radius 6, thickness 10 and step 4 give 4..10, while thickness 3
                    // gives 3..6.
                    double edgeStartMinLength = clearTotalThickness;
                    double edgeStartMaxLength = halftoolDiam;
                    if (clearTotalThickness > halftoolDiam)
                    {
                        edgeStartMinLength = toolrespace;
                        edgeStartMaxLength = clearTotalThickness;
                    }
                    // The largest distance from the contour to the side or sides named by
                    // directionFace. No pass goes beyond that distance plus the radius.
                    double maxDistanceToOneOrTwoSide = DeviceHelper.GetDistanceToSideMax(millingPointsLast, directionFace, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    // Keeps the range from inverting when the step exceeds the thickness; for
                    // example step 12 and thickness 10 give 10..10, which is a single pass.
                    if (edgeStartMinLength > edgeStartMaxLength)
                    {
                        edgeStartMinLength = edgeStartMaxLength;
                    }
                    // Caps the last pass where the tool edge just reaches the contour's farthest
                    // point.
                    if (maxDistanceToOneOrTwoSide + halftoolDiam < edgeStartMaxLength)
                    {
                        edgeStartMaxLength = maxDistanceToOneOrTwoSide + halftoolDiam;
                    }
                    // If the farthest contour point plus the radius is within the first clearance,
                    // no pass is built, the list stays empty and edgeClearLength stays 0.
                    if (maxDistanceToOneOrTwoSide + halftoolDiam > edgeStartMinLength)
                    {
                        int steps = 1;
                        if (edgeStartMaxLength > edgeStartMinLength)
                        {
                            // Step count example: range 4..10, step 4 and far distance 20 give
                            // ceil((min(10, 20) - 4) / 4) = ceil(1.5) = 2, plus 1, which is 3
                            // passes at 4, 8 and 12 clamped to 10.
                            steps = (int)Math.Ceiling((Math.Min(edgeStartMaxLength, maxDistanceToOneOrTwoSide) - edgeStartMinLength) / toolrespace);
                            steps = steps + 1;
                        }

                        for (int j = 0; j < steps; j++)
                        {
                            List<Vector3> line = new List<Vector3>();
                            List<Vector3> lineSub = new List<Vector3>();
                            bool boThirdStep = false;
                            edgeClearLength = toolrespace * j + edgeStartMinLength;
                            // Clamping to either limit marks the final pass. The loop breaks after
                            // adding it, so a clamped clearance is used at most once.
                            if (edgeStartMaxLength < edgeClearLength)
                            {
                                edgeClearLength = edgeStartMaxLength;
                                boThirdStep = true;
                            }
                            if (maxDistanceToOneOrTwoSide + halftoolDiam < edgeClearLength)
                            {
                                edgeClearLength = maxDistanceToOneOrTwoSide + halftoolDiam;
                                boThirdStep = true;
                            }
                            // Positive values put the outline outside the panel edge and negative
                            // values put it inside. With radius 6, clearance 4 gives 2 and
                            // clearance 10 gives -4.
                            double expanelLen = halftoolDiam - edgeClearLength;
                            GetOutLineInBack(camParam, line, lineSub, tempPanel, expanelLen);
                            
                            // GetEdgeClearPoints reads each tuple as Item1, the edge run Item2,
                            // and Item3, so the order in the tuple must stay as DoorHandlePos
                            // returns it.
                            Tuple<List<Vector3>, List<Vector3>, List<Vector3>> rangeListTuple = DoorHandlePos.GetPointByOutLineInterAndSide(millingPointsLast, line, lineSub);
                            listTupleRange.Add(rangeListTuple);
                            if(boThirdStep)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return listTupleRange;
        }

        /// <summary>
        /// Turns XY pass lists into a 3D path. For each depth layer, every pass is replayed at that
        /// layer's Z, and before each pass a linking move joins the previous point to the pass
        /// start. Links that would cross the panel are routed outside it, either at cutting depth
        /// along one side or lifted to the avoid height when changing sides. Throws CamException
        /// when a point that must be moved out is not near any panel edge. The first element of a
        /// pass may be overwritten in the caller's list.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachinePosZBeside(GlobalProcessParamUtil paramStation,
            List<List<MachiningSpeedPoint>> machinePositionsList,
            OperatePlaneFlags objCurFace,
            double objDepth,
            PanelSimpleForRotate simplePanel,
            CTool handleTool,
            OperatePlaneFlags directionFace = OperatePlaneFlags.空,
            double offSetDistance = 0,
            double hasCutDepth = 0
            )
        {
            double diameter = handleTool.Diameter;
            double safedist = handleTool.SafeDist;
            double panelThickness = simplePanel.Thickness;
            double panelMaxX = simplePanel.MaxX;
            double panelMinX = simplePanel.MinX;
            double panelMaxY = simplePanel.MaxY;
            double panelMinY = simplePanel.MinY;
            // For directionFace 右 with a positive offset, the maxY edge used by the side tests
            // below is pulled in by the offset.
            if (directionFace == OperatePlaneFlags.右 && offSetDistance > 0)
            {
                panelMaxY = panelMaxY - offSetDistance;
            }
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            double cutDepth = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, false, false, false, null);
            // Layer count example: objDepth 18, hasCutDepth 0 and cutDepth 5 give ceil(3.6) = 4
            // layers at 5, 10, 15 and 18. With hasCutDepth 8 they give ceil(2) = 2 layers at 13
            // and 18. Nothing is produced when objDepth is not above hasCutDepth.
            int slottingNumbers = (int)Math.Ceiling(((objDepth - hasCutDepth) / cutDepth));
            // Lift height for links between sides. For 底面 it is above the panel at thickness +
            // safe distance; otherwise it is -safe distance, matching the Z convention of ZCoor
            // below.
            Vector3 zAvoid = (objCurFace == OperatePlaneFlags.底面) ? new Vector3(0, 0, panelThickness + safedist) : new Vector3(0, 0, -safedist);
            // Minimum clearance from the panel edge that pushed-out link points must keep.
            double sideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);
            double currentDepth = hasCutDepth;
            #region
            for (int depthCount = 0; depthCount < slottingNumbers; depthCount++)
            {
                currentDepth += cutDepth;
                // The last layer is clamped so the depth never passes objDepth; for example 15 + 5
                // = 20 becomes 18.
                if (currentDepth > objDepth)
                {
                    currentDepth = objDepth;
                }
                // Reaching the full thickness switches to a through cut with depth thickness +
                // AdditionalDepthDoorHandle. Example: thickness 18 and a last layer of 18 give 18
                // plus that extra.
                if (currentDepth >= panelThickness)
                {
                    currentDepth = paramStation.AdditionalDepthDoorHandle + panelThickness;
                }


                // For 底面 the Z is thickness - depth, for example 18 - 5 = 13. For any other face
                // the Z equals the depth.
                Vector3 ZCoor = (objCurFace == OperatePlaneFlags.底面) ? new Vector3(0, 0, panelThickness - currentDepth) : new Vector3(0, 0, currentDepth);
                for (int i = 0; i < machinePositionsList.Count; i++)
                {
                    bool hasHandlePote = false;
                    List<MachiningSpeedPoint> machinePositionsTemp = machinePositionsList[i];
                    // The very first pass of the first layer gets no link and starts straight at
                    // its first point.
                    if (machinePositions.Count > 0)
                    {
                        Vector3 lastpos = machinePositions[machinePositions.Count-1].Point;
                        Vector3 startpos2 = machinePositionsTemp[0].Point;
                        SpeedType type = machinePositionsTemp[0].SpeedType;
                        // Linking is skipped when the start has the same XY as the last point and
                        // the last Z already lies on the cut side of the start Z. lastpos.Z is a
                        // layered value, while startpos2.Z is the raw value stored in the pass.
                        if (lastpos.X != startpos2.X || lastpos.Y != startpos2.Y
                            || !((objCurFace == OperatePlaneFlags.底面 && lastpos.Z >= startpos2.Z) || (objCurFace == OperatePlaneFlags.顶面 && lastpos.Z <= startpos2.Z)))//don't need move
                        {
                            double doubleSideDis = Vector2.Distance(new Vector2(lastpos.X, lastpos.Y), new Vector2(startpos2.X, startpos2.Y));
                            // A start within the tool radius (+0.00005) of the last point, at the
                            // current layer Z, counts as contiguous. No link is added there; at
                            // most the start is replaced.
                            if (doubleSideDis < diameter * 0.5 + 0.00005 && MathHelper.IsEqual(lastpos.Z, ZCoor.Z, 0.1))
                            {
                                if (machinePositionsTemp.Count > 1)
                                {
                                    Vector3 secondPoint = machinePositionsTemp[1].Point;
                                    // Each case requires three things. The pass starts beyond one
                                    // panel edge. Its first two points lie on a straight run
                                    // perpendicular to that edge through the last position: same Y
                                    // within 0.1 for the X edges, same X for the Y edges. And the
                                    // last position is already inward of the start.
                                    if ((startpos2.X < panelMinX && lastpos.X > startpos2.X && MathHelper.IsEqual(lastpos.Y, startpos2.Y, 0.1)
                                        && MathHelper.IsEqual(lastpos.Y, secondPoint.Y, 0.1))
                                       || (startpos2.X > panelMaxX && lastpos.X < startpos2.X && MathHelper.IsEqual(lastpos.Y, startpos2.Y, 0.1)
                                        && MathHelper.IsEqual(lastpos.Y, secondPoint.Y, 0.1))
                                       || (startpos2.Y < panelMinY && lastpos.Y > startpos2.Y && MathHelper.IsEqual(lastpos.X, startpos2.X, 0.1)
                                        && MathHelper.IsEqual(lastpos.X, secondPoint.X, 0.1))
                                       || (startpos2.Y > panelMaxY && lastpos.Y < startpos2.Y && MathHelper.IsEqual(lastpos.X, startpos2.X, 0.1)
                                        && MathHelper.IsEqual(lastpos.X, secondPoint.X, 0.1)))
                                    {
                                        // Replacing the element inside machinePositionsList
                                        // changes the pass for every later layer as well, so later
                                        // layers also start from this position.
                                        machinePositionsTemp[0] = new MachiningSpeedPoint(lastpos, machinePositionsTemp[0].SpeedType, machinePositionsTemp[0].CanXYZGanged,machinePositionsTemp[0].MillingSpeed);
                                    }
                                }
                            }
                            else if (!(lastpos.X < (panelMinX - (diameter * 0.5)) + 0.00005 && startpos2.X < (panelMinX - (diameter * 0.5)) + 0.00005)
                                && !(lastpos.X > (panelMaxX  + (diameter * 0.5)) - 0.00005 && startpos2.X > (panelMaxX  + (diameter * 0.5)) - 0.00005)
                                && !(lastpos.Y < (panelMinY - (diameter * 0.5)) + 0.00005 && startpos2.Y < (panelMinY - (diameter * 0.5)) + 0.00005)
                                && !(lastpos.Y > (panelMaxY + (diameter * 0.5)) - 0.00005 && startpos2.Y > (panelMaxY + (diameter * 0.5)) - 0.00005))
                            {                              
                                // Reached when the two points are not both beyond the same edge by
                                // the tool radius, so a direct move could cut across the panel.
                                // Both ends are first pushed out to sideDistance beyond their
                                // edge.
                                Vector3 point1 = lastpos;
                                OperatePlaneFlags originFace = CommonPosUtil.GetFacePosBesidePanel(new Vector2(point1.X, point1.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);
                                // point1's edge comes from its coordinates together with the face
                                // reported by GetFacePosBesidePanel, paired as 拉面 with maxX, 右
                                // with maxY, 推面 with minX and 左 with minY. Example: maxX 600,
                                // sideDistance 20 and X 605 on 拉面 give 620, while X 630 stays.
                                if (point1.X > panelMaxX - 0.1 && originFace == OperatePlaneFlags.拉面)
                                {
                                    if (point1.X < panelMaxX + sideDistance)
                                    {
                                        point1.X = panelMaxX + sideDistance;
                                    }
                                }
                                else if (point1.Y > panelMaxY - 0.1 && originFace == OperatePlaneFlags.右)
                                {
                                    if (point1.Y < panelMaxY + sideDistance)
                                    {
                                        point1.Y = panelMaxY + sideDistance;
                                    }
                                }
                                else if (point1.X < panelMinX + 0.1 && originFace == OperatePlaneFlags.推面)
                                {
                                    if (point1.X > panelMinX - sideDistance)
                                    {
                                        point1.X = panelMinX - sideDistance;
                                    }
                                }
                                else if (point1.Y < panelMinY + 0.1 && originFace == OperatePlaneFlags.左)
                                {
                                    if (point1.Y > panelMinY - sideDistance)
                                    {
                                        point1.Y = panelMinY - sideDistance;
                                    }
                                }
                                else
                                {
                                    // A last point near no edge, or whose face does not match its
                                    // edge, cannot be moved out, and the whole path is aborted.
                                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsUpPositionError", string.Empty);
                                }
                                // The push-out is a feed move at the last point's Z, so the tool
                                // leaves the cut horizontally.
                                if (point1!=lastpos)
                                {
                                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(point1.X, point1.Y, point1.Z), SpeedType.工进, false, 0));
                                }

                                // point2 uses coordinates only, tested in the order maxX, maxY,
                                // minX, minY, so a start near a corner is pushed across the first
                                // edge that matches.
                                Vector3 point2 = startpos2;
                                if (point2.X > panelMaxX - 0.1)
                                {
                                    if (point2.X < panelMaxX + sideDistance)
                                    {
                                        point2.X = panelMaxX + sideDistance;
                                    }
                                }
                                else if (point2.Y > panelMaxY - 0.1)
                                {
                                    if (point2.Y < panelMaxY + sideDistance)
                                    {
                                        point2.Y = panelMaxY + sideDistance;
                                    }
                                }
                                else if (point2.X < panelMinX + 0.1)
                                {
                                    if (point2.X > panelMinX - sideDistance)
                                    {
                                        point2.X = panelMinX - sideDistance;
                                    }
                                }
                                else if (point2.Y < panelMinY + 0.1)
                                {
                                    if (point2.Y > panelMinY - sideDistance)
                                    {
                                        point2.Y = panelMinY - sideDistance;
                                    }
                                }
                                else
                                {
                                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsUpPositionError", string.Empty);
                                }
                                // Faces are read again after the push-out. Both ends on one named
                                // side allow a link at depth; anything else is lifted.
                                OperatePlaneFlags originFace1 = CommonPosUtil.GetFacePosBesidePanel(new Vector2(point1.X, point1.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);
                                OperatePlaneFlags endFace1 = CommonPosUtil.GetFacePosBesidePanel(new Vector2(point2.X, point2.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);
                                // A change of side, or a face of 空 or 空面, is linked by a rapid
                                // move above point1 at zAvoid, a rapid move above point2, and a
                                // feed down at point2 only if point2 was moved. An unmoved start
                                // is reached by the pass's own first point at layer Z.
                                if (originFace1 != endFace1 || originFace1 == OperatePlaneFlags.空 || originFace1 == OperatePlaneFlags.空面) 
                                {
                                    //需要在外面进行连接
                                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(point1.X, point1.Y, 0) + zAvoid, SpeedType.快进, false, 0));
                                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(point2.X, point2.Y, 0) + zAvoid, SpeedType.快进, false, 0));
                                    if (point2 != startpos2)
                                    {
                                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(point2.X, point2.Y, 0) + ZCoor, SpeedType.工进, false, 0));
                                    }
                                }
                                else
                                {
                                    // Same side: a rapid move to point2 at the last point's depth,
                                    // outside the panel.
                                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(point2.X, point2.Y, point1.Z), SpeedType.快进, false, 0));
                                }
                                hasHandlePote = true;
                            }
                        }
                    }
                     // When no link was built, a rapid move to the pass start at layer Z is added
                     // only if CommonHelper reports the move as leaving the panel. That check
                     // always passes 底面, whatever objCurFace is.
                     if (!hasHandlePote && machinePositions.Count > 0 && machinePositionsTemp.Count > 0)
                     {
                       Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                       Vector3 pointEtart = machinePositionsTemp[0].Point;
                       pointEtart = new Vector3(pointEtart.X,pointEtart.Y,0)+ ZCoor;                        
                       bool outPanelDir = CommonHelper.GetToolMoveIsOutPanel(lastPoint, pointEtart, handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelThickness,OperatePlaneFlags.底面);
                       if (outPanelDir)
                       {
                          machinePositions.Add(new MachiningSpeedPoint(pointEtart, SpeedType.快进, false, 0));
                       }
                    }
                    // Every pass point is re-based to the layer Z, keeping its speed type and
                    // milling speed and marked as ganged XYZ. The pass points' own Z values are
                    // dropped.
                    machinePositionsTemp.ForEach(p => machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + ZCoor, p.SpeedType, true, p.MillingSpeed)));
                }
            }
            #endregion
            return machinePositions;
        }

        /// <summary>
        /// Builds broken-skin runs (points using BrokenSkinSpeed) from the contour.
        /// GetBrokenPointsForDistance sorts contour points into side lists, and each side becomes
        /// an out-and-back run. For any brokenType other than 2, the min-side and max-side runs are
        /// returned with the max side first, unless the previous position is nearer the min side.
        /// For brokenType 2, one side is chosen by direction and winding, and the two-style broken
        /// path comes second. Either tuple item may be empty.
        /// </summary>
        public static Tuple<List<MachiningSpeedPoint>, List<MachiningSpeedPoint>> GetBrokenInPoints(GlobalProcessParamUtil paramStation, CDoorHandleParam camParam, List<Vector3> millingPointsLast, CTool handleTool, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, int brokenType = 1, int machingDirection = 0, List<Vector3> prelastList = null)
        {
            List<MachiningSpeedPoint> speedpoints1 = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> speedpoints2 = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> speedpoints = new List<MachiningSpeedPoint>();
            List<Vector3> millingPointsList1 = new List<Vector3>();
            List<Vector3> millingPointsListTBroken = new List<Vector3>();
            List<Vector3> millingPointsList3 = new List<Vector3>();
            List<Vector3> millingPointsList4 = new List<Vector3>();
            List<Vector3> millingPointsList5 = new List<Vector3>();
            List<Vector3> millingPointsList6 = new List<Vector3>();
            List<Vector3> millingPointsTotal = new List<Vector3>();
            // The contour is copied, so reordering here never touches millingPointsLast.
            millingPointsTotal.AddRange(millingPointsLast);
            // Output lists are filled by position. The same local names sit in different argument
            // slots in GetPointBrokenInTwoStyle, and the final argument is 1 here and 2 there.
            DoorHandlePos.GetBrokenPointsForDistance(millingPointsTotal, panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, handleTool, camParam,
                 millingPointsList1, millingPointsList3, millingPointsList5, millingPointsList4, millingPointsList6, millingPointsListTBroken, 1);
            speedpoints = new List<MachiningSpeedPoint>();
            bool canStartFromMinSide = false;
            // Only machingDirection 0 with a known previous position and more than two contour
            // points compares the sides. Otherwise canStartFromMinSide stays false, and the
            // brokenType 1 result puts the max side first.
            if (machingDirection==0 && prelastList!=null && prelastList.Count > 0 && millingPointsTotal.Count>2)
            {
                Vector3 minFromSide = Vector3.NaN;
                Vector3 maxFromSide = Vector3.NaN;
                // The min side is represented by the first point of list1, or of list3 when list1
                // is empty. The max side uses list4, then list5.
                if (millingPointsList1.Count>0)
                {
                    minFromSide = millingPointsList1[0];
                }
                else if(millingPointsList3.Count > 0)
                {
                    minFromSide = millingPointsList3[0];
                }

                if (millingPointsList4.Count > 0)
                {
                    maxFromSide = millingPointsList4[0];
                }
                else if (millingPointsList5.Count > 0)
                {
                    maxFromSide = millingPointsList5[0];
                }
                Vector3 lastpos = Vector3.NaN;
                if (prelastList != null && prelastList.Count > 0)
                {
                    lastpos= prelastList[prelastList.Count - 1];
                }
                if (!Vector3.IsNaN(minFromSide) && !Vector3.IsNaN(maxFromSide) && !Vector3.IsNaN(lastpos))
                {
                    // Compares XY distances from the previous end point; a tie keeps the max side
                    // first.
                    if (Vector3.DistanceXY(lastpos, minFromSide) < Vector3.DistanceXY(lastpos, maxFromSide))
                    {
                        canStartFromMinSide = true;
                    }
                }
            }
            
            if (brokenType == 2)
            {
                bool isoutSideBroken = false;
                // Only directions 1 and 2 can select the min side (list1 and list3); any other
                // direction uses the max side.
                if (machingDirection == 1 || machingDirection == 2)
                {
                    bool isAntiClockPoly = true;
                    if (millingPointsTotal.Count == 2)
                    {
                        Vector3 startpoint = millingPointsTotal[0];
                        Vector3 endpoint = millingPointsTotal[millingPointsTotal.Count - 1];
                        isAntiClockPoly = CommonHelper.GetIsAntiClockForSidePos(startpoint, endpoint, handleTool.Diameter, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    }
                    else if (millingPointsTotal.Count >= 3)
                    {
                        // For three or more points the polygon test result is negated, while the
                        // two-point test from CommonHelper is used as returned. Both feed the same
                        // direction rule as in GetMachiningSpeedPointFromCollection.
                        isAntiClockPoly = netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(millingPointsTotal);
                        isAntiClockPoly = !isAntiClockPoly;
                    }
                    if ((machingDirection == 1 && isAntiClockPoly) || (machingDirection == 2 && !isAntiClockPoly))
                    {
                        isoutSideBroken = true;
                    }
                }

                if (isoutSideBroken)
                {
                    if (millingPointsList1.Count > 0)
                    {
                        for (int i = 0; i < millingPointsList1.Count; i++)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList1[i], SpeedType.工进Dwell, false, 0));
                        }
                    }

                    // list3 becomes an out-and-back run. For [A, B, C] the points are A (工进Dwell),
                    // then B and C (破边止点 at BrokenSkinSpeed), then C, B, A back as 工进Dwell, with
                    // list1 forward before and reversed after. C appears twice in a row at the
                    // turn.
                    if (millingPointsList3.Count > 0)
                    {
                        for (int i = 0; i < millingPointsList3.Count; i++)
                        {
                            if (i == 0)
                            {
                                speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.工进Dwell, false, 0));
                            }
                            else
                            {
                                speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.破边止点, false, camParam.BrokenSkinSpeed));
                            }
                        }
                    }

                    if (millingPointsList3.Count > 0)
                    {
                        for (int i = millingPointsList3.Count - 1; i >= 0; i--)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.工进Dwell, false, 0));
                        }
                    }

                    if (millingPointsList1.Count > 0)
                    {
                        for (int i = millingPointsList1.Count - 1; i >= 0; i--)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList1[i], SpeedType.工进Dwell, false, 0));
                        }
                    }
                    speedpoints1.AddRange(speedpoints);
                }
                else
                {
                    // The max side runs the other way. list5 [P, Q, R] gives R (工进Dwell), then Q
                    // and P (破边止点), then Q and R back from index 1, so P is not repeated. list4
                    // wraps it, reversed before and forward after.
                    if (millingPointsList4.Count > 0)
                    {
                        for (int i = millingPointsList4.Count - 1; i >= 0; i--)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList4[i], SpeedType.工进Dwell, false, 0));
                        }
                    }

                    if (millingPointsList5.Count > 0)
                    {
                        for (int i = millingPointsList5.Count - 1; i >= 0; i--)
                        {
                            if (i == millingPointsList5.Count - 1)
                            {
                                speedpoints.Add(new MachiningSpeedPoint(millingPointsList5[i], SpeedType.工进Dwell, false, 0));
                            }
                            else
                            {
                                speedpoints.Add(new MachiningSpeedPoint(millingPointsList5[i], SpeedType.破边止点, false, camParam.BrokenSkinSpeed));
                            }
                        }
                    }

                    if (millingPointsList5.Count > 0)
                    {
                        for (int i = 1; i < millingPointsList5.Count; i++)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList5[i], SpeedType.工进Dwell, false, 0));
                        }
                    }

                    if (millingPointsList4.Count > 0)
                    {
                        for (int i = 0; i < millingPointsList4.Count; i++)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList4[i], SpeedType.工进Dwell, false, 0));
                        }
                    }
                    speedpoints1.AddRange(speedpoints);
                }
                //添加T轴破边点
                List<MachiningSpeedPoint> speedpoints3 = GetPointBrokenInTwoStyle(paramStation, camParam, millingPointsTotal, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool);
                // The second item is the two-style broken path, reversed when the min side was
                // chosen.
                speedpoints = new List<MachiningSpeedPoint>();
                if (!isoutSideBroken)
                {
                    speedpoints.AddRange(speedpoints3);
                }
                else
                {
                    speedpoints3.Reverse();
                    speedpoints.AddRange(speedpoints3);
                }
                speedpoints2.AddRange(speedpoints);
               
            }
            else
            {
                // Both sides are built with the same run shapes as above: the min side into
                // speedpoints1 and the max side into speedpoints2.
                if (millingPointsList1.Count > 0)
                {
                    for (int i = 0; i < millingPointsList1.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList1[i], SpeedType.工进Dwell, false, 0));
                    }
                }

                if (millingPointsList3.Count > 0)
                {
                    for (int i = 0; i < millingPointsList3.Count; i++)
                    {                      
                        if (i == 0)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.工进Dwell, false, 0));
                        }
                        else
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.破边止点, false, camParam.BrokenSkinSpeed));
                        }                        
                    }
                }

                if (millingPointsList3.Count > 0)
                {
                    for (int i = millingPointsList3.Count - 1; i >= 0; i--)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.工进Dwell, false, 0));
                    }
                }

                if (millingPointsList1.Count > 0)
                {
                    for (int i = millingPointsList1.Count - 1; i >= 0; i--)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList1[i], SpeedType.工进Dwell, false, 0));
                    }
                }
                speedpoints1.AddRange(speedpoints);

                speedpoints = new List<MachiningSpeedPoint>();
                if (millingPointsList4.Count > 0)
                {
                    for (int i = millingPointsList4.Count - 1; i >= 0; i--)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList4[i], SpeedType.工进Dwell, false, 0));
                    }
                }

                if (millingPointsList5.Count > 0)
                {
                    for (int i = millingPointsList5.Count - 1; i >= 0; i--)
                    {
                        if (i == millingPointsList5.Count - 1)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList5[i], SpeedType.工进Dwell, false, 0));
                        }
                        else
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList5[i], SpeedType.破边止点, false, camParam.BrokenSkinSpeed));
                        }
                    }
                }

                if (millingPointsList5.Count > 0)
                {
                    for (int i = 1; i < millingPointsList5.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList5[i], SpeedType.工进Dwell, false, 0));
                    }
                }

                if (millingPointsList4.Count > 0)
                {
                    for (int i = 0; i < millingPointsList4.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList4[i], SpeedType.工进Dwell, false, 0));
                    }
                }
                speedpoints2.AddRange(speedpoints);
                // Item1 is the run nearer the previous position;
                // GetMachiningSpeedPointFromCollection adds Item1 before Item2.
                if (canStartFromMinSide)
                {
                    return new Tuple<List<MachiningSpeedPoint>, List<MachiningSpeedPoint>>(speedpoints1, speedpoints2);
                }
                else
                {
                    return new Tuple<List<MachiningSpeedPoint>, List<MachiningSpeedPoint>>(speedpoints2, speedpoints1);
                }
            }
            // Reached only for brokenType 2, where the order is fixed.
            return new Tuple<List<MachiningSpeedPoint>, List<MachiningSpeedPoint>>(speedpoints1, speedpoints2);
        }

        /// <summary>
        /// Turns GetRangeListTuple's passes into feed lists. For millingDirection 1 or 2, each
        /// tuple becomes its own list, oriented by the winding of its edge points, with the first
        /// point 工进 and the rest 铣边暂停 at ClearEdgeSpeed. For any other direction, all tuples join
        /// into one list that enters through the first tuple, takes each edge run from its nearer
        /// end, and leaves through the last tuple; only edge points use 铣边暂停. Tuples without edge
        /// points are skipped.
        /// </summary>
        public static List<List<MachiningSpeedPoint>> GetEdgeClearPoints(GlobalProcessParamUtil paramStation, CDoorHandleParam camParam, int millingDirection, List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> listTupleRange, double tooldiam, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, List<Vector3> prelastList = null)
        {
            List<List<MachiningSpeedPoint>> speedPointslist = new List<List<MachiningSpeedPoint>>();
            List<MachiningSpeedPoint> speedPoints = new List<MachiningSpeedPoint>();
            Vector3 lastpos = Vector3.NaN;
            if (prelastList != null && prelastList.Count > 0)
            {
                lastpos = prelastList[prelastList.Count - 1];
            }
            if (listTupleRange != null && listTupleRange.Count>0)
            {
                if (millingDirection == 1 || millingDirection == 2)
                {
                    for (int i = 0; i < listTupleRange.Count; i++)
                    {
                        List<Vector3> yPoints = listTupleRange[i].Item1;
                        List<Vector3> edgePoints = listTupleRange[i].Item2;
                        List<Vector3> xPoints = listTupleRange[i].Item3;
                        // The whole tuple, Item1 then Item2 then Item3, runs as one path here, not
                        // only the edge part.
                        List<Vector3> boundaryPoints = new List<Vector3>();
                        boundaryPoints.AddRange(yPoints);
                        boundaryPoints.AddRange(edgePoints);
                        boundaryPoints.AddRange(xPoints);
                        if (edgePoints.Count > 0)
                        {
                            bool isAntiClockPoly = false;
                            // Here the polygon test result is used as returned, not negated. A
                            // single edge point leaves the flag false.
                            if(edgePoints.Count==2)
                            {
                                Vector3 startpoint = edgePoints[0];
                                Vector3 endpoint = edgePoints[edgePoints.Count-1];
                                isAntiClockPoly = CommonHelper.GetIsAntiClockForSidePos(startpoint, endpoint, tooldiam, panelMaxX, panelMinX, panelMaxY, panelMinY);
                            }
                            else if (edgePoints.Count >= 3)
                            {
                                isAntiClockPoly = netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(edgePoints);
                            }
                            // Direction 1 with an anticlockwise edge, or direction 2 with a
                            // clockwise one, reverses the whole boundary list.
                            if ((millingDirection == 1 && isAntiClockPoly)||(millingDirection == 2 && !isAntiClockPoly))
                            {
                                boundaryPoints.Reverse();
                            }
                            speedPoints = new List<MachiningSpeedPoint>();
                            for (int boundaryCount = 0; boundaryCount < boundaryPoints.Count; boundaryCount++)
                            {
                                if (boundaryCount == 0)
                                {
                                    speedPoints.Add(new MachiningSpeedPoint(boundaryPoints[boundaryCount], SpeedType.工进, false, 0));
                                }
                                else
                                {
                                    speedPoints.Add(new MachiningSpeedPoint(boundaryPoints[boundaryCount], SpeedType.铣边暂停, false, camParam.ClearEdgeSpeed));
                                }
                            }
                            speedPointslist.Add(speedPoints);
                        }
                    }
                }
                else
                {
                    if (speedPointslist.Count > 0 && speedPointslist[speedPointslist.Count - 1].Count > 0)
                    {
                        lastpos = speedPointslist[speedPointslist.Count - 1][speedPointslist[speedPointslist.Count - 1].Count - 1].Point;
                    }
                    speedPoints = new List<MachiningSpeedPoint>();
                    // Each tuple is oriented from the last point added so far, or from the
                    // prelastList end for the first tuple.
                    for (int i = 0; i < listTupleRange.Count; i++)
                    {
                        if (speedPoints.Count > 0)
                        {
                            lastpos = speedPoints[speedPoints.Count - 1].Point;
                        }

                        List<Vector3> yPoints = listTupleRange[i].Item1;
                        List<Vector3> edgePoints = listTupleRange[i].Item2;
                        List<Vector3> xPoints = listTupleRange[i].Item3;

                        if (edgePoints.Count > 0)
                        {
                            bool isAntiClock = false;
                            // Reversing edgePoints changes the list inside the caller's tuple.
                            // Without a known position, or with one edge point, the run keeps its
                            // order and isAntiClock stays false.
                            if (!Vector3.IsNaN(lastpos) && edgePoints.Count > 1)
                            {
                                Vector3 startpoint = edgePoints[0];
                                Vector3 endpoint = edgePoints[edgePoints.Count - 1];
                                if (Vector3.DistanceXY(lastpos, startpoint) > Vector3.DistanceXY(lastpos, endpoint))
                                {
                                    isAntiClock = true;
                                    edgePoints.Reverse();
                                }
                            }

                            // Lead-in for the first tuple: Item1 forward when its edge run keeps
                            // its order, otherwise Item3 backward.
                            if (i == 0)
                            {
                                if (!isAntiClock)
                                {
                                    for (int yCount = 0; yCount < yPoints.Count; yCount++)
                                    {
                                        speedPoints.Add(new MachiningSpeedPoint(yPoints[yCount], SpeedType.工进, false, 0));
                                    }
                                }
                                else
                                {
                                    for (int yCount = xPoints.Count - 1; yCount >= 0; yCount--)
                                    {
                                        speedPoints.Add(new MachiningSpeedPoint(xPoints[yCount], SpeedType.工进, false, 0));
                                    }
                                }
                            }
                            else if (i > 0)
                            {
                                // Later tuples add only the points beyond the previous tuple's
                                // counts. Example: a previous Item1 of 2 points and a current one
                                // of 4 add indices 2 and 3; a previous Item3 of 3 and a current
                                // one of 5 add indices 1 and 0. A list no longer than before adds
                                // nothing.
                                List<Vector3> yPointsLast = listTupleRange[i - 1].Item1;
                                List<Vector3> xPointsLast = listTupleRange[i - 1].Item3;
                                if (!isAntiClock)
                                {
                                    for (int yCount = yPointsLast.Count; yCount < yPoints.Count; yCount++)
                                    {
                                        speedPoints.Add(new MachiningSpeedPoint(yPoints[yCount], SpeedType.工进, false, 0));
                                    }
                                }
                                else
                                {
                                    for (int yCount = xPoints.Count - xPointsLast.Count - 1; yCount >= 0; yCount--)
                                    {
                                        speedPoints.Add(new MachiningSpeedPoint(xPoints[yCount], SpeedType.工进, false, 0));
                                    }
                                }
                            }

                            // Edge points always take 铣边暂停 at ClearEdgeSpeed.
                            for (int edgeCount = 0; edgeCount < edgePoints.Count; edgeCount++)
                            {
                                speedPoints.Add(new MachiningSpeedPoint(edgePoints[edgeCount], SpeedType.铣边暂停, false, camParam.ClearEdgeSpeed));
                            }

                            // Lead-out for the last tuple only: Item1 backward when its edge run
                            // was reversed, otherwise Item3 forward, the mirror of the lead-in
                            // choice.
                            if (i == listTupleRange.Count - 1)
                            {
                                if (isAntiClock)
                                {
                                    for (int yCount = yPoints.Count - 1; yCount >= 0; yCount--)
                                    {
                                        speedPoints.Add(new MachiningSpeedPoint(yPoints[yCount], SpeedType.工进, false, 0));
                                    }
                                }
                                else
                                {
                                    for (int yCount = 0; yCount < xPoints.Count; yCount++)
                                    {
                                        speedPoints.Add(new MachiningSpeedPoint(xPoints[yCount], SpeedType.工进, false, 0));
                                    }
                                }
                            }
                        }
                    }

                    // The joined path is added once, and only when it has points.
                    if (speedPoints.Count > 0)
                    {
                        speedPointslist.Add(speedPoints);
                    }
                }
            }
            return speedPointslist;
        }
       
        /// <summary>
        /// 获得铣点集合
        /// </summary>
        /// <param name="machingDirection">0：X落刀进2退 1：X进 2：X退</param>
        private static List<List<MachiningSpeedPoint>> GetMachiningSpeedPointFromCollection(GlobalProcessParamUtil paramStation, CDoorHandleParam camParam,
            List<Vector3> millingPointsLast, List<List<Vector3>> pointListCollection, CTool handleTool, int millingDirection, int machingDirection,
            PanelSimpleForRotate simplePanel, List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> listTupleRange,
            List<Vector3> prelastList = null)
        {
            // Orders all XY passes for a level. Broken-skin runs come first when
            // GetHandleNeedBroken returns 1, then edge-clearing passes, then each list of
            // pointListCollection, then the contour. Each group starts near the previous group's
            // end or follows the requested direction. When broken-skin work is needed but there
            // are no range tuples and no collection, only the brokenType 2 runs are returned and
            // the contour is left out. pointListCollection, its inner lists and millingPointsLast
            // are reversed or extended in place.
            double panelMaxX = simplePanel.MaxX;
            double panelMinX = simplePanel.MinX;
            double panelMaxY = simplePanel.MaxY;
            double panelMinY = simplePanel.MinY;
            double panelLength = simplePanel.Length;
            double panelWitdh = simplePanel.Width;
            double tooldiam =handleTool.Diameter;
            List<List<MachiningSpeedPoint>> speedPointslist = new List<List<MachiningSpeedPoint>>();
            List<MachiningSpeedPoint> speedpoints = new List<MachiningSpeedPoint>();
            Vector3 lastpos = Vector3.NaN;
            // lastpos starts from the caller's previous path end and is refreshed from the newest
            // list after each group.
            if (prelastList != null && prelastList.Count > 0)
            {
                lastpos = prelastList[prelastList.Count - 1];
            }
            if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1 && millingPointsLast.Count > 0)
            {
                //优先二级破边
                if ((listTupleRange == null || listTupleRange.Count==0) && pointListCollection.Count == 0)
                {
                    // The brokenType 2 call receives the machining direction and previous path, so
                    // the side choice uses them.
                    Tuple<List<MachiningSpeedPoint>, List<MachiningSpeedPoint>> brokenPointsTuple = GetBrokenInPoints(paramStation, camParam, millingPointsLast, handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY, 2, machingDirection, prelastList);
                    if (brokenPointsTuple.Item1.Count > 0)
                    {
                        speedPointslist.Add(brokenPointsTuple.Item1);
                    }

                    if (brokenPointsTuple.Item2.Count > 0)
                    {
                        speedPointslist.Add(brokenPointsTuple.Item2);
                    }
                    return speedPointslist;
                }
                // The default brokenType 1 call passes no direction or previous path, so its max
                // side always comes first.
                Tuple<List<MachiningSpeedPoint>, List<MachiningSpeedPoint>> brokenPointsTuple1 = GetBrokenInPoints(paramStation, camParam, millingPointsLast, handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY);
                {
                    if (brokenPointsTuple1.Item1.Count > 0)
                    {
                        speedPointslist.Add(brokenPointsTuple1.Item1);
                    }

                    if (brokenPointsTuple1.Item2.Count > 0)
                    {
                        speedPointslist.Add(brokenPointsTuple1.Item2);
                    }
                }
            }

            if (speedPointslist.Count > 0 && speedPointslist[speedPointslist.Count - 1].Count > 0)
            {
                lastpos = speedPointslist[speedPointslist.Count - 1][speedPointslist[speedPointslist.Count - 1].Count - 1].Point;
            }
            if (listTupleRange!=null && listTupleRange.Count > 0)
            {
                List<Vector3> prelast = new List<Vector3>();
                if (speedPointslist.Count > 0 && speedPointslist[speedPointslist.Count - 1].Count > 0)
                {
                    lastpos = speedPointslist[speedPointslist.Count - 1][speedPointslist[speedPointslist.Count - 1].Count - 1].Point;
                    prelast.Add(lastpos);
                }
                // Only the end point of the broken-skin runs is passed on. When there were none,
                // the list is empty and GetEdgeClearPoints starts without a position.
                speedPointslist.AddRange(GetEdgeClearPoints(paramStation, camParam, millingDirection, listTupleRange, tooldiam, panelMaxX, panelMinX, panelMaxY, panelMinY, prelast));
            }

            if (speedPointslist.Count > 0 && speedPointslist[speedPointslist.Count - 1].Count > 0)
            {
                lastpos = speedPointslist[speedPointslist.Count - 1][speedPointslist[speedPointslist.Count - 1].Count - 1].Point;
            }
            
            if (pointListCollection.Count>0)
            {
                // Reverses the caller's list of lists in place, so its last list is cut first.
                pointListCollection.Reverse();
                for (int j = 0; j < pointListCollection.Count; j++)
                {
                    speedpoints = new List<MachiningSpeedPoint>();
                    // Direction 0 flips each list when its end is nearer the current position,
                    // then inserts that position as its first point, so the caller's inner list
                    // gains one point. An empty inner list throws at the indexer.
                    if (machingDirection == 0)//X落刀进2退之类的加工加工方向点 单独处理
                    {
                        Vector3 startPoints = pointListCollection[j][0];
                        Vector3 endPints = pointListCollection[j][pointListCollection[j].Count - 1];
                        if (speedPointslist.Count > 0 && speedPointslist[speedPointslist.Count - 1].Count > 0)
                        {
                            lastpos = speedPointslist[speedPointslist.Count - 1][speedPointslist[speedPointslist.Count - 1].Count - 1].Point;
                        }
                        if (!Vector3.IsNaN(lastpos))
                        {
                            if (Vector3.Distance(lastpos, startPoints) > Vector3.Distance(lastpos, endPints))
                            {
                                pointListCollection[j].Reverse();
                            }
                            pointListCollection[j].Insert(0, lastpos);
                        }
                        pointListCollection[j].ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.工进Dwell, false, 0)));
                    }
                    else
                    {
                        // Directions 1 and 2 orient by winding. A two-point list uses
                        // CommonHelper's side test, and three or more points use the negated
                        // polygon test. The list is reversed when direction 1 meets anticlockwise
                        // or direction 2 meets clockwise.
                        bool isAntiClockPoly = true;
                        if (pointListCollection[j].Count == 2)
                        {
                            Vector3 startpoint = pointListCollection[j][0];
                            Vector3 endpoint = pointListCollection[j][pointListCollection[j].Count-1];
                            isAntiClockPoly = CommonHelper.GetIsAntiClockForSidePos(startpoint, endpoint, tooldiam, panelMaxX, panelMinX, panelMaxY, panelMinY);
                        }
                        else if (pointListCollection[j].Count >= 3)
                        {
                            isAntiClockPoly = netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(pointListCollection[j]);
                            isAntiClockPoly = !isAntiClockPoly;
                        }

                        if ((machingDirection == 1 && isAntiClockPoly) || (machingDirection == 2 && !isAntiClockPoly))
                        {
                            pointListCollection[j].Reverse();
                        }

                        // A GetHandleNeedBroken result of 2 replaces the list with the two-style
                        // broken path. Otherwise each point becomes an unganged 工进Dwell.
                        if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 2)
                        {
                            List<MachiningSpeedPoint> speedpointsp2 = GetPointBrokenInTwoStyle(paramStation, camParam, pointListCollection[j], panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool);
                            speedpoints.AddRange(speedpointsp2);
                        }
                        else
                        {
                            //原始加工轨迹
                            pointListCollection[j].ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.工进Dwell, false, 0)));
                        }
                    }
                    speedPointslist.Add(speedpoints);
                }
                // Reads the last point of the last list, so an empty last list throws
                // ArgumentOutOfRangeException.
                lastpos = pointListCollection[pointListCollection.Count-1][pointListCollection[pointListCollection.Count - 1].Count-1];
            }
            // A fresh list for the contour pass, so the collection lists already added are not
            // touched.
            speedpoints =new List<MachiningSpeedPoint>();
            // The contour follows the earlier groups when any exist. Its points are marked as
            // ganged XYZ, unlike the collection passes.
            if (speedPointslist.Count > 0 && speedPointslist[speedPointslist.Count - 1].Count > 0 && millingPointsLast.Count > 0)
            {
                lastpos = speedPointslist[speedPointslist.Count - 1][speedPointslist[speedPointslist.Count - 1].Count - 1].Point;
                if (machingDirection == 0)//X落刀进2退之类的加工加工方向点 单独处理
                {
                    Vector3 startPoints = millingPointsLast[0];
                    Vector3 endPints = millingPointsLast[millingPointsLast.Count - 1];
                    // Direction 0 reverses the contour in place when its end is nearer the last
                    // point, so it starts at the nearer end. No extra point is inserted here.
                    if (Vector3.Distance(lastpos, startPoints) > Vector3.Distance(lastpos, endPints))
                    {
                        millingPointsLast.Reverse();
                    }
                    millingPointsLast.ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.工进Dwell, true, 0)));
                }
                else
                {
                    bool isAntiClockPoly = true;
                    if (millingPointsLast.Count == 2)
                    {
                        Vector3 startpoint = millingPointsLast[0];
                        Vector3 endpoint = millingPointsLast[millingPointsLast.Count-1];
                        isAntiClockPoly = CommonHelper.GetIsAntiClockForSidePos(startpoint, endpoint, tooldiam, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    }
                    else if (millingPointsLast.Count >=3)
                    {
                        isAntiClockPoly = netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(millingPointsLast);
                        isAntiClockPoly = !isAntiClockPoly;
                    }
                    if ((machingDirection == 1 && isAntiClockPoly) || (machingDirection == 2 && !isAntiClockPoly))
                    {
                        millingPointsLast.Reverse();
                    }
                    if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 2)
                    {
                        List<MachiningSpeedPoint> speedpointsp2 = GetPointBrokenInTwoStyle(paramStation, camParam, millingPointsLast, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool);
                        speedpoints.AddRange(speedpointsp2);
                    }
                    else
                    {
                        //原始加工轨迹
                        millingPointsLast.ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.工进Dwell, true, 0)));
                    }
                }
            }
            else if (millingPointsLast.Count > 0)
            {                
                // Without earlier passes, direction 0 keeps the contour as given, while directions
                // 1 and 2 use the same winding rule as above.
                if (machingDirection == 0)//X落刀进2退之类的加工加工方向点 单独处理
                {
                    millingPointsLast.ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.工进Dwell, true, 0)));
                }
                else
                {
                    bool isAntiClockPoly = true;
                    if (millingPointsLast.Count == 2)
                    {
                        Vector3 startpoint = millingPointsLast[0];
                        Vector3 endpoint = millingPointsLast[millingPointsLast.Count - 1];
                        isAntiClockPoly = CommonHelper.GetIsAntiClockForSidePos(startpoint, endpoint, tooldiam, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    }
                    else if (millingPointsLast.Count >= 3)
                    {
                        isAntiClockPoly = netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(millingPointsLast);
                        isAntiClockPoly = !isAntiClockPoly;
                    }
                    if ((machingDirection == 1 && isAntiClockPoly) || (machingDirection == 2 && !isAntiClockPoly))
                    {
                        millingPointsLast.Reverse();
                    }
                    if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 2)
                    {
                        List<MachiningSpeedPoint> speedpointsp2 = GetPointBrokenInTwoStyle(paramStation, camParam, millingPointsLast, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool);
                        speedpoints.AddRange(speedpointsp2);
                    }
                    else
                    {
                        //原始加工轨迹
                        millingPointsLast.ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.工进Dwell, true, 0)));
                    }
                }
            }

            if (speedpoints.Count > 0)
            {
                speedPointslist.Add(speedpoints);
            }
            return speedPointslist;
        }
        /// <summary>
        /// TT，两个都要破边，TC一个破边
        /// </summary>
        private static List<MachiningSpeedPoint> GetPointBrokenInTwoStyle(GlobalProcessParamUtil paramStation, CDoorHandleParam camParam, List<Vector3> millingPointsLast, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, CTool handleTool)
        {
            // Splits a path with GetBrokenPointsForDistance (final argument 2) and rebuilds it
            // with 破边止点 stretches at BrokenSkinSpeed. With list5 filled, the order is list1,
            // list3, list5, list4, then the T list. With only list6 filled, it is list1, list6,
            // then the T list. With neither, the input path comes back as ganged 工进Dwell points.
            List<MachiningSpeedPoint> speedpoints = new List<MachiningSpeedPoint>();
            List<Vector3> millingPointsList1 = new List<Vector3>();
            List<Vector3> millingPointsListTBroken1 = new List<Vector3>();
            List<Vector3> millingPointsList3 = new List<Vector3>();
            List<Vector3> millingPointsList4 = new List<Vector3>();
            List<Vector3> millingPointsList5 = new List<Vector3>();
            List<Vector3> millingPointsList6 = new List<Vector3>();
            DoorHandlePos.GetBrokenPointsForDistance(millingPointsLast, panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, handleTool, camParam,
                 millingPointsList1, millingPointsList3, millingPointsList4, millingPointsListTBroken1, millingPointsList5, millingPointsList6, 2);

            // In list3 and list4 the first point is a 工进Dwell entry and the rest are 破边止点. For
            // list4 [D, E, F] that gives D as 工进Dwell, then E and F as 破边止点.
            if (millingPointsList5.Count > 0)
            {
                if (millingPointsList1.Count > 0)
                {
                    for (int i = 0; i < millingPointsList1.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList1[i], SpeedType.工进Dwell, false, 0));
                    }
                }

                if (millingPointsList3.Count > 0)
                {
                    for (int i = 0; i < millingPointsList3.Count; i++)
                    {
                        if (i == 0)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.工进Dwell, false, 0));
                        }
                        else
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList3[i], SpeedType.破边止点, false, camParam.BrokenSkinSpeed));
                        }
                    }
                }

                if (millingPointsList5.Count > 0)
                {
                    for (int i = 0; i < millingPointsList5.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList5[i], SpeedType.工进Dwell, false, 0));
                    }
                }

                if (millingPointsList4.Count > 0)
                {
                    for (int i = 0; i < millingPointsList4.Count; i++)
                    {
                        if (i == 0)
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList4[i], SpeedType.工进Dwell, false, 0));
                        }
                        else
                        {
                            speedpoints.Add(new MachiningSpeedPoint(millingPointsList4[i], SpeedType.破边止点, false, camParam.BrokenSkinSpeed));
                        }
                    }
                }

                if (millingPointsListTBroken1.Count > 0)
                {
                    for (int i = 0; i < millingPointsListTBroken1.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsListTBroken1[i], SpeedType.工进Dwell, false, 0));
                    }
                }
            }
            else if (millingPointsList6.Count > 0)
            {
                if (millingPointsList1.Count > 0)
                {
                    for (int i = 0; i < millingPointsList1.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList1[i], SpeedType.工进Dwell, false, 0));
                    }
                }

                if (millingPointsList6.Count > 0)
                {
                    for (int i = 0; i < millingPointsList6.Count; i++)
                    {
                        // In this branch every list6 point is 破边止点, including the first.
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsList6[i], SpeedType.破边止点, false, camParam.BrokenSkinSpeed));
                    }
                }

                if (millingPointsListTBroken1.Count > 0)
                {
                    for (int i = 0; i < millingPointsListTBroken1.Count; i++)
                    {
                        speedpoints.Add(new MachiningSpeedPoint(millingPointsListTBroken1[i], SpeedType.工进Dwell, false, 0));
                    }
                }

            }
            else
            {
                // With neither list filled, nothing is broken and the path passes through in its
                // order.
                millingPointsLast.ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.工进Dwell, true, 0)));
            }
            return speedpoints;
        }

        #region 间接使用
        /// <summary>
        /// Returns true when any point lies inside the panel rectangle grown by GetOutPanelValue's
        /// per-face margins, bounds inclusive. Unlike GetPointsInPanelRange, a segment that only
        /// crosses the rectangle without a vertex inside gives false.
        /// </summary>
        public static bool HasPointsInPanelRange(List<Vector3> millingPoints, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, Dictionary<OperatePlaneFlags, double> panelExtLenDic, double halfToolDiam)
        {
            Tuple<double, double, double, double> outPanelvalue = GetOutPanelValue(panelMaxX, panelMinX, panelMaxY, panelMinY, panelExtLenDic, halfToolDiam);
            double panelMaxXOut = outPanelvalue.Item1;
            double panelMinXOut = outPanelvalue.Item2;
            double panelMaxYOut = outPanelvalue.Item3;
            double panelMinYOut = outPanelvalue.Item4;
            if (millingPoints.Exists(o => o.Y >= panelMinYOut && o.Y <= panelMaxYOut && o.X >= panelMinXOut && o.X <= panelMaxXOut))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Grows the panel rectangle by one margin per side, returned as (maxX, minX, maxY, minY).
        /// Each side looks up its own key first (拉面 for maxX, 推面 for minX, 左 for minY, 右 for maxY),
        /// then the shared 空 key, then falls back to halfToolDiam. Example: panel X 0..600, Y
        /// 0..400, half 6 and {空: 10, 右: 3} give 610, -10, 403, -10.
        /// </summary>
        private static Tuple<double, double, double, double> GetOutPanelValue(double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, Dictionary<OperatePlaneFlags, double> panelExtLenDic, double halfToolDiam)
        {
            double panelExtXInner = halfToolDiam;
            double panelExtXOut = halfToolDiam;
            double panelExtYInner = halfToolDiam;
            double panelExtYOut = halfToolDiam;
            if (panelExtLenDic.ContainsKey(OperatePlaneFlags.拉面))
            {
                panelExtXOut = panelExtLenDic[OperatePlaneFlags.拉面];
            }
            else if(panelExtLenDic.ContainsKey(OperatePlaneFlags.空))
            {
                panelExtXOut = panelExtLenDic[OperatePlaneFlags.空];
            }
            if (panelExtLenDic.ContainsKey(OperatePlaneFlags.推面))
            {
                panelExtXInner = panelExtLenDic[OperatePlaneFlags.推面];
            }
            else if (panelExtLenDic.ContainsKey(OperatePlaneFlags.空))
            {
                panelExtXInner = panelExtLenDic[OperatePlaneFlags.空];
            }
            if (panelExtLenDic.ContainsKey(OperatePlaneFlags.左))
            {
                panelExtYInner = panelExtLenDic[OperatePlaneFlags.左];
            }
            else if (panelExtLenDic.ContainsKey(OperatePlaneFlags.空))
            {
                panelExtYInner = panelExtLenDic[OperatePlaneFlags.空];
            }
            if (panelExtLenDic.ContainsKey(OperatePlaneFlags.右))
            {
                panelExtYOut = panelExtLenDic[OperatePlaneFlags.右];
            }
            else if (panelExtLenDic.ContainsKey(OperatePlaneFlags.空))
            {
                panelExtYOut = panelExtLenDic[OperatePlaneFlags.空];
            }

            // A negative margin shrinks that side instead of growing it.
            double panelMaxXOut = panelMaxX + panelExtXOut;
            double panelMinXOut = panelMinX - panelExtXInner;
            double panelMaxYOut = panelMaxY + panelExtYOut;
            double panelMinYOut = panelMinY - panelExtYInner;
            return new Tuple<double, double, double, double>(panelMaxXOut, panelMinXOut, panelMaxYOut, panelMinYOut);
        }

        /// <summary>
        /// Clips a path to the grown rectangle while keeping path order. Each vertex inside is
        /// kept, followed by the crossing of its segment to the next vertex with one rectangle
        /// side, with Z copied from the segment start. Only one side per segment is used, tested in
        /// the order minY, maxY, minX, maxX, so a segment crossing two sides adds only the first
        /// crossing.
        /// </summary>
        public static List<Vector3> GetPointsInPanelRange(List<Vector3> millingPoints, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, Dictionary<OperatePlaneFlags, double> panelExtLenDic, double halfToolDiam)
        {
            List<Vector3> runPointsTemp = new List<Vector3>();
            Tuple<double, double, double, double> outPanelvalue = GetOutPanelValue(panelMaxX, panelMinX, panelMaxY, panelMinY, panelExtLenDic, halfToolDiam);
            double panelMaxXOut = outPanelvalue.Item1;
            double panelMinXOut = outPanelvalue.Item2;
            double panelMaxYOut = outPanelvalue.Item3;
            double panelMinYOut = outPanelvalue.Item4;

            List<Vector3> boundaryLine = new List<Vector3>();
            List<Vector3> segment = new List<Vector3>();
            for (int i = 0; i < millingPoints.Count; i++)
            {
                if (millingPoints[i].Y >= panelMinYOut && millingPoints[i].Y <= panelMaxYOut && millingPoints[i].X >= panelMinXOut && millingPoints[i].X <= panelMaxXOut)
                {
                    runPointsTemp.Add(millingPoints[i]);
                }
                if (i < millingPoints.Count - 1)
                {
                    bool boIntersection = false;
                    boundaryLine.Clear();
                    // Comparisons are strict, so a vertex lying exactly on this side gives no
                    // crossing with it.
                    if ((millingPoints[i].Y > panelMinYOut && millingPoints[i + 1].Y < panelMinYOut) || (millingPoints[i].Y < panelMinYOut && millingPoints[i + 1].Y > panelMinYOut))
                    {
                        boIntersection = true;
                        // Each boundary line spans the raw panel extents plus 100 at both ends.
                        boundaryLine.Add(new Vector3(panelMinX - 100, panelMinYOut, 0));
                        boundaryLine.Add(new Vector3(panelMaxX + 100, panelMinYOut, 0));

                    }
                    else if ((millingPoints[i].Y > panelMaxYOut && millingPoints[i + 1].Y < panelMaxYOut) || (millingPoints[i].Y < panelMaxYOut && millingPoints[i + 1].Y > panelMaxYOut))
                    {
                        boIntersection = true;
                        boundaryLine.Add(new Vector3(panelMinX - 100, panelMaxYOut, 0));
                        boundaryLine.Add(new Vector3(panelMaxX + 100, panelMaxYOut, 0));
                    }
                    else if ((millingPoints[i].X > panelMinXOut && millingPoints[i + 1].X < panelMinXOut) || (millingPoints[i].X < panelMinXOut && millingPoints[i + 1].X > panelMinXOut))
                    {
                        boIntersection = true;
                        boundaryLine.Add(new Vector3(panelMinXOut, panelMinY - 100, 0));
                        boundaryLine.Add(new Vector3(panelMinXOut, panelMaxY + 100, 0));
                    }
                    else if ((millingPoints[i].X > panelMaxXOut && millingPoints[i + 1].X < panelMaxXOut) || (millingPoints[i].X < panelMaxXOut && millingPoints[i + 1].X > panelMaxXOut))
                    {
                        boIntersection = true;
                        boundaryLine.Add(new Vector3(panelMaxXOut, panelMinY - 100, 0));
                        boundaryLine.Add(new Vector3(panelMaxXOut, panelMaxY + 100, 0));
                    }
                    if (boIntersection)
                    {
                        segment.Clear();
                        segment.Add(millingPoints[i]);
                        segment.Add(millingPoints[i + 1]);
                        // Only the first intersection reported by GeoMathUtil.LineIntersect is
                        // used; when none is found the segment adds nothing.
                        var intersections = netCore.netMap.GeoMathUtil.LineIntersect(segment, boundaryLine);
                        if (intersections.Count > 0)
                        {
                            Vector2 crossing = intersections[0].Item2;
                            runPointsTemp.Add(new Vector3(crossing.X, crossing.Y, millingPoints[i].Z));
                        }
                    }
                }
            }
            return runPointsTemp;
        }
        #endregion
        /// <summary>
        /// 避让直槽侧边延长的粗铣边加工
        /// </summary>
        public static List<List<MachiningSpeedPoint>> GetSlotSideExtendMachinePoints(GlobalProcessParamUtil paramStation, CTool handleTool, CDoorHandleParam camParam, double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panellength)
        {
            // Builds the cut for a straight slot's side extension. The extension outline from
            // ParamToDoorHandle is made anticlockwise and passed twice to
            // DeviceHelper.GetExtendMillingVertexByDistance with the side avoid distance. It is
            // then offset by the tool radius and clipped to the panel grown by radius plus that
            // distance. The result is cut at camParam.Depth and, when SlotSideWidthExtend is
            // deeper, again in reverse at that depth. Returns an empty list when there is no
            // outline or no point survives the clip.
            List<List<MachiningSpeedPoint>> speedPointslist = new List<List<MachiningSpeedPoint>>();
            List<LwPolylineVertex> Extendvex = new List<LwPolylineVertex>();
            Extendvex = ParamToDoorHandle.GetSlotSideExtendVexForMaching(camParam, panelMaxX, panelMinX, panelMaxY, panelMinY, HandleViewType.直槽侧面);
            if (Extendvex.Count == 0)
            {
                return new List<List<MachiningSpeedPoint>>();
            }
            List<Vector3> v3Se = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(Extendvex, false, true);
            // Reversing an outline that is not anticlockwise gives the radius offset below a fixed
            // winding to work on.
            if (!netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(v3Se))
            {
                v3Se.Reverse();
            }
            double diameter = handleTool.Diameter;
            double halfTooldiam = diameter * 0.5;
            int millingDirection = handleTool.MillDirection;
            double safedist = handleTool.SafeDist;
            double depth = camParam.Depth;
            NceCrcHelper.NceCrcApi.crc_t crc = 0;
            double sideDistance2 = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            DeviceHelper.GetExtendMillingVertexByDistance(v3Se, sideDistance2, diameter, panelMaxX, panelMinX, panelMaxY, panelMinY, 1, false, OperatePlaneFlags.空);
            DeviceHelper.GetExtendMillingVertexByDistance(v3Se, sideDistance2, diameter, panelMaxX, panelMinX, panelMaxY, panelMinY, 2, false, OperatePlaneFlags.空);
            List<Vector3> millingPointsExtend = netCore.netMap.GeoMathUtil.PoylinePtVsDoCrc(v3Se, crc, halfTooldiam, 0, false);  
            Dictionary<OperatePlaneFlags, double> panelExtLenDic = new Dictionary<OperatePlaneFlags, double>();
            // Only the 空 key is set, so every side of the clip rectangle grows by radius +
            // sideDistance2; tool 12 with distance 20 gives 26 on each side.
            panelExtLenDic.Add(OperatePlaneFlags.空, diameter*0.5+ sideDistance2);
            List<Vector3> runPointsTempIn = GetPointsInPanelRange(millingPointsExtend, panelMaxX, panelMinX, panelMaxY, panelMinY, panelExtLenDic, halfTooldiam);
            if (runPointsTempIn.Count > 0)
            {
                // The first pass runs at camParam.Depth and the second at SlotSideWidthExtend,
                // each given as thickness - value for 底面 and used directly otherwise.
                Vector3 zCoor = camParam.CurFace == OperatePlaneFlags.底面 ? new Vector3(0, 0, panelheight - depth) : new Vector3(0, 0, depth);                
                Vector3 zCoor2 = camParam.CurFace == OperatePlaneFlags.底面 ? new Vector3(0, 0, panelheight - camParam.SlotSideWidthExtend) : new Vector3(0, 0, camParam.SlotSideWidthExtend);
                List<MachiningSpeedPoint> speedPoints = new List<MachiningSpeedPoint>();
                // Every point is a ganged 工进 at the tool's MachingSpeed.
                runPointsTempIn.ForEach(p => speedPoints.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zCoor, SpeedType.工进, true, handleTool.MachingSpeed)));
                speedPointslist.Add(speedPoints);

                // The second pass is added only when the extension is deeper, and it runs the
                // clipped path in reverse so it starts where the first pass ended. Example: Depth
                // 5 and SlotSideWidthExtend 12 give passes at 5 and 12; equal values give one
                // pass.
                if (camParam.SlotSideWidthExtend > depth)
                {                    
                    speedPoints = new List<MachiningSpeedPoint>();
                    runPointsTempIn.Reverse();
                    runPointsTempIn.ForEach(p => speedPoints.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zCoor2, SpeedType.工进, true, handleTool.MachingSpeed)));
                    speedPointslist.Add(speedPoints);
                }
            }


            return speedPointslist;
        }
    }
}
