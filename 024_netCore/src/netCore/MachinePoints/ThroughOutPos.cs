/*
 * Builds the machine tool-path points, each a position plus a speed, for a door-handle cut that
 * passes through the panel, and only for tools working on the top or bottom face. GetMachingPoints
 * picks one of two builders from machineStyle: a single straight cut across the panel, or a
 * layered routine that combines short broken-skin lead cuts, clear-edge loops and stepped
 * side-milling passes, repeated at each depth layer. Both builders work in a frame where the
 * handle edge lies on the Back side and rotate the points back to the source direction at the end.
 * They share base-class state: handleTool, paramStation, camParamSource, machineStyle and the
 * Jump* speed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using netDxf.Entities;
using netModel;
using netHole;
using netDxf;
using netG;
using netCore.RotatePanel;
using ToolParaManagement;
using netToolLib;
using netModel.Enum;
using netModel.Method;
using System.Drawing;
using netCore.netMap;
using DrillService;
using netModel.Model;
using netModel.FileOpt;
using Obledex.Phoenix.Localization;
using NceCrcHelper;
using DoorToolManagement;
using Clipper2Lib;
using RtcpNetFrameWorkWrapper;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 碰穿时不用考虑压点时，生成机床需要的坐标与速度
    /// </summary>
    public class ThroughOutPos:BaseHandlePos
    {
        /// <summary>
        /// 获取此刀路的所有加工点，每个加工点包含坐标与速度，并且这些点需补正
        /// </summary>
        /// <returns></returns>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Each branch below replaces this list, so the empty list is only a starting value.
            List<MachiningSpeedPoint> tempPositions = new List<MachiningSpeedPoint>();
            // Only tools on the top or bottom plane are handled; any other plane throws.
            if (handleTool.OperatePlane == OperatePlaneFlags.Up || handleTool.OperatePlane == OperatePlaneFlags.Down)
            {
                // The HandleThroughtOutClear style needs only one straight pass. Every other style
                // goes through the layered routine.
                if (machineStyle == MachineStyleEnum.HandleThroughtOutClear)
                {
                    tempPositions = GetSpeedPointsHandleThroughtOutClearEdge();
                }
                else
                {
                    tempPositions = GetSpeedPointsNormal();
                }
            }
            else
            {
                // Side-plane tools raise a CamException whose text begins with the localized
                // CAM-error message.
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nDoorHandle Side Tool Error", string.Empty);
            }

            return tempPositions;

        }

        /// <summary>
        /// Builds the handle outline as a strip along the MaxY edge, tempParam.Width deep. Example:
        /// MaxX 600, MinX 0, MaxY 400, Width 50 gives
        /// (600,400),(600,350),(0,350),(0,400),(600,400).
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            //背面
            List<LwPolylineVertex> lwList = new List<LwPolylineVertex>();
            double MaxX = tempPanel.MaxX;
            double MinX = tempPanel.MinX;
            double MaxY = tempPanel.MaxY;
            double YNow = tempParam.Width;
            LwPolylineVertex VertexLB1 = new LwPolylineVertex(MaxX, MaxY);
            LwPolylineVertex VertexRB2 = new LwPolylineVertex(MaxX, MaxY - YNow);
            LwPolylineVertex VertexRT3 = new LwPolylineVertex(MinX, MaxY - YNow);
            LwPolylineVertex VertexLT4 = new LwPolylineVertex(MinX, MaxY);
            // The fifth vertex repeats the first so that the Up/Down outline forms a closed loop.
            LwPolylineVertex VertexLB5 = new LwPolylineVertex(MaxX, MaxY);
            // Up and Down views get the closed rectangle. Back view gets only the edge line. Any
            // other view type returns an empty list.
            if (handleVertexType == HandleViewType.Up || handleVertexType == HandleViewType.Down)
            {
                lwList.Add(VertexLB1);
                lwList.Add(VertexRB2);
                lwList.Add(VertexRT3);
                lwList.Add(VertexLT4);
                lwList.Add(VertexLB5);
            }
            else if (handleVertexType == HandleViewType.Back)
            {
                // For the Back view, only the two points on the MaxY edge (MaxX then MinX) are
                // returned, which makes a single line.
                lwList.Add(VertexLB1);
                lwList.Add(VertexLT4);
            }
            return lwList;
        }

        /// <summary>
        /// 获取铣刀加工点
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetSpeedPointsNormal()
        {
            // Requests the Back view so the contour comes back as one edge line. Item1 is the
            // panel, Item2 the vertices and Item3 the handle parameters used for the rest of this
            // method.
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> tupParam = GetVertexesFromParam(true, MachineStyleEnum.DoorBack, HandleViewType.Back);
            PanelSimpleForRotate tempPanel = tupParam.Item1;
            CDoorHandleParam camParam = tupParam.Item3;
            List<Vector3> handleLines = new List<Vector3>();
            List<LwPolylineVertex> lwpaths = tupParam.Item2;
            // The converted polyline must hold exactly two points, the ends of the handle edge;
            // the check below enforces this.
            handleLines = GeoMapHelper.LwPolylineToPolyline(lwpaths, false, true);
            double secondThick = tempPanel.Thickness;
            double MaxX = tempPanel.MaxX;
            double MinX = tempPanel.MinX;
            double MaxY = tempPanel.MaxY;
            double MinY = tempPanel.MinY;
            double curDia = handleTool.Diameter;
            double curColipseFz = handleTool.SafeDist;
            double DepthVal = camParam.Depth;
            double clearEdgeWidth = camParam.Width;
            OperatePlaneFlags CurFace = camParam.CurFace;
            // Any other point count means the contour is not a single line, and a CamException is
            // thrown.
            if (handleLines.Count != 2)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nDoorHandle InnerA Error", string.Empty);
            }
            // Half the tool diameter, used from here on as the tool-center offset from a cut edge.
            double curDiameter = curDia * 0.5;
            List<Vector3> vertexCounterClock = new List<Vector3>();
            vertexCounterClock.AddRange(handleLines);
            // The distance each end of the line is pushed outward when break level 2 applies: the
            // tool radius plus the side avoid distance.
            double avoidVal = curDiameter + CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            int breakNeedVal = CommonHelper.GetHandleNeedBroken(camParam, paramStation);
            // At break level 2, a horizontal edge line is lengthened by avoidVal at both ends so
            // that side passes start and finish clear of the panel. Example: ends at X 600 and 0,
            // radius 6, avoid 4 gives 610 and -10.
            if (breakNeedVal == 2)
            {
                // Only lines with equal Y at both ends are lengthened; any other line is left as
                // it is.
                if (vertexCounterClock[0].Y == vertexCounterClock[1].Y)
                {
                    if (vertexCounterClock[0].X > vertexCounterClock[1].X)
                    {
                        vertexCounterClock[0] = new Vector3(vertexCounterClock[0].X + avoidVal, vertexCounterClock[0].Y, vertexCounterClock[0].Z);
                        vertexCounterClock[1] = new Vector3(vertexCounterClock[1].X - avoidVal, vertexCounterClock[1].Y, vertexCounterClock[0].Z);
                    }
                    else
                    {
                        vertexCounterClock[0] = new Vector3(vertexCounterClock[0].X - avoidVal, vertexCounterClock[0].Y, vertexCounterClock[0].Z);
                        vertexCounterClock[1] = new Vector3(vertexCounterClock[1].X + avoidVal, vertexCounterClock[1].Y, vertexCounterClock[0].Z);
                    }
                }
            }
            List<MachiningSpeedPoint> tempPositions = new List<MachiningSpeedPoint>();
            // paths holds one two-point side-milling line per Y level. completePaths and extendIn
            // each hold a two-point lead cut, one for each end of the handle. widthPaths holds the
            // clear-edge loops, each with its entry and exit points.
            List<Tuple<Vector3, Vector3>> paths = new List<Tuple<Vector3, Vector3>>();
            List<Vector3> completePaths = new List<Vector3>();
            List<Vector3> extendIn = new List<Vector3>();
            List<Vector3> extendOut = new List<Vector3>();
            List<Tuple<Vector3, List<Vector3>, Vector3>> widthPaths = new List<Tuple<Vector3, List<Vector3>, Vector3>>();
            double safeDistSide = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);//铣刀侧面退刀距离
            double clearEdgeThickness = CommonHelper.GetClearEdgeThickness(camParam, handleTool, paramStation);
            int machineDir = CommonPosUtil.GetMachineDirectionForHandleSide(handleTool, paramStation, camParam.CleanEdgeDirection);
            // When the handle is no wider than the clear-edge thickness, clear-edge loops are
            // dropped and the side passes take the full width.
            if (clearEdgeWidth <= clearEdgeThickness)
            {
                clearEdgeThickness = 0;
            }
            // The sideways step per pass comes from the tool diameter and slot spacing.
            double sideDepth = CommonPosUtil.GetCutLengthForDiameter(curDia, paramStation.SlotToolSpacing, false);//可去除余量//铣刀侧吃刀长度
            #region 铣刀最大LEADIN切入距离

            // A positive HandleToolMaxFeedLength caps the step. Example: step 8 with a limit of 5
            // gives 5. A limit of 0 or less is ignored.
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < sideDepth)
            {
                sideDepth = paramStation.HandleToolMaxFeedLength;
            }

            #endregion

            // The ClockWise list holds Left and Right. The CounterClockWise list holds Back, Left
            // and Right. Both name the panel sides passed to the safe-position and edge-position
            // helpers below.
            List<OperatePlaneFlags> operateDirCountClockWise = new List<OperatePlaneFlags>();
            List<OperatePlaneFlags> operateDirCountCounterClockWise = new List<OperatePlaneFlags>();
            // The lead-cut length: the tool radius minus the broken length taken from the handle
            // settings.
            double brokeLeadLen = curDia * 0.5 - CommonHelper.GetHandleBrokenLen(camParam, handleTool, paramStation, true);
            operateDirCountClockWise.Add(OperatePlaneFlags.Left);
            operateDirCountClockWise.Add(OperatePlaneFlags.Right);
            operateDirCountCounterClockWise.Add(OperatePlaneFlags.Back);
            operateDirCountCounterClockWise.AddRange(operateDirCountClockWise);

            double tempTopY = 0;
            tempTopY = MaxY;
            // The lowest tool-center Y, placed so the tool edge reaches exactly MaxY minus the
            // handle width. Example: MaxY 400, width 50, diameter 12 gives 356, with the tool edge
            // at 350.
            double tempBottomY = MaxY - clearEdgeWidth + curDia * 0.5;
            // Keeps the starting top Y so the no-clear-edge branch below can tell whether the
            // first pass level has moved.
            double MaxYForClearEdge = tempTopY;

            // At break level 1, two short lead cuts are planned at the bottom Y, one at each end
            // of the handle. Each runs from a safe position outside the panel inward to the point
            // found with brokeLeadLen.
            if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1)
            {
                Vector3 startClockWisePoint = new Vector3(handleLines[0].X, tempBottomY, 0);
                Vector3 endClockWisePoint = new Vector3(handleLines[1].X, tempBottomY, 0);
                Vector3 model2DStartPoint = CommonPosUtil.GetSafePositionForFeedBackTool(startClockWisePoint, MaxX, MinX, MaxY, MinY, safeDistSide, operateDirCountClockWise, true);
                Vector3 model2DEndPoint = CommonPosUtil.GetSafePositionForFeedBackTool(endClockWisePoint, MaxX, MinX, MaxY, MinY, safeDistSide, operateDirCountClockWise, true);
                //自动铣刀直接加工
                Vector3 model2DStartPointTemp = CommonPosUtil.GetSafePositionForFeedBackTool(startClockWisePoint, MaxX, MinX, MaxY, MinY, brokeLeadLen, operateDirCountClockWise, false, true);
                Vector3 model2DEndPointTemp = CommonPosUtil.GetSafePositionForFeedBackTool(endClockWisePoint, MaxX, MinX, MaxY, MinY, brokeLeadLen, operateDirCountClockWise, false, true);
                // completePaths belongs to the handleLines[0] end and extendIn to the
                // handleLines[1] end. Each list holds its safe start point, then its inner point.
                completePaths.Add(model2DStartPoint);
                completePaths.Add(model2DStartPointTemp);
                extendIn.Add(model2DEndPoint);
                extendIn.Add(model2DEndPointTemp);
            }


            // The clear-edge depth cut so far. After the loop it tells whether the side passes are
            // still needed.
            double valForMaxYCutted = 0;

            // Clear-edge loops are built only when there is a clear-edge thickness and a positive
            // step; a zero step would never end the loop.
            if (clearEdgeThickness > 0 && sideDepth > 0)
            {
                Vector3 handleLinesNew0 = new Vector3(handleLines[0].X, tempBottomY, 0);
                Vector3 handleLinesNew1 = new Vector3(handleLines[1].X, tempBottomY, 0);
                Vector3 handleLinesNew0Old = new Vector3(handleLines[0].X, tempTopY, 0);
                Vector3 handleLinesNew1Old = new Vector3(handleLines[1].X, tempTopY, 0);
                bool hasDealSlot = false;
                // Entry and exit points at full radius offset on the bottom line at each end.
                // Every loop starts and ends at these same two points.
                Vector3 newNearPoint0 = CommonPosUtil.GetEdgeMachinePosForThroughOut(handleLinesNew0, MaxX, MinX, MaxY, MinY, curDiameter, operateDirCountClockWise);
                Vector3 newNearPoint1 = CommonPosUtil.GetEdgeMachinePosForThroughOut(handleLinesNew1, MaxX, MinX, MaxY, MinY, curDiameter, operateDirCountClockWise);

                // The cut grows by one step per loop and is clamped to the thickness, or to the
                // handle width, on the last loop. Example: thickness 10, step 4 gives loops at 4,
                // 8 and 10.
                while (valForMaxYCutted < clearEdgeThickness)
                {
                    valForMaxYCutted += sideDepth;
                    if (valForMaxYCutted >= clearEdgeThickness)
                    {
                        valForMaxYCutted = clearEdgeThickness;
                        hasDealSlot = true;
                    }

                    if (valForMaxYCutted > clearEdgeWidth)
                    {
                        valForMaxYCutted = clearEdgeWidth;
                        hasDealSlot = true;
                    }

                    // A new list is made on each pass so that every widthPaths entry keeps its own
                    // points. After the loop, extendOut refers to the last loop.
                    extendOut = new List<Vector3>();
                    // Each loop is a U shape: bottom of end 0, top of end 0, top of end 1, bottom
                    // of end 1. Each point is offset by the radius minus the depth cut so far, so
                    // every later loop reaches further into the edge.
                    Vector3 newPoint0 = CommonPosUtil.GetEdgeMachinePosForThroughOut(handleLinesNew0, MaxX, MinX, MaxY, MinY, curDiameter - valForMaxYCutted, operateDirCountClockWise);
                    Vector3 newPoint1 = CommonPosUtil.GetEdgeMachinePosForThroughOut(handleLinesNew1, MaxX, MinX, MaxY, MinY, curDiameter - valForMaxYCutted, operateDirCountClockWise);
                    Vector3 newPoint0Old = CommonPosUtil.GetEdgeMachinePosForThroughOut(handleLinesNew0Old, MaxX, MinX, MaxY, MinY, curDiameter - valForMaxYCutted, operateDirCountCounterClockWise);
                    Vector3 newPoint1Old = CommonPosUtil.GetEdgeMachinePosForThroughOut(handleLinesNew1Old, MaxX, MinX, MaxY, MinY, curDiameter - valForMaxYCutted, operateDirCountCounterClockWise);

                    extendOut.Add(newPoint0);
                    extendOut.Add(newPoint0Old);
                    extendOut.Add(newPoint1Old);
                    extendOut.Add(newPoint1);
                    widthPaths.Add(new Tuple<Vector3, List<Vector3>, Vector3>(newNearPoint0, extendOut, newNearPoint1));
                    if (hasDealSlot)
                    {
                        break;
                    }
                }
            }

            // When the top Y is zero and loops exist, the first side pass starts below the depth
            // the loops already cleared. With no clear edge, the first pass sits one step below
            // the top, offset by the radius. Example: 400 - 5 + 6 = 401, so the tool edge takes 5
            // off the top.
            if (MathHelper.IsEqual(tempTopY, 0, 0.00005) && extendOut.Count > 0)
            {
                tempTopY = tempTopY - valForMaxYCutted - sideDepth + curDia * 0.5;
            }
            else if (MathHelper.IsEqual(clearEdgeThickness, 0, 0.00005))//如果无清根
            {
                if (MaxYForClearEdge == tempTopY)
                {
                    tempTopY = tempTopY - sideDepth + curDia * 0.5;
                }
                else
                {
                    tempTopY -= sideDepth;
                }
            }


            // The first pass is never placed below the bottom level.
            if (tempTopY < tempBottomY)
            {
                tempTopY = tempBottomY;
            }

            // Allows at most 100 side passes, whatever the step size.
            int whileNum = 100;
            // Side passes are skipped when the clear-edge loops have already cut the full handle
            // width.
            if (valForMaxYCutted < clearEdgeWidth)
            {
                // One line per Y level, between the two (possibly lengthened) end X values. The
                // loop stops after a pass within 0.1 of the bottom, and the final step is clamped
                // onto the bottom. Example: top 401, bottom 356, step 5 gives ten passes ending
                // exactly at 356.
                while (tempTopY >= tempBottomY && whileNum > 0)
                {
                    whileNum--;
                    paths.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexCounterClock[0].X, tempTopY, vertexCounterClock[0].Z),
                        new Vector3(vertexCounterClock[1].X, tempTopY, vertexCounterClock[0].Z)));
                    if (tempTopY < (tempBottomY + 0.1))
                    {
                        break;
                    }

                    tempTopY -= sideDepth;
                    if (tempTopY < tempBottomY)
                    {
                        tempTopY = tempBottomY;
                    }
                }
            }
            // The depth per layer. A value of 0 or less becomes 1000, which in practice gives a
            // single full-depth layer.
            double cutDepthValTemp = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, false);
            if (cutDepthValTemp <= 0)
            {
                cutDepthValTemp = 1000;
            }
            // When loops exist, the winding of the first loop decides the lead-cut order. If it
            // disagrees with machineDir 1 or 2, completePaths and extendIn swap places so that the
            // lead cuts start at the other end.
            if (widthPaths.Count > 0)
            {
                bool isAnitClockWise = GeoMathUtil.IsPolygonAntiClockWise(widthPaths[0].Item2);
                if ((machineDir == 2 && isAnitClockWise) || (machineDir == 1 && !isAnitClockWise))
                {
                    List<Vector3> tempHandle = new List<Vector3>();
                    tempHandle.AddRange(completePaths);
                    completePaths.Clear();
                    completePaths.AddRange(extendIn);
                    extendIn.Clear();
                    extendIn.AddRange(tempHandle);
                }
            }
            else
            {
                // Without loops, the winding is judged from the two inner lead-cut points. The
                // swap happens only when both lead cuts exist.
                if (completePaths.Count == 2 && extendIn.Count == 2)
                {
                    bool isAnitClockWiseForSide = CommonHelper.GetIsAntiClockForSidePos(extendIn[1], completePaths[1], curDia, MaxX, MinX, MaxY, MinY);
                    if ((machineDir == 2 && !isAnitClockWiseForSide) || (machineDir == 1 && isAnitClockWiseForSide))
                    {
                        List<Vector3> tempHandle = new List<Vector3>();
                        tempHandle.AddRange(completePaths);
                        completePaths.Clear();
                        completePaths.AddRange(extendIn);
                        extendIn.Clear();
                        extendIn.AddRange(tempHandle);
                    }
                }
            }

            //先铣槽，再铣直线
            if (cutDepthValTemp > 0)
            {
                double cutAmount = 0;
                Vector3 cuttDepthvalTemp = new Vector3(0);
                // The number of depth layers. Example: depth 18 with a layer depth of 8 gives
                // three layers, at 8, 16 and then clamped to 18.
                int cutTime = (int)Math.Ceiling(DepthVal / cutDepthValTemp);
                // The lift used for moves between cuts. For the Up face it is the thickness plus
                // SafeDist above zero; otherwise it is SafeDist below zero.
                Vector3 offVector = CurFace == OperatePlaneFlags.Up ? new Vector3(0, 0, secondThick + curColipseFz) : new Vector3(0, 0, -curColipseFz);
                for (int cutTimeIndex = 0; cutTimeIndex < cutTime; cutTimeIndex++)
                {
                    cutAmount += cutDepthValTemp;
                    if (cutAmount > DepthVal)
                    {
                        cutAmount = DepthVal;
                    }

                    // The layer Z is measured from zero for the Down face and down from the
                    // thickness for the Up face. The same vector is reused and overwritten on each
                    // layer.
                    if (CurFace == OperatePlaneFlags.Down)
                    {
                        cuttDepthvalTemp.Z = cutAmount;
                    }
                    else if (CurFace == OperatePlaneFlags.Up)
                    {
                        cuttDepthvalTemp.Z = secondThick - cutAmount;
                    }

                    // Lead cuts for this layer: plunge at completePaths[0], cut to its inner point
                    // at BrokenSkinSpeed and back out, lift, cross to extendIn[0], then plunge and
                    // cut the other end the same way.
                    if (completePaths.Count == 2 && extendIn.Count == 2)
                    {
                        // From the second layer on, the tool first retreats to the safe side
                        // position and lifts before re-entering, rather than moving straight down
                        // to the next layer.
                        if (cutTimeIndex > 0 && tempPositions.Count > 0)
                        {
                            Vector3 lastMpPos = tempPositions[tempPositions.Count - 1].Point;
                            Vector3 safePos = CommonPosUtil.GetSafePositionForFeedBackTool(lastMpPos, MaxX, MinX, MaxY, MinY, safeDistSide, operateDirCountClockWise);
                            if (lastMpPos != safePos)
                            {
                                tempPositions.Add(new MachiningSpeedPoint(safePos, JumpWeeding));
                                tempPositions.Add(new MachiningSpeedPoint(new Vector3(safePos.X, safePos.Y, 0) + offVector, JumpWeeding));
                                tempPositions.Add(new MachiningSpeedPoint(completePaths[0] + offVector, JumpSafeToPos, false));
                            }
                        }
                        tempPositions.Add(new MachiningSpeedPoint(completePaths[0] + cuttDepthvalTemp, JumpWeeding));
                        tempPositions.Add(new MachiningSpeedPoint(completePaths[1] + cuttDepthvalTemp, JumpComplete, false, camParam.BrokenSkinSpeed));
                        tempPositions.Add(new MachiningSpeedPoint(completePaths[0] + cuttDepthvalTemp, JumpWeeding));
                        tempPositions.Add(new MachiningSpeedPoint(completePaths[0] + offVector, JumpWeeding));
                        tempPositions.Add(new MachiningSpeedPoint(extendIn[0] + offVector, JumpSafeToPos, false));
                        tempPositions.Add(new MachiningSpeedPoint(extendIn[0] + cuttDepthvalTemp, JumpWeeding));
                        tempPositions.Add(new MachiningSpeedPoint(extendIn[1] + cuttDepthvalTemp, JumpComplete, false, camParam.BrokenSkinSpeed));
                        tempPositions.Add(new MachiningSpeedPoint(extendIn[0] + cuttDepthvalTemp, JumpWeeding));
                    }

                    // The clear-edge loops for this layer are collected in tempPos and then merged
                    // into the main list.
                    if (widthPaths.Count > 0)
                    {
                        List<MachiningSpeedPoint> tempPos = new List<MachiningSpeedPoint>();
                        Vector3 lastToolPos = Vector3.NaN;
                        for (int i = 0; i < widthPaths.Count; i++)
                        {
                            bool isReverseOrder = false;
                            if (widthPaths[i].Item2.Count > 0)
                            {
                                // For machineDir 0, each loop runs in whichever direction starts
                                // nearest the last tool position. The first loop is led in from
                                // its near entry point and the last loop is led out to its near
                                // exit point.
                                if (machineDir == 0)
                                {
                                    if (i == 0 && tempPositions.Count > 0)
                                    {
                                        lastToolPos = tempPositions[tempPositions.Count - 1].Point;
                                    }
                                    else if (tempPos.Count > 0)
                                    {
                                        lastToolPos = tempPos[tempPos.Count - 1].Point;
                                    }

                                    // With no earlier point, lastToolPos stays NaN and the loop
                                    // runs forward.
                                    if (!Vector3.IsNaN(lastToolPos))
                                    {
                                        Vector3 pt1 = widthPaths[i].Item2[0];
                                        Vector3 pt2 = widthPaths[i].Item2[widthPaths[i].Item2.Count - 1];

                                        if (Vector3.Distance(lastToolPos, pt1) > Vector3.Distance(lastToolPos, pt2))
                                        {
                                            isReverseOrder = true;
                                        }
                                    }

                                    if (i == 0)
                                    {
                                        if (!isReverseOrder)
                                        {
                                            tempPos.Add(new MachiningSpeedPoint(widthPaths[i].Item1 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        }
                                        else
                                        {
                                            tempPos.Add(new MachiningSpeedPoint(widthPaths[i].Item3 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        }
                                    }

                                    if (!isReverseOrder)
                                    {
                                        widthPaths[i].Item2.ForEach(o => tempPos.Add(new MachiningSpeedPoint(o + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed)));
                                    }
                                    else
                                    {
                                        //反向添加请保证循环在前
                                        for (int j = widthPaths[i].Item2.Count - 1; j >= 0; j--)
                                        {
                                            tempPos.Add(new MachiningSpeedPoint(widthPaths[i].Item2[j] + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        }
                                    }

                                    if (i == widthPaths.Count - 1)
                                    {
                                        if (!isReverseOrder)
                                        {
                                            tempPos.Add(new MachiningSpeedPoint(widthPaths[i].Item3 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        }
                                        else
                                        {
                                            tempPos.Add(new MachiningSpeedPoint(widthPaths[i].Item1 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        }
                                    }
                                }
                                else if (machineDir == 1 || machineDir == 2)
                                {
                                    // For machineDir 1 or 2, the loop winding as seen from the
                                    // back decides reversal. Each loop is bracketed by its entry
                                    // and exit points and merged into tempPos by the shared merge
                                    // helper.
                                    bool ifAntiClockWise = GeoMathUtil.IsPolygonAntiClockWise(widthPaths[i].Item2);//从背面看
                                    if ((machineDir == 1 && ifAntiClockWise == true) || (machineDir == 2 && ifAntiClockWise == false))
                                    {
                                        isReverseOrder = true;
                                    }
                                    List<MachiningSpeedPoint> tempPositionsSub = new List<MachiningSpeedPoint>();
                                    if (!isReverseOrder)
                                    {
                                        tempPositionsSub.Add(new MachiningSpeedPoint(widthPaths[i].Item1 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        widthPaths[i].Item2.ForEach(o => tempPositionsSub.Add(new MachiningSpeedPoint(o + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed)));
                                        tempPositionsSub.Add(new MachiningSpeedPoint(widthPaths[i].Item3 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                    }
                                    else
                                    {
                                        tempPositionsSub.Add(new MachiningSpeedPoint(widthPaths[i].Item3 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        //反向添加请保证循环在前
                                        for (int j = widthPaths[i].Item2.Count - 1; j >= 0; j--)
                                        {
                                            tempPositionsSub.Add(new MachiningSpeedPoint(widthPaths[i].Item2[j] + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                        }
                                        tempPositionsSub.Add(new MachiningSpeedPoint(widthPaths[i].Item1 + cuttDepthvalTemp, JumpHeadClearEdge, false, camParam.ClearEdgeSpeed));
                                    }
                                    CommonPosUtil.MergeMchinePosintsFromList(tempPos, tempPositionsSub, paramStation, CurFace, handleTool, MaxX, MinX, MaxY, MinY, secondThick, 1);
                                }
                            }
                        }
                        if (tempPos.Count > 0)
                        {
                            // Adds all clear-edge moves of this layer after any lead cuts.
                            CommonPosUtil.MergeMchinePosintsFromList(tempPositions, tempPos, paramStation, CurFace, handleTool, MaxX, MinX, MaxY, MinY, secondThick, 1);
                        }
                    }

                    // The side-milling passes for this layer follow the clear-edge loops.
                    for (int i = 0; i < paths.Count; i++)
                    {
                        Tuple<Vector3, Vector3> t = paths[i];
                        //侧铣换向
                        int cutDirHandle = CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, camParam.MachingDirection);
                        if (cutDirHandle == 0)
                        {
                            Vector3 start = t.Item1;
                            Vector3 end = t.Item2;
                            Vector3 start1 = t.Item1;
                            Vector3 end1 = t.Item2;
                            if (tempPositions.Count > 0)
                            {
                                Vector3 lastPoint = tempPositions[tempPositions.Count - 1].Point;
                                if (Vector3.Distance(lastPoint, start) > Vector3.Distance(lastPoint, end))
                                {
                                    start1 = end;
                                    end1 = start;
                                }
                            }
                            // When loops exist, the first pass starts at the full-radius edge
                            // position rather than at the plain line end.
                            if (i == 0 && extendOut.Count > 0)
                            {
                                start1 = CommonPosUtil.GetEdgeMachinePosForThroughOut(start1, MaxX, MinX, MaxY, MinY, curDiameter, operateDirCountClockWise);
                            }

                            tempPositions.Add(new MachiningSpeedPoint(start1 + cuttDepthvalTemp, JumpWeeding, false));
                            tempPositions.Add(new MachiningSpeedPoint(end1 + cuttDepthvalTemp, JumpWeeding, false));
                        }
                        else
                        {
                            List<MachiningSpeedPoint> newTempPositions = new List<MachiningSpeedPoint>();
                            List<Vector3> currentLine = new List<Vector3>();
                            currentLine.Add(t.Item1);
                            currentLine.Add(t.Item2);

                            //顺逆铣
                            double toolDia = Math.Max(curDia, camParam.Width);
                            bool isAntiClockWise = CommonHelper.GetIsAntiClockForSidePos(currentLine[0], currentLine[1], toolDia, MaxX, MinX, MaxY, MinY);
                            // Reverses the pass so that its winding matches the chosen cut
                            // direction, 1 or 2.
                            if ((cutDirHandle == 1 && isAntiClockWise == true) || (cutDirHandle == 2 && isAntiClockWise == false))
                            {
                                currentLine.Reverse();
                            }

                            // At break level 2, the pass is split into reach, cut, full-length,
                            // next and leave segments by the shared helper, which fills the empty
                            // lists.
                            int breakLvl = CommonHelper.GetHandleNeedBroken(camParam, paramStation);
                            if (breakLvl == 2)
                            {
                                List<Vector3> reachLine1 = new List<Vector3>();
                                List<Vector3> machiningLine = new List<Vector3>();
                                List<Vector3> leaveLine1 = new List<Vector3>();
                                List<Vector3> next1 = new List<Vector3>();
                                List<Vector3> machiningLineFull = new List<Vector3>();
                                List<Vector3> next2 = new List<Vector3>();
                                //获取各段点
                                DoorHandlePos.GetBrokenPointsForDistance(currentLine, MaxX, MinX, MaxY, MinY, paramStation, handleTool, camParam, reachLine1, machiningLine, next2, leaveLine1, machiningLineFull, next1, breakLvl);

                                // Full-length case: reach in, then the cut segment, where the
                                // first point is at weeding speed and the rest at BrokenSkinSpeed,
                                // then the full line, the next segment likewise, and finally
                                // leave.
                                if (machiningLineFull.Count > 0)
                                { //断口且加工是全长
                                    if (reachLine1.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < reachLine1.Count; cutElementIndex++)
                                        {
                                            newTempPositions.Add(new MachiningSpeedPoint(reachLine1[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                        }
                                    }
                                    if (machiningLine.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < machiningLine.Count; cutElementIndex++)
                                        {
                                            if (cutElementIndex == 0)
                                            {
                                                newTempPositions.Add(new MachiningSpeedPoint(machiningLine[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                            }
                                            else
                                            {
                                                newTempPositions.Add(new MachiningSpeedPoint(machiningLine[cutElementIndex] + cuttDepthvalTemp, JumpComplete, false, camParam.BrokenSkinSpeed));
                                            }
                                        }
                                    }
                                    if (machiningLineFull.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < machiningLineFull.Count; cutElementIndex++)
                                        {
                                            newTempPositions.Add(new MachiningSpeedPoint(machiningLineFull[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                        }
                                    }
                                    if (next2.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < next2.Count; cutElementIndex++)
                                        {
                                            if (cutElementIndex == 0)
                                            {
                                                newTempPositions.Add(new MachiningSpeedPoint(next2[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                            }
                                            else
                                            {
                                                newTempPositions.Add(new MachiningSpeedPoint(next2[cutElementIndex] + cuttDepthvalTemp, JumpComplete, false, camParam.BrokenSkinSpeed));
                                            }
                                        }
                                    }
                                    if (leaveLine1.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < leaveLine1.Count; cutElementIndex++)
                                        {
                                            newTempPositions.Add(new MachiningSpeedPoint(leaveLine1[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                        }
                                    }
                                }

                                //得到断口且加工缩短的情况
                                else if (next1.Count > 0)
                                {
                                    if (reachLine1.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < reachLine1.Count; cutElementIndex++)
                                        {
                                            newTempPositions.Add(new MachiningSpeedPoint(reachLine1[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                        }
                                    }
                                    if (next1.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < next1.Count; cutElementIndex++)
                                        {
                                            newTempPositions.Add(new MachiningSpeedPoint(next1[cutElementIndex] + cuttDepthvalTemp, JumpComplete, false, camParam.BrokenSkinSpeed));
                                        }
                                    }
                                    if (leaveLine1.Count > 0)
                                    {
                                        for (int cutElementIndex = 0; cutElementIndex < leaveLine1.Count; cutElementIndex++)
                                        {
                                            newTempPositions.Add(new MachiningSpeedPoint(leaveLine1[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                        }
                                    }
                                }
                                else if (currentLine.Count > 0)
                                {
                                    for (int cutElementIndex = 0; cutElementIndex < currentLine.Count; cutElementIndex++)
                                    {
                                        newTempPositions.Add(new MachiningSpeedPoint(currentLine[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                    }
                                }
                            }
                            else if (currentLine.Count > 0)
                            {
                                for (int cutElementIndex = 0; cutElementIndex < currentLine.Count; cutElementIndex++)
                                {
                                    newTempPositions.Add(new MachiningSpeedPoint(currentLine[cutElementIndex] + cuttDepthvalTemp, JumpWeeding, false));
                                }
                            }
                            // Merges each pass into the main list with the same helper used for
                            // the loops.
                            CommonPosUtil.MergeMchinePosintsFromList(tempPositions, newTempPositions, paramStation, CurFace, handleTool, MaxX, MinX, MaxY, MinY, secondThick, 1);
                        }
                    }
                }
            }



            // Requires at least one generated point. The first and last points are then checked
            // against safe side positions.
            MachiningSpeedPoint firstBePoint = tempPositions[0];
            Vector3 firstPv = firstBePoint.Point;
            MachiningSpeedPoint lastBePoint = tempPositions[tempPositions.Count - 1];
            Vector3 lastPv = lastBePoint.Point;
            Vector3 tempFirstPv = CommonPosUtil.GetSafePositionForFeedBackTool(firstPv, MaxX, MinX, MaxY, MinY, safeDistSide, operateDirCountClockWise);
            Vector3 tempLastPv = CommonPosUtil.GetSafePositionForFeedBackTool(lastPv, MaxX, MinX, MaxY, MinY, safeDistSide, operateDirCountClockWise);
            // A quick approach from the safe position is added before the first point, and a
            // retreat with JumpCompleteToZero after the last point. Each is added only if it
            // differs from the existing end point.
            if (tempFirstPv != firstPv)
            {
                tempPositions.Insert(0, new MachiningSpeedPoint(tempFirstPv, JumpQuickToPos));
            }

            if (tempLastPv != lastPv)
            {
                tempPositions.Add(new MachiningSpeedPoint(tempLastPv, JumpCompleteToZero));
            }

            // Points were built in the Back frame and are rotated back to the handle's source
            // direction. A Back source needs no rotation.
            if (camParamSource.Direction != OperatePlaneFlags.Back)
            {
                tempPositions = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Back, camParamSource.Direction), tempPanel, tempPositions).Item2;
            }

            return tempPositions;
        }

        /// <summary>
        /// 获取拉手作为切割模式、通断模式下，铣碰穿时切割面板的点
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetSpeedPointsHandleThroughtOutClearEdge()
        {
            // The panel bounds are copied into a rotatable panel. The parameters are deep-copied
            // so that the face and direction changes below leave camParamSource untouched.
            PanelSimpleForRotate tempPanel = new PanelSimpleForRotate(panelSimple.Length, panelSimple.Width, panelSimple.Thickness, panelSimple.MaxX, panelSimple.MinX, panelSimple.MaxY, panelSimple.MinY); ;
            CDoorHandleParam camParam = (CDoorHandleParam)ObjectHelper.DeepCopy(camParamSource);
            // For a non-Back source, the panel is rotated into the Back frame and the copied
            // CurFace, Direction and ArrowFace are updated for the same rotation.
            if (camParamSource.Direction != OperatePlaneFlags.Back)
            {
                double rotateValForDownDir = RotateCommon.GetRangleFromDirection(camParamSource.Direction, OperatePlaneFlags.Back);
                tempPanel = RotateCommon.GetRotateAngleForLwPolyline(rotateValForDownDir, tempPanel, null).Item1;
                OperatePlaneFlags direction = OperatePlaneFlags.Up;
                Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> retVal = CHoleMath.UpdateFaceArrowDirectionRotateResult(rotateValForDownDir, direction, camParam.CurFace, camParam.Direction, camParam.ArrowFace);
                camParam.CurFace = retVal.Item1;
                camParam.Direction = retVal.Item2;
                camParam.ArrowFace = retVal.Item3;
            }
            double Thickness = tempPanel.Thickness;
            double MaxX = tempPanel.MaxX;
            double MinX = tempPanel.MinX;
            double MaxY = tempPanel.MaxY;
            double MinY = tempPanel.MinY;
            double curDia = handleTool.Diameter;
            List<MachiningSpeedPoint> tempPositions = new List<MachiningSpeedPoint>();
            Vector3 growPoint1 = new Vector3(0);
            Vector3 growPoint2 = new Vector3(0);
            double safeDistSide = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);
            double clearEdgeVal = 0;
            // The clear-edge bias shortens the cut only when the clear-edge tool is marked valid.
            if (camParam.IsClearEdgeToolValid == true)
            {
                clearEdgeVal = camParam.ClearEdgeBias;
            }
            // Each direction sets a straight line across the whole panel, extended by safeDistSide
            // past both edges, at Width minus bias minus radius in from that side. Example, Back:
            // MaxY 400, width 50, bias 2, diameter 12 gives Y 358. Any other direction leaves both
            // points at the origin.
            if (camParam.Direction == OperatePlaneFlags.Front)
            {
                growPoint1.X = MaxX + safeDistSide;
                growPoint1.Y = MinY + camParam.Width - clearEdgeVal - curDia * 0.5;
                growPoint2.X = MinX - safeDistSide;
                growPoint2.Y = MinY + camParam.Width - clearEdgeVal - curDia * 0.5;
            }
            else if (camParam.Direction == OperatePlaneFlags.Back)
            {
                growPoint1.X = MaxX + safeDistSide;
                growPoint1.Y = MaxY - (camParam.Width - clearEdgeVal - curDia * 0.5);
                growPoint2.X = MinX - safeDistSide;
                growPoint2.Y = MaxY - (camParam.Width - clearEdgeVal - curDia * 0.5);
            }
            else if (camParam.Direction == OperatePlaneFlags.Left)
            {
                growPoint1.X = MinX + (camParam.Width - clearEdgeVal - curDia * 0.5);
                growPoint1.Y = MaxY + safeDistSide;
                growPoint2.X = MinX + (camParam.Width - clearEdgeVal - curDia * 0.5);
                growPoint2.Y = MinY - safeDistSide;
            }
            else if (camParam.Direction == OperatePlaneFlags.Right)
            {
                growPoint1.X = MaxX - (camParam.Width - clearEdgeVal - curDia * 0.5);
                growPoint1.Y = MaxY + safeDistSide;
                growPoint2.X = MaxX - (camParam.Width - clearEdgeVal - curDia * 0.5);
                growPoint2.Y = MinY - safeDistSide;
            }
            // The depth Z is taken from doorhandleBase.ParamObj.CurFace. For the Up face it is the
            // thickness minus the depth; otherwise it is the depth itself.
            Vector3 cuttDepthval = doorhandleBase.ParamObj.CurFace == OperatePlaneFlags.Up ? new Vector3(0, 0, Thickness - camParam.Depth) : new Vector3(0, 0, camParam.Depth);
            // The whole cut is two points at weeding speed, one straight pass through the panel at
            // one depth.
            tempPositions.Add(new MachiningSpeedPoint(growPoint1 + cuttDepthval, JumpWeeding));
            tempPositions.Add(new MachiningSpeedPoint(growPoint2 + cuttDepthval, JumpWeeding));

            // Rotates the pass back from the Back frame, as in the layered routine.
            if (camParamSource.Direction != OperatePlaneFlags.Back)
            {
                tempPositions = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Back, camParamSource.Direction), tempPanel, tempPositions).Item2;
            }
            return tempPositions;
        }
    }
}
