/*
 * Builds the tool-centre path for milling a straight slot into a panel side and shifts finished
 * paths by a per-face Z compensation. GetMachiningSpeedPointsSlotSide picks one of two strategies
 * by comparing slot width with tool diameter, then cuts layer by layer, stepping deeper along
 * machineFace and reversing direction between layers. A narrow slot that reaches a panel edge also
 * gets short scrap-edge plunges, which are emitted before the main path. Approach and retract
 * points are then added around the combined path. ChangePointsZCompForSideSlot is a separate pass
 * that adds the face's Z offset to every point of such a path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netG;
using netDxf.Entities;
using netToolLib;
using System.Drawing;
using Obledex.Phoenix.Localization;
using netCore.netMap;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        /// <summary>
        /// 侧槽铣刀加工路径
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsSlotSide(netDxf.Vector3 startPos, netDxf.Vector3 endPos,
           double slotwidth, double slotdepth, netCore.Model.GlobalProcessParamUtil paramStation, netDxf.Vector3 machineFace, CTool slotTool, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Most offsets below are measured between the tool centre and the slot wall, so the
            // radius is derived once here.
            double toolRadius = slotTool.Diameter / 2;
          
           // The slot midpoint is the reference for the lead-in and lead-out moves, where it is
           // pushed down to the first-layer depth or to the full depth.
           netDxf.Vector3 slotCenterPos = new netDxf.Vector3((startPos.X + endPos.X) / 2, (startPos.Y + endPos.Y) / 2, (startPos.Z + endPos.Z) / 2);
            // LineHelper derives both fixed ends from the slot ends and the tool radius. Each one
            // moves toward the opposite end, so the tool's edge stays on the slot end instead of
            // its centre.
            netDxf.Vector3 startFixedPos = netCore.Util.LineHelper.GetVectorFromStartByLenth(startPos, endPos, toolRadius, false);
            netDxf.Vector3 endFixedPos = netCore.Util.LineHelper.GetVectorFromStartByLenth(endPos, startPos, toolRadius, false);
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            // This list collects the scrap-edge passes after they are flattened into one sequence
            // with lifts between them. It is used only when cutMillPath has content.
            List<MachiningSpeedPoint> breakLinePosition = new List<MachiningSpeedPoint>();
            // Each inner list is one four-point scrap-edge pass at zero depth. There is at most
            // one pass per slot end that touches the panel boundary.
            List<List<MachiningSpeedPoint>> overlapedBreakLinePoints = new List<List<netG.MachiningSpeedPoint>>();
            // Index k holds pass k repeated at every layer depth, so its point count is four times
            // the number of layers.
            List<List<MachiningSpeedPoint>> cutMillPath = new List<List<MachiningSpeedPoint>>();

            // homedepth later becomes the first layer's depth. The lead-in move and the start lift
            // use it, while the end lift uses the full slotdepth.
            double homedepth = slotdepth;
            // The 0.1 tolerance sends a slot only slightly wider than the tool down the
            // single-centreline branch. For example, a 10 mm tool cuts slots up to 10.1 mm wide
            // here, and anything wider goes to the contour branch.
            if (slotwidth < slotTool.Diameter + 0.1)
            {
                // A slot shorter than the tool diameter (less the 0.1 tolerance) cannot be cut, so
                // a localized CamException is thrown before any points are built.
                if (netDxf.Vector3.Distance(startPos, endPos) < slotTool.Diameter-0.1)
                {
                    throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
                }
                var direction =
                    netCore.netMap.GeoMathUtil.GetVector3FromPoints(startPos, endPos);
                List<netDxf.Vector3> trimPoints = new List<netDxf.Vector3>();
                trimPoints.Add(startFixedPos);
                trimPoints.Add(endFixedPos);

                // maxDepth is the per-layer step down for this tool and station. If it were zero,
                // the layer count below would not be a usable integer.
                double maxDepth = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation, false, false, false, null);

                double remainingSlotDepth = slotdepth;
                double layerDepth = 0.0;
                double lastLayersTotalDepth = 0.0;
                // Layers are cut at the step depth and the last one is clamped to the slot depth. For
                // example, depth 18 with step 8 gives 3 layers at 8, 16 and 18.
                int totalLayers = (int)Math.Ceiling(remainingSlotDepth / maxDepth);
               
                //添加被切废料碎边
                if ((netDxf.MathHelper.IsEqual(startPos.X, endPos.X) && (startPos.Y > panelMaxY - 0.1 || startPos.Y < panelMinY + 0.1 || endPos.Y > panelMaxY - 0.1 || endPos.Y < panelMinY + 0.1))
                    || (netDxf.MathHelper.IsEqual(startPos.Y, endPos.Y) && (startPos.X > panelMaxX - 0.1 || startPos.X < panelMinX + 0.1 || endPos.X > panelMaxX - 0.1 || endPos.X < panelMinX + 0.1)))
                {
                    // The scrap-edge cut normally runs one tool diameter inward.
                    // BrokenSkinDistance is used only when the diameter is under 0.1, and the
                    // result is still never less than the diameter.
                    var distanceCutOff = slotTool.Diameter;
                    var speed = paramStation.InBrokenSkinSlotSpeed;
                    if(distanceCutOff< 0.1)
                    {
                        distanceCutOff = paramStation.BrokenSkinDistance;
                        if(distanceCutOff< slotTool.Diameter)
                        {
                            distanceCutOff = slotTool.Diameter;
                        }
                    }
                    // This distance is how far outside the panel edge each scrap-edge pass starts
                    // and ends, so the plunge and the final exit happen clear of the material.
                    var outSideStart = CommonHelper.GetSideAvoidDistance(slotTool, paramStation, true);
                   
                    // Only axis-aligned slots qualify. When the X values match, the slot runs
                    // along Y and only the Y limits are checked. The else-if means the X limits
                    // are checked only for a slot running along X.
                    if (netDxf.MathHelper.IsEqual(startPos.X, endPos.X))
                    {
                        if(startPos.Y > panelMaxY - 0.1 || startPos.Y < panelMinY + 0.1)
                        {
                            // The outside reference point snaps to the panel edge that the start
                            // is near, the max edge by default and the min edge when the start is
                            // within 0.1 of the min edge.
                            var startOutSide = new netDxf.Vector3(startPos.X, panelMaxY, startPos.Z);
                            if (startPos.Y < panelMinY+0.1)
                            {
                                startOutSide = new netDxf.Vector3(startPos.X, panelMinY, startPos.Z);
                            }
                            // Both points are measured from the panel edge toward the far slot
                            // end. One is offset by the clearance distance and the other by the
                            // tool radius, and the cutting move then continues distanceCutOff
                            // further inward.
                            var breakOutsideStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, endPos, outSideStart);
                            var breakStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, endPos, toolRadius);
                            var actualPos = netCore.Util.LineHelper.GetVectorFromStartByLenth(breakStart, endPos, distanceCutOff, false);
                            List<MachiningSpeedPoint> oneOverlapPoints = new List<netG.MachiningSpeedPoint>();
                            // The sequence is: rapid-feed to outside, move to the edge-contact
                            // point, trim-mill inward at InBrokenSkinSlotSpeed, then return to the
                            // outside point. The pass ends where it began.
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakStart, netG.SpeedType.G01_EmtryCut, false, 0)); 
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(actualPos, netG.SpeedType.G01_TrimMillingCut, false, speed));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            overlapedBreakLinePoints.Add(oneOverlapPoints);
                        }
                       
                        // This mirrors the start-end block for the end of the slot, measuring
                        // toward startPos instead.
                        if (endPos.Y > panelMaxY - 0.1 || endPos.Y < panelMinY + 0.1)
                        {
                            var startOutSide = new netDxf.Vector3(endPos.X, panelMaxY, endPos.Z);
                            if (endPos.Y < panelMinY + 0.1)
                            {
                                startOutSide = new netDxf.Vector3(endPos.X, panelMinY, endPos.Z);
                            }
                            var breakOutsideStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, startPos, outSideStart);
                            var breakStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, startPos, toolRadius);
                            var actualPos = netCore.Util.LineHelper.GetVectorFromStartByLenth(breakStart, startPos, distanceCutOff, false);
                            List<MachiningSpeedPoint> oneOverlapPoints = new List<netG.MachiningSpeedPoint>();
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(actualPos, netG.SpeedType.G01_TrimMillingCut, false, speed));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            overlapedBreakLinePoints.Add(oneOverlapPoints);
                        }
                    }else if (netDxf.MathHelper.IsEqual(startPos.Y, endPos.Y))
                    {
                        // This is the same pair of edge checks for a slot running along X,
                        // measured against the panel's X limits.
                        if (startPos.X > panelMaxX - 0.1 || startPos.X < panelMinX + 0.1)
                        {
                            var startOutSide = new netDxf.Vector3(panelMaxX, startPos.Y, startPos.Z);
                            if (startPos.X < panelMinX + 0.1)
                            {
                                startOutSide = new netDxf.Vector3(panelMinX, startPos.Y, startPos.Z);
                            }
                            var breakOutsideStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, endPos, outSideStart);
                            var breakStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, endPos, toolRadius);
                            var actualPos = netCore.Util.LineHelper.GetVectorFromStartByLenth(breakStart, endPos, distanceCutOff, false);
                            List<MachiningSpeedPoint> oneOverlapPoints = new List<netG.MachiningSpeedPoint>();
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(actualPos, netG.SpeedType.G01_TrimMillingCut, false, speed));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            overlapedBreakLinePoints.Add(oneOverlapPoints);
                        }
                      
                        if (endPos.X > panelMaxX - 0.1 || endPos.X < panelMinX + 0.1)
                        {
                            var startOutSide = new netDxf.Vector3(panelMaxX, endPos.Y, endPos.Z);
                            if (endPos.X < panelMinX + 0.1)
                            {
                                startOutSide = new netDxf.Vector3(panelMinX, endPos.Y, endPos.Z);
                            }
                            var breakOutsideStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, startPos, outSideStart);
                            var breakStart = netCore.Util.LineHelper.GetVectorFromStartByLenthToOpp(startOutSide, startPos, toolRadius);
                            var actualPos = netCore.Util.LineHelper.GetVectorFromStartByLenth(breakStart, startPos, distanceCutOff, false);
                            List<MachiningSpeedPoint> oneOverlapPoints = new List<netG.MachiningSpeedPoint>();
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(actualPos, netG.SpeedType.G01_TrimMillingCut, false, speed));
                            oneOverlapPoints.Add(new netG.MachiningSpeedPoint(breakOutsideStart, netG.SpeedType.G01_EmtryCut, false, 0));
                            overlapedBreakLinePoints.Add(oneOverlapPoints);
                        }
                      
                    }
                }
                

                // Each iteration cuts one layer. The depth is accumulated and clamped, so the last
                // layer lands exactly on slotdepth even when the step does not divide it.
                for (int i = 0; i < totalLayers; i++)
                {
                    lastLayersTotalDepth += maxDepth;
                    if (lastLayersTotalDepth > slotdepth)
                    {
                        lastLayersTotalDepth = slotdepth;
                    }
                    // Only the first layer sets homedepth, so the lead-in and the start lift later
                    // match the first cut depth and not the full slot depth.
                    if (i == 0)
                    {
                        homedepth = lastLayersTotalDepth;
                    }
                    
                    // Each scrap-edge pass is copied at this layer's depth and appended to its own
                    // slot in cutMillPath. All layers of one pass end up contiguous, and the
                    // passes are joined later with lifts.
                    if (overlapedBreakLinePoints.Count > 0)//处理被铣掉宽度:碎边
                    {
                        for(int overlapIndex =0;overlapIndex < overlapedBreakLinePoints.Count; overlapIndex++)
                        {
                            if(cutMillPath.Count <= overlapIndex)
                            {
                                cutMillPath.Add(new List<MachiningSpeedPoint>());
                            }
                            var adjustedPosList = new List<MachiningSpeedPoint>();
                            for (int mpIndex = 0; mpIndex < overlapedBreakLinePoints[overlapIndex].Count; mpIndex++)
                            {
                                var mp = overlapedBreakLinePoints[overlapIndex][mpIndex];
                                // Points move along machineFace by the cumulative depth, not by
                                // the step, so each copy sits at the absolute depth of its layer.
                                var adjustedPos = GeoMathUtil.MovePointAlongVector(mp.Point, machineFace, lastLayersTotalDepth);
                                adjustedPosList.Add(new MachiningSpeedPoint(adjustedPos, mp.SpeedType, mp.CanXYZGanged, mp.MillingSpeed));
                            }
                            if (adjustedPosList.Count > 0 && cutMillPath.Count > overlapIndex)
                            {
                                cutMillPath[overlapIndex].AddRange(adjustedPosList);
                            }
                        }
                        
                    }
                    
                    //处理开槽正向正常路径
                    if (machinePositions.Count > 0)
                    {
                        //路径方向
                        var lastPos = machinePositions[machinePositions.Count - 1];
                        // The two fixed ends are reversed in place whenever the last point is
                        // nearer the second one. This makes the cut zigzag, so depth 18 with step
                        // 8 runs start to end at 8, end to start at 16 and start to end at 18.
                        var lastp = lastPos.Point;
                        var dist1 = netDxf.Vector3.Distance(lastp, trimPoints[0]);
                        var dist2 = netDxf.Vector3.Distance(lastp, trimPoints[1]);
                        if (dist1 > dist2)
                        {
                            trimPoints.Reverse();
                        }
                        // From the second layer on, and only when UpHeightForLamination is
                        // positive, the tool first lifts opposite machineFace by that height. It
                        // then returns to the new start point at the previous layer's depth before
                        // plunging.
                        if (i > 0 && paramStation.UpHeightForLamination > 0)
                        {
                            var call = netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, paramStation.UpHeightForLamination);
                            machinePositions.Add(new MachiningSpeedPoint(lastp + call, SpeedType.G01_EmtryCut, false, 0));
                            // layerDepth still holds the previous layer's depth here, because it
                            // is updated only at the end of the iteration.
                            var lastHomePos = netCore.netMap.GeoMathUtil.MovePointAlongVector(trimPoints[0], machineFace, layerDepth);
                            machinePositions.Add(new MachiningSpeedPoint(lastHomePos, SpeedType.G01_EmtryCut, false, 0));
                        }
                    }

                    // The centreline is added as plain positioning points with zero speed. Only
                    // the scrap-edge passes carry a milling speed type.
                    trimPoints.ForEach(p =>
                    {
                        var adjustedPos = GeoMathUtil.MovePointAlongVector(p, machineFace, lastLayersTotalDepth);
                        machinePositions.Add(new MachiningSpeedPoint(adjustedPos, netG.SpeedType.G01_EmtryCut, false, 0));
                    });
                    // Storing the depth reached lets the next layer's return move use it.
                    layerDepth = lastLayersTotalDepth;
                }
            }
            else//槽宽大于刀具直径
            {
                // The wide slot has the same minimum-length guard as the narrow slot.
                if (netDxf.Vector3.Distance(startPos, endPos) < slotTool.Diameter - 0.1)
                {
                    throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
                }
                var direction =
                   netCore.netMap.GeoMathUtil.GetVector3FromPoints(startPos, endPos);
                //方向向左
                var leftDir = netCore.netMap.GeoMathUtil.RotateVectorAroundAxis(machineFace, direction, MathHelper.HalfPI);
                // The tool centre is offset from the slot centreline by half the width less the
                // radius, so the cutter edge touches each wall. For a 30 mm slot and a 10 mm tool,
                // the offset is 15 - 5 = 10.
                var leftFixedPos = netCore.netMap.GeoMathUtil.MovePointAlongVector(startFixedPos, leftDir, slotwidth / 2 - toolRadius);
                var leftFixedPos2 = netCore.netMap.GeoMathUtil.MovePointAlongVector(endFixedPos, leftDir, slotwidth / 2 - toolRadius);
                var rightFixedPos = netCore.netMap.GeoMathUtil.MovePointAlongVector(startFixedPos, -leftDir, slotwidth / 2 - toolRadius);
                var rightFixedPos2 = netCore.netMap.GeoMathUtil.MovePointAlongVector(endFixedPos, -leftDir, slotwidth / 2 - toolRadius);
                // The two lists together form a closed loop around the slot. This list runs from
                // the start end along the left wall to the end end, and the next list returns
                // along the right wall. The order lets either half be cut first.
                List<netDxf.Vector3> trimPoints = new List<netDxf.Vector3>();
                trimPoints.Add(startFixedPos);
                trimPoints.Add(leftFixedPos);
                trimPoints.Add(leftFixedPos2);
                trimPoints.Add(endFixedPos);
                List<netDxf.Vector3> trimPoints2 = new List<netDxf.Vector3>();
                trimPoints2.Add(endFixedPos);
                trimPoints2.Add(rightFixedPos2);
                trimPoints2.Add(rightFixedPos);
                trimPoints2.Add(startFixedPos);


                //求出沿轴向对应的批量偏移轨迹
                List<List<netDxf.Vector3>> offsetTrimPointsByX = new List<List<netDxf.Vector3>>();

                //刀路间距
               var cutStepWidth = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
                // A non-positive step would stop the loop below from advancing, so it is forced to
                // 1.
                if (cutStepWidth <= 0)
                {
                    cutStepWidth = 1;
                }
                // Intermediate passes are added only when the slot is more than twice the tool
                // diameter. Otherwise the two wall passes are expected to clear the middle.
                if (slotwidth > 2 * slotTool.Diameter)
                {
                    var totalOffsetDistance = 0.0;
                    // The loop adds a line each time the running offset is still below slotwidth -
                    // diameter - step, which keeps every line strictly between the two walls. With
                    // width 30, tool 10 and step 8, the limit is 12, giving lines at 8 and 16 from
                    // the left wall, which is 20 from the right.
                    var width = slotwidth - slotTool.Diameter - cutStepWidth;
                    while (totalOffsetDistance < width)
                    {
                        totalOffsetDistance += cutStepWidth;
                        var offsetPosOnX1 = netCore.netMap.GeoMathUtil.MovePointAlongVector(leftFixedPos, -leftDir, totalOffsetDistance);
                        var offsetPosOnX2 = netCore.netMap.GeoMathUtil.MovePointAlongVector(leftFixedPos2, -leftDir, totalOffsetDistance);

                        var trimPoints2List = new List<netDxf.Vector3>();
                        trimPoints2List.Add(offsetPosOnX1);
                        trimPoints2List.Add(offsetPosOnX2);
                        offsetTrimPointsByX.Add(trimPoints2List);

                    }
                }
               
                // Layering works as in the narrow branch: a per-tool step, cumulative depth
                // clamped to the slot depth, and a ceiling count of layers.
                double cutDepth = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation, false, false, false, null);
                double slottDepth = slotdepth;
                double layDepth = 0.0;
                double lastDepth = 0.0;
                int totalLayers = (int)Math.Ceiling(slottDepth / cutDepth);
                // The flag limits the lift-and-return move to once per layer. It is cleared at the
                // start of each layer and set by the first segment that inserts the move.
                bool prevStepIsFin = true;

                for (int i = 0; i < totalLayers; i++)
                {
                    lastDepth += cutDepth;
                    if (lastDepth > slottDepth)
                    {
                        lastDepth = slottDepth;
                    }
                    if (i == 0)
                    {
                        homedepth = lastDepth;

                    }
                    prevStepIsFin = false;
                    //处理槽中间不足刀口半径宽度
                    for (int offInd = 0; offInd < offsetTrimPointsByX.Count; offInd++)
                    {
                        var pdata = offsetTrimPointsByX[offInd];
                        if (machinePositions.Count > 0)
                        {
                            //路径方向------处理第一层重复切割部分方向反且无路径抬高问题
                            var lastPos = machinePositions[machinePositions.Count - 1];
                            var lastp = lastPos.Point;
                            // Each middle line is reversed in place to start at the end nearer the
                            // current tool position, so consecutive passes alternate direction.
                            var dist1 = netDxf.Vector3.Distance(lastp, pdata[0]);
                            var dist2 = netDxf.Vector3.Distance(lastp, pdata[pdata.Count - 1]);
                            if (dist1 > dist2)
                            {
                                pdata.Reverse();
                            }
                            //下一层铣削进刀位置为上一层的第一个路径点，为保护该点位置不被破坏，让路
                            if(!prevStepIsFin && i != 0 && paramStation.UpHeightForLamination > 0)
                            {
                                // This is the lift-and-return used in the narrow branch, applied
                                // at the first segment of each layer after the first one. The
                                // return point uses the previous layer's depth held in layDepth.
                                var call = netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, paramStation.UpHeightForLamination);
                                machinePositions.Add(new MachiningSpeedPoint(lastp + call, SpeedType.G01_EmtryCut, false, 0));
                                prevStepIsFin = true;
                                var lastHomePos = netCore.netMap.GeoMathUtil.MovePointAlongVector(pdata[0], machineFace, layDepth);
                                machinePositions.Add(new MachiningSpeedPoint(lastHomePos, SpeedType.G01_EmtryCut, false, 0));
                            }
                           
                        }
                        // Middle lines are cut before the wall loop in every layer, so the wall
                        // loop finishes each layer.
                        pdata.ForEach(p =>
                        {
                            
                            var adjustedPos = GeoMathUtil.MovePointAlongVector(p, machineFace, lastDepth);
                            machinePositions.Add(new MachiningSpeedPoint(adjustedPos, netG.SpeedType.G01_EmtryCut, false, 0));
                        });
                    }

                    //左侧正常开槽模区域
                    if (trimPoints.Count > 0 && trimPoints2.Count>0)
                    {
                        // The loop starts from whichever fixed end is nearer the last point. If
                        // the end end is nearer, the right wall list, which starts there, goes
                        // first.
                        List<netDxf.Vector3> startCutFixedPos = new List<netDxf.Vector3>();
                        if (machinePositions.Count > 0)//路径方向------处理第一层重复切割部分方向反且无路径抬高问题
                        {
                            var lastPos = machinePositions[machinePositions.Count - 1];
                            var lastp = lastPos.Point;
                            var point1 = trimPoints[0];
                            var point2 = trimPoints[trimPoints.Count - 1];
                            var dist1 = netDxf.Vector3.Distance(lastp, point1);
                            var dist2 = netDxf.Vector3.Distance(lastp, point2);
                            if (dist1 > dist2)
                            {
                                startCutFixedPos.AddRange(trimPoints2);
                                startCutFixedPos.AddRange(trimPoints);
                            }
                            else
                            {
                                startCutFixedPos.AddRange(trimPoints);
                                startCutFixedPos.AddRange(trimPoints2);
                            }
                            //下一层铣削进刀位置为上一层的第一个路径点，为保护该点位置不被破坏，让路
                            if (!prevStepIsFin && i != 0 && paramStation.UpHeightForLamination > 0)
                            {
                                // When no middle line has already inserted the lift for this
                                // layer, the wall loop inserts it before starting.
                                var call = netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, paramStation.UpHeightForLamination);
                                machinePositions.Add(new MachiningSpeedPoint(lastp + call, SpeedType.G01_EmtryCut, false, 0));
                                prevStepIsFin = true;
                                var lastHomePos = netCore.netMap.GeoMathUtil.MovePointAlongVector(startCutFixedPos[0], machineFace, layDepth);
                                machinePositions.Add(new MachiningSpeedPoint(lastHomePos, SpeedType.G01_EmtryCut, false, 0));
                            }
                        }
                        else
                        {
                            // This runs on the first layer with no middle lines, so the loop
                            // begins at the start end along the left wall.
                            startCutFixedPos.AddRange(trimPoints);
                            startCutFixedPos.AddRange(trimPoints2);
                        }
                        startCutFixedPos.ForEach(p =>
                        {
                            var adjustedPos = GeoMathUtil.MovePointAlongVector(p, machineFace, lastDepth);
                            machinePositions.Add(new MachiningSpeedPoint(adjustedPos, netG.SpeedType.G01_EmtryCut, false, 0));
                        });
                    }
                    // layDepth keeps the depth just finished for the next layer's return move.
                    layDepth = lastDepth;
                }
            }
     

            //放到前面做特殊处理，和主加工重合
            if (cutMillPath.Count > 0)
            {
                // The scrap-edge passes are joined into one sequence. Before each pass after the
                // first, the tool lifts by slotdepth plus SafeDist opposite machineFace, then
                // moves to the same height offset above the next pass's first point.
                for (int cpindex = 0; cpindex < cutMillPath.Count; cpindex++)
                {
                    if (cpindex > 0)
                    {
                        var riseUpV = netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, slotdepth+slotTool.SafeDist);
                        // Reading the last element is safe here because pass 0 has already been
                        // appended before any index above zero is handled.
                        var lastPos = breakLinePosition[breakLinePosition.Count - 1];
                        var pos = lastPos.Point + riseUpV;
                        breakLinePosition.Add(new MachiningSpeedPoint(pos, SpeedType.G01_EmtryCut, false, 0));
                        if (cutMillPath[cpindex].Count > 0)
                        {
                            lastPos = cutMillPath[cpindex][0];
                            var finalPos = lastPos.Point + riseUpV;
                            breakLinePosition.Add(new MachiningSpeedPoint(finalPos, SpeedType.G01_EmtryCut, false, 0));
                        }
                    }

                    breakLinePosition.AddRange(cutMillPath[cpindex]);
                }
                //添加抬刀和移动
                if (machinePositions.Count > 0)
                {
                    // This lift ends the scrap-edge sequence before the main path is joined.
                    var riseUpV = netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, slotdepth + slotTool.SafeDist);
                    var lastPos = breakLinePosition[breakLinePosition.Count - 1];
                    var pos = lastPos.Point + riseUpV;
                    breakLinePosition.Add(new MachiningSpeedPoint(pos, SpeedType.G01_EmtryCut, false, 0));
                    // The lead-in and lead-out use the main path's current first and last points,
                    // before any approach or retract point is added.
                    var frontStartPos = (machinePositions[0]).Point;
                    var frontEndPos = (machinePositions[machinePositions.Count - 1]).Point;
                    // These are plain offset vectors along machineFace, by the first-layer depth
                    // and by the full depth. They are added to the slot centre below.
                    var frontHomedepthPos =
                        netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0,0,0),machineFace,homedepth);
                    var frontSlotdepthPos =
                        netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), machineFace, slotdepth);
                    var frontHomedepthPos2 = slotCenterPos + frontHomedepthPos;
                    var frontSlotdepthPos2 = slotCenterPos + frontSlotdepthPos;

                    // Directions point from the path ends toward the slot centre at the matching
                    // depth, so the extra lead points step inward.
                    var frontStartDir = GeoMathUtil.GetVector3FromPoints(frontStartPos, frontHomedepthPos2);
                    var frontEndDir = GeoMathUtil.GetVector3FromPoints(frontEndPos, frontSlotdepthPos2);
                    //首尾衔接
                    if (netDxf.Vector3.Distance(frontStartPos, frontHomedepthPos2) > slotTool.Diameter * 0.5)
                    {
                        // When the first point is more than a radius from the centre point, a
                        // point half a diameter toward the centre is put in front. It becomes the
                        // new start for the approach above it.
                        var newPos = GeoMathUtil.MovePointAlongVector(frontStartPos, frontStartDir, (slotTool.Diameter * 0.5));
                        machinePositions.Insert(0, new MachiningSpeedPoint(newPos, SpeedType.G01_EmtryCut, false, 0));
                        frontStartPos = newPos;
                    }
                    // The same inward extension is applied at the end of the path, using the
                    // full-depth centre point.
                    if (netDxf.Vector3.Distance(frontEndPos, frontSlotdepthPos2) > slotTool.Diameter * 0.5)
                    {
                        var newPos = GeoMathUtil.MovePointAlongVector(frontEndPos, frontEndDir, (slotTool.Diameter * 0.5));
                        machinePositions.Add(new MachiningSpeedPoint(newPos, SpeedType.G01_EmtryCut, false, 0));
                        frontEndPos = newPos;
                    }
                    // The start lift uses the first-layer depth and the end lift uses the full
                    // depth, each plus SafeDist. Each one lifts from the depth at that end of the
                    // path.
                    var startUpDir = GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, homedepth + slotTool.SafeDist);
                    var endUpDir = GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, slotdepth + slotTool.SafeDist);
                    var frontStartPos2 = frontStartPos + startUpDir;
                    var frontEndPos2 = frontEndPos + endUpDir;
                    // The approach point sits above the first scrap-edge point, raised by the
                    // start lift, so the whole combined path begins from a lifted position.
                    var lastPoseLast = breakLinePosition[0];
                    var frontEndPos2Last = lastPoseLast.Point + startUpDir;
                    //插入第一个下刀位置
                    breakLinePosition.Insert(0, new MachiningSpeedPoint(frontEndPos2Last, SpeedType.G01_EmtryCut, false, 0));
                    //退刀路径
                    breakLinePosition.Add(new MachiningSpeedPoint(frontStartPos2, SpeedType.G01_EmtryCut, false, 0));
                    // Last, the path retracts above the main path's end. The scrap-edge sequence
                    // already ends above the main path's start, so the two lists join with no
                    // further move.
                    machinePositions.Add(new MachiningSpeedPoint(frontEndPos2, SpeedType.G01_EmtryCut, false, 0));
                    // The scrap-edge sequence is placed before the main path, and the combined
                    // list replaces machinePositions.
                    var newMachinePosition = new List<MachiningSpeedPoint>();
                    //采用区域重叠的加工方式
                    newMachinePosition.AddRange(breakLinePosition);
                    newMachinePosition.AddRange(machinePositions);
                    machinePositions = newMachinePosition;
                }
            }
            else if (machinePositions.Count > 0)
            {
                //添加整体退刀位置
                var frontStartPos = (machinePositions[0]).Point;
                // With no scrap-edge passes, including every wide slot, only the lead extension
                // plus approach and retract are added, using the same rules as above.
                var frontEndPos = (machinePositions[machinePositions.Count - 1]).Point;
             var frontHomedepthPos =
                    netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), machineFace, homedepth);
                var frontSlotdepthPos =
                    netCore.netMap.GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), machineFace, slotdepth);
                var frontHomedepthPos2 = slotCenterPos+ frontHomedepthPos;
                var frontSlotdepthPos2 = slotCenterPos + frontSlotdepthPos;

                var frontStartDir = GeoMathUtil.GetVector3FromPoints(frontStartPos, frontHomedepthPos2);
                var frontEndDir = GeoMathUtil.GetVector3FromPoints(frontEndPos, frontSlotdepthPos2);
                //首尾衔接
                if (netDxf.Vector3.Distance(frontStartPos, frontHomedepthPos2) > slotTool.Diameter * 0.5)
                {
                    var newPos = GeoMathUtil.MovePointAlongVector(frontStartPos, frontStartDir, (slotTool.Diameter * 0.5));
                    machinePositions.Insert(0, new MachiningSpeedPoint(newPos, SpeedType.G01_EmtryCut, false, 0));
                    frontStartPos = newPos;
                }
                if (netDxf.Vector3.Distance(frontEndPos, frontSlotdepthPos2) > slotTool.Diameter * 0.5)
                {
                    var newPos = GeoMathUtil.MovePointAlongVector(frontEndPos, frontEndDir, (slotTool.Diameter * 0.5));
                    machinePositions.Add(new MachiningSpeedPoint(newPos, SpeedType.G01_EmtryCut, false, 0));
                    frontEndPos = newPos;
                }
                // As in the combined case, the start is lifted by the first-layer depth and the
                // end by the full depth, each plus SafeDist.
                var startUpDir = GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, homedepth + slotTool.SafeDist);
                var endUpDir = GeoMathUtil.MovePointAlongVector(new netDxf.Vector3(0, 0, 0), -machineFace, slotdepth + slotTool.SafeDist);
                var frontStartPos2 = frontStartPos + startUpDir;
                var frontEndPos2 = frontEndPos + endUpDir;
                // The approach goes in front and the retract goes at the end, so the returned path
                // starts and finishes off the material.
                machinePositions.Insert(0, new MachiningSpeedPoint(frontStartPos2, SpeedType.G01_EmtryCut, false, 0));
                machinePositions.Add(new MachiningSpeedPoint(frontEndPos2, SpeedType.G01_EmtryCut, false, 0));
            }

            // The result is empty only if no layer ran, for example when slotdepth is zero. In
            // that case any scrap-edge passes are not returned.
            return machinePositions;
        }
        /// <summary>
        /// This picks the side-slot Z offset for the front, back, left or right face, and any other
        /// face gets zero. A zero offset returns the input list itself. Otherwise a new list is
        /// returned with world Z raised by the offset on every point, whatever the machining
        /// direction.
        /// </summary>
        public static List<MachiningSpeedPoint> ChangePointsZCompForSideSlot(List<netG.MachiningSpeedPoint> machingPointsList, netToolLib.OperatePlaneFlags Face, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            var compZ = 0.0;
            if (Face == netToolLib.OperatePlaneFlags.Front)
            {
                compZ = paramStation.SideSlotZCompDiffFront;
            }
            else if (Face == netToolLib.OperatePlaneFlags.Back)
            {
                compZ = paramStation.SideSlotZCompDiffBack;
            }
            else if (Face == netToolLib.OperatePlaneFlags.Left)
            {
                compZ = paramStation.SideSlotZCompDiffLeft;
            }
            else if (Face == netToolLib.OperatePlaneFlags.Right)
            {
                compZ = paramStation.SideSlotZCompDiffRight;
            }
            // The list is rebuilt only for a non-zero offset, so callers must not rely on getting
            // a copy back.
            if(compZ != 0)
            {
                var newPoss = new List<MachiningSpeedPoint>();
                foreach (var o in machingPointsList)
                {
                    // The rebuilt points keep the speed type, gang flag and milling speed.
                    newPoss.Add(new MachiningSpeedPoint(new netDxf.Vector3(o.Point.X, o.Point.Y,
                       o.Point.Z + compZ), o.SpeedType, o.CanXYZGanged, o.MillingSpeed));
                }
                // The parameter is reassigned to the new list, so the caller's original list is
                // left unchanged.
                machingPointsList = newPoss;
            }
            
            return machingPointsList;
        }
    }
}
