/*
 * Computes tool-centre paths, as lists of MachiningSpeedPoint, and outline vertices for
 * door-handle slots milled from the back of a panel. The public fields hold the station
 * parameters, handle definition, CAM parameter, tool and panel; CheckParamHasValue requires five
 * of them before GetMachingPoints picks one of four private generators by machineStyle. Each
 * generator first calls GetVertexesFromParam, which rotates copies of the panel and parameter so
 * the handle direction becomes 铣刀平面底面 and asks the overridable GetVertexesFromBackSide for the
 * outline. The generator then offsets that outline into tool-centre rings, clips them to the
 * panel, expands them into depth levels, adds safe entry and exit points, and rotates the result
 * back to camParamSource.Direction. GetOxhornTwoFromParamInBack and GetSideSlotInfo build outline
 * geometry for some handle types, and the two protected CloseInside methods give subclasses more
 * closed-pocket generators.
 */
using NceCrcHelper;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.netMap;
using netCore.RotatePanel;
using Obledex.Phoenix.Localization;
using netCore.ParamHelper;
using netCore.Model;
using crc_t = NceCrcHelper.NceCrcApi.crc_t;
using insert_t = NceCrcHelper.NceCrcApi.insert_t;
using EnumFlags = netModel.netHole.EnumFlags;
namespace netCore.MachinePoints
{
  public abstract class BaseHandlePos
  {
    /// <summary>
    /// Station-wide settings read throughout: the side avoid distance, AdditionalDepthDoorHandle
    /// for cut-through depth, SlotToolSpacing and HandleToolMaxFeedLength for the step between
    /// rings, and HandleSideLenLeft. It is one of the five references CheckParamHasValue requires.
    /// </summary>
    public GlobalProcessParamUtil paramStation;
    public CBaseDoorHandle doorhandleBase;
    public bool AdvanceEnable;
    public AdvanceSettingEntity AdvanceSetting;
    /// <summary>
    /// The CAM parameter as supplied. The generators never rotate it; they work on the deep copy
    /// returned by GetVertexesFromParam and read only its Direction here to decide whether to
    /// rotate their finished points back.
    /// </summary>
    public CDoorHandleParam camParamSource;
    /// <summary>
    /// Its Diameter sets every offset radius, and its OperatePlane decides in GetMachingPoints
    /// whether any points are produced at all.
    /// </summary>
    public CTool handleTool;
    public PanelSimpleForRotate panelSimple;
    /// <summary>
    /// Selects the generator in GetMachingPoints and is also tested by the side-extend check in
    /// GetSpeedPointsForDoorHandleInBack. Neither constructor assigns it.
    /// </summary>
    public MachineStyleEnum machineStyle;
    public double HasCutNarrowWidth;

    /// <summary>
    /// Leaves every field unset; CheckParamHasValue throws until paramStation, doorhandleBase,
    /// camParamSource, handleTool and panelSimple are all assigned.
    /// </summary>
    public BaseHandlePos()
    {
    }

    /// <summary>
    /// Stores exactly the five references CheckParamHasValue checks; machineStyle and the remaining
    /// fields keep their defaults and must be set separately.
    /// </summary>
    public BaseHandlePos(GlobalProcessParamUtil _paramStation, CBaseDoorHandle _doorhandleBase, CDoorHandleParam _camParamSource, CTool _handleTool, PanelSimpleForRotate _panelSimple)
    {
      this.paramStation = _paramStation;
      this.doorhandleBase = _doorhandleBase;
      this.camParamSource = _camParamSource;
      this.handleTool = _handleTool;
      this.panelSimple = _panelSimple;
    }

    /// <summary>
    /// Guard for the generators, which dereference these fields without further checks. A single
    /// null among the five raises a CamException whose localized message ends with the ParamIsNull
    /// marker.
    /// </summary>
    protected void CheckParamHasValue()
    {
      if (this.paramStation == null || this.doorhandleBase == null || (this.camParamSource == null || this.handleTool == null) || this.panelSimple == null)
        throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nCheckParamHasValue:ParamIsNull", string.Empty);
    }

    /// <summary>
    /// Entry point. It produces points only when the tool works on 铣刀平面上面 or 铣刀平面下面 and
    /// machineStyle is one of 边齐圆边开槽, 圆弧槽端齐拉手, 闭式槽 or 内型拉手; each style maps to exactly one private
    /// generator.
    /// </summary>
    public virtual List<MachiningSpeedPoint> GetMachingPoints()
    {
      // Runs before any branching, so a null field throws even when the tool plane or style would
      // have led to an empty result.
      CheckParamHasValue();
      if (handleTool.OperatePlane == OperatePlaneFlags.铣刀平面上面 || handleTool.OperatePlane == OperatePlaneFlags.铣刀平面下面)
      {
        if (machineStyle == MachineStyleEnum.边齐圆边开槽)
        {
            return GetSpeedPointsForDoorHandleClearEdgeInBack();
        }
        else if (machineStyle == MachineStyleEnum.圆弧槽端齐拉手)
        {
            return GetSpeedPointsForDoorHandleInBack();
        }
        else if (machineStyle == MachineStyleEnum.闭式槽)
        {
            return GetSpeedPointsForInsideInBack();
        }
        else if (machineStyle == MachineStyleEnum.内型拉手)
        {
            return GetSpeedPointsForInnerFormInBack();
        }
      }
      // Reached for any other tool plane or style, including 未知; callers get an empty list, never
      // null.
      return new List<MachiningSpeedPoint>();
    }

