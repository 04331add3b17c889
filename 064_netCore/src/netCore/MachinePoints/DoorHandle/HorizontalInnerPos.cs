/*
 * Generates the tool path for a horizontally mounted handle slot on a panel, as a list of
 * MachiningSpeedPoint values in panel coordinates. GetMachingPoints picks between two paths: a
 * clear-edge path that cuts one outline at full depth, and a normal path that cuts up to three
 * nested rectangles at three heights. GetVertexesFromBackSide builds those rectangles from the
 * handle parameters and panel bounds. Each rectangle is made anticlockwise, extended, offset by
 * the tool radius, clipped to the panel, and given a Z level. The points are rotated at the end
 * when the source direction is not DirectionUP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netG;
using netModel;
using netModel.netHole;
using netToolLib;
using static NceCrcHelper.NceCrcApi;
using NceCrcHelper;
using netHole;
using netModel.Enum;
using netDxf.Entities;
using netCore.ParamHelper;
using netDxf;
using netCore.netMap;
using Clipper2Lib;
using netCore.Model;
using netCore.Util;
using netCore.RotatePanel;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// 横装短框式执手横向的点位计算
    /// </summary>
    public class HorizontalInnerPos:BaseHandlePos
    {
        /// <summary>
        /// Entry point: the machineStyle field picks the path. HorizontalLongClearEdge gets the
        /// single-depth clear-edge path, and every other value gets the layered normal path.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            if (machineStyle== MachineStyleEnum.HorizontalLongClearEdge)
            {
                return GetMachingPointsClearEdge();
            }
            else
            {
                return GetMachingPointsNormal();
            }
        }

        /// <summary>
        /// Builds a four-vertex axis-aligned rectangle for one part of the handle slot. X runs
        /// along the panel edge and Y is measured down from MaxY. The size and centre depend on
        /// styleEnum and on GlobalConst.HorizontalHandleMachineMethod. The vertex order is
        /// (+len,+wid), (+len,-wid), (-len,-wid), (-len,+wid) around the centre. Callers test the
        /// winding with IsPolygonAntiClockWise and reverse it when needed, so they do not rely on
        /// this order. handleVertexType is not read here.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum,
            HandleViewType handleVertexType)
        {
            //逆时针
            var tempPoses = new List<LwPolylineVertex>();
            LwPolylineVertex TLVertex = new LwPolylineVertex();
            LwPolylineVertex TRVertex = new LwPolylineVertex();
            LwPolylineVertex BLVertex = new LwPolylineVertex();
            LwPolylineVertex BRVertex = new LwPolylineVertex();
            // espcialLen is the slot length along X and specialDistance is its start offset from
            // the reference edge. Both come from the parameter together with the panel's Length
            // and Width.
            var espcialLen = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);

            var specialDistance = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            var specialWidth = tempParam.Width;
            double realLen = espcialLen;
            double realWid = tempParam.Width;
            // These defaults describe the whole slot: centred half its length past the start
            // offset, and half its width in from the edge. Horizontal and ClearEdge keep them
            // unchanged.
            double specialCenterDistance = specialDistance + espcialLen / 2;
            // Until the ArrowFace branch below turns it into an absolute Y, this holds the
            // distance from the panel edge to the rectangle's centre line.
            double specialCenterToSideMaxDistance = tempParam.Width / 2;//半高长条执手，实际的中心到最大的距离

            // Any style not listed here also keeps the full-slot defaults.
            switch (styleEnum)
            {
                case MachineStyleEnum.Horizontal:
                case MachineStyleEnum.ClearEdge:
                    break;
                // The narrow part of a half-height slot. Its width is NarrowWidth. Its length
                // depends on the method: method 2 takes NarrowLength minus SideLen and shifts the
                // centre back by SideLen/2, while method 1 takes the full NarrowLength at the slot
                // centre. With any other method value, realLen and the centre keep the full-slot
                // values.
                case MachineStyleEnum.HorizontalHalfNarrowSerial:
                    if (GlobalConst.HorizontalHandleMachineMethod == 2)
                    {
                        specialCenterDistance = specialDistance + (espcialLen - tempParam.SideLen) / 2;
                    }
                    else if (GlobalConst.HorizontalHandleMachineMethod == 1)
                    {
                        specialCenterDistance = specialDistance + espcialLen / 2;
                    }
                    specialCenterToSideMaxDistance = tempParam.NarrowWidth / 2;
                    // Worked example for method 2, with espcialLen=100, specialDistance=50,
                    // NarrowLength=60, SideLen=20. The centre is 50+(100-20)/2=90 and realLen=40,
                    // so the rectangle spans X 70..110 before the panel offset is added.
                    if (GlobalConst.HorizontalHandleMachineMethod == 2)
                    {
                        realLen = tempParam.NarrowLength - tempParam.SideLen;
                    }
                    else if (GlobalConst.HorizontalHandleMachineMethod == 1)
                    {
                        realLen = tempParam.NarrowLength;
                    }
                    realWid = tempParam.NarrowWidth;
                    break;
                // The short end piece of length SideLen. Continuing the example: centre =
                // 50+(100+60-20)/2 = 120 and realLen = 20, so it spans 110..130. It butts against
                // the method-2 narrow rectangle at 110, and it lies inside the method-1 narrow
                // rectangle (70..130).
                case MachineStyleEnum.HorizontalHalf:
                    specialCenterDistance = specialDistance + (espcialLen + tempParam.NarrowLength - tempParam.SideLen) / 2;
                    specialCenterToSideMaxDistance = tempParam.NarrowWidth / 2;
                    realLen = tempParam.SideLen;
                    realWid = tempParam.NarrowWidth;
                    break;
            }

            // Converts the relative centre to panel coordinates. LeftFront measures X from MinX
            // and RightBack measures it back from MaxX. Both measure Y down from MaxY. Any other
            // ArrowFace leaves the centre relative to the origin.
            if (tempParam.ArrowFace == OperatePlaneFlags.DirectionLeftFront)
            {
                //左下角
                specialCenterDistance = tempPanel.MinX + specialCenterDistance;
                specialCenterToSideMaxDistance = tempPanel.MaxY - specialCenterToSideMaxDistance;
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.DirectionRightBack)
            {
                //右上角
                specialCenterDistance = tempPanel.MaxX - specialCenterDistance;
                specialCenterToSideMaxDistance = tempPanel.MaxY - specialCenterToSideMaxDistance;
            }


            // Example: an absolute centre of (MinX+100, MaxY-10) with realLen 100 and realWid 20
            // gives X 50..150 past MinX and Y from MaxY-20 up to MaxY.
            TLVertex = new LwPolylineVertex(specialCenterDistance + realLen / 2, specialCenterToSideMaxDistance + realWid / 2);
            BLVertex = new LwPolylineVertex(specialCenterDistance + realLen / 2, specialCenterToSideMaxDistance - realWid / 2);
            TRVertex = new LwPolylineVertex(specialCenterDistance - realLen / 2, specialCenterToSideMaxDistance + realWid / 2);
            BRVertex = new LwPolylineVertex(specialCenterDistance - realLen / 2, specialCenterToSideMaxDistance - realWid / 2);

            // All four corners are added in a fixed order. The list always has exactly four
            // entries, and none of the branches above can remove a corner.
            tempPoses.Add(TLVertex);
            tempPoses.Add(BLVertex);
            tempPoses.Add(BRVertex);
            tempPoses.Add(TRVertex);
            return tempPoses;
        }

        /// <summary>
        /// Clear-edge path: a single closed contour around the full Horizontal outline, all at one
        /// depth and all G01. It has no broken-in points, step-over passes or safe retract points.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // The base class returns a tuple. Item1 is the panel used for the bounds, Item2 is the
            // slot outline vertices, and Item3 is the handle parameter that gives Direction,
            // CurFace and Depth.
            var panelInfoMapResult = GetVertexesFromParam(true, MachineStyleEnum.Horizontal, HandleViewType.CenterView);
            var tempPanel = panelInfoMapResult.Item1;
            var tempParam = panelInfoMapResult.Item3;
            List<LwPolylineVertex> fipVertexes = new List<LwPolylineVertex>();//设备刀盘逆时针的点
            var tempPoses = panelInfoMapResult.Item2;

            var t = tempPanel.Thickness;
            var xRightUp = tempPanel.MaxX;
            var xLeftDown = tempPanel.MinX;
            var yRightUp = tempPanel.MaxY;
            var yLeftDown = tempPanel.MinY;
            var width = tempPanel.Length;
            var height = tempPanel.Width;
            var toolDia = handleTool.Diameter;
            var toolRadius = toolDia * 0.5;

            // The CRC offset below uses LEFT_CRC, which is applied to an anticlockwise polygon, so
            // the winding is fixed first.
            List<Vector3> fipPts = GeoMapHelper.LwPolylineToPolyline(tempPoses);
            if (!GeoMathUtil.IsPolygonAntiClockWise(fipPts))
            {
                fipPts.Reverse();
            }
            // The side avoid distance extends the contour past the panel edges.
            // GetExtendMillingVertexByDistance applies it to fipPts in place, since its return
            // value is not used.
            double pointsExtendLenAfterCrc = CommonHelper.GetSideAvoidDistance(handleTool, paramStation,false);
            DeviceHelper.GetExtendMillingVertexByDistance(fipPts, pointsExtendLenAfterCrc, toolDia, xRightUp, xLeftDown, yRightUp, yLeftDown, 0, false);
            
            var crcInPoints = new List<OperatePlaneFlags>();
            crcInPoints.Add(tempParam.Direction);

            crc_t fipCrcPt = crc_t.LEFT_CRC;
            // Offsets the outline by the tool radius (Diameter/2) with a left-hand cutter
            // compensation, so the returned points are tool-centre positions.
            var millPointsAfterCrc = GeoMathUtil.PoylinePtVsDoCrc(fipPts, fipCrcPt, handleTool.Diameter / 2, insert_t.PARALLEL_TO_INSERT);

            var offsetDis = new Dictionary<OperatePlaneFlags, double>();
            // The DirectionNOT entry carries the allowed overshoot, toolRadius plus the extension.
            // The range filter keeps points that lie up to that far outside the panel bounds.
            offsetDis.Add(OperatePlaneFlags.DirectionNOT, toolRadius+pointsExtendLenAfterCrc);
            // fipPositionsBase is the tool-centre contour restricted to the panel range. Its order
            // sets the cutting order of the points that follow.
            var fipPositionsBase = HandlesCommonUtil.GetPointsInPanelRange(millPointsAfterCrc, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis,toolRadius);

            //判断钻孔加工面
            var zCoor = tempParam.CurFace == OperatePlaneFlags.DirectionReverse ? new Vector3(0, 0, t - tempParam.Depth) : new Vector3(0, 0, tempParam.Depth);
            //安全高度
            if (tempParam.CurFace != OperatePlaneFlags.DirectionReverse)
            {
                var zSafe = new Vector3(0, 0, -handleTool.SafeDist);
            }
            else
            {
                var zSafe = new Vector3(0, 0, t + handleTool.SafeDist);
            }

            // Every point is cut at the single depth level zCoor. For the reverse face this is t
            // minus Depth, measured from the other surface.
            var machinePositions = new List<MachiningSpeedPoint>();
            //最终弄进去加工坐标点
            fipPositionsBase.ForEach(p =>
            {
                machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zCoor, SpeedType.G01));
            });

            // The points were computed with the slot treated as facing DirectionUP. When the
            // source parameter points another way, they are rotated about tempPanel by the angle
            // between the two directions.
            if (camParamSource.Direction!=OperatePlaneFlags.DirectionUP)
            {
                var rotateResult = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.DirectionUP, camParamSource.Direction), tempPanel, machinePositions);
                machinePositions = rotateResult.Item2;
            }

            return machinePositions;
        }
        /// <summary>
        /// Normal path. When HorizontalHandleMachineMethod is 1 it emits three stages in sequence:
        /// the full Horizontal outline at Depth, the HalfNarrowSerial outline at NarrowDepth, and a
        /// pass cut through the HorizontalHalf outline at zPassCoor. With any other method value no
        /// stage runs. The list then stays empty apart from the rotation step.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsNormal()
        {
            // The Horizontal full outline comes from the base class. The two half-height
            // rectangles are built by GetVertexesFromBackSide below, using the same panel and
            // parameter.
            var panelInfoMapResult = GetVertexesFromParam(true, MachineStyleEnum.Horizontal, HandleViewType.CenterView);
            var tempPanel = panelInfoMapResult.Item1;
            var camParam = panelInfoMapResult.Item3;
            List<LwPolylineVertex> fipVertexes = new List<LwPolylineVertex>();//设备刀盘逆时针的点
            fipVertexes = panelInfoMapResult.Item2;

            var t = tempPanel.Thickness;
            var xRightUp = tempPanel.MaxX;
            var xLeftDown = tempPanel.MinX;
            var yRightUp = tempPanel.MaxY;
            var yLeftDown = tempPanel.MinY;
            var width = tempPanel.Length;
            var height = tempPanel.Width;
            var toolDia = handleTool.Diameter;
            var toolRadius = toolDia * 0.5;


            List<LwPolylineVertex> fulVertexes = new List<LwPolylineVertex>();//设备刀盘逆时针的点
            // brokenLineType is the direction used to generate the edge-clear points. It is
            // derived from the tool, the station and the parameter's CleanEdgeDirection.
            var brokenLineType = CommonPosUtil.GetMachineDirectionForHandleSide(handleTool, paramStation, camParam.CleanEdgeDirection);

            //设备坐标上
            fulVertexes = GetVertexesFromBackSide(tempPanel, camParam, MachineStyleEnum.HorizontalHalf, HandleViewType.CenterView);
            // Despite the names, fulVertexes holds the HorizontalHalf end piece and fullVertexes
            // holds the HalfNarrowSerial narrow part. Later, fipPointsAfterCrc is built from the
            // narrow part and fipPointsAfterCrcSerial from the full outline.
            var fullVertexes = GetVertexesFromBackSide(tempPanel, camParam, MachineStyleEnum.HorizontalHalfNarrowSerial, HandleViewType.CenterView);

            //逆时针的刀盘对应的点
            var fipPts = GeoMapHelper.LwPolylineToPolyline(fipVertexes);
            var fulPts = GeoMapHelper.LwPolylineToPolyline(fulVertexes);
            var fullPts = GeoMapHelper.LwPolylineToPolyline(fullVertexes);
            // All three outlines get the same anticlockwise winding, so that LEFT_CRC offsets each
            // of them towards the same side.
            if (!GeoMathUtil.IsPolygonAntiClockWise(fipPts))
            {
                fipPts.Reverse();
            }
            if (!GeoMathUtil.IsPolygonAntiClockWise(fulPts))
            {
                fulPts.Reverse();
            }
            if (!GeoMathUtil.IsPolygonAntiClockWise(fullPts))
            {
                fullPts.Reverse();
            }

            // The same side-avoid extension is applied in place to all three outlines.
            // pointsExtendLenAfterCrc uses the mill variant (false flag), and
            // sideAvoidDistanceNotMill uses the default variant for retract points.
            double pointsExtendLenAfterCrc = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            DeviceHelper.GetExtendMillingVertexByDistance(fipPts, pointsExtendLenAfterCrc, toolDia, xRightUp, xLeftDown, yRightUp, yLeftDown, 0, false);
            DeviceHelper.GetExtendMillingVertexByDistance(fulPts, pointsExtendLenAfterCrc, toolDia, xRightUp, xLeftDown, yRightUp, yLeftDown, 0, false);
            DeviceHelper.GetExtendMillingVertexByDistance(fullPts, pointsExtendLenAfterCrc, toolDia, xRightUp, xLeftDown, yRightUp, yLeftDown, 0, false);

            // crcInPoints names the slot's open side. GetSafePositionForFeedBackTool uses it to
            // place retract points outside the panel on that side.
            var crcInPoints = new List<OperatePlaneFlags>() { camParam.Direction };
            double sideAvoidDistanceNotMill = CommonHelper.GetSideAvoidDistance(handleTool, paramStation);
            crc_t fipCrcPt = crc_t.LEFT_CRC;
            // Each outline gets the same radius offset, which turns all three into tool-centre
            // paths.
            var fipPointsAfterCrc = GeoMathUtil.PoylinePtVsDoCrc(fullPts, fipCrcPt, handleTool.Diameter / 2, insert_t.PARALLEL_TO_INSERT);
            var fipPointsAfterCrcSerial = GeoMathUtil.PoylinePtVsDoCrc(fipPts, fipCrcPt, handleTool.Diameter / 2, insert_t.PARALLEL_TO_INSERT);
            var fulPointsAfterCrcSerial = GeoMathUtil.PoylinePtVsDoCrc(fulPts, fipCrcPt, handleTool.Diameter / 2, insert_t.PARALLEL_TO_INSERT);

            // Each GetDistanceToSideMax call measures how deep the tool-centre path reaches from
            // the panel side given by Direction. That depth bounds the step-over passes used later
            // to clear toward the edge.
            double brokenEdgeMaxDistanceSerial = DeviceHelper.GetDistanceToSideMax(fipPointsAfterCrcSerial, camParam.Direction, xRightUp, xLeftDown, yRightUp, yLeftDown);//靠边铣最大距离
            double brokenEdgeMaxDistance = DeviceHelper.GetDistanceToSideMax(fipPointsAfterCrc, camParam.Direction, xRightUp, xLeftDown, yRightUp, yLeftDown);//靠边铣最大距离
            double brokenEdgeMaxDistanceSerialDown = DeviceHelper.GetDistanceToSideMax(fulPointsAfterCrcSerial, camParam.Direction, xRightUp, xLeftDown, yRightUp, yLeftDown);//靠边铣最大距离

            // The first filter pass uses zero overshoot. Only the HorizontalHalf result is kept,
            // in fulPositionsBaseSerial; it supplies the pass-cut points near the end.
            var offsetDis = new Dictionary<OperatePlaneFlags, double>();
            offsetDis.Add(OperatePlaneFlags.DirectionNOT, 0);
            HandlesCommonUtil.GetPointsInPanelRange(fipPointsAfterCrcSerial, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);
            HandlesCommonUtil.GetPointsInPanelRange(fipPointsAfterCrc, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);
            var fulPositionsBaseSerial = HandlesCommonUtil.GetPointsInPanelRange(fulPointsAfterCrcSerial, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);//设备平铣点

            //平铣Z轴位置坐标点
            Vector3 zPassCoor = camParam.CurFace == OperatePlaneFlags.DirectionReverse ? new Vector3(0, 0, -(paramStation.AdditionalDepthDoorHandle)) : new Vector3(0, 0, t + paramStation.AdditionalDepthDoorHandle);
            //半高Z轴位置坐标点
            Vector3 zHalfCoor = camParam.CurFace == OperatePlaneFlags.DirectionReverse ? new Vector3(0, 0, t - camParam.NarrowDepth) : new Vector3(0, 0, camParam.NarrowDepth);
            //全高Z轴位置坐标点
            Vector3 zCoor = camParam.CurFace == OperatePlaneFlags.DirectionReverse ? new Vector3(0, 0, t - camParam.Depth) : new Vector3(0, 0, camParam.Depth);
            //安全高度
            Vector3 zSafe;

            // zPassCoor goes past the far surface by AdditionalDepthDoorHandle (z=t+extra, or
            // -extra on the reverse face). zHalfCoor and zCoor sit at NarrowDepth and Depth from
            // the cut surface. zSafe lies SafeDist outside the cut surface.
            if (camParam.CurFace != OperatePlaneFlags.DirectionReverse)
            {
                zSafe = new Vector3(0, 0, -handleTool.SafeDist);
            }
            else
            {
                zSafe = new Vector3(0, 0, t + handleTool.SafeDist);
            }

            // tempHandToolbrokenLen holds the handle broken length computed for this parameter,
            // tool and station.
            double tempHandToolbrokenLen = CommonHelper.GetHandleBrokenLen(camParam, handleTool, paramStation, true);

            // feedLen is the step-over between the parallel passes that clear toward the edge. It
            // comes from the tool diameter and SlotToolSpacing.
            var feedLen = CommonPosUtil.GetCutLengthForDiameter(toolDia, paramStation.SlotToolSpacing);
            // A positive HandleToolMaxFeedLength caps the step. Zero or a negative value means no
            // cap. Example: feedLen 12 with a cap of 8 gives 8.
            if (paramStation.HandleToolMaxFeedLength > 0)
            {
                if (feedLen > paramStation.HandleToolMaxFeedLength)
                {
                    feedLen = paramStation.HandleToolMaxFeedLength;
                }
            }

            // These filter passes allow an overshoot of toolRadius. They give the start lists for
            // broken-in points and edge clearing, while the zero-overshoot lists are used for the
            // final contours.
            offsetDis.Clear();
            offsetDis.Add(OperatePlaneFlags.DirectionNOT, toolRadius);
            var fipPositionsSerialBase = HandlesCommonUtil.GetPointsInPanelRange(fipPointsAfterCrcSerial, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);
            var fipPositionsBase = HandlesCommonUtil.GetPointsInPanelRange(fipPointsAfterCrc, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);
            var fulPositionsSerialBase = HandlesCommonUtil.GetPointsInPanelRange(fulPointsAfterCrcSerial, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);

            // Pieces of the three stages. They stay empty unless the branches below fill them, and
            // each empty piece is skipped when the output is assembled.
            var fipMachines = new List<MachiningSpeedPoint>();
            var fulMachinesSerial = new List<MachiningSpeedPoint>();
            var fullMachinesSerial = new List<MachiningSpeedPoint>();
            var fipMachinesSerialDowm = new List<MachiningSpeedPoint>();
            var fulMachinesSerialDowm = new List<MachiningSpeedPoint>();
            var fullMachinesSerialDowm = new List<MachiningSpeedPoint>();
            var machinePositionsSerial = new List<MachiningSpeedPoint>();

            // GetRangeListTuple writes brokenLineMxAddLen by ref, and it is rewritten before each
            // stage. tempSlotEdgeDistance is toolRadius minus that value. The edge test below
            // therefore compares against toolRadius minus tempSlotEdgeDistance.
            double brokenLineMxAddLen = 0;
            double tempSlotEdgeDistance = 0;
            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> fipRoundPointsSerial = null;
            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> fulRoundPointsSerial = null;

            List<List<MachiningSpeedPoint>> fipSideClearPosSerial = new List<List<MachiningSpeedPoint>>();
            List<List<MachiningSpeedPoint>> fulSideClearPosSerial = new List<List<MachiningSpeedPoint>>();
            List<List<MachiningSpeedPoint>> fullSideClearPosSerial = new List<List<MachiningSpeedPoint>>();
            var tempPositions = new List<MachiningSpeedPoint>();

            // Only method 1 produces points. The depth stages are cut deepest first (Depth, then
            // NarrowDepth), and the pass cut comes last.
            if (GlobalConst.HorizontalHandleMachineMethod == 1)
            {
                //直角方开启 并且开启断刀
                if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1)
                {
                    // When breaking in is enabled (GetHandleNeedBroken returns 1), this returns
                    // two point lists for the full-depth stage. Item1 is treated as the upper set
                    // and Item2 as the lower set.
                    var brokenResult = HandlesCommonUtil.GetBrokenInPoints(paramStation, camParam, fipPositionsSerialBase, handleTool,
                           xRightUp, xLeftDown, yRightUp, yLeftDown, 1, 0, null);
                    fipMachines = brokenResult.Item1;
                    fipMachinesSerialDowm = brokenResult.Item2;
                }

                //缺口上面裁切整体
                fipRoundPointsSerial = HandlesCommonUtil.GetRangeListTuple(camParam, handleTool, paramStation, fipPositionsSerialBase, tempPanel, camParam.Direction, ref brokenLineMxAddLen);
                // Edge-clear points are generated only when GetRangeListTuple returns at least one
                // range, and only after brokenLineMxAddLen has been updated for this stage.
                tempSlotEdgeDistance = toolRadius - brokenLineMxAddLen;
                if (fipRoundPointsSerial.Count > 0)
                {
                    fipSideClearPosSerial = HandlesCommonUtil.GetEdgeClearPoints(paramStation, camParam, brokenLineType, fipRoundPointsSerial, toolDia,
                 xRightUp, xLeftDown, yRightUp, yLeftDown, null);
                }

                // Both broken-in sets and edge-clear points must exist. The set whose first point
                // lies nearer the first edge-clear point is moved to second place, so it is cut
                // just before edge clearing begins.
                if (fipSideClearPosSerial.Count > 0 && fipSideClearPosSerial[0].Count > 0 && fipMachines.Count > 0 && fipMachinesSerialDowm.Count > 0)
                {
                    var fipMachinesTsrtPoint = fipMachines[0].Point;
                    var fipMachinesSerialDowmPoint = fipMachinesSerialDowm[0].Point;
                    var fipSideClearPosSerialPoint = fipSideClearPosSerial[0][0].Point;
                    // Example: the edge-clear start is 5 from the upper set's start and 40 from
                    // the lower set's start. The lists are swapped, so the lower set is cut first
                    // and the upper set second.
                    if (Vector3.Distance(fipSideClearPosSerialPoint, fipMachinesTsrtPoint) < Vector3.Distance(fipSideClearPosSerialPoint, fipMachinesSerialDowmPoint))
                    {
                        //中心靠边铣  先铣 下面直角方
                        var temp = fipMachines;//上面
                        fipMachines = fipMachinesSerialDowm;//下面靠边铣，直角方
                        fipMachinesSerialDowm = temp;
                    }
                }
                //断刀点
                if (fipMachines.Count > 0)
                {
                    // Each point keeps its XY, speed type and milling speed, and is placed at
                    // zCoor. MergeMchinePosintsFromList joins the block onto
                    // machinePositionsSerial, given the face, tool, panel bounds and thickness.
                    var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                    fipMachines.ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, true, p.MillingSpeed)));
                    CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                }
                //断刀点
                if (fipMachinesSerialDowm.Count > 0)
                {
                    var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                    fipMachinesSerialDowm.ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, true, p.MillingSpeed)));
                    CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                }

                //靠边清铣
                if (fipSideClearPosSerial.Count > 0 && fipSideClearPosSerial[0].Count > 0)
                {
                    // Every edge-clear segment is appended as its own block at full depth, in the
                    // order GetEdgeClearPoints returned them.
                    for (int i = 0; i < fipSideClearPosSerial.Count; i++)
                    {
                        var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                        fipSideClearPosSerial[i].ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, true, p.MillingSpeed)));
                        CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                    }
                }

                //铣到边界 
                if (brokenEdgeMaxDistanceSerial > toolRadius - tempSlotEdgeDistance)
                {
                    // Step-over clearing runs only when the tool-centre path reaches deeper from
                    // the side than toolRadius minus tempSlotEdgeDistance.
                    offsetDis.Clear();
                    offsetDis.Add(OperatePlaneFlags.DirectionNOT, 0);
                    // The zero-overshoot contour gives both the endpoints of the clearing passes
                    // and the final contour pass. It must have at least one point, since index 0
                    // and the last index are read.
                    var fipinPositionsSerial = HandlesCommonUtil.GetPointsInPanelRange(fipPointsAfterCrcSerial, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);//设备平铣点
                    Vector3 fipEdgePos1 = fipinPositionsSerial[0];
                    Vector3 fipEdgePos2 = fipinPositionsSerial[fipinPositionsSerial.Count - 1];

                    var tempEdgePoints = new List<Vector3>();
                    tempEdgePoints.Add(fipEdgePos1);
                    tempEdgePoints.Add(fipEdgePos2);

                    // The pass pair is flipped when the last emitted point lies nearer the
                    // contour's last point, so the first pass starts nearer the current tool
                    // position. With an empty output, NaN skips the test.
                    var firstPt = Vector3.NaN;
                    if (machinePositionsSerial.Count > 0)
                    {
                        firstPt = machinePositionsSerial[machinePositionsSerial.Count - 1].Point;
                    }

                    if (!Vector3.IsNaN(firstPt) && Vector3.Distance(firstPt, fipEdgePos1) > Vector3.Distance(firstPt, fipEdgePos2))
                    {
                        tempEdgePoints.Reverse();
                    }
                    //断刀的距离
                    double distanceGap = 0;
                    tempPositions = new List<MachiningSpeedPoint>();
                    // With feedLen zero or below no passes are generated. The loop runs only for
                    // positive steps.
                    if (feedLen > 0)
                    {
                        var endFlag = false;
                        // Example with a depth of 30 and feedLen 8: offsets 8 and 16 pass the
                        // check. 24 exceeds 22, so it is clamped to 22, endFlag is set, and the
                        // loop stops. Passes run at 8, 16 and 22. When the depth is feedLen or
                        // less, no passes run.
                        while (distanceGap < brokenEdgeMaxDistanceSerial - feedLen)
                        {
                            distanceGap = distanceGap + feedLen;
                            if (distanceGap > brokenEdgeMaxDistanceSerial - feedLen)
                            {
                                endFlag = true;
                                distanceGap = brokenEdgeMaxDistanceSerial - feedLen;
                            }
                            tempEdgePoints.ForEach(p =>
                            {
                                var worldPoint = CommonPosUtil.GetPointNearPanel(p, camParam.Direction, distanceGap);
                                tempPositions.Add(new MachiningSpeedPoint(new Vector3(worldPoint.X, worldPoint.Y, 0) + zCoor, SpeedType.G01, false, handleTool.MachingSpeed));
                            });
                            // Reversing the pair after each pass makes the next pass start where
                            // this one ended, giving a zigzag.
                            tempEdgePoints.Reverse();

                            if (endFlag)
                            {
                                break;
                            }
                        }
                        // The passes are added directly with AddRange, not merged, because they
                        // continue from the edge-clear or broken-in points already emitted.
                        machinePositionsSerial.AddRange(tempPositions);
                    }
                    //开槽路径优化
                    if (machinePositionsSerial.Count > 0 && fipinPositionsSerial.Count > 1)
                    {
                        // The final contour is reversed when its last point is nearer the current
                        // end of the path, so it starts at the closer end.
                        if (Vector3.Distance(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, fipinPositionsSerial[0]) > Vector3.Distance(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, fipinPositionsSerial[fipinPositionsSerial.Count - 1]))
                        {
                            fipinPositionsSerial.Reverse();
                        }
                    }
                    tempPositions = new List<MachiningSpeedPoint>();
                    fipinPositionsSerial.ForEach(p => tempPositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zCoor, SpeedType.G01)));
                    machinePositionsSerial.AddRange(tempPositions);
                }

                // A G01 retract point is placed outside the panel on the open side at the same
                // depth. It is added only when the stage emitted something.
                if (machinePositionsSerial.Count > 0)
                {
                    var fipMillSafeEnd = CommonPosUtil.GetSafePositionForFeedBackTool(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, xRightUp, xLeftDown, yRightUp,
                 yLeftDown, sideAvoidDistanceNotMill, crcInPoints, true, false);
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipMillSafeEnd.X, fipMillSafeEnd.Y, 0) + zCoor, SpeedType.G01));
                }
                // A G00 to the same XY at zHalfCoor moves the tool up to NarrowDepth before the
                // next stage. It reads the last point, so it needs machinePositionsSerial to hold
                // at least one point at this point.
                machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(machinePositionsSerial[machinePositionsSerial.Count - 1].Point.X, machinePositionsSerial[machinePositionsSerial.Count - 1].Point.Y, 0) + zHalfCoor, SpeedType.G00));


                //半高执手
                //断刀点
                if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1)
                {
                    // The NarrowDepth stage repeats the full-depth sequence on the
                    // HalfNarrowSerial rectangle (fipPositionsBase): broken-in points, edge-clear
                    // ranges, ordering swap, step-over passes, contour, and retract.
                    var brokenResult = HandlesCommonUtil.GetBrokenInPoints(paramStation, camParam, fipPositionsBase, handleTool,
                          xRightUp, xLeftDown, yRightUp, yLeftDown, 1, 0, null);
                    fulMachinesSerial = brokenResult.Item1;
                    fulMachinesSerialDowm = brokenResult.Item2;
                }

                //底部深度裁切
                fulRoundPointsSerial = HandlesCommonUtil.GetRangeListTuple(camParam, handleTool, paramStation, fipPositionsBase, tempPanel, camParam.Direction, ref brokenLineMxAddLen);
                // brokenLineMxAddLen now holds this stage's value, so tempSlotEdgeDistance and the
                // edge test below reflect the narrow rectangle.
                tempSlotEdgeDistance = toolRadius - brokenLineMxAddLen;
                if (fulRoundPointsSerial.Count > 0)
                {
                    fulSideClearPosSerial = HandlesCommonUtil.GetEdgeClearPoints(paramStation, camParam, brokenLineType, fulRoundPointsSerial, toolDia,
               xRightUp, xLeftDown, yRightUp, yLeftDown, null);
                }

                // Same swap rule as the full-depth stage: the broken-in set whose start is nearer
                // the edge-clear start is cut second.
                if (fulSideClearPosSerial.Count > 0 && fulSideClearPosSerial[0].Count > 0 && fulMachinesSerial.Count > 0 && fulMachinesSerialDowm.Count > 0)
                {
                    var fulMachinesSerialPt = fulMachinesSerial[0].Point;
                    var fulMachinesSerialDowmPt = fulMachinesSerialDowm[0].Point;
                    var fulSideClearPosSerialPt = fulSideClearPosSerial[0][0].Point;
                    if (Vector3.Distance(fulSideClearPosSerialPt, fulMachinesSerialPt) < Vector3.Distance(fulSideClearPosSerialPt, fulMachinesSerialDowmPt))
                    {
                        //中心靠边铣  先铣 下面直角方
                        var temp = fulMachinesSerial;//上面
                        fulMachinesSerial = fulMachinesSerialDowm;//下面靠边铣，直角方
                        fulMachinesSerialDowm = temp;
                    }
                }
                //断刀点
                if (fulMachinesSerial.Count > 0)
                {
                    var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                    // The points are placed at zHalfCoor, so this stage cuts only to NarrowDepth.
                    fulMachinesSerial.ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zHalfCoor, p.SpeedType, true, p.MillingSpeed)));
                    CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                }
                //断刀点
                if (fulMachinesSerialDowm.Count > 0)
                {
                    var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                    fulMachinesSerialDowm.ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zHalfCoor, p.SpeedType, true, p.MillingSpeed)));
                    CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                }

                //靠边清铣
                if (fulSideClearPosSerial.Count > 0 && fulSideClearPosSerial[0].Count > 0)
                {
                    for (int i = 0; i < fulSideClearPosSerial.Count; i++)
                    {
                        var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                        fulSideClearPosSerial[i].ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zHalfCoor, p.SpeedType, true, p.MillingSpeed)));
                        CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                    }
                }

                //铣到边界 
                if (brokenEdgeMaxDistanceSerial > toolRadius - tempSlotEdgeDistance)
                {
                    offsetDis.Clear();
                    offsetDis.Add(OperatePlaneFlags.DirectionNOT, 0);
                    // The zero-overshoot contour of the narrow rectangle supplies the pass
                    // endpoints and the final contour at this height.
                    var fipinPositionsSerial = HandlesCommonUtil.GetPointsInPanelRange(fipPointsAfterCrc, xRightUp, xLeftDown, yRightUp, yLeftDown, offsetDis, toolRadius);//设备平铣点
                    Vector3 fipEdgePos1 = fipinPositionsSerial[0];
                    Vector3 fipEdgePos2 = fipinPositionsSerial[fipinPositionsSerial.Count - 1];

                    var tempEdgePoints = new List<Vector3>();
                    tempEdgePoints.Add(fipEdgePos1);
                    tempEdgePoints.Add(fipEdgePos2);

                    var firstPt = Vector3.NaN;
                    if (machinePositionsSerial.Count > 0)
                    {
                        firstPt = machinePositionsSerial[machinePositionsSerial.Count - 1].Point;
                    }

                    if (!Vector3.IsNaN(firstPt) && Vector3.Distance(firstPt, fipEdgePos1) > Vector3.Distance(firstPt, fipEdgePos2))
                    {
                        tempEdgePoints.Reverse();
                    }
                    //断刀的距离
                    double distanceGap = 0;
                    tempPositions = new List<MachiningSpeedPoint>();
                    var endFlag = false;
                    // The loop has the same clamped stepping as before, bounded here by the narrow
                    // path's depth, brokenEdgeMaxDistance. The feedLen > 0 check sits in the loop
                    // condition, so a non-positive step adds nothing.
                    while (feedLen > 0 && distanceGap < brokenEdgeMaxDistance - feedLen)
                    {
                        distanceGap = distanceGap + feedLen;
                        if (distanceGap > brokenEdgeMaxDistance - feedLen)
                        {
                            endFlag = true;
                            distanceGap = brokenEdgeMaxDistance - feedLen;
                        }
                        tempEdgePoints.ForEach(p =>
                        {
                            var worldPoint = CommonPosUtil.GetPointNearPanel(p, camParam.Direction, distanceGap);
                            tempPositions.Add(new MachiningSpeedPoint(new Vector3(worldPoint.X, worldPoint.Y, 0) + zHalfCoor, SpeedType.G01, false, handleTool.MachingSpeed));
                        });
                        tempEdgePoints.Reverse();

                        if (endFlag)
                        {
                            break;
                        }
                    }
                    // Unlike the full-depth stage, these passes and the contour below carry the
                    // tool's MachingSpeed explicitly.
                    machinePositionsSerial.AddRange(tempPositions);

                    //开槽路径优化
                    if (machinePositionsSerial.Count > 0 && fipinPositionsSerial.Count > 1)
                    {
                        if (Vector3.Distance(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, fipinPositionsSerial[0]) > Vector3.Distance(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, fipinPositionsSerial[fipinPositionsSerial.Count - 1]))
                        {
                            fipinPositionsSerial.Reverse();
                        }
                    }
                    tempPositions = new List<MachiningSpeedPoint>();
                    fipinPositionsSerial.ForEach(p => tempPositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zHalfCoor, SpeedType.G01, false, handleTool.MachingSpeed)));
                    machinePositionsSerial.AddRange(tempPositions);
                }

                // The retract point stays at zHalfCoor. The pass cut below moves to zPassCoor on
                // its own points without a separate vertical move.
                if (machinePositionsSerial.Count > 0)
                {
                    var fipMillSafeEnd = CommonPosUtil.GetSafePositionForFeedBackTool(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, xRightUp, xLeftDown, yRightUp,
                    yLeftDown, sideAvoidDistanceNotMill, crcInPoints, true, false);
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipMillSafeEnd.X, fipMillSafeEnd.Y, 0) + zHalfCoor, SpeedType.G01, false, handleTool.MachingSpeed));
                }

                //平铣 
                //加工前后偏移点
                var fipPassPts = fulPositionsBaseSerial[0];
                // fulPositionsBaseSerial is read at indexes 0, 1, 2 and the last index, and
                // fulPositionsSerialBase at its first and last index. Both must hold at least
                // three and one points respectively. The four points give the path the pass cut
                // follows along the HorizontalHalf piece.
                var fipFrontPt = fulPositionsBaseSerial[1];
                var fipBackPt = fulPositionsBaseSerial[2];
                var fullCleanPts = fulPositionsBaseSerial[fulPositionsBaseSerial.Count - 1];
                var fulCleanStart = fulPositionsSerialBase[0];
                var fulCleanEnd = fulPositionsSerialBase[fulPositionsSerialBase.Count - 1];

                tempPositions = new List<MachiningSpeedPoint>();
                var fipAddDepthPassDown = 0.0;//加工前后平铣刀的多铣深度

                // fipAddDepthPassDown is set to minus AdditionalDepthDoorHandle when that value is
                // positive. It is not read later in this method.
                if (paramStation.AdditionalDepthDoorHandle > 0)
                {
                    fipAddDepthPassDown -= paramStation.AdditionalDepthDoorHandle;
                }

                //平铣断刀
                if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1)
                {
                    // Broken-in points for the pass cut come from the HorizontalHalf contour
                    // filtered with toolRadius overshoot. Both sets are merged at zPassCoor, with
                    // no ordering swap.
                    var brokenResult = HandlesCommonUtil.GetBrokenInPoints(paramStation, camParam, fulPositionsSerialBase, handleTool,
                                 xRightUp, xLeftDown, yRightUp, yLeftDown, 1, 0, null);
                    fullMachinesSerial = brokenResult.Item1;
                    fullMachinesSerialDowm = brokenResult.Item2;
                }
                //平铣
                if (fullMachinesSerial.Count > 0)
                {
                    var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                    fullMachinesSerial.ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zPassCoor, p.SpeedType, true, p.MillingSpeed)));
                    CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                }


                //平铣断刀点
                if (fullMachinesSerialDowm.Count > 0)
                {
                    var machiningSpeedsTemp = new List<MachiningSpeedPoint>();
                    fullMachinesSerialDowm.ForEach(p => machiningSpeedsTemp.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zPassCoor, p.SpeedType, true, p.MillingSpeed)));
                    CommonPosUtil.MergeMchinePosintsFromList(machinePositionsSerial, machiningSpeedsTemp, paramStation, camParam.CurFace, handleTool, xRightUp, xLeftDown, yRightUp, yLeftDown, t);
                }

                // The pass cut runs in whichever direction starts nearer the last emitted point.
                // This branch starts at fullCleanPts, because the last point lies closer to it
                // than to fipPassPts.
                tempPositions = new List<MachiningSpeedPoint>();

                //最接近前点铣的平铣
                if (Vector3.Distance(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, fullCleanPts) < Vector3.Distance(machinePositionsSerial[machinePositionsSerial.Count - 1].Point, fipPassPts))
                {

                    // Retract points are computed on the open side for both ends. The path enters
                    // by G01 from the safe point beside fullCleanPts, follows clean, back, front
                    // and pass, then leaves by G00 to the safe point beside fipPassPts.
                    var fipMillSafeStart = CommonPosUtil.GetSafePositionForFeedBackTool(fipPassPts, xRightUp, xLeftDown, yRightUp,
                yLeftDown, sideAvoidDistanceNotMill, crcInPoints, true, false);
                    var fipMillSafeEnd = CommonPosUtil.GetSafePositionForFeedBackTool(fullCleanPts, xRightUp, xLeftDown, yRightUp,
                       yLeftDown, sideAvoidDistanceNotMill, crcInPoints, true, false);
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipMillSafeEnd.X, fipMillSafeEnd.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fullCleanPts.X, fullCleanPts.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipBackPt.X, fipBackPt.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipFrontPt.X, fipFrontPt.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipPassPts.X, fipPassPts.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipMillSafeStart.X, fipMillSafeStart.Y, 0) + zPassCoor, SpeedType.G00));

                }
                else
                {
                    // Mirror order: enter beside fipPassPts, go pass, front, back, clean, then G00
                    // out beside fullCleanPts.
                    var fipMillSafeStart = CommonPosUtil.GetSafePositionForFeedBackTool(fipPassPts, xRightUp, xLeftDown, yRightUp,
                yLeftDown, sideAvoidDistanceNotMill, crcInPoints, true, false);
                    var fipMillSafeEnd = CommonPosUtil.GetSafePositionForFeedBackTool(fullCleanPts, xRightUp, xLeftDown, yRightUp,
                       yLeftDown, sideAvoidDistanceNotMill, crcInPoints, true, false);
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipMillSafeStart.X, fipMillSafeStart.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipPassPts.X, fipPassPts.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipFrontPt.X, fipFrontPt.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipBackPt.X, fipBackPt.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fullCleanPts.X, fullCleanPts.Y, 0) + zPassCoor, SpeedType.G01));
                    machinePositionsSerial.Add(new MachiningSpeedPoint(new Vector3(fipMillSafeEnd.X, fipMillSafeEnd.Y, 0) + zPassCoor, SpeedType.G00));
                }

            }

            //当前批次的所有点要旋转
            if (camParamSource.Direction!=OperatePlaneFlags.DirectionUP)
            {
                // The rotation covers all three stages together. It uses the same angle and panel
                // as the clear-edge path, and keeps Item2 of the result.
                machinePositionsSerial = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.DirectionUP, camParamSource.Direction), tempPanel, machinePositionsSerial).Item2;
            }

            // With a method other than 1 this returns an empty list, because no stage added
            // points.
            return machinePositionsSerial;
        }

    }

}
