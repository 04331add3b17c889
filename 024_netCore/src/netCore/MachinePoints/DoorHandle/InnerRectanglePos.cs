/*
 * Generates machining points and drawing outlines for an inner-rectangle door handle recess cut in
 * from the panel's maxY edge, using panel, parameter and tool state inherited from BaseHandlePos.
 * GetMachingPoints branches on machineStyle. The arrowed styles hand the cut to the
 * UpDoor_InnerRect_InnerSlotNarrowWidth handler from HandlePosFactory, sometimes twice in a row.
 * Style 10 with an inner slot goes through a dispatcher that picks a milling or saw routine by
 * tool type. Each routine builds a fixed XY pattern, repeats it at stepped Z heights with
 * alternating direction, then rotates the points if the direction is not NY_Down.
 * GetVertexesFromBackSide separately builds netDxf polyline vertices for the outline, side and
 * tool-move views.
 */
namespace netCore.MachinePoints.DoorHandle
{
    using DrillService;
    using netCore.Enums;
    using netCore.MachinePoints.Drawing;
    using netCore.RotatePanel;
    using netCore.netMap;
    using netG;
    using netHole;
    using netModel;
    using netModel.Enum;
    using netModel.netHole;
    using netModel.netTool;
    using netToolLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DoorHandlesType = netModel.netHole.EnumFlags.DoorHandlesType;

    /// <summary>
    /// Handle strategy for the inner-rectangle shape. Every method reads inherited fields such as
    /// machineStyle, camParamSource, panelSimple, handleTool and doorhandleBase, so these must be
    /// populated before any call.
    /// </summary>
    public class InnerRectanglePos : BaseHandlePos
    {
        /// <summary>
        /// Styles 09 and 12 delegate to the narrow-width inner-slot handler. Style 10 with a
        /// non-null HandleInnerSlot uses the embedded-slot routine. Every other style returns an
        /// empty list. The style-10 route returns null when the tool type is neither milling nor
        /// saw.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            var mainMachingPoints = new List<MachiningSpeedPoint>();
            if (machineStyle == MachineStyleEnum.DOORHANDLE_WithArrow_StandardCenterRetreat_09 ||
                machineStyle == MachineStyleEnum.DOORHANDLE_WithArrow_CenterRetreat_12)
            {
                // A positive NarrowWidth means two stages from one delegate: first a strip
                // NarrowWidth wide through the whole panel thickness, then the full Width at the
                // requested Depth.
                if (camParamSource.NarrowWidth > 0)
                {
                    // Deep copies let each stage override Width, Depth and InnerSlotWidth while
                    // camParamSource itself stays unchanged for the second copy.
                    var tempParam1 = camParamSource.DeepCopySelf();
                    tempParam1.DoorHandleType = DoorHandlesType.UpDoor_InnerRect_InnerSlotNarrowWidth;
                    tempParam1.NarrowWidth = 0;
                    tempParam1.Width = camParamSource.NarrowWidth;
                    tempParam1.Depth = panelSimple.Thickness;
                    tempParam1.DistanceX = camParamSource.DistanceX;
                    tempParam1.Length = camParamSource.Length;
                    tempParam1.ToolNo = camParamSource.ToolNo;
                    tempParam1.ToolNoClearEdge = camParamSource.ToolNoClearEdge;
                    tempParam1.InnerSlotWidth = 0;

                    //创建最深下去的窄槽
                    var handlePos1 = HandlePosFactory.GetHandlePos(DoorHandlesType.UpDoor_InnerRect_InnerSlotNarrowWidth, paramStation,
                    doorhandleBase, tempParam1, handleTool, panelSimple, machineStyle);
                    // These points must be taken before the delegate's camParamSource is replaced
                    // below, because the same handlePos1 instance is reused for stage two.
                    var machPoints1 = handlePos1.GetMachingPoints();

                    var tempParam2 = camParamSource.DeepCopySelf();
                    tempParam2.DoorHandleType = DoorHandlesType.UpDoor_InnerRect_InnerSlotNarrowWidth;
                    tempParam2.NarrowWidth = 0;
                    tempParam2.Width = camParamSource.Width;
                    tempParam2.Depth = camParamSource.Depth;
                    tempParam2.DistanceX = camParamSource.DistanceX;
                    tempParam2.Length = camParamSource.Length;
                    tempParam2.ToolNo = camParamSource.ToolNo;
                    tempParam2.InnerSlotWidth = 0;
                    tempParam2.ToolNoClearEdge = camParamSource.ToolNoClearEdge;
                    // Swapping in the second-stage parameters and passing the original NarrowWidth
                    // as HasCutNarrowWidth lets the reused handler build the wide stage.
                    handlePos1.camParamSource = tempParam2;
                    handlePos1.HasCutNarrowWidth = camParamSource.NarrowWidth;
                    var machPoints2 = handlePos1.GetMachingPoints();

                    mainMachingPoints.AddRange(machPoints1);
                    // The join between the stages is checked only when both lists have points. The
                    // helper receives the last stage-one point, the first stage-two point, the
                    // tool, the panel bounds and thickness, and the PZ_Down plane. When it returns
                    // true, a Rapid point at the stage-two start is inserted, so that move runs at
                    // rapid speed instead of being implied.
                    if (mainMachingPoints.Count > 0 && machPoints2.Count > 0)
                    {
                        var cutPoint1 = mainMachingPoints[mainMachingPoints.Count - 1].Point;
                        var cutPoint2 = machPoints2[0].Point;
                        var flag = CommonHelper.GetToolMoveIsOutPanel(cutPoint1, cutPoint2, handleTool,
                            panelSimple.MaxX, panelSimple.MinX, panelSimple.MaxY, panelSimple.MinY,
                            panelSimple.Thickness, OperatePlaneFlags.PZ_Down);
                        if (flag)
                        {
                            mainMachingPoints.Add(new MachiningSpeedPoint(cutPoint2, SpeedType.Rapid));
                        }
                    }
                    // Stage-two points always follow stage one, whether or not the Rapid link was
                    // added.
                    mainMachingPoints.AddRange(machPoints2);
                }
                else
                {
                    // Without a narrow width, a single delegate call with the untouched parameters
                    // produces the whole path.
                    mainMachingPoints = HandlePosFactory.GetHandlePos(DoorHandlesType.UpDoor_InnerRect_InnerSlotNarrowWidth, paramStation,
                    doorhandleBase, camParamSource, handleTool, panelSimple, machineStyle).GetMachingPoints();
                }
            }
            else if (machineStyle == MachineStyleEnum.DOORHANDLE_NoArrow_CenterRetreat_10 && doorhandleBase.HandleInnerSlot != null)
            {
                // Returned directly; the result may be null for unsupported tool types.
                return GetSlotInnerMachPosForInnerRectangle();
            }

