/*
 * Generates machine point lists for straight and edge pin slots (methods of the partial class
 * SlotPos). GetMachingPointsForEdgeSideAdd copies an existing path and, when a side pin slot
 * reaches the panel bottom or top, prepends stepped groove passes and then a retreat outside the
 * panel. InsertOrAddBackPoint edits a path in place, adding a lead-out point after the last point
 * and a lead-in point before the first when they lie inside the panel.
 * GetMachinePositionsForSingleSideNotThroughStraight turns a polyline into typed moves with
 * overshoot at panel edges. GetDoorStraightenerSingleSideExitMethod picks the exit method, letting
 * a per-slot setting override the station-wide one.
 */
namespace netCore.MachinePoints
{
using netCore.Model;
    using System;
    using System.Collections.Generic;
    using netDxf;
    using netDxf.Entities;
    using netG;
    using netHole;
    using netModel;
    using netCore.Util;
    using netToolLib;

    /// <summary>
    /// 获取榫卯的加工点
    /// </summary> 
    public partial class SlotPos
    {
        /// <summary>
        /// 获取新增的边缘销槽的机器点
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachingPointsForEdgeSideAdd(List<MachiningSpeedPoint> machingPos,
            GlobalProcessParamUtil paramStation, bool IsSideObject, double Radius,
            OperatePlaneFlags ObliqueFace, Vector3 CenterPoint, double Width, double PanelHeight,
            CTool Tool, OperatePlaneFlags curFace, Vector3 startPoint, Vector3 endPoint,
            double PanelMaxX, double PanelMinX, double PanelMaxY, double PanelMinY,
            double slotXMax, double slotXMin, double slotYMax, double slotYMin,
            double depth, Vector3 obliqueNormal, double panelHeight)
        {
            //边缘销槽会多加一道切槽
            List<MachiningSpeedPoint> newMachingPos = new List<MachiningSpeedPoint>();
            // The input list is copied first, so the caller's list is never changed and every
            // original point stays after any points added in front of it.
            newMachingPos.AddRange(machingPos);
            // Extra passes are added only for side objects with a zero radius (below 0.00005) and
            // no oblique face; otherwise the plain copy is returned.
            if (IsSideObject && Radius < 0.00005 && ObliqueFace == OperatePlaneFlags.Default)
            {
                //有一种边缘销槽，它是按照长方体的一个面去计算的，这时多余90°铣刀构建的销槽一定是侧臂铣，这时可能存在入口不在整板上问题
                if (CenterPoint.Z - Width * 0.5 < 0.00005 || CenterPoint.Z + Width * 0.5 > PanelHeight - 0.00005)
                {
                    //90°铣刀构建的销槽出现入口不在整板上问题
                    double toolRadius = Tool.Diameter / 2;
                    // Slot length runs along X on faces N and M and along Y on faces P and Q,
                    // matching the axis each face runs along.
                    double len = Math.Abs((startPoint.X - endPoint.X));
                    if (curFace == OperatePlaneFlags.P || curFace == OperatePlaneFlags.Q)
                    {
                        len = Math.Abs((startPoint.Y - endPoint.Y));
                    }
                    // The result is the margin kept at each end of the slot; the groove runs from
                    // slotMin + distance to slotMax - distance along the face axis.
                    double startEndDistance = GetInnerStartEndDistance(toolRadius, len, Width, paramStation, curFace, Tool);
                    Vector3 startPos = Vector3.NaN, endPos = Vector3.NaN;
                    double baoluValue = 0;
                    // The edge coordinate is the panel bound on the chosen face: N uses PanelMinY,
                    // M PanelMaxY, P PanelMinX, Q PanelMaxX. Any other face leaves startPos and
                    // endPos as NaN, so no passes are built.
                    if (curFace == OperatePlaneFlags.N)
                    {
                        baoluValue = PanelMinY;
                    }
                    else if (curFace == OperatePlaneFlags.M)
                    {
                        baoluValue = PanelMaxY;
                    }
                    else if (curFace == OperatePlaneFlags.P)
                    {
                        baoluValue = PanelMinX;
                    }
                    else if (curFace == OperatePlaneFlags.Q)
                    {
                        baoluValue = PanelMaxX;
                    }

                    // The Z of both ends starts at 0; depth and height offsets are added later
                    // through depthVec and, for the top groove, topVec.
                    if (curFace == OperatePlaneFlags.N || curFace == OperatePlaneFlags.M)
                    {
                        startPos = new Vector3(slotXMin + startEndDistance, baoluValue, 0);
                        endPos = new Vector3(slotXMax - startEndDistance, baoluValue, 0);
                    }
                    else if (curFace == OperatePlaneFlags.P || curFace == OperatePlaneFlags.Q)
                    {
                        startPos = new Vector3(baoluValue, slotYMin + startEndDistance, 0);
                        endPos = new Vector3(baoluValue, slotYMax - startEndDistance, 0);
                    }

                    // Depth is cut in steps of the tool's per-pass depth. Example: depth 10 and
                    // step 4 give Ceiling(2.5) = 3 passes at 4, 8 and 10, because the last step is
                    // clamped to the full depth.
                    double depthValue = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, IsSideObject);
                    double currentDepth = 0;
                    int depthCount = (int)Math.Ceiling(depth / depthValue);
                    List<Tuple<Vector3, Vector3>> vecs = new List<Tuple<Vector3, Vector3>>();
                    // Passes are built only when a face from N, M, P or Q set both ends.
                    if (!Vector3.IsNaN(startPos) && !Vector3.IsNaN(endPos))
                    {
                        for (int i = 0; i < depthCount; i++)
                        {
                            currentDepth += depthValue;
                            if (currentDepth > depth)
                            {
                                currentDepth = depth;
                            }
                            // depthVec gives the position across the edge at this depth. The line
                            // below zeroes that coordinate in startPos and endPos, so only
                            // depthVec sets it.
                            Vector3 depthVec = GetCuttingDepthPoint(currentDepth, obliqueNormal, Tool, startPoint, IsSideObject, curFace, panelHeight);
                            if (curFace == OperatePlaneFlags.P || curFace == OperatePlaneFlags.Q)
                            {
                                vecs.Add(new Tuple<Vector3, Vector3>(new Vector3(0, startPos.Y, startPos.Z) + depthVec,
                                    new Vector3(0, endPos.Y, endPos.Z) + depthVec));
                            }
                            else
                            {
                                vecs.Add(new Tuple<Vector3, Vector3>(new Vector3(startPos.X, 0, startPos.Z) + depthVec,
                                    new Vector3(endPos.X, 0, endPos.Z) + depthVec));
                            }
                        }
                    }
                    // The bottom and top grooves reuse the same passes; the top one is shifted up
                    // by PanelHeight.
                    if (vecs.Count > 0)
                    {
                        // The bottom groove is added only if the path already has a first point,
                        // because that point is where the groove must finish.
                        if (CenterPoint.Z - Width * 0.5 < 0.00005 && newMachingPos.Count > 0)
                        {
                            //下面增加一个切槽
                            Vector3 current = newMachingPos[0].Point;
                            List<MachiningSpeedPoint> addMachPos = new List<MachiningSpeedPoint>();
                            // Passes are walked deepest first, and each is inserted at the front,
                            // so the result reads shallowest to deepest. In each pass, the end
                            // nearest the following pass's start is placed last. Example: if Item2
                            // is nearer to current, the order becomes Item1 then Item2, and
                            // current moves to Item1 for the shallower pass.
                            for (int i = vecs.Count - 1; i >= 0; i--)
                            {
                                if (Vector3.IsNaN(current))
                                {
                                    addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item1, SpeedType.EdgeSlotCut));
                                    addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item2, SpeedType.EdgeSlotCut));
                                    current = vecs[i].Item2;
                                }
                                else
                                {
                                    // When current is NaN there is nothing to measure against, so
                                    // Item2, Item1 order is used without comparing distances.
                                    if (Vector3.Distance(vecs[i].Item1, current) > Vector3.Distance(vecs[i].Item2, current))
                                    {
                                        addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item2, SpeedType.EdgeSlotCut));
                                        addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item1, SpeedType.EdgeSlotCut));
                                        current = vecs[i].Item1;
                                    }
                                    else
                                    {
                                        addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item1, SpeedType.EdgeSlotCut));
                                        addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item2, SpeedType.EdgeSlotCut));
                                        current = vecs[i].Item2;
                                    }
                                }
                            }
                            // cur1 is where the deepest pass ends and cur2 is the original first
                            // point. Both are moved out past the panel edge by SafeDist on the
                            // face's axis to make safe points.
                            if (addMachPos.Count > 0)
                            {
                                Vector3 cur1 = addMachPos[addMachPos.Count - 1].Point;
                                Vector3 cur2 = newMachingPos[0].Point;
                                Vector3 safe1 = cur1, safe2 = cur2;
                                if (curFace == OperatePlaneFlags.N)
                                {
                                    safe1.Y = PanelMinY - Tool.SafeDist;
                                    safe2.Y = PanelMinY - Tool.SafeDist;
                                }
                                else if (curFace == OperatePlaneFlags.M)
                                {
                                    safe1.Y = PanelMaxY + Tool.SafeDist;
                                    safe2.Y = PanelMaxY + Tool.SafeDist;
                                }
                                else if (curFace == OperatePlaneFlags.P)
                                {
                                    safe1.X = PanelMinX - Tool.SafeDist;
                                    safe2.X = PanelMinX - Tool.SafeDist;
                                }
                                else if (curFace == OperatePlaneFlags.Q)
                                {
                                    safe1.X = PanelMaxX + Tool.SafeDist;
                                    safe2.X = PanelMaxX + Tool.SafeDist;
                                }
                                // Final order: groove passes, a G01 move from the groove end
                                // straight out of the panel, a SafeRapid move outside the panel to
                                // beside the original first point, then the original path.
                                newMachingPos.Insert(0, new MachiningSpeedPoint(safe2, SpeedType.SafeRapid));
                                newMachingPos.Insert(0, new MachiningSpeedPoint(safe1, SpeedType.G01));
                                newMachingPos.InsertRange(0, addMachPos);
                            }
                        }
                        // If the slot touches both faces, this top groove is inserted in front of
                        // the bottom one, so the top groove is cut first. Its pass order then
                        // links to the bottom groove's first point.
                        if (CenterPoint.Z + Width * 0.5 > PanelHeight - 0.00005)
                        {
                            //上面增加一个切槽
                            Vector3 topVec = new Vector3(0, 0, PanelHeight);
                            // The top groove's passes are ordered the same way as the bottom ones,
                            // with every point raised by topVec.
                            if (newMachingPos.Count > 0)
                            {
                                Vector3 current = newMachingPos[0].Point;
                                List<MachiningSpeedPoint> addMachPos = new List<MachiningSpeedPoint>();
                                for (int i = vecs.Count - 1; i >= 0; i--)
                                {
                                    if (Vector3.IsNaN(current))
                                    {
                                        addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item1 + topVec,
                                            SpeedType.EdgeSlotCut));
                                        addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item2 + topVec,
                                            SpeedType.EdgeSlotCut));
                                        current = vecs[i].Item2 + topVec;
                                    }
                                    else
                                    {
                                        if (Vector3.Distance(vecs[i].Item1, current) >
                                            Vector3.Distance(vecs[i].Item2, current))
                                        {
                                            addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item2 + topVec,
                                                SpeedType.EdgeSlotCut));
                                            addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item1 + topVec,
                                                SpeedType.EdgeSlotCut));
                                            current = vecs[i].Item1 + topVec;
                                        }
                                        else
                                        {
                                            addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item1 + topVec,
                                                SpeedType.EdgeSlotCut));
                                            addMachPos.Insert(0, new MachiningSpeedPoint(vecs[i].Item2 + topVec,
                                                SpeedType.EdgeSlotCut));
                                            current = vecs[i].Item2 + topVec;
                                        }
                                    }
                                }
                                // The retreat is built the same way as for the bottom groove. It
                                // goes from the top groove's last point to the path's current
                                // first point.
                                if (addMachPos.Count > 0)
                                {
                                    Vector3 cur1 = addMachPos[addMachPos.Count - 1].Point;
                                    Vector3 cur2 = newMachingPos[0].Point;
                                    Vector3 safe1 = cur1, safe2 = cur2;
                                    if (curFace == OperatePlaneFlags.N)
                                    {
                                        safe1.Y = PanelMinY - Tool.SafeDist;
                                        safe2.Y = PanelMinY - Tool.SafeDist;
                                    }
                                    else if (curFace == OperatePlaneFlags.M)
                                    {
                                        safe1.Y = PanelMaxY + Tool.SafeDist;
                                        safe2.Y = PanelMaxY + Tool.SafeDist;
                                    }
                                    else if (curFace == OperatePlaneFlags.P)
                                    {
                                        safe1.X = PanelMinX - Tool.SafeDist;
                                        safe2.X = PanelMinX - Tool.SafeDist;
                                    }
                                    else if (curFace == OperatePlaneFlags.Q)
                                    {
                                        safe1.X = PanelMaxX + Tool.SafeDist;
                                        safe2.X = PanelMaxX + Tool.SafeDist;
                                    }
                                    newMachingPos.Insert(0, new MachiningSpeedPoint(safe2, SpeedType.SafeRapid));
                                    newMachingPos.Insert(0, new MachiningSpeedPoint(safe1, SpeedType.G01));
                                    newMachingPos.InsertRange(0, addMachPos);
                                }
                            }
                        }
                    }
                }
            }

            // If none of the conditions held, the result holds the same points as the input.
            return newMachingPos;
        }

        /// <summary>
        /// 获取单面直铲刀槽的退刀方式
        /// </summary>
        private static int GetDoorStraightenerSingleSideExitMethod(
            GlobalProcessParamUtil paramStation, CDoorStraightenerParam camParam)
        {
            // A negative per-slot value means it is unset, so the station value is used. Example:
            // -1 gives the station setting, while 0 or 2 is returned as given.
            if (camParam.SingleSideStraighterSlotExitMethod < 0)
            {
                return paramStation.SingleSideStraighterSlotExitMethod;
            }
            else
            {
                return camParam.SingleSideStraighterSlotExitMethod;
            }
        }
        /// <summary>
        /// 增加首位的回退点
        /// </summary>
        private static void InsertOrAddBackPoint(List<MachiningSpeedPoint> machinePositions, Vector3 centerPos, double toolRadius, bool IsSideObject, OperatePlaneFlags curFace, ToolMachineFaceEnum ToolMachingFace,
            double PanelMaxX, double PanelMinX, double PanelMaxY, double PanelMinY, double PanelHeight)
        {
            // The list must hold at least one point, since index 0 is read. First and last are
            // taken before any insert, so adding the lead-out does not change which point the
            // lead-in is built from.
            Vector3 first = machinePositions[0].Point;
            Vector3 last = machinePositions[machinePositions.Count - 1].Point;
            // For side objects, the work plane depends on the face. N and M use X-Z, P and Q use
            // Z-Y, and non-side objects use X-Y. The coordinate left out of the plane is kept from
            // the original point.
            if (IsSideObject)
            {
                // Only the listed face pairs are handled for side objects. Other combinations
                // leave the list unchanged.
                if (curFace == OperatePlaneFlags.N || curFace == OperatePlaneFlags.M)
                {
                    if (ToolMachingFace == ToolMachineFaceEnum.P || ToolMachingFace == ToolMachineFaceEnum.Q)
                    {
                        // A lead-out is added only if the last point lies within the panel's X
                        // range and its Z range from 0 to PanelHeight, with 0.1 tolerance. A point
                        // already outside the panel needs no retreat.
                        if (CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelHeight, 0, last.X, last.Z, 0.1))
                        {
                            Vector3 currentCenter = centerPos;
                            // The back point lies toolRadius from the last point, on the line
                            // through it and centerPos, as GetExtendPosByDistanceDirection
                            // computes. The Vector2 holds (X, Z) and is mapped back to X and Z.
                            Vector2 backPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(last.X, last.Z),
                                new Vector2(currentCenter.X, currentCenter.Z), toolRadius);
                            Vector3 backPoint3 = new Vector3(backPoint.X, last.Y, backPoint.Y);
                            machinePositions.Add(new MachiningSpeedPoint(backPoint3, SpeedType.G01));
                        }
                        // The lead-in is added the same way at the front, typed G03. The point
                        // after it becomes G01, so the move from the lead-in to the old first
                        // point is a straight line.
                        if (CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelHeight, 0, first.X, first.Z, 0.1))
                        {
                            Vector3 currentCenter = centerPos;
                            Vector2 backPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(first.X, first.Z),
                                 new Vector2(currentCenter.X, currentCenter.Z), toolRadius);
                            Vector3 backPoint3 = new Vector3(backPoint.X, first.Y, backPoint.Y);
                            machinePositions.Insert(0, new MachiningSpeedPoint(backPoint3, SpeedType.G03));
                            // The old first point is read, retyped to G01 and put back at index 1,
                            // so its place in the list is kept.
                            if (machinePositions.Count >= 2)
                            {
                                //如果首位回了一个退刀点，将第二个点构成直线，现在machinePositions是进刀-退刀-下一点
                                MachiningSpeedPoint machSpeed = machinePositions[1];
                                machSpeed.SpeedType = SpeedType.G01;
                                machinePositions.RemoveAt(1);
                                machinePositions.Insert(1, machSpeed);
                            }
                        }
                        // Returning here keeps the side-object case from falling through to the
                        // X-Y handling below.
                        return;
                    }
                }
                else if (curFace == OperatePlaneFlags.P || curFace == OperatePlaneFlags.Q)
                {
                    if (ToolMachingFace == ToolMachineFaceEnum.N || ToolMachingFace == ToolMachineFaceEnum.M)
                    {
                        // In this plane the Vector2 is (Z, Y), checked against Z from 0 to
                        // PanelHeight and Y from PanelMinY to PanelMaxY.
                        if (CPanelUtil.IsInPanel(PanelHeight, 0, PanelMaxY, PanelMinY, last.Z, last.Y, 0.1))
                        {
                            Vector3 currentCenter = centerPos;
                            Vector2 backPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(last.Z, last.Y),
                                new Vector2(currentCenter.Z, currentCenter.Y), toolRadius);
                            // The swapped components are mapped back: backPoint.X becomes Z and
                            // backPoint.Y becomes Y, while X is kept from the original point.
                            Vector3 backPoint3 = new Vector3(last.X, backPoint.Y, backPoint.X);
                            machinePositions.Add(new MachiningSpeedPoint(backPoint3, SpeedType.G01));
                        }
                        // The lead-in is built at the front in the same Z-Y plane, and its
                        // following point is set to G01 as in the other branches.
                        if (CPanelUtil.IsInPanel(PanelHeight, 0, PanelMaxY, PanelMinY, first.Z, first.Y, 0.1))
                        {
                            Vector3 currentCenter = centerPos;
                            Vector2 backPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(first.Z, first.Y), 
                                new Vector2(currentCenter.Z, currentCenter.Y), toolRadius);
                            Vector3 backPoint3 = new Vector3(first.X, backPoint.Y, backPoint.X);
                            machinePositions.Insert(0, new MachiningSpeedPoint(backPoint3, SpeedType.G03));
                            if (machinePositions.Count >= 2)
                            {
                                MachiningSpeedPoint machSpeed = machinePositions[1];
                                machSpeed.SpeedType = SpeedType.G01;
                                machinePositions.RemoveAt(1);
                                machinePositions.Insert(1, machSpeed);
                            }
                        }
                        // As above, this return ends the side-object case once the Z-Y plane has
                        // been handled.
                        return;
                    }
                }
            }
            else
            {
                // For non-side objects, the back points are found in X-Y within the panel outline,
                // and Z is kept from the original point.
                if (CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, last.X, last.Y, 0.1))
                {
                    Vector3 currentCenter = centerPos;
                    Vector2 backPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(last.X, last.Y), new Vector2(currentCenter.X, currentCenter.Y), toolRadius);
                    Vector3 backPoint3 = new Vector3(backPoint.X, backPoint.Y, last.Z);
                    machinePositions.Add(new MachiningSpeedPoint(backPoint3, SpeedType.G01));
                }
                // The lead-in uses the same X-Y plane, with the G03 entry and G01 fix-up as in the
                // side cases.
                if (CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, first.X, first.Y, 0.1))
                {
                    Vector3 currentCenter = centerPos;
                    Vector2 backPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(first.X, first.Y),
                         new Vector2(currentCenter.X, currentCenter.Y), toolRadius);
                    Vector3 backPoint3 = new Vector3(backPoint.X, backPoint.Y, first.Z);
                    machinePositions.Insert(0, new MachiningSpeedPoint(backPoint3, SpeedType.G03));
                    if (machinePositions.Count >= 2)
                    {
                        //如果首位回了一个退刀点，将第二个点构成直线，现在machinePositions是进刀-退刀-下一点
                        MachiningSpeedPoint machSpeed = machinePositions[1];
                        machSpeed.SpeedType = SpeedType.G01;
                        machinePositions.RemoveAt(1);
                        machinePositions.Insert(1, machSpeed);
                    }
                }
            }
        }

        

        /// <summary>
        /// 直的单面不穿透的马刀空/侧槽机器点
        /// 点集第一个点：侧面：水平方向上工艺参数中cutletside_pathout, 垂直方向上工艺参数中cutletbottom_pathout，单位mm；空面：水平方向上工艺参数中cutletside_pathin+刀径，垂直方向上工艺参数中cutletbottom_pathin，单位mm
        /// 点集最后一个点：侧面：水平方向上工艺参数中cutletside_pathin, 垂直方向上工艺参数中cutletbottom_pathin，单位mm；空面：水平方向上工艺参数中cutletside_pathout+刀径，垂直方向上工艺参数中cutletbottom_pathout，单位mm，
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachinePositionsForSingleSideNotThroughStraight(List<Vector3> newLinePoints, Vector3 depthVector, Vector3 upZVector, bool isHorByX, CTool Tool, bool IsDoorStraightener, GlobalProcessParamUtil paramStation, CBaseSlot slotBase, bool IsNeedPanelDepthSlotTailExtendDis, Tuple<bool, bool> minAndMaxValueInPanelEdge)
        {
            // If newLinePoints has fewer than two points, the loop does not run and an empty list
            // is returned.
            List<MachiningSpeedPoint> newMachinePositions = new List<MachiningSpeedPoint>();
            // toolVec is one tool diameter along the travel axis: X when isHorByX is true,
            // otherwise Y.
            Vector3 toolVec = isHorByX ? new Vector3(Tool.Diameter, 0, 0) : new Vector3(0, Tool.Diameter, 0);
            // outVal is the run-out at the slot ends. It is the station's BrokenSkinDistance
            // unless this is a door straightener with ProcessingMethod 1, which uses its own
            // value.
            double outVal = paramStation.BrokenSkinDistance;
            if (IsDoorStraightener && slotBase.ParamSourceObj.ProcessingMethod == 1)
            {
                //直铲刀不穿透单侧马刀空/侧槽出退刀工艺参数路径外延值
                outVal = GetDoorStraightenerBrokenLen(paramStation, slotBase.ParamSourceObj);
            }
            Vector3 startVec = isHorByX ? new Vector3(outVal, 0, 0) : new Vector3(0, outVal, 0);

            // endVec is the overshoot past an edge end: one diameter, plus
            // PanelDepthSlotTailExtendDis when requested.
            Vector3 endVec = Vector3.Zero + toolVec;
            if (IsNeedPanelDepthSlotTailExtendDis)
            {
                endVec += isHorByX ? new Vector3(paramStation.PanelDepthSlotTailExtendDis, 0, 0) : new Vector3(0, paramStation.PanelDepthSlotTailExtendDis, 0);
            }
            // isAdd and direct remember that the last cut overshot an edge and in which direction,
            // so the next move off the axis starts from the overshot position.
            bool isAdd = false;
            int direct = 0;
            // Each pair of consecutive points is a segment. A change of more than 0.1 along the
            // travel axis counts as a cutting run; anything else is treated as a move off the
            // axis.
            for (int i = 1; i < newLinePoints.Count; i++)
            {
                double prevVal = (isHorByX ? newLinePoints[i - 1].X : newLinePoints[i - 1].Y);
                double currsVal = (isHorByX ? newLinePoints[i].X : newLinePoints[i].Y);
                if (Math.Abs(currsVal - prevVal) > 0.1)
                {
                    // Example with isHorByX, diameter 6, outVal 2 and no tail extension, going
                    // from X 100 to X 20 with Item1 true and Item2 false. The moves are 100 (G01),
                    // then 22 (G01), then 14 (G02), each offset by depthVector.
                    if (currsVal < prevVal)//沿坐标轴的负方向加工
                    {
                        // Item2 is the flag for the larger-coordinate end. When set, a run that
                        // starts there begins one diameter outside it, entering in a straight
                        // line.
                        if (minAndMaxValueInPanelEdge.Item2)
                        {
                            //直线切入
                            if (i == 1)
                            {
                                newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + toolVec, SpeedType.G01));
                            }
                        }
                        else
                        {
                            if (i == 1)
                            {
                                newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, SpeedType.G01));
                            }
                        }

                        // Item1 is the flag for the smaller-coordinate end. When set, the run
                        // stops outVal before that end, then overshoots past it by endVec, and the
                        // direction -1 is recorded.
                        if (minAndMaxValueInPanelEdge.Item1)
                        {
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + startVec, SpeedType.G01));
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector - endVec, SpeedType.G02));
                            direct = -1;
                            isAdd = true;
                        }
                        else
                        {
                            // If the arriving end is not on an edge, a G02 point outVal back from
                            // the starting point is added, then the run ends exactly at the target
                            // point.
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector - startVec, SpeedType.G02));
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, SpeedType.G01));
                        }
                    }
                    else
                    {
                        // This is the mirror case for travel toward larger coordinates, where
                        // Item1 marks the starting end and Item2 the arriving end.
                        if (minAndMaxValueInPanelEdge.Item1)
                        {
                            //直线切入
                            if (i == 1)
                            {
                                // When the start is on the smaller edge, entry begins endVec
                                // beyond that edge.
                                newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector - endVec, SpeedType.G01));
                            }
                        }
                        else
                        {
                            if (i == 1)
                            {
                                // Here the first point is taken from newLinePoints[i] plus endVec,
                                // not from the segment's starting point.
                                newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + endVec, SpeedType.G01));
                            }
                        }

                        // When the arriving larger end is on an edge, the run stops outVal before
                        // it, then overshoots by endVec, and the direction +1 is recorded.
                        if (minAndMaxValueInPanelEdge.Item2)
                        {
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector - startVec, SpeedType.G01));
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + endVec, SpeedType.G02));
                            direct = 1;
                            isAdd = true;
                        }
                        else
                        {
                            // The start here is offset by +outVal from the starting point,
                            // mirroring the G02 point used in the negative direction.
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + startVec, SpeedType.G02));
                            newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, SpeedType.G01));
                        }
                    }
                }
                else
                {
                    // A path that begins with a move off the axis still needs its starting point.
                    if (i == 1)
                    {
                        newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, SpeedType.G01));
                    }

                    // After an edge overshoot, the off-axis move is shifted by one diameter in the
                    // recorded direction, so the tool travels from where it stopped. The tail
                    // extension is not part of this shift. The flag is cleared after one use.
                    if (isAdd)
                    {
                        Vector3 distanceVec = direct * toolVec;
                        newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + distanceVec, SpeedType.G01));
                        newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + distanceVec, SpeedType.G00));
                        isAdd = false;
                    }
                    else
                    {
                        // Without a pending overshoot, the off-axis move goes straight to the next
                        // point as G00.
                        newMachinePositions.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, SpeedType.G00));
                    }
                }
            }
            // The first point is retyped as G03 for the entry, keeping its CanXYZGanged value; an
            // empty list is returned unchanged.
            if (newMachinePositions.Count > 0)
            {
                newMachinePositions[0] = new MachiningSpeedPoint(newMachinePositions[0].Point, SpeedType.G03, newMachinePositions[0].CanXYZGanged);
            }
            return newMachinePositions;
        }
    }
}
