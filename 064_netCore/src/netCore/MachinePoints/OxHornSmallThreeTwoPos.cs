/*
 * Builds CNC tool-path points for a small hinge pocket. The points are built with the panel in
 * RIGHT_SIDE orientation and then rotated to camParamSource.Direction. GetMachingPoints hands the
 * whole job to the SMALLHORNTHREE handler when InnerSlotWidth is zero or less. With
 * CLEAR_BOTTOM_TRIM it mills one compensated contour at slot depth. Otherwise it runs the
 * SMALLHORNTHREE path, adds transfer moves, then adds layered passes that widen the inner slot.
 * Each handler built here gets this instance's station, tool, handle base and style fields, so
 * those fields must be set before the call.
 */
using System;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netG;
using netCore.RotatePanel;
using netCore.MachinePoints;
using netCore.MachinePoints.DoorHandle;
using netCore.netMap;
using netCore.Util;
using NceCrcHelper;
using System.Linq;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netToolLib;

namespace netCore.MachinePoints
{
	/// <summary>
	/// 铰小碗铰链 3-->2定位工具路径
	/// </summary>
	public class OxHornSmallThreeTwoPos : BaseHandlePos
	{

        /// <summary>
        /// 槽内开槽宽度小于等于0时，走小铰三个孔铰链
        /// </summary>
		public override List<netG.MachiningSpeedPoint> GetMachingPoints()
		{
			// Runs before InnerSlotWidth or any other parameter is read.
			this.CheckParamHasValue();
            if (camParamSource.InnerSlotWidth <= 0)
            {
                // The delegate gets the copy returned by DeepCopySelf rather than this object's
                // own parameter instance.
                CDoorHandleParam temp = this.camParamSource.DeepCopySelf();
                // Every shared field is passed on, so the three-hole handler computes with the
                // same station, tool, style and panel as this one.
                BaseHandlePos arc = HandlePosFactory.GetHandlePos(DoorHandlesType.SMALLHORNTHREE);
                arc.camParamSource = temp;
                arc.paramStation = this.paramStation;
                arc.handleTool = this.handleTool;
                arc.doorhandleBase = this.doorhandleBase;
                arc.machineStyle = this.machineStyle;
                arc.panelSimple = panelSimple;
                return arc.GetMachingPoints();
            }
            // Both own paths ask the base class for the outline with CLEAR_EDGE_TRIM; the two
            // paths differ only in how the points are cut and joined.
            if (machineStyle == MachineStyleEnum.CLEAR_BOTTOM_TRIM)
            {
                return GetMachingPointsClearEdge();
            }
            return GetMachingPointsNormal();
		}

		/// <summary>
		/// Hands the back-side outline to GetOxhornTwoFromParamInBack, which takes the parameter
		/// first and the panel second.
		/// </summary>
		public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
		{
			return GetOxhornTwoFromParamInBack(tempParam, tempPanel, styleEnum, handleVertexType);
		}