    /// <summary>
    /// Returns a rotated working panel, the outline vertices and a rotated parameter copy as one
    /// tuple. The generators read Item1 for bounds, Item2 for the outline and Item3 for depth,
    /// faces and type, so all three must stay in the same frame.
    /// </summary>
    public Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> GetVertexesFromParam(bool backDirection = false, MachineStyleEnum styleEnum = MachineStyleEnum.未知, HandleViewType handleVertexType = HandleViewType.正面视图)
    {
      List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
      // A fresh panel built from panelSimple's dimensions and bounds; rotating it leaves the
      // shared panelSimple untouched for later calls.
      PanelSimpleForRotate tempPanel = new PanelSimpleForRotate(this.panelSimple.Length, this.panelSimple.Width, this.panelSimple.Thickness, this.panelSimple.MaxX, this.panelSimple.MinX, this.panelSimple.MaxY, this.panelSimple.MinY);
      // Deep copy, so the face updates below never change camParamSource, whose Direction is still
      // needed later to choose the angle for rotating points back.
      CDoorHandleParam dupicateParam = ObjectHelper.DeepCopy(this.camParamSource);
      // No rotation is needed when the handle already points at 铣刀平面底面; otherwise the panel and
      // the face flags are turned so that it does.
      if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面)
      {
        double rotateAngle = RotateCommon.GetRangleFromDirection(this.camParamSource.Direction, OperatePlaneFlags.铣刀平面底面);
        // Passing null vertices rotates only the panel bounds; the outline is generated
        // afterwards, directly in the rotated frame.
        Tuple<PanelSimpleForRotate, List<LwPolylineVertex>> rotateResult = RotateCommon.GetRotateAngleForLwPolyline(rotateAngle, tempPanel, null);
        tempPanel = rotateResult.Item1;
        // A fixed 铣刀平面上面 goes in as the first face argument; the returned triple replaces the
        // copy's CurFace, Direction and ArrowFace, in that order.
        OperatePlaneFlags curFace = OperatePlaneFlags.铣刀平面上面;
        Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> faceResult = CHoleMath.UpdateFaceArrowDirectionRotateResult(rotateAngle, curFace, dupicateParam.CurFace, dupicateParam.Direction, dupicateParam.ArrowFace);
        dupicateParam.CurFace = faceResult.Item1;
        dupicateParam.Direction = faceResult.Item2;
        dupicateParam.ArrowFace = faceResult.Item3;
      }
      // 无视图 skips outline generation, so the tuple carries an empty vertex list.
      if (handleVertexType != HandleViewType.无视图)
        vertexes = this.GetVertexesFromBackSide(tempPanel, dupicateParam, styleEnum, handleVertexType);
      // With backDirection true the outline stays in the 铣刀平面底面 frame. All four generators ask for
      // this, because they build points in that frame and rotate the finished points back
      // themselves.
      if (backDirection)
        return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam>(tempPanel, vertexes, dupicateParam);
      // The outline is rotated back only when a rotation happened, the copy really ended on
      // 铣刀平面底面, and there is something to rotate.
      if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面 && dupicateParam.Direction == OperatePlaneFlags.铣刀平面底面 && vertexes.Count > 0)
      {
        if (handleVertexType == HandleViewType.侧面视图)
        {
          // The side view has its own back-rotation, based on the from and to directions rather
          // than on an angle.
          vertexes = RotateCommon.GetRotateAngleForLwPolylineForSide(tempPanel, vertexes, OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction);
        }
        else
        {
            // The reverse of the first angle, from 铣刀平面底面 to the source direction. Only Item2 is
            // kept, so the returned panel and parameter stay in the rotated frame while the
            // vertices do not.
            double backAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction);
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>> tuple = RotateCommon.GetRotateAngleForLwPolyline(backAngle, tempPanel, vertexes);
            vertexes = tuple.Item2;
        }
      }
      return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam>(tempPanel, vertexes, dupicateParam);
    }
    /// <summary>
    /// Base version has no sub-objects; subclasses that split a handle into several CAM objects
    /// override it.
    /// </summary>
    public virtual List<BaseCamObject> GetSubCamList(bool backDirection = false)
    {
      return new List<BaseCamObject>();
    }

    /// <summary>
    /// Outline hook for the whole class. The base returns an empty list, so GetVertexesFromParam
    /// yields no vertices and GetSpeedPointsForCutNarrowInBack returns nothing unless a subclass
    /// supplies the shape.
    /// </summary>
    public virtual List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
    {
      return new List<LwPolylineVertex>();
    }

    /// <summary>
    /// Builds the pass for the narrow inner slot that the two back generators merge after their
    /// main pocket. It returns an empty list for a 铰链槽 source, for handle types other than 墙形拉手,
    /// 成型异型内型拉手 and 成型闭式角码, for a non-positive InnerSlotWidth, and for an outline with fewer than
    /// two vertices. preList carries the last point of the caller's path into
    /// GetMachingSpeedPointInLevel.
    /// </summary>
    public virtual List<MachiningSpeedPoint> GetSpeedPointsForCutNarrowInBack(PanelSimpleForRotate tempPanel, CDoorHandleParam camParam, List<OperatePlaneFlags> faceOutRangeList, List<Vector3> preList)
    {
      if (camParam.SourceType == CamObjectType.铰链槽)
      {
        return new List<MachiningSpeedPoint>();
      }

      if (camParam.DoorHandleType != EnumFlags.DoorHandlesType.墙形拉手 && camParam.DoorHandleType != EnumFlags.DoorHandlesType.成型异型内型拉手 && camParam.DoorHandleType != EnumFlags.DoorHandlesType.成型闭式角码)
        return new List<MachiningSpeedPoint>();

      if (camParam.InnerSlotWidth <= 0)
        return new List<MachiningSpeedPoint>();

      List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
      List<List<Vector3>> centerPointsListMain = new List<List<Vector3>>();

      List<LwPolylineVertex> backVertexes = new List<LwPolylineVertex>();
      // Always asks for the 折边圆弧拉手 outline in 背面视图, whatever the caller's machineStyle is.
      backVertexes = this.GetVertexesFromBackSide(tempPanel, camParam, MachineStyleEnum.折边圆弧拉手, HandleViewType.背面视图);
      if (backVertexes.Count < 2)
        return new List<MachiningSpeedPoint>();

      double panelThickness = tempPanel.Thickness;
      double panelMaxX = tempPanel.MaxX;
      double panelMinX = tempPanel.MinX;
      double panelMaxY = tempPanel.MaxY;
      double panelMinY = tempPanel.MinY;
      double panelLength = tempPanel.Length;
      double panelWidth = tempPanel.Width;
      double handleDepth = ParamHelper.ParamToDoorHandle.GetSpecialLength(camParam, panelLength, panelWidth);
      double handleSlotSpacing = this.GetSpecialDistanceX(camParam, panelLength, panelWidth);

      List<Vector3> lwPolylineToPolyline = GeoMapHelper.LwPolylineToPolyline(backVertexes, false, true);
      // Outlines may arrive in either winding; forcing anticlockwise order means every LEFT offset
      // below lands on the same side of the contour.
      if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineToPolyline))
      {
        lwPolylineToPolyline.Reverse();
      }

      double diameter = handleTool.Diameter;
      double r = diameter * 0.5;
      double avoidSideRadius = diameter;
      // Full panel thickness plus the station's extra depth; it goes into the thickness slot of
      // GetMachingSpeedPointInLevel, while the parameter's own Depth goes into the last argument.
      double handleThickness = panelThickness + paramStation.AdditionalDepthDoorHandle;
      double depth = camParam.Depth;
      OperatePlaneFlags direction = camParam.Direction;
      OperatePlaneFlags curFace = camParam.CurFace;
      // Every offset in this class uses CRC_COMPLETE with insert_t.LEFT; only the distance changes
      // between calls.
      crc_t crcType = crc_t.CRC_COMPLETE;


      // avoidSideRadius is reset here to avoid distance plus tool radius, replacing the diameter
      // it was first given. For example, avoid 3 and diameter 10 give 8, the clearance used for
      // the safe start and end points.
      double avoidSideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
      avoidSideRadius = avoidSideDistance + r;

      // Extends the first vertex (firstorend 1) and then the last (firstorend 2) by the avoid
      // distance, with positions inside the panel allowed. No result is kept, so any effect is on
      // the list passed in, before it is offset.
      DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineToPolyline, avoidSideDistance, diameter, panelMaxX, panelMinX, panelMaxY, panelMinY, firstorend: 1, posCanInPanel: true, direction: OperatePlaneFlags.铣刀平面无);
      DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineToPolyline, avoidSideDistance, diameter, panelMaxX, panelMinX, panelMaxY, panelMinY, firstorend: 2, posCanInPanel: true, direction: OperatePlaneFlags.铣刀平面无);

      // First tool-centre ring, half a diameter inside the outline.
      List<Vector3> centerPointsMain = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineToPolyline, crcType, diameter / 2.0, insert_t.LEFT, false);
      List<Vector3> centerPoints = new List<Vector3>();
      centerPoints.AddRange(centerPointsMain);

      Dictionary<OperatePlaneFlags, double> dicRangeList = new Dictionary<OperatePlaneFlags, double>();
      // One entry keyed 铣刀平面无 gives GetPointsInPanelRange a single clearance of avoid distance
      // plus radius from every panel edge.
      dicRangeList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
      List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> outList = null;
      // An offset of one point or none means the tool is too wide for the outline. The main ring
      // is then dropped and a straight-line path from GetLineMachineFromBack on the raw outline is
      // used instead; if that is empty too, a CamException tagged ToolsDiameterBigPositionError is
      // thrown.
      if (centerPoints.Count <= 1)
      {
        centerPointsMain.Clear();
        centerPoints.Clear();
        centerPoints.AddRange(lwPolylineToPolyline);
        List<Vector3> lineMachinePoints = HandlesCommonUtil.GetLineMachineFromBack(paramStation, centerPoints, camParam, diameter, avoidSideDistance, tempPanel);
        if (lineMachinePoints.Count > 0)
        {
          List<Vector3> insidePoints = new List<Vector3>();
          for (int index = 0; index < lineMachinePoints.Count; ++index)
          {
            // Keeps only X and Y of each line point; the depth is passed separately to
            // GetMachingSpeedPointInLevel below.
            insidePoints.Add(new Vector3(lineMachinePoints[index].X, lineMachinePoints[index].Y, 0.0));
          }

          centerPointsListMain.Add(insidePoints);
        }
        else
        {
          throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
        }
      }
      else
      {
        // When the handle must be broken, GetHandleBrokenLen is called with its result discarded.
        // Both branches then clip the main ring with the same avoid-plus-radius clearance.
        if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1)
        {
          CommonHelper.GetHandleBrokenLen(camParam, handleTool, paramStation, true);
          dicRangeList.Clear();
          dicRangeList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
          centerPointsMain = HandlesCommonUtil.GetPointsInPanelRange(centerPointsMain, panelMaxX, panelMinX, panelMaxY, panelMinY, dicRangeList, r);
        }
        else
        {
          dicRangeList.Clear();
          dicRangeList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
          centerPointsMain = HandlesCommonUtil.GetPointsInPanelRange(centerPointsMain, panelMaxX, panelMinX, panelMaxY, panelMinY, dicRangeList, r);
        }
      }
      // Expands the clipped ring, or the line path, into machining levels down to depth. preList
      // links the pass to the caller's last point, and outList is still null, so no last-range
      // list is applied.
      machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(this.doorhandleBase, camParam, this.paramStation, centerPointsMain, centerPointsListMain, curFace, handleThickness, tempPanel, handleTool, preList, outList, OperatePlaneFlags.铣刀平面无, 0.0, depth);

      // Both ends are read by index, so this requires GetMachingSpeedPointInLevel to return at
      // least one point.
      Vector3 startPoint = machinePositions[0].Point;
      Vector3 endPoint = machinePositions[machinePositions.Count - 1].Point;
      // Moves the end and start points to positions kept avoidSideRadius clear of the panel edges,
      // taking direction into account, so the tool approaches and retracts outside the material.
      endPoint = CommonPosUtil.GetSafePositionForFeedBackTool(endPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, avoidSideRadius, direction);
      startPoint = CommonPosUtil.GetSafePositionForFeedBackTool(startPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, avoidSideRadius, direction);
      // The safe start is inserted only when it differs from the first point by more than 0.1. The
      // safe end is always appended, even when it equals the last point. Both are tagged 换刀安全高度信号.
      if (!machinePositions[0].Point.Equals(startPoint, 0.1))
        machinePositions.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.换刀安全高度信号, false));
      machinePositions.Add(new MachiningSpeedPoint(endPoint, SpeedType.换刀安全高度信号, false));
      return machinePositions;
    }

    /// <summary>
    /// Returns the side-slot thickness and a rectangle (right top, right bottom, left top, left
    /// bottom) running from maxY down by that thickness. Styles other than 圆弧槽端齐拉手, 异型端齐拉手 and 未知,
    /// or any view but 正面视图, get zero and four nulls. When GetSideSlotLength reports no side slot,
    /// the result is zero with default-constructed vertices, not nulls.
    /// </summary>
    public Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> GetSideSlotInfo(PanelSimpleForRotate panelSimpleTemp, CDoorHandleParam doorHandleParam, MachineStyleEnum styleEnum = MachineStyleEnum.未知, HandleViewType handleVertexType = HandleViewType.正面视图)
    {
      if ((styleEnum != MachineStyleEnum.圆弧槽端齐拉手 && styleEnum != MachineStyleEnum.异型端齐拉手 && styleEnum != MachineStyleEnum.未知) || handleVertexType != HandleViewType.正面视图)
        return new Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(0.0, null, null, null, null);
      double sideSlotThickness = 0.0;
      LwPolylineVertex rightTop = new LwPolylineVertex();
      LwPolylineVertex rightBottom = new LwPolylineVertex();
      LwPolylineVertex leftTop = new LwPolylineVertex();
      LwPolylineVertex leftBottom = new LwPolylineVertex();
      double panelMaxX = panelSimpleTemp.MaxX;
      double panelMinX = panelSimpleTemp.MinX;
      double panelMaxY = panelSimpleTemp.MaxY;
      // slotLength is the handle's effective length and distanceX its start offset from the panel
      // end. GetSpecialDistanceX returns 0 for the flush handle types.
      double slotLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(doorHandleParam, panelSimpleTemp.Length, panelSimpleTemp.Width);
      double distanceX = this.GetSpecialDistanceX(doorHandleParam, panelSimpleTemp.Length, panelSimpleTemp.Width);
      Tuple<bool, double> sideSlotLength = ParamHelper.ParamToDoorHandle.GetSideSlotLength(doorHandleParam, panelSimpleTemp.Length, panelSimpleTemp.Width);
      if (sideSlotLength.Item1)
      {
        double sideLength = sideSlotLength.Item2;
        sideSlotThickness = doorHandleParam.SlotSideThickness;
        // Centres the side slot on the handle. For example, minX 0, distanceX 100, slotLength 40
        // and sideLength 60 give offset 10, so the side slot spans X 90 to 150 around a handle
        // spanning 100 to 140, both centred at 120.
        double offset = (sideLength - slotLength) * 0.5;
        // Flush types (长直拉手边齐槽, 异形端齐拉手, 异型波尔多拉手, 成型闭式角码) start the side slot at the panel end
        // instead of centring it.
        if (doorHandleParam.DoorHandleType == EnumFlags.DoorHandlesType.长直拉手边齐槽 || doorHandleParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 || (doorHandleParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 || doorHandleParam.DoorHandleType == EnumFlags.DoorHandlesType.成型闭式角码))
        {
          offset = sideLength - slotLength;
          // With ArrowFace 铣刀平面右侧半圆 the side slot runs from minX to minX + sideLength; for
          // example, minX 0 and sideLength 60 give X 0 to 60.
          if (doorHandleParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
          {
            rightTop = new LwPolylineVertex(panelMinX + sideLength, panelMaxY);
            rightBottom = new LwPolylineVertex(panelMinX + sideLength, panelMaxY - sideSlotThickness);
            leftTop = new LwPolylineVertex(panelMinX, panelMaxY);
            leftBottom = new LwPolylineVertex(panelMinX, panelMaxY - sideSlotThickness);
          }
          else if (doorHandleParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
          {
            rightTop = new LwPolylineVertex(panelMaxX + offset, panelMaxY);
            rightBottom = new LwPolylineVertex(panelMaxX + offset, panelMaxY - sideSlotThickness);
            leftTop = new LwPolylineVertex(panelMaxX - sideLength, panelMaxY);
            leftBottom = new LwPolylineVertex(panelMaxX - sideLength, panelMaxY - sideSlotThickness);
          }
        }
        else if (doorHandleParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
        {
          // Right-arrow general case: the rectangle runs from minX + distanceX - offset to that
          // plus sideLength. Top and bottom arrow faces reach no branch and keep the default
          // vertices.
          rightTop = new LwPolylineVertex(panelMinX + distanceX + sideLength - offset, panelMaxY);
          rightBottom = new LwPolylineVertex(panelMinX + distanceX + sideLength - offset, panelMaxY - sideSlotThickness);
          leftTop = new LwPolylineVertex(panelMinX + distanceX - offset, panelMaxY);
          leftBottom = new LwPolylineVertex(panelMinX + distanceX - offset, panelMaxY - sideSlotThickness);
        }
        else if (doorHandleParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
        {
          // Mirror of the right-arrow case, measured from maxX towards smaller X.
          rightTop = new LwPolylineVertex(panelMaxX - distanceX + offset, panelMaxY);
          rightBottom = new LwPolylineVertex(panelMaxX - distanceX + offset, panelMaxY - sideSlotThickness);
          leftTop = new LwPolylineVertex(panelMaxX - distanceX - sideLength + offset, panelMaxY);
          leftBottom = new LwPolylineVertex(panelMaxX - distanceX - sideLength + offset, panelMaxY - sideSlotThickness);
        }
      }
      return new Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(sideSlotThickness, rightTop, rightBottom, leftTop, leftBottom);
    }

    /// <summary>
    /// Gives the handle's start offset from the panel end. For 墙形拉手 and 成型波尔多拉手 with AdaptForPanel
    /// 1, the offset is measured from the far end: panel dimension minus Length minus DistanceX2,
    /// kept only if non-negative. For example, panelLength 600, Length 200 and DistanceX2 50 give
    /// 350.
    /// </summary>
    public double GetSpecialDistanceX(CDoorHandleParam camParam, double panelLength, double panelWidth)
    {
      double distanceX = camParam.DistanceX;
      if (camParam.DoorHandleType == EnumFlags.DoorHandlesType.墙形拉手 || camParam.DoorHandleType == EnumFlags.DoorHandlesType.成型波尔多拉手)
      {
        if (camParam.AdaptForPanel == 1)
        {
          // Left and right semicircle directions measure along panelWidth; top and bottom faces
          // measure along panelLength. Any other direction keeps DistanceX.
          if (camParam.Direction == OperatePlaneFlags.铣刀平面左侧半圆 || camParam.Direction == OperatePlaneFlags.铣刀平面右侧半圆)
          {
            if (panelWidth - camParam.Length - camParam.DistanceX2 >= 0.0)
              distanceX = panelWidth - camParam.Length - camParam.DistanceX2;
          }
          else if ((camParam.Direction == OperatePlaneFlags.铣刀平面顶面 || camParam.Direction == OperatePlaneFlags.铣刀平面底面) && panelLength - camParam.Length - camParam.DistanceX2 >= 0.0)
            distanceX = panelLength - camParam.Length - camParam.DistanceX2;
        }
      }
      else
      {
        // These flush types always start at the panel end, so their offset is 0 whatever DistanceX
        // holds.
        if (camParam.DoorHandleType == EnumFlags.DoorHandlesType.长直拉手边齐槽 || camParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 || camParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 || camParam.DoorHandleType == EnumFlags.DoorHandlesType.成型闭式角码)
          return 0.0;

        // 长圆弧 is measured to the arc's start, one Radius earlier: DistanceX 100 and Radius 20 give
        // 80.
        if (camParam.DoorHandleType == EnumFlags.DoorHandlesType.长圆弧)
        {
          double arcPos = distanceX - camParam.Radius;
          distanceX = arcPos;
        }
      }
      return distanceX;
    }
    /// <summary>
    /// Handles 边齐圆边开槽. It cuts a single contour pass offset by the tool radius plus ClearEdgeBias,
    /// with no inner rings and no narrow pass, then adds safe ends and rotates the points back to
    /// the source direction.
    /// </summary>
    private List<MachiningSpeedPoint> GetSpeedPointsForDoorHandleClearEdgeInBack()
    {
      // backDirection true keeps the outline, panel and parameter copy in the 铣刀平面底面 frame; the
      // rotation back happens at the end on the finished points.
      var vertexN = GetVertexesFromParam(true, MachineStyleEnum.边齐圆边开槽, HandleViewType.背面视图);
      List<Vector3> lwPolylineToPolyline = GeoMapHelper.LwPolylineToPolyline(vertexN.Item2, false, true);
      var tempPanel = vertexN.Item1;
      CDoorHandleParam dupicateParam = vertexN.Item3;
      double panelMaxX = tempPanel.MaxX;
      double panelMinX = tempPanel.MinX;
      double panelMaxY = tempPanel.MaxY;
      double panelMinY = tempPanel.MinY;
      double panelThickness = tempPanel.Thickness;
      if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineToPolyline))
      {
        lwPolylineToPolyline.Reverse();
      }

      double diameter = handleTool.Diameter;
      double r = diameter * 0.5;
      double arcSpacing = dupicateParam.ClearEdgeBias;
      double depth = dupicateParam.Depth;
      // A cut-through parameter ignores Depth and mills the panel thickness plus the station's
      // extra depth; for example, 18 plus 1 gives 19.
      if (dupicateParam.CutThrough)
      {
        depth = panelThickness + paramStation.AdditionalDepthDoorHandle;
      }

      OperatePlaneFlags direction = dupicateParam.Direction;
      OperatePlaneFlags curFace = dupicateParam.CurFace;
      crc_t crcType = crc_t.CRC_COMPLETE;

      double avoidSideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
      double radius = avoidSideDistance + r;

      // firstorend 0 with positions inside the panel disallowed and the handle's direction. No
      // result is kept, so any effect is on the list passed in.
      DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineToPolyline, avoidSideDistance, diameter, panelMaxX, panelMinX, panelMaxY, panelMinY, firstorend: 0, posCanInPanel: false, direction: direction);
      // Extra offset for the clear edge: diameter 10 and ClearEdgeBias 2 put the tool centre 7
      // inside the outline.
      List<Vector3> offsetPoints = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineToPolyline, crcType, diameter / 2.0 + arcSpacing, insert_t.LEFT, false);
      Dictionary<OperatePlaneFlags, double> dicRangeList = new Dictionary<OperatePlaneFlags, double>();
      dicRangeList.Add(OperatePlaneFlags.铣刀平面无, diameter * 0.5 + avoidSideDistance);
      //获取点位在加工板件范围内的点位
      List<Vector3> pointsInRange = HandlesCommonUtil.GetPointsInPanelRange(offsetPoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicRangeList, r);

      // Called with an empty ring list, so only the single contour is expanded into depth levels;
      // here depth fills the thickness slot.
      List<MachiningSpeedPoint> Result = HandlesCommonUtil.GetMachingSpeedPointInLevel(this.doorhandleBase, dupicateParam, this.paramStation, pointsInRange, new List<List<Vector3>>(), curFace, depth, tempPanel, handleTool);
      Vector3 startPoint = Result[0].Point;
      Vector3 endPoint = Result[Result.Count - 1].Point;
      // No direction is passed here, unlike the other generators; the clearance is avoid distance
      // plus radius.
      endPoint = CommonPosUtil.GetSafePositionForFeedBackTool(endPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, radius);
      startPoint = CommonPosUtil.GetSafePositionForFeedBackTool(startPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, radius);
      if (!Result[0].Point.Equals(startPoint, 0.1))
        Result.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.刀具走点));
      Result.Add(new MachiningSpeedPoint(endPoint, SpeedType.刀具走点));

      // Undoes the rotation from GetVertexesFromParam: the angle runs from 铣刀平面底面 back to the
      // original direction, and the tool points are rotated with the working panel.
      if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面)
      {
        double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction);
        Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> tuple = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, tempPanel, Result);
        Result = tuple.Item2;
      }
      return Result;
    }

    /// <summary>
    /// Handles 圆弧槽端齐拉手. It takes the main contour ring, and for blind slots a series of further
    /// rings stepping outward toward the handle direction until the slot edge is covered. It then
    /// merges a narrow-slot pass, optional side-extend passes and safe ends, and rotates the points
    /// back.
    /// </summary>
    private List<MachiningSpeedPoint> GetSpeedPointsForDoorHandleInBack()
    {
      var vertexN = GetVertexesFromParam(true, MachineStyleEnum.圆弧槽端齐拉手, HandleViewType.背面视图);
      List<Vector3> lwPolylineToPolyline = GeoMapHelper.LwPolylineToPolyline(vertexN.Item2, false, true);
      var tempPanel = vertexN.Item1;
      CDoorHandleParam dupicateParam = vertexN.Item3;
      double panelThickness = tempPanel.Thickness;
      double panelMaxX = tempPanel.MaxX;
      double panelMinX = tempPanel.MinX;
      double panelMaxY = tempPanel.MaxY;
      double panelMinY = tempPanel.MinY;
      double panelLength = tempPanel.Length;

      double diameter = handleTool.Diameter;
      double r = diameter * 0.5;
      if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineToPolyline))
      {
        lwPolylineToPolyline.Reverse();
      }

      double depth = dupicateParam.Depth;
      if (dupicateParam.CutThrough)
      {
        depth = panelThickness + paramStation.AdditionalDepthDoorHandle;
      }

      OperatePlaneFlags direction = dupicateParam.Direction;
      OperatePlaneFlags curFace = dupicateParam.CurFace;
      crc_t crcType = crc_t.CRC_COMPLETE;

      double avoidSideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
      double radius = avoidSideDistance + r;
      DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineToPolyline, avoidSideDistance, diameter, panelMaxX, panelMinX, panelMaxY, panelMinY, firstorend: 0, posCanInPanel: false, direction: direction);
      // offset2 is the step between rings, derived from the diameter and SlotToolSpacing and
      // capped by HandleToolMaxFeedLength when that is positive and smaller. For example, a
      // derived 8 with a maximum of 6 gives 6; a maximum of 0 leaves 8.
      double offset2 = CommonPosUtil.GetCutLengthForDiameter(diameter, paramStation.SlotToolSpacing, false);
      if (paramStation.HandleToolMaxFeedLength > 0.0 && paramStation.HandleToolMaxFeedLength < offset2)
        offset2 = paramStation.HandleToolMaxFeedLength;

      List<List<Vector3>> centerPointsListMain = new List<List<Vector3>>();
      List<Vector3> centerPoints = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineToPolyline, crcType, diameter / 2.0, insert_t.LEFT, false);
      // A separate copy, so the ring loop can replace ringPoints while centerPoints keeps the
      // first contour.
      List<Vector3> ringPoints = new List<Vector3>(centerPoints);

      List<OperatePlaneFlags> cutOutDirectionList = new List<OperatePlaneFlags>();
      // The handle direction always comes first. For 长直拉手边齐槽 and 成型闭式角码 the face opposite
      // ArrowFace is added, since those slots also open on that side; the list is handed to
      // GetSpeedPointsForCutNarrowInBack.
      cutOutDirectionList.Add(dupicateParam.Direction);
      if (dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.长直拉手边齐槽 || dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.成型闭式角码)
      {
        if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面顶面)
        {
          cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面底面);
        }
        else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面底面)
        {
          cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面顶面);
        }
        else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
        {
          cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面右侧半圆);
        }
        else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
        {
          cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面左侧半圆);
        }
      }

      Dictionary<OperatePlaneFlags, double> dicRangeList = new Dictionary<OperatePlaneFlags, double>();
      dicRangeList.Add(OperatePlaneFlags.铣刀平面无, r);
      double residualHandleDistanceX = 0.0;
      List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> outList = null;
      // With two or more centre points the ring approach applies; otherwise the straight-line
      // fallback in the else branch is used.
      if (ringPoints.Count > 1)
      {
        // Cut-through slots skip the extra rings; only blind slots need stepping toward the side.
        if (!dupicateParam.CutThrough)
        {
          // Largest distance still to travel from the ring toward the panel side in the handle
          // direction; the loop keeps stepping while this stays positive.
          double columnOutDistance = DeviceHelper.GetDistanceToSideMax(ringPoints, direction, panelMaxX, panelMinX, panelMaxY, panelMinY);
          //范围
          dicRangeList.Clear();
          dicRangeList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
          List<Vector3> pointsInPanelRange = HandlesCommonUtil.GetPointsInPanelRange(centerPoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicRangeList, r);
          // Fills outList for the last level and returns, by ref, the residual distance used to
          // shift the target. A positive value means the handle's remaining reach is already
          // covered, so it is subtracted from the radius.
          outList = HandlesCommonUtil.GetRangeListTuple(dupicateParam, handleTool, paramStation, pointsInPanelRange, tempPanel, dupicateParam.Direction, ref residualHandleDistanceX);

          #region 计算偏移
          // With r 5 and a residual of 2, each distance check below adds 3, so rings continue
          // until the centre line is within 3 of the side.
          double secondCenterOffsetDistance = r - residualHandleDistanceX;
          // Machine direction 0 clips inner rings to the tool radius only; any other value adds
          // the avoid distance as well.
          if (CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, dupicateParam.MachingDirection) == 0)
          {
            //范围
            dicRangeList.Clear();
            dicRangeList.Add(OperatePlaneFlags.铣刀平面无, r);
          }
          else
          {
            //范围
            dicRangeList.Clear();
            dicRangeList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
          }
          #endregion
          columnOutDistance += secondCenterOffsetDistance;

          if (columnOutDistance > 0.0)
          {
            // At most 100 rings, and a ring needs more than two points to be offset again.
            int loopCount = 100;
            bool IsDivdeTwice = false;
            while (loopCount > 0 && ringPoints.Count > 2 && columnOutDistance > 0.0)
            {
              --loopCount;
              //获取生成新的圆心线路
              List<Vector3> outAllPoints = GeoMathUtil.PoylinePtVsDoCrc(ringPoints, crcType, offset2, insert_t.LEFT, false);
              if (outAllPoints.Count <= 1)
              {
                outAllPoints = GeoMathUtil.PoylinePtVsDoCrc(ringPoints, crcType, offset2 * 0.5, insert_t.LEFT, false);
                IsDivdeTwice = true;
              }

              // A collapsed result never replaces the current ring, so ringPoints always holds a
              // usable polyline.
              if (outAllPoints.Count > 1)
              {
                ringPoints = outAllPoints;
              }
              #region 再次计算
              columnOutDistance = DeviceHelper.GetDistanceToSideMax(ringPoints, direction, panelMaxX, panelMinX, panelMaxY, panelMinY);
              columnOutDistance += secondCenterOffsetDistance;
              #endregion
              // Only rings that still have distance to cover are kept, and only the part inside
              // the panel clearance.
              if (outAllPoints.Count > 1 && columnOutDistance > 0.0)
              {
                //获取物理坐标下在异型板面边界内的点位坐标
                List<Vector3> pointsInRange = HandlesCommonUtil.GetPointsInPanelRange(ringPoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicRangeList, r);
                if (pointsInRange.Count > 0)
                {
                  centerPointsListMain.Add(pointsInRange);
                }
              }
              // Ends after the remaining distance drops below half a step, a collapse, or a halved
              // step. For example, a distance of 20 with offset2 6 leaves 14, then 8, then 2; 2 is
              // below 3, so the loop stops with the rings at 14 and 8 kept.
              if (columnOutDistance < offset2 * 0.5 || outAllPoints.Count <= 1 || IsDivdeTwice || columnOutDistance < 0.0)
                break;
            }
          }
        }
        //范围
        dicRangeList.Clear();
        // The main contour is always clipped with avoid distance plus radius, whatever clearance
        // the inner rings used.
        dicRangeList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
        //获取点位在加工板件范围内的点位
        centerPoints = HandlesCommonUtil.GetPointsInPanelRange(centerPoints, panelMaxX, panelMinX, panelMaxY, panelMinY, dicRangeList, r);
      }
      else
      {
        //清空生成的路径
        centerPoints.Clear();
        //线性直接加工
        List<Vector3> lineMachinePoints = HandlesCommonUtil.GetLineMachineFromBack(paramStation, ringPoints, dupicateParam, diameter, avoidSideDistance, tempPanel);
        if (lineMachinePoints.Count > 0)
        {
          List<Vector3> insidePoints = new List<Vector3>();
          for (int index = 0; index < lineMachinePoints.Count; ++index)
          {
            insidePoints.Add(new Vector3(lineMachinePoints[index].X, lineMachinePoints[index].Y, 0.0));
          }

          centerPointsListMain.Add(insidePoints);
        }
        else
        {
          throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
        }
      }
      // outList stays null for cut-through slots or collapsed outlines, so
      // GetMachingSpeedPointInLevel then gets no last-range list.
      List<MachiningSpeedPoint> Result = HandlesCommonUtil.GetMachingSpeedPointInLevel(this.doorhandleBase, dupicateParam, this.paramStation, centerPoints, centerPointsListMain, curFace, depth, tempPanel, handleTool, null, lastRangeList: outList);

      // Blind slots also get the narrow-slot pass. The last point so far, or NaN when there is
      // none, is passed so that pass can start from where this one ended.
      if (!dupicateParam.CutThrough && dupicateParam.Depth < panelThickness)
      {
        Vector3 prePointZAxisZero = Vector3.NaN;
        if (Result.Count > 0)
        {
          prePointZAxisZero = Result[Result.Count - 1].Point;
        }

        List<MachiningSpeedPoint> outPointsForNeedCutNarrow = this.GetSpeedPointsForCutNarrowInBack(tempPanel, dupicateParam, cutOutDirectionList, new List<Vector3>() { prePointZAxisZero });

        CommonPosUtil.MergeMchinePosintsFromList(Result, outPointsForNeedCutNarrow, paramStation, dupicateParam.CurFace, handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelThickness, 0);
      }

      // Side-extend passes need the feature switched on, all three extend sizes positive, existing
      // points, machineStyle 圆弧槽端齐拉手 or 内型拉手, and type 成型闭式角码, 长直拉手边齐槽 or 异型波尔多拉手. Each returned
      // list is merged in its own call.
      if (dupicateParam.SlotSideExtendIsActive && dupicateParam.SlotSideLengthExtend > 0.0 && (dupicateParam.SlotSideThicknessExtend > 0.0 && dupicateParam.SlotSideWidthExtend > 0.0) && (Result.Count > 0 && (machineStyle == MachineStyleEnum.圆弧槽端齐拉手 || machineStyle == MachineStyleEnum.内型拉手) && (dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.成型闭式角码 || dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.长直拉手边齐槽 || dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手)))
      {
        List<List<MachiningSpeedPoint>> slotSideExtendMachinePoints = HandlesCommonUtil.GetSlotSideExtendMachinePoints(paramStation, handleTool, dupicateParam, panelThickness, panelMaxX, panelMinX, panelMaxY, panelMinY, panelLength);

        for (int index = 0; index < slotSideExtendMachinePoints.Count; ++index)
          CommonPosUtil.MergeMchinePosintsFromList(Result, slotSideExtendMachinePoints[index], paramStation, curFace, handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelThickness, 0);
      }

      // Safe ends are computed after every merge, so they frame the whole combined path and not
      // just the first pass.
      Vector3 startPoint = Result[0].Point;
      Vector3 endPoint = Result[Result.Count - 1].Point;
      endPoint = CommonPosUtil.GetSafePositionForFeedBackTool(endPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, radius, dupicateParam.Direction);
      startPoint = CommonPosUtil.GetSafePositionForFeedBackTool(startPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, radius, dupicateParam.Direction);
      // Same 0.1 tolerance as elsewhere: the safe start is added only when it really differs; the
      // end is always appended.
      if (!Result[0].Point.Equals(startPoint, 0.1))
        Result.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.刀具走点));
      Result.Add(new MachiningSpeedPoint(endPoint, SpeedType.刀具走点));

      if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面)
      {
        double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction);
        Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> tuple = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, tempPanel, Result);
        Result = tuple.Item2;
      }
      return Result;
    }

    /// <summary>
    /// Handles 闭式槽. The outline is first inset by an inner-tool distance and then by the cutter
    /// radius; rings then step toward the handle direction as in the end-flush generator. A
    /// collapsed outline returns an empty list instead of falling back to a line path.
    /// </summary>
    private List<MachiningSpeedPoint> GetSpeedPointsForInsideInBack()
    {
        // It asks for the 圆弧槽端齐拉手 outline, the same one the end-flush generator uses.
        Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> vertexN = GetVertexesFromParam(true, MachineStyleEnum.圆弧槽端齐拉手, HandleViewType.背面视图);
        List<Vector3> lwPolylineToPolyline = GeoMapHelper.LwPolylineToPolyline(vertexN.Item2, false, true);
        PanelSimpleForRotate tempPanel = vertexN.Item1;
        CDoorHandleParam dupicateParam = vertexN.Item3;
        double panelMaxX = tempPanel.MaxX;
        double panelMinX = tempPanel.MinX;
        double panelMaxY = tempPanel.MaxY;
        double panelMinY = tempPanel.MinY;
        double panelLength = tempPanel.Length;
        double panelWidth = tempPanel.Width;
        double diameter = this.handleTool.Diameter;
        double r = diameter * 0.5;
        double panelThickness = tempPanel.Thickness;
        double specialLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(dupicateParam, panelLength, panelWidth);
        // This uses ParamHelper's GetSpecialDistanceX, not the method of the same name in this
        // class.
        double specialDistanceX = ParamHelper.ParamToDoorHandle.GetSpecialDistanceX(dupicateParam, panelLength, panelWidth);
        double depth = dupicateParam.Depth;
        if (dupicateParam.CutThrough)
        {
            depth = panelThickness + paramStation.AdditionalDepthDoorHandle;
        }

        // Despite its name this holds a distance: half of FormingToolDiameter, replaced by
        // HandleSideLenLeft when that is positive. For example, forming diameter 20 gives 10.
        double innerToolDiameter = this.doorhandleBase.FormingToolDiameter * 0.5;
        if (paramStation.HandleSideLenLeft > 0)
        {
            innerToolDiameter = paramStation.HandleSideLenLeft;
        }

        if (dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.成型异型内型拉手 || dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.成型闭式角码)
        {
            // For 成型异型内型拉手 and 成型闭式角码, a positive InnerSlotWidth smaller than the current inset
            // wins. Continuing the example, a width of 6 shrinks the inset from 10 to 6.
            if (dupicateParam.InnerSlotWidth > 0 && dupicateParam.InnerSlotWidth < innerToolDiameter)
            {
                innerToolDiameter = dupicateParam.InnerSlotWidth;
            }
        }

        OperatePlaneFlags direction = dupicateParam.Direction;
        OperatePlaneFlags curFace = dupicateParam.CurFace;
        crc_t crcType = crc_t.CRC_COMPLETE;
        if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineToPolyline))
        {
            lwPolylineToPolyline.Reverse();
        }

        double avoidSideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
        DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineToPolyline, avoidSideDistance, diameter, panelMaxX, panelMinX, panelMaxY, panelMinY, firstorend: 0, posCanInPanel: false, direction: direction);

        List<MachiningSpeedPoint> speedPointsList = new List<MachiningSpeedPoint>();
        // The first inset moves the outline in by innerToolDiameter; the cutter radius is added on
        // top of that at the next offset.
        List<Vector3> innerPoints = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineToPolyline, crcType, innerToolDiameter, insert_t.LEFT, false);
        if (innerPoints.Count <= 1)
        {
            return speedPointsList;
        }
        // Nothing inside the panel bounds means there is nothing to cut, so an empty list is
        // returned.
        if (!PointHelper.HasPointsInPanel(innerPoints, panelMaxX, panelMinX, panelMaxY, panelMinY))
            return speedPointsList;
        double offset2 = CommonPosUtil.GetCutLengthForDiameter(diameter, paramStation.SlotToolSpacing, false);
        if (paramStation.HandleToolMaxFeedLength > 0.0 && paramStation.HandleToolMaxFeedLength < offset2)
            offset2 = paramStation.HandleToolMaxFeedLength;
        double avoidRadius = avoidSideDistance + r;

        List<List<Vector3>> closeCenterPointsList = new List<List<Vector3>>();
        // The first ring is the inset outline moved a further half diameter. The loop below only
        // reassigns ringPoints.
        List<Vector3> centerPoints = GeoMathUtil.PoylinePtVsDoCrc(innerPoints, crcType, diameter / 2.0, insert_t.LEFT, false);
        List<Vector3> ringPoints = centerPoints;

        //备注:加四方向,异型板上下左右四个方向
        List<OperatePlaneFlags> cutOutDirectionList = new List<OperatePlaneFlags>();
        cutOutDirectionList.Add(dupicateParam.Direction);
        if (dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.长直拉手边齐槽 || dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.成型闭式角码)
        {
            if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面顶面)
            {
                cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面底面);
            }
            else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面底面)
            {
                cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面顶面);
            }
            else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
            {
                cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面右侧半圆);
            }
            else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
            {
                cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面左侧半圆);
            }
        }
        else if (dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.墙形拉手 || dupicateParam.DoorHandleType == EnumFlags.DoorHandlesType.成型波尔多拉手)
        {
            if (specialDistanceX < 0.1)
            {
                if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面顶面)
                {
                    cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面底面);
                }
                else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面底面)
                {
                    cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面顶面);
                }
                else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
                {
                    cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面右侧半圆);
                }
                else if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
                {
                    cutOutDirectionList.Add(OperatePlaneFlags.铣刀平面左侧半圆);
                }
            }
            else
            {
                // Left and right arrows compare against panelLength. With panelLength 600, offset
                // 400 and length 199.95, 599.95 exceeds 599.9, so ArrowFace is added.
                if (specialDistanceX + specialLength > panelLength - 0.1)
                {
                    if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆 ||
                        dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆
                        )
                    {
                        cutOutDirectionList.Add(dupicateParam.ArrowFace);
                    }
                }
                // Top and bottom arrows make the same check against panelWidth.
                if (specialDistanceX + specialLength > panelWidth - 0.1)
                {
                    if (dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面顶面 ||
                        dupicateParam.ArrowFace == OperatePlaneFlags.铣刀平面底面
                        )
                    {
                        cutOutDirectionList.Add(dupicateParam.ArrowFace);
                    }
                }
            }
        }
        Dictionary<OperatePlaneFlags, double> offsetList = new Dictionary<OperatePlaneFlags, double>();
        //第一圆环轮廓位置
        if (CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, dupicateParam.MachingDirection) == 0)
        {
            offsetList.Clear();
            offsetList.Add(OperatePlaneFlags.铣刀平面无, r);
        }
        else
        {
            offsetList.Clear();
            offsetList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
        }
        if (ringPoints.Count > 1)
        {
            // Fixed at 0, so the target offset added to each distance check is exactly the tool
            // radius.
            double firstTouchCenterDistance = 0.0;
            double columnOutDistance = DeviceHelper.GetDistanceToSideMax(ringPoints, direction, panelMaxX, panelMinX, panelMaxY, panelMinY);

            double offsets = r - firstTouchCenterDistance;
            columnOutDistance += offsets;

            if (columnOutDistance > 0.0)
            {
                int loopCount = 100;
                bool isDivideTwice = false;
                // Same stepping as the end-flush generator: at most 100 rings, a halved step on
                // collapse, and a stop once less than half a step remains.
                while (loopCount > 0 && ringPoints.Count > 2 && columnOutDistance > 0.0)
                {
                    --loopCount;
                    List<Vector3> centerPointsNext = GeoMathUtil.PoylinePtVsDoCrc(ringPoints, crcType, offset2, insert_t.LEFT, false);
                    if (centerPointsNext.Count <= 1)
                    {
                        centerPointsNext = GeoMathUtil.PoylinePtVsDoCrc(ringPoints, crcType, offset2 * 0.5, insert_t.LEFT, false);
                        isDivideTwice = true;
                    }

                    if (centerPointsNext.Count > 1)
                    {
                        ringPoints = centerPointsNext;
                    }
                    columnOutDistance = DeviceHelper.GetDistanceToSideMax(ringPoints, direction, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    columnOutDistance += offsets;
                    if (centerPointsNext.Count > 1 && columnOutDistance > 0.0)
                    {
                        List<Vector3> pointsInRange = HandlesCommonUtil.GetPointsInPanelRange(ringPoints, panelMaxX, panelMinX, panelMaxY, panelMinY, offsetList, r);
                        if (pointsInRange.Count > 0)
                        {
                            closeCenterPointsList.Add(pointsInRange);
                        }
                    }
                    if (columnOutDistance < offset2 * 0.5 || centerPointsNext.Count <= 1 || isDivideTwice || columnOutDistance < 0.0)
                        break;
                }
            }
            offsetList.Clear();
            offsetList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
            // The main ring is clipped with avoid distance plus radius after the loop, so the loop
            // always measured the unclipped first ring.
            centerPoints = HandlesCommonUtil.GetPointsInPanelRange(centerPoints, panelMaxX, panelMinX, panelMaxY, panelMinY, offsetList, r);
        }
        else
        {
            // Unlike the other generators there is no line-path fallback; a collapsed ring just
            // yields an empty list.
            return new List<MachiningSpeedPoint>();
        }
        speedPointsList = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, dupicateParam, paramStation, centerPoints, closeCenterPointsList, curFace, depth, tempPanel, handleTool);
        // Blind slots get the narrow-slot pass merged, seeded with the last point so far or NaN.
        if (!dupicateParam.CutThrough && dupicateParam.Depth < panelThickness)
        {
            Vector3 prePointZAxisZero = Vector3.NaN;
            if (speedPointsList.Count > 0)
            {
                prePointZAxisZero = speedPointsList[speedPointsList.Count - 1].Point;
            }

            List<MachiningSpeedPoint> outPointsForNeedCutNarrow = this.GetSpeedPointsForCutNarrowInBack(tempPanel, dupicateParam, cutOutDirectionList, new List<Vector3>() { prePointZAxisZero });

            CommonPosUtil.MergeMchinePosintsFromList(speedPointsList, outPointsForNeedCutNarrow, paramStation, dupicateParam.CurFace, handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelThickness, 0);
        }
        // Reads the first and last points by index, so the list must not be empty here.
        Vector3 startPoint = speedPointsList[0].Point;
        Vector3 endPoint = speedPointsList[speedPointsList.Count - 1].Point;
        endPoint = CommonPosUtil.GetSafePositionForFeedBackTool(endPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, avoidRadius, dupicateParam.Direction);
        startPoint = CommonPosUtil.GetSafePositionForFeedBackTool(startPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, avoidRadius, dupicateParam.Direction);
        if (!speedPointsList[0].Point.Equals(startPoint, 0.1))
        {
            speedPointsList.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.刀具走点));
        }

        speedPointsList.Add(new MachiningSpeedPoint(endPoint, SpeedType.刀具走点));
        if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面)
        {
            double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction);
            Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> tuple = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, tempPanel, speedPointsList);
            speedPointsList = tuple.Item2;
        }
        return speedPointsList;
    }

    /// <summary>
    /// Handles 内型拉手. It takes the main contour plus a bounded number of extra rings, computed from
    /// the inner tool size and side length; there are no narrow-slot or side-extend passes.
    /// </summary>
    private List<MachiningSpeedPoint> GetSpeedPointsForInnerFormInBack()
    {
      var tempA = this.GetVertexesFromParam(true, MachineStyleEnum.圆弧槽端齐拉手, HandleViewType.背面视图);
      List<Vector3> lwPolylineToPolyline = GeoMapHelper.LwPolylineToPolyline(tempA.Item2, false, true);
      var tempPanel = tempA.Item1;
      var tempParam = tempA.Item3;
      double maxX = tempPanel.MaxX;
      double minX = tempPanel.MinX;
      double maxY = tempPanel.MaxY;
      double minY = tempPanel.MinY;
      double thickness = tempPanel.Thickness;
      double diameter = this.handleTool.Diameter;
      double r = diameter * 0.5;
      double depth = tempParam.Depth;
      if (tempParam.CutThrough)
      {
        depth = thickness + this.paramStation.AdditionalDepthDoorHandle;
      }

      OperatePlaneFlags direction = tempParam.Direction;
      OperatePlaneFlags curFace = tempParam.CurFace;
      crc_t crcType = crc_t.CRC_COMPLETE;
      if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineToPolyline))
        lwPolylineToPolyline.Reverse();

      double avoidSideDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
      DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineToPolyline, avoidSideDistance, diameter, maxX, minX, maxY, minY, firstorend: 0, posCanInPanel: false, direction: direction);
      Dictionary<OperatePlaneFlags, double> offsetList = new Dictionary<OperatePlaneFlags, double>();
      double offset2 = CommonPosUtil.GetCutLengthForDiameter(diameter, this.paramStation.SlotToolSpacing, false);
      if (this.paramStation.HandleToolMaxFeedLength > 0.0 && this.paramStation.HandleToolMaxFeedLength < offset2)
        offset2 = this.paramStation.HandleToolMaxFeedLength;

      double avoidRadius = avoidSideDistance + r;
      // Side length defaults to the tool radius and is overridden by a positive HandleSideLenLeft.
      double sideLength = diameter * 0.5;
      if (paramStation.HandleSideLenLeft > 0)
      {
        sideLength = paramStation.HandleSideLenLeft;
      }
      double innerToolRadius = doorhandleBase.InnerToolDiameter * 0.5;
      // Width still to clear beyond the first pass. For example, inner tool diameter 20 (radius
      // 10), side length 12 and cutter diameter 6 give 10 + 12 - 7.071 - 6 = 8.929.
      double distance = innerToolRadius + sideLength - innerToolRadius / Math.Sqrt(2) - diameter;
      int toolNum = 0;
      if (distance > 0)
      {
        // Rounds up to whole rings; 8.929 with offset2 4 needs 3 rings. Zero or negative distance
        // leaves toolNum at 0, so no rings are added.
        toolNum = (int)Math.Ceiling(distance / offset2);
      }

      List<List<Vector3>> millingPointsListForSideSlot = new List<List<Vector3>>();
      List<Vector3> centerPointsMain = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineToPolyline, crcType, diameter / 2.0, insert_t.LEFT, false);
      List<Vector3> centerPoints = new List<Vector3>(centerPointsMain);

      // Clearance for inner rings: tool radius for machine direction 0, otherwise avoid distance
      // plus radius.
      if (CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, tempParam.MachingDirection) == 0)
      {
        offsetList.Clear();
        offsetList.Add(OperatePlaneFlags.铣刀平面无, r);
      }
      else
      {
        offsetList.Clear();
        offsetList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
      }
      if (centerPoints.Count > 1)
      {
        // No more than 10 rings whatever toolNum says; each pass spends one from both counters.
        int ringsLeft = 10;
        while (ringsLeft > 0)
        {
          if (centerPoints.Count > 2 && toolNum > 0)
          {
            --ringsLeft;
            --toolNum;
            // Each ring is offset offset2 from the previous one, not from the first contour.
            centerPoints = GeoMathUtil.PoylinePtVsDoCrc(centerPoints, crcType, offset2, insert_t.LEFT, false);
            if (centerPoints.Count > 1)
            {
              List<Vector3> pointsInRange = HandlesCommonUtil.GetPointsInPanelRange(centerPoints, maxX, minX, maxY, minY, offsetList, r);
              if (pointsInRange.Count > 0)
                millingPointsListForSideSlot.Add(pointsInRange);
            }
            else
            {
              // A collapsed offset ends the ring series at once; earlier rings stay in the list.
              break;
            }
          }
          else
            break;
        }
        //范围
        offsetList.Clear();
        offsetList.Add(OperatePlaneFlags.铣刀平面无, avoidSideDistance + r);
        //获取点位在加工板件范围内的点位
        centerPointsMain = HandlesCommonUtil.GetPointsInPanelRange(centerPointsMain, maxX, minX, maxY, minY, offsetList, r);
      }
      else
      {
        //清空生成的路径
        centerPointsMain.Clear();
        // Fallback for a collapsed first ring: a line path from centerPoints, flattened to Z 0, or
        // a ToolsDiameterBigPositionError exception if that is empty too.
        List<Vector3> lineMachinePoints = HandlesCommonUtil.GetLineMachineFromBack(this.paramStation, centerPoints, tempParam, diameter, avoidSideDistance, tempPanel);
        if (lineMachinePoints.Count > 0)
        {
          List<Vector3> insidePoints = new List<Vector3>();
          for (int index = 0; index < lineMachinePoints.Count; ++index)
          {
            insidePoints.Add(new Vector3(lineMachinePoints[index].X, lineMachinePoints[index].Y, 0.0));
          }

          millingPointsListForSideSlot.Add(insidePoints);
        }
        else
          throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
      }
      List<MachiningSpeedPoint> Result = HandlesCommonUtil.GetMachingSpeedPointInLevel(this.doorhandleBase, tempParam, this.paramStation, centerPointsMain, millingPointsListForSideSlot, curFace, depth, tempPanel, this.handleTool);

      Vector3 startPoint = Result[0].Point;
      Vector3 endPoint = Result[Result.Count - 1].Point;
      // The literal 0 converts to the enum's zero value, so these safe points use that direction
      // rather than the handle's.
      endPoint = CommonPosUtil.GetSafePositionForFeedBackTool(endPoint, maxX, minX, maxY, minY, avoidRadius, direction:0);
      startPoint = CommonPosUtil.GetSafePositionForFeedBackTool(startPoint, maxX, minX, maxY, minY, avoidRadius, direction:0);
      if (!Result[0].Point.Equals(startPoint, 0.1))
        Result.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.刀具走点, false));
      Result.Add(new MachiningSpeedPoint(endPoint, SpeedType.刀具走点, false));
      // Rotates back from 铣刀平面底面 to the source direction, as the other generators do.
      if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面)
      {
        double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction);
        Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> tuple = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, tempPanel, Result);
        Result = tuple.Item2;
      }
      return Result;
    }

    /// <summary>
    /// Builds outline vertices for two families: the 三连圆弧 types, centred at the handle offset, and
    /// 异形端齐拉手, 异型波尔多拉手 and 异型内型拉手, flush with a panel end. styleEnum picks the contour: 异型端齐拉手 the
    /// main slot, 折边圆弧拉手 the narrow top part, 异型内槽拉手 an inner slot InnerSlotWidth further out. Any
    /// other handle type gives an empty list.
    /// </summary>
    protected List<LwPolylineVertex> GetOxhornTwoFromParamInBack(CDoorHandleParam tempParam, PanelSimpleForRotate tempPanel, MachineStyleEnum styleEnum = MachineStyleEnum.未知, HandleViewType handleVertexType = HandleViewType.正面视图)
    {
      List<LwPolylineVertex> resultVertexes = new List<LwPolylineVertex>();
      List<LwPolylineVertex> slotVertexes = new List<LwPolylineVertex>();
      List<LwPolylineVertex> narrowVertexes = new List<LwPolylineVertex>();

      LwPolylineVertex narrowTopRight = new LwPolylineVertex();
      LwPolylineVertex narrowRightArc = new LwPolylineVertex();
      LwPolylineVertex narrowBottomRight = new LwPolylineVertex();
      LwPolylineVertex narrowTopLeft = new LwPolylineVertex();
      LwPolylineVertex narrowLeftArc = new LwPolylineVertex();
      LwPolylineVertex narrowBottomLeft = new LwPolylineVertex();
      LwPolylineVertex slotTopRight = new LwPolylineVertex();
      LwPolylineVertex slotRightBevel = new LwPolylineVertex();
      LwPolylineVertex slotRightBevelArc = new LwPolylineVertex();
      LwPolylineVertex slotBottomRight = new LwPolylineVertex();
      LwPolylineVertex slotBottomRightArc = new LwPolylineVertex();
      LwPolylineVertex slotTopLeft = new LwPolylineVertex();
      LwPolylineVertex slotBottomLeft = new LwPolylineVertex();
      LwPolylineVertex slotBottomLeftArc = new LwPolylineVertex();
      LwPolylineVertex slotLeftBevel = new LwPolylineVertex();
      LwPolylineVertex slotLeftBevelArc = new LwPolylineVertex();
      LwPolylineVertex innerTopRight = new LwPolylineVertex();
      LwPolylineVertex innerRightBevel = new LwPolylineVertex();
      LwPolylineVertex innerRightBevelArc = new LwPolylineVertex();
      LwPolylineVertex innerBottomRight = new LwPolylineVertex();
      LwPolylineVertex innerBottomRightArc = new LwPolylineVertex();
      LwPolylineVertex innerTopLeft = new LwPolylineVertex();
      LwPolylineVertex innerBottomLeft = new LwPolylineVertex();
      LwPolylineVertex innerBottomLeftArc = new LwPolylineVertex();
      LwPolylineVertex innerLeftBevel = new LwPolylineVertex();
      LwPolylineVertex innerLeftBevelArc = new LwPolylineVertex();
      LwPolylineVertex extendBottomInner = new LwPolylineVertex();
      LwPolylineVertex extendBottomOuter = new LwPolylineVertex();
      LwPolylineVertex extendSlotBottom = new LwPolylineVertex();
      LwPolylineVertex extendTopInner = new LwPolylineVertex();
      LwPolylineVertex extendTopOuter = new LwPolylineVertex();
      // Starts as 直角; each family switches it to 圆角 before building vertices, and that value is
      // passed to every corner-rounding call.
      CornerDirection cornerDirection = CornerDirection.直角;
      double innerSlotWidth = 0.0;
      if (styleEnum == MachineStyleEnum.异型内槽拉手)
        innerSlotWidth = tempParam.InnerSlotWidth;
      double sideSlotThickness = 0.0;
      double sideSlotShift = 0.0;
      //槽长度
      double slotLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
      double maxX = tempPanel.MaxX;
      double minX = tempPanel.MinX;
      double maxY = tempPanel.MaxY;
      LwPolylineVertex sideSlotRightTop = new LwPolylineVertex();
      LwPolylineVertex sideSlotRightBottom = new LwPolylineVertex();
      LwPolylineVertex sideSlotLeftTop = new LwPolylineVertex();
      LwPolylineVertex sideSlotLeftBottom = new LwPolylineVertex();
      // The dimension view leaves out the side slot. For any other view GetSideSlotInfo decides,
      // and returns zero thickness unless the style and view qualify.
      if (handleVertexType != HandleViewType.长度和距离标注视图)
      {
        Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> sideSlotInfo = this.GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
        sideSlotThickness = sideSlotInfo.Item1;
        if (sideSlotThickness > 0.0)
        {
          sideSlotRightTop = sideSlotInfo.Item2;
          sideSlotRightBottom = sideSlotInfo.Item3;
          sideSlotLeftTop = sideSlotInfo.Item4;
          sideSlotLeftBottom = sideSlotInfo.Item5;
        }
      }
      // Family with a centred slot: 三连圆弧, 酷边三连圆弧 and 异型三连圆弧.
      if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.三连圆弧 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型三连圆弧)
      {
        double narrowLength = tempParam.NarrowLength;
        double narrowWidth = tempParam.NarrowWidth;
        double length = tempParam.Length;
        double width = tempParam.Width;
        // SideAngle is in degrees and converted once here. sideLenSin and sideLenCot are the
        // projections of SideLen used for the bevel test; SideAngle 45 and SideLen 10 give 7.071
        // each, 14.142 together.
        double sideAngle = tempParam.SideAngle * (Math.PI / 180.0);
        double sideLen = tempParam.SideLen;
        double sideLenSin = sideLen * Math.Sin(sideAngle);
        double sideLenCot = sideLen * Math.Cos(sideAngle) / Math.Tan(sideAngle);
        double bevelHeight = 0.0;
        double innerBottomShift = 0.0;
        double innerBevelShift = 0.0;
        double slopeHeight = 0.0;
        double bevelRadius = 0.0;
        double bevelArcLength = 0.0;
        double bevelArcY = 0.0;
        double bevelArcX = 0.0;
        double bigRadius = 0.0;
        double bottomArcLength = 0.0;
        double bottomArcY = 0.0;
        double bottomArcX = 0.0;
        double narrowRadius = 0.0;
        double narrowArcLength = 0.0;
        double narrowArcY = 0.0;
        double narrowArcX = 0.0;
        // Only 酷边三连圆弧 keeps the side-slot thickness, and it then shifts the top corners inward by
        // thickness / tan(angle); every other type in this family drops the side slot.
        if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧)
        {
          if (sideSlotThickness > 0.0)
          {
            sideSlotShift = sideSlotThickness / Math.Tan(sideAngle);
          }
        }
        else
        {
            sideSlotThickness = 0.0;
        }
        // With half length clearly beyond half the narrow length plus the side projections (0.1
        // tolerance), the whole width is slope and there is no bevel.
        if (length * 0.5 > narrowLength * 0.5 + sideLenSin + sideLenCot - 0.1)
        {
          slopeHeight = width;
        }
        else
        {
          // Otherwise the bevel height is the shortfall times tan(angle). With narrowLength 100,
          // length 110, SideAngle 45 and SideLen 10: (50 + 14.142 - 55) × 1 = 9.142, so
          // slopeHeight is width - 9.142.
          bevelHeight = (narrowLength * 0.5 + sideLenSin + sideLenCot - length * 0.5) * Math.Tan(sideAngle);
          slopeHeight = width - bevelHeight;
          if (sideSlotThickness > 0.0)
          {
            // The side slot uses up bevel height first: a thickness of 3 leaves a bevel of 6.142
            // with no shift. A thickness above the bevel removes the bevel and shifts the top
            // corners by the excess / tan(angle).
            if (bevelHeight >= sideSlotThickness)
            {
              bevelHeight -= sideSlotThickness;
              sideSlotShift = 0.0;
            }
            else if (bevelHeight < sideSlotThickness)
            {
              sideSlotShift = (sideSlotThickness - bevelHeight) / Math.Tan(sideAngle);
              bevelHeight = 0.0;
            }
          }
          // Bevel rounding applies only to these type and style pairs, which are the same pairs
          // tested below for bottom rounding.
          if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型三连圆弧 && styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            if (tempParam.Radius > 0.0)
            {
              bevelRadius = tempParam.Radius;
              // Tangent length of the bevel fillet: Radius / tan(45° + angle/2). Radius 5 at 45°
              // gives 5 / 2.414 = 2.071. It is capped at bevelHeight - 0.1, and the radius is
              // recomputed from the cap so the arc still fits.
              bevelArcLength = bevelRadius / Math.Tan((45.0 + tempParam.SideAngle / 2.0) * (Math.PI / 180.0));
              if (bevelArcLength > bevelHeight - 0.1)
              {
                bevelArcLength = bevelHeight - 0.1;
                bevelRadius = bevelArcLength * Math.Tan((45.0 + tempParam.SideAngle / 2.0) * (Math.PI / 180.0));
              }
              bevelArcY = bevelArcLength * Math.Sin(tempParam.SideAngle * (Math.PI / 180.0));
              bevelArcX = bevelArcLength * Math.Cos(tempParam.SideAngle * (Math.PI / 180.0));
            }
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手 && innerSlotWidth > 0.0)
          {
            // Inner-slot shift along the bevel: InnerSlotWidth × tan((90° - angle)/2); width 4 at
            // 45° gives 1.657.
            innerBevelShift = innerSlotWidth * Math.Tan(((Math.PI / 2) - sideAngle) * 0.5);
          }
        }
        if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型三连圆弧 && styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          if (tempParam.BigRadius > 0.0)
          {
            bigRadius = tempParam.BigRadius;
            // Tangent length of the bottom fillet: BigRadius × tan(angle/2). BigRadius 8 at 45°
            // gives 3.314. It is dropped to 0 when it exceeds half the length or the flat part
            // left after the slope.
            bottomArcLength = bigRadius * Math.Tan((tempParam.SideAngle / 2.0) * (Math.PI / 180.0));
            if (bottomArcLength > length * 0.5 || bottomArcLength > length * 0.5 - slopeHeight / Math.Tan(sideAngle))
            {
              bottomArcLength = 0.0;
            }
            else
            {
              bottomArcY = bottomArcLength * Math.Sin(tempParam.SideAngle * (Math.PI / 180.0));
              // The fillet is also dropped when its rise would pass the height left after bevel,
              // side slot and bevel arc.
              if (bottomArcY > width - bevelHeight - sideSlotThickness - bevelArcY)
              {
                bottomArcLength = 0.0;
                bottomArcY = 0.0;
              }
              bottomArcX = bottomArcLength * Math.Cos(tempParam.SideAngle * (Math.PI / 180.0));
            }
          }
        }
        else if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.三连圆弧 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型三连圆弧 && styleEnum == MachineStyleEnum.折边圆弧拉手)
        {
          if (tempParam.Radius2 > 0.0)
          {
            // Narrow-part fillet: Radius2 × tan(angle/2). It is dropped when longer than half the
            // narrow length or than the slanted narrow edge, or when its rise exceeds narrowWidth.
            narrowRadius = tempParam.Radius2;
            narrowArcLength = narrowRadius * Math.Tan((tempParam.SideAngle / 2.0) * (Math.PI / 180.0));
            if (narrowArcLength > narrowLength * 0.5 || narrowArcLength > narrowWidth / Math.Sin(sideAngle))
            {
              narrowArcLength = 0.0;
            }
            else
            {
              narrowArcY = narrowArcLength * Math.Sin(tempParam.SideAngle * (Math.PI / 180.0));
              if (narrowArcY > narrowWidth)
              {
                narrowArcLength = 0.0;
                narrowArcY = 0.0;
              }
              narrowArcX = narrowArcLength * Math.Cos(tempParam.SideAngle * (Math.PI / 180.0));
            }
          }
        }
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          // Inner-slot shift at the bottom corners: InnerSlotWidth × tan(angle/2); width 4 at 45°
          // gives 1.657.
          innerBottomShift = innerSlotWidth * Math.Tan(sideAngle * 0.5);
        }
        double distanceX = ParamHelper.ParamToDoorHandle.GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
        Vector2 center = Vector2.NaN;
        // The slot centre sits distanceX plus half the slot length from the arrow's panel end, and
        // half the handle width below maxY. Top and bottom arrow faces leave center at
        // Vector2.NaN, so every vertex built from it is NaN.
        if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
        {
          center.X = minX + distanceX + slotLength / 2.0;
          center.Y = maxY - tempParam.Width / 2.0;
        }
        else if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
        {
          center.X = maxX - distanceX - slotLength / 2.0;
          center.Y = maxY - tempParam.Width / 2.0;
        }
        cornerDirection = CornerDirection.圆角;
        // The narrow part hangs from the top line of the slot. Its lower corners move in by
        // narrowWidth / tan(angle), and when a fillet exists each corner is replaced by a tangent
        // point and an arc point.
        narrowTopRight = new LwPolylineVertex(center.X + narrowLength / 2.0, center.Y + width / 2.0);
        if (narrowArcLength > 0.0)
        {
          narrowRightArc = new LwPolylineVertex(center.X + narrowLength / 2.0 - narrowWidth / Math.Tan(sideAngle) + narrowArcX, center.Y + width / 2.0 - narrowWidth + narrowArcY);
          narrowBottomRight = new LwPolylineVertex(center.X + narrowLength / 2.0 - narrowWidth / Math.Tan(sideAngle) - narrowArcLength, center.Y + width / 2.0 - narrowWidth);
          narrowBottomLeft = new LwPolylineVertex(center.X - narrowLength / 2.0 + narrowWidth / Math.Tan(sideAngle) + narrowArcLength, center.Y + width / 2.0 - narrowWidth);
          narrowLeftArc = new LwPolylineVertex(center.X - narrowLength / 2.0 + narrowWidth / Math.Tan(sideAngle) - narrowArcX, center.Y + width / 2.0 - narrowWidth + narrowArcY);
        }
        else
        {
          narrowBottomRight = new LwPolylineVertex(center.X + narrowLength / 2.0 - narrowWidth / Math.Tan(sideAngle), center.Y + width / 2.0 - narrowWidth);
          narrowBottomLeft = new LwPolylineVertex(center.X - narrowLength / 2.0 + narrowWidth / Math.Tan(sideAngle), center.Y + width / 2.0 - narrowWidth);
        }
        narrowTopLeft = new LwPolylineVertex(center.X - narrowLength / 2.0, center.Y + width / 2.0);
        // Top corners move down by the side-slot thickness and in by the shift, so the main slot
        // starts below the side slot.
        slotTopRight = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - sideSlotThickness);
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          innerTopRight = new LwPolylineVertex(slotTopRight.Position.X + innerSlotWidth, slotTopRight.Position.Y);
        }
        // Bevel vertices exist only when the side slot did not use up the whole bevel height. With
        // a fillet, the bevel point moves up by the arc length and a second point follows along
        // the slope.
        if (bevelHeight > 0.0)
        {
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            slotRightBevel = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
          }
          else if (bevelArcLength > 0.0)
          {
            slotRightBevel = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness + bevelArcLength);
            slotRightBevelArc = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift - bevelArcX, center.Y + width / 2.0 - bevelHeight - sideSlotThickness - bevelArcY);
          }
          else
          {
            slotRightBevel = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            if (bevelArcLength > 0.0)
            {
              innerRightBevel = new LwPolylineVertex(innerTopRight.Position.X, slotRightBevel.Position.Y - innerBevelShift + bevelArcLength);
              innerRightBevelArc = new LwPolylineVertex(innerTopRight.Position.X - bevelArcX, slotRightBevel.Position.Y - innerBevelShift - bevelArcY);
            }
            else
            {
              innerRightBevel = new LwPolylineVertex(innerTopRight.Position.X, slotRightBevel.Position.Y - innerBevelShift);
            }
          }
        }
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          // The inner-slot style never takes the bottom fillet on the main slot; the fillet goes
          // on the inner outline instead.
          slotBottomRight = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
        }
        else if (bottomArcLength > 0.0)
        {
          slotBottomRightArc = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle) + bottomArcX, center.Y - width / 2.0 + bottomArcY);
          slotBottomRight = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle) - bottomArcLength, center.Y - width / 2.0);
        }
        else
        {
          slotBottomRight = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
        }
        // Inner bottom corners sit InnerSlotWidth lower and innerBottomShift further out, keeping
        // the slot wall a constant width along the slope.
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          if (bottomArcLength > 0.0)
          {
            innerBottomRightArc = new LwPolylineVertex(slotBottomRight.Position.X + innerBottomShift + bottomArcX, slotBottomRight.Position.Y - innerSlotWidth + bottomArcY);
            innerBottomRight = new LwPolylineVertex(slotBottomRight.Position.X + innerBottomShift - bottomArcLength, slotBottomRight.Position.Y - innerSlotWidth);
          }
          else
          {
            innerBottomRight = new LwPolylineVertex(slotBottomRight.Position.X + innerBottomShift, slotBottomRight.Position.Y - innerSlotWidth);
          }
        }
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          slotBottomLeft = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
        }
        else if (bottomArcLength > 0.0)
        {
          slotBottomLeft = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle) + bottomArcLength, center.Y - width / 2.0);
          slotBottomLeftArc = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle) - bottomArcX, center.Y - width / 2.0 + bottomArcY);
        }
        else
        {
          slotBottomLeft = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
        }
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          if (bottomArcLength > 0.0)
          {
            innerBottomLeft = new LwPolylineVertex(slotBottomLeft.Position.X - innerBottomShift + bottomArcLength, slotBottomLeft.Position.Y - innerSlotWidth);
            innerBottomLeftArc = new LwPolylineVertex(slotBottomLeft.Position.X - innerBottomShift - bottomArcX, slotBottomLeft.Position.Y - innerSlotWidth + bottomArcY);
          }
          else
          {
            innerBottomLeft = new LwPolylineVertex(slotBottomLeft.Position.X - innerBottomShift, slotBottomLeft.Position.Y - innerSlotWidth);
          }
        }
        if (bevelHeight > 0.0)
        {
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            slotLeftBevel = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
          }
          else if (bevelArcLength > 0.0)
          {
            slotLeftBevelArc = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift + bevelArcX, center.Y + width / 2.0 - bevelHeight - sideSlotThickness - bevelArcY);
            slotLeftBevel = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness + bevelArcLength);
          }
          else
          {
            slotLeftBevel = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            if (bevelArcLength > 0.0)
            {
              innerLeftBevelArc = new LwPolylineVertex(slotLeftBevel.Position.X - innerSlotWidth + bevelArcX, slotLeftBevel.Position.Y - innerBevelShift - bevelArcY);
              innerLeftBevel = new LwPolylineVertex(slotLeftBevel.Position.X - innerSlotWidth, slotLeftBevel.Position.Y - innerBevelShift + bevelArcLength);
            }
            else
            {
              innerLeftBevel = new LwPolylineVertex(slotLeftBevel.Position.X - innerSlotWidth, slotLeftBevel.Position.Y - innerBevelShift);
            }
          }
        }
        slotTopLeft = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - sideSlotThickness);
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          innerTopLeft = new LwPolylineVertex(slotTopLeft.Position.X - innerSlotWidth, slotTopLeft.Position.Y);
        }
        // Vertex order runs top right, down the right side, along the bottom, up the left side to
        // top left. The front view then wraps the side-slot rectangle around both ends, and both
        // views close the polyline by repeating the first vertex.
        if (styleEnum == MachineStyleEnum.异型端齐拉手)
        {
          slotVertexes.Add(slotTopRight);
          if (bevelHeight > 0.0)
          {
            if (bevelArcLength > 0.0)
            {
              slotVertexes.Add(slotRightBevel);
              slotVertexes.Add(slotRightBevelArc);
            }
            else
            {
              slotVertexes.Add(slotRightBevel);
            }
          }
          if (bottomArcLength > 0.0)
          {
            slotVertexes.Add(slotBottomRightArc);
            slotVertexes.Add(slotBottomRight);
          }
          else
          {
            slotVertexes.Add(slotBottomRight);
          }
          if (bottomArcLength > 0.0)
          {
            slotVertexes.Add(slotBottomLeft);
            slotVertexes.Add(slotBottomLeftArc);
          }
          else
          {
            slotVertexes.Add(slotBottomLeft);
          }
          if (bevelHeight > 0.0)
          {
            if (bevelArcLength > 0.0)
            {
              slotVertexes.Add(slotLeftBevelArc);
              slotVertexes.Add(slotLeftBevel);
            }
            else
            {
              slotVertexes.Add(slotLeftBevel);
            }
          }
          slotVertexes.Add(slotTopLeft);
          if (handleVertexType == HandleViewType.正面视图)
          {
            if (sideSlotThickness > 0.0)
            {
              slotVertexes.Insert(0, sideSlotRightBottom);
              slotVertexes.Insert(0, sideSlotRightTop);
              slotVertexes.Add(sideSlotLeftBottom);
              slotVertexes.Add(sideSlotLeftTop);
            }
            slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
          }
          else if (handleVertexType == HandleViewType.长度和距离标注视图)
          {
            slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
          }
          // Fillets are applied after closing, each anchored at the vertex that opens its arc: the
          // bevel at slotRightBevel and slotLeftBevelArc, the bottom at slotBottomRightArc and
          // slotBottomLeft.
          if (bevelHeight > 0.0 && bevelRadius > 0.0)
          {
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotRightBevel, bevelRadius, cornerDirection);
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotLeftBevelArc, bevelRadius, cornerDirection);
          }
          if (bottomArcLength > 0.0)
          {
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotBottomRightArc, bigRadius, cornerDirection);
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotBottomLeft, bigRadius, cornerDirection);
          }
          resultVertexes.AddRange(slotVertexes);
        }
        else if (styleEnum == MachineStyleEnum.折边圆弧拉手)
        {
          slotVertexes.Add(narrowTopRight);
          if (narrowArcLength > 0.0)
          {
            slotVertexes.Add(narrowRightArc);
            slotVertexes.Add(narrowBottomRight);
            slotVertexes.Add(narrowBottomLeft);
            slotVertexes.Add(narrowLeftArc);
          }
          else
          {
            slotVertexes.Add(narrowBottomRight);
            slotVertexes.Add(narrowBottomLeft);
          }
          slotVertexes.Add(narrowTopLeft);
          if (handleVertexType == HandleViewType.正面视图)
          {
            slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
          }
          else if (handleVertexType == HandleViewType.长度和距离标注视图)
          {
            slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
          }
          if (narrowArcLength > 0.0)
          {
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, narrowRightArc, narrowRadius, cornerDirection);
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, narrowBottomLeft, narrowRadius, cornerDirection);
          }
          resultVertexes.AddRange(slotVertexes);
        }
        else if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          slotVertexes.Add(innerTopRight);
          if (bevelHeight > 0.0)
          {
            if (bevelArcLength > 0.0)
            {
              slotVertexes.Add(innerRightBevel);
              slotVertexes.Add(innerRightBevelArc);
            }
            else
            {
              slotVertexes.Add(innerRightBevel);
            }
          }
          if (bottomArcLength > 0.0)
          {
            slotVertexes.Add(innerBottomRightArc);
            slotVertexes.Add(innerBottomRight);
          }
          else
          {
            slotVertexes.Add(innerBottomRight);
          }
          if (bottomArcLength > 0.0)
          {
            slotVertexes.Add(innerBottomLeft);
            slotVertexes.Add(innerBottomLeftArc);
          }
          else
          {
            slotVertexes.Add(innerBottomLeft);
          }
          if (bevelHeight > 0.0)
          {
            if (bevelArcLength > 0.0)
            {
              slotVertexes.Add(innerLeftBevelArc);
              slotVertexes.Add(innerLeftBevel);
            }
            else
            {
              slotVertexes.Add(innerLeftBevel);
            }
          }
          slotVertexes.Add(innerTopLeft);
          if (handleVertexType == HandleViewType.正面视图)
          {
            slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
          }
          else if (handleVertexType == HandleViewType.长度和距离标注视图)
          {
            slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
          }
          if (bevelHeight > 0.0 && bevelRadius > 0.0)
          {
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerRightBevel, bevelRadius, cornerDirection);
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerLeftBevelArc, bevelRadius, cornerDirection);
          }
          if (bottomArcLength > 0.0)
          {
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerBottomRightArc, bigRadius, cornerDirection);
            CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerBottomLeft, bigRadius, cornerDirection);
          }
          resultVertexes.AddRange(slotVertexes);
        }
      }
      else if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型内型拉手)
      {
        bool isExtendSideSlot = false;
        // The side extend counts only for 异型波尔多拉手 outside the dimension view, with the feature
        // active and all three extend sizes positive.
        if (handleVertexType != HandleViewType.长度和距离标注视图 && tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 && tempParam.SlotSideExtendIsActive && tempParam.SlotSideLengthExtend > 0.0 && tempParam.SlotSideThicknessExtend > 0.0 && tempParam.SlotSideWidthExtend > 0.0)
          isExtendSideSlot = true;
        cornerDirection = CornerDirection.直角;
        double narrowLength = tempParam.NarrowLength;
        double narrowWidth = tempParam.NarrowWidth;
        double length = tempParam.Length;
        double width = tempParam.Width;
        double sideAngle = tempParam.SideAngle * (Math.PI / 180.0);
        double sideLen = tempParam.SideLen;
        double sideLenSin = sideLen * Math.Sin(sideAngle);
        double sideLenCot = sideLen * Math.Cos(sideAngle) / Math.Tan(sideAngle);
        double bevelHeight = 0.0;
        double innerBottomShift = 0.0;
        double innerBevelShift = 0.0;
        double slopeHeight = 0.0;
        double bevelRadius = 0.0;
        double bevelArcLength = 0.0;
        double bevelArcY = 0.0;
        double bevelArcX = 0.0;
        double bigRadius = 0.0;
        double bottomArcLength = 0.0;
        double bottomArcY = 0.0;
        double bottomArcX = 0.0;
        double narrowRadius = 0.0;
        double narrowArcLength = 0.0;
        double narrowArcY = 0.0;
        double narrowArcX = 0.0;
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          innerSlotWidth = tempParam.InnerSlotWidth;
        }

        // No distanceX here: the slot centre is half a slot length from the arrow's panel end, and
        // half the width below maxY.
        Vector2 center = Vector2.NaN;
        if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
        {
          center.X = minX + slotLength / 2.0;
          center.Y = maxY - tempParam.Width / 2.0;
        }
        else if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
        {
          center.X = maxX - slotLength / 2.0;
          center.Y = maxY - tempParam.Width / 2.0;
        }
        // Only 异型波尔多拉手 keeps the side-slot thickness in this family.
        if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手)
        {
          if (sideSlotThickness > 0.0)
          {
            sideSlotShift = sideSlotThickness / Math.Tan(sideAngle);
          }
        }
        else
          sideSlotThickness = 0.0;

        // Single-sided version of the centred test, comparing full lengths. With narrowLength 100,
        // length 110, SideAngle 45 and SideLen 10 the bevel height is 114.142 - 110 = 4.142.
        if (length > narrowLength + sideLenSin + sideLenCot - 0.1)
        {
          slopeHeight = width;
        }
        else
        {
          bevelHeight = (narrowLength + sideLenSin + sideLenCot - length) * Math.Tan(sideAngle);
          slopeHeight = width - bevelHeight;
          if (sideSlotThickness > 0.0)
          {
            if (bevelHeight >= sideSlotThickness)
            {
              bevelHeight -= sideSlotThickness;
              sideSlotShift = 0.0;
            }
            else if (bevelHeight < sideSlotThickness)
            {
              sideSlotShift = (sideSlotThickness - bevelHeight) / Math.Tan(sideAngle);
              bevelHeight = 0.0;
            }
          }
          // Same fillet rules as the centred family, with 异型内型拉手 added for the inner-slot style
          // and for the folded style.
          if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型三连圆弧 && styleEnum == MachineStyleEnum.异型内槽拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型内型拉手 && styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            if (tempParam.Radius > 0.0)
            {
              bevelRadius = tempParam.Radius;
              bevelArcLength = bevelRadius / Math.Tan((45.0 + tempParam.SideAngle / 2.0) * (Math.PI / 180.0));
              if (bevelArcLength > bevelHeight - 0.1)
              {
                bevelArcLength = bevelHeight - 0.1;
                bevelRadius = bevelArcLength * Math.Tan((45.0 + tempParam.SideAngle / 2.0) * (Math.PI / 180.0));
              }
              bevelArcY = bevelArcLength * Math.Sin(tempParam.SideAngle * (Math.PI / 180.0));
              bevelArcX = bevelArcLength * Math.Cos(tempParam.SideAngle * (Math.PI / 180.0));
            }
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手 && innerSlotWidth > 0.0)
          {
            innerBevelShift = innerSlotWidth * Math.Tan(((Math.PI / 2) - sideAngle) * 0.5);
          }
        }
        if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.三连圆弧 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 && styleEnum == MachineStyleEnum.异型端齐拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型三连圆弧 && styleEnum == MachineStyleEnum.异型内槽拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型内型拉手 && styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          if (tempParam.BigRadius > 0.0)
          {
            bigRadius = tempParam.BigRadius;
            bottomArcLength = bigRadius * Math.Tan(tempParam.SideAngle / 2.0 * (Math.PI / 180.0));
            if (bottomArcLength > length * 0.5 || bottomArcLength > length * 0.5 - slopeHeight / Math.Tan(sideAngle))
            {
              bottomArcLength = 0.0;
            }
            else
            {
              bottomArcY = bottomArcLength * Math.Sin(tempParam.SideAngle * (Math.PI / 180.0));
              if (bottomArcY > width - bevelHeight - sideSlotThickness - bevelArcY)
              {
                bottomArcLength = 0.0;
                bottomArcY = 0.0;
              }
              bottomArcX = bottomArcLength * Math.Cos(tempParam.SideAngle * (Math.PI / 180.0));
            }
          }
        }
        else if (tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异形端齐拉手 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型波尔多拉手 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.三连圆弧 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.酷边三连圆弧 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型三连圆弧 && styleEnum == MachineStyleEnum.折边圆弧拉手 || tempParam.DoorHandleType == EnumFlags.DoorHandlesType.异型内型拉手 && styleEnum == MachineStyleEnum.折边圆弧拉手)
        {
          if (tempParam.Radius2 > 0.0)
          {
            narrowRadius = tempParam.Radius2;
            narrowArcLength = narrowRadius * Math.Tan(tempParam.SideAngle / 2.0 * (Math.PI / 180.0));
            if (narrowArcLength > narrowLength * 0.5 || narrowArcLength > narrowWidth / Math.Sin(sideAngle))
            {
              narrowArcLength = 0.0;
            }
            else
            {
              narrowArcY = narrowArcLength * Math.Sin(tempParam.SideAngle * (Math.PI / 180.0));
              if (narrowArcY > narrowWidth)
              {
                narrowArcLength = 0.0;
                narrowArcY = 0.0;
              }
              narrowArcX = narrowArcLength * Math.Cos(tempParam.SideAngle * (Math.PI / 180.0));
            }
          }
        }
        if (styleEnum == MachineStyleEnum.异型内槽拉手)
        {
          innerBottomShift = innerSlotWidth * Math.Tan(sideAngle * 0.5);
        }
        // Right arrow: the narrow part runs from minX along maxY, its left end square at the panel
        // edge. The slot's left side is straight at center.X - length/2 and only the right side is
        // beveled.
        if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
        {
          cornerDirection = CornerDirection.圆角;
          narrowTopRight = new LwPolylineVertex(minX + narrowLength, maxY);
          if (narrowArcLength > 0.0)
          {
            narrowRightArc = new LwPolylineVertex(minX + narrowLength - narrowWidth / Math.Tan(sideAngle) + narrowArcX, maxY - narrowWidth + narrowArcY);
            narrowBottomRight = new LwPolylineVertex(minX + narrowLength - narrowWidth / Math.Tan(sideAngle) - narrowArcLength, maxY - narrowWidth);
          }
          else
          {
            narrowBottomRight = new LwPolylineVertex(minX + narrowLength - narrowWidth / Math.Tan(sideAngle), maxY - narrowWidth);
          }
          narrowBottomLeft = new LwPolylineVertex(minX, maxY - narrowWidth);
          narrowTopLeft = new LwPolylineVertex(minX, maxY);
          slotTopRight = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - sideSlotThickness);
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            innerTopRight = new LwPolylineVertex(slotTopRight.Position.X + innerSlotWidth, slotTopRight.Position.Y);
          }
          if (bevelHeight > 0.0)
          {
            if (styleEnum == MachineStyleEnum.异型内槽拉手)
            {
              slotRightBevel = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
            }
            else if (bevelArcLength > 0.0)
            {
              slotRightBevel = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness + bevelArcLength);
              slotRightBevelArc = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift - bevelArcX, center.Y + width / 2.0 - bevelHeight - sideSlotThickness - bevelArcY);
            }
            else
            {
              slotRightBevel = new LwPolylineVertex(center.X + length / 2.0 - sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
            }
            if (styleEnum == MachineStyleEnum.异型内槽拉手)
            {
              if (bevelArcLength > 0.0)
              {
                innerRightBevel = new LwPolylineVertex(innerTopRight.Position.X, slotRightBevel.Position.Y - innerBevelShift + bevelArcLength);
                innerRightBevelArc = new LwPolylineVertex(innerTopRight.Position.X - bevelArcX, slotRightBevel.Position.Y - innerBevelShift - bevelArcY);
              }
              else
              {
                innerRightBevel = new LwPolylineVertex(innerTopRight.Position.X, slotRightBevel.Position.Y - innerBevelShift);
              }
            }
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            slotBottomRight = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
          }
          else if (bottomArcLength > 0.0)
          {
            slotBottomRightArc = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle) + bottomArcX, center.Y - width / 2.0 + bottomArcY);
            slotBottomRight = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle) - bottomArcLength, center.Y - width / 2.0);
          }
          else
          {
            slotBottomRight = new LwPolylineVertex(center.X + length / 2.0 - slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            if (bottomArcLength > 0.0)
            {
              innerBottomRightArc = new LwPolylineVertex(slotBottomRight.Position.X + innerBottomShift + bottomArcX, slotBottomRight.Position.Y - innerSlotWidth + bottomArcY);
              innerBottomRight = new LwPolylineVertex(slotBottomRight.Position.X + innerBottomShift - bottomArcLength, slotBottomRight.Position.Y - innerSlotWidth);
            }
            else
            {
              innerBottomRight = new LwPolylineVertex(slotBottomRight.Position.X + innerBottomShift, slotBottomRight.Position.Y - innerSlotWidth);
            }
          }
          slotBottomLeft = new LwPolylineVertex(center.X - length / 2.0, center.Y - width / 2.0);
          slotTopLeft = new LwPolylineVertex(center.X - length / 2.0, center.Y + width / 2.0);
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            innerBottomLeft = new LwPolylineVertex(slotBottomLeft.Position.X, slotBottomLeft.Position.Y - innerSlotWidth);
            innerTopLeft = new LwPolylineVertex(slotTopLeft.Position.X, slotTopLeft.Position.Y);
          }
          // Extend rectangle at the flush end: SlotSideThicknessExtend wide and
          // SlotSideLengthExtend deep from the slot top, plus a point at the slot bottom on its
          // inner edge.
          if (isExtendSideSlot)
          {
            extendTopOuter = new LwPolylineVertex(center.X - length / 2.0, center.Y + width / 2.0);
            extendTopInner = new LwPolylineVertex(center.X - length / 2.0 + tempParam.SlotSideThicknessExtend, center.Y + width / 2.0);
            extendBottomOuter = new LwPolylineVertex(center.X - length / 2.0, center.Y + width / 2.0 - tempParam.SlotSideLengthExtend);
            extendBottomInner = new LwPolylineVertex(center.X - length / 2.0 + tempParam.SlotSideThicknessExtend, center.Y + width / 2.0 - tempParam.SlotSideLengthExtend);
            extendSlotBottom = new LwPolylineVertex(center.X - length / 2.0 + tempParam.SlotSideThicknessExtend, center.Y - width / 2.0);
          }
          // The inner style closes and rounds its polyline here. The other styles only gather
          // vertices and close or round them after both arrow branches.
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            slotVertexes.Add(innerTopRight);
            if (bevelHeight > 0.0)
            {
              if (bevelArcLength > 0.0)
              {
                slotVertexes.Add(innerRightBevel);
                slotVertexes.Add(innerRightBevelArc);
              }
              else
              {
                slotVertexes.Add(innerRightBevel);
              }
            }
            if (bottomArcLength > 0.0)
            {
              slotVertexes.Add(innerBottomRightArc);
              slotVertexes.Add(innerBottomRight);
            }
            else
            {
              slotVertexes.Add(innerBottomRight);
            }
            slotVertexes.Add(innerBottomLeft);
            if (handleVertexType == HandleViewType.正面视图)
            {
              slotVertexes.Add(innerTopLeft);
              slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
            }
            else if (handleVertexType == HandleViewType.长度和距离标注视图)
            {
              slotVertexes.Add(innerTopLeft);
              slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
            }
            if (bevelHeight > 0.0 && bevelRadius > 0.0)
            {
              CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerRightBevel, bevelRadius, cornerDirection);
            }
            if (bottomArcLength > 0.0)
            {
              CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerBottomRightArc, bigRadius, cornerDirection);
            }
            resultVertexes.AddRange(slotVertexes);
          }
          else
          {
            narrowVertexes.Add(narrowTopRight);
            if (narrowArcLength > 0.0)
            {
              narrowVertexes.Add(narrowRightArc);
              narrowVertexes.Add(narrowBottomRight);
            }
            else
            {
              narrowVertexes.Add(narrowBottomRight);
            }
            narrowVertexes.Add(narrowBottomLeft);
            if (handleVertexType == HandleViewType.正面视图)
            {
              narrowVertexes.Add(narrowTopLeft);
            }
            else if (handleVertexType == HandleViewType.长度和距离标注视图)
            {
              narrowVertexes.Add(narrowTopLeft);
            }
            slotVertexes.Add(slotTopRight);
            if (bevelHeight > 0.0)
            {
              if (bevelArcLength > 0.0)
              {
                slotVertexes.Add(slotRightBevel);
                slotVertexes.Add(slotRightBevelArc);
              }
              else
              {
                slotVertexes.Add(slotRightBevel);
              }
            }
            if (bottomArcLength > 0.0)
            {
              slotVertexes.Add(slotBottomRightArc);
              slotVertexes.Add(slotBottomRight);
            }
            else
            {
              slotVertexes.Add(slotBottomRight);
            }
            // The front view routes the bottom edge through the extend rectangle before reaching
            // the flush corner.
            if (handleVertexType == HandleViewType.正面视图 && isExtendSideSlot)
            {
              slotVertexes.Add(extendSlotBottom);
              slotVertexes.Add(extendBottomInner);
              slotVertexes.Add(extendBottomOuter);
            }
            slotVertexes.Add(slotBottomLeft);
            if (handleVertexType == HandleViewType.正面视图)
            {
              slotVertexes.Add(slotTopLeft);
              // The side-slot rectangle goes in front of the slot only; its left half would lie at
              // the flush end.
              if (sideSlotThickness > 0.0)
              {
                slotVertexes.Insert(0, sideSlotRightBottom);
                slotVertexes.Insert(0, sideSlotRightTop);
              }
            }
            else if (handleVertexType == HandleViewType.长度和距离标注视图)
            {
              slotVertexes.Add(slotTopLeft);
            }
          }
        }
        else if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
        {
          cornerDirection = CornerDirection.圆角;
          narrowTopRight = new LwPolylineVertex(maxX, maxY);
          narrowBottomRight = new LwPolylineVertex(maxX, maxY - narrowWidth);
          if (narrowArcLength > 0.0)
          {
            narrowBottomLeft = new LwPolylineVertex(maxX - narrowLength + narrowWidth / Math.Tan(sideAngle) + narrowArcLength, maxY - narrowWidth);
            narrowLeftArc = new LwPolylineVertex(maxX - narrowLength + narrowWidth / Math.Tan(sideAngle) - narrowArcX, maxY - narrowWidth + narrowArcY);
          }
          else
          {
            narrowBottomLeft = new LwPolylineVertex(maxX - narrowLength + narrowWidth / Math.Tan(sideAngle), maxY - narrowWidth);
          }
          narrowTopLeft = new LwPolylineVertex(maxX - narrowLength, maxY);
          slotTopRight = new LwPolylineVertex(center.X + length / 2.0, center.Y + width / 2.0);
          slotBottomRight = new LwPolylineVertex(center.X + length / 2.0, center.Y - width / 2.0);
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            innerBottomRight = new LwPolylineVertex(slotBottomRight.Position.X, slotBottomRight.Position.Y - innerSlotWidth);
            innerTopRight = new LwPolylineVertex(slotTopRight.Position.X, slotTopRight.Position.Y);
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            slotBottomLeft = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
          }
          else if (bottomArcLength > 0.0)
          {
            slotBottomLeft = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle) + bottomArcLength, center.Y - width / 2.0);
            slotBottomLeftArc = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle) - bottomArcX, center.Y - width / 2.0 + bottomArcY);
          }
          else
          {
            slotBottomLeft = new LwPolylineVertex(center.X - length / 2.0 + slopeHeight / Math.Tan(sideAngle), center.Y - width / 2.0);
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            if (bottomArcLength > 0.0)
            {
              innerBottomLeft = new LwPolylineVertex(slotBottomLeft.Position.X - innerBottomShift + bottomArcLength, slotBottomLeft.Position.Y - innerSlotWidth);
              innerBottomLeftArc = new LwPolylineVertex(slotBottomLeft.Position.X - innerBottomShift - bottomArcX, slotBottomLeft.Position.Y - innerSlotWidth + bottomArcY);
            }
            else
            {
              innerBottomLeft = new LwPolylineVertex(slotBottomLeft.Position.X - innerBottomShift, slotBottomLeft.Position.Y - innerSlotWidth);
            }
          }
          if (bevelHeight > 0.0)
          {
            if (styleEnum == MachineStyleEnum.异型内槽拉手)
            {
              slotLeftBevel = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
            }
            else if (bevelArcLength > 0.0)
            {
              slotLeftBevelArc = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift + bevelArcX, center.Y + width / 2.0 - bevelHeight - sideSlotThickness - bevelArcY);
              slotLeftBevel = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness + bevelArcLength);
            }
            else
            {
              slotLeftBevel = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - bevelHeight - sideSlotThickness);
            }
            if (styleEnum == MachineStyleEnum.异型内槽拉手)
            {
              if (bevelArcLength > 0.0)
              {
                innerLeftBevelArc = new LwPolylineVertex(slotLeftBevel.Position.X - innerSlotWidth + bevelArcX, slotLeftBevel.Position.Y - innerBevelShift - bevelArcY);
                innerLeftBevel = new LwPolylineVertex(slotLeftBevel.Position.X - innerSlotWidth, slotLeftBevel.Position.Y - innerBevelShift + bevelArcLength);
              }
              else
              {
                innerLeftBevel = new LwPolylineVertex(slotLeftBevel.Position.X - innerSlotWidth, slotLeftBevel.Position.Y - innerBevelShift);
              }
            }
          }
          slotTopLeft = new LwPolylineVertex(center.X - length / 2.0 + sideSlotShift, center.Y + width / 2.0 - sideSlotThickness);
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            innerTopLeft = new LwPolylineVertex(slotTopLeft.Position.X - innerSlotWidth, slotTopLeft.Position.Y);
          }
          if (isExtendSideSlot)
          {
            extendTopOuter = new LwPolylineVertex(center.X + length / 2.0, center.Y + width / 2.0);
            extendTopInner = new LwPolylineVertex(center.X + length / 2.0 - tempParam.SlotSideThicknessExtend, center.Y + width / 2.0);
            extendBottomOuter = new LwPolylineVertex(center.X + length / 2.0, center.Y + width / 2.0 - tempParam.SlotSideLengthExtend);
            extendBottomInner = new LwPolylineVertex(center.X + length / 2.0 - tempParam.SlotSideThicknessExtend, center.Y + width / 2.0 - tempParam.SlotSideLengthExtend);
            extendSlotBottom = new LwPolylineVertex(center.X + length / 2.0 - tempParam.SlotSideThicknessExtend, center.Y - width / 2.0);
          }
          if (styleEnum == MachineStyleEnum.异型内槽拉手)
          {
            if (handleVertexType == HandleViewType.正面视图 || handleVertexType == HandleViewType.长度和距离标注视图)
            {
              slotVertexes.Add(innerTopRight);
            }
            slotVertexes.Add(innerBottomRight);
            if (bottomArcLength > 0.0)
            {
              slotVertexes.Add(innerBottomLeft);
              slotVertexes.Add(innerBottomLeftArc);
            }
            else
            {
              slotVertexes.Add(innerBottomLeft);
            }
            if (bevelHeight > 0.0)
            {
              if (bevelArcLength > 0.0)
              {
                slotVertexes.Add(innerLeftBevelArc);
                slotVertexes.Add(innerLeftBevel);
              }
              else
              {
                slotVertexes.Add(innerLeftBevel);
              }
            }
            slotVertexes.Add(innerTopLeft);
            if (handleVertexType == HandleViewType.正面视图 || handleVertexType == HandleViewType.长度和距离标注视图)
            {
              slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
            }
            if (bevelHeight > 0.0 && bevelRadius > 0.0)
            {
              CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerLeftBevelArc, bevelRadius, cornerDirection);
            }
            if (bottomArcLength > 0.0)
            {
              CMathHelper.ChangeRCornerToVertexes(slotVertexes, innerBottomLeft, bigRadius, cornerDirection);
            }
            resultVertexes.AddRange(slotVertexes);
          }
          else
          {
            // The top-right vertices are added only for the front and dimension views; other views
            // start at the bottom-right corner.
            if (handleVertexType == HandleViewType.正面视图 || handleVertexType == HandleViewType.长度和距离标注视图)
            {
              narrowVertexes.Add(narrowTopRight);
            }
            narrowVertexes.Add(narrowBottomRight);
            narrowVertexes.Add(narrowBottomLeft);
            if (narrowArcLength > 0.0)
            {
              narrowVertexes.Add(narrowLeftArc);
            }
            narrowVertexes.Add(narrowTopLeft);
            if (handleVertexType == HandleViewType.正面视图 || handleVertexType == HandleViewType.长度和距离标注视图)
            {
              slotVertexes.Add(slotTopRight);
            }
            slotVertexes.Add(slotBottomRight);
            if (handleVertexType == HandleViewType.正面视图 && isExtendSideSlot)
            {
              slotVertexes.Add(extendBottomOuter);
              slotVertexes.Add(extendBottomInner);
              slotVertexes.Add(extendSlotBottom);
            }
            if (bottomArcLength > 0.0)
            {
              slotVertexes.Add(slotBottomLeft);
              slotVertexes.Add(slotBottomLeftArc);
            }
            else
            {
              slotVertexes.Add(slotBottomLeft);
            }
            if (bevelHeight > 0.0)
            {
              if (bevelArcLength > 0.0)
              {
                slotVertexes.Add(slotLeftBevelArc);
                slotVertexes.Add(slotLeftBevel);
              }
              else
              {
                slotVertexes.Add(slotLeftBevel);
              }
            }
            slotVertexes.Add(slotTopLeft);
            // In the front view the side slot is added after the left edge, on the non-flush side.
            if (handleVertexType == HandleViewType.正面视图 && sideSlotThickness > 0.0)
            {
              slotVertexes.Add(sideSlotLeftBottom);
              slotVertexes.Add(sideSlotLeftTop);
            }
          }
        }
        // This view returns just the closed extend rectangle, five vertices. When the extend is
        // inactive those vertices are default-constructed.
        if (handleVertexType == HandleViewType.槽侧厚度标注视图)
        {
          resultVertexes.Add(extendTopOuter);
          resultVertexes.Add(extendTopInner);
          resultVertexes.Add(extendBottomInner);
          resultVertexes.Add(extendBottomOuter);
          resultVertexes.Add(new LwPolylineVertex(extendTopOuter.Position.X, extendTopOuter.Position.Y));
          return resultVertexes;
        }
        // Closing and fillets for the styles that left their polylines open. Here fillets are
        // applied before closing, the reverse of the centred family.
        if (styleEnum != MachineStyleEnum.异型内槽拉手)
        {
          if (styleEnum == MachineStyleEnum.异型端齐拉手)
          {
            if (bevelHeight > 0.0 && bevelRadius > 0.0)
            {
              // 铣刀平面顶面 and 铣刀平面左侧半圆 round the left-side corners; every other arrow face rounds the
              // right-side ones.
              if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面顶面 || tempParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
              {
                CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotLeftBevelArc, bevelRadius, cornerDirection);
              }
              else
              {
                CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotRightBevel, bevelRadius, cornerDirection);
              }
            }
            if (bottomArcLength > 0.0)
            {
              if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面顶面 || tempParam.ArrowFace == OperatePlaneFlags.铣刀平面左侧半圆)
              {
                CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotBottomLeft, bigRadius, cornerDirection);
              }
              else
              {
                CMathHelper.ChangeRCornerToVertexes(slotVertexes, slotBottomRightArc, bigRadius, cornerDirection);
              }
            }
            if (handleVertexType == HandleViewType.正面视图 || handleVertexType == HandleViewType.长度和距离标注视图)
            {
              slotVertexes.Add(new LwPolylineVertex(slotVertexes[0].Position.X, slotVertexes[0].Position.Y));
            }
            resultVertexes.AddRange(slotVertexes);
          }
          else if (styleEnum == MachineStyleEnum.折边圆弧拉手)
          {
            if (handleVertexType == HandleViewType.正面视图 || handleVertexType == HandleViewType.长度和距离标注视图)
            {
              // The narrow polyline is closed before its fillet is applied, at narrowRightArc for
              // a right arrow or narrowBottomLeft otherwise.
              narrowVertexes.Add(new LwPolylineVertex(narrowVertexes[0].Position.X, narrowVertexes[0].Position.Y));
            }
            if (narrowArcLength > 0.0)
            {
              if (tempParam.ArrowFace == OperatePlaneFlags.铣刀平面右侧半圆)
              {
                CMathHelper.ChangeRCornerToVertexes(narrowVertexes, narrowRightArc, narrowRadius, cornerDirection);
              }
              else
              {
                CMathHelper.ChangeRCornerToVertexes(narrowVertexes, narrowBottomLeft, narrowRadius, cornerDirection);
              }
            }
            resultVertexes.AddRange(narrowVertexes);
          }
        }
      }
      return resultVertexes;
    }

    /// <summary>
    /// Cuts a single contour pass around a closed outline at one fixed depth, with entry and exit
    /// points half a diameter from the ends and no depth levels. It returns an empty list when the
    /// offset ring collapses.
    /// </summary>
    protected List<MachiningSpeedPoint> GetSpeedPointsClearEdgeCloseInside()
    {
        var tuple = GetVertexesFromParam(true, MachineStyleEnum.圆弧槽端齐拉手, HandleViewType.背面视图);
        PanelSimpleForRotate tempPanel = tuple.Item1;
        CDoorHandleParam tempParam = tuple.Item3;
        List<LwPolylineVertex> oxhornTwoVertexesInBack = tuple.Item2;
        double panelThickness = tempPanel.Thickness;

        List<Vector3> lwPolylineToPolyline = GeoMapHelper.LwPolylineToPolyline(oxhornTwoVertexesInBack, true, true);
        double diameter = this.handleTool.Diameter;
        List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
        if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineToPolyline))
          lwPolylineToPolyline.Reverse();
        crc_t crcType = crc_t.CRC_COMPLETE;
        List<Vector3> centerPoints = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineToPolyline, crcType, diameter / 2.0, insert_t.LEFT, false);
        if (centerPoints.Count <= 1)
          return machinePositions;
        // Z comes from the face: on 铣刀平面上面 the pass sits at thickness minus depth, otherwise at
        // depth. Thickness 18 and depth 5 give 13 or 5.
        Vector3 zCoor = tempParam.CurFace == OperatePlaneFlags.铣刀平面上面 ? new Vector3(0.0, 0.0, panelThickness - tempParam.Depth) : new Vector3(0.0, 0.0, tempParam.Depth);
        centerPoints.ForEach(p => machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0.0) + zCoor, SpeedType.换刀安全高度信号, false, 0.0)));
        // Centre of the ring's bounding box; entry and exit are placed along the line through it.
        double centerX = (centerPoints.Min(O => O.X) + centerPoints.Max(O => O.X)) * 0.5;
        double centerY = (centerPoints.Min(O => O.Y) + centerPoints.Max(O => O.Y)) * 0.5;
        // Entry and exit keep the Z of the end they extend and are inserted before the first point
        // and after the last.
        Vector2 startExtend = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(machinePositions[0].Point.X, machinePositions[0].Point.Y), new Vector2(centerX, centerY), this.handleTool.Diameter * 0.5);
        Vector3 startPoint = new Vector3(startExtend.X, startExtend.Y, machinePositions[0].Point.Z);
        machinePositions.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.刀具走点, false, 0.0));
        Vector2 endExtend = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(machinePositions[machinePositions.Count - 1].Point.X, machinePositions[machinePositions.Count - 1].Point.Y), new Vector2(centerX, centerY), this.handleTool.Diameter * 0.5);
        Vector3 endPoint = new Vector3(endExtend.X, endExtend.Y, machinePositions[machinePositions.Count - 1].Point.Z);
        machinePositions.Add(new MachiningSpeedPoint(endPoint, SpeedType.刀具走点, false, 0.0));
        // Points are produced in the 铣刀平面底面 frame and rotated back when the source direction
        // differs.
        if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面)
        {
          Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> rotateResult = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction), tempPanel, machinePositions);
          machinePositions = rotateResult.Item2;
        }
        return machinePositions;
      }

      /// <summary>
      /// Clears a closed pocket from the centre outward: inward rings stepped by offset2 until a
      /// centre line or a minimum span is reached, then the outer contour last, all expanded into
      /// depth levels.
      /// </summary>
      protected List<MachiningSpeedPoint> GetSpeedPointsNormalCloseInside()
      {
        Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> tuple = this.GetVertexesFromParam(true, MachineStyleEnum.圆弧槽端齐拉手, HandleViewType.背面视图);
        PanelSimpleForRotate tempPanel = tuple.Item1;
        CDoorHandleParam tempParam = tuple.Item3;
        List<LwPolylineVertex> oxhornTwoVertexesInBack = tuple.Item2;
        double panelThickness = tempPanel.Thickness;
        double panelMaxX = tempPanel.MaxX;
        double panelMinX = tempPanel.MinX;
        double panelMaxY = tempPanel.MaxY;
        double panelMinY = tempPanel.MinY;
        List<Vector3> lwPolylineToPolyline = GeoMapHelper.LwPolylineToPolyline(oxhornTwoVertexesInBack, true, true);
        double diameter = this.handleTool.Diameter;
        double handleThickness = tempParam.Depth;
        // A depth within 0.00005 of the thickness counts as through. Thickness 18 and Depth
        // 17.99995 give 18 plus the station's extra depth.
        if (handleThickness >= panelThickness - 5E-05)
          handleThickness = panelThickness + this.paramStation.AdditionalDepthDoorHandle;
        OperatePlaneFlags curFace = tempParam.CurFace;
        List<MachiningSpeedPoint> millingPointsList = new List<MachiningSpeedPoint>();
        List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
        if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineToPolyline))
          lwPolylineToPolyline.Reverse();
        double centerX = (lwPolylineToPolyline.Min(O => O.X) + lwPolylineToPolyline.Max(O => O.X)) * 0.5;
        double centerY = (lwPolylineToPolyline.Min(O => O.Y) + lwPolylineToPolyline.Max(O => O.Y)) * 0.5;
        crc_t crcType = crc_t.CRC_COMPLETE;
        double offset2 = CommonPosUtil.GetCutLengthForDiameter(diameter, this.paramStation.SlotToolSpacing, false);
        if (this.paramStation.HandleToolMaxFeedLength > 0.0 && this.paramStation.HandleToolMaxFeedLength < offset2)
          offset2 = this.paramStation.HandleToolMaxFeedLength;
        double distanceY = 0.0;
        double distanceX = 0.0;
        List<List<Vector3>> centerPointsListMain = new List<List<Vector3>>();
        List<Vector3> centerPoints = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineToPolyline, crcType, diameter / 2.0, insert_t.LEFT, false);
        List<Vector3> ringPoints = centerPoints;
        if (ringPoints.Count > 1)
        {
          List<Vector3> distanceXYAndMaxMin = new List<Vector3>();
          // Fills distanceXYAndMaxMin with a centre path when the ring is narrow enough and
          // returns the ring's X and Y spans by ref; the loop decides with both.
          DeviceHelper.GetDistanceXYAndMaxMinInner(this.paramStation, ringPoints, distanceXYAndMaxMin, diameter, ref distanceX, ref distanceY);
          int loopCount = 100;
          // When both spans exceed a step, a centre path ends the work at once with loopCount 0.
          // Otherwise, if the step is larger than the radius and either span is at most two steps,
          // the step shrinks to just under half the smaller span.
          if (distanceX > offset2 && distanceY > offset2)
          {
            if (distanceXYAndMaxMin.Count > 0)
            {
              centerPointsListMain.Add(distanceXYAndMaxMin);
              loopCount = 0;
            }
            else if (offset2 > diameter * 0.5 && (distanceY <= offset2 * 2.0 || distanceX <= offset2 * 2.0))
              offset2 = Math.Min(distanceY, distanceX) * 0.5 - 5E-05;
          }
          // Each ring is offset inward by offset2 and kept, up to 100 rings, until a span no
          // longer exceeds a step.
          while (loopCount > 0 && ringPoints.Count > 2 && (distanceX > offset2 && distanceY > offset2))
          {
            --loopCount;
            ringPoints = GeoMathUtil.PoylinePtVsDoCrc(ringPoints, crcType, offset2, insert_t.LEFT, false);
            centerPointsListMain.Add(ringPoints);
            DeviceHelper.GetDistanceXYAndMaxMinInner(this.paramStation, ringPoints, distanceXYAndMaxMin, diameter, ref distanceX, ref distanceY);
            if (distanceX > offset2 && distanceY > offset2)
            {
              if (distanceXYAndMaxMin.Count > 0)
              {
                centerPointsListMain.Add(distanceXYAndMaxMin);
                break;
              }
              // A step that cannot shrink, because it is already no more than the radius, ends in
              // a CamException tagged DoorHander Inner Radio Error.
              if (distanceY <= offset2 * 2.0 || distanceX <= offset2 * 2.0)
              {
                if (offset2 > diameter * 0.5)
                  offset2 = Math.Min(distanceY, distanceX) * 0.5 - 5E-05;
                else
                  throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nDoorHander Inner Radio Error", string.Empty);
              }
            }
          }
          List<MachiningSpeedPoint> millingPointsLastList = new List<MachiningSpeedPoint>();
          // The outer contour is kept apart, flagged true and at MachingSpeed, and appended after
          // all inner rings.
          centerPoints.ForEach(p => millingPointsLastList.Add(new MachiningSpeedPoint(p, SpeedType.刀具走点, true, this.handleTool.MachingSpeed)));
          // Reversed so the innermost ring or centre line is cut first and the rings widen
          // outward.
          centerPointsListMain.Reverse();
          Vector3 lastPoint = Vector3.NaN;
          // A two-point centre line is turned so its end lies nearest the next ring's first point,
          // or the outer contour's when there are no rings.
          if (centerPointsListMain.Count >= 1 && centerPointsListMain[0].Count == 2)
          {
            Vector3 nextPoint = Vector3.NaN;
            if (centerPointsListMain.Count > 1)
              nextPoint = centerPointsListMain[1][0];
            else if (centerPoints.Count > 0)
              nextPoint = centerPoints[0];
            if (!Vector3.IsNaN(nextPoint))
            {
              Vector3 firstStart = centerPointsListMain[0][0];
              Vector3 firstEnd = centerPointsListMain[0][1];
              if (Vector3.Distance(nextPoint, firstStart) < Vector3.Distance(nextPoint, firstEnd))
                centerPointsListMain[0].Reverse();
            }
          }
          // Each ring is reversed when its end is nearer the previous ring's last point, then gets
          // that point prepended, so consecutive rings join without a jump.
          for (int index = 1; index < centerPointsListMain.Count; ++index)
          {
            lastPoint = centerPointsListMain[index - 1][centerPointsListMain[index - 1].Count - 1];
            Vector3 ringStart = centerPointsListMain[index][0];
            Vector3 ringEnd = centerPointsListMain[index][centerPointsListMain[index].Count - 1];
            if (Vector3.Distance(lastPoint, ringStart) > Vector3.Distance(lastPoint, ringEnd))
              centerPointsListMain[index].Reverse();
            centerPointsListMain[index].Insert(0, lastPoint);
          }
          List<MachiningSpeedPoint> speedpoints = new List<MachiningSpeedPoint>();
          for (int index = 0; index < centerPointsListMain.Count; ++index)
            centerPointsListMain[index].ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.刀具走点, false, this.handleTool.MachingSpeed)));
          machinePositions.AddRange(speedpoints);
          machinePositions.AddRange(millingPointsLastList);
        }
        else
        {
          // The ring collapsed: the centre path of the raw outline is used, each point moved half
          // a diameter along the line through the outline's bounding-box centre, or a
          // ToolsDiameterBigPositionError exception is thrown.
          centerPoints.Clear();
          List<Vector3> distanceXYAndMaxMin = new List<Vector3>();
          DeviceHelper.GetDistanceXYAndMaxMinInner(this.paramStation, lwPolylineToPolyline, distanceXYAndMaxMin, diameter, ref distanceX, ref distanceY);
          if (distanceXYAndMaxMin.Count > 0)
          {
            List<Vector3> vector3List = new List<Vector3>();
            for (int index = 0; index < distanceXYAndMaxMin.Count; ++index)
            {
              Vector2 extendPoint = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(distanceXYAndMaxMin[index].X, distanceXYAndMaxMin[index].Y), new Vector2(centerX, centerY), this.handleTool.Diameter * 0.5);
              vector3List.Add(new Vector3(extendPoint.X, extendPoint.Y, 0.0));
            }
            centerPointsListMain.Add(vector3List);
          }
          else
            throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
          List<MachiningSpeedPoint> speedpoints = new List<MachiningSpeedPoint>();
          for (int index = 0; index < centerPointsListMain.Count; ++index)
            centerPointsListMain[index].ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.刀具走点, false, this.handleTool.MachingSpeed)));
          machinePositions.AddRange(speedpoints);
        }
        // Splits the combined path into depth levels down to handleThickness and merges each level
        // into one list, with moves between levels handled for a vertical tool.
        foreach (List<MachiningSpeedPoint> points in CommonPosUtil.GetPosListForLevelDepth(machinePositions, panelThickness, handleThickness, this.handleTool, this.paramStation, curFace, 0.0))
          CommonPosUtil.MergeMchinePosintsForVerticalTool(millingPointsList, points, this.paramStation, tempParam.CurFace, this.handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelThickness);
        // Entry and exit at FeedSpeed sit half a diameter from the first and last merged points
        // along the bounding-box centre line. This requires at least one merged point.
        Vector2 startExtend = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(millingPointsList[0].Point.X, millingPointsList[0].Point.Y), new Vector2(centerX, centerY), this.handleTool.Diameter * 0.5);
        Vector3 startPoint = new Vector3(startExtend.X, startExtend.Y, millingPointsList[0].Point.Z);
        millingPointsList.Insert(0, new MachiningSpeedPoint(startPoint, SpeedType.刀具走点, false, this.handleTool.FeedSpeed));
        Vector2 endExtend = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(millingPointsList[millingPointsList.Count - 1].Point.X, millingPointsList[millingPointsList.Count - 1].Point.Y), new Vector2(centerX, centerY), this.handleTool.Diameter * 0.5);
        Vector3 endPoint = new Vector3(endExtend.X, endExtend.Y, millingPointsList[millingPointsList.Count - 1].Point.Z);
        millingPointsList.Add(new MachiningSpeedPoint(endPoint, SpeedType.刀具走点, false, this.handleTool.FeedSpeed));
        // Rotates back from 铣刀平面底面 to the source direction, as the other generators do.
        if (this.camParamSource.Direction != OperatePlaneFlags.铣刀平面底面)
        {
          Tuple<PanelSimpleForRotate, List<MachiningSpeedPoint>> rotateResult = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.铣刀平面底面, this.camParamSource.Direction), tempPanel, millingPointsList);
          millingPointsList = rotateResult.Item2;
        }
        return millingPointsList;
    }
  }
}
