/*
 * Turns a slot's parametric outline into machine points. The outline is taken on the middle
 * surface, made anticlockwise, offset with the NceCrc compensation routine and then stacked into
 * depth levels. GetOutFaceForSlot first decides whether the slot breaks out through a panel face.
 * A side-face slot that does is cut as one compensated contour pushed past the panel by a tool
 * radius. A slot that doesn't gets inner clearing rings, a finish contour and lead-in and lead-out
 * points. GetMachinePosForDepth repeats the 2D path at each depth step, and both branches then map
 * the local points onto right, left, front or back face coordinates.
 */
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netG;
using netHole;
using netModel.Attachment;
using netModel.Enum;
using netToolLib;
using NceCrcHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {


        /// <summary>
        /// Returns the machine points for one slot in panel coordinates. In the local face frame, X
        /// runs along the face, Y runs across the panel thickness (it is compared with 0 and
        /// panelheight) and Z is the cut depth; the final loops swap these into panel axes.
        /// SourceObject only supplies a hinge offset, and advanceEnable and advanceSetting are only
        /// passed on to the depth stepping.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsFormEdge(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, Model.GlobalProcessParamUtil paramStation, double panelheight, CTool slotTool, BaseCamObject SourceObject = null, bool advanceEnable = false, AdvanceSettingEntity advanceSetting = null)
        {
            List<OperatePlaneFlags> outFaces = GetOutFaceForSlot(slotBase, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight);
            double diameter = slotTool.Diameter;
            double toolRadius = diameter * 0.5;
            double innerRadius = slotBase.InnerToolDiameter * 0.5;
            // The vertices come from the slot parameters on 中表面 and are turned into a polyline.
            // Forcing anticlockwise order means the reversal and the G41/G42 choice below always
            // start from a known winding.
            List<Vector3> slotOutline = netMap.GeoMapHelper.LwPolylineToPolyline(ParamToSlot.GetSlotVertexesFromParam(slotBase, OperatePlaneFlags.中表面), true, true);
            if (!netMap.GeoMathUtil.IsPolygonAntiClockWise(slotOutline))
            {
                slotOutline.Reverse();
            }


            NceCrcApi.crc_t crcSide = NceCrcApi.crc_t.G42;
            bool isForward = true;
            int forwardOrBackwardMilling = slotBase.ForwardOrBackwardMilling;
            // A direction is chosen only for side slots whose ForwardOrBackwardMilling is above
            // zero. Right and back faces start as backward, and a value of 2 flips that, so a
            // back-face slot with value 2 ends up forward and keeps G42. A backward cut reverses
            // the outline and switches to G41, which keeps the offset on the same geometric side
            // of the reversed contour.
            if (slotBase.IsSide && forwardOrBackwardMilling > 0)
            {
                OperatePlaneFlags operatePlane = slotBase.OperatePlane;
                if (operatePlane == OperatePlaneFlags.右表面 || operatePlane == OperatePlaneFlags.后表面)
                {
                    isForward = false;
                }
                if (forwardOrBackwardMilling == 2)
                {
                    isForward = !isForward;
                }
                if (!isForward)
                {
                    crcSide = NceCrcApi.crc_t.G41;
                    slotOutline.Reverse();
                }
            }
            bool addLeadInOut = false;
            Vector3 ptCrc = Vector3.NaN;
            // A non-empty list means a side slot meets the panel's top or bottom, or a top or
            // bottom slot meets a side face.
            if (outFaces.Count > 0)
            {
                // Top and bottom slots that break out onto a side face produce no points at all.
                if (slotBase.OperatePlane == OperatePlaneFlags.上表面 || slotBase.OperatePlane == OperatePlaneFlags.下表面)
                {
                    return new List<MachiningSpeedPoint>();
                }
                int startIndex = 0;
                bool hasTopEdgeVertex = false;
                // Vertices on the top edge (Y equal to panelheight) or the bottom edge (Y equal to
                // 0) are pushed a tool radius beyond that edge, so the compensated path carries
                // the cutter fully out of the material. With panelheight 18 and toolRadius 3, a
                // top vertex moves to Y 21.
                for (int i = 0; i < slotOutline.Count; i++)
                {
                    Vector3 vector = slotOutline[i];
                    if (MathHelper.IsEqual(vector.Y, panelheight, 5E-05))
                    {
                        hasTopEdgeVertex = true;
                        slotOutline[i] = new Vector3(vector.X, vector.Y + toolRadius, 0.0);
                    }
                    vector = slotOutline[i];
                    if (MathHelper.IsEqual(vector.Y, 0.0, 5E-05))
                    {
                        slotOutline[i] = new Vector3(vector.X, vector.Y - toolRadius, 0.0);
                    }
                }
                // The start is the first pushed-out vertex, with the top edge preferred when any
                // vertex lay on it, so the path begins outside the panel. If no vertex matches,
                // startIndex stays 0 and the outline is left in its order.
                if (hasTopEdgeVertex)
                {
                    for (int j = 0; j < slotOutline.Count; j++)
                    {
                        Vector3 vertex = slotOutline[j];
                        if (MathHelper.IsEqual(vertex.Y, panelheight + toolRadius, 5E-05))
                        {
                            startIndex = j;
                            break;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < slotOutline.Count; k++)
                    {
                        Vector3 vertex = slotOutline[k];
                        if (MathHelper.IsEqual(vertex.Y, 0.0 - toolRadius, 5E-05))
                        {
                            startIndex = k;
                            break;
                        }
                    }
                }
                // The rotation copies from startIndex up to the second-last vertex, then from 0
                // through startIndex, so the last vertex is skipped. With five vertices v0 to v4
                // and startIndex 2, the result is v2, v3, v0, v1, v2, which begins and ends at the
                // start vertex.
                if (startIndex > 0)
                {
                    List<Vector3> rotatedOutline = new List<Vector3>();
                    for (int l = startIndex; l < slotOutline.Count - 1; l++)
                    {
                        rotatedOutline.Add(slotOutline[l]);
                    }
                    for (int m = 0; m <= startIndex; m++)
                    {
                        rotatedOutline.Add(slotOutline[m]);
                    }
                    slotOutline = rotatedOutline;
                }
                // The outline is offset by the tool radius on crcSide. A result of one point or
                // none is treated as a failed compensation and raised as a CamException.
                List<Vector3> compensated = netMap.GeoMathUtil.PoylinePtVsDoCrc(slotOutline, crcSide, toolRadius, NceCrcApi.insert_t.Insert, false);
                if (compensated.Count <= 1)
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "SlotEdge MachinePosition", string.Empty);
                }
                double cutLengthForDiameter = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
                slotOutline = compensated;
                List<Vector3> machiningSpeedPoints = new List<Vector3>();
                if (compensated.Count > 1)
                {
                    compensated.ForEach(delegate (Vector3 p)
                    {
                        machiningSpeedPoints.Add(p);
                    });
                }


                // canReverse is false, so every depth level repeats the compensated path in the
                // same direction.
                List<MachiningSpeedPoint> machinePosForDepth = GetMachinePosForDepth(machiningSpeedPoints, paramStation, slotBase, slotTool, panelheight, false, advanceEnable, advanceSetting);
                // zComp, taken from PanelHeightComp, is added to local Y, which becomes the panel
                // Z.
                double zComp = slotBase.GetZComp(paramStation.PanelHeightComp);
                List<MachiningSpeedPoint> facePoints = new List<MachiningSpeedPoint>();
                // The depth (local Z) is measured inward from panelMinY, panelMaxY, panelMinX or
                // panelMaxX for the right, left, front and back faces. Local X becomes the
                // coordinate along the face, and local Y plus zComp becomes the panel Z. A
                // right-face point (100, 9, 5) with panelMinY 0 and zComp 0 becomes (100, 5, 9).
                foreach (MachiningSpeedPoint item in machinePosForDepth)
                {
                    if (slotBase.OperatePlane == OperatePlaneFlags.右表面)
                    {
                        facePoints.Add(new MachiningSpeedPoint(new Vector3(item.Point.X, panelMinY + item.Point.Z, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.左表面)
                    {
                        facePoints.Add(new MachiningSpeedPoint(new Vector3(item.Point.X, panelMaxY - item.Point.Z, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.前表面)
                    {
                        facePoints.Add(new MachiningSpeedPoint(new Vector3(panelMinX + item.Point.Z, item.Point.X, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.后表面)
                    {
                        facePoints.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - item.Point.Z, item.Point.X, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else
                    {
                        facePoints.Add(item);
                    }
                }
                return facePoints;
            }
            // With no break-out the slot is closed within the face, so the finish contour is the
            // outline offset by a full tool radius. It must come back with at least two points.
            List<Vector3> finishContour = netMap.GeoMathUtil.PoylinePtVsDoCrc(slotOutline, crcSide, toolRadius, NceCrcApi.insert_t.Insert, false);
            if (finishContour.Count <= 1)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "SlotEdge MachinePosition", string.Empty);
            }
            addLeadInOut = true;
            // ptCrc is the centre of the outline's bounding box, taken before compensation. It is
            // used for the lead-in and lead-out points added after the passes.
            ptCrc.X = (slotOutline.Min((Vector3 o) => o.X) + slotOutline.Max((Vector3 o) => o.X)) * 0.5;
            ptCrc.Y = (slotOutline.Min((Vector3 o) => o.Y) + slotOutline.Max((Vector3 o) => o.Y)) * 0.5;


            // clearingBudget is innerRadius times (1 - 1/√2), minus the tool diameter, and
            // clearing rings are added only while it stays positive. With InnerToolDiameter 60 and
            // a 6 tool it is 30 - 21.21 - 6 = 2.79, so a step of 2.79 or more adds exactly one
            // ring. With InnerToolDiameter 40 it is negative, and only the finish contour is cut.
            double clearingBudget = innerRadius - innerRadius / Math.Sqrt(2.0) - diameter;
            double cutLengthForDiameter2 = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
            List<List<Vector3>> clearingPasses = new List<List<Vector3>>();
            slotOutline = finishContour;
            // passesLeft caps the loop at 100 rings. The loop also ends when an offset collapses
            // to one point or none, and that collapsed result is not kept.
            int passesLeft = 100;
            while (passesLeft > 0 && clearingBudget > 0.0)
            {
                // Each ring offsets the previous ring, not the finish contour, by the step from
                // GetCutLengthForDiameter on the same compensation side.
                slotOutline = netMap.GeoMathUtil.PoylinePtVsDoCrc(slotOutline, crcSide, cutLengthForDiameter2, NceCrcApi.insert_t.Insert, false);
                if (slotOutline.Count <= 1)
                {
                    break;
                }
                clearingPasses.Add(slotOutline);
                clearingBudget -= cutLengthForDiameter2;
                passesLeft--;
            }

            // The rings and the finish contour are joined into one point list. Within a depth
            // level, the move from one ring to the next is therefore an ordinary LOAD point.
            List<Vector3> machiningSpeedPoints2 = new List<Vector3>();
            if (clearingPasses.Count > 0)
            {
                // The offsets are built outward-in from the finish contour. Reversing them cuts
                // the innermost ring first, so finishContour, the finish contour, is appended last.
                clearingPasses.Reverse();
                for (int n = 0; n < clearingPasses.Count; n++)
                {
                    clearingPasses[n].ForEach(delegate (Vector3 p)
                    {
                        machiningSpeedPoints2.Add(p);
                    });
                }
            }
            if (finishContour.Count > 1)
            {
                finishContour.ForEach(delegate (Vector3 p)
                {
                    machiningSpeedPoints2.Add(p);
                });
            }

            // The depth levels are built with canReverse false, so each level runs the rings and
            // then the finish contour in the same order.
            List<MachiningSpeedPoint> pathPoints = GetMachinePosForDepth(machiningSpeedPoints2, paramStation, slotBase, slotTool, panelheight, false, advanceEnable, advanceSetting);
            double zComp2 = slotBase.GetZComp(paramStation.PanelHeightComp);
            // hingeOffset is non-zero only for a side slot whose source is a CDoorHingeParam of
            // type 暗铰链. It is added along the depth axis, in the same direction as the depth, for
            // every point.
            double hingeOffset = 0.0;
            if (SourceObject != null && SourceObject.ParamSourceObj != null)
            {
                if (SourceObject.ParamSourceObj is CDoorHingeParam)
                {
                    CDoorHingeParam cDoorHingeParam = SourceObject.ParamSourceObj as CDoorHingeParam;
                    if (cDoorHingeParam.HingeType == HingeTypeEnum.暗铰链 && slotBase.IsSide)
                    {
                        hingeOffset = cDoorHingeParam.OffsetDistance;
                    }
                }
            }
            // Lead points are added once around the whole multi-level path, before face mapping.
            // The lead-in lies half a diameter from the first point along the direction set by
            // ptCrc, at the first level's Z. The lead-out is placed the same way from the last
            // point, at the last level's Z. The lead-in copies the first point's SpeedType with
            // CanXYZGanged false, and the lead-out uses the constructor's defaults.
            if (addLeadInOut && pathPoints.Count > 0)
            {
                Vector3 firstPoint = pathPoints[0].Point;
                SpeedType speedType = pathPoints[0].SpeedType;
                Vector3 lastPoint = pathPoints[pathPoints.Count - 1].Point;
                Vector2 leadOutPos = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(lastPoint.X, lastPoint.Y), new Vector2(ptCrc.X, ptCrc.Y), diameter * 0.5);
                Vector3 leadOutPoint = new Vector3(leadOutPos.X, leadOutPos.Y, lastPoint.Z);
                pathPoints.Add(new MachiningSpeedPoint(leadOutPoint));
                Vector2 leadInPos = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(firstPoint.X, firstPoint.Y), new Vector2(ptCrc.X, ptCrc.Y), diameter * 0.5);
                Vector3 leadInPoint = new Vector3(leadInPos.X, leadInPos.Y, firstPoint.Z);
                pathPoints.Insert(0, new MachiningSpeedPoint(leadInPoint, speedType, false));
            }
            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
            // This is the same face mapping as the break-out branch, plus hingeOffset along the
            // depth axis. Top and bottom slots pass through unchanged.
            foreach (MachiningSpeedPoint pathPoint in pathPoints)
            {
                if (slotBase.OperatePlane == OperatePlaneFlags.右表面)
                {
                    result.Add(new MachiningSpeedPoint(new Vector3(pathPoint.Point.X, panelMinY + pathPoint.Point.Z + hingeOffset, pathPoint.Point.Y + zComp2), pathPoint.SpeedType, pathPoint.CanXYZGanged));
                }
                else if (slotBase.OperatePlane == OperatePlaneFlags.左表面)
                {
                    result.Add(new MachiningSpeedPoint(new Vector3(pathPoint.Point.X, panelMaxY - pathPoint.Point.Z - hingeOffset, pathPoint.Point.Y + zComp2), pathPoint.SpeedType, pathPoint.CanXYZGanged));
                }
                else if (slotBase.OperatePlane == OperatePlaneFlags.前表面)
                {
                    result.Add(new MachiningSpeedPoint(new Vector3(panelMinX + pathPoint.Point.Z + hingeOffset, pathPoint.Point.X, pathPoint.Point.Y + zComp2), pathPoint.SpeedType, pathPoint.CanXYZGanged));
                }
                else if (slotBase.OperatePlane == OperatePlaneFlags.后表面)
                {
                    result.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - pathPoint.Point.Z - hingeOffset, pathPoint.Point.X, pathPoint.Point.Y + zComp2), pathPoint.SpeedType, pathPoint.CanXYZGanged));
                }
                else
                {
                    result.Add(pathPoint);
                }
            }
            return result;
        }
        /// <summary>
        /// 获得线条的外面
        /// </summary>
        private static List<OperatePlaneFlags> GetOutFaceForSlot(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelheight)
        {
            // halfWidth is half the slot width. A slot whose edge lands within 0.1 of a panel boundary
            // is treated as opening onto that face.
            double halfWidth = slotBase.Width * 0.5;
            // Only StartPoint is compared with the panel bounds, with a 0.1 tolerance; EndPoint is
            // used only to tell which way the slot runs.
            List<OperatePlaneFlags> outFaces = new List<OperatePlaneFlags>();
            // A top or bottom slot running along Y (equal X at both ends) is checked against the X
            // bounds, giving 后表面 at panelMaxX and 前表面 at panelMinX. One running along X is checked
            // against the Y bounds, giving 左表面 and 右表面. A diagonal slot gets no faces, and a slot
            // spanning the whole width gets both.
            if (slotBase.OperatePlane == OperatePlaneFlags.上表面 || slotBase.OperatePlane == OperatePlaneFlags.下表面)
            {
                if (MathHelper.IsEqual(slotBase.StartPoint.X, slotBase.EndPoint.X, 0.1))
                {
                    if (MathHelper.IsEqual(slotBase.StartPoint.X + halfWidth, panelMaxX, 0.1))
                    {
                        outFaces.Add(OperatePlaneFlags.后表面);
                    }
                    if (MathHelper.IsEqual(slotBase.StartPoint.X - halfWidth, panelMinX, 0.1))
                    {
                        outFaces.Add(OperatePlaneFlags.前表面);
                    }
                }
                else if (MathHelper.IsEqual(slotBase.StartPoint.Y, slotBase.EndPoint.Y, 0.1))
                {
                    if (MathHelper.IsEqual(slotBase.StartPoint.Y + halfWidth, panelMaxY, 0.1))
                    {
                        outFaces.Add(OperatePlaneFlags.左表面);
                    }
                    if (MathHelper.IsEqual(slotBase.StartPoint.Y - halfWidth, panelMinY, 0.1))
                    {
                        outFaces.Add(OperatePlaneFlags.右表面);
                    }
                }
            }
            else
            {
                  // Side slots are checked against the panel thickness: Z ± halfWidth landing on
                  // panelheight gives 上表面, and landing on 0 gives 下表面. A StartPoint Z of 15 with
                  // width 6 on an 18 panel touches the top.
                  if (MathHelper.IsEqual(slotBase.StartPoint.Z + halfWidth, panelheight, 0.1))
                {
                    outFaces.Add(OperatePlaneFlags.上表面);
                }
                if (MathHelper.IsEqual(slotBase.StartPoint.Z - halfWidth, 0.0, 0.1))
                {
                    outFaces.Add(OperatePlaneFlags.下表面);
                }
            }
            return outFaces;
        }

        /// <summary>
        /// Stacks the 2D path at successive depths and returns all levels in one list. At each
        /// level the first point is SpeedType.LINE and the rest are LOAD, so each level's entry is
        /// marked on its first point.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachinePosForDepth(List<Vector3> machiningSpeedPoints, Model.GlobalProcessParamUtil paramStation, CBaseSlot slotBase, CTool slotTool, double panelheight, bool canReverse, bool advanceEnable = false, AdvanceSettingEntity advanceSetting = null)
        {
            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
            // isInnerSlot is false only for top and bottom slots, and it only affects
            // GetCutDepthForTool.
            bool isInnerSlot = true;
            if (slotBase.OperatePlane == OperatePlaneFlags.上表面 || slotBase.OperatePlane == OperatePlaneFlags.下表面)
            {
                isInnerSlot = false;
            }
            double levelDepth = 0.0;
            double cutDepthForTool = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation, isInnerSlot, false, advanceEnable, advanceSetting);
            double newCutDeepth = cutDepthForTool;
            // FirstMachingDepth replaces the first step only when advanced settings are on and it
            // lies strictly between 0 and SingleMaxMachingDepth.
            if (advanceEnable && advanceSetting != null && advanceSetting.FirstMachingDepth > 0.0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                newCutDeepth = advanceSetting.FirstMachingDepth;
            }

            double depth = slotBase.Depth;
            // A depth at or below the first step gives one level, and that level is clamped to the
            // slot depth.
            int levelCount = 1;
            if (depth > newCutDeepth)
            {
                // The first step may use the shallower FirstMachingDepth, and every later step
                // uses the tool's cut depth. With depth 18, first step 5 and step 6: 1 + ceil(13 /
                // 6) = 4 levels at 5, 11, 17 and 18. The last level is clamped to the depth.
                levelCount += (int)Math.Ceiling((depth - newCutDeepth) / cutDepthForTool);
            }
            for (int i = 0; i < levelCount; i++)
            {
                if (i == 0)
                {
                    levelDepth += newCutDeepth;
                }
                else
                {
                    levelDepth += cutDepthForTool;
                }
                if (levelDepth > depth)
                {
                    levelDepth = depth;
                }
                // Top-face levels are measured down from panelheight, so level depth 5 on an 18
                // panel gives Z 13. Every other plane uses the level depth itself as Z.
                Vector3 depthOffset = (slotBase.OperatePlane == OperatePlaneFlags.上表面) ? new Vector3(0.0, 0.0, panelheight - levelDepth) : new Vector3(0.0, 0.0, levelDepth);
                // With canReverse, the passed list itself is reversed on each level after the
                // first, so levels alternate direction. The caller's list is left reversed after
                // an odd number of reversals.
                if (canReverse && i > 0)
                {
                    machiningSpeedPoints.Reverse();
                }

                for (int j = 0; j < machiningSpeedPoints.Count; j++)
                {
                    if (j == 0)
                    {
                        result.Add(new MachiningSpeedPoint(machiningSpeedPoints[j] + depthOffset, SpeedType.LINE));
                    }
                    else
                    {
                        result.Add(new MachiningSpeedPoint(machiningSpeedPoints[j] + depthOffset, SpeedType.LOAD));
                    }
                }
            }
            return result;
        }
    }
}
