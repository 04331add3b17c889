/*
 * Builds the cutter paths for a small three-position ox-horn door handle cut into a panel.
 * GetMachingPoints reads machineStyle and hands off to one of three builders: clear edge (spot
 * points along one contour), narrow (stepped passes on one contour) or wide (stepped passes on a
 * back-side contour, checked against the narrow contour). Each builder takes a contour from
 * GetVertexesFromParam, turns it anticlockwise, extends it toward the panel edges and offsets it
 * by the tool radius. It then turns the result into machining points at depth and rotates them
 * back to camParamSource.Direction. All of them read the shared fields handleTool, paramStation,
 * doorhandleBase and camParamSource, and they expect CheckParamHasValue to have run first.
 */
using netCore.netMap;
using netCore.RotatePanel;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obledex.Phoenix.Localization;
using netModel.netHole;
using static netCore.MachinePoints.HandlesCommonUtil;
using CrcType = NceCrcHelper.NceCrcApi.crc_t;

namespace netCore.MachinePoints.DoorHandle
{
    [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    public class OxHornSmallThreePos : BaseHandlePos
    {
        /// <summary>
        /// Chooses the path builder from machineStyle. A style that matches none of the three
        /// branches gets an empty list rather than an exception, so callers must be ready for zero
        /// points.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Runs before any geometry is built, so every builder below can read the handle
            // parameters without checking them again.
            CheckParamHasValue();
            if (machineStyle == MachineStyleEnum.DrillingElseNone)
            {
                return GetMachingPointsClearEdge();
            }

            // The open-with-single-narrow style is cut exactly like the plain narrow style.
            if (machineStyle == MachineStyleEnum.DrillingNarrow || machineStyle == MachineStyleEnum.DrillingOpenWithSingleNarrow)
            {
                return GetMachingPointsNarrow();
            }

            // The open-with-single-wide style is cut exactly like the plain wide style.
            if (machineStyle == MachineStyleEnum.DrillingWide || machineStyle == MachineStyleEnum.DrillingOpenWithSingleWide)
            {
                return GetMachingPointsWide();
            }

            return new List<MachiningSpeedPoint>();
        }

        /// <summary>
        /// Supplies the back-side contour of the handle from tempParam and tempPanel.
        /// GetMachingPointsWide calls it and uses its output as the wide contour that it cuts.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            return GetOxhornTwoFromParamInBack(tempParam, tempPanel, styleEnum, handleVertexType);
        }

        #region Narrow