        /// <summary>
        /// 获取路径点铰小碗孔铰链
        /// </summary>
        private List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // Item1 is the panel used for bounds and rotation, Item2 the outline as a polyline,
            // and Item3 the parameter set used for the slot dimensions.
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> vertexes = base.GetVertexesFromParam(true, MachineStyleEnum.CLEAR_EDGE_TRIM, HandleViewType.向导边);
            PanelSimpleForRotate tempPanel = vertexes.Item1;
            CDoorHandleParam tempDoorHandleParam = vertexes.Item3;
            List<Vector3> machineVertexes = GeoMapHelper.LwPolylineToPolyline(vertexes.Item2, false, true);
            double panelThickness = tempPanel.Thickness;
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            // Orients the outline anticlockwise so that the TCRC_OUT offset later moves every
            // segment the same way.
            if (!GeoMathUtil.IsPolygonAntiClockWise(machineVertexes))
            {
                machineVertexes.Reverse();
            }
            var handleDiameter = base.handleTool.Diameter;
            double toolRadius = handleDiameter * 0.5;
            double innerSlotHeight = tempDoorHandleParam.InnerSlotHeight;
            //槽刀的走刀路线
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            NceCrcApi.crc_t compenType = NceCrcApi.crc_t.TCRC_OUT;
            double sideAvoidDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            // The outline is extended for mode 1 and then mode 2, using the side avoid distance
            // and the panel bounds; no return value is kept.
            DeviceHelper.GetExtendMillingVertexByDistance(machineVertexes, sideAvoidDistance, handleDiameter, maxX, minX, maxY, minY, 1, false);
            DeviceHelper.GetExtendMillingVertexByDistance(machineVertexes, sideAvoidDistance, handleDiameter, maxX, minX, maxY, minY, 2, false);
            double cutlength = CommonPosUtil.GetCutLengthForDiameter(handleDiameter, paramStation.SlotToolSpacing);
            // A positive HandleToolMaxFeedLength caps the step only when it is smaller; for
            // example, 12 from the diameter and a limit of 8 gives 8, and a limit of 0 keeps 12.
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < cutlength)
            {
                cutlength = paramStation.HandleToolMaxFeedLength;
            }
            // Offsetting outward by the tool radius turns the pocket outline into the path of the
            // tool centre.
            List<Vector3> vertexes3s = GeoMathUtil.PoylinePtVsDoCrc(machineVertexes, compenType, handleTool.Diameter / 2);
            Dictionary<OperatePlaneFlags, double> limitDistanfce = new Dictionary<OperatePlaneFlags, double>();
            // Points are limited by the tool radius plus the side avoid distance; a 6 mm tool with
            // 2 mm avoidance gives 5 mm.
            limitDistanfce.Add(OperatePlaneFlags.NULL, handleDiameter * 0.5+sideAvoidDistance);
            List<Vector3> positions = HandlesCommonUtil.GetPointsInPanelRange(vertexes3s, maxX, minX, maxY, minY, limitDistanfce, toolRadius);
            Vector3 paramTempPos = new Vector3(0, 0, 0);
            // Depth is taken from doorhandleBase's face. On POSITIVE_Z the tool sits at thickness
            // minus slot height, so 18 and 5 give Z 13; on any other face it sits at Z 5.
            if (doorhandleBase.ParamObj.CurFace == OperatePlaneFlags.POSITIVE_Z)
            {
                paramTempPos = new Vector3(0, 0, panelThickness - innerSlotHeight);
            }
            else
            {
                paramTempPos = new Vector3(0, 0, innerSlotHeight);
            }
            // Every point is a milling move at the single slot depth.
            positions.ForEach(p => machinePositions.Add(
                new MachiningSpeedPoint(
                    new netDxf.Vector3(p.X, p.Y, 0) + paramTempPos,
                    SpeedType.MILLING, false, 0)));
            // Points built for RIGHT_SIDE are rotated by the angle between RIGHT_SIDE and the real
            // direction, around tempPanel.
            if (camParamSource.Direction != OperatePlaneFlags.RIGHT_SIDE)
            {
                var angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.RIGHT_SIDE, camParamSource.Direction);
                var tempRote = RotateCommon.GetRotateAngleForMachinePoints(angle, tempPanel, machinePositions);
                machinePositions = tempRote.Item2;
            }
            return machinePositions;
        }
        /// <summary>
        /// 获取路径点铰小碗孔铰链
        /// </summary>
		private List<MachiningSpeedPoint> GetMachingPointsNormal()
		{
			Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> vertexes = base.GetVertexesFromParam(true,MachineStyleEnum.CLEAR_EDGE_TRIM,HandleViewType.向导边);
			PanelSimpleForRotate tempPanel = vertexes.Item1;
			CDoorHandleParam tempDoorHandleParam = vertexes.Item3;
			List<Vector3> machineVertexes = GeoMapHelper.LwPolylineToPolyline(vertexes.Item2, false,true);
			double panelThickness = tempPanel.Thickness;
			double maxX = tempPanel.MaxX;
			double minX = tempPanel.MinX;
			double maxY = tempPanel.MaxY;
			double minY = tempPanel.MinY;
			if (!GeoMathUtil.IsPolygonAntiClockWise(machineVertexes))
			{
				machineVertexes.Reverse();
			}
            var handleDiameter = base.handleTool.Diameter;
			double toolRadius = handleDiameter * 0.5;
			// The tool's SafeDist is used as the lift height when the path must clear the panel
			// between the two toolpaths.
			double toolMaxCutHeight = handleTool.SafeDist;
			double innerSlotHeight = tempDoorHandleParam.InnerSlotHeight;
			OperatePlaneFlags paramFacePos = tempDoorHandleParam.CurFace;
			// This distance (flag true) is used only for the retract positions; tempSafeDistance
			// (flag false) is used for extending and limiting.
			double sideAvoidDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation,true);
			NceCrcApi.crc_t compenType = NceCrcApi.crc_t.TCRC_OUT;
			double tempSafeDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
			DeviceHelper.GetExtendMillingVertexByDistance(machineVertexes, tempSafeDistance, handleDiameter, maxX, minX, maxY, minY, 1, false);
			DeviceHelper.GetExtendMillingVertexByDistance(machineVertexes, tempSafeDistance, handleDiameter, maxX, minX, maxY, minY, 2, false);
			double cutlength = CommonPosUtil.GetCutLengthForDiameter(handleDiameter, paramStation.SlotToolSpacing);
			if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < cutlength)
			{
				cutlength = paramStation.HandleToolMaxFeedLength;
			}
            //保存数据的list
            List<List<Vector3>> cutMachinePositions = new List<List<Vector3>>();
            //(当前直径-下刀最大宽度)/下刀最大宽度，首先左右边留1.5直径的动刀空间（在大开面情况可能留不了，后续处理）
            //1.5 当前直径-下刀最大宽度(合适的加工宽度)。 当前直径/合适的加工宽度。合适的加工宽度/下刀最大加工宽度  大开面如果一次走刀留不出空间就用0.5 
            List<Vector3> vertexes3s = GeoMathUtil.PoylinePtVsDoCrc(machineVertexes, compenType, handleTool.Diameter / 2);
            List<Vector3> basicPositions = vertexes3s;
            int cutNumber = 0;
            // Number of widening passes. Width 20, diameter 6 and step 5 give (14 / 5) truncated
            // to 2, plus 1, which makes 3 passes; a width no larger than the diameter gives none.
            if (tempDoorHandleParam.InnerSlotWidth > handleDiameter)
            {
                cutNumber = (int)((tempDoorHandleParam.InnerSlotWidth - handleDiameter) / cutlength);
                cutNumber++;
            }
            Dictionary<OperatePlaneFlags, double> limitDistanfce = new Dictionary<OperatePlaneFlags, double>();
            if (basicPositions.Count > 1)
            {
                List<Vector3> pFirtCutPoints = new List<Vector3>();
                // Each pass offsets the previous pass outward by the step, so the passes grow ring
                // by ring. The loop stops early once the current contour has two points or fewer.
                while (cutNumber > 0)
                {
                    if(basicPositions.Count <= 2)
                    {
                        break;
                    }
                    cutNumber--;
                    double tempValue = cutlength;
                    pFirtCutPoints = (GeoMathUtil.PoylinePtVsDoCrc(
                       basicPositions, compenType, tempValue));
                    // If a full step collapses the contour, half the step is tried once before the
                    // pass is judged.
                    if (pFirtCutPoints.Count <= 1)
                    {
                        pFirtCutPoints = (GeoMathUtil.PoylinePtVsDoCrc(
                       basicPositions, compenType, tempValue*0.5));
                    }                        
                    //确保无法切割 防止路径点为直线
                    if (pFirtCutPoints.Count > 1)
                    {
                        // Ring passes are limited by the tool radius alone, unlike the outer
                        // contour.
                        limitDistanfce.Clear();
                        limitDistanfce.Add(OperatePlaneFlags.NULL, toolRadius);
                        basicPositions = pFirtCutPoints;
                        List<Vector3> positions = HandlesCommonUtil.GetPointsInPanelRange(basicPositions, maxX, minX, maxY, minY, limitDistanfce, toolRadius);
                        basicPositions = pFirtCutPoints;
                        cutMachinePositions.Add(positions);
                    }
                    else if (pFirtCutPoints.Count == 1)
                    {
                        // A single remaining point means the offset cannot continue, so no further
                        // passes are made.
                        break;
                    }
                }
                limitDistanfce.Clear();
                // The outer contour is limited by the flag-false avoid distance plus the tool
                // radius before it is used as the level boundary.
                limitDistanfce.Add(OperatePlaneFlags.NULL, tempSafeDistance+ toolRadius);
                vertexes3s =HandlesCommonUtil.GetPointsInPanelRange(vertexes3s, maxX, minX, maxY, minY, limitDistanfce, toolRadius);
            }
            else
            {
                // Reached when the compensated contour has one point or none.
                throw new CamException(Obledex.Phoenix.Localization.Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow", string.Empty);
            }
            //机器点，刀路径点
            CDoorHandleParam innerCam = tempDoorHandleParam.DeepCopySelf();
            // The three-hole pattern is machined first. It is computed on tempPanel from a copy of
            // the outline's parameters.
            BaseHandlePos arc = HandlePosFactory.GetHandlePos(DoorHandlesType.SMALLHORNTHREE);
            arc.camParamSource = innerCam;
            arc.paramStation = this.paramStation;
            arc.handleTool = this.handleTool;
            arc.doorhandleBase = this.doorhandleBase;
            arc.machineStyle = this.machineStyle;
            arc.panelSimple = tempPanel;
            List<MachiningSpeedPoint> innerHornPoints = new List<MachiningSpeedPoint>();
            innerHornPoints = arc.GetMachingPoints();
            // NaN marks that the three-hole path produced no points; otherwise its last point is
            // passed to the level builder as a start hint.
            Vector3 lastPoint = Vector3.NaN;
            if (innerHornPoints.Count > 0)
            {
                lastPoint = innerHornPoints[innerHornPoints.Count - 1].Point;
            }
            //关键！！！，切中间槽的路线一定会在(如果没有起点向两端铣削会撞刀!!!,决定着开槽工艺 双槽有G01处理）
            List<MachiningSpeedPoint> xxxx = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, tempDoorHandleParam,
                paramStation, vertexes3s, cutMachinePositions, 
                paramFacePos, innerSlotHeight, tempPanel,handleTool, 
                new List<Vector3> { lastPoint },null);
            // Both parts are needed to join the three-hole path to the level passes; otherwise a
            // CamException is thrown.
            if (xxxx.Count > 0 && innerHornPoints.Count > 0)
            {
                Vector3 panelperformedPoint = innerHornPoints[innerHornPoints.Count - 1].Point;
                Vector3 transferPoint = xxxx[0].Point;
                //检查是否在阀体里抬刀
                panelperformedPoint = CommonPosUtil.GetSafePositionForFeedBackTool(panelperformedPoint, maxX, minX, maxY, minY, sideAvoidDistance, OperatePlaneFlags.NULL);
                transferPoint = CommonPosUtil.GetSafePositionForFeedBackTool(transferPoint, maxX, minX, maxY, minY, sideAvoidDistance, OperatePlaneFlags.NULL);
                OperatePlaneFlags FacePerformedPoint = CommonPosUtil.GetFacePosBesidePanel(new Vector2(panelperformedPoint.X, panelperformedPoint.Y), maxX, minX, maxY, minY);
                OperatePlaneFlags FaceTransferPoint = CommonPosUtil.GetFacePosBesidePanel(new Vector2(transferPoint.X, transferPoint.Y), maxX, minX, maxY, minY);
                // The safe exit point is added only when it differs from the real end of the
                // three-hole path.
                if (panelperformedPoint != innerHornPoints[innerHornPoints.Count - 1].Point)
                {
                    innerHornPoints.Add(
                        new MachiningSpeedPoint(new netDxf.Vector3(panelperformedPoint.X, panelperformedPoint.Y, panelperformedPoint.Z),
                        SpeedType.NORMAL, false, 0));
                }
                // Because && binds tighter than ||, this is true when the faces are equal, or when
                // they differ and the exit point lies beside a side face.
                if ((FacePerformedPoint != FaceTransferPoint) && FacePerformedPoint != OperatePlaneFlags.NULL
                         || FacePerformedPoint == FaceTransferPoint)
                {
                    // The transfer stays at the outer of the two depths: the higher Z on
                    // POSITIVE_Z, otherwise the lower. For example, 13 and 15 give 15 on
                    // POSITIVE_Z.
                    double tempZ = paramFacePos== OperatePlaneFlags.POSITIVE_Z ? Math.Max(panelperformedPoint.Z, transferPoint.Z) : Math.Min(panelperformedPoint.Z, transferPoint.Z);
                    innerHornPoints.Add(new MachiningSpeedPoint(new netDxf.Vector3(panelperformedPoint.X, panelperformedPoint.Y,tempZ),
                        SpeedType.TRASFER, false, 0));
                    innerHornPoints.Add(new MachiningSpeedPoint(new netDxf.Vector3(transferPoint.X, transferPoint.Y, tempZ),
                        SpeedType.TRASFER, false, 0));
                }
               else if (FacePerformedPoint != FaceTransferPoint || FacePerformedPoint == OperatePlaneFlags.NULL || FacePerformedPoint == OperatePlaneFlags.NULL)
                {
                    // Reached when the faces differ and the exit point is beside no side face. The
                    // tool then lifts clear of the panel, for example to 18 + 10 = 28 on
                    // POSITIVE_Z, or to -10 on other faces.
                    var tempZ = (paramFacePos== OperatePlaneFlags.POSITIVE_Z )? new Vector3(0, 0, panelThickness + toolMaxCutHeight) : (new Vector3(0, 0, -toolMaxCutHeight));
                    innerHornPoints.Add(new MachiningSpeedPoint(new netDxf.Vector3(panelperformedPoint.X, panelperformedPoint.Y, 0) + tempZ,
                        SpeedType.TRASFER, false, 0));
                    innerHornPoints.Add(new MachiningSpeedPoint(new netDxf.Vector3(transferPoint.X, transferPoint.Y, 0) + tempZ,
                        SpeedType.TRASFER, false, 0));
                }
                else
                {
                    innerHornPoints.Add(new MachiningSpeedPoint(new netDxf.Vector3(transferPoint.X, transferPoint.Y, panelperformedPoint.Z),
                        SpeedType.TRASFER, false, 0));
                }
                // The level passes follow the transfer moves.
                innerHornPoints.AddRange(xxxx);
            }
            else
            {
                throw new CamException(Obledex.Phoenix.Localization.Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points", string.Empty);
            }
            Vector3 p1 = innerHornPoints[0].Point;
            Vector3 p2 = innerHornPoints[innerHornPoints.Count - 1].Point;
            // Both ends of the whole path are moved to safe positions toward the handle's
            // Direction.
            p2 = CommonPosUtil.GetSafePositionForFeedBackTool(p2, maxX, minX, maxY, minY, sideAvoidDistance, tempDoorHandleParam.Direction);
            p1 = CommonPosUtil.GetSafePositionForFeedBackTool(p1, maxX, minX, maxY, minY, sideAvoidDistance, tempDoorHandleParam.Direction);
            //检查是否在阀体里抬刀
            if (!innerHornPoints[0].Point.Equals(p1, 0.1))
            {
                innerHornPoints.Insert(0,new MachiningSpeedPoint(p1,
                    SpeedType.NORMAL, false, 0));
            }
            innerHornPoints.Add(new MachiningSpeedPoint(p2,
                    SpeedType.NORMAL, false, 0));
            // The combined path is rotated from RIGHT_SIDE to the real direction around tempPanel,
            // as on the clear-edge path.
            if (camParamSource.Direction != OperatePlaneFlags.RIGHT_SIDE)
            {
                var angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.RIGHT_SIDE, camParamSource.Direction);
                innerHornPoints = RotateCommon.GetRotateAngleForMachinePoints(angle, tempPanel, innerHornPoints).Item2;
            }
            return innerHornPoints;
		}
	}
}
