/*
 * Turns a slot's path points into ordered lists of MachiningSpeedPoint, each point tagged with a
 * SpeedType, using several strategies for how the ends of the slot are entered. Each generator
 * walks newLinePoints one segment at a time. A segment whose X (horizontal slots) or Y coordinate
 * changes by more than 0.1 is treated as a run along the slot, and each point is offset by
 * depthVector or upZVector. The skip, slow and in-back generators first call
 * GetMultiSlotAdjustPoint for four X offsets that are added to points near the run ends. They use
 * one tool diameter, plus an optional tail extension on the lower end, as the overshoot past an
 * end. Every generator forces the first point's speed to UP, and two small helpers pick a door
 * straightener's broken-skin length and processing method, falling back to station parameters.
 */
using netCore;
using netCore.Model;
using netDxf;
using netG;
using netHole;
using netToolLib;
using System;
using System.Collections.Generic;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        // 获取敲直线的数据

        private static List<MachiningSpeedPoint> GetMachinePositionsForSkipSkin(bool isSlotProcessSingleDir, List<Vector3> newLinePoints, Vector3 depthVector, Vector3 upZVector, bool isHorByX, CTool Tool, bool IsNeedPanelDepthSlotTailExtendDis, GlobalProcessParamUtil paramStation, double UpDownToolXOffDiff, OperatePlaneFlags curFace, Tuple<bool, bool> minAndMaxValueInPanelEdge)
        {
            // Walks the path. Where the lower or upper end of a run lies on a panel edge (Item1 or
            // Item2 of minAndMaxValueInPanelEdge), the cut stops one tool diameter short of that
            // end, lifts to upZVector, moves past the edge, plunges and cuts back in. Ends that
            // are not on an edge are cut straight to the path point.
            List<MachiningSpeedPoint> arr = new List<MachiningSpeedPoint>();
            // upDirV and runExLine are both one tool diameter along the slot axis: upDirV marks
            // the stop short of an end, and runExLine is the overshoot past the upper end.
            Vector3 upDirV = isHorByX ? new Vector3(Tool.Diameter, 0, 0) : new Vector3(0, Tool.Diameter, 0);
            Vector3 runExLine = isHorByX ? new Vector3(Tool.Diameter, 0, 0) : new Vector3(0, Tool.Diameter, 0);
            // entity2D is the overshoot past the lower end: the diameter plus, when requested, the
            // tail extension. For example, diameter 6 and extension 2 on X give (8,0,0).
            Vector3 entity2D = Vector3.Zero + runExLine;

            if (IsNeedPanelDepthSlotTailExtendDis)
            {
                // The tail extension is added along the slot's main axis, so it lengthens the
                // detour past the edge on both horizontal and vertical slots.
                entity2D += isHorByX ? new Vector3(paramStation.PanelDepthSlotTailExtendDis, 0, 0) : new Vector3(0, paramStation.PanelDepthSlotTailExtendDis, 0);
            }

            Vector3 adjustVector1 = Vector3.Zero;
            Vector3 adjustVector2 = Vector3.Zero;
            Vector3 adjustVector3 = Vector3.Zero;
            Vector3 adjustVector4 = Vector3.Zero;

            // Fills only X components, and only for horizontal slots on SideFace1 or SideFace2; in
            // every other case all four offsets stay zero.
            GetMultiSlotAdjustPoint(isHorByX, UpDownToolXOffDiff, curFace, ref adjustVector1, ref adjustVector2, ref adjustVector3, ref adjustVector4);

            // enterReverse and count carry an edge detour into the next segment. count is -1 after
            // a detour at the lower end and 1 after one at the upper end, and the next non-axis
            // segment is shifted to that outside position.
            bool enterReverse = false;
            int count = 0;

            // Item1为min，Item2为max
            for (int i = 1; i < newLinePoints.Count; i++)
            {
                double lastValue = isHorByX ? newLinePoints[i - 1].X : newLinePoints[i - 1].Y;
                double curValue = isHorByX ? newLinePoints[i].X : newLinePoints[i].Y;

                // Movement along the axis above 0.1 marks a run along the slot; anything smaller
                // is a sideways or depth step, handled in the else branch.
                if (Math.Abs(curValue - lastValue) > 0.1)
                {
                    // Run toward smaller values: the start is the upper end and the finish is the
                    // lower end.
                    if (curValue < lastValue)
                    {
                        if (minAndMaxValueInPanelEdge.Item2)
                        {
                            // Only the first segment emits its start point, because later segments
                            // begin where the previous one ended. With the upper end on an edge,
                            // that start is pushed one diameter outside it.
                            if (i == 1)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + runExLine + adjustVector4, SpeedType.INBACK));
                            }
                        }
                        else
                        {
                            if (i == 1)
                            {
                                // Upper end not on an edge: the run begins exactly at the path
                                // point.
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, SpeedType.INBACK));
                            }
                        }

                        if (minAndMaxValueInPanelEdge.Item1)
                        {
                            // Lower end on an edge: after a point one diameter in from the start,
                            // cut to one diameter short of the finish, rise, travel entity2D past
                            // the edge, plunge and cut back to the stop. Example on X from 100 to
                            // 0 with diameter 6 and no extension: 94, 6, up at 6, up at -6, down
                            // at -6, back to 6.
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector - upDirV + adjustVector3, SpeedType.LOW));

                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + upDirV + adjustVector2, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + upZVector + upDirV + adjustVector2, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + upZVector - entity2D + adjustVector1, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector - entity2D + adjustVector1, SpeedType.UP));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + upDirV + adjustVector2, SpeedType.LOW));
                            count = -1;
                            enterReverse = true;
                        }
                        else
                        {
                            // Lower end not on an edge: the run finishes exactly at the path
                            // point.
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, SpeedType.INBACK));
                        }
                    }
                    else
                    {
                        // Mirror case for a run toward larger values: the start is the lower end,
                        // which is entered from entity2D outside it when it lies on an edge.
                        if (minAndMaxValueInPanelEdge.Item1)
                        {
                            if (i == 1)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector - entity2D + adjustVector1, SpeedType.INBACK));
                            }
                        }
                        else
                        {
                            if (i == 1)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, SpeedType.INBACK));
                            }
                        }

                        // Upper end on an edge: stop one diameter before it, lift, go runExLine
                        // past it, plunge and cut back to the stop. count 1 records that the next
                        // step belongs at +runExLine.
                        if (minAndMaxValueInPanelEdge.Item2)
                        {
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + upDirV + adjustVector3, SpeedType.LOW));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector - upDirV + adjustVector3, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + upZVector - upDirV + adjustVector3, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + upZVector + runExLine + adjustVector4, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + runExLine + adjustVector4, SpeedType.UP));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector - upDirV + adjustVector3, SpeedType.LOW));
                            count = 1;
                            enterReverse = true;
                        }
                        else
                        {
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, SpeedType.INBACK));
                        }
                    }
                }
                else
                {
                    // Non-axis segment: a step across the slot or in depth, cut at slot depth.
                    if (i == 1)
                    {
                        arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, SpeedType.INBACK));
                    }

                    if (enterReverse)
                    {
                        // After a detour, the step is made at the outside position just reached.
                        // count 1 gives +runExLine with adjustVector4, and count -1 gives
                        // -entity2D with adjustVector1; these match the detour's outer points.
                        // With entity2D (8,0,0), the shift is (-8,0,0).
                        Vector3 adjustVector = adjustVector1;
                        Vector3 tmpVector = count * runExLine;
                        if (count == 1)
                        {
                            adjustVector = adjustVector4;
                        }
                        else
                        {
                            tmpVector = count * entity2D;
                        }
                        arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + tmpVector + adjustVector, SpeedType.INBACK));
                        arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + tmpVector + adjustVector, SpeedType.DOWN));
                        enterReverse = false;
                    }
                    else
                    {
                        // With no pending detour, the step ends at its path point at depth.
                        arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, SpeedType.DOWN));
                    }
                }
            }

            // For a two-way slot made of one segment, a return to the second-to-last point is
            // appended. With no edge detour that point is the start, so [p0, p1] becomes [p0, p1,
            // p0].
            if (!isSlotProcessSingleDir && newLinePoints.Count == 2)
            {
                arr.Add(new MachiningSpeedPoint(arr[arr.Count - 2].Point, SpeedType.INBACK));
            }

            if (arr.Count > 0)
            {
                // The first point's speed becomes UP, and its CanXYZGanged flag is kept.
                arr[0] = new MachiningSpeedPoint(arr[0].Point, SpeedType.UP, arr[0].CanXYZGanged);
            }

            return arr;
        }

        // 慢速蹭皮肤
        private static List<MachiningSpeedPoint> GetMachinePositionsForSlowSkin(List<Vector3> newLinePoints, Vector3 depthVector, GlobalProcessParamUtil paramStation, CBaseSlot slotBase, bool IsDoorStraightener, bool isHorByX, CTool Tool, bool IsNeedPanelDepthSlotTailExtendDis, Tuple<double, double> normalRegion, double UpDownToolXOffDiff, OperatePlaneFlags curFace)
        {
            // Walks the path like the skip strategy, but the end treatment depends on where run
            // ends sit against normalRegion (lower bound Item1, upper bound Item2, 0.1 tolerance).
            // Stretches outside the region get LOW points, with an extra point soakingBrokenDis
            // inside each outer end, while points inside use INBACK or DOWN.
            List<MachiningSpeedPoint> arr = new List<MachiningSpeedPoint>();
            // Uses the station broken-skin distance by default. For a door straightener whose
            // source method is 1, GetDoorStraightenerBrokenLen may return the part's own thickness
            // instead.
            double soakingBrokenDis = paramStation.BrokenSkinDistance;
            if (IsDoorStraightener && slotBase.ParamSourceObj.ProcessingMethod == 1)
            {
                soakingBrokenDis = GetDoorStraightenerBrokenLen(paramStation, slotBase.ParamSourceObj);
            }

            // sawDirV is the broken-skin distance along the slot axis; it sets how far inside an
            // outer end the LOW stretch begins or ends.
            Vector3 sawDirV = isHorByX ? new Vector3(soakingBrokenDis, 0, 0) : new Vector3(0, soakingBrokenDis, 0);
            Vector3 runExLine = isHorByX ? new Vector3(Tool.Diameter, 0, 0) : new Vector3(0, Tool.Diameter, 0);
            Vector3 entity2D = Vector3.Zero + runExLine;

            if (IsNeedPanelDepthSlotTailExtendDis)
            {
                entity2D += isHorByX ? new Vector3(paramStation.PanelDepthSlotTailExtendDis, 0, 0) : new Vector3(0, paramStation.PanelDepthSlotTailExtendDis, 0);
            }

            Vector3 adjustVector1 = Vector3.Zero;
            Vector3 adjustVector2 = Vector3.Zero;
            Vector3 adjustVector3 = Vector3.Zero;
            Vector3 adjustVector4 = Vector3.Zero;

            GetMultiSlotAdjustPoint(isHorByX, UpDownToolXOffDiff, curFace, ref adjustVector1, ref adjustVector2, ref adjustVector3, ref adjustVector4);

            bool enterReverse = false;
            int count = 0;

            // An inverted region (Item1 > Item2) turns the ordinary run points to LOW. It also
            // suppresses the sawDirV points and the overshoot at a run's finish, because those
            // require Item1 < Item2.
            bool isReversed = normalRegion.Item1 > normalRegion.Item2;
            for (int i = 1; i < newLinePoints.Count; i++)
            {
                double lastValue = isHorByX ? newLinePoints[i - 1].X : newLinePoints[i - 1].Y;
                double curValue = isHorByX ? newLinePoints[i].X : newLinePoints[i].Y;

                if (Math.Abs(curValue - lastValue) > 0.1)
                {
                    if (curValue < lastValue)
                    {
                        // Run toward smaller values that starts above the region: the first
                        // segment starts one diameter past that end. With a normal region, a LOW
                        // point soakingBrokenDis inside it follows.
                        if (lastValue > normalRegion.Item2 + 0.1)
                        {
                            if (i == 1)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + runExLine + adjustVector4, SpeedType.LOW));
                            }
                            if (normalRegion.Item1 < normalRegion.Item2)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector - sawDirV + adjustVector3, SpeedType.LOW));
                            }
                        }
                        else
                        {
                            if (i == 1)
                            {
                                // Start within the region: a plain point, which is LOW only for an
                                // inverted region.
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, isReversed ? SpeedType.LOW : SpeedType.INBACK));
                            }
                        }

                        // Finish below the region: stop soakingBrokenDis short of the finish,
                        // continue at LOW to entity2D past it, and arm the step offset for the
                        // next segment.
                        if (curValue < normalRegion.Item1 - 0.1 && normalRegion.Item1 < normalRegion.Item2)
                        {
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + sawDirV + adjustVector2, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector - entity2D + adjustVector1, SpeedType.LOW));
                            count = -1;
                            enterReverse = true;
                        }
                        else
                        {
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, isReversed ? SpeedType.LOW : SpeedType.INBACK));
                        }
                    }
                    else
                    {
                        // Mirror case for runs toward larger values. Example: region (10,90), path
                        // 0 to 100 on X, diameter 6, distance 3, no extension, zero offsets gives
                        // -6 LOW, 3 LOW, 97 INBACK, 106 LOW.
                        if (lastValue < normalRegion.Item1 - 0.1)
                        {
                            if (i == 1)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector - entity2D + adjustVector1, SpeedType.LOW));
                            }
                            if (normalRegion.Item1 < normalRegion.Item2)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector + sawDirV + adjustVector2, SpeedType.LOW));
                            }
                        }
                        else
                        {
                            if (i == 1)
                            {
                                arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, isReversed ? SpeedType.LOW : SpeedType.INBACK));
                            }
                        }

                        if (curValue > normalRegion.Item2 && normalRegion.Item1 < normalRegion.Item2)
                        {
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector - sawDirV + adjustVector3, SpeedType.INBACK));
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + runExLine + adjustVector4, SpeedType.LOW));
                            count = 1;
                            enterReverse = true;
                        }
                        else
                        {
                            arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, isReversed ? SpeedType.LOW : SpeedType.INBACK));
                        }
                    }
                }
                else
                {
                    // A step is LOW when its end lies outside the region widened by 0.1 on each
                    // side. For region (10,90) an end at 95 is LOW, and an inverted region makes
                    // every step LOW because no value can satisfy both bounds.
                    bool isSawOneStep = !(normalRegion.Item1 - 0.1 < curValue && normalRegion.Item2 + 0.1 > curValue);
                    if (i == 1)
                    {
                        arr.Add(new MachiningSpeedPoint(newLinePoints[i - 1] + depthVector, isSawOneStep ? SpeedType.LOW : SpeedType.INBACK));
                    }

                    // Unlike the skip strategy, only the step's end point is moved to the outside
                    // position.
                    if (enterReverse)
                    {
                        Vector3 adjustVector = adjustVector1;
                        Vector3 tmpVector = count * runExLine;
                        if (count == 1)
                        {
                            adjustVector = adjustVector4;
                        }
                        else
                        {
                            tmpVector = count * entity2D;
                        }
                        arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector + tmpVector + adjustVector, isSawOneStep ? SpeedType.LOW : SpeedType.DOWN));
                        enterReverse = false;
                    }
                    else
                    {
                        arr.Add(new MachiningSpeedPoint(newLinePoints[i] + depthVector, isSawOneStep ? SpeedType.LOW : SpeedType.DOWN));
                    }
                }
            }

            // A single path point has no segments, so it becomes one LOW point at depth.
            if (newLinePoints.Count == 1)
            {
                arr.Add(new MachiningSpeedPoint(newLinePoints[0] + depthVector, SpeedType.LOW));
            }

            if (arr.Count > 0)
            {
                arr[0] = new MachiningSpeedPoint(arr[0].Point, SpeedType.UP, arr[0].CanXYZGanged);
            }

            return arr;
        }
        /// <summary>
        /// Returns the straightener's own broken-skin thickness when it exceeds 0.1, otherwise the
        /// station distance. A thickness of 0.05, zero or a negative value falls back to
        /// BrokenSkinDistance.
        /// </summary>
        private static double GetDoorStraightenerBrokenLen(GlobalProcessParamUtil paramStation, CDoorStraightenerParam camParam)
        {
            if (camParam.BrokenSkinThickness > 0.1)
            {
                return camParam.BrokenSkinThickness;
            }
            else
            {
                return paramStation.BrokenSkinDistance;
            }
        }
        /// <summary>
        /// Normalizes every run to the first run's direction, then emits eight points per run. They
        /// make a short in-and-out cut at the start end, a lift to upZVector, travel past the far
        /// end, a plunge there, a cut back in, and a return at depth to outside the start end.
        /// Segments moving 0.1 or less along the axis add no points.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachinePositionsForInBack(List<Vector3> newLinePoints, Vector3 depthVector, Vector3 upZVector, bool isHorByX, CTool Tool, bool IsNeedPanelDepthSlotTailExtendDis, GlobalProcessParamUtil paramStation, double UpDownToolXOffDiff, OperatePlaneFlags curFace)
        {
            List<MachiningSpeedPoint> arr = new List<MachiningSpeedPoint>();
            Vector3 upDirV = isHorByX ? new Vector3(Tool.Diameter, 0, 0) : new Vector3(0, Tool.Diameter, 0);
            Vector3 runExLine = isHorByX ? new Vector3(Tool.Diameter, 0, 0) : new Vector3(0, Tool.Diameter, 0);
            Vector3 entity2D = Vector3.Zero + runExLine;

            if (IsNeedPanelDepthSlotTailExtendDis)
            {
                entity2D += isHorByX ? new Vector3(paramStation.PanelDepthSlotTailExtendDis, 0, 0) : new Vector3(0, paramStation.PanelDepthSlotTailExtendDis, 0);
            }

            Vector3 adjustVector1 = Vector3.Zero;
            Vector3 adjustVector2 = Vector3.Zero;
            Vector3 adjustVector3 = Vector3.Zero;
            Vector3 adjustVector4 = Vector3.Zero;

            GetMultiSlotAdjustPoint(isHorByX, UpDownToolXOffDiff, curFace, ref adjustVector1, ref adjustVector2, ref adjustVector3, ref adjustVector4);

            // Set only from the first segment. When that segment is not a run along the axis it
            // stays false, and all runs are then treated as increasing.
            bool isMinXTodoPoint = false;
            for (int i = 1; i < newLinePoints.Count; i++)
            {
                Vector3 tmpStart = newLinePoints[i - 1];
                Vector3 tmpEvent = newLinePoints[i];

                double lastValue = isHorByX ? tmpStart.X : tmpStart.Y;
                double curValue = isHorByX ? tmpEvent.X : tmpEvent.Y;

                if (Math.Abs(curValue - lastValue) > 0.1)
                {
                    if (i == 1)
                    {
                        isMinXTodoPoint = curValue < lastValue;
                    }

                    // Runs opposite to the first run have their ends swapped, so every run is cut
                    // in the same direction.
                    if ((curValue < lastValue) != isMinXTodoPoint)
                    {
                        Vector3 exchangeVector = new Vector3(tmpEvent.X, tmpEvent.Y, tmpEvent.Z);
                        tmpEvent = new Vector3(tmpStart.X, tmpStart.Y, tmpStart.Z);
                        tmpStart = exchangeVector;
                    }

                    // Decreasing runs, where the start is the upper end. Example on X from 100 to
                    // 0, diameter 6, no extension, zero offsets: 106, 94, 106 at depth; up at 106;
                    // -6 high; -6 and 6 at depth; back to 106.
                    if (isMinXTodoPoint)
                    {
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector + upDirV + adjustVector2, SpeedType.UP));
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector - runExLine + adjustVector1, SpeedType.INBACK));
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector + upDirV + adjustVector2, SpeedType.DOWN));

                        arr.Add(new MachiningSpeedPoint(tmpStart + upZVector + upDirV + adjustVector2, SpeedType.UP));

                        arr.Add(new MachiningSpeedPoint(tmpEvent + upZVector - entity2D + adjustVector3, SpeedType.LOWSPEEDWAYPOINT));
                        arr.Add(new MachiningSpeedPoint(tmpEvent + depthVector - entity2D + adjustVector3, SpeedType.INBACK));
                        arr.Add(new MachiningSpeedPoint(tmpEvent + depthVector + runExLine + adjustVector4, SpeedType.DOWN));
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector + upDirV + adjustVector2, SpeedType.UP));
                    }
                    else
                    {
                        // Increasing runs mirror this case, and entity2D with any tail extension
                        // is again the overshoot at the lower end, which here is the start.
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector - entity2D + adjustVector3, SpeedType.UP));
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector + runExLine + adjustVector4, SpeedType.DOWN));
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector - entity2D + adjustVector3, SpeedType.INBACK));

                        arr.Add(new MachiningSpeedPoint(tmpStart + upZVector - entity2D + adjustVector3, SpeedType.UP));

                        arr.Add(new MachiningSpeedPoint(tmpEvent + upZVector + upDirV + adjustVector2, SpeedType.LOWSPEEDWAYPOINT));
                        arr.Add(new MachiningSpeedPoint(tmpEvent + depthVector + upDirV + adjustVector2, SpeedType.INBACK));
                        arr.Add(new MachiningSpeedPoint(tmpEvent + depthVector - runExLine + adjustVector1, SpeedType.DOWN));
                        arr.Add(new MachiningSpeedPoint(tmpStart + depthVector - entity2D + adjustVector3, SpeedType.UP));
                    }
                }
            }

            if (arr.Count > 0)
            {
                arr[0] = new MachiningSpeedPoint(arr[0].Point, SpeedType.UP, arr[0].CanXYZGanged);
            }

            return arr;
        }

        /// <summary>
        /// Writes only X, and only for horizontal slots on SideFace1 or SideFace2; vertical slots
        /// and other faces leave the four vectors as the callers passed them, which is zero.
        /// </summary>
        private static void GetMultiSlotAdjustPoint(bool isHorByX, double UpDownToolXOffDiff, OperatePlaneFlags curface, ref Vector3 adjustVector1, ref Vector3 adjustVector2, ref Vector3 adjustVector3, ref Vector3 adjustVector4)
        {
            if (isHorByX)
            {
                // Above 0.1: SideFace1 shifts vectors 2 and 4 by +diff, and SideFace2 shifts
                // vectors 1 and 3 by -diff. For example, 3 on SideFace1 gives X = 3 for vectors 2
                // and 4.
                if (UpDownToolXOffDiff > 0.1)
                {
                    if (curface == OperatePlaneFlags.SideFace1)
                    {
                        adjustVector2.X = UpDownToolXOffDiff;
                        adjustVector4.X = UpDownToolXOffDiff;
                    }
                    else if (curface == OperatePlaneFlags.SideFace2)
                    {
                        adjustVector1.X = -UpDownToolXOffDiff;
                        adjustVector3.X = -UpDownToolXOffDiff;
                    }
                }
                else if (UpDownToolXOffDiff < 0.1)
                {
                    // Below 0.1, including zero and negative values: SideFace1 sets vectors 1 and
                    // 3 to diff, and SideFace2 sets vectors 2 and 4 to -diff, so -2 on SideFace2
                    // gives X = 2. A value of exactly 0.1 changes nothing.
                    if (curface == OperatePlaneFlags.SideFace1)
                    {
                        adjustVector1.X = UpDownToolXOffDiff;
                        adjustVector3.X = UpDownToolXOffDiff;
                    }
                    else if (curface == OperatePlaneFlags.SideFace2)
                    {
                        adjustVector2.X = -UpDownToolXOffDiff;
                        adjustVector4.X = -UpDownToolXOffDiff;
                    }
                }
            }
        }

        // 获取边缘打孔的数据
        // 需要进出搞的点
        private static List<MachiningSpeedPoint> GetMachinePositionsForEdgeHole(bool isEndInEdge, List<Vector3> newLinePoints, Vector3 depthVector, Vector3 upZVector, bool isHorByX)
        {
            // For each run along the slot, emits approach, plunge and retract points at its start
            // and end, with runs normalized to one direction. When isEndInEdge, the end is visited
            // first with its own plunge before the start. The first and last points of the whole
            // list are removed at the end.
            List<MachiningSpeedPoint> arr = new List<MachiningSpeedPoint>();
            Vector3 runExLine = Vector3.Zero;

            // As in the in-back strategy, the first segment fixes the cutting direction and later
            // runs are swapped to match it.
            bool isMinXTodoPoint = false;
            for (int i = 1; i < newLinePoints.Count; i++)
            {
                // 得到传进来的线的开始结束点
                Vector3 tmpStart = newLinePoints[i - 1];
                Vector3 tmpEvent = newLinePoints[i];

                // 判断开始和结束点横向坐标
                double lastValue = isHorByX ? tmpStart.X : tmpStart.Y;
                double curValue = isHorByX ? tmpEvent.X : tmpEvent.Y;

                if (Math.Abs(curValue - lastValue) > 0.1)
                {
                    if (i == 1)
                    {
                        isMinXTodoPoint = curValue < lastValue;
                    }

                    if ((curValue < lastValue) != isMinXTodoPoint)
                    {
                        Vector3 exchangeVector = new Vector3(tmpEvent.X, tmpEvent.Y, tmpEvent.Z);
                        tmpEvent = new Vector3(tmpStart.X, tmpStart.Y, tmpStart.Z);
                        tmpStart = exchangeVector;
                    }

                    // dir is +1 for decreasing runs and -1 for increasing ones, and it signs the
                    // runExLine offsets.
                    int dir = isMinXTodoPoint ? 1 : -1;

                    if (isEndInEdge)
                    {
                        // 结束点的点
                        arr.Add(new MachiningSpeedPoint(tmpEvent + upZVector, SpeedType.LOWSPEEDWAYPOINT));
                        arr.Add(new MachiningSpeedPoint(tmpEvent + depthVector, SpeedType.INBACK));
                        arr.Add(new MachiningSpeedPoint(tmpEvent + depthVector + dir * runExLine, SpeedType.DOWN));
                        arr.Add(new MachiningSpeedPoint(tmpEvent + upZVector + dir * runExLine, SpeedType.LOWSPEEDWAYPOINT));
                    }

                    // 开始点
                    arr.Add(new MachiningSpeedPoint(tmpStart + upZVector, SpeedType.LOWSPEEDWAYPOINT));
                    arr.Add(new MachiningSpeedPoint(tmpStart + depthVector, SpeedType.INBACK));
                    arr.Add(new MachiningSpeedPoint(tmpStart + depthVector - dir * runExLine, SpeedType.DOWN));
                    // When the end is not on the edge, the final pair of points sits exactly at
                    // the end point.
                    Vector3 useVector = runExLine;
                    if (!isEndInEdge)
                    {
                        useVector = Vector3.Zero;
                    }
                    arr.Add(new MachiningSpeedPoint(tmpEvent + depthVector + dir * useVector, SpeedType.INBACK));
                    arr.Add(new MachiningSpeedPoint(tmpEvent + upZVector + dir * useVector, SpeedType.LOWSPEEDWAYPOINT));
                }
            }

            if (arr.Count > 0)
            {
                arr[0] = new MachiningSpeedPoint(arr[0].Point, SpeedType.UP, arr[0].CanXYZGanged);
            }

            // Drops the first and last points. For one run with isEndInEdge false, start high,
            // start depth, start depth, end depth, end high becomes start INBACK, start DOWN, end
            // INBACK, so the result begins and finishes at depth.
            arr.RemoveAt(0);
            arr.RemoveAt(arr.Count - 1);
            return arr;
        }

        /// <summary>
        /// Returns the straightener's own processing method unless it is negative, in which case
        /// the station's StraighterSlotCuttingMode applies. Zero counts as the part's own value.
        /// </summary>
        private static int GetDoorStraightenerProcessingMethod(GlobalProcessParamUtil paramStation, CDoorStraightenerParam camParam)
        {
            if (camParam.ProcessingMethod < 0)
            {
                return paramStation.StraighterSlotCuttingMode;
            }
            return camParam.ProcessingMethod;
        }
    }
}
