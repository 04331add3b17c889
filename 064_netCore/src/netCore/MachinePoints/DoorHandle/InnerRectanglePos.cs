/*
 * Produces the CNC tool paths and the 2D outline vertices for an inner-rectangle door-handle slot
 * cut into a panel. GetMachingPoints branches on the machine style. For Business and ProjectPlus
 * with a narrow width, it builds two edited parameter copies and runs one factory-made
 * InnerRectangle handle twice, then joins the two point lists. For Butt with an inner slot, it
 * picks a milling or saw path generator by tool type. Those generators build a planar loop, repeat
 * it at stacked Z levels and rotate the result from BackSide to the handle's direction.
 * GetVertexesFromBackSide builds open or closed outlines for the requested view from the same
 * length and offset helpers.
 */
using DrillService;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using DoorHandlesType = netModel.netHole.EnumFlags.DoorHandlesType;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// Not partial, so the fields read through this (machineStyle, camParamSource, panelSimple,
    /// handleTool, paramStation, doorhandleBase) come from BaseHandlePos or its ancestors.
    /// </summary>
    public class InnerRectanglePos : BaseHandlePos
    {
        /// <summary>
        /// Result depends only on machineStyle. Business and ProjectPlus get real points. Butt with
        /// a HandleInnerSlot gets the inner-slot path, which may be null. Every other case returns
        /// an empty list.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            var lsPts = new List<MachiningSpeedPoint>();
            if (this.machineStyle == MachineStyleEnum.Business || this.machineStyle == MachineStyleEnum.ProjectPlus)
            {

                // A positive NarrowWidth splits the work into two passes. The first cuts a
                // NarrowWidth-wide strip through the whole panel thickness. The second cuts the
                // main Width x Depth rectangle.
                if (this.camParamSource.NarrowWidth > 0)
                {
                    // The edits below are applied to the object DeepCopySelf returns, and the
                    // factory receives that object as its parameter set.
                    CDoorHandleParam tempParamRect = this.camParamSource.DeepCopySelf();
                    tempParamRect.DoorHandleType = DoorHandlesType.InnerRectangle;
                    tempParamRect.NarrowWidth = 0;
                    // The first pass uses NarrowWidth as its width and the panel thickness as its
                    // depth. Example: NarrowWidth 5 on an 18 thick panel gives a slot 5 wide and
                    // 18 deep over the full handle Length.
                    tempParamRect.Width = this.camParamSource.NarrowWidth;
                    tempParamRect.Depth = this.panelSimple.Thickness;
                    tempParamRect.DistanceX = this.camParamSource.DistanceX;
                    tempParamRect.Length = this.camParamSource.Length;
                    tempParamRect.ToolNo = this.camParamSource.ToolNo;
                    tempParamRect.ToolNoClearEdge = this.camParamSource.ToolNoClearEdge;
                    tempParamRect.InnerSlotWidth = 0;
                    // The same handle object is used for both passes. Its points for the first
                    // pass are collected on the next line, before camParamSource is replaced, so
                    // that list keeps the narrow-strip geometry.
                    var rectHandlePos = HandlePosFactory.GetHandlePos(DoorHandlesType.InnerRectangle, this.paramStation, this.doorhandleBase, tempParamRect, this.handleTool,
                        this.panelSimple, this.machineStyle);//矩形槽部分
                    var rectHandlePosLsPt = rectHandlePos.GetMachingPoints();
                    // The second copy restores the source's own Width and Depth. NarrowWidth and
                    // InnerSlotWidth are still set to 0 on it.
                    CDoorHandleParam tempParamRect2 = this.camParamSource.DeepCopySelf();
                    tempParamRect2.DoorHandleType = DoorHandlesType.InnerRectangle;
                    tempParamRect2.NarrowWidth = 0;
                    tempParamRect2.Width = this.camParamSource.Width;
                    tempParamRect2.Depth = this.camParamSource.Depth;
                    tempParamRect2.DistanceX = this.camParamSource.DistanceX;
                    tempParamRect2.Length = this.camParamSource.Length;
                    tempParamRect2.ToolNo = this.camParamSource.ToolNo;
                    tempParamRect2.InnerSlotWidth = 0;
                    tempParamRect2.ToolNoClearEdge = this.camParamSource.ToolNoClearEdge;
                    rectHandlePos.camParamSource = tempParamRect2;//矩形部分
                    // HasCutNarrowWidth is set only after the first list has been taken, so it
                    // affects only the second GetMachingPoints call.
                    rectHandlePos.HasCutNarrowWidth = this.camParamSource.NarrowWidth;
                    var restPtsFromBaseRect = rectHandlePos.GetMachingPoints();//剩余窄槽部分
                    lsPts.AddRange(rectHandlePosLsPt);
                    // The two lists are joined only when both are non-empty. Otherwise the lists
                    // are concatenated without any connecting point.
                    if (lsPts.Count > 0 && restPtsFromBaseRect.Count > 0)
                    {
                        var lastPt = lsPts[lsPts.Count - 1].Point;
                        var firstPt = restPtsFromBaseRect[0].Point;

                        // Tests whether the straight move from the last point of the first pass to
                        // the first point of the second leaves the panel outline on the Top plane,
                        // using the tool and the panel's X/Y bounds and thickness.
                        bool toolMoveIsOutPanel = CommonHelper.GetToolMoveIsOutPanel(lastPt, firstPt, this.handleTool, this.panelSimple.MaxX,
                                                        this.panelSimple.MinX, this.panelSimple.MaxY, this.panelSimple.MinY, this.panelSimple.Thickness, OperatePlaneFlags.Top);
                        if (toolMoveIsOutPanel)
                        {//两个槽部分连接的中间部分，如果在板外则不用限位速度连接
                            // When the move leaves the panel, a Limit-speed point at firstPt (flag
                            // false) is inserted. firstPt then appears twice in a row: once as
                            // this link and once as the start of the second list.
                            lsPts.Add(new MachiningSpeedPoint(firstPt, SpeedType.Limit, false));
                        }
                    }
                    lsPts.AddRange(restPtsFromBaseRect);
                }
                else
                {
                    // Without a narrow width, the whole job goes to the factory handle with the
                    // unchanged source parameters.
                    lsPts = HandlePosFactory.GetHandlePos(DoorHandlesType.InnerRectangle, this.paramStation, this.doorhandleBase, this.camParamSource, this.handleTool,
                                this.panelSimple, this.machineStyle).GetMachingPoints();
                }
            }
            else if (this.machineStyle == MachineStyleEnum.Butt)
            {//对接版有嵌入槽是走这个
                if (this.doorhandleBase.HandleInnerSlot != null)
                {//先切嵌槽，再切窄槽
                    // Can return null when the handle tool is neither a milling tool nor a saw.
                    return GetSlotInnerMachPosForInnerRectangle();
                }
            }

            return lsPts;
        }

        /// <summary>
        /// Returns polyline vertices in panel X/Y, or X/Z for the Butt slot. Closed outlines repeat
        /// their first vertex as a new vertex at the end. Styles and views that no branch handles
        /// return an empty list.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam,
                                                            MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> result = new List<LwPolylineVertex>();
            var handleLength = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            var distanceX = this.GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            var maxX = tempPanel.MaxX;
            var minX = tempPanel.MinX;
            var maxY = tempPanel.MaxY;
            var minY = tempPanel.MinY;

            // slotWidth shifts the top edge of the rectangle down from maxY. It stays 0 unless
            // side-slot info reports a positive width.
            double slotWidth = 0;
            if (styleEnum == MachineStyleEnum.BusinessPlus || styleEnum == MachineStyleEnum.Business
                ||styleEnum == MachineStyleEnum.Brand)
            {
                var ptInnerSlotMinXLeft1 = new LwPolylineVertex();
                var ptInnerSlotMinYLeft1 = new LwPolylineVertex();
                var ptInnerSlotMaxYLeft1 = new LwPolylineVertex();
                var ptInnerSlotMaxXLeft1 = new LwPolylineVertex();
                // The BackSide view never looks up the side slot, so its rectangle always starts
                // at maxY.
                if (handleVertexType != HandleViewType.BackSide)
                {
                    // The tuple holds the slot width in Item1 and four slot vertices in Item2 to
                    // Item5. The vertices are used only when Item1 > 0.
                    var tupSlot = this.GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                    slotWidth = tupSlot.Item1;
                    if (slotWidth > 0)
                    {
                        ptInnerSlotMinXLeft1 = tupSlot.Item2;
                        ptInnerSlotMinYLeft1 = tupSlot.Item3;
                        ptInnerSlotMaxYLeft1 = tupSlot.Item4;
                        ptInnerSlotMaxXLeft1 = tupSlot.Item5;
                    }
                }
                var ptMinXLeft1 = new LwPolylineVertex();
                var ptMinYLeft1 = new LwPolylineVertex();
                var ptMaxYLeft1 = new LwPolylineVertex();
                var ptMaxXLeft1 = new LwPolylineVertex();
                // tempWidth is the Y extent measured from maxY. For Business it is NarrowWidth
                // only when NarrowWidth > 0. For BusinessPlus it is always NarrowWidth, even when
                // that is 0.
                var tempWidth = tempParam.Width;
                if ((styleEnum == MachineStyleEnum.Business && tempParam.NarrowWidth > 0) || styleEnum==MachineStyleEnum.BusinessPlus)
                    tempWidth = tempParam.NarrowWidth;

                // In RadioByFace, each end is pulled inward by half the tool diameter. Example:
                // tool diameter 10 turns an X span of 100..300 into 105..295.
                var safeRadius = 0d;
                if (handleVertexType == HandleViewType.RadioByFace)
                {
                    safeRadius = handleTool.Diameter/2;
                }

                // Left measures from minX and Right mirrors from maxX. Any other ArrowFace leaves
                // all four vertices at their defaults. Example Left: minX 0, maxY 400, distanceX
                // 100, length 200, tempWidth 30, slotWidth 0 gives (300,400), (300,370),
                // (100,370), (100,400).
                if (tempParam.ArrowFace == OperatePlaneFlags.Left)
                {
                    ptMinXLeft1 = new LwPolylineVertex(minX + distanceX + handleLength - safeRadius, maxY - slotWidth);
                    ptMinYLeft1 = new LwPolylineVertex(minX + distanceX + handleLength - safeRadius, maxY - tempWidth);
                    ptMaxYLeft1 = new LwPolylineVertex(minX + distanceX + safeRadius, maxY - tempWidth);
                    ptMaxXLeft1 = new LwPolylineVertex(minX + distanceX + safeRadius, maxY - slotWidth);
                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.Right)
                {
                    ptMinXLeft1 = new LwPolylineVertex(maxX - distanceX - safeRadius, maxY - slotWidth);
                    ptMinYLeft1 = new LwPolylineVertex(maxX - distanceX - safeRadius, maxY - tempWidth);
                    ptMaxYLeft1 = new LwPolylineVertex(maxX - distanceX - handleLength + safeRadius, maxY - tempWidth);
                    ptMaxXLeft1 = new LwPolylineVertex(maxX - distanceX - handleLength + safeRadius, maxY - slotWidth);
                }

                // Closed rectangle: four corners plus a copy of the first corner, five vertices in
                // all.
                if (handleVertexType == HandleViewType.BackSide)
                {
                    result.Add(ptMinXLeft1);
                    result.Add(ptMinYLeft1);
                    result.Add(ptMaxYLeft1);
                    result.Add(ptMaxXLeft1);
                    result.Add(new LwPolylineVertex(ptMinXLeft1.Position.X, ptMinXLeft1.Position.Y));
                }
                else if (handleVertexType == HandleViewType.TrackSide)
                {
                    // With a side slot, the loop has nine vertices: slot Item2 and Item3, the four
                    // rectangle corners, slot Item5 then Item4, and a copy of Item2 to close.
                    if (slotWidth > 0)
                    {
                        result.Add(ptInnerSlotMinXLeft1);
                        result.Add(ptInnerSlotMinYLeft1);
                        result.Add(ptMinXLeft1);
                        result.Add(ptMinYLeft1);
                        result.Add(ptMaxYLeft1);
                        result.Add(ptMaxXLeft1);
                        result.Add(ptInnerSlotMaxXLeft1);
                        result.Add(ptInnerSlotMaxYLeft1);
                        result.Add(new LwPolylineVertex(ptInnerSlotMinXLeft1.Position.X, ptInnerSlotMinXLeft1.Position.Y));
                    }
                    else
                    {
                        result.Add(ptMinXLeft1);
                        result.Add(ptMinYLeft1);
                        result.Add(ptMaxYLeft1);
                        result.Add(ptMaxXLeft1);
                        result.Add(new LwPolylineVertex(ptMinXLeft1.Position.X, ptMinXLeft1.Position.Y));
                    }
                }
                else if (handleVertexType == HandleViewType.ThickNessSide)
                {
                    // Skipped only for a through slot (distanceX under 0.1 and handleLength
                    // exactly equal to panel Length), which leaves the result empty. The length
                    // test uses exact equality while the offset test uses a 0.1 tolerance.
                    if (!(distanceX < 0.1) || handleLength != tempPanel.Length)//参数拓展，通槽
                    {
                        // The slot starts at the panel's near edge. The top corner lying on that
                        // edge is dropped, giving an open three-point outline: ptMaxXLeft1 for
                        // Left, ptMinXLeft1 for Right.
                        if (distanceX < 0.1)
                        {
                            if (tempParam.ArrowFace == OperatePlaneFlags.Left)
                            {
                                result.Add(ptMinXLeft1);
                                result.Add(ptMinYLeft1);
                                result.Add(ptMaxYLeft1);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.Right)
                            {
                                result.Add(ptMinYLeft1);
                                result.Add(ptMaxYLeft1);
                                result.Add(ptMaxXLeft1);
                            }
                        }
                        else if (distanceX + handleLength > tempPanel.Length - 0.1)
                        {
                            if (tempParam.ArrowFace == OperatePlaneFlags.Left)
                            {
                                result.Add(ptMinYLeft1);
                                result.Add(ptMaxYLeft1);
                                result.Add(ptMaxXLeft1);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.Right)
                            {
                                result.Add(ptMinXLeft1);
                                result.Add(ptMinYLeft1);
                                result.Add(ptMaxYLeft1);
                            }
                        }
                        else
                        {
                            // Inside the panel on both sides, four corners are returned without a
                            // closing vertex, so the outline stays open along the top.
                            result.Add(ptMinXLeft1);
                            result.Add(ptMinYLeft1);
                            result.Add(ptMaxYLeft1);
                            result.Add(ptMaxXLeft1);
                        }
                    }
                }
                else if (handleVertexType == HandleViewType.RadioByFace)
                {
                    // Only the two top corners, already inset by safeRadius. With the example
                    // above and tool diameter 10, these are (295,400) and (105,400).
                    result.Add(ptMinXLeft1);
                    result.Add(ptMaxXLeft1);
                }
            }
            else if (styleEnum == MachineStyleEnum.Project && tempParam.NarrowWidth > 0)
            {
                double tempWidth = tempParam.Width;
                double tempNarrowWidth = tempParam.NarrowWidth;

                double safeRadius = 0;
                if (handleVertexType == HandleViewType.RadioByFace)
                {
                    safeRadius = this.handleTool.Diameter / 2;
                }

                LwPolylineVertex ptMinXLeft1 = new LwPolylineVertex();
                LwPolylineVertex ptMinYLeft1 = new LwPolylineVertex();
                LwPolylineVertex ptMaxYLeft1 = new LwPolylineVertex();
                LwPolylineVertex ptMaxXLeft1 = new LwPolylineVertex();
                if (tempParam.ArrowFace == OperatePlaneFlags.Left)
                {
                    ptMinXLeft1 = new LwPolylineVertex(minX + distanceX + handleLength - safeRadius, maxY - tempNarrowWidth);
                    ptMinYLeft1 = new LwPolylineVertex(minX + distanceX + handleLength - safeRadius, maxY - tempWidth);
                    ptMaxYLeft1 = new LwPolylineVertex(minX + distanceX + safeRadius, maxY- tempWidth);
                    ptMaxXLeft1 = new LwPolylineVertex(minX + distanceX + safeRadius, maxY -tempNarrowWidth);
                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.Right)
                {
                    ptMinXLeft1 = new LwPolylineVertex(maxX - distanceX - safeRadius, maxY - tempNarrowWidth);
                    ptMinYLeft1 = new LwPolylineVertex(maxX - distanceX - safeRadius, maxY - tempWidth);
                    ptMaxYLeft1 = new LwPolylineVertex(maxX - distanceX - handleLength + safeRadius, maxY - tempWidth);
                    ptMaxXLeft1 = new LwPolylineVertex(maxX - distanceX - handleLength + safeRadius, maxY- tempNarrowWidth);
                }
                // TrackSide and BackSide produce the same closed five-vertex rectangle here.
                if (handleVertexType == HandleViewType.TrackSide || handleVertexType == HandleViewType.BackSide)
                {
                    result.Add(ptMinXLeft1);
                    result.Add(ptMinYLeft1);
                    result.Add(ptMaxYLeft1);
                    result.Add(ptMaxXLeft1);
                    result.Add(new LwPolylineVertex(ptMinXLeft1.Position.X, ptMinXLeft1.Position.Y));
                }
                else if (handleVertexType == HandleViewType.ThickNessSide)
                {
                    // Unlike the Business branch, a through slot here returns all four corners
                    // instead of nothing.
                    if (distanceX < 0.1 && handleLength == tempPanel.Length)
                    {//通槽
                        result.Add(ptMinXLeft1);
                        result.Add(ptMinYLeft1);
                        result.Add(ptMaxYLeft1);
                        result.Add(ptMaxXLeft1);
                    }
                    else if (distanceX < 0.1)
                    {
                        if (tempParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            result.Add(ptMinXLeft1);
                            result.Add(ptMinYLeft1);
                            result.Add(ptMaxYLeft1);
                        }
                        else if (tempParam.ArrowFace == OperatePlaneFlags.Right)
                        {
                            result.Add(ptMinYLeft1);
                            result.Add(ptMaxYLeft1);
                            result.Add(ptMaxXLeft1);
                        }
                    }
                    else if (distanceX + handleLength > tempPanel.Length - 0.1)
                    {
                        if (tempParam.ArrowFace == OperatePlaneFlags.Left)
                        {
                            result.Add(ptMinYLeft1);
                            result.Add(ptMaxYLeft1);
                            result.Add(ptMaxXLeft1);
                        }
                        else if (tempParam.ArrowFace == OperatePlaneFlags.Right)
                        {
                            result.Add(ptMinXLeft1);
                            result.Add(ptMinYLeft1);
                            result.Add(ptMaxYLeft1);
                        }
                    }
                    else
                    {
                        result.Add(ptMinXLeft1);
                        result.Add(ptMinYLeft1);
                        result.Add(ptMaxYLeft1);
                        result.Add(ptMaxXLeft1);
                    }

                }
                else if (handleVertexType == HandleViewType.RadioByFace)
                {
                    result.Add(ptMinXLeft1);
                    result.Add(ptMaxXLeft1);
                }
            }
            else if (styleEnum == MachineStyleEnum.Butt && tempParam.IsEmbeddedSideSlotActive)
            {//对接版内嵌钉
                var handleWidth = tempParam.Width;
                var narrowWidth = tempParam.Width;
                var innerSlotWidth = tempParam.InnerSlotWidth;
                var innerSlotXtend = tempParam.InnerSlotLengthen;
                var innerSlotLen = tempParam.InnerSlotLengthen;
                var innerSlotHight = tempParam.InnerSlotHeight;
                // Slot center height is Thickness minus InnerSlotZCoor, or InnerSlotZCoor itself
                // on the Bottom face. Example: Top face, thickness 18, ZCoor 6, height 4 gives
                // center 12 and a band from 10 to 14.
                var innerSlotHightLower = tempPanel.Thickness - tempParam.InnerSlotZCoor;
                if (tempParam.CurFace == OperatePlaneFlags.Bottom)
                {
                    innerSlotHightLower = tempParam.InnerSlotZCoor;
                }
                var innerSlotHightUpper = innerSlotHightLower + innerSlotHight * 0.5;
                innerSlotHightLower = innerSlotHightLower - innerSlotHight * 0.5;
                var ptInnerTknessSlotMaxXLeft1 = new LwPolylineVertex();
                var ptInnerTknessSlotMaxYLeft1 = new LwPolylineVertex();
                var ptInnerTknessSlotYMinXLeft1 = new LwPolylineVertex();
                var ptInnerTknessSlotMinXLeft1 = new LwPolylineVertex();
                // X is extended by InnerSlotLengthen past both ends. Any ArrowFace other than Left
                // uses the maxX branch.
                if (tempParam.ArrowFace == OperatePlaneFlags.Left)
                {
                    ptInnerTknessSlotMaxXLeft1 = new LwPolylineVertex(minX + distanceX + handleLength + innerSlotXtend, innerSlotHightUpper);
                    ptInnerTknessSlotMaxYLeft1 = new LwPolylineVertex(minX + distanceX + handleLength + innerSlotXtend, innerSlotHightLower);
                    ptInnerTknessSlotYMinXLeft1 = new LwPolylineVertex(minX + distanceX - innerSlotXtend, innerSlotHightLower);
                    ptInnerTknessSlotMinXLeft1 = new LwPolylineVertex(minX + distanceX - innerSlotXtend, innerSlotHightUpper);
                }
                else
                {
                    ptInnerTknessSlotMaxXLeft1 = new LwPolylineVertex(maxX - distanceX + innerSlotXtend, innerSlotHightUpper);
                    ptInnerTknessSlotMaxYLeft1 = new LwPolylineVertex(maxX - distanceX + innerSlotXtend, innerSlotHightLower);
                    ptInnerTknessSlotYMinXLeft1 = new LwPolylineVertex(maxX - distanceX - handleLength - innerSlotXtend, innerSlotHightLower);
                    ptInnerTknessSlotMinXLeft1 = new LwPolylineVertex(maxX - distanceX - handleLength - innerSlotXtend, innerSlotHightUpper);
                }
                // Only TrackSide and BackSide produce output for this style. Every other view
                // returns an empty list.
                if (handleVertexType == HandleViewType.TrackSide || handleVertexType == HandleViewType.BackSide)
                {
                    result.Add(ptInnerTknessSlotMaxXLeft1);
                    result.Add(ptInnerTknessSlotMaxYLeft1);
                    result.Add(ptInnerTknessSlotYMinXLeft1);
                    result.Add(ptInnerTknessSlotMinXLeft1);
                    result.Add(new LwPolylineVertex(ptInnerTknessSlotMaxXLeft1.Position.X, ptInnerTknessSlotMaxXLeft1.Position.Y));
                }
            }

            return result;
        }

        /// <summary>
        /// Milling is chosen for ToolType equal to TMilling or containing MILLING_TOOL. The saw is
        /// chosen only for an exact SAW_TOOL match. Any other type returns null.
        /// </summary>
        private List<MachiningSpeedPoint> GetSlotInnerMachPosForInnerRectangle()
        {

            // 刀具限制
            if (this.handleTool.ToolType == VisualType.TMilling.ToString() || this.handleTool.ToolType.Contains(VisualType.MILLING_TOOL.ToString()))
            {
                return this.GetSlotInnerMachPosByMillingTool();
            }
            else if (this.handleTool.ToolType == VisualType.SAW_TOOL.ToString())
            {
                return this.GetSlotInnerMachPosBySaw();
            }
            return null;
        }

        /// <summary>
        /// Works on the panel (Item1) and parameters (Item3) returned by GetVertexesFromParam for a
        /// Project-style Top view. It builds the loop in BackSide orientation and rotates it at the
        /// end.
        /// </summary>
        private List<MachiningSpeedPoint> GetSlotInnerMachPosByMillingTool()
        {
            var machinePositions = new List<MachiningSpeedPoint>();
            var tupleResult = this.GetVertexesFromParam(true, MachineStyleEnum.Project, HandleViewType.Top);
            var convertedLsPoint = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(tupleResult.Item2, false, true);
            var tempPanel = tupleResult.Item1;
            var tupleParam = tupleResult.Item3;

            var panelThickness = tempPanel.Thickness;
            var panelMaxX = tempPanel.MaxX;
            var panelMinX = tempPanel.MinX;
            var panelMaxY = tempPanel.MaxY;
            var panelMinY = tempPanel.MinY;
            var panelLength = tempPanel.Length;
            var panelWidth = tempPanel.Width;

            var toolDiameter = this.handleTool.Diameter;
            var toolRadius = toolDiameter * 0.5;

            var handleLength = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(tupleParam, panelLength, panelWidth);
            var handleWidth = tupleParam.Width;
            var distanceX = this.GetSpecialDistanceX(tupleParam, tempPanel.Length, tempPanel.Width);

            // Handle Width plus InnerSlotWidth is the Y depth of the cut. InnerSlotLengthen is the
            // X extension past each end. InnerSlotHeight is the Z extent that sets the number of
            // passes.
            var tubeWidth = handleWidth;
            var tubeLength = tupleParam.InnerSlotWidth;
            var tubeThickness = tupleParam.InnerSlotLengthen;
            var narrowWidth = tupleParam.InnerSlotLengthen;
            var narrowDepth = tupleParam.InnerSlotHeight;

            var ptTubeMachiningStart = new Vector3();
            var ptTubeMachiningEnd = new Vector3();
            var ptNarrowMachiningStart = new Vector3();
            var ptNarrowMachiningEnd = new Vector3();
            // The tool center sits one radius inside each extended end, so the cutter edge reaches
            // it. Example Left: minX 0, distanceX 100, length 200, lengthen 10, diameter 8 gives X
            // 306 and 94.
            if (tupleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                ptTubeMachiningStart.X = panelMinX + distanceX + handleLength + narrowWidth - toolRadius;
                ptTubeMachiningEnd.X = panelMinX + distanceX + handleLength + narrowWidth - toolRadius;
                ptNarrowMachiningStart.X = panelMinX + distanceX - narrowWidth + toolRadius;
                ptNarrowMachiningEnd.X = panelMinX + distanceX - narrowWidth + toolRadius;
            }
            else
            {
                ptTubeMachiningStart.X = panelMaxX - distanceX + narrowWidth - toolRadius;
                ptTubeMachiningEnd.X = panelMaxX - distanceX + narrowWidth - toolRadius;
                ptNarrowMachiningStart.X = panelMaxX - distanceX - handleLength - narrowWidth + toolRadius;
                ptNarrowMachiningEnd.X = panelMaxX - distanceX - handleLength - narrowWidth + toolRadius;
            }
            // Y runs from maxY down to maxY - Width - InnerSlotWidth with no radius offset.
            // Example: maxY 400, Width 30, InnerSlotWidth 5 gives 400 to 365.
            ptTubeMachiningStart.Y = panelMaxY;
            ptTubeMachiningEnd.Y = panelMaxY - tubeWidth - tubeLength;
            ptNarrowMachiningStart.Y = panelMaxY;
            ptNarrowMachiningEnd.Y = panelMaxY - tubeWidth - tubeLength;

            // Loop order: down the far X line, across the bottom, then up the near X line.
            var ls = new List<Vector3>();
            ls.Add(ptTubeMachiningStart);
            ls.Add(ptTubeMachiningEnd);
            ls.Add(ptNarrowMachiningEnd);
            ls.Add(ptNarrowMachiningStart);

            // One pass is made unless the tool diameter is less than the slot height. Otherwise
            // passes = ceil(height / diameter). Example: height 20, diameter 8 gives 3.
            int machiningCount = 1;
            if (toolDiameter < narrowDepth)
            {
                machiningCount = (int)Math.Ceiling(narrowDepth / toolDiameter);
            }


            var toolLimitZ = new Vector3(0, 0, 0);
            if (tupleParam.CurFace != OperatePlaneFlags.Top)
            {
                toolLimitZ = new Vector3(0, 0, -this.handleTool.SafeDist);
            }
            else
            {
                toolLimitZ = new Vector3(0, 0, panelThickness + this.handleTool.SafeDist);
            }
            // Same center-height rule as the vertex outline: Thickness minus InnerSlotZCoor, or
            // InnerSlotZCoor on the Bottom face.
            var tubeMachiningZ = panelThickness - tupleParam.InnerSlotZCoor;
            if (tupleParam.CurFace == OperatePlaneFlags.Bottom)
            {
                tubeMachiningZ = tupleParam.InnerSlotZCoor;
            }

            if (machiningCount > 1)
            {
                // Passes start one radius below the top of the band and step down by the diameter.
                // The last is clamped to one radius above the bottom. Example: center 12, height
                // 20, diameter 8 gives Z 18, 10, then 2 clamped to 6.
                var machZ = tubeMachiningZ + narrowDepth * 0.5 - toolDiameter * 0.5;
                for (int i = 0; i < machiningCount; i++)
                {
                    if (machZ < tubeMachiningZ - narrowDepth * 0.5 + toolDiameter * 0.5)
                    {
                        machZ = tubeMachiningZ - narrowDepth * 0.5 + toolDiameter * 0.5;
                    }
                    var zCoor = new Vector3(0, 0, machZ);//依次往上加工
                    // Reverse works in place, so passes alternate direction and each starts where
                    // the previous one ended.
                    if (i > 0) ls.Reverse();
                    ls.ForEach(o =>
                    {
                        // Every point is a Cut point at the tool's MachingSpeed. No separate lift
                        // or link points are added between Z levels.
                        machinePositions.Add(new MachiningSpeedPoint(o + zCoor,
                                                SpeedType.Cut,true, this.handleTool.MachingSpeed));
                    });
                    machZ -= toolDiameter;
                }
            }
            else
            {
                // A single pass runs at the slot's center height.
                var zCoor = new Vector3(0, 0, tubeMachiningZ);//依次往上加工
                ls.ForEach(o =>
                {
                    machinePositions.Add(new MachiningSpeedPoint(o + zCoor, SpeedType.Cut,true, this.handleTool.MachingSpeed));
                });
            }

            // Points are built for BackSide. For any other Direction, they are rotated by the
            // angle between BackSide and that Direction about tempPanel.
            if (this.camParamSource.Direction != OperatePlaneFlags.BackSide)
            {
                var rotatePanelDegree = netCore.RotatePanel.RotateCommon.GetRangleFromDirection(OperatePlaneFlags.BackSide, this.camParamSource.Direction);
                var pts = netCore.RotatePanel.RotateCommon.GetRotateAngleForMachinePoints(rotatePanelDegree,
                    tempPanel, machinePositions);
                machinePositions = pts.Item2;
            }

            return machinePositions;
        }


        /// <summary>
        /// Same structure as the milling path, but the Z step is the saw thickness and the planar
        /// loop is six points along both ends and the bottom.
        /// </summary>
        private List<MachiningSpeedPoint> GetSlotInnerMachPosBySaw()
        {

            var tupleResult = this.GetVertexesFromParam(true, MachineStyleEnum.Project, HandleViewType.Top);
            var convertedLsPoint = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(tupleResult.Item2, false, true);
            var tempPanel = tupleResult.Item1;
            var tupleParam = tupleResult.Item3;
            var panelThickness = tempPanel.Thickness;
            var panelMaxX = tempPanel.MaxX;
            var panelMinX = tempPanel.MinX;
            var panelMaxY = tempPanel.MaxY;
            var panelMinY = tempPanel.MinY;
            var panelLength = tempPanel.Length;
            var panelWidth = tempPanel.Width;
            var machinePositions = new List<MachiningSpeedPoint>();
            var toolDiameter = this.handleTool.Diameter;
            var handleLength = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(tupleParam, panelLength, panelWidth);
            

            var handleWidth = tupleParam.Width;
            
            var distanceX = this.GetSpecialDistanceX(tupleParam, tempPanel.Length, tempPanel.Width);

            var toolRadius = toolDiameter * 0.5;
            var sawThick = this.handleTool.SawThickness;


            var tubeWidth = handleWidth;
            var tubeLength = tupleParam.InnerSlotWidth;
            var tubeThickness = tupleParam.InnerSlotLengthen;
            var narrowWidth = tupleParam.InnerSlotLengthen;
            var narrowDepth = tupleParam.InnerSlotHeight;

            var ptTubeMachiningStart = new Vector3();
            var ptTubeMachiningReastOne = new Vector3();
            var ptTubeMachiningEnd = new Vector3();

            var ptNarrowMachiningOne = new Vector3();
            var ptNarrowMachiningTwo = new Vector3();
            var ptNarrowMachiningThree = new Vector3();
            if (tupleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                // The tube side starts one radius inside the far end and then steps out to far end
                // + extension - radius. The narrow side mirrors this at the near end. Example
                // Left: minX 0, distanceX 100, length 200, lengthen 10, diameter 100 gives X 250,
                // 250, 260 and 140, 150, 150.
                ptTubeMachiningStart.X = panelMinX + distanceX + handleLength - toolRadius;
                ptTubeMachiningReastOne.X = panelMinX + distanceX + handleLength - toolRadius;
                ptTubeMachiningEnd.X = panelMinX + distanceX + handleLength + narrowWidth - toolRadius;

                ptNarrowMachiningOne.X = panelMinX + distanceX + toolRadius;
                ptNarrowMachiningTwo.X = panelMinX + distanceX + toolRadius;
                ptNarrowMachiningThree.X = panelMinX + distanceX - narrowWidth + toolRadius;
            }
            else
            {
                ptTubeMachiningStart.X = panelMaxX - distanceX - toolRadius;
                ptTubeMachiningReastOne.X = panelMaxX - distanceX - toolRadius;
                ptTubeMachiningEnd.X = panelMaxX - distanceX + narrowWidth - toolRadius;

                ptNarrowMachiningOne.X = panelMaxX - distanceX - handleLength + toolRadius;
                ptNarrowMachiningTwo.X = panelMaxX - distanceX - handleLength + toolRadius;
                ptNarrowMachiningThree.X = panelMaxX - distanceX - handleLength - narrowWidth + toolRadius;
            }
            // Y is raised by one radius, so the blade center runs a radius above the slot bottom.
            // Example: maxY 400, Width 30, InnerSlotWidth 5, radius 50 gives Y 450 at the top and
            // 415 at the bottom.
            ptTubeMachiningStart.Y = panelMaxY + toolRadius;
            ptTubeMachiningReastOne.Y = panelMaxY - tubeWidth - tubeLength + toolRadius;
            ptTubeMachiningEnd.Y = panelMaxY - tubeWidth - tubeLength + toolRadius;

            ptNarrowMachiningOne.Y = panelMaxY + toolRadius;
            ptNarrowMachiningTwo.Y = panelMaxY - tubeWidth - tubeLength + toolRadius;
            ptNarrowMachiningThree.Y = panelMaxY - tubeWidth - tubeLength + toolRadius;

            // Order: down and out on the far side, then a direct move to the near side's outer
            // bottom point, then in and up.
            var ls = new List<Vector3>();
            ls.Add(ptTubeMachiningStart);
            ls.Add(ptTubeMachiningReastOne);
            ls.Add(ptTubeMachiningEnd);

            ls.Add(ptNarrowMachiningThree);
            ls.Add(ptNarrowMachiningTwo);
            ls.Add(ptNarrowMachiningOne);


            // Pass count comes from SawThickness. Example: height 20, saw thickness 4 gives
            // ceil(5) = 5 passes.
            int machiningCount = 1;
            if (sawThick < narrowDepth)
            {
                machiningCount = (int)Math.Ceiling(narrowDepth / sawThick);
            }
                        
            var toolLimitZ = new Vector3(0, 0, 0);
            if (tupleParam.CurFace != OperatePlaneFlags.Top)
            {
                toolLimitZ = new Vector3(0, 0, -this.handleTool.SafeDist);
            }
            else
            {
                toolLimitZ = new Vector3(0, 0, panelThickness + this.handleTool.SafeDist);
            }

            var tubeMachiningZ = panelThickness - tupleParam.InnerSlotZCoor;
            if (tupleParam.CurFace == OperatePlaneFlags.Bottom)
            {
                tubeMachiningZ = tupleParam.InnerSlotZCoor;
            }

            if (machiningCount > 1)
            {
                // Z is taken as Thickness minus InnerSlotZCoor, except on the Bottom face.
                var machZ = tubeMachiningZ + narrowDepth*0.5 - sawThick * 0.5;
                // Example: center 12, height 20, saw 4 gives Z 20, 16, 12, 8, 4. With height 10,
                // three passes give 15, 11, then 7 clamped to 9.
                for (int i = 0; i < machiningCount; i++)
                {
                    if (machZ < tubeMachiningZ - narrowDepth * 0.5 + sawThick * 0.5)
                    {
                        machZ = tubeMachiningZ - narrowDepth * 0.5 + sawThick * 0.5;
                    }
                    var zCoor = new Vector3(0, 0, machZ);//依次往上加工
                    // Reversing in place makes every second pass run the six points backwards.
                    if (i > 0) ls.Reverse();
                    ls.ForEach(o =>
                    {
                        machinePositions.Add(new MachiningSpeedPoint(o + zCoor,
                                                SpeedType.Cut, true, this.handleTool.MachingSpeed));
                    });
                    machZ -= sawThick;
                }
            }
            else
            {
                var zCoor = new Vector3(0, 0, tubeMachiningZ);//依次往上加工
                ls.ForEach(o =>
                {
                    machinePositions.Add(new MachiningSpeedPoint(o + zCoor, SpeedType.Cut, true, this.handleTool.MachingSpeed));
                });
            }

            // Same rotation step as the milling path: the BackSide result is turned to
            // camParamSource.Direction about tempPanel.
            if (this.camParamSource.Direction != OperatePlaneFlags.BackSide)
            {
                var rotatePanelDegree = netCore.RotatePanel.RotateCommon.GetRangleFromDirection(OperatePlaneFlags.BackSide, 
                    this.camParamSource.Direction);
                var pts = netCore.RotatePanel.RotateCommon.GetRotateAngleForMachinePoints(rotatePanelDegree,
                    tempPanel, machinePositions);
                machinePositions = pts.Item2;
            }

            return machinePositions;
        }
    }
}