            return mainMachingPoints;
        }

        /// <summary>
        /// 拉手孔上方应该创建的图型
        /// </summary>
        /// <returns></returns>
        public override List<netDxf.Entities.LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            // Only three style groups produce vertices; any other style, or a group whose extra
            // condition fails, returns an empty list. Closed outlines repeat their first vertex at
            // the end. Side-view and tool-move lists stay open.
            List<netDxf.Entities.LwPolylineVertex> result = new List<netDxf.Entities.LwPolylineVertex>();
            double specialLength =
                netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            // Both the handle length and its X offset are derived from the parameters and panel
            // size. X is measured from minX for a left arrow and from maxX for a right arrow.
            double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);

            var maxX = tempPanel.MaxX;
            var minX = tempPanel.MinX;
            var maxY = tempPanel.MaxY;
            // Stays 0 unless a side slot is found, which puts the rectangle's open side on maxY
            // itself.
            var sideSlotTotalLength = 0.0;
            if (styleEnum == MachineStyleEnum.DOORHANDLE_WithArrow_StandardCenterRetreat_09 ||
                styleEnum == MachineStyleEnum.DOORHANDLE_WithArrow_StandardCenterRetreat_08 ||
                styleEnum == MachineStyleEnum.CUTINGPARTS_BOTTomMATE_00)
            {
                // Default-constructed placeholders; they are used only when a positive side-slot
                // length replaces them.
                netDxf.Entities.LwPolylineVertex sideSlotPStart = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex sideSlotPMid1 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex sideSlotPMid2 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex sideSlotPEnd = new netDxf.Entities.LwPolylineVertex();

                netDxf.Entities.LwPolylineVertex pStart = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pMid1 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pMid2 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pEnd = new netDxf.Entities.LwPolylineVertex();

                //铣刀加工外侧槽
                if (handleVertexType != HandleViewType.VertexesWithoutHandleSlot)
                {
                    // Queried for every view type except VertexesWithoutHandleSlot. Item1 is the
                    // slot's total length. Items 2 to 5 are copied only when that length is
                    // positive.
                    var sideSlotInfo = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                    sideSlotTotalLength = sideSlotInfo.Item1;
                    if (sideSlotTotalLength > 0)
                    {
                        sideSlotPStart = sideSlotInfo.Item2;
                        sideSlotPMid1 = sideSlotInfo.Item3;
                        sideSlotPMid2 = sideSlotInfo.Item4;
                        sideSlotPEnd = sideSlotInfo.Item5;
                    }

                }



                // Precedence groups this as (style 09 and NarrowWidth > 0) or style 08. Style 08
                // therefore takes NarrowWidth whatever its value, while style 09 falls back to
                // Width when NarrowWidth is 0.
                double handleWidth = tempParam.Width;
                if (styleEnum == MachineStyleEnum.DOORHANDLE_WithArrow_StandardCenterRetreat_09 && tempParam.NarrowWidth > 0 || styleEnum == MachineStyleEnum.DOORHANDLE_WithArrow_StandardCenterRetreat_08)
                {
                    handleWidth = tempParam.NarrowWidth;
                }

                double RZ = 0;
                // For VirtualToolMove both X ends move inward by the tool radius, so the vertices
                // trace the tool centre; Y is not offset. Example: diameter 8 gives RZ 4, so a
                // 100-long handle at minX with no offset spans X from minX+96 to minX+4.
                if (handleVertexType == HandleViewType.VirtualToolMove)
                {
                    RZ = handleTool.Diameter * 0.5;
                }

                // pStart and pEnd lie on the slot-side line and pMid1 and pMid2 at the handle
                // depth, so the four points run as a U. An ArrowFace other than PX_Left or
                // PX_Right leaves all four at their defaults.
                if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
                {
                    pStart = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + specialLength - RZ, maxY - sideSlotTotalLength);
                    pMid1 = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + specialLength - RZ, maxY - handleWidth);
                    pMid2 = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + RZ, maxY - handleWidth);
                    pEnd = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + RZ, maxY - sideSlotTotalLength);
                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.PX_Right) // 箭头向右
                {
                    pStart = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - RZ, maxY - sideSlotTotalLength);
                    pMid1 = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - RZ, maxY - handleWidth);
                    pMid2 = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - specialLength + RZ, maxY - handleWidth);
                    pEnd = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - specialLength + RZ, maxY - sideSlotTotalLength);
                }

                // The plain outline is a closed rectangle from maxY down to the handle width,
                // because sideSlotTotalLength stayed 0 for this view.
                if (handleVertexType == HandleViewType.VertexesWithoutHandleSlot)
                {
                    result.Add(pStart);
                    result.Add(pMid1);
                    result.Add(pMid2);
                    result.Add(pEnd);
                    result.Add(new netDxf.Entities.LwPolylineVertex(pStart.Position.X, pStart.Position.Y));
                }
                else if (handleVertexType == HandleViewType.VertexesWithHandleSlot)
                {
                    // The combined outline enters through the side slot's start and first middle
                    // vertex, traces the recess, and leaves through the slot's end and second
                    // middle vertex. It closes on sideSlotPStart.
                    if (sideSlotTotalLength > 0)
                    {
                        result.Add(sideSlotPStart);
                        result.Add(sideSlotPMid1);

                        result.Add(pStart);
                        result.Add(pMid1);
                        result.Add(pMid2);
                        result.Add(pEnd);

                        result.Add(sideSlotPEnd);
                        result.Add(sideSlotPMid2);
                        result.Add(new netDxf.Entities.LwPolylineVertex(sideSlotPStart.Position.X, sideSlotPStart.Position.Y));
                    }
                    else
                    {
                        result.Add(pStart);
                        result.Add(pMid1);
                        result.Add(pMid2);
                        result.Add(pEnd);
                        result.Add(new netDxf.Entities.LwPolylineVertex(pStart.Position.X, pStart.Position.Y));

                    }
                }
                else if (handleVertexType == HandleViewType.SideModelBaseVertex)
                {
                    // Nothing is listed when the handle starts at the edge (offset under 0.1) and
                    // spans exactly the panel length, because such a handle has no inner walls to
                    // show.
                    if (specialDistanceX >= 0.1 || specialLength != tempPanel.Length)
                    {
                        // With no offset, the segment lying on the panel edge is left out. For a
                        // left arrow pMid2 and pEnd sit on minX, so pEnd is dropped. For a right
                        // arrow pStart and pMid1 sit on maxX, so pStart is dropped.
                        if (specialDistanceX < 0.1) //没有偏移
                        {
                            if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
                            {
                                result.Add(pStart);
                                result.Add(pMid1);
                                result.Add(pMid2);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.PX_Right) // 箭头向右
                            {
                                result.Add(pMid1);
                                result.Add(pMid2);
                                result.Add(pEnd);
                            }
                        }
                        else if ((specialDistanceX + specialLength) > (tempPanel.Length - 0.1))//偏移+长度到边了)
                        {
                            // When offset plus length comes within 0.1 of the panel length, the
                            // handle touches the far edge, so the vertex on that edge is dropped
                            // instead.
                            if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
                            {
                                result.Add(pMid1);
                                result.Add(pMid2);
                                result.Add(pEnd);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.PX_Right) // 箭头向右
                            {
                                result.Add(pStart);
                                result.Add(pMid1);
                                result.Add(pMid2);
                            }
                        }
                        else
                        {

                            // A handle clear of both ends gets all four points as an open U.
                            result.Add(pStart);
                            result.Add(pMid1);
                            result.Add(pMid2);
                            result.Add(pEnd);

                        }
                    }
                }
                else if (handleVertexType == HandleViewType.VirtualToolMove)
                {
                    // Just the two inset ends on the slot-side line, forming a single straight
                    // tool travel.
                    result.Add(pStart);
                    result.Add(pEnd);

                }
            }
            else if (styleEnum == MachineStyleEnum.DOORHANDLE_WithoutArrow_NoCenterRetreat_11 && tempParam.NarrowWidth > 0)
            {

                // In this group the rectangle is the band between NarrowWidth and Width below
                // maxY. Example: Width 30 and NarrowWidth 12 give a band from maxY-12 to maxY-30.
                double handleWidth = tempParam.Width;
                double NarrowWidth = tempParam.NarrowWidth;


                // Same tool-centre inset as above, applied only to the VirtualToolMove view.
                double RZ = 0;
                if (handleVertexType == HandleViewType.VirtualToolMove)
                {
                    RZ = handleTool.Diameter * 0.5;
                }
                netDxf.Entities.LwPolylineVertex pStart = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pMid1 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pMid2 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pEnd = new netDxf.Entities.LwPolylineVertex();


                if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
                {
                    pStart = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + specialLength - RZ, maxY - NarrowWidth);
                    pMid1 = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + specialLength - RZ, maxY - handleWidth);
                    pMid2 = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + RZ, maxY - handleWidth);
                    pEnd = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + RZ, maxY - NarrowWidth);
                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.PX_Right) // 箭头向右
                {
                    pStart = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - RZ, maxY - NarrowWidth);
                    pMid1 = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - RZ, maxY - handleWidth);
                    pMid2 = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - specialLength + RZ, maxY - handleWidth);
                    pEnd = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - specialLength + RZ, maxY - NarrowWidth);
                }

                // Both outline views get the same closed band; this group adds no side-slot
                // vertices.
                if (handleVertexType == HandleViewType.VertexesWithoutHandleSlot ||
                    handleVertexType == HandleViewType.VertexesWithHandleSlot)
                {
                    result.Add(pStart);
                    result.Add(pMid1);
                    result.Add(pMid2);
                    result.Add(pEnd);
                    result.Add(new netDxf.Entities.LwPolylineVertex(pStart.Position.X, pStart.Position.Y));
                }
                else if (handleVertexType == HandleViewType.SideModelBaseVertex)
                {
                    // Unlike the first group, a full-length handle with no offset still lists all
                    // four vertices here.
                    if (specialDistanceX < 0.1 && specialLength == tempPanel.Length)
                    {
                        result.Add(pStart);
                        result.Add(pMid1);
                        result.Add(pMid2);
                        result.Add(pEnd);
                    }
                    else if (specialDistanceX < 0.1)//没有偏移
                    {
                        // The edge-segment trimming matches the first group: left arrows drop pEnd
                        // on minX, and right arrows drop pStart on maxX.
                        if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
                        {
                            result.Add(pStart);
                            result.Add(pMid1);
                            result.Add(pMid2);
                        }
                        else if (tempParam.ArrowFace == OperatePlaneFlags.PX_Right) // 箭头向右
                        {
                            result.Add(pMid1);
                            result.Add(pMid2);
                            result.Add(pEnd);
                        }
                    }
                    else if ((specialDistanceX + specialLength) > (tempPanel.Length - 0.1))//偏移+长度到边了
                    {
                        if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
                        {
                            result.Add(pMid1);
                            result.Add(pMid2);
                            result.Add(pEnd);
                        }
                        else if (tempParam.ArrowFace == OperatePlaneFlags.PX_Right) // 箭头向右
                        {
                            result.Add(pStart);
                            result.Add(pMid1);
                            result.Add(pMid2);
                        }
                    }
                    else
                    {
                        result.Add(pStart);
                        result.Add(pMid1);
                        result.Add(pMid2);
                        result.Add(pEnd);
                    }


                }
                else if (handleVertexType == HandleViewType.VirtualToolMove)
                {
                    result.Add(pStart);
                    result.Add(pEnd);

                }



            }
            else if (styleEnum == MachineStyleEnum.DOORHANDLE_NoArrow_CenterRetreat_10 && tempParam.IsEmbeddedSideSlotActive)
            {
                // The embedded side slot is drawn as a side section. X spans the handle extended
                // by InnerSlotLengthen at both ends, and Y carries heights through the panel
                // thickness.
                double length = specialLength;
                var postSlotLen = tempParam.InnerSlotLengthen;
                var sideSlotHeight = tempParam.InnerSlotHeight;
                // sideSlotTop holds the slot's centre height. It is mirrored through the thickness
                // unless the current face is NZ_Up. Example: thickness 18, InnerSlotZCoor 6 and
                // InnerSlotHeight 4 give a centre of 12, sideSlotBottom 14 and sideSlotUp 10. On
                // NZ_Up the centre is 6.
                var sideSlotTop = tempPanel.Thickness - tempParam.InnerSlotZCoor;

                if (tempParam.CurFace == OperatePlaneFlags.NZ_Up)
                {
                    sideSlotTop = tempParam.InnerSlotZCoor;
                }

                var sideSlotBottom = sideSlotTop + sideSlotHeight * 0.5;
                var sideSlotUp = sideSlotTop - sideSlotHeight * 0.5;
                netDxf.Entities.LwPolylineVertex pStart = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pMid1 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pMid2 = new netDxf.Entities.LwPolylineVertex();
                netDxf.Entities.LwPolylineVertex pEnd = new netDxf.Entities.LwPolylineVertex();

                if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
                {
                    pStart = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + length + postSlotLen, sideSlotBottom);
                    pMid1 = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX + length + postSlotLen, sideSlotUp);
                    pMid2 = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX - postSlotLen, sideSlotUp);
                    pEnd = new netDxf.Entities.LwPolylineVertex(minX + specialDistanceX - postSlotLen, sideSlotBottom);
                }
                else
                {
                    // Every ArrowFace other than PX_Left is handled here as a right arrow.
                    pStart = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX + postSlotLen, sideSlotBottom);
                    pMid1 = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX + postSlotLen, sideSlotUp);
                    pMid2 = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - length - postSlotLen, sideSlotUp);
                    pEnd = new netDxf.Entities.LwPolylineVertex(maxX - specialDistanceX - length - postSlotLen, sideSlotBottom);
                }

                // Only the two outline views produce vertices for this group; other view types
                // return an empty list.
                if (handleVertexType == HandleViewType.VertexesWithoutHandleSlot ||
                            handleVertexType == HandleViewType.VertexesWithHandleSlot)
                {
                    result.Add(pStart);
                    result.Add(pMid1);
                    result.Add(pMid2);
                    result.Add(pEnd);
                    result.Add(new netDxf.Entities.LwPolylineVertex(pStart.Position.X, pStart.Position.Y));
                }


            }

            return result;
        }

        /// <summary>
        /// 铣刀和锯片加工嵌槽时生成槽内加工点位置
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetSlotInnerMachPosForInnerRectangle()
        {
            // The milling test runs first. A tool type equal to the MachiningCenterDisc name or
            // containing MILLING_TOOL goes to milling, a SawBlade goes to the saw routine, and any
            // other type yields null.
            if (handleTool.ToolType == VisualType.MachiningCenterDisc.ToString() || handleTool.ToolType.Contains("MILLING_TOOL"))
            {
                return GetSlotInnerMachPosByMillingTool();
            }
            if (handleTool.ToolType == VisualType.SawBlade.ToString())
            {
                return GetSlotInnerMachPosBySaw();
            }
            return null;

        }

        private List<MachiningSpeedPoint> GetSlotInnerMachPosByMillingTool()
        {
            // Builds the milling path: a U-shaped XY pattern repeated at one or more heights
            // across the slot, then rotated to the parameter direction.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            //创建铣刀路径
            var vlu = GetVertexesFromParam(true, MachineStyleEnum.DOORHANDLE_WithoutArrow_NoCenterRetreat_11, HandleViewType.Default);
            GeoMapHelper.LwPolylineToPolyline(vlu.Item2, false, true);

            // Geometry comes from GetVertexesFromParam with style 11 and the Default view. Only
            // its panel (Item1) and parameter copy (Item3) feed the points.
            PanelSimpleForRotate tempPanel = vlu.Item1;
            CDoorHandleParam tempParam = vlu.Item3;

            var inputPanelThickness = tempPanel.Thickness;
            var maxX = tempPanel.MaxX;
            var minX = tempPanel.MinX;
            var maxY = tempPanel.MaxY;
            var panelLength = tempPanel.Length;
            var panelWidth = tempPanel.Width;
            // toolRadius holds the full diameter and RZ is half of it. The pass count and the Z
            // step below both use the full diameter.
            var toolRadius = handleTool.Diameter;
            double RZ = toolRadius * 0.5;

            double spcLen = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, panelLength, panelWidth);

            var width = tempParam.Width * 1.0;
            var sideSlotWidth = tempParam.InnerSlotWidth;
            var postSlotLen = tempParam.InnerSlotLengthen;
            var sideSlotHeight = tempParam.InnerSlotHeight;

            var distX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);

            //刀具左侧位置
            netDxf.Vector3 toolPos1;
            // 刀具右侧位置
            netDxf.Vector3 toolPos2;
            //刀具重复往复运动上侧位置
            netDxf.Vector3 toolPosRepet1;
            // 刀具重复往复运动下侧位置，创建时需要倒过来再加一遍
            netDxf.Vector3 toolPosRepet2;
            if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
            {
                // The cutter stops InnerSlotLengthen beyond each handle end, inset by RZ. It
                // plunges from maxY to a depth of Width plus InnerSlotWidth. Example: minX 0,
                // distX 50, spcLen 200, postSlotLen 10 and diameter 6 give X from 257 down to 43.
                toolPos1 = new netDxf.Vector3(minX + distX + spcLen + postSlotLen - RZ, maxY, 0);
                toolPos2 = new netDxf.Vector3(minX + distX + spcLen + postSlotLen - RZ, maxY - width - sideSlotWidth, 0);
                toolPosRepet1 = new netDxf.Vector3(minX + distX - postSlotLen + RZ, maxY, 0);
                toolPosRepet2 = new netDxf.Vector3(minX + distX - postSlotLen + RZ, maxY - width - sideSlotWidth, 0);
            }
            else
            {
                toolPos1 = new netDxf.Vector3(maxX - distX + postSlotLen - RZ, maxY, 0);
                toolPos2 = new netDxf.Vector3(maxX - distX + postSlotLen - RZ, maxY - width - sideSlotWidth, 0);
                toolPosRepet1 = new netDxf.Vector3(maxX - distX - spcLen - postSlotLen + RZ, maxY, 0);
                toolPosRepet2 = new netDxf.Vector3(maxX - distX - spcLen - postSlotLen + RZ, maxY - width - sideSlotWidth, 0);
            }


            // The order pos1, pos2, Repet2, Repet1 goes down one end, across the slot bottom and
            // up the other end.
            var mPoses = new List<netDxf.Vector3>();
            mPoses.Add(toolPos1);
            mPoses.Add(toolPos2);
            mPoses.Add(toolPosRepet2);
            mPoses.Add(toolPosRepet1);

            //铣刀走几趟
            int toolFour = 1;
            // The pass count is ceil(height / diameter) when the slot is taller than the tool.
            // Example: height 10 and diameter 6 give 2 passes.
            if (toolRadius < sideSlotHeight)
            {
                toolFour = (int)Math.Ceiling(sideSlotHeight / toolRadius);
            }

            // Slot centre height, mirrored through the thickness except on the NZ_Up face.
            var ZVal = inputPanelThickness - tempParam.InnerSlotZCoor;
            if (((BaseParam3D)tempParam).CurFace == OperatePlaneFlags.NZ_Up)
            {
                ZVal = tempParam.InnerSlotZCoor;
            }

            if (toolFour > 1)
            {
                // The first pass sits half a diameter inside the ZVal + height/2 side. Each later
                // pass steps one diameter toward the other side and is clamped so it stays half a
                // diameter inside it. Example: ZVal 9, height 10, diameter 6 give heights 11, then
                // 5 clamped to 7, covering 8–14 and 4–10.
                var toolDepth1 = ZVal + sideSlotHeight * 0.5 - toolRadius * 0.5;
                for (int i = 0; i < toolFour; i++)
                {

                    if (toolDepth1 < (ZVal - sideSlotHeight * 0.5 + toolRadius * 0.5))
                    {
                        toolDepth1 = ZVal - sideSlotHeight * 0.5 + toolRadius * 0.5;
                    }
                    netDxf.Vector3 zCoor = new netDxf.Vector3(0, 0, toolDepth1);
                    if (i > 0)
                    {
                        // Reverse changes the shared list in place, so pass directions alternate:
                        // forward, reversed, forward again.
                        mPoses.Reverse();  //铣刀加工里外反过来

                    }
                    mPoses.ForEach(o =>
                    {
                        // Pattern points have Z 0, so adding zCoor sets the pass height. Every
                        // point is a Stitch move at the tool's MachingSpeed.
                        machinePositions.Add(new MachiningSpeedPoint(o + zCoor, SpeedType.Stitch, true, handleTool.MachingSpeed));
                    });

                    toolDepth1 = toolDepth1 - toolRadius;
                }
            }
            else
            {
                // When a single pass is enough, it runs at the slot centre height.
                var toolDepth1 = ZVal;
                netDxf.Vector3 zCoor = new netDxf.Vector3(0, 0, toolDepth1);
                mPoses.ForEach(o =>
                {
                    machinePositions.Add(new MachiningSpeedPoint(o + zCoor, SpeedType.Stitch, true, handleTool.MachingSpeed));
                });

            }



            // Points are built for the NY_Down direction. Any other camParamSource direction
            // rotates them with tempPanel, and the rotated list in Item2 replaces the original.
            if (((BaseParam3D)camParamSource).Direction != OperatePlaneFlags.NY_Down)
            {
                //旋转机床
                var dir4rotate = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.NY_Down, ((BaseParam3D)camParamSource).Direction);
                var rotateRes = RotateCommon.GetRotateAngleForMachinePoints(dir4rotate, tempPanel, machinePositions);
                machinePositions = rotateRes.Item2;
            }
            //返回机床点位
            return machinePositions;


        }


        private List<MachiningSpeedPoint> GetSlotInnerMachPosBySaw()
        {
            // Builds the saw path from the same geometry source as the milling routine. The blade
            // centre is offset by its radius, and passes are stepped by blade thickness instead of
            // diameter.
            var vlu = GetVertexesFromParam(true, MachineStyleEnum.DOORHANDLE_WithoutArrow_NoCenterRetreat_11, HandleViewType.Default);

            GeoMapHelper.LwPolylineToPolyline(vlu.Item2, false, true);

            PanelSimpleForRotate tempPanel = vlu.Item1;
            CDoorHandleParam tempParam = vlu.Item3;

            var inputPanelThickness = tempPanel.Thickness;
            var maxX = tempPanel.MaxX;
            var minX = tempPanel.MinX;
            var maxY = tempPanel.MaxY;
            var panelLength = tempPanel.Length;
            var panelWidth = tempPanel.Width;

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            var toolSawDiameter = handleTool.Diameter;

            double specialLength = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, panelLength, panelWidth);
            double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);

            var toolRadius = toolSawDiameter * 0.5;
            var toolSawW = handleTool.SawThickness;

            var width = tempParam.Width;
            var sideSlotWidth = tempParam.InnerSlotWidth;
            var postSlotLen = tempParam.InnerSlotLengthen;
            var sideSlotHeight = tempParam.InnerSlotHeight;

            netDxf.Vector3 sawPos1;
            netDxf.Vector3 sawPos2;
            netDxf.Vector3 sawPos3;
            netDxf.Vector3 sawPos4;
            netDxf.Vector3 sawPos5;
            netDxf.Vector3 sawPos6;

            if (tempParam.ArrowFace == OperatePlaneFlags.PX_Left) // 箭头向左
            {
                // The blade centre sits toolRadius above maxY and toolRadius above the slot
                // bottom, so its rim reaches the edge and the depth of Width plus InnerSlotWidth.
                // pos3 and pos6 push the rim InnerSlotLengthen past each handle end.
                sawPos1 = new netDxf.Vector3(minX + specialDistanceX + specialLength - toolRadius, maxY + toolRadius, 0);
                sawPos2 = new netDxf.Vector3(minX + specialDistanceX + specialLength - toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
                sawPos3 = new netDxf.Vector3(minX + specialDistanceX + specialLength + postSlotLen - toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
                sawPos4 = new netDxf.Vector3(minX + specialDistanceX + toolRadius, maxY + toolRadius, 0);
                sawPos5 = new netDxf.Vector3(minX + specialDistanceX + toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
                sawPos6 = new netDxf.Vector3(minX + specialDistanceX - postSlotLen + toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
            }
            else
            {
                sawPos1 = new netDxf.Vector3(maxX - specialDistanceX - toolRadius, maxY + toolRadius, 0);
                sawPos2 = new netDxf.Vector3(maxX - specialDistanceX - toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
                sawPos3 = new netDxf.Vector3(maxX - specialDistanceX + postSlotLen - toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
                sawPos4 = new netDxf.Vector3(maxX - specialDistanceX - specialLength + toolRadius, maxY + toolRadius, 0);
                sawPos5 = new netDxf.Vector3(maxX - specialDistanceX - specialLength + toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
                sawPos6 = new netDxf.Vector3(maxX - specialDistanceX - specialLength - postSlotLen + toolRadius, maxY - width - sideSlotWidth + toolRadius, 0);
            }
            // The order 1, 2, 3, 6, 5, 4 drops in at one handle end, runs out into that end's
            // extension, crosses at depth to the other extension, then comes back and up.
            var mPoses = new List<netDxf.Vector3>();
            mPoses.Add(sawPos1);
            mPoses.Add(sawPos2);
            mPoses.Add(sawPos3);
            mPoses.Add(sawPos6);
            mPoses.Add(sawPos5);
            mPoses.Add(sawPos4);

            //铣刀走几趟，需要保证侧部嵌槽的水平位置
            var sawFour = 1;
            // The pass count is ceil(height / SawThickness). Example: height 10 and thickness 4
            // give 3 passes; with ZVal 9 they run at 12, 8, and 4 clamped to 6.
            if (toolSawW < sideSlotHeight)
            {
                sawFour = (int)Math.Ceiling(sideSlotHeight / toolSawW);
            }


            // As in the milling path, the slot centre is mirrored through the thickness except on
            // the NZ_Up face.
            var ZVal = inputPanelThickness - tempParam.InnerSlotZCoor;
            if (((BaseParam3D)tempParam).CurFace == OperatePlaneFlags.NZ_Up)
            {
                ZVal = tempParam.InnerSlotZCoor;
            }

            if (sawFour > 1)
            {
                var toolDepth1 = ZVal + sideSlotHeight * 0.5 - toolSawW * 0.5;
                for (int i = 0; i < sawFour; i++)
                {

                    if (toolDepth1 < (ZVal - sideSlotHeight * 0.5 + toolSawW * 0.5))
                    {
                        toolDepth1 = ZVal - sideSlotHeight * 0.5 + toolSawW * 0.5;
                    }
                    netDxf.Vector3 zCoor = new netDxf.Vector3(0, 0, toolDepth1);
                    if (i > 0)
                    {
                        mPoses.Reverse();  //铣刀加工里外反过来

                    }
                    mPoses.ForEach(o =>
                    {
                        machinePositions.Add(new MachiningSpeedPoint(o + zCoor, SpeedType.Stitch, true, handleTool.MachingSpeed));
                    });

                    // Stepping by the blade thickness makes adjacent cuts meet; a clamped final
                    // pass overlaps the previous one, as with 8 and 6 above.
                    toolDepth1 = toolDepth1 - toolSawW;
                }
            }
            else
            {


                // A blade at least as thick as the slot makes one pass at the slot centre.
                var toolDepth1 = ZVal;
                netDxf.Vector3 zCoor = new netDxf.Vector3(0, 0, toolDepth1);

                mPoses.ForEach(o =>
                {
                    machinePositions.Add(new MachiningSpeedPoint(o + zCoor, SpeedType.Stitch, true, handleTool.MachingSpeed));
                });


            }

            // Same rotation step as the milling path: anything but NY_Down is rotated with
            // tempPanel.
            if (((BaseParam3D)camParamSource).Direction != OperatePlaneFlags.NY_Down)
            {
                //旋转机床
                var dir4rotate = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.NY_Down, ((BaseParam3D)camParamSource).Direction);
                var rotateRes = RotateCommon.GetRotateAngleForMachinePoints(dir4rotate, tempPanel, machinePositions);
                machinePositions = rotateRes.Item2;
            }
            //返回机床点位
            return machinePositions;


        }
    }
}