        /// <summary>
        /// Cuts the narrow handle hole. It first offsets the contour once by the tool radius to get
        /// the outer tool-center path. It then offsets that path inward again and again by at most
        /// cutlength, and records each inner pass in tuoQiDaoLu. Stepping stops once the material
        /// left toward the side is too thin to be worth another pass.
        /// </summary>
        public List<MachiningSpeedPoint> GetMachingPointsNarrow()
        {
            //获取锁孔关键位置
            var result = GetVertexesFromParam(true, MachineStyleEnum.DrillingNarrow, HandleViewType.NarrowSideHole);
            // The LwPolyline vertices are turned into a plain point list, because the orientation
            // test, the extensions and the offsets below all work on that list.
            var vList = GeoMapHelper.LwPolylineToPolyline(result.Item2, false, true);
            var tempPanel = result.Item1;
            var tempParam = result.Item3;

            var panelMaxX = tempPanel.MaxX;
            var panelMinX = tempPanel.MinX;
            var panelMaxY = tempPanel.MaxY;
            var panelMinY = tempPanel.MinY;

            // Every contour is forced anticlockwise before it is offset. This makes each
            // PoylinePtVsDoCrc call that follows start from the same winding.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vList))
            {
                vList.Reverse();
            }
            var toolLenHandleNarrow = handleTool.Diameter;
            var toolLenHandleNarrowHalf = toolLenHandleNarrow * 0.5;
            var depthHandle = tempParam.Depth;
            var operateFaceHandle = tempParam.Direction;
            var curFace = tempParam.CurFace;

            // safevalue, the side-avoid distance plus the tool radius, is set aside here and used
            // at the end to push the approach and retreat points clear of the panel.
            var sideAvoidH = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            var safevalue = sideAvoidH + toolLenHandleNarrowHalf;
            // Both extension calls get vList and return nothing that is used, so they are called
            // for their effect on vList. The line-extension pass runs first and the
            // rotate-extension pass second.
            DeviceHelper.GetExtendMillingVertexByDistance(vList, sideAvoidH, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoC2PLineExtend, false, OperatePlaneFlags.Up);
            DeviceHelper.GetExtendMillingVertexByDistance(vList, sideAvoidH, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoRotateExtend, false, OperatePlaneFlags.Up);

            // cutlength is the largest step between passes. When HandleToolMaxFeedLength is
            // positive and smaller, it caps the step. For example, a computed length of 12 with a
            // maximum feed of 8 gives 8, while a maximum feed of 0 leaves 12.
            var cutlength = CommonPosUtil.GetCutLengthForDiameter(toolLenHandleNarrow, paramStation.SlotToolSpacing, false);
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < cutlength)
            {
                cutlength = paramStation.HandleToolMaxFeedLength;
            }
            //生成刀路
            List<List<Vector3>> tuoQiDaoLu = new List<List<Vector3>>();
            // Offsetting the contour by half the tool diameter gives the path of the tool center.
            // That path is the outer pass, and later passes are stepped inward from it.
            List<Vector3> narrowHoleVertex = vList.PoylinePtVsDoCrc(CrcType.CRC_SMART, toolLenHandleNarrow / 2);
            var clockWiseNarrow = narrowHoleVertex;
            var directionlist = new List<OperatePlaneFlags>();
            directionlist.Add(tempParam.Direction);
            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> rangeMiddleList = null;

