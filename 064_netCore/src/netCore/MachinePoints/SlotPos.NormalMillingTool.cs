/*
 * Builds the tool path for milling a straight slot with an ordinary milling tool, for flat panels
 * and for side or oblique faces. The base pass runs along the slot's long axis, with its ends
 * inset from the slot bounds, pushed out to panel edges where needed and moved to a panel edge for
 * edge slots. It then stacks side-by-side passes until the slot width is covered, and repeats them
 * at each depth layer. Each layer's passes go to a broken-skin helper chosen by the station
 * parameters, and are joined by safe-plane moves. Finishing helpers add the back, exit and
 * edge-hole points.
 */
using netCore.Model;
using netCore.netMap;
using netDxf;
using netG;
using netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        /// <summary>
        /// Returns the ordered speed points for the whole slot. pStart and pEnd return the base
        /// pass endpoints after the panel-edge adjustments. The same point lists are walked again
        /// for every depth layer and reshaped in place along the way, so the layer loop depends on
        /// the pass-building loop having finished first.
        /// </summary>
        private static List<netG.MachiningSpeedPoint> GetMachingPointsForNormalMillingTool(netHole.CBaseSlot slotBase, netToolLib.CTool Tool, netCore.Model.GlobalProcessParamUtil paramStation,
        Vector3 startPoint, Vector3 endPoint, bool isHorByX, netToolLib.OperatePlaneFlags curFace, double ZMin, bool IsSideObject, Vector3 obliqueNormal, Vector3 obliqueZPlusNormal, double YMin, double YMax, double XMin, double XMax, Vector3 slotCenter, Vector3 obliqueZMinusNormal, double width, bool IsNeedReverse, bool IsDoorStraightenerNeedHeadFace, bool IsDoorStraightenerNeedHeadFacePlus,
            Tuple<bool, bool> minAndMaxValueInPanelEdge, netToolLib.OperatePlaneFlags upDownSlotPanelEdgeSideFace, int addedEdgeSlotType, double PanelMinY, double PanelMaxY, double PanelMinX, double PanelMaxX, double PanelHeight, bool IsThroughCut, Tuple<double,double> normalRegion,
            bool isMinValueInPanelEdge, bool isMaxValueInPanelEdge, bool IsDoorStraightener, netModel.netG.CamObjectType SourceObjectType, bool IsNeedPanelDepthSlotTailExtendDis, double UpDownToolXOffDiff, List<Vector3> PanelOutlinePoints, double length,
            ToolMachineFaceEnum ToolMachingFace, double slotXMax, double slotXMin, double slotYMax, double slotYMin, OperatePlaneFlags ObliqueFace, double Radius,
            out Vector3 pStart, out Vector3 pEnd, bool isSinglePaw = false)
        {
            //当前显示的刀具信息
            double curToolDiameter = Tool.Diameter;
            // Half the tool diameter. It sets the default start height and the inset of the cut
            // from the slot side on oblique faces.
            double D = curToolDiameter / 2;//刀具半径
            double W = slotBase.Width;
            double slotDepth = slotBase.Depth;

            // The slot length is measured along X for horizontal slots and along Y otherwise. It
            // caps the broken-skin distance and is used again to widen the normal region.
            double slotStartEndDis = Math.Abs(startPoint.X - endPoint.X);//槽段起点和终点距离
            if (!isHorByX)
            {
                slotStartEndDis = Math.Abs(startPoint.Y - endPoint.Y);
            }
            // Each end of the base pass is inset from the slot's min and max bound by this amount,
            // so the tool stays inside the slot ends.
            double innerSlotStartEndDis = GetInnerStartEndDistance(D, slotStartEndDis, W, paramStation, curFace, Tool);//实际槽段起点和终点距离
            bool isMinValueEdge = false, ismaxValueEdge = false;
            Vector3 maxStopPoint = Vector3.Zero;
            double brockenSkinDistance = paramStation.BrokenSkinDistance;
            // The broken-skin distance must fit into half the slot after the inset. With length
            // 100, inset 10 and distance 50: (50+10)*2 = 120 > 100, so the distance becomes 50-10
            // = 40.
            if (slotStartEndDis < (brockenSkinDistance + innerSlotStartEndDis) * 2)
            {
                brockenSkinDistance = slotStartEndDis * 0.5 - innerSlotStartEndDis;
            }

            // Default Z for side objects. An oblique side slot replaces it with the Z of its own
            // first end point below.
            double ZStart = ZMin + D;
            double fixedCoorValue = 0;
            if (IsSideObject)
            {
                if (!Vector3.IsNaNOrZero(obliqueNormal))
                {
                    // On an oblique face the tool path is placed off the inclined slot base,
                    // shifted along the Z-minus normal by width/2 - D. With width 20 and D 4 that
                    // is 6, so the tool edge ends on the slot side. Its cross coordinate and Z
                    // become the fixed values for both endpoints.
                    Vector3 slotInPanel = GetInclinedSlotBaseByObliqueNormal(obliqueNormal, slotCenter);
                    Vector3 firstEndPoint = slotInPanel + obliqueZMinusNormal *(width /2 - D);
                    fixedCoorValue = isHorByX ? firstEndPoint.Y : firstEndPoint.X;
                    ZStart = firstEndPoint.Z;
                }
            }
            // For flat panels the coordinate across the slot (Y for horizontal, X for vertical)
            // comes from this helper instead of the slot geometry.
            double selfToolVerticalSlotCutOffset = GetSlotCutToolOffsetBaseCoor(isHorByX, Tool, paramStation, YMin, YMax, XMin, XMax);
            if (isHorByX)
            {
                // By precedence this reads (direction test && !NeedHeadFace) || (NeedHeadFace &&
                // !NeedHeadFacePlus). The base pass runs from min to max when the start-to-end
                // direction matches IsNeedReverse, or when a head face is needed without the plus
                // variant.
                if (((IsNeedReverse && startPoint.X > endPoint.X) || (!IsNeedReverse && startPoint.X < endPoint.X)) && !IsDoorStraightenerNeedHeadFace
                    || IsDoorStraightenerNeedHeadFace && !IsDoorStraightenerNeedHeadFacePlus)
                {
                    if (IsSideObject)
                    {
                        // Side objects keep the oblique cross coordinate and ZStart. Flat panels
                        // use the cut offset and Z 0, because depth is applied later as an offset.
                        pStart = new Vector3(XMin + innerSlotStartEndDis, fixedCoorValue, ZStart);
                        pEnd = new Vector3(XMax - innerSlotStartEndDis, fixedCoorValue, ZStart);
                    }
                    else
                    {
                        pStart = new Vector3(XMin + innerSlotStartEndDis, selfToolVerticalSlotCutOffset, 0);
                        pEnd = new Vector3(XMax - innerSlotStartEndDis, selfToolVerticalSlotCutOffset, 0);
                    }
                    // Item1 marks the min end as lying on a panel edge. The start is pushed back
                    // by the inset, out to XMin, so the cut runs off the panel.
                    if (minAndMaxValueInPanelEdge.Item1)
                    {
                        pStart.X -= innerSlotStartEndDis;
                        isMinValueEdge = true;
                    }
                    // Item2 marks the max end on a panel edge. The end goes out to XMax, and a
                    // stop point is kept short of it by the broken-skin distance. If the slot
                    // instead sits on an up, down, front or back edge face, the stop point is set
                    // without the extension.
                    if (minAndMaxValueInPanelEdge.Item2)
                    {
                        pEnd.X += innerSlotStartEndDis;
                        maxStopPoint = new Vector3(pEnd.X - brockenSkinDistance, pEnd.Y, pEnd.Z);
                        ismaxValueEdge = true;
                    }
                    else if(upDownSlotPanelEdgeSideFace == OperatePlaneFlags.UpSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.DownSide 
                        || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.FrontSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.BackSide)
                    {
                        maxStopPoint = new Vector3(pEnd.X - brockenSkinDistance, pEnd.Y, pEnd.Z);
                    }

                    // For a single-side, not-through door straightener with feed method 1, the cut
                    // must start from the panel-edge end. So when the max end is on the edge, the
                    // endpoints are swapped.
                    if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorStraightenerParam && (slotBase.ParamSourceObj as CDoorStraightenerParam).IsSingleSideNotThroughStraightener
                    && (paramStation.GetDoorStraightenerSingleSideFeedMethod(slotBase.ParamSourceObj) == 1))
                    {
                        if (minAndMaxValueInPanelEdge.Item2)
                        {
                            Vector3 tempExitPoint = pStart;
                            pStart = pEnd;
                            pEnd = tempExitPoint;
                        }
                    }
                }
                else
                {
                    // Reverse direction: the pass runs from max to min. Here Item2 (the max end)
                    // is the entry side and Item1 the exit side, which mirrors the forward branch.
                    if (IsSideObject)
                    {
                        pStart = new Vector3(XMax - innerSlotStartEndDis, fixedCoorValue, ZStart);
                        pEnd = new Vector3(XMin + innerSlotStartEndDis, fixedCoorValue, ZStart);
                    }
                    else
                    {
                        pStart = new Vector3(XMax - innerSlotStartEndDis, selfToolVerticalSlotCutOffset, 0);
                        pEnd = new Vector3(XMin + innerSlotStartEndDis, selfToolVerticalSlotCutOffset, 0);
                    }
                    if (minAndMaxValueInPanelEdge.Item2)
                    {
                        pStart.X += innerSlotStartEndDis;
                        isMinValueEdge = true;
                    }
                    if (minAndMaxValueInPanelEdge.Item1)
                    {
                        pEnd.X -= innerSlotStartEndDis;
                        // The stop point sits the broken-skin distance back toward the start.
                        // Because the pass runs toward decreasing X, that means
                        // +brockenSkinDistance.
                        maxStopPoint = new Vector3(pEnd.X + brockenSkinDistance, pEnd.Y, pEnd.Z);
                        ismaxValueEdge = true;
                    }
                    else if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.UpSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.DownSide
                        || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.FrontSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.BackSide)
                    {
                        maxStopPoint = new Vector3(pEnd.X + brockenSkinDistance, pEnd.Y, pEnd.Z);
                    }

                    if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorStraightenerParam && (slotBase.ParamSourceObj as CDoorStraightenerParam).IsSingleSideNotThroughStraightener
                        && (paramStation.GetDoorStraightenerSingleSideFeedMethod(slotBase.ParamSourceObj) == 1))
                    {
                        if (minAndMaxValueInPanelEdge.Item1)
                        {
                            Vector3 tempExitPoint = pStart;
                            pStart = pEnd;
                            pEnd = tempExitPoint;
                        }
                    }
                }
            }
            else
            {
                // The same four-way layout as the horizontal case, applied to Y for slots along
                // the Y axis. The fixed cross coordinate goes into X.
                if (((IsNeedReverse && startPoint.Y > endPoint.Y) || (!IsNeedReverse && startPoint.Y < endPoint.Y)) && !IsDoorStraightenerNeedHeadFace
                    || IsDoorStraightenerNeedHeadFace && !IsDoorStraightenerNeedHeadFacePlus)
                {
                    if (IsSideObject)
                    {
                        pStart = new Vector3(fixedCoorValue, YMin + innerSlotStartEndDis, ZStart);
                        pEnd = new Vector3(fixedCoorValue, YMax - innerSlotStartEndDis, ZStart);
                    }
                    else
                    {
                        pStart = new Vector3(selfToolVerticalSlotCutOffset, YMin + innerSlotStartEndDis, 0);
                        pEnd = new Vector3(selfToolVerticalSlotCutOffset, YMax - innerSlotStartEndDis, 0);
                    }
                    if (minAndMaxValueInPanelEdge.Item1)
                    {
                        pStart.Y -= innerSlotStartEndDis;
                        isMinValueEdge = true;
                    }
                    if (minAndMaxValueInPanelEdge.Item2)
                    {
                        pEnd.Y += innerSlotStartEndDis;
                        maxStopPoint = new Vector3(pEnd.X, pEnd.Y - brockenSkinDistance, pEnd.Z);
                        ismaxValueEdge = true;
                    }
                    else if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.UpSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.DownSide
                        || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.FrontSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.BackSide)
                    {
                        maxStopPoint = new Vector3(pEnd.X, pEnd.Y - brockenSkinDistance, pEnd.Z);
                    }

                    if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorStraightenerParam && (slotBase.ParamSourceObj as CDoorStraightenerParam).IsSingleSideNotThroughStraightener
                        && (paramStation.GetDoorStraightenerSingleSideFeedMethod(slotBase.ParamSourceObj) == 1))
                    {
                        if (minAndMaxValueInPanelEdge.Item2)
                        {
                            Vector3 tempExitPoint = pStart;
                            pStart = pEnd;
                            pEnd = tempExitPoint;
                        }
                    }
                }
                else
                {
                    // Reverse Y direction: the pass starts at YMax and ends at YMin, with the
                    // roles of Item1 and Item2 mirrored.
                    if (IsSideObject)
                    {
                        pStart = new Vector3(fixedCoorValue, YMax - innerSlotStartEndDis, ZStart);
                        pEnd = new Vector3(fixedCoorValue, YMin + innerSlotStartEndDis, ZStart);
                    }
                    else
                    {
                        pStart = new Vector3(selfToolVerticalSlotCutOffset, YMax - innerSlotStartEndDis, 0);
                        pEnd = new Vector3(selfToolVerticalSlotCutOffset, YMin + innerSlotStartEndDis, 0);
                    }
                    if (minAndMaxValueInPanelEdge.Item2)
                    {
                        pStart.Y += innerSlotStartEndDis;
                        isMinValueEdge = true;
                    }
                    if (minAndMaxValueInPanelEdge.Item1)
                    {
                        pEnd.Y -= innerSlotStartEndDis;
                        maxStopPoint = new Vector3(pEnd.X, pEnd.Y + brockenSkinDistance, pEnd.Z);
                        ismaxValueEdge = true;
                    }
                    else if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.UpSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.DownSide
                        || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.FrontSide || upDownSlotPanelEdgeSideFace == OperatePlaneFlags.BackSide)
                    {
                        maxStopPoint = new Vector3(pEnd.X, pEnd.Y + brockenSkinDistance, pEnd.Z);
                    }

                    if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorStraightenerParam && (slotBase.ParamSourceObj as CDoorStraightenerParam).IsSingleSideNotThroughStraightener
                        && (paramStation.GetDoorStraightenerSingleSideFeedMethod(slotBase.ParamSourceObj) == 1))
                    {
                        if (minAndMaxValueInPanelEdge.Item1)
                        {
                            Vector3 tempExitPoint = pStart;
                            pStart = pEnd;
                            pEnd = tempExitPoint;
                        }
                    }
                }
            }

            // Width that lateral passes must cover beyond the first pass. For example, width 20
            // with an 8 mm tool gives 12.
            double machingRadius = (width - curToolDiameter);//打磨半径

            //如果打磨槽的起始坐标X或者Y，是在板件区域的边界处打磨，则缩进D，以保证打磨安全
            if (!IsSideObject)
            {
                if (isHorByX)
                {
                    // Flat horizontal slot on the up-side edge. If the slot reaches less than one
                    // diameter from PanelMinY, a single pass is centred half a diameter below YMax
                    // and the sweep is set to 0. Otherwise the pass starts on the panel edge, or
                    // half a diameter inside it for multi-panel or both-edge cases. The sweep then
                    // reaches YMax minus half a diameter.
                    if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.UpSide)
                    {
                        if (YMax - PanelMinY < Tool.Diameter)
                        {
                            pStart.Y = YMax - Tool.Diameter / 2;
                            machingRadius = 0;
                        }
                        else
                        {
                            if (addedEdgeSlotType > 0 || (minAndMaxValueInPanelEdge.Item1 && minAndMaxValueInPanelEdge.Item2))//如果是多板位，两边有压板需要打磨包边区域，起点加一个刀径
                            {
                                pStart.Y = (PanelMinY + Tool.Diameter / 2);
                            }
                            else
                            {
                                pStart.Y = PanelMinY;
                            }
                            // Example: PanelMinY 0, YMax 30, tool 8 gives pStart.Y 0 and a sweep
                            // of 30-0-4 = 26.
                            machingRadius = YMax - pStart.Y - Tool.Diameter / 2;
                        }
                        // The end and the stop point share the moved cross coordinate, so the base
                        // pass stays parallel to the slot axis.
                        pEnd.Y = pStart.Y;
                        if (maxStopPoint != Vector3.Zero)
                        {
                            maxStopPoint.Y = pStart.Y;
                        }
                    }
                    else if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.DownSide)
                    {
                        // Down-side mirror of the up-side case. It measures from PanelMaxY, and
                        // the sweep runs from pStart.Y down toward YMin plus half a diameter.
                        if (PanelMaxY - YMin < Tool.Diameter)
                        {
                            pStart.Y = YMin + Tool.Diameter / 2;
                            machingRadius = 0;
                        }
                        else
                        {
                            if (addedEdgeSlotType > 0 || (minAndMaxValueInPanelEdge.Item1 && minAndMaxValueInPanelEdge.Item2)) //如果是多板位，两边有压板需要打磨包边区域，起点加一个刀径
                            {
                                pStart.Y = PanelMaxY - Tool.Diameter / 2;
                            }
                            else
                            {
                                pStart.Y = PanelMaxY;
                            }
                            machingRadius = pStart.Y - YMin - Tool.Diameter / 2;
                        }
                        pEnd.Y = pStart.Y;
                        if (maxStopPoint != Vector3.Zero)
                        {
                            maxStopPoint.Y = pStart.Y;
                        }
                    }
                }
                else
                {
                    // For slots along Y, the front and back edge faces play the role of up and
                    // down. The same rules apply to X, using PanelMinX and PanelMaxX.
                    if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.FrontSide)
                    {
                        if (XMax - PanelMinX < Tool.Diameter)
                        {
                            pStart.X = XMax - Tool.Diameter / 2;
                            machingRadius = 0;
                        }
                        else
                        {
                            if (addedEdgeSlotType > 0 || (minAndMaxValueInPanelEdge.Item1 && minAndMaxValueInPanelEdge.Item2))
                            {
                                pStart.X = (PanelMinX + Tool.Diameter / 2);
                            }
                            else
                            {
                                pStart.X = PanelMinX;
                            }
                            machingRadius = XMax - pStart.X - Tool.Diameter / 2;
                        }
                        pEnd.X = pStart.X;
                        if (maxStopPoint != Vector3.Zero)
                        {
                            maxStopPoint.X = pStart.X;
                        }
                    }
                    else if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.BackSide)
                    {
                        if (PanelMaxX - XMin < Tool.Diameter)
                        {
                            pStart.X = XMin + Tool.Diameter / 2;
                            machingRadius = 0;
                        }
                        else
                        {
                            if (addedEdgeSlotType > 0 || (minAndMaxValueInPanelEdge.Item1 && minAndMaxValueInPanelEdge.Item2))
                            {
                                pStart.X = PanelMaxX - Tool.Diameter / 2;
                            }
                            else
                            {
                                pStart.X = PanelMaxX;
                            }
                            machingRadius = pStart.X - XMin - Tool.Diameter / 2;
                        }
                        pEnd.X = pStart.X;
                        if (maxStopPoint != Vector3.Zero)
                        {
                            maxStopPoint.X = pStart.X;
                        }
                    }
                }
            }
            // Rounding to 0.1 keeps tiny leftover sweeps from producing an extra near-zero pass.
            // It also lets a near-zero width be detected as zero below.
            machingRadius = Math.Round(machingRadius, 1);
            // The midpoint of the base pass. Later layers mirror single-pass slots through this
            // point.
            Vector3 machingStart = Vector3.MidPoint(pStart, pEnd);//打磨中点
            List<List<Vector3>> machinePositions = new List<List<Vector3>>();
            // When the sweep compares as zero, one pass along the base line is enough. Otherwise
            // lateral passes are generated.
            bool isNeedNormal = GeoMathUtil.CompareDouble(0, machingRadius);
            int curToolCuttingCount = 0;//当前刀具线切割次数
            bool IscanIgnoreMergePoint = true;//是否忽略往复时的合并点连接
            // Broken-skin styles 3 and 4 and single-direction processing need explicit link moves
            // between layers. The mirroring or reversal shortcut is turned off for them.
            if (paramStation.BrokenSkinStyle == 3 || paramStation.BrokenSkinStyle == 4 || paramStation.IsSlotProcessSingleDir)
            {
                IscanIgnoreMergePoint = false;
            }
            Vector3 toolOffset = Vector3.Zero;
            // Single pass: one list holding just the two base endpoints. curToolCuttingCount stays
            // 0.
            if (isNeedNormal)
            {
                List<Vector3> slotVector = new List<Vector3>();
                slotVector.Add(pStart);
                slotVector.Add(pEnd);
                machinePositions.Add(slotVector);
            }
            else
            {
                List<Vector3> normalPointStarts = new List<Vector3>();

                // Spacing between neighbouring lateral passes, derived from the tool diameter and
                // the station's slot spacing setting.
                double radiuthSpace = CommonPosUtil.GetCutLengthForDiameter(curToolDiameter, paramStation.SlotToolSpacing);//计算加工位置之间的距离
                // Example: sweep 12 with spacing 5 gives ceil(2.4) = 3. The loop below runs i =
                // 0..3, so four passes including the base pass.
                curToolCuttingCount = (int)Math.Ceiling(machingRadius / radiuthSpace);
                // A Z-face slot deeper than the panel and longer than the minimum in both extents
                // is cut as a through cut. It uses exactly two passes, the base line and one step
                // of the full sweep.
                if ((curFace == OperatePlaneFlags.ZPlus || curFace == OperatePlaneFlags.ZMiunus) && slotDepth > PanelHeight
                    && ((XMax - XMin) > paramStation.ThroughObjUseCutMinLength && ((YMax - YMin) > paramStation.ThroughObjUseCutMinLength)))
                {
                    radiuthSpace = machingRadius;
                    curToolCuttingCount = 1;
                    IsThroughCut = true;
                }
                for (int i = 0; i <= curToolCuttingCount; i++)
                {
                    // The direction flag decides whether passes step toward the positive or the
                    // negative cross axis. The clamps below cap true at +radius and false at
                    // -radius.
                    bool curToolOffsetDir = GetSlotCutToolOffsetDirection(isHorByX, upDownSlotPanelEdgeSideFace, paramStation);
                    toolOffset = GetMovePoint(radiuthSpace, i, curToolOffsetDir, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);
                    // The offset of a single step (index 1). It is used to place the connecting
                    // point between consecutive passes.
                    Vector3 moveToolOffset = GetMovePoint(radiuthSpace, 1, curToolOffsetDir, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);
                    // On the last pass the offset is clamped to the sweep, so the final pass never
                    // steps beyond the width being covered.
                    if (i == curToolCuttingCount)
                    {
                        if (IsSideObject)
                        {
                            //侧面板
                            if (Vector3.IsNaNOrZero(obliqueNormal)) //侧面垂直加工
                            {
                                // A vertical side face steps along Z, so Z is capped at the sweep.
                                toolOffset.Z = Math.Min(toolOffset.Z, machingRadius);
                            }
                            else
                            {
                                // On an oblique face the offset is compared along Z with the sweep
                                // projected on the Z-plus normal. If it exceeds that, it is
                                // rebuilt as one step of exactly the sweep.
                                if (toolOffset.Z > (obliqueZPlusNormal * machingRadius).Z)
                                {
                                    toolOffset = GetMovePoint(machingRadius, 1, curToolOffsetDir, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);
                                }
                            }
                        }
                        else if (isHorByX)
                        {
                            if (curToolOffsetDir)
                            {
                                toolOffset.Y = Math.Min(toolOffset.Y, machingRadius);
                            }
                            else
                            {
                                toolOffset.Y = Math.Max(toolOffset.Y, -machingRadius);
                            }
                        }
                        else
                        {
                            if (curToolOffsetDir)
                            {
                                toolOffset.X = Math.Min(toolOffset.X, machingRadius);
                            }
                            else
                            {
                                toolOffset.X = Math.Max(toolOffset.X, -machingRadius);
                            }
                        }
                    }
                    // Single-direction mode stores each pass as its own two-point list. The
                    // joining code further down lifts to the safe plane between them.
                    if (paramStation.IsSlotProcessSingleDir)
                    {
                        List<Vector3> paws = new List<Vector3>();
                        paws.Add(pStart + toolOffset);
                        paws.Add(pEnd + toolOffset);
                        machinePositions.Add(paws);
                    }
                    else
                    {
                        double minValue = normalRegion.Item1;
                        double maxValue = normalRegion.Item2;
                        // If either slot end lies inside the panel, the allowed region is widened
                        // by the shortfall of the half-diameter inset. Example: tool 8 (half 4)
                        // with inset 1 moves the open side(s) out by 3.
                        if (!isMinValueInPanelEdge || !isMaxValueInPanelEdge)
                        {
                            double innerSlotMinValue = GetInnerStartEndDistance(Tool.Diameter * 0.5, slotStartEndDis, W, paramStation, curFace, Tool);//实际槽段起点和终点距离
                            if (innerSlotMinValue < Tool.Diameter * 0.5)
                            {
                                double dist = Tool.Diameter * 0.5 - innerSlotMinValue;
                                if (!isMinValueInPanelEdge)
                                {
                                    minValue -= dist;
                                }
                                if(!isMaxValueInPanelEdge)
                                {
                                    maxValue += dist;
                                }
                            }
                        }
                        // Zig-zag: even passes run start to end and odd passes run end to start.
                        // After each pass, a link point is added unless the pass's last point lies
                        // within 0.1 of the region limits.
                        if (i % 2 == 0)
                        {
                            normalPointStarts.Add(pStart + toolOffset);
                            normalPointStarts.Add(pEnd + toolOffset);
                            if (i > 0)
                            {
                                bool exceedRegion = false;
                                if (isHorByX)
                                {
                                    // The region test reads only the last point of the pass just
                                    // added, on the slot's long axis.
                                    exceedRegion = normalPointStarts[normalPointStarts.Count - 1].X < minValue + 0.1 || normalPointStarts[normalPointStarts.Count - 1].X > maxValue - 0.1;
                                }
                                else
                                {
                                    exceedRegion = normalPointStarts[normalPointStarts.Count - 1].Y < minValue + 0.1 || normalPointStarts[normalPointStarts.Count - 1].Y > maxValue - 0.1;
                                }
                                if (!exceedRegion)
                                {
                                    if (i == curToolCuttingCount)
                                    {
                                        // The final even pass links back to the un-offset pEnd.
                                        // Other passes step one spacing back from their last
                                        // point.
                                        normalPointStarts.Add(pEnd);
                                    }
                                    else
                                    {
                                        normalPointStarts.Add(normalPointStarts[normalPointStarts.Count - 1] - moveToolOffset);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Odd passes reverse direction, so the tool continues from the end
                            // where the previous pass stopped.
                            normalPointStarts.Add(pEnd + toolOffset);
                            normalPointStarts.Add(pStart + toolOffset);
                            bool exceedRegion = false;
                            if (isHorByX)
                            {
                                exceedRegion = normalPointStarts[normalPointStarts.Count - 1].X < minValue + 0.1 || normalPointStarts[normalPointStarts.Count - 1].X > maxValue - 0.1;
                            }
                            else
                            {
                                exceedRegion = normalPointStarts[normalPointStarts.Count - 1].Y < minValue + 0.1 || normalPointStarts[normalPointStarts.Count - 1].Y > maxValue - 0.1;
                            }
                            if (!exceedRegion)
                            {
                                if (i == curToolCuttingCount && i > 0)
                                {
                                    normalPointStarts.Add(pStart);
                                }
                                else
                                {
                                    normalPointStarts.Add(normalPointStarts[normalPointStarts.Count - 1] - moveToolOffset);
                                }
                            }
                        }
                    }
                }
                machinePositions.Add(normalPointStarts);
            }
            // Drops any position list that ended up empty before the layers are cut.
            machinePositions.RemoveAll(l => l.Count < 1);

            // Depth removed per layer, from the tool and station settings. Side objects and
            // single-paw cuts can give a different value.
            double cuttingLength = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, IsSideObject, isSinglePaw);//当前刀具单次下刀长度
            double cuttingDepth = 0;//当前刀具加工深度
            // A flat slot at least as deep as the panel is cut deeper by the station's additional
            // depth so it breaks through.
            double zOffsetForbrokenSkin = (!IsSideObject && slotDepth >= PanelHeight) ? paramStation.AdditionalDepth : 0;
            // Example: depth 18, extra 0.5, layer 6 gives ceil(3.08) = 4 layers at 6, 12, 18 and a
            // final 18.5 once clamped below.
            int curToolDepthCount = (int)Math.Ceiling((slotDepth + zOffsetForbrokenSkin) / cuttingLength);//当前刀具下刀次数
            List<MachiningSpeedPoint> Points = new List<MachiningSpeedPoint>(); //打磨点


            for (int j = 0; j < curToolDepthCount; j++)
            {
                cuttingDepth += cuttingLength;
                // The last layer is clamped so the total depth never exceeds slot depth plus the
                // break-through extra.
                if (cuttingDepth > (slotDepth + zOffsetForbrokenSkin))
                {
                    cuttingDepth = slotDepth + zOffsetForbrokenSkin;
                }
                // The depth point is an offset added to pass positions, as at h1PointOffset. The
                // safe-plane point is derived from it for this layer's retract moves.
                Vector3 cuttingDepthPoint = GetCuttingDepthPoint(cuttingDepth, obliqueNormal, Tool, startPoint, IsSideObject, curFace, PanelHeight);
                Vector3 safePlanePoint = GetSafePlanePoint(cuttingDepthPoint, cuttingDepth, obliqueNormal, Tool, IsSideObject, curFace);

                for (int i = 0; i < machinePositions.Count; i++)
                {
                    var machingPos = machinePositions[i];
                    // On later layers with an odd number of passes, the tool ends at the far side.
                    // Each list is flipped in place so the next layer starts where the last one
                    // ended. Because the lists are mutated, the flips alternate from layer to
                    // layer.
                    if (j > 0 && IscanIgnoreMergePoint && (curToolCuttingCount + 1) % 2 > 0)
                    {
                        if (isNeedNormal)
                        {
                            if (IsSideObject)
                            {
                                // A 180° rotation about Z plus this offset reflects each point
                                // through the base-pass midpoint, swapping its ends. For side
                                // faces one offset component is zeroed according to the face axis.
                                Vector3 offset = machingStart - MathHelper.RotateAboutAxis(machingStart, Vector3.UnitZ, Math.PI);
                                if (curFace == OperatePlaneFlags.XPlus || curFace == OperatePlaneFlags.XMinus)
                                {
                                    offset.Y = 0;
                                }
                                else
                                {
                                    offset.X = 0;
                                }
                                for (int k = 0; k < machingPos.Count; k++)
                                {
                                    machingPos[k] = MathHelper.RotateAboutAxis(machingPos[k], Vector3.UnitZ, Math.PI) + offset;
                                }
                            }
                            else if (isHorByX)
                            {
                                // For flat slots the reflection is done in XY only, so Z is held
                                // by zeroing the offset's Z.
                                Vector3 offset = machingStart - MathHelper.RotateAboutAxis(machingStart, Vector3.UnitZ, Math.PI);
                                offset.Z = 0;
                                for (int k = 0; k < machingPos.Count; k++)
                                {
                                    machingPos[k] = MathHelper.RotateAboutAxis(machingPos[k], Vector3.UnitZ, Math.PI) + offset;
                                }
                            }
                            else
                            {
                                Vector3 offset = machingStart - MathHelper.RotateAboutAxis(machingStart, Vector3.UnitZ, Math.PI);
                                offset.Z = 0;
                                for (int k = 0; k < machingPos.Count; k++)
                                {
                                    machingPos[k] = MathHelper.RotateAboutAxis(machingPos[k], Vector3.UnitZ, Math.PI) + offset;
                                }
                            }
                        }
                        else
                        {
                            // Multi-pass zig-zag lists are simply reversed in order, so the next
                            // layer retraces the path backwards.
                            machingPos.Reverse();
                        }
                    }
                    // The straightener processing method is read only for door straighteners.
                    // Every other slot keeps 0, which rules out the straightener branches below.
                    int straightenerType = 0;
                    if (IsDoorStraightener)
                    {
                        straightenerType = paramStation.GetDoorStraightenerProcessingMethod(slotBase.ParamSourceObj);
                    }

                    List<MachiningSpeedPoint> machingSpeedPoints;
                    // Converts the layer's positions into speed points. Style 3 uses the edge-hole
                    // path unless this is a door straightener with a positive method.
                    // Straighteners with both ends on edges use in-and-back (method 2) or slow
                    // skin. Style 2 skips skin, style 4 with both ends on edges goes in and back,
                    // single-side feed 1 has its own path, and the rest use slow skin.
                    if (paramStation.BrokenSkinStyle == 3 && (SourceObjectType != netModel.netG.CamObjectType.DoorStraightener || straightenerType <= 0))//边上打孔开锁锋直孔，模式1
                    {
                        machingSpeedPoints = GetMachinePositionsForEdgeHole(ismaxValueEdge, machingPos, cuttingDepthPoint, safePlanePoint, isHorByX);
                    }
                    else if (SourceObjectType == netModel.netG.CamObjectType.DoorStraightener && minAndMaxValueInPanelEdge.Item2 && minAndMaxValueInPanelEdge.Item1 && straightenerType != 0)
                    {
                        if (straightenerType == 2)
                        {
                            machingSpeedPoints = GetMachinePositionsForInBack(machingPos, cuttingDepthPoint, safePlanePoint, isHorByX, Tool, IsNeedPanelDepthSlotTailExtendDis, paramStation, UpDownToolXOffDiff, curFace);
                        }
                        else
                        {
                            machingSpeedPoints = GetMachinePositionsForSlowSkin(machingPos, cuttingDepthPoint, paramStation, slotBase, IsDoorStraightener, isHorByX, Tool, IsNeedPanelDepthSlotTailExtendDis, normalRegion, UpDownToolXOffDiff, curFace);
                        }
                    }
                    else if (paramStation.BrokenSkinStyle == 2)//跳破缺
                    {
                        machingSpeedPoints = GetMachinePositionsForSkipSkin(paramStation.IsSlotProcessSingleDir, machingPos, cuttingDepthPoint, safePlanePoint, isHorByX, Tool, IsNeedPanelDepthSlotTailExtendDis, paramStation, UpDownToolXOffDiff, curFace, minAndMaxValueInPanelEdge);
                    }
                    else if (paramStation.BrokenSkinStyle == 4 && minAndMaxValueInPanelEdge.Item2 && minAndMaxValueInPanelEdge.Item1) //多板位往复
                    {
                        machingSpeedPoints = GetMachinePositionsForInBack(machingPos, cuttingDepthPoint, safePlanePoint, isHorByX, Tool, IsNeedPanelDepthSlotTailExtendDis, paramStation, UpDownToolXOffDiff, curFace);
                    }
                    else if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorStraightenerParam && (slotBase.ParamSourceObj as CDoorStraightenerParam).IsSingleSideNotThroughStraightener
                        && (paramStation.GetDoorStraightenerSingleSideFeedMethod(slotBase.ParamSourceObj) == 1))
                    {
                        machingSpeedPoints = GetMachinePositionsForSingleSideNotThroughStraight(machingPos, cuttingDepthPoint, safePlanePoint, isHorByX, Tool, IsDoorStraightener, paramStation, slotBase, IsNeedPanelDepthSlotTailExtendDis, minAndMaxValueInPanelEdge);
                    }
                    else //其他情况
                    {
                        machingSpeedPoints = GetMachinePositionsForSlowSkin(machingPos, cuttingDepthPoint, paramStation, slotBase, IsDoorStraightener, isHorByX, Tool, IsNeedPanelDepthSlotTailExtendDis, normalRegion, UpDownToolXOffDiff, curFace);
                    }

                    // With inner-slot entry mode 1, for a flat slot not on an edge face, a first
                    // point inside the panel outline gets a plunge point ahead of it.
                    if (paramStation.InnerSlotCuttingEntryMode == 1 && upDownSlotPanelEdgeSideFace == OperatePlaneFlags.None && !IsSideObject && machingSpeedPoints != null && machingSpeedPoints.Count > 0)
                    {
                        Vector3 point = machingSpeedPoints[0].Point;
                        if (GeoMathUtil.PointInPolygon(point.X, point.Y, PanelOutlinePoints))
                        {
                            Vector2 slotCenter2 = new Vector2(slotCenter.X, slotCenter.Y);
                            Vector2 pi = new Vector2(point.X, point.Y);
                            // The plunge point sits two diameters from the first point toward the
                            // slot centre.
                            Vector2 p1 = (Vector2.Normalize(slotCenter2 - pi) * Tool.Diameter * 2) + pi;//垂直直钻下刀位置（靠近槽中心线）
                            // Example: tool 6 and length 20 give 10 < 12, so the plunge goes
                            // straight to the slot centre.
                            if (length / 2 < Tool.Diameter * 2)//短槽不优化下刀位置
                            {
                                p1 = new Vector2(slotCenter2.X, slotCenter2.Y);
                            }
                            double height = curFace == OperatePlaneFlags.ZPlus ? PanelHeight : 0;
                            // The plunge is an idle move at panel height on ZPlus, else at Z 0.
                            // The original first point is then rebuilt with its extra flag set to
                            // true to mark the straight-drill descent.
                            machingSpeedPoints.Insert(0, new MachiningSpeedPoint(new Vector3(p1.X, p1.Y, height), SpeedType.SPEED_idle));//直钻，移动到槽中心
                            MachiningSpeedPoint machiningSpeedPoint = new MachiningSpeedPoint(machingSpeedPoints[1].Point, machingSpeedPoints[1].SpeedType, true);
                            machingSpeedPoints[1] = machiningSpeedPoint;//直钻下刀
                        }
                    }
                    // When passes were offset, single-direction mode (last list only) and style 3
                    // add a return. The tool steps back to the base line unless the exit end is on
                    // a panel edge. Unless the entry end is on an edge, it then lifts to the safe
                    // plane, moves over the entry, descends and steps out by the offset.
                    if (toolOffset.Modulus() > 0)
                    {
                        if ((paramStation.IsSlotProcessSingleDir && i == machinePositions.Count - 1) || (!paramStation.IsSlotProcessSingleDir && paramStation.BrokenSkinStyle == 3))
                        {
                            if (!ismaxValueEdge)
                            {
                                machingSpeedPoints.Add(new MachiningSpeedPoint(machingSpeedPoints[machingSpeedPoints.Count - 1].Point - toolOffset));
                            }
                            if (!isMinValueEdge)
                            {
                                Vector3 h1PointOffset = machingPos[0] + cuttingDepthPoint;
                                // In single-direction mode the final step goes the opposite way
                                // (-1) to the pass offset.
                                int dir = paramStation.IsSlotProcessSingleDir ? -1 : 1;
                                machingSpeedPoints.Add(new MachiningSpeedPoint(GetSafePointForMerge(machingSpeedPoints[machingSpeedPoints.Count - 1].Point, safePlanePoint, obliqueNormal, IsSideObject, curFace), SpeedType.SPEED_milling_idle));
                                machingSpeedPoints.Add(new MachiningSpeedPoint(GetSafePointForMerge(h1PointOffset, safePlanePoint, obliqueNormal, IsSideObject, curFace), SpeedType.SPEED_milling_idle));
                                machingSpeedPoints.Add(new MachiningSpeedPoint(h1PointOffset));
                                machingSpeedPoints.Add(new MachiningSpeedPoint(h1PointOffset + dir * toolOffset));
                            }
                        }
                    }

                    // When link moves are kept, each layer after the first begins with a retract
                    // above the previous point, backward at idle speed. A milling-idle move above
                    // this layer's first point follows.
                    if (i == 0 && j > 0 && !IscanIgnoreMergePoint)
                    {
                        Vector3 prevPoint = Points[Points.Count - 1].Point;
                        if (!IsSideObject)
                        {
                            // Flat-panel link points drop Z to 0 before the safe-plane helper sets
                            // their height.
                            prevPoint.Z = 0;
                        }
                        Points.Add(new MachiningSpeedPoint(GetSafePointForMerge(prevPoint, safePlanePoint, obliqueNormal, IsSideObject, curFace), SpeedType.SPEED_idle_backward));

                        Vector3 nextPoint = machingSpeedPoints[0].Point;
                        if (!IsSideObject)
                        {
                            nextPoint.Z = 0;
                        }
                        Points.Add(new MachiningSpeedPoint(GetSafePointForMerge(nextPoint, safePlanePoint, obliqueNormal, IsSideObject, curFace), SpeedType.SPEED_milling_idle));
                    }

                    if (i > 0)
                    {
                        // Between position lists, a safe-plane point is added above the new start
                        // only when it is more than 0.1 away from the previous list's last
                        // position.
                        if (!machingSpeedPoints[0].Point.Equals(machinePositions[i - 1][machinePositions[i - 1].Count - 1], 0.1))
                        {
                            Vector3 startEndPosition1 = machingSpeedPoints[0].Point;
                            if (!IsSideObject)
                            {
                                startEndPosition1.Z = 0;
                            }
                            Points.Add(new MachiningSpeedPoint(GetSafePointForMerge(startEndPosition1, safePlanePoint, obliqueNormal, IsSideObject, curFace), SpeedType.SPEED_milling_idle));
                        }
                    }
                    Points.AddRange(machingSpeedPoints);
                    // If this list does not end where the next list begins, the tool lifts above
                    // its last point before the next list.
                    if (i < machinePositions.Count - 1 && machingPos[machingPos.Count - 1] != machinePositions[i + 1][0])
                    {
                        Vector3 startEndPosition2 = Points[Points.Count - 1].Point;
                        if (!IsSideObject)
                        {
                            startEndPosition2.Z = 0;
                        }
                        Points.Add(new MachiningSpeedPoint(GetSafePointForMerge(startEndPosition2, safePlanePoint, obliqueNormal, IsSideObject, curFace), SpeedType.SPEED_milling_idle));
                    }
                }
            }
            // Single-side, not-through straighteners get the back point only when the station feed
            // method is not 1. All other slots always get it.
            if (Points.Count > 0)
            {
                if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorStraightenerParam && (slotBase.ParamSourceObj as CDoorStraightenerParam).IsSingleSideNotThroughStraightener)
                {
                    if (paramStation.SingleSideStraighterSlotFeedMethod != 1)
                    {
                        InsertOrAddBackPoint(Points, slotCenter, D, IsSideObject, curFace, ToolMachingFace, PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, PanelHeight);
                    }

                    // With exit method 1, an idle exit point takes the first point's coordinate
                    // along the slot axis and the last point's cross coordinate, at the first
                    // point's Z.
                    if (paramStation.GetDoorStraightenerSingleSideExitMethod(slotBase.ParamSourceObj) == 1)//抓手打磨口退出方式，默认上方在槽起点射线方向退出，下方往打磨方向退出
                    {
                        Vector3 exitPoint = new Vector3();
                        if (isHorByX)
                        {
                            exitPoint.X = Points[0].Point.X;
                            exitPoint.Y = (Points.Last()).Point.Y;
                        }
                        else
                        {
                            exitPoint.X = (Points.Last()).Point.X;
                            exitPoint.Y = Points[0].Point.Y;
                        }
                        exitPoint.Z = Points[0].Point.Z;
                        Points.Add(new MachiningSpeedPoint(exitPoint, SpeedType.SPEED_idle));
                    }
                }
                else
                {
                    InsertOrAddBackPoint(Points, slotCenter, D, IsSideObject, curFace, ToolMachingFace, PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, PanelHeight);
                }
            }
            #region 封边孔加工特殊处理
            // Edge-side handling takes the finished list and its return replaces the whole point
            // list.
            Points = GetMachingPointsForEdgeSideAdd(Points, paramStation, IsSideObject, Radius, ObliqueFace, slotCenter, W, PanelHeight, Tool, curFace,
                startPoint, endPoint, PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotXMax, slotXMin, slotYMax, slotYMin, slotDepth, obliqueNormal, PanelHeight);
            #endregion

            // The list may be empty if no depth layers were produced, in which case no back or
            // exit points were added.
            return Points;
        }
    }
}
