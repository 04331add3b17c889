/*
 * Builds the milling path for a handle slot in a panel as a list of MachiningSpeedPoint.
 * GetMachingPoints picks one of three routes. A slot with no inner width is handed whole to an
 * ordinary-handle generator. The clear-edge style gets one offset contour at slot depth. The
 * normal style first runs an ordinary-handle generator on a copy of the parameters, then joins its
 * path to a start edge and successive inward offsets of the contour. Both of this class's own
 * routes read the shape through GetVertexesFromParam and rotate the result when the slot direction
 * is not Left.
 */
using netCore.Util;
using netCore.netMap;
using netCore.RotatePanel;
using static NceCrcHelper.NceCrcApi;
using netHole;
using netDxf;
using netDxf.Entities;
using netG;
using Obledex.Phoenix.Localization;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Reads the inherited camParamSource, paramStation, handleTool, doorhandleBase, machineStyle
    /// and panelSimple fields and passes them on to helper generators, so they are set before
    /// GetMachingPoints is called.
    /// </summary>
    public class OxHornThreeTwoPos : BaseHandlePos
    {
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Runs before any branch, so its parameter checks apply to all three routes.
            CheckParamHasValue();
            //有没有可能有槽宽小于起步值，（前读预期是没有这种可能性，）如若有这种可能，运行这里走来的代码，会在GetMachingPointsNormal()方法里运行一样的数据，因为是磨槽宽走的是同一个方法。
            if (this.camParamSource.InnerSlotWidth <= 0)
            {
                // A zero or negative inner width leaves no pocket to step across, so the whole job
                // goes to the ordinary-handle generator; it gets a deep copy, so whatever it does
                // to its parameters stays off camParamSource.
                CDoorHandleParam tempDoorHandleBase = this.camParamSource.DeepCopySelf();
                var temphandlepos = DoorHandle.HandlePosFactory.GetHandlePos(DoorHandlesType.OrdinaryHandle);
                // Each shared field is copied onto the delegate; one left out would be unset when
                // the delegate runs.
                temphandlepos.camParamSource = tempDoorHandleBase;
                temphandlepos.paramStation = this.paramStation;
                temphandlepos.handleTool = this.handleTool;
                temphandlepos.doorhandleBase = this.doorhandleBase;
                temphandlepos.machineStyle = this.machineStyle;
                temphandlepos.panelSimple = this.panelSimple;
                return temphandlepos.GetMachingPoints();
            }
            // Clear-edge machining cuts only one contour; every other style takes the stepped
            // pocket route.
            if (this.machineStyle == MachineStyleEnum.ClearEdge)
            {
                return GetMachingPointsClearEdge();
            }
            return this.GetMachingPointsNormal();
        }

        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum = MachineStyleEnum.Normal, HandleViewType handleVertexType = HandleViewType.OutLine)
        {
            // The inherited oxhorn builder takes the parameters before the panel, the reverse of
            // this method's argument order.
            return GetOxhornTwoFromParamInBack(tempParam, tempPanel, styleEnum, handleVertexType);
        }

        /// <summary>
        /// 清根 做想要的图形
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // Item1 is the panel the shape is laid out on, Item2 the inner outline vertices and
            // Item3 the matching parameters; the bounds, thickness and depth below come from
            // these, not from panelSimple.
            var iterTuple = this.GetVertexesFromParam(true, styleEnum: MachineStyleEnum.HandleMachining, handleVertexType: HandleViewType.InLine);

            PanelSimpleForRotate panel = iterTuple.Item1;
            CDoorHandleParam param = iterTuple.Item3;
            List<LwPolylineVertex> vertexs = iterTuple.Item2;

            // Turns the bulge polyline into a plain point list for the geometry helpers.
            List<Vector3> polygonVertexs = GeoMapHelper.LwPolylineToPolyline(vertexs, false, true);

            double thick = panel.Thickness;
            double maxX = panel.MaxX;
            double minX = panel.MinX;
            double maxY = panel.MaxY;
            double minY = panel.MinY;
            double panelLength = panel.Length;
            double panelWidth = panel.Width;
            // Left tool compensation is applied to this list, so the winding is made anticlockwise
            // first; a clockwise outline would be offset to its other side.
            if (!GeoMathUtil.IsPolygonAntiClockWise(polygonVertexs))
            {
                polygonVertexs.Reverse();
            }
            double toolDiameter = handleTool.Diameter;
            double radius = toolDiameter * 0.5;
            int.TryParse(handleTool.Number, out int toolNumber);
            double safeDist = handleTool.SafeDist;
            double slotHeight = param.InnerSlotHeight;
            OperatePlaneFlags panelDirection = param.Direction;
            OperatePlaneFlags panelCurFace = param.CurFace;
            OperatePlaneFlags arrowFace = param.ArrowFace;
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            crc_t compensateSide = crc_t.crc_left;
            // Side clearance toward the panel edges; in this route it feeds both the vertex
            // extension and the edge filter margin.
            double otherToolDiameter = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            //由另一个刀补延长的值
            DeviceHelper.GetExtendMillingVertexByDistance(polygonVertexs, otherToolDiameter, toolDiameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.None);
            // Called once with mode 1 and once with mode 2, using the side clearance and tool
            // diameter; the return value is not kept, and the offset below reads polygonVertexs.
            DeviceHelper.GetExtendMillingVertexByDistance(polygonVertexs, otherToolDiameter, toolDiameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.None);

            double maxLeadingLength = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, this.paramStation.SlotToolSpacing, false);
            if (this.paramStation.HandleToolMaxFeedLength > 0 && this.paramStation.HandleToolMaxFeedLength < maxLeadingLength)
            {
                maxLeadingLength = this.paramStation.HandleToolMaxFeedLength;
            }
            /**
            *  核心数据                                         
            */
            //加工起步边采样，左右刀补
            var linepositionLeftRightCrc = GeoMathUtil.PoylinePtVsDoCrc(polygonVertexs, compensateSide, toolDiameter / 2, insert_t.none, false);
            Dictionary<OperatePlaneFlags, double> sizeCutConfigDict = new Dictionary<OperatePlaneFlags, double>();
            // Filter margin is tool radius plus side clearance, e.g. a 10 mm tool with 3 mm
            // clearance gives 8.
            sizeCutConfigDict.Add(OperatePlaneFlags.None, (toolDiameter * 0.5) + otherToolDiameter);
            //第一遍筛选最后生成的图形范围在板子上，因为暂时只修改的左右刀补，所以操作面也不会存才太大的影响，可以暂时只判断左右面就好   左右修改了值后，这里是生成光滑图形的基础
            var pointsInPanelFilter = HandlesCommonUtil.GetPointsInPanelRange(linepositionLeftRightCrc, maxX, minX, maxY, minY, sizeCutConfigDict, radius);
            // Depth as Z: on the top face the floor sits slotHeight below the surface, so
            // thickness 18 and slotHeight 5 give Z 13; on any other face Z is slotHeight itself.
            Vector3 additionZCoor = this.doorhandleBase.ParamObj.CurFace == OperatePlaneFlags.TopFace ? new Vector3(0, 0, thick - slotHeight) : new Vector3(0, 0, slotHeight);
            Vector3 safePlunge = this.doorhandleBase.ParamObj.CurFace == OperatePlaneFlags.TopFace ? new Vector3(0, 0, thick + handleTool.SafeDist) : new Vector3(0, 0, -handleTool.SafeDist);

            // Every filtered point becomes a process move at that depth; the helper's own Z is
            // dropped.
            pointsInPanelFilter.ForEach(p => machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + additionZCoor, SpeedType.HandleProcess)));

            if (camParamSource.Direction != OperatePlaneFlags.Left)
            {
                // Points are built with Left as the reference direction; for any other direction
                // they are rotated by the angle from Left to camParamSource.Direction about the
                // panel, and the rotated list replaces the original.
                var tuple = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Left, camParamSource.Direction), panel, machinePositions);
                machinePositions = tuple.Item2;
            }
            return machinePositions;
        }

        /// <summary>
        /// Cuts the slot as a stepped pocket: the ordinary-handle path first, then the start edge
        /// and inward passes, framed by safe entry and exit points.
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsNormal()
        {
            var iterTuple = this.GetVertexesFromParam(true, styleEnum: MachineStyleEnum.HandleMachining, handleVertexType: HandleViewType.InLine);

            PanelSimpleForRotate panel = iterTuple.Item1;
            CDoorHandleParam param = iterTuple.Item3;
            List<LwPolylineVertex> vertexs = iterTuple.Item2;

            List<Vector3> polygonVertexs = GeoMapHelper.LwPolylineToPolyline(vertexs, false, true);

            double thick = panel.Thickness;
            double maxX = panel.MaxX;
            double minX = panel.MinX;
            double maxY = panel.MaxY;
            double minY = panel.MinY;
            double panelLength = panel.Length;
            double panelWidth = panel.Width;
            if (!GeoMathUtil.IsPolygonAntiClockWise(polygonVertexs))
            {
                polygonVertexs.Reverse();
            }
            double toolDiameter = handleTool.Diameter;
            double radius = toolDiameter * 0.5;
            int.TryParse(handleTool.Number, out int toolNumber);
            double safeDist = handleTool.SafeDist;
            double slotHeight = param.InnerSlotHeight;
            OperatePlaneFlags panelDirection = param.Direction;
            OperatePlaneFlags panelCurFace = param.CurFace;
            OperatePlaneFlags arrowFace = param.ArrowFace;
            // Two clearances are read: this one, with the helper's default last argument, sets the
            // safe join and retract positions, while rightOrLeftToolDiameter, read with false,
            // drives the vertex extension and the start-edge filter.
            double otherToolDiameter = CommonHelper.GetSideAvoidDistance(handleTool, paramStation);
            crc_t compensateSide = crc_t.crc_left;
            double rightOrLeftToolDiameter = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            //由另一个刀补延长的值
            DeviceHelper.GetExtendMillingVertexByDistance(polygonVertexs, rightOrLeftToolDiameter, toolDiameter, maxX, minX, maxY, minY, 1, false, OperatePlaneFlags.None);
            DeviceHelper.GetExtendMillingVertexByDistance(polygonVertexs, rightOrLeftToolDiameter, toolDiameter, maxX, minX, maxY, minY, 2, false, OperatePlaneFlags.None);

            // Step-over between passes is the helper's cut length for this diameter and slot
            // spacing, capped by HandleToolMaxFeedLength when that is positive and smaller; e.g.
            // 12 with a cap of 8 gives 8, while a cap of 0 keeps 12.
            double maxLeadingLength = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, this.paramStation.SlotToolSpacing, false);
            if (this.paramStation.HandleToolMaxFeedLength > 0 && this.paramStation.HandleToolMaxFeedLength < maxLeadingLength)
            {
                maxLeadingLength = this.paramStation.HandleToolMaxFeedLength;
            }

            /**
            *  核心数据
            */
            //存储最终所有点位
            List<List<Vector3>> allPointPositions = new List<List<Vector3>>();
            //加工起步边采样，左右刀补
            var linepositionLeftRightCrc = GeoMathUtil.PoylinePtVsDoCrc(polygonVertexs, compensateSide, toolDiameter / 2);
            // The first offset, by the tool radius, is the start edge; each later pass steps
            // inward from the contour before it.
            var levelpoints = linepositionLeftRightCrc;

            //加工起步边采样，横向很窄的
            List<Vector3> levelpointslast = levelpoints;
            List<OperatePlaneFlags> directionFaces = new List<OperatePlaneFlags>();
            directionFaces.Add(param.Direction);
            int totalStep = 0;
            //保证够走完全程，防止长宽都小于木板而导致的误伤
            if (param.InnerSlotWidth > toolDiameter)
            {
                // Pass count is floor((InnerSlotWidth - diameter) / step) + 1, e.g. width 60,
                // diameter 20, step 15 gives floor(2.67) + 1 = 3; a slot no wider than the tool
                // keeps 0 and gets no extra passes.
                totalStep = (int)((param.InnerSlotWidth - toolDiameter) / maxLeadingLength); //作为传递参数进去的走刀数不会小于加工方向过来的要求 走刀
                totalStep += 1;
            }
            Dictionary<OperatePlaneFlags, double> sizeConfigDict = new Dictionary<OperatePlaneFlags, double>();
            CDoorHandleParam innerparam;
            // With one point or none on the start edge there is nothing to offset, and a
            // CamException is thrown.
            if (levelpointslast.Count > 1)
            {
                //用于生成除了加工边上所有的走刀点--同时适应不同机器
                List<Vector3> verties = new List<Vector3>();
                // The loop ends when the passes run out, when the current contour has two points
                // or fewer, or when an offset collapses to a single point.
                while (totalStep > 0)
                {
                    if (levelpointslast.Count <= 2)
                    {
                        break;
                    }
                    totalStep--;
                    //存一下上一次的 用于判断收敛
                    double size = maxLeadingLength;
                    verties = GeoMathUtil.PoylinePtVsDoCrc(levelpointslast, compensateSide, size);
                    //如果是比较窄的条子，修改size 来完成走刀次数的提升 --这种情况下走刀方向areadisttocut被修改了 走刀最多的点达到极致
                    if (verties.Count <= 1)
                    {
                        // A step too wide for a narrow strip collapses the offset, so it is
                        // retried once at half the step.
                        verties = GeoMathUtil.PoylinePtVsDoCrc(levelpointslast, compensateSide, size * 0.5);
                    }
                    // A usable offset becomes the base for the next pass, and its in-panel part,
                    // filtered with a radius margin, is stored as one pass; an empty result leaves
                    // the base unchanged and only counts down.
                    if (verties.Count > 1)
                    {
                        sizeConfigDict.Clear();
                        sizeConfigDict.Add(OperatePlaneFlags.None, radius);
                        levelpointslast = verties;
                        //第二遍筛选最后生成的图形范围在板子上
                        var pointlast = HandlesCommonUtil.GetPointsInPanelRange(levelpointslast, maxX, minX, maxY, minY, sizeConfigDict, radius);
                        levelpointslast = verties;
                        allPointPositions.Add(pointlast);
                    }
                    else if (verties.Count == 1)
                    {
                        break;
                    }
                }
                //加工起步边，必须加工的
                sizeConfigDict.Clear();
                // The start edge is filtered last, with the wider margin of side clearance plus
                // radius.
                sizeConfigDict.Add(OperatePlaneFlags.None, rightOrLeftToolDiameter + radius);
                levelpoints = HandlesCommonUtil.GetPointsInPanelRange(levelpoints, maxX, minX, maxY, minY, sizeConfigDict, radius);
            }
            else
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "ToolsPositionError:Wide and Narrow");
            }
            //纵向平行的槽宽，用木槽丝解生成的图形再掏槽，然后填入axeHandle
            innerparam = param.DeepCopySelf();

            BaseHandlePos secondHandlePos = DoorHandle.HandlePosFactory.GetHandlePos(DoorHandlesType.OrdinaryHandle);
            secondHandlePos.camParamSource = innerparam;
            secondHandlePos.paramStation = this.paramStation;
            secondHandlePos.handleTool = this.handleTool;
            secondHandlePos.doorhandleBase = this.doorhandleBase;
            secondHandlePos.machineStyle = this.machineStyle;
            // The delegate gets the panel from GetVertexesFromParam rather than panelSimple, so
            // its points share this route's coordinate frame.
            secondHandlePos.panelSimple = panel;

            List<MachiningSpeedPoint> secondSpeedPoints = new List<MachiningSpeedPoint>();
            secondSpeedPoints = secondHandlePos.GetMachingPoints(); //坐标上用的panelSimple

            Vector3 lastPointBeforeSecondness = Vector3.NaN;
            if (secondSpeedPoints.Count > 0)
            {
                // The delegate's last point, or NaN when it returned nothing, goes to the level
                // builder as the prior position.
                lastPointBeforeSecondness = secondSpeedPoints[secondSpeedPoints.Count - 1].Point;
            }

            //生成走刀点位
            List<MachiningSpeedPoint> toolPositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, param, paramStation, levelpoints, allPointPositions, panelCurFace, slotHeight, panel, handleTool, new List<Vector3>() { lastPointBeforeSecondness }, null, OperatePlaneFlags.None);

            // Both paths need points to be joined; otherwise a CamException is thrown.
            if (toolPositions.Count > 0 && secondSpeedPoints.Count > 0)
            {
                Vector3 lastSecond = secondSpeedPoints[secondSpeedPoints.Count - 1].Point;
                Vector3 firstTool = toolPositions[0].Point;
                // Both joint ends are moved to safe positions with no preferred face, and the face
                // each then lies beside decides how the tool travels between them.
                lastSecond = CommonPosUtil.GetSafePositionForFeedBackTool(lastSecond, maxX, minX, maxY, minY, otherToolDiameter, OperatePlaneFlags.None);
                firstTool = CommonPosUtil.GetSafePositionForFeedBackTool(firstTool, maxX, minX, maxY, minY, otherToolDiameter, OperatePlaneFlags.None);
                OperatePlaneFlags face1 = CommonPosUtil.GetFacePosBesidePanel(new Vector2(lastSecond.X, lastSecond.Y), maxX, minX, maxY, minY);
                OperatePlaneFlags face2 = CommonPosUtil.GetFacePosBesidePanel(new Vector2(firstTool.X, firstTool.Y), maxX, minX, maxY, minY);

                // When the exit point was moved, the tool first feeds to it along the path.
                if (lastSecond != secondSpeedPoints[secondSpeedPoints.Count - 1].Point)
                {
                    secondSpeedPoints.Add(new MachiningSpeedPoint(new Vector3(lastSecond.X, lastSecond.Y, lastSecond.Z), SpeedType.Path));
                }
                // If the exit lies beside a face, or both ends share one, the tool traverses at
                // one height, the higher Z of the two on the top face and the lower otherwise,
                // with a rapid over each end.
                if ((face1 != face2 && face1 != OperatePlaneFlags.None) || (face1 == face2))
                {
                    double elevetion = panelCurFace == OperatePlaneFlags.TopFace ? Math.Max(lastSecond.Z, firstTool.Z) : Math.Min(lastSecond.Z, firstTool.Z);
                    secondSpeedPoints.Add(new MachiningSpeedPoint(new Vector3(lastSecond.X, lastSecond.Y, elevetion), SpeedType.RapidPosition));
                    secondSpeedPoints.Add(new MachiningSpeedPoint(new Vector3(firstTool.X, firstTool.Y, elevetion), SpeedType.RapidPosition));
                }
                else if (face1 != face2 || face1 == OperatePlaneFlags.None || face1 == OperatePlaneFlags.None)
                {
                    Vector3 moveup = panelCurFace == OperatePlaneFlags.TopFace ? new Vector3(0, 0, thick + safeDist) : new Vector3(0, 0, -safeDist);
                    secondSpeedPoints.Add(new MachiningSpeedPoint(new Vector3(lastSecond.X, lastSecond.Y, 0) + moveup, SpeedType.RapidPosition));
                    secondSpeedPoints.Add(new MachiningSpeedPoint(new Vector3(firstTool.X, firstTool.Y, 0) + moveup, SpeedType.RapidPosition));
                }
                else
                {
                    secondSpeedPoints.Add(new MachiningSpeedPoint(new Vector3(firstTool.X, firstTool.Y, lastSecond.Z), SpeedType.RapidPosition));
                }
                // Pocket passes follow the joint, so the finished list runs delegate path, join,
                // then start edge and passes.
                secondSpeedPoints.AddRange(toolPositions);
            }
            else
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "ToolsPositionError:Wide and Narrow No points");
            }
            toolPositions = secondSpeedPoints;
            Vector3 safePosBegin = toolPositions[0].Point;
            Vector3 safePosEnd = toolPositions[toolPositions.Count - 1].Point;
            safePosEnd = CommonPosUtil.GetSafePositionForFeedBackTool(safePosEnd, maxX, minX, maxY, minY, otherToolDiameter, param.Direction);
            safePosBegin = CommonPosUtil.GetSafePositionForFeedBackTool(safePosBegin, maxX, minX, maxY, minY, otherToolDiameter, param.Direction); //如果用panelSimeple计算，得到一样的结果
            // Start and end are moved to safe positions for the slot direction; the start is
            // inserted only when it lies more than 0.1 away, while the end is appended even when
            // it repeats the last point.
            if (!toolPositions[0].Point.Equals(safePosBegin, 0.1))
            {
                toolPositions.Insert(0, new MachiningSpeedPoint(safePosBegin, SpeedType.Path));
            }
            toolPositions.Add(new MachiningSpeedPoint(safePosEnd, SpeedType.Path));

            //v.0.6.2 x轴横向开槽 在正常的Y方向开槽 用有且只有开槽函数加工---清根比较复杂 先判断当前开槽方向   其他方向先用旧有代码
            //判断是否需要转换到左方向
            if (camParamSource.Direction != OperatePlaneFlags.Left)
            {
                // Same rotation as the clear-edge route, applied to the whole joined path
                // including the safe entry and exit.
                var tuple = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Left, camParamSource.Direction), panel, toolPositions);
                toolPositions = tuple.Item2;
            }
            return toolPositions;
        }
    }
}