            List<MachiningSpeedPoint> poslist;
            // An offset that collapses to zero or one point means the tool cannot fit. That case
            // goes to the exception in the else branch.
            if (clockWiseNarrow.Count > 1)
            {
                #region 特殊钻盲孔，通边钻孔

                var d = 0.0;
                // cpacity is the clear-edge thickness. It is checked below against how far the
                // hole reaches from the operating side.
                var cpacity = CommonHelper.GetClearEdgeThickness(tempParam, handleTool, paramStation);
                d = toolLenHandleNarrow * 0.5;
                Dictionary<OperatePlaneFlags, double> dirDic = new Dictionary<OperatePlaneFlags, double>();
                dirDic.Add(OperatePlaneFlags.Up, toolLenHandleNarrowHalf);
                // The distance is measured on the offset points after they are clipped to the
                // panel range with a radius margin. It is taken toward the side chosen by the
                // operating face.
                var narrowDistanceToSide =
                    DeviceHelper.GetDistanceToSideMax(GetPointsInPanelRange(narrowHoleVertex, panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf),
                        operateFaceHandle,
                        panelMaxX, panelMinX, panelMaxY, panelMinY);
                // d starts as the tool radius. Passes are attempted only when the reach plus the
                // radius is positive.
                if (narrowDistanceToSide + d > 0)
                {
                    #region 锁孔刀路

                    // When the hole reaches further than a positive clear-edge thickness, the
                    // middle ranges are computed from points clipped with the larger side-avoid
                    // margin. The rangeOffset they return by reference lowers d. For example, a
                    // radius of 6 with rangeOffset 2 gives d = 4, and the step rule below then
                    // stops at the first short step.
                    if (cpacity > 0 && narrowDistanceToSide > cpacity)
                    {
                        double rangeOffset = 0;
                        dirDic.Clear();
                        dirDic.Add(OperatePlaneFlags.Up, sideAvoidH + toolLenHandleNarrowHalf);
                        var pointsInRange = GetPointsInPanelRange(narrowHoleVertex, panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf);
                        rangeMiddleList = HandlesCommonUtil.GetRangeListTuple(tempParam, handleTool, paramStation, pointsInRange, tempPanel, tempParam.Direction, ref rangeOffset);
                        d = toolLenHandleNarrowHalf - rangeOffset;
                    }

                    // The loop is capped at 100 passes, so it ends even if the offsets never
                    // shrink the contour.
                    int i = 100;

                    var narrowHoleVertexTemp = new List<Vector3>();
                    dirDic.Clear();
                    dirDic.Add(OperatePlaneFlags.Up, toolLenHandleNarrowHalf);
                    // Each pass replaces clockWiseNarrow with a deeper offset. The loop runs only
                    // while that contour still has more than two points.
                    while (i > 0 && clockWiseNarrow.Count > 2)
                    {
                        i--;
                        var tempoffset = cutlength;
                        bool toCount = false;
                        narrowDistanceToSide =
                            DeviceHelper.GetDistanceToSideMax(clockWiseNarrow, operateFaceHandle, panelMaxX, panelMinX, panelMaxY, panelMinY);
                        // A full cutlength step is taken while the reach plus d is at least
                        // cutlength. Below that, the loop stops if d was lowered, if the reach is
                        // under half a cutlength, or if almost nothing is left (5e-05). Otherwise
                        // the step equals the reach. For example, with cutlength 10 and radius 3,
                        // a reach of 6 gives 9 < 10 and 6 ≥ 5, so the step is 6.
                        if (narrowDistanceToSide + d >= cutlength)
                        {
                            tempoffset = cutlength;
                        }
                        else if (narrowDistanceToSide + d < cutlength && narrowDistanceToSide + d > 5e-05)
                        {
                            if (d < toolLenHandleNarrowHalf)
                            {
                                toCount = true;
                            }
                            else if (narrowDistanceToSide < cutlength * 0.5)
                            {
                                toCount = true;
                            }
                            else
                            {
                                tempoffset = narrowDistanceToSide;
                            }
                        }
                        else
                        {
                            toCount = true;
                        }

                        if (toCount)
                        {
                            break;
                        }

                        // If the full step collapses the contour to one point or none, the offset
                        // is tried again with half the step before the pass is given up.
                        narrowHoleVertexTemp =
                            clockWiseNarrow.PoylinePtVsDoCrc(CrcType.CRC_SMART, tempoffset);
                        if (narrowHoleVertexTemp.Count <= 1)
                        {
                            narrowHoleVertexTemp =
                                clockWiseNarrow.PoylinePtVsDoCrc(CrcType.CRC_SMART, tempoffset * 0.5);
                        }

                        // An accepted offset becomes the new working contour. Its points are
                        // clipped to the panel range with a radius margin and stored as one pass.
                        if (narrowHoleVertexTemp.Count > 1)
                        {
                            clockWiseNarrow = narrowHoleVertexTemp;
                            List<Vector3> pointsInRange1 = GetPointsInPanelRange(clockWiseNarrow,
                                panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf);
                            if (narrowHoleVertexTemp.Count > 1)
                            {
                                clockWiseNarrow = narrowHoleVertexTemp;
                                tuoQiDaoLu.Add(pointsInRange1);
                            }
                        }
                        else if (narrowHoleVertexTemp.Count == 1)
                        {
                            break;
                        }
                        // The reach is measured again after the step with the same thresholds, but
                        // without the check on d. This stops the loop before the next pass when
                        // less than half a cutlength is left.
                        narrowDistanceToSide =
                            DeviceHelper.GetDistanceToSideMax(clockWiseNarrow, operateFaceHandle,
                                panelMaxX, panelMinX, panelMaxY, panelMinY);
                        toCount = false;
                        if (narrowDistanceToSide + d >= cutlength)
                        {
                        }
                        else if (narrowDistanceToSide + d < cutlength && narrowDistanceToSide + d > 5e-05)
                        {
                            if (narrowDistanceToSide < cutlength * 0.5)
                            {
                                toCount = true;
                            }
                        }
                        else
                        {
                            toCount = true;
                        }
                        if (toCount)
                        {
                            break;
                        }
                    }
                    #endregion
                }

                // The outer path is clipped last, with a side-avoid-plus-radius margin, which is
                // wider than the radius margin used for the inner passes.
                if (narrowHoleVertex.Count > 1)
                {
                    dirDic.Clear();
                    dirDic.Add(OperatePlaneFlags.Up, sideAvoidH + toolLenHandleNarrow * 0.5);
                    narrowHoleVertex = GetPointsInPanelRange(narrowHoleVertex,
                        panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf);
                }
                #endregion
            }
            else
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow",
                    String.Empty);
            }

            // The outer path, the stepped passes and any middle ranges are combined into machining
            // points at the handle depth on curFace.
            poslist = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, tempParam, paramStation, narrowHoleVertex,
                tuoQiDaoLu, curFace, depthHandle, tempPanel, handleTool, null, rangeMiddleList, OperatePlaneFlags.Up, 0, 0);
            // A result with no points is treated as a tool-position error instead of being
            // returned empty.
            if (poslist.Count <= 0)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points",
                      String.Empty);
            }
            //铣刀特有，首次落刀下去
            var upSafep = poslist.First().Point;
            // The first and last cutting points are moved out by safevalue in tempParam.Direction,
            // which gives an approach point before the cut and a retreat point after it.
            var downSafep = poslist.Last().Point;

            downSafep = CommonPosUtil.GetSafePositionForFeedBackTool(downSafep, panelMaxX, panelMinX, panelMaxY,
                panelMinY, safevalue, tempParam.Direction);
            upSafep = CommonPosUtil.GetSafePositionForFeedBackTool(upSafep, panelMaxX, panelMinX, panelMaxY,
                panelMinY, safevalue, tempParam.Direction);

            // The approach point is added only when it differs from the first cutting point by
            // more than a 0.1 tolerance. The retreat point is always appended.
            if (!poslist.First().Point.Equals(upSafep, 0.1))
            {
                poslist.Insert(0, new MachiningSpeedPoint(upSafep, SpeedType.Normal));
            }
            poslist.Add(new MachiningSpeedPoint(downSafep, SpeedType.Normal));

            // The points were built for the Normal orientation. They are rotated into
            // camParamSource.Direction only when that direction is something else.
            if (camParamSource.Direction != OperatePlaneFlags.Normal)
            {
                var rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Normal, camParamSource.Direction);
                poslist = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, tempPanel, poslist).Item2;
            }
            return poslist;
        }

        #endregion

        /// <summary>
        /// Cuts the wide handle hole. The narrow-side contour is used only as a limit, and the
        /// actual cuts come from the back-side contour. The wide contour is stepped inward by
        /// cutlength, and each new offset is compared with the clipped narrow contour to decide
        /// whether it becomes a pass or ends the stepping. Slot side extensions are merged in
        /// before the safe points are added.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsWide()
        {
            List<MachiningSpeedPoint> result;

            //获取锁孔关键位置
            var narrowVertexesResult = GetVertexesFromParam(true, MachineStyleEnum.DrillingNarrow, HandleViewType.NarrowSideHole);
            var vList = GeoMapHelper.LwPolylineToPolyline(narrowVertexesResult.Item2, false, true);

            var tempPanel = narrowVertexesResult.Item1;
            var tempParam = narrowVertexesResult.Item3;

            // The back-side contour is requested with the wide style, but with the same view type
            // as the narrow contour. This keeps the two contours in one frame for the distance and
            // intersection tests below.
            var vListBack = GeoMapHelper.LwPolylineToPolyline(GetVertexesFromBackSide(tempPanel, tempParam, MachineStyleEnum.DrillingWide, HandleViewType.NarrowSideHole), false, true);

            var thickness = tempPanel.Thickness;

            double panelMaxX = tempPanel.MaxX;
            double panelMinX = tempPanel.MinX;
            double panelMaxY = tempPanel.MaxY;
            double panelMinY = tempPanel.MinY;

            var length = tempPanel.Length;

            if (!GeoMathUtil.IsPolygonAntiClockWise(vList))
            {
                vList.Reverse();
            }
            // Both contours are made anticlockwise, so their offsets start from the same winding
            // and can be compared directly.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vListBack))
            {
                vListBack.Reverse();
            }
            var toolLenHandleNarrow = handleTool.Diameter;
            var toolLenHandleNarrowHalf = toolLenHandleNarrow * 0.5;
            var depthHandle = tempParam.Depth;
            var operateFaceHandle = tempParam.Direction;
            var curFace = tempParam.CurFace;

            var sideAvoidH = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            var safevalue = sideAvoidH + toolLenHandleNarrowHalf;
            //窄边
            DeviceHelper.GetExtendMillingVertexByDistance(vList, sideAvoidH, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoC2PLineExtend, false, OperatePlaneFlags.Up);
            DeviceHelper.GetExtendMillingVertexByDistance(vList, sideAvoidH, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoRotateExtend, false, OperatePlaneFlags.Up);
            //宽边
            DeviceHelper.GetExtendMillingVertexByDistance(vListBack, sideAvoidH, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoC2PLineExtend, false, OperatePlaneFlags.Up);
            DeviceHelper.GetExtendMillingVertexByDistance(vListBack, sideAvoidH, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoRotateExtend, false, OperatePlaneFlags.Up);

            var cutlength = CommonPosUtil.GetCutLengthForDiameter(toolLenHandleNarrow, paramStation.SlotToolSpacing, false);
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < cutlength)
            {
                cutlength = paramStation.HandleToolMaxFeedLength;
            }
            //生成刀路
            List<List<Vector3>> tuoQiDaoLu = new List<List<Vector3>>();
            List<Vector3> narrowHoleVertex = vList.PoylinePtVsDoCrc(CrcType.CRC_SMART, toolLenHandleNarrow / 2);
            List<Vector3> wideHoleVertex = vListBack.PoylinePtVsDoCrc(CrcType.CRC_SMART, toolLenHandleNarrow / 2);
            // Stepping starts from the offset wide contour. The offset narrow contour is never
            // stepped; it only serves as the limit.
            var clockWiseNarroPoints = wideHoleVertex;
            var directionlistHandle = new List<OperatePlaneFlags>();
            directionlistHandle.Add(tempParam.Direction);
            // toolDistance here does the job that d does in the narrow method, but it stays at the
            // radius for the whole loop.
            var toolDistance = toolLenHandleNarrow * 0.5;
            Dictionary<OperatePlaneFlags, double> dirDic = new Dictionary<OperatePlaneFlags, double>();
            dirDic.Add(OperatePlaneFlags.Up, toolLenHandleNarrowHalf);
            if (clockWiseNarroPoints.Count > 1 && narrowHoleVertex.Count > 1)
            {
                var tempDistanceWide =
                            DeviceHelper.GetDistanceToSideMax(GetPointsInPanelRange(wideHoleVertex,
                            panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf), operateFaceHandle,
                                panelMaxX, panelMinX, panelMaxY, panelMinY);
                // temdistanceNarrow starts at minus the radius and is replaced by the reach of the
                // clipped narrow contour. The reach of each new wide offset is compared with it.
                double temdistanceNarrow = -toolDistance;
                var narrowPointsInRange = new List<Vector3>();
                if (wideHoleVertex.Count > 1)
                {
                    narrowPointsInRange = GetPointsInPanelRange(narrowHoleVertex,
                        panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf);
                    temdistanceNarrow = DeviceHelper.GetDistanceToSideMax(narrowPointsInRange, operateFaceHandle, panelMaxX, panelMinX, panelMaxY, panelMinY);
                }
                double distance = tempDistanceWide; //初始距离
                if (distance + toolDistance > 0)
                {
                    int i = 100;

                    while (i > 0 && clockWiseNarroPoints.Count > 2)
                    {
                        i--;
                        var tempoffset = cutlength;

                        bool toCount = false;
                        distance =
                            DeviceHelper.GetDistanceToSideMax(clockWiseNarroPoints, operateFaceHandle,
                                panelMaxX, panelMinX, panelMaxY, panelMinY);
                        // Uses the same step rule as the narrow method, minus the check on a
                        // lowered d. With cutlength 10 and toolDistance 3, a reach of 8 gives a
                        // full step of 10, and a reach of 4 stops the loop because 4 is under half
                        // of 10.
                        if (distance + toolDistance >= cutlength)
                        {
                            tempoffset = cutlength;
                        }
                        else if (distance + toolDistance < cutlength && distance + toolDistance > 5e-05)
                        {
                            if (distance < cutlength * 0.5)
                            {
                                toCount = true;
                            }
                            else
                            {
                                tempoffset = distance;
                            }
                        }
                        else
                        {
                            toCount = true;
                        }

                        if (toCount)
                        {
                            break;
                        }

                        var narrowHoleVertexTemp = clockWiseNarroPoints.PoylinePtVsDoCrc(CrcType.CRC_SMART, tempoffset);
                        if (narrowHoleVertexTemp.Count <= 1)
                        {
                            narrowHoleVertexTemp =
                                clockWiseNarroPoints.PoylinePtVsDoCrc(CrcType.CRC_SMART, tempoffset * 0.5);
                        }

                        if (narrowHoleVertexTemp.Count > 1)
                        {
                            clockWiseNarroPoints = narrowHoleVertexTemp;
                            List<Vector3> pointsInRange1 = GetPointsInPanelRange(clockWiseNarroPoints,
                                panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf);
                            // The narrow-contour test applies only when both the offset and the
                            // clipped narrow contour have at least two points. Otherwise the
                            // offset simply becomes the working contour and no pass is stored.
                            if (narrowHoleVertexTemp.Count > 1 && narrowPointsInRange.Count > 1)
                            {
                                var wideDistance = DeviceHelper.GetDistanceToSideMax(narrowHoleVertexTemp, operateFaceHandle,
                                    panelMaxX, panelMinX, panelMaxY, panelMinY);
                                // An offset whose reach matches the narrow reach exactly is
                                // accepted only under two conditions. The handle Length must
                                // exceed NarrowLength plus one cutlength, and the reach must be
                                // more than the tool radius.
                                if (wideDistance == temdistanceNarrow && tempParam.Length > tempParam.NarrowLength + cutlength && wideDistance > toolLenHandleNarrow * 0.5)
                                {
                                    clockWiseNarroPoints = narrowHoleVertexTemp;
                                    tuoQiDaoLu.Add(pointsInRange1);
                                }
                                else
                                {
                                    // When the offset does not cross the narrow contour, it is
                                    // still accepted unless the narrow contour reaches further
                                    // toward the side, in which case stepping ends.
                                    var ab = GeoMathUtil.LineIntersectContainTerminal(narrowHoleVertexTemp, narrowPointsInRange);
                                    if (ab.Count == 0)
                                    {
                                        if (temdistanceNarrow > wideDistance)
                                        {
                                            break;
                                        }
                                        clockWiseNarroPoints = narrowHoleVertexTemp;
                                        tuoQiDaoLu.Add(pointsInRange1);
                                    }
                                    else
                                    {
                                        // When the reaches are equal and the offset crosses the
                                        // narrow contour, stepping ends if every crossing lies at
                                        // that reach from the operating side, within 5e-05. For
                                        // the Normal face the distance is measured from MaxY: with
                                        // MaxY 600 and reach 20, a crossing at Y 580 counts.
                                        if (temdistanceNarrow == wideDistance)
                                        {
                                            bool all = false;
                                            if (operateFaceHandle == OperatePlaneFlags.Normal)
                                            {
                                                all = ab.All((o) => GeoMathUtil.CompareDouble(panelMaxY - o.Item2.Y, temdistanceNarrow, 5e-05));
                                            }
                                            else if (operateFaceHandle == OperatePlaneFlags.North)
                                            {
                                                all = ab.All((o) => GeoMathUtil.CompareDouble(o.Item2.Y - panelMinY, temdistanceNarrow, 5e-05));
                                            }
                                            else if (operateFaceHandle == OperatePlaneFlags.West)
                                            {
                                                all = ab.All((o) => GeoMathUtil.CompareDouble(o.Item2.X - panelMinX, temdistanceNarrow, 5e-05));
                                            }
                                            else if (operateFaceHandle == OperatePlaneFlags.East)
                                            {
                                                all = ab.All((o) => GeoMathUtil.CompareDouble(panelMaxX - o.Item2.X, temdistanceNarrow, 5e-05));
                                            }

                                            if (all)
                                            {
                                                break;
                                            }
                                        }
                                        // A crossing offset that fails the all-on-the-side test is
                                        // kept as the working contour and stored as a pass.
                                        clockWiseNarroPoints = narrowHoleVertexTemp;
                                        tuoQiDaoLu.Add(pointsInRange1);
                                    }
                                }
                            }
                        }
                        else if (narrowHoleVertexTemp.Count == 1)
                        {
                            break;
                        }

                        distance =
                            DeviceHelper.GetDistanceToSideMax(clockWiseNarroPoints, operateFaceHandle,
                                panelMaxX, panelMinX, panelMaxY, panelMinY);
                        toCount = false;
                        if (distance + toolDistance >= cutlength)
                        {
                        }
                        else if (distance + toolDistance < cutlength && distance + toolDistance > 5e-05)
                        {
                            if (distance < cutlength * 0.5)
                            {
                                toCount = true;
                            }
                        }
                        else
                        {
                            toCount = true;
                        }
                        if (toCount)
                        {
                            break;
                        }
                    }
                }

                // As in the narrow method, the outer wide path is clipped with the wider
                // side-avoid-plus-radius margin.
                if (wideHoleVertex.Count > 1)
                {
                    dirDic.Clear();
                    dirDic.Add(OperatePlaneFlags.Up, sideAvoidH + toolLenHandleNarrowHalf);
                    wideHoleVertex = GetPointsInPanelRange(wideHoleVertex,
                         panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf);
                }
            }
            else
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow",
                    String.Empty);
            }

            // The wide outer path and its passes are turned into points. An empty list and a null
            // take the place of the extra points and middle ranges used by the narrow method.
            result = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, tempParam, paramStation, wideHoleVertex,
                tuoQiDaoLu, curFace, depthHandle, tempPanel, handleTool, new List<Vector3>(), null, OperatePlaneFlags.Up, 0, 0);

            if (result.Count > 0)
            {
                // Slot side extensions are added only when the extension is active and its length,
                // thickness and width are all positive. Each set of slot points is merged into
                // result one after another.
                if (tempParam.SlotSideExtendIsActive
                    && tempParam.SlotSideLengthExtend > 0
                    && tempParam.SlotSideThicknessExtend > 0
                    && tempParam.SlotSideWidthExtend > 0
                    && result.Count > 0)
                {
                    //刀路点集
                    var slotPositions = HandlesCommonUtil.GetSlotSideExtendMachinePoints(paramStation, handleTool,
                        tempParam, thickness,
                        panelMaxX, panelMinX, panelMaxY, panelMinY, length);
                    for (int j = 0; j < slotPositions.Count; j++)
                    {
                        CommonPosUtil.MergeMchinePosintsFromList(result, slotPositions[j], paramStation, curFace, handleTool,
                            panelMaxX, panelMinX, panelMaxY, panelMinY, thickness, 0);
                    }
                }
            }
            else
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points",
                      String.Empty);
            }
            //铣刀特有，首次落刀下去
            var upSafep = result[0].Point;
            var downSafep = result[result.Count - 1].Point;

            downSafep = CommonPosUtil.GetSafePositionForFeedBackTool(downSafep, panelMaxX, panelMinX, panelMaxY,
                 panelMinY, safevalue, tempParam.Direction);
            upSafep = CommonPosUtil.GetSafePositionForFeedBackTool(upSafep, panelMaxX, panelMinX, panelMaxY,
                panelMinY, safevalue, tempParam.Direction);

            if (!result[0].Point.Equals(upSafep, 0.1))
            {
                result.Insert(0, new MachiningSpeedPoint(upSafep, SpeedType.Normal));
            }
            result.Add(new MachiningSpeedPoint(downSafep, SpeedType.Normal));

            // Rotation back from the Normal orientation happens last, so the safe points are
            // rotated together with the cut.
            if (camParamSource.Direction != OperatePlaneFlags.Normal)
            {
                var rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Normal, camParamSource.Direction);
                result = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, tempPanel, result).Item2;
            }

            return result;
        }

        #region ClearEdge

        /// <summary>
        /// Builds spot points for the clear-edge style. It takes one radius-offset contour, clips
        /// it to the panel and places each point at the handle depth. There is no stepping, no
        /// approach or retreat point and no exception on an empty result.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // The contour is requested with the wide style and the narrow-side view. Only this one
            // contour is used.
            var sbNarrow = GetVertexesFromParam(true, MachineStyleEnum.DrillingWide, HandleViewType.NarrowSideHole);
            var vList = GeoMapHelper.LwPolylineToPolyline(sbNarrow.Item2, false, true);

            var tempPanel = sbNarrow.Item1;
            var tempParam = sbNarrow.Item3;

            var thickness = tempPanel.Thickness;
            double panelMaxX = tempPanel.MaxX;
            double panelMinX = tempPanel.MinX;
            double panelMaxY = tempPanel.MaxY;
            double panelMinY = tempPanel.MinY;

            if (!GeoMathUtil.IsPolygonAntiClockWise(vList))
            {
                vList.Reverse();
            }

            var toolLenHandleNarrow = handleTool.Diameter;
            var toolLenHandleNarrowHalf = toolLenHandleNarrow * 0.5;

            var machinePointList = new List<MachiningSpeedPoint>();
            var sideAvoidDist = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            DeviceHelper.GetExtendMillingVertexByDistance(vList, sideAvoidDist, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoC2PLineExtend, false, OperatePlaneFlags.Up);
            DeviceHelper.GetExtendMillingVertexByDistance(vList, sideAvoidDist, toolLenHandleNarrow, panelMaxX, panelMinX, panelMaxY, panelMinY, ExtendCase.AutoRotateExtend, false, OperatePlaneFlags.Up);

            List<Vector3> narrowHoleVertex = vList.PoylinePtVsDoCrc(CrcType.CRC_SMART, handleTool.Diameter / 2);
            Dictionary<OperatePlaneFlags, double> dirDic = new Dictionary<OperatePlaneFlags, double>();
            // The clipping margin is the tool radius plus the side-avoid distance, the same as for
            // the outer paths of the other two builders.
            dirDic.Add(OperatePlaneFlags.Up, toolLenHandleNarrow * 0.5 + sideAvoidDist);
            var pointsInRange = GetPointsInPanelRange(narrowHoleVertex,
                panelMaxX, panelMinX, panelMaxY, panelMinY, dirDic, toolLenHandleNarrowHalf);

            var xxData = doorhandleBase.ParamObj;
            // The face is read from doorhandleBase.ParamObj, but the depth comes from tempParam.
            // On the Down face Z is measured up from the far side: thickness 18 and depth 5 give Z
            // 13, and any other face gives Z 5.
            Vector3 zCoor = xxData.CurFace == OperatePlaneFlags.Down
              ? new Vector3(0, 0, thickness - tempParam.Depth)
              : new Vector3(0, 0, tempParam.Depth);
            pointsInRange.ForEach((p) =>
            {
                // Each clipped point keeps its X and Y, gets the computed Z and is marked as a
                // HiMaterialSpot.
                machinePointList.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zCoor, SpeedType.HiMaterialSpot));
            });

            // Rotation back to camParamSource.Direction follows the same rule as the other
            // builders.
            if (camParamSource.Direction != OperatePlaneFlags.Normal)
            {
                var rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Normal, camParamSource.Direction);
                machinePointList = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, tempPanel, machinePointList).Item2;
            }
            return machinePointList;
        }

        #endregion
    }
}
