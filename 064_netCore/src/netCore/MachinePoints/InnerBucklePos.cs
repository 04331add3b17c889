/*
 * Generates machining speed-point paths for a door-handle slot cut with a milling tool, as an
 * override of BaseHandlePos. GetMachingPoints either hands the whole job to the 门锁舌型 handle
 * position or picks one of four private generators, based on machineStyle and the tool's
 * OperatePlane. Each generator asks GetVertexesFromParam for a working panel, outline vertices and
 * a parameter copy, and builds points in that frame. It then brackets the points with retreat
 * points from GetSafePositionForFeedBackTool and rotates the result back unless
 * camParamSource.Direction is 向后. GetVertexesFromBackSide builds the outline vertices for a given
 * view type, and every method reads the inherited context fields such as camParamSource,
 * paramStation, handleTool, panelSimple and machineStyle.
 */
using netCore.netMap;
using netCore.RotatePanel;
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using NceCrcHelper;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;
using DoorHandlesType = netModel.netHole.EnumFlags.DoorHandlesType;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 门锁把手-3D铣削
    /// </summary>
    public class InnerBucklePos : BaseHandlePos
    {
        /// <summary>
        /// Picks the path generator. First it tests whether the slot sits flush with a panel edge
        /// and runs the full length of the side it lies along; if so, the whole job goes to the
        /// 门锁舌型 position. Otherwise it branches on machine style: the double-table styles use the
        /// clear-edge generators, the single-table styles use the plain generators, and any other
        /// style uses the plain generators without the device check. Within each style, tool planes
        /// AR and DR mill from the face, and every other plane goes to a side-tool generator.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Both values are computed on the unrotated panelSimple, so they can be compared
            // directly with panelSimple.Length and Width below. For example, a 2000 by 900 panel
            // with Direction 向前, a special length of 2000 and a distance of 0 meets the full-side
            // condition and is delegated.
            double len = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(camParamSource, panelSimple.Length, panelSimple.Width);
            double distanceX = netCore.ParamHelper.ParamToDoorHandle.GetSpecialDistanceX(camParamSource, panelSimple.Length, panelSimple.Width);
            if (distanceX < 0.1)
            {
                // Because && binds tighter than ||, this reads as (length equals panel Length and
                // direction is 向前 or 向后) or (length equals panel Width and direction is 向右 or 向左).
                // The equality test is exact on doubles, so a length that is off by any fraction
                // does not match.
                if (len == panelSimple.Length && (camParamSource.Direction == OperatePlaneFlags.向前 || camParamSource.Direction == OperatePlaneFlags.向后) || len == panelSimple.Width && (camParamSource.Direction == OperatePlaneFlags.向右 || camParamSource.Direction == OperatePlaneFlags.向左))
                {
                    // The copied parameter is retyped as 门锁舌型. The next four lines set Width,
                    // Depth, ToolNo and ToolNoClearEdge from camParamSource, so those four match
                    // the source whatever DeepCopySelf carries over.
                    CDoorHandleParam lockTongueParam = camParamSource.DeepCopySelf();
                    lockTongueParam.DoorHandleType = DoorHandlesType.门锁舌型;
                    lockTongueParam.Width = camParamSource.Width;
                    lockTongueParam.Depth = camParamSource.Depth;
                    lockTongueParam.ToolNo = camParamSource.ToolNo;
                    lockTongueParam.ToolNoClearEdge = camParamSource.ToolNoClearEdge;

                    // The factory result receives every context field this class reads: the
                    // retyped parameter, paramStation, handleTool, doorhandleBase, machineStyle
                    // and panelSimple. Its own GetMachingPoints then produces the complete path.
                    var lockTonguePos = DoorHandle.HandlePosFactory.GetHandlePos(DoorHandlesType.门锁舌型);
                    lockTonguePos.camParamSource = lockTongueParam;
                    lockTonguePos.paramStation = paramStation;
                    lockTonguePos.handleTool = handleTool;
                    lockTonguePos.doorhandleBase = doorhandleBase;
                    lockTonguePos.machineStyle = machineStyle;
                    lockTonguePos.panelSimple = panelSimple;

                    // The delegated result is returned as it is, so none of this class's retreat
                    // or rotation steps are applied to it.
                    return lockTonguePos.GetMachingPoints();
                }
            }
            //门锁舌型暗面需要在反面加工清根，所以在静态机或者加工中心类型加工时，根据工具方向和加工面方向一致，进行正反面判断 
            if (machineStyle == MachineStyleEnum.静态双工作台 || machineStyle == MachineStyleEnum.静态双工作台双皮带)
            {
                // For double-table machines milling from AR or DR, the side-tool clear-edge path
                // is still used in one case: a 静态门锁钻孔机 device, a Biggerclap source and
                // DoorHingeSelectToolFace equal to 0. Every other AR/DR combination takes the face
                // clear-edge path.
                if (handleTool.OperatePlane == OperatePlaneFlags.AR || handleTool.OperatePlane == OperatePlaneFlags.DR)
                {
                    if (paramStation.DeviceTypeAll == DeviceTypeEnum.静态门锁钻孔机 && this.camParamSource.SourceType == CamObjectType.Biggerclap && paramStation.DoorHingeSelectToolFace == 0)
                    {
                        // The static lock-drilling case with a Biggerclap source and tool face 0
                        // is routed to the side-tool variant even though the tool plane is AR or
                        // DR.
                        return this.GetSpeedPointsClearEdgeInSideTool();
                    }
                    else
                    {
                        return this.GetSpeedPointsClearEdge();
                    }
                }
                else
                {//侧工具位加工，只能加工导向块面
                    return this.GetSpeedPointsClearEdgeInSideTool();
                }
            }
            else if (machineStyle == MachineStyleEnum.静态单工作台 || machineStyle == MachineStyleEnum.静态单工作台双皮带)
            {
                // This mirrors the double-table branch, including the same device, source and
                // tool-face test. The difference is that it returns the generators without the
                // clear-edge pass.
                if (handleTool.OperatePlane == OperatePlaneFlags.AR || handleTool.OperatePlane == OperatePlaneFlags.DR)
                {
                    if (paramStation.DeviceTypeAll == DeviceTypeEnum.静态门锁钻孔机 && this.camParamSource.SourceType == CamObjectType.Biggerclap && paramStation.DoorHingeSelectToolFace == 0)
                    {
                        return this.GetSpeedPointsInSideTool();
                    }
                    else
                    {
                        return this.GetSpeedPoints();
                    }
                }
                else
                {//侧工具位加工，只能加工导向块面
                    return this.GetSpeedPointsInSideTool();
                }
            }
            else
            {
                // Machine styles not named above skip the device test entirely. AR/DR planes get
                // the plain face path, and every other plane gets the side-tool path.
                if (handleTool.OperatePlane == OperatePlaneFlags.AR || handleTool.OperatePlane == OperatePlaneFlags.DR)
                {
                    return this.GetSpeedPoints();
                }
                else
                {//侧工具位加工，只能加工导向块面
                    return this.GetSpeedPointsInSideTool();
                }
            }
        }

        /// <summary>
        /// 获取反面路径
        /// </summary>
        /// <returns></returns>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            // Builds the slot outline on tempPanel, measured down from the top edge maxY by width.
            // With ArrowFace 向左 it starts at minX plus the distance; with 向右 it is mirrored from
            // maxX. Square corners give four points. Rounded corners give six points, and
            // CMathHelper is then called at the corner vertices. Which points are emitted, and in
            // what order, depends on handleVertexType. On 常规加工中心 the outline can shrink by
            // InnerSlotWidth, or the method can return an empty list.
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            double len = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double distanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;

            // This is the depth below maxY where the outline's top edge starts. It stays 0 except
            // in the non-常规加工中心 branch for views other than 俯视图, where GetSideSlotInfo supplies
            // it. It is still 0 when the corner-radius clamp below reads it.
            double cleanSideSlotDepth = 0;

            //开放边导向块 清根
            if (tempParam.SourceType == CamObjectType.Biggerclap && tempParam.OffsetDistance > 0)
            {
                // For a Biggerclap source with a positive OffsetDistance, the top edge moves down,
                // so every Y below is measured from the reduced value. For example, maxY 900 with
                // offset 5 gives a top at 895.
                maxY = maxY - tempParam.OffsetDistance;
            }

            // These four vertices stay default-constructed unless GetSideSlotInfo reports a
            // positive depth. They are emitted only in 主视图, where they frame the side slot around
            // the main outline.
            LwPolylineVertex vertex1 = new LwPolylineVertex();
            LwPolylineVertex vertex2 = new LwPolylineVertex();
            LwPolylineVertex vertex3 = new LwPolylineVertex();
            LwPolylineVertex vertex4 = new LwPolylineVertex();

            double width = tempParam.Width;

            double toolRadius = 0;

            double cornerRadius = 0;
            double rRadiusLength = 0;
            double lRadiusLength = 0;
            // In the side-tool view the corners are never rounded. Instead, the tool radius pulls
            // both X ends inward. Every other view keeps the tool radius at 0 and uses the
            // parameter's corner radius.
            if (handleVertexType == HandleViewType.侧工具位视图)
            {
                toolRadius = this.handleTool.Diameter * 0.5;
            }
            else
            {
                cornerRadius = tempParam.Radius;
                // The radius is clamped below width minus 0.1 and below half the length minus 0.1.
                // For example, Radius 30, width 20 and len 50 gives 19.9, and the second clamp
                // (24.9) leaves it at 19.9.
                if (cornerRadius > width - cleanSideSlotDepth - 0.1)
                {
                    cornerRadius = width - cleanSideSlotDepth - 0.1;
                }

                if (cornerRadius > len * 0.5 - 0.1)
                {
                    cornerRadius = len * 0.5 - 0.1;
                }

                // rRadiusLength is the radius at the end nearer the distance origin, and
                // cornerRadius is the radius at the far end. A slot touching the origin edge
                // (distance below 0.1) gets no near radius. A slot reaching the far edge (distance
                // plus length within 0.1 of Length) gets no far radius. A slot in the middle keeps
                // both.
                rRadiusLength = cornerRadius;
                if (distanceX < 0.1)
                {
                    rRadiusLength = 0;
                }
                else if (distanceX + len > tempPanel.Length - 0.1)
                {
                    cornerRadius = 0;
                }
            }


            // lenTemp and disTemp are working copies that the inner-slot branch shrinks. len and
            // distanceX keep the original values for the edge tests that follow.
            double lenTemp = len;
            double disTemp = distanceX;
            if (styleEnum == MachineStyleEnum.常规加工中心)
            {
                // The 常规加工中心 style proceeds only for a slot that is not cut through and has an
                // InnerSlotWidth above 0, below width and below half the length. The outline is
                // then pulled inward by InnerSlotWidth on the top and on each end that is not at a
                // panel edge. For example, len 100, distance 50, inner width 5 and width 20 give
                // lenTemp 90, disTemp 55 and width 15.
                if (!tempParam.CutThrough && tempParam.InnerSlotWidth > 0 && tempParam.InnerSlotWidth < width && tempParam.InnerSlotWidth < len * 0.5)
                {//不透过的侧面槽 不铣清根
                    cleanSideSlotDepth = 0;//不加工侧面槽
                    if (tempParam.InnerSlotWidth > 0)
                    {
                        if (distanceX < 0.1)
                        {
                            lenTemp -= tempParam.InnerSlotWidth;
                            width -= tempParam.InnerSlotWidth;
                        }
                        else if (distanceX + len > tempPanel.Length - 0.1)
                        {
                            lenTemp -= tempParam.InnerSlotWidth;
                            disTemp += tempParam.InnerSlotWidth;
                            width -= tempParam.InnerSlotWidth;
                        }
                        else
                        {
                            lenTemp -= tempParam.InnerSlotWidth * 2;
                            disTemp += tempParam.InnerSlotWidth;
                            width -= tempParam.InnerSlotWidth;
                        }

                        // Both radii shrink by the same amount as the outline. A radius smaller
                        // than InnerSlotWidth becomes negative here, and the test below then
                        // treats it as no rounding.
                        if (cornerRadius > 0)
                        {
                            cornerRadius -= tempParam.InnerSlotWidth;
                        }

                        if (rRadiusLength > 0)
                        {
                            rRadiusLength -= tempParam.InnerSlotWidth;
                        }
                    }
                }
                else
                {
                    //宽度小于0 不加工
                    return new List<LwPolylineVertex>();
                }
            }
            else
            {
                if (handleVertexType != HandleViewType.俯视图)
                {
                    // The returned tuple carries the side-slot depth followed by four vertices.
                    // The vertices are adopted only when the depth is positive, so a zero depth
                    // leaves vertex1 to vertex4 unused.
                    var sideSlotInfo = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                    cleanSideSlotDepth = sideSlotInfo.Item1;
                    if (cleanSideSlotDepth > 0)
                    {
                        vertex1 = sideSlotInfo.Item2;
                        vertex2 = sideSlotInfo.Item3;
                        vertex3 = sideSlotInfo.Item4;
                        vertex4 = sideSlotInfo.Item5;
                    }
                }
            }


            // This is the square-corner branch, taken when neither radius is positive. It always
            // applies in the side-tool view, because both radii stay 0 there.
            if (cornerRadius <= 0 && rRadiusLength <= 0)
            {
                LwPolylineVertex startVertex = new LwPolylineVertex();
                LwPolylineVertex endVertex = new LwPolylineVertex();
                LwPolylineVertex vertexRStart = new LwPolylineVertex();
                LwPolylineVertex vertexREnd = new LwPolylineVertex();
                if (tempParam.ArrowFace == OperatePlaneFlags.向左)//箭头向左
                {
                    // The path starts at the far end's top, goes down to the bottom, across to the
                    // near end, and back up. For example, minX 0, disTemp 100, lenTemp 200 and
                    // toolRadius 5 put the X ends at 295 and 105.
                    startVertex = new LwPolylineVertex(minX + disTemp + lenTemp - toolRadius, maxY - cleanSideSlotDepth);
                    endVertex = new LwPolylineVertex(minX + disTemp + lenTemp - toolRadius, maxY - width);
                    vertexRStart = new LwPolylineVertex(minX + disTemp + toolRadius, maxY - width);
                    vertexREnd = new LwPolylineVertex(minX + disTemp + toolRadius, maxY - cleanSideSlotDepth);
                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.向右)//箭头向右
                {
                    //水平镜像 -> 从右往左
                    startVertex = new LwPolylineVertex(maxX - disTemp - toolRadius, maxY - cleanSideSlotDepth);
                    // These are the mirrored X ends measured from maxX. For example, maxX 1000
                    // with the same numbers puts the ends at 895 and 705.
                    endVertex = new LwPolylineVertex(maxX - disTemp - toolRadius, maxY - width);
                    vertexRStart = new LwPolylineVertex(maxX - disTemp - lenTemp + toolRadius, maxY - width);
                    vertexREnd = new LwPolylineVertex(maxX - disTemp - lenTemp + toolRadius, maxY - cleanSideSlotDepth);
                }

                // The top view gets a closed loop: the four corners plus a new vertex repeating
                // the start.
                if (handleVertexType == HandleViewType.俯视图)
                {
                    vertexes.Add(startVertex);
                    vertexes.Add(endVertex);
                    vertexes.Add(vertexRStart);
                    vertexes.Add(vertexREnd);
                    vertexes.Add(new LwPolylineVertex(startVertex.Position.X, startVertex.Position.Y));
                }
                else if (handleVertexType == HandleViewType.主视图)
                {
                    // With a side slot, the loop runs from vertex1 and vertex2 through the four
                    // slot corners to vertex4 and vertex3, then closes back at vertex1.
                    if (cleanSideSlotDepth > 0)
                    {
                        vertexes.Add(vertex1);
                        vertexes.Add(vertex2);
                        vertexes.Add(startVertex);
                        vertexes.Add(endVertex);
                        vertexes.Add(vertexRStart);
                        vertexes.Add(vertexREnd);
                        vertexes.Add(vertex4);
                        vertexes.Add(vertex3);
                        vertexes.Add(new LwPolylineVertex(vertex1.Position.X, vertex1.Position.Y));
                    }
                    else
                    {
                        vertexes.Add(startVertex);
                        vertexes.Add(endVertex);
                        vertexes.Add(vertexRStart);
                        vertexes.Add(vertexREnd);
                        vertexes.Add(new LwPolylineVertex(startVertex.Position.X, startVertex.Position.Y));
                    }
                }
                else if (handleVertexType == HandleViewType.左视图)
                {
                    // In the left view, a slot that starts at the edge and whose lenTemp exactly
                    // equals the panel length emits nothing, so the list stays empty. Otherwise,
                    // for a slot touching one edge, the vertical side lying on that edge is left
                    // out and the polyline stays open. Which point is dropped depends on
                    // ArrowFace, because the edge is at minX for 向左 and at maxX for 向右.
                    if (disTemp < 0.1 && (lenTemp == tempPanel.Length))
                    {//槽铣
                    }
                    else
                    {
                        if (disTemp < 0.1)
                        {
                            if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                            {
                                vertexes.Add(startVertex);
                                vertexes.Add(endVertex);
                                vertexes.Add(vertexRStart);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                            {
                                vertexes.Add(endVertex);
                                vertexes.Add(vertexRStart);
                                vertexes.Add(vertexREnd);
                            }
                        }
                        else if (disTemp + lenTemp > tempPanel.Length - 0.1)
                        {
                            if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                            {
                                vertexes.Add(endVertex);
                                vertexes.Add(vertexRStart);
                                vertexes.Add(vertexREnd);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                            {
                                vertexes.Add(startVertex);
                                vertexes.Add(endVertex);
                                vertexes.Add(vertexRStart);
                            }
                        }
                        else
                        {
                            // A slot in the middle of the side gets all four corners as an open
                            // polyline, with no closing vertex.
                            vertexes.Add(startVertex);
                            vertexes.Add(endVertex);
                            vertexes.Add(vertexRStart);
                            vertexes.Add(vertexREnd);
                        }
                    }
                }
                else if (handleVertexType == HandleViewType.侧工具位视图)
                {
                    // The side-tool view yields only the top point of each end. Both sit at maxY
                    // minus cleanSideSlotDepth, and this is the two-point line that the side-tool
                    // generators insist on.
                    vertexes.Add(startVertex);
                    vertexes.Add(vertexREnd);
                }
            }
            else
            {
                // Rounded outline. endVertex and leftVertex flank the corner at one end, and
                // rightTopVertex and rightBottomVertex flank the corner at the other. With a zero
                // radius, each pair collapses onto the same position.
                LwPolylineVertex startVertex = new LwPolylineVertex();
                LwPolylineVertex endVertex = new LwPolylineVertex();
                LwPolylineVertex leftVertex = new LwPolylineVertex();
                LwPolylineVertex rightTopVertex = new LwPolylineVertex();
                LwPolylineVertex rightBottomVertex = new LwPolylineVertex();
                LwPolylineVertex backVertex = new LwPolylineVertex();
                if (tempParam.ArrowFace == OperatePlaneFlags.向左)//箭头向左
                {
                    // Example for 向左 with minX 0, disTemp 100, lenTemp 200, width 30, maxY 500,
                    // cornerRadius 10 and rRadiusLength 8: start (300,500), end (300,480), left
                    // (290,470), rightTop (108,470), rightBottom (100,478), back (100,500).
                    startVertex = new LwPolylineVertex(minX + disTemp + lenTemp, maxY - cleanSideSlotDepth);
                    endVertex = new LwPolylineVertex(minX + disTemp + lenTemp, maxY - width + cornerRadius);
                    leftVertex = new LwPolylineVertex(minX + disTemp + lenTemp - cornerRadius, maxY - width);
                    rightTopVertex = new LwPolylineVertex(minX + disTemp + rRadiusLength, maxY - width);
                    rightBottomVertex = new LwPolylineVertex(minX + disTemp, maxY - width + rRadiusLength);
                    backVertex = new LwPolylineVertex(minX + disTemp, maxY - cleanSideSlotDepth);

                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.向右)//箭头向右
                {
                    // The mirror swaps which radius goes where. rRadiusLength sits at the
                    // maxX-side end, where the distance is measured from, so the edge-based
                    // zeroing above still clears the radius at the end touching the edge.
                    startVertex = new LwPolylineVertex(maxX - disTemp, maxY - cleanSideSlotDepth);
                    endVertex = new LwPolylineVertex(maxX - disTemp, maxY - width + rRadiusLength);
                    leftVertex = new LwPolylineVertex(maxX - disTemp - rRadiusLength, maxY - width);
                    rightTopVertex = new LwPolylineVertex(maxX - disTemp - lenTemp + cornerRadius, maxY - width);
                    rightBottomVertex = new LwPolylineVertex(maxX - disTemp - lenTemp, maxY - width + cornerRadius);
                    backVertex = new LwPolylineVertex(maxX - disTemp - lenTemp, maxY - cleanSideSlotDepth);

                }

                //倒角
                if (handleVertexType == HandleViewType.俯视图)
                {
                    // The top view gets all six points, closed by a new vertex repeating the
                    // start.
                    vertexes.Add(startVertex);
                    vertexes.Add(endVertex);
                    vertexes.Add(leftVertex);
                    vertexes.Add(rightTopVertex);
                    vertexes.Add(rightBottomVertex);
                    vertexes.Add(backVertex);
                    vertexes.Add(new LwPolylineVertex(startVertex.Position.X, startVertex.Position.Y));
                }
                else if (handleVertexType == HandleViewType.主视图)
                {
                    // The side-slot frame wraps the six rounded-outline points in the same order
                    // as the square case, closing at vertex1.
                    if (cleanSideSlotDepth > 0)
                    {
                        vertexes.Add(vertex1);
                        vertexes.Add(vertex2);
                        vertexes.Add(startVertex);
                        vertexes.Add(endVertex);
                        vertexes.Add(leftVertex);
                        vertexes.Add(rightTopVertex);
                        vertexes.Add(rightBottomVertex);
                        vertexes.Add(backVertex);
                        vertexes.Add(vertex4);
                        vertexes.Add(vertex3);
                        vertexes.Add(new LwPolylineVertex(vertex1.Position.X, vertex1.Position.Y));
                    }
                    else
                    {
                        vertexes.Add(startVertex);
                        vertexes.Add(endVertex);
                        vertexes.Add(leftVertex);
                        vertexes.Add(rightTopVertex);
                        vertexes.Add(rightBottomVertex);
                        vertexes.Add(backVertex);
                        vertexes.Add(new LwPolylineVertex(startVertex.Position.X, startVertex.Position.Y));
                    }
                }
                else if (handleVertexType == HandleViewType.左视图)
                {
                    // These are the same left-view rules as the square case. For an edge slot, the
                    // vertical side on the panel edge is omitted, which removes either startVertex
                    // or backVertex.
                    if (disTemp < 0.1 && (lenTemp == tempPanel.Length))
                    {//槽铣
                    }
                    else
                    {
                        if (disTemp < 0.1)
                        {
                            if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                            {
                                vertexes.Add(startVertex);
                                vertexes.Add(endVertex);
                                vertexes.Add(leftVertex);
                                vertexes.Add(rightTopVertex);
                                vertexes.Add(rightBottomVertex);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                            {
                                vertexes.Add(endVertex);
                                vertexes.Add(leftVertex);
                                vertexes.Add(rightTopVertex);
                                vertexes.Add(rightBottomVertex);
                                vertexes.Add(backVertex);
                            }
                        }
                        else if (disTemp + lenTemp > tempPanel.Length - 0.1)
                        {
                            if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                            {
                                vertexes.Add(endVertex);
                                vertexes.Add(leftVertex);
                                vertexes.Add(rightTopVertex);
                                vertexes.Add(rightBottomVertex);
                                vertexes.Add(backVertex);
                            }
                            else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                            {
                                vertexes.Add(startVertex);
                                vertexes.Add(endVertex);
                                vertexes.Add(leftVertex);
                                vertexes.Add(rightTopVertex);
                                vertexes.Add(rightBottomVertex);
                            }
                        }
                        else
                        {
                            vertexes.Add(startVertex);
                            vertexes.Add(endVertex);
                            vertexes.Add(leftVertex);
                            vertexes.Add(rightTopVertex);
                            vertexes.Add(rightBottomVertex);
                            vertexes.Add(backVertex);
                        }
                    }


                }

                // With a positive far radius, the list and the corner vertex go to
                // CMathHelper.ChangeRCornerToVertexes. With no far radius, the two flanking points
                // coincide, for example (300,470) twice for 向左, so one of them is removed.
                // List.Remove on a vertex that the left view never added just returns false.
                if (cornerRadius > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexes, endVertex, cornerRadius, CornerDirection.LeftToDown);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexes, rightTopVertex, cornerRadius, CornerDirection.LeftToDown);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                    {
                        vertexes.Remove(leftVertex);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                    {
                        vertexes.Remove(rightTopVertex);
                    }
                }
                // This repeats the step for the near-end radius, using the opposite vertex of each
                // pair. When rRadiusLength is 0, that pair also coincides and one point is
                // dropped.
                if (rRadiusLength > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexes, rightTopVertex, rRadiusLength, CornerDirection.LeftToDown);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexes, endVertex, rRadiusLength, CornerDirection.LeftToDown);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.向左)
                    {
                        vertexes.Remove(rightTopVertex);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.向右)
                    {
                        vertexes.Remove(leftVertex);
                    }
                }
            }

            // The list may be empty, for example for a full-length left-view slot or on the 常规加工中心
            // early return.
            return vertexes;
        }

        /// <summary>
        /// 加工点 清根加工
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetSpeedPointsClearEdge()
        {
            // Clear-edge path for face milling on double-table machines. The 左视图 outline becomes a
            // polyline, which is made anticlockwise, extended at its ends, offset by the tool
            // radius and clipped to the panel. It is then turned into depth levels by
            // GetMachingSpeedPointInLevel, bracketed with lift moves and rotated back.
            var vertexes = this.GetVertexesFromParam(true, MachineStyleEnum.静态双工作台, HandleViewType.左视图);

            List<Vector3> vertexesLogins = netMap.GeoMapHelper.LwPolylineToPolyline(vertexes.Item2, false, true);

            PanelSimpleForRotate tempPanel = vertexes.Item1;
            CDoorHandleParam camParam = vertexes.Item3;

            double doorThickness = tempPanel.Thickness;
            double panelMaxX = tempPanel.MaxX;
            double panelMinX = tempPanel.MinX;
            double panelMaxY = tempPanel.MaxY;
            double panelMinY = tempPanel.MinY;

            double length = tempPanel.Length;
            double width = tempPanel.Width;

            // Reversing when needed means the tool-radius offset below always receives an
            // anticlockwise polyline, whichever ArrowFace produced the outline.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexesLogins))
            {
                vertexesLogins.Reverse();
            }


            double toolDiam = this.handleTool.Diameter;
            double toolRadius = toolDiam * 0.5;
            double toolCirDiam = toolDiam;
            int.TryParse(this.handleTool.Number, out int toolNo);
            double toolSafeDist = this.handleTool.SafeDist;
            double depthWorld = camParam.Depth;
            OperatePlaneFlags directionFace = camParam.Direction;
            OperatePlaneFlags operatePlane = camParam.CurFace;
            var framAPlaneType = camParam.ArrowFace;

            // A through cut goes past the panel by AdditionalDepthDoorHandle. For example, a
            // thickness of 40 with 2 extra gives a depth of 42.
            if (camParam.CutThrough)
            {
                depthWorld = doorThickness + paramStation.AdditionalDepthDoorHandle;
            }

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            NceCrcApi.crc_t crcMode = default(NceCrcApi.crc_t);
            // The side avoid distance extends the path, and toolCirDiam is redefined as that
            // distance plus the tool radius to serve as the clearance for the end retreat points.
            // For example, diameter 10 with an avoid distance of 3 gives 8.
            double extendMillingEdge = CommonHelper.GetSideAvoidDistance(this.handleTool, paramStation, false);

            toolCirDiam = extendMillingEdge + toolRadius;

            // The return values are not used, so the two calls, with end indexes 1 and 2, act
            // through the polyline they are given. Both use the full panel bounds and UNKOWN as
            // the face.
            netCore.Util.DeviceHelper.GetExtendMillingVertexByDistance(vertexesLogins, extendMillingEdge, toolDiam, panelMaxX, panelMinX, panelMaxY, panelMinY, 1, false, OperatePlaneFlags.UNKOWN);
            netCore.Util.DeviceHelper.GetExtendMillingVertexByDistance(vertexesLogins, extendMillingEdge, toolDiam, panelMaxX, panelMinX, panelMaxY, panelMinY, 2, false, OperatePlaneFlags.UNKOWN);

            // The offset is half the tool diameter, using the default crc_t mode and circular
            // insertion at corners.
            List<Vector3> listDoOrigin = GeoMathUtil.PoylinePtVsDoCrc(vertexesLogins, crcMode, toolDiam / 2, NceCrcApi.insert_t.INSERT_CIRCLE, false);

            // The single UNKOWN entry gives the margin (tool radius plus avoid distance) that
            // GetPointsInPanelRange uses when keeping points near the panel.
            Dictionary<OperatePlaneFlags, double> dicCleanSideDoVs = new Dictionary<OperatePlaneFlags, double>();
            dicCleanSideDoVs.Add(OperatePlaneFlags.UNKOWN, toolDiam * 0.5 + extendMillingEdge);
            var listDo = HandlesCommonUtil.GetPointsInPanelRange(listDoOrigin, panelMaxX, panelMinX, panelMaxY, panelMinY, dicCleanSideDoVs, toolRadius);

            // Only the one clipped contour is passed, with an empty list of extra contours, so the
            // levels follow that contour down to depthWorld.
            machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, camParam, paramStation, listDo, new List<List<Vector3>>(), operatePlane, depthWorld, tempPanel, handleTool);

            // The level result must contain at least one point; an empty list throws here, at the
            // index read.
            Vector3 ptStart = machinePositions[0].Point;
            Vector3 ptEnd = machinePositions[machinePositions.Count - 1].Point;

            ptEnd = CommonPosUtil.GetSafePositionForFeedBackTool(ptEnd, panelMaxX, panelMinX, panelMaxY, panelMinY, toolCirDiam, OperatePlaneFlags.UNKOWN);
            ptStart = CommonPosUtil.GetSafePositionForFeedBackTool(ptStart, panelMaxX, panelMinX, panelMaxY, panelMinY, toolCirDiam, OperatePlaneFlags.UNKOWN);

            // The start lift point is inserted only when it is more than 0.1 away from the first
            // point. The end lift point is always appended, both with speed 0.
            if (!machinePositions[0].Point.Equals(ptStart, 0.1))
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(ptStart, SpeedType.快速移动抬刀, false, 0));
            }
            machinePositions.Add(new MachiningSpeedPoint(ptEnd, SpeedType.快速移动抬刀, false, 0));

            // Points are built as if the slot faced 向后. Any other source direction rotates them by
            // the angle GetRangleFromDirection returns from 向后 to that direction, and only Item2
            // of the rotation result is kept.
            if (camParamSource.Direction != OperatePlaneFlags.向后)
            {
                double angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.向后, camParamSource.Direction);
                var result = RotateCommon.GetRotateAngleForMachinePoints(angle, tempPanel, machinePositions);
                machinePositions = result.Item2;
            }

            return machinePositions;
        }


        /// <summary>
        /// 侧工具位 清根加工
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetSpeedPointsClearEdgeInSideTool()
        {
            // Side-tool clear-edge path. It takes the two-point top line of the slot, builds a
            // depth rectangle from it, traces that rectangle back and forth, repeats the trace for
            // each width pass, and finally brackets and rotates the result.
            var lFPs = this.GetVertexesFromParam(true, MachineStyleEnum.静态双工作台, HandleViewType.侧工具位视图);

            List<LwPolylineVertex> vertexes = lFPs.Item2;

            PanelSimpleForRotate tempPanel = lFPs.Item1;
            CDoorHandleParam camParam = lFPs.Item3;

            double doorThickness = tempPanel.Thickness;
            double panelMaxX = tempPanel.MaxX;
            double panelMinX = tempPanel.MinX;
            double panelMaxY = tempPanel.MaxY;
            double panelMinY = tempPanel.MinY;

            double length = tempPanel.Length;
            double width = tempPanel.Width;

            double toolRadius = this.handleTool.Diameter * 0.5;
            double toolDiam = this.handleTool.Diameter;

            // Any X within the tool radius (plus 0.00005) of a panel end is moved onto that end.
            // For example, with maxX 1000 and radius 5, X 996 becomes 1000 while X 994 stays.
            for (int i = 0; i < vertexes.Count; i++)
            {
                if (vertexes[i].Position.X > panelMaxX - toolRadius - 0.00005)
                {
                    vertexes[i] = new LwPolylineVertex(panelMaxX, vertexes[i].Position.Y);
                }
                else if (vertexes[i].Position.X < panelMinX + toolRadius + 0.00005)
                {
                    vertexes[i] = new LwPolylineVertex(panelMinX, vertexes[i].Position.Y);
                }
            }

            List<Vector3> vertexesLogins = netMap.GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);

            // The side-tool view must yield exactly two points; any other count throws a
            // CamException with the localized message.
            if (vertexesLogins.Count != 2)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nDoorHandle InnerA Error", string.Empty);
            }

            double processDistance2 = CommonPosUtil.GetCutLengthForDiameter(this.handleTool.Diameter, paramStation.SlotToolSpacing);

            List<Vector3> machinePositionsLast = new List<Vector3>();

            double depth = camParam.Depth;
            double width2 = camParam.Width;

            // DR milling: the bottom Z is thickness minus depth plus the tool radius, or 0 when
            // the depth equals the thickness. For example, thickness 40, depth 25 and diameter 10
            // give 20. The rectangle is built only when that bottom lies below the panel top.
            if (camParam.CurFace == OperatePlaneFlags.DR)
            {
                double EndcoorZ = doorThickness - depth + this.handleTool.Diameter * 0.5;

                if (GeoMathUtil.IsDoubleInPointEqual(depth, doorThickness))
                {
                    EndcoorZ = 0;
                }

                if (EndcoorZ < doorThickness)
                {
                    // Top points for A and B are added at thickness plus radius, then the line is
                    // reversed in place and the bottom points are added. The rotate-by-one after
                    // that gives the order B top, B bottom, A bottom, A top.
                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, doorThickness + this.handleTool.Diameter * 0.5));
                    });

                    vertexesLogins.Reverse();

                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, EndcoorZ));
                    });

                    machinePositionsLast.Add(machinePositionsLast[0]);
                    machinePositionsLast.RemoveAt(0);
                }
            }
            else if (camParam.CurFace == OperatePlaneFlags.AR)
            {
                // AR milling mirrors this from below. The top is minus the radius and the bottom
                // is depth minus radius, or the full thickness for a through slot. For example,
                // depth 25 and diameter 10 give a bottom of 20 and a top of minus 5.
                double EndMaxcoorZ = depth - toolDiam * 0.5;
                if (GeoMathUtil.IsDoubleInPointEqual(depth, doorThickness))
                {
                    EndMaxcoorZ = doorThickness;
                }

                if (EndMaxcoorZ > 0)
                {
                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, -toolDiam * 0.5));
                    });

                    vertexesLogins.Reverse();

                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, EndMaxcoorZ));
                    });

                    machinePositionsLast.Add(machinePositionsLast[0]);
                    machinePositionsLast.RemoveAt(0);
                }
            }

            //沿边框往返加工
            List<Vector3> pathPoints = new List<Vector3>();
            // With the four corners r0 to r3, the trace r0, r1, r0, r3, r2, r1, r0 cuts the first
            // side down and back, then goes round the rectangle the other way. Any other count is
            // used as it stands, which means an empty list when no rectangle was built.
            if (machinePositionsLast.Count == 4)
            {
                pathPoints.Add(machinePositionsLast[0]);
                pathPoints.Add(machinePositionsLast[1]);
                pathPoints.Add(machinePositionsLast[0]);
                pathPoints.Add(machinePositionsLast[3]);
                pathPoints.Add(machinePositionsLast[2]);
                pathPoints.Add(machinePositionsLast[1]);
                pathPoints.Add(machinePositionsLast[0]);
            }
            else
            {
                pathPoints.AddRange(machinePositionsLast);
            }

            // A positive cut depth from GetCutDepthForTool is replaced by 10000. The pass count is
            // therefore ceil(width2 / 10000), which is one pass for any width up to 10000. That
            // single pass is offset by the full width2 in minus Y.
            double cuttDepth = CommonPosUtil.GetCutDepthForTool(handleTool, this.paramStation, true, false);

            if (cuttDepth > 0)
            {
                cuttDepth = 10000;
            }

            double cuttDepthNow = 0;

            Vector3 cuttDepthval = new Vector3(0);

            int count = (int)Math.Ceiling(width2 / cuttDepth);
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            for (int i = 0; i < count; i++)
            {
                cuttDepthNow = cuttDepthNow + cuttDepth;
                if (cuttDepthNow > width2)
                {
                    cuttDepthNow = width2;
                }

                cuttDepthval.Y = -cuttDepthNow;

                Vector3 lastPoint = Vector3.NaN;
                if (machinePositions.Count > 0)
                {
                    lastPoint = machinePositions[machinePositions.Count - 1].Point;
                }

                // From the second pass on, the tool first goes to the retreat point of the
                // previous pass's last point before starting the next trace.
                if (!Vector3.IsNaN(lastPoint))
                {
                    Vector3 safeP = CommonPosUtil.GetSafePositionForFeedBackTool(lastPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, OperatePlaneFlags.UNKOWN);
                    machinePositions.Add(new MachiningSpeedPoint(safeP, SpeedType.快速移动, false, this.handleTool.MachingSpeed));
                }

                // Every trace point is emitted as 快速移动 at MachingSpeed, shifted by the current
                // pass offset.
                pathPoints.ForEach(p =>
                {
                    machinePositions.Add(new MachiningSpeedPoint(p + cuttDepthval, SpeedType.快速移动, false, this.handleTool.MachingSpeed));
                });
            }

            Vector3 ptStart = machinePositions[0].Point;
            Vector3 ptEnd = machinePositions[machinePositions.Count - 1].Point;

            // Entry and exit retreat points are added only when they differ exactly from the path
            // ends, using handleTool.SafeDist as the clearance and FeedSpeed as the speed.
            Vector3 safePoint = CommonPosUtil.GetSafePositionForFeedBackTool(ptStart, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, OperatePlaneFlags.UNKOWN);
            if (!Vector3.Equals(safePoint, ptStart))
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(safePoint, SpeedType.快速移动, false, this.handleTool.FeedSpeed));
            }

            safePoint = CommonPosUtil.GetSafePositionForFeedBackTool(ptEnd, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, OperatePlaneFlags.UNKOWN);
            if (!Vector3.Equals(safePoint, ptEnd))
            {
                machinePositions.Add(new MachiningSpeedPoint(safePoint, SpeedType.快速移动, false, this.handleTool.FeedSpeed));
            }

            if (camParamSource.Direction != OperatePlaneFlags.向后)
            {
                double angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.向后, camParamSource.Direction);
                var result = RotateCommon.GetRotateAngleForMachinePoints(angle, tempPanel, machinePositions);
                machinePositions = result.Item2;
            }

            return machinePositions;
        }

        /// <summary>
        /// 不清根类型的加工
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetSpeedPoints()
        {
            // Plain face path for single-table machines and other styles. The 左视图 outline is
            // offset by the tool radius. When the offset has more than one point, the pocket is
            // cleared by stepping inward contours, and the final contour is clipped to the panel.
            // Otherwise a line path is taken from GetLineMachineFromBack. The levels are then
            // built, a back cut may be merged in, and the result is rotated.
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> lFPs = this.GetVertexesFromParam(true, MachineStyleEnum.静态单工作台, HandleViewType.左视图);
            var tempPanel = lFPs.Item1;
            CDoorHandleParam camParam = lFPs.Item3;
            List<LwPolylineVertex> lwPolylineVertexOrigin = new List<LwPolylineVertex>();
            List<LwPolylineVertex> lwPolylineVertex = lFPs.Item2;

            double doorThickness = tempPanel.Thickness;
            double panelMaxX = tempPanel.MaxX;
            double panelMinX = tempPanel.MinX;
            double panelMaxY = tempPanel.MaxY;
            double panelMinY = tempPanel.MinY;

            double length = tempPanel.Length;
            double width = tempPanel.Width;

            // These are measured on the working panel and parameter, and feed only the edge tests
            // that build faces below.
            double toolLenNotMoveCorner = netCore.ParamHelper.ParamToDoorHandle.GetSpecialLength(camParam,length,width);
            double toolStartX = GetSpecialDistanceX(camParam, length, width);

            List<Vector3> lwPolylineVertexLogins = netMap.GeoMapHelper.LwPolylineToPolyline(lwPolylineVertex,false,true);

            if (!GeoMathUtil.IsPolygonAntiClockWise(lwPolylineVertexLogins))
            {
                lwPolylineVertexLogins.Reverse();
            }

            double toolDiam = this.handleTool.Diameter;
            double toolRadius = toolDiam * 0.5;
            double toolCirDiam = toolDiam;
            int.TryParse(this.handleTool.Number, out int toolNo);
            double toolSafeDist = this.handleTool.SafeDist;
            double depthWorld = camParam.Depth;

            if (camParam.CutThrough)
            {
                depthWorld = doorThickness + paramStation.AdditionalDepthDoorHandle;
            }

            OperatePlaneFlags directionFace = camParam.Direction;
            OperatePlaneFlags operatePlane = camParam.CurFace;
            var framAPlaneType = camParam.ArrowFace;

            // The unreduced bounds are kept for extending the polyline and for merging the back
            // cut. The reduced maxY from a Biggerclap offset applies only to clipping and retreat
            // points.
            double panelMaxXOrigin = panelMaxX;
            double panelMinXOrigin = panelMinX;
            double panelMaxYOrigin = panelMaxY;
            double panelMinYOrigin = panelMinY;

            if (camParam.SourceType == CamObjectType.Biggerclap && camParam.OffsetDistance > 0)
            {
                panelMaxY = panelMaxY - camParam.OffsetDistance;
            }
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            NceCrcApi.crc_t crcMode = default(NceCrcApi.crc_t);
            double extendMillingEdge = CommonHelper.GetSideAvoidDistance(this.handleTool, paramStation, false);
            toolCirDiam = extendMillingEdge + toolRadius;

            netCore.Util.DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineVertexLogins, extendMillingEdge, toolDiam, panelMaxXOrigin, panelMinXOrigin, panelMaxYOrigin, panelMinYOrigin, 1, true, OperatePlaneFlags.UNKOWN);
            netCore.Util.DeviceHelper.GetExtendMillingVertexByDistance(lwPolylineVertexLogins, extendMillingEdge, toolDiam, panelMaxXOrigin, panelMinXOrigin, panelMaxYOrigin, panelMinYOrigin, 2, true, OperatePlaneFlags.UNKOWN);

            //进给步距
            double processDistance2 = CommonPosUtil.GetCutLengthForDiameter(toolDiam, paramStation.SlotToolSpacing);
            // The inward step comes from the diameter and SlotToolSpacing, capped by
            // HandleToolMaxFeedLength when that is positive. For example, a computed step of 8
            // with a maximum of 6 gives 6.
            if (paramStation.HandleToolMaxFeedLength > 0 && processDistance2 > paramStation.HandleToolMaxFeedLength)
            {
                processDistance2 = paramStation.HandleToolMaxFeedLength;
            }

            List<List<Vector3>> machinePositionsNext = new List<List<Vector3>>();
            List<Vector3> listDoOrigin = GeoMathUtil.PoylinePtVsDoCrc(lwPolylineVertexLogins, crcMode, toolDiam / 2, NceCrcApi.insert_t.INSERT_CIRCLE, false);
            // listDoNow starts as the same list object as listDoOrigin, so the Clear in the else
            // branch below also empties listDoOrigin.
            List<Vector3> listDoNow = listDoOrigin;
            // faces always starts with the slot direction. For a slot touching an edge it gains a
            // second face, unless the slot starts at the edge, spans the full length and faces 向后.
            // At the origin edge the face added is opposite the arrow, for example 向右 adds 向左; at
            // the far edge the arrow face itself is added. The list is used only by the back cut.
            List<OperatePlaneFlags> faces = new List<OperatePlaneFlags>();
            faces.Add(camParam.Direction);


            if (!(toolStartX < 0.1 && toolLenNotMoveCorner == length && camParam.Direction == OperatePlaneFlags.向后))
            {
                if (toolStartX < 0.1)
                {
                    if (camParam.ArrowFace == OperatePlaneFlags.向右)
                    {
                        faces.Add(OperatePlaneFlags.向左);
                    }
                    else if (camParam.ArrowFace == OperatePlaneFlags.向左)
                    {
                        faces.Add(OperatePlaneFlags.向右);
                    }

                }
                else if ((toolStartX + toolLenNotMoveCorner) > length - 0.1)
                {
                    faces.Add(camParam.ArrowFace);
                }
            }

            // dins gives the levelHeiht margin for HasPointsInPanelRange. dicCleanSideDoVs gives
            // the clipping margin of avoid distance plus tool radius.
            Dictionary<OperatePlaneFlags, double> dins = new Dictionary<OperatePlaneFlags, double>();
            Dictionary<OperatePlaneFlags, double> dicCleanSideDoVs = new Dictionary<OperatePlaneFlags, double>();
            dicCleanSideDoVs.Add(OperatePlaneFlags.UNKOWN, extendMillingEdge + toolRadius);
            // levelHeiht starts at the tool radius and is reduced by the clear-side depth that
            // GetRangeListTuple returns through ref.
            double levelHeiht = toolDiam * 0.5;
            double curNeedKeepHeight = depthWorld;
            double cleansidedepthvalue = 0;
            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> needCutTupleListVectors = null;

            if (listDoNow.Count > 1)
            {
                if (!camParam.CutThrough)
                {
                    //变形边加工
                    if (camParam.NeedClearEdge == 1 && HasCutNarrowWidth == 0)
                    {
                        // The clear-side ranges are computed only when NeedClearEdge is 1 and
                        // nothing has yet been cut narrow. They are taken from the radius-offset
                        // contour clipped to the panel.
                        List<Vector3> cleanSideSlotPoints = HandlesCommonUtil.GetPointsInPanelRange(listDoOrigin, tempPanel.MaxX, 
                            tempPanel.MinX, tempPanel.MaxY, tempPanel.MinY, dicCleanSideDoVs, toolRadius);
                        needCutTupleListVectors = HandlesCommonUtil.GetRangeListTuple(camParam, handleTool, paramStation, cleanSideSlotPoints, tempPanel, camParam.Direction, ref cleansidedepthvalue);

                        levelHeiht = levelHeiht - cleansidedepthvalue;

                    }
                    // Inward stepping runs when MachingType is 0 or the slot is shallower than the
                    // panel.
                    if (camParam.MachingType == 0 || curNeedKeepHeight < doorThickness - 0.00005)
                    {
                        //间断切割是否需要铣残留靠近外扩端的那部分
                        double manufacturingSafetyDistance = netCore.Util.DeviceHelper.GetDistanceToSideMax(listDoNow, directionFace, panelMaxX, panelMinX, panelMaxY, panelMinY);
                        // The stepping starts only if the contour's distance to the far side, plus
                        // levelHeiht, is positive.
                        double downendsafevalue = manufacturingSafetyDistance + levelHeiht;
                        if (downendsafevalue > 0)
                        {
                            // The loop is capped at 100 steps, or at ceil((Width -
                            // HasCutNarrowWidth) / step - 1) when part of the width was already
                            // cut. For example, Width 30, narrow width 10 and step 6 give 3.
                            int procecycount = 100;
                            if (HasCutNarrowWidth > 0)
                            {
                                procecycount = (int)Math.Ceiling((camParam.Width - HasCutNarrowWidth) / processDistance2 - 1);
                            }

                            bool end = false;
                            List<Vector3> offsetContour = new List<Vector3>();

                            dicCleanSideDoVs.Clear();
                            dins.Clear();
                            dicCleanSideDoVs.Add(OperatePlaneFlags.UNKOWN, extendMillingEdge + toolRadius);
                            dins.Add(OperatePlaneFlags.UNKOWN, levelHeiht);
                            // Each round offsets the current contour by one step. If the offset
                            // fails, which the comment below ties to self-intersection, it retries
                            // with half a step and ends after this round. A result with more than
                            // one point replaces the contour, and it is stored (clipped) only if
                            // some of it still lies within the dins margin. The loop stops once
                            // the margin value goes negative, the contour has two or fewer points,
                            // or the distance reaches zero.
                            while (procecycount > 0 && listDoNow.Count > 2 && manufacturingSafetyDistance > 0)
                            {
                                procecycount--;

                                offsetContour = new List<Vector3>();
                                if (!GeoMathUtil.PoylinePtVsDoCrcJudgeException(listDoNow, ref offsetContour, crcMode, processDistance2, NceCrcApi.insert_t.INSERT_CIRCLE))
                                {//出现自相交的情况 1车门车型导向块 2特殊形状的径铣
                                    GeoMathUtil.PoylinePtVsDoCrcJudgeException(listDoNow, ref offsetContour, crcMode, processDistance2 * 0.5, NceCrcApi.insert_t.INSERT_CIRCLE);
                                    end = true;
                                }

                                if (offsetContour.Count > 1)
                                {
                                    listDoNow = offsetContour;
                                }
                                manufacturingSafetyDistance = netCore.Util.DeviceHelper.GetDistanceToSideMax(listDoNow, directionFace, panelMaxX, panelMinX, panelMaxY, panelMinY);
                                downendsafevalue = manufacturingSafetyDistance + levelHeiht;
                                if (offsetContour.Count > 1 && downendsafevalue > 0 && HandlesCommonUtil.HasPointsInPanelRange(listDoNow, panelMaxX, panelMinX, panelMaxY, panelMinY, dins, toolRadius))
                                {

                                    List<Vector3> contourInRange = HandlesCommonUtil.GetPointsInPanelRange(listDoNow, panelMaxX, panelMinX, panelMaxY, panelMinY, dicCleanSideDoVs, toolRadius);
                                    if (contourInRange.Count > 0)
                                    {
                                        machinePositionsNext.Add(contourInRange);
                                    }
                                }



                                if (end || downendsafevalue < 0)
                                {
                                    break;
                                }
                            }
                        }

                    }
                }

                //双面定厚of一面定厚
                if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1 && HasCutNarrowWidth == 0)
                {
                    double brokenLen = CommonHelper.GetHandleBrokenLen(camParam, handleTool, paramStation, true);//带补偿最小长度
                    dicCleanSideDoVs.Clear();
                    dicCleanSideDoVs.Add(OperatePlaneFlags.UNKOWN, extendMillingEdge + toolRadius);
                    listDoNow = HandlesCommonUtil.GetPointsInPanelRange(listDoOrigin, panelMaxX, panelMinX, panelMaxY, panelMinY, dicCleanSideDoVs, toolRadius);
                }
                else
                {
                    dicCleanSideDoVs.Clear();
                    dicCleanSideDoVs.Add(OperatePlaneFlags.UNKOWN, extendMillingEdge + toolRadius);
                    listDoNow = HandlesCommonUtil.GetPointsInPanelRange(listDoOrigin, panelMaxX, panelMinX, panelMaxY, panelMinY, dicCleanSideDoVs, toolRadius);
                }


            }
            else
            {
                //小直径刀具通常不能开槽加工到边，因此修改加工方式 为双面定厚上一面加工
                listDoNow.Clear();
                // The contour was just emptied, so the helper receives an empty list. Its points
                // are flattened to Z 0 and stored as one contour; an empty result throws a
                // CamException.
                List<Vector3> lastpointOrigin2 = HandlesCommonUtil.GetLineMachineFromBack(paramStation, listDoNow, camParam, toolDiam, extendMillingEdge, tempPanel);
                if (lastpointOrigin2.Count > 0)
                {
                    List<Vector3> lastpointlast = new List<Vector3>();
                    for (int i = 0; i < lastpointOrigin2.Count; i++)
                    {
                        lastpointlast.Add(new Vector3(lastpointOrigin2[i].X, lastpointOrigin2[i].Y, 0));
                    }
                    machinePositionsNext.Add(lastpointlast);
                }
                else
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
                }
            }

            // A Biggerclap source with an offset also passes 向后 and OffsetDistance to the level
            // builder. Otherwise the call is the same.
            if (camParam.SourceType == CamObjectType.Biggerclap && camParam.OffsetDistance > 0)
            {
                machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, camParam, paramStation, listDoNow, machinePositionsNext, operatePlane, curNeedKeepHeight, tempPanel, handleTool, null, needCutTupleListVectors, OperatePlaneFlags.向后, camParam.OffsetDistance);
            }
            else
            {
                machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, camParam, paramStation, listDoNow, machinePositionsNext, operatePlane, curNeedKeepHeight, tempPanel, handleTool, null, needCutTupleListVectors);
            }
            Vector3 ptStart = machinePositions[0].Point;
            Vector3 ptEnd = machinePositions[machinePositions.Count - 1].Point;

            // The end points use toolCirDiam and the slot direction. As before, the start lift
            // point is inserted only beyond 0.1, while the end lift point is always appended.
            ptEnd = CommonPosUtil.GetSafePositionForFeedBackTool(ptEnd, panelMaxX, panelMinX, panelMaxY, panelMinY, toolCirDiam, camParam.Direction);
            ptStart = CommonPosUtil.GetSafePositionForFeedBackTool(ptStart, panelMaxX, panelMinX, panelMaxY, panelMinY, toolCirDiam, camParam.Direction);

            if (!machinePositions[0].Point.Equals(ptStart, 0.1))
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(ptStart, SpeedType.快速移动抬刀, false, 0));
            }
            machinePositions.Add(new MachiningSpeedPoint(ptEnd, SpeedType.快速移动抬刀, false, 0));

            // For a blind slot shallower than the panel, a back cut starting from the last point
            // is built and merged in using the unreduced panel bounds. machinePositions already
            // holds the end point here, so lastPoint is never NaN.
            if (!camParam.CutThrough && (camParam.Depth < doorThickness))
            {
                Vector3 lastPoint = Vector3.NaN;
                if (machinePositions.Count > 0)
                {
                    lastPoint = machinePositions[machinePositions.Count - 1].Point;
                }

                List<MachiningSpeedPoint> speedPointsNarrow = GetSpeedPointsForCutNarrowInBack(tempPanel, camParam, faces, new List<Vector3>() { lastPoint });

                CommonPosUtil.MergeMchinePosintsFromList(machinePositions, speedPointsNarrow, this.paramStation, camParam.CurFace, this.handleTool,
                   panelMaxXOrigin, panelMinXOrigin, panelMaxYOrigin, panelMinYOrigin, doorThickness, 0);
            }

            if (camParamSource.Direction != OperatePlaneFlags.向后)
            {
                double angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.向后, camParamSource.Direction);
                machinePositions = RotateCommon.GetRotateAngleForMachinePoints(angle, tempPanel, machinePositions).Item2;
            }

            return machinePositions;
        }

        /// <summary>
        /// 侧工具位加工
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetSpeedPointsInSideTool()
        {
            // Side-tool path. The two-point top line is turned into layered passes: broken-skin
            // plunges (破皮), clear-edge passes (清边加工) from above and from below, straight levels
            // down the slot, and a closing depth rectangle. Each width pass repeats these layers,
            // shifted along the slot direction.
            var lFPs = this.GetVertexesFromParam(true, MachineStyleEnum.静态单工作台, HandleViewType.侧工具位视图);
            PanelSimpleForRotate tempPanel = lFPs.Item1;
            CDoorHandleParam camParam = lFPs.Item3;
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            vertexes = lFPs.Item2;

            double doorThickness = tempPanel.Thickness;
            double panelMaxX = tempPanel.MaxX;
            double panelMinX = tempPanel.MinX;
            double panelMaxY = tempPanel.MaxY;
            double panelMinY = tempPanel.MinY;

            double length = tempPanel.Length;
            double width = tempPanel.Width;

            double toolDiam = this.handleTool.Diameter;
            double toolSafeDist = this.handleTool.SafeDist;

            double depthWorld = camParam.Width;

            double toolRadius = toolDiam * 0.5;
            // The reduced top edge is used only as maxY for the final entry and exit retreat
            // points.
            double heightTemp = panelMaxY;
            if (camParam.SourceType == CamObjectType.Biggerclap && camParam.OffsetDistance > 0)
            {
                heightTemp = heightTemp - camParam.OffsetDistance;
            }

            // X values are moved onto the panel end when they are within the tool radius of it, as
            // in the clear-edge side path.
            for (int i = 0; i < vertexes.Count; i++)
            {
                if (vertexes[i].Position.X > panelMaxX - toolRadius - 0.00005)
                {
                    vertexes[i] = new LwPolylineVertex(panelMaxX, vertexes[i].Position.Y);
                }
                else if (vertexes[i].Position.X < panelMinX + toolRadius + 0.00005)
                {
                    vertexes[i] = new LwPolylineVertex(panelMinX, vertexes[i].Position.Y);
                }
            }

            List<Vector3> vertexesLogins = netMap.GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);

            if (vertexesLogins.Count != 2)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nDoorHandle InnerA Error", string.Empty);
            }
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            double processDistance2 = CommonPosUtil.GetCutLengthForDiameter(toolDiam, paramStation.SlotToolSpacing);

            // Each tuple holds two points. For the broken-skin lists they are a top and a bottom
            // at one XY. For the clear-edge lists and endpoints they are the two line ends at one
            // Z.
            List<Vector3> machinePositionsLast = new List<Vector3>();
            List<Tuple<Vector3, Vector3>> downBrokenkinpoints = new List<Tuple<Vector3, Vector3>>();
            List<Tuple<Vector3, Vector3>> upBrokenkinpoints = new List<Tuple<Vector3, Vector3>>();
            List<Tuple<Vector3, Vector3>> downEndpoints = new List<Tuple<Vector3, Vector3>>();
            List<Tuple<Vector3, Vector3>> upEndpoints = new List<Tuple<Vector3, Vector3>>();
            List<Tuple<Vector3, Vector3>> endpoints = new List<Tuple<Vector3, Vector3>>();

            // CleanEdgeDirection 0 cuts each clear-edge pass from the end nearer the tool. The
            // values 1 and 2 choose the cutting direction from GetIsAntiClockForSideTool.
            int clearEdgeDirection = camParam.CleanEdgeDirection;
            OperatePlaneFlags directionFace = camParam.Direction;

            bool hasEnd = false;
            bool hasClearEdgeDown = false;
            bool hasClearEdgeUp = false;

            double depth = camParam.Depth;
            double width2 = camParam.Width;

            if (camParam.CurFace == OperatePlaneFlags.DR)
            {
                // The bottom Z is computed as in the clear-edge variant, but this rectangle's top
                // sits at the thickness itself instead of the thickness plus the tool radius.
                double EndcoorZ = doorThickness - depth + this.handleTool.Diameter * 0.5;

                double highsafePos = doorThickness + this.handleTool.Diameter * 0.5;

                if (GeoMathUtil.IsDoubleInPointEqual(depth, doorThickness))
                {
                    EndcoorZ = 0;
                }

                if (EndcoorZ < doorThickness)
                {
                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, doorThickness));
                    });

                    vertexesLogins.Reverse();

                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, EndcoorZ));
                    });

                    machinePositionsLast.Add(machinePositionsLast[0]);
                    machinePositionsLast.RemoveAt(0);

                    // hasEnd records that the closing rectangle exists. The level loop uses it to
                    // stop within half a step of the bottom.
                    hasEnd = true;
                }

                int processLoopCount = 100;

                //清根
                //暗面
                if (camParam.BrokenSkinSpeed > 0 && camParam.BrokenSkinThickness > 0)
                {//破皮
                    // The plunge runs from thickness plus radius down by the smaller of the step
                    // and BrokenSkinThickness, but not below the bottom Z. For example, thickness
                    // 40, diameter 10, step 6 and skin 2 give 45 down to 43, at each of the two
                    // points.
                    double pos1 = doorThickness + this.handleTool.Diameter * 0.5;
                    double pos2 = doorThickness + this.handleTool.Diameter * 0.5;

                    double reduceValue = processDistance2;
                    if (camParam.BrokenSkinThickness < reduceValue)
                    {//计算多余量
                        reduceValue = camParam.BrokenSkinThickness;
                    }

                    pos2 -= reduceValue;
                    if (EndcoorZ > pos2)
                    {
                        pos2 = EndcoorZ;
                    }

                    upBrokenkinpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, pos1),
                        new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, pos2)));

                    upBrokenkinpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, pos1),
                        new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, pos2)));
                }

                // The first clear-edge layer sits at thickness plus radius minus middHeight.
                // middHeight is the smallest of the step, ClearEdgeThickness and the radius, and
                // the layer is kept no lower than the bottom. For example, thickness 40, radius 5
                // and ClearEdgeThickness 3 put it at 42.
                if (camParam.NeedClearEdge == 1 && camParam.ClearEdgeThickness > 0)
                {
                    highsafePos = doorThickness + this.handleTool.Diameter * 0.5;
                    double middHeight = processDistance2;

                    if (camParam.ClearEdgeThickness < middHeight)
                    {//计算多余量
                        middHeight = camParam.ClearEdgeThickness;
                    }

                    if (middHeight > this.handleTool.Diameter * 0.5)
                    {
                        middHeight = this.handleTool.Diameter * 0.5;
                    }

                    highsafePos -= middHeight;

                    if (highsafePos < EndcoorZ)
                    {
                        highsafePos = EndcoorZ;
                    }

                    // With the counter starting at 1, the loop adds at most one upEndpoints layer,
                    // and the decrement at the end of the body does not run. The current height is
                    // left for the level loop below.
                    processLoopCount = 1;
                    while (highsafePos >= doorThickness && processLoopCount > 0)
                    {
                        processLoopCount--;
                        if (highsafePos < EndcoorZ)
                        {
                            hasClearEdgeDown = true;
                            highsafePos = EndcoorZ;
                        }

                        if (highsafePos < doorThickness)
                        {
                            highsafePos = doorThickness;
                        }

                        if (GeoMathUtil.IsDoubleInPointEqual(highsafePos, EndcoorZ))
                        {
                            processLoopCount = 0;
                        }
                        else if (GeoMathUtil.IsDoubleInPointEqual(highsafePos, doorThickness))
                        {
                            processLoopCount = 0;
                        }

                        upEndpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, highsafePos),
                        new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, highsafePos)));

                        if (processLoopCount > 0)
                        {
                            highsafePos -= processDistance2;
                        }

                    }

                    // For a through slot, a layer is also milled from below, optionally preceded
                    // by a broken-skin plunge. That plunge rises from minus the radius by the
                    // smaller of the step and the skin, capped at the thickness minus the radius.
                    if (GeoMathUtil.IsDoubleInPointEqual(depth, doorThickness))
                    {//铣台机 防止出现暗面漏铣
                        double highsafePos2;

                        if (camParam.BrokenSkinSpeed > 0 && camParam.BrokenSkinThickness > 0)
                        {//破皮
                            double safepos0 = 0 - this.handleTool.Diameter * 0.5;
                            double safepos = 0 - this.handleTool.Diameter * 0.5;

                            double reduceValue = processDistance2;
                            if (camParam.BrokenSkinThickness < reduceValue)
                            {//计算多余量
                                reduceValue = camParam.BrokenSkinThickness;
                            }

                            safepos += reduceValue;

                            if (doorThickness - this.handleTool.Diameter * 0.5 < safepos)
                            {
                                safepos = doorThickness - this.handleTool.Diameter * 0.5;
                            }

                            downBrokenkinpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, safepos0),
                                new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, safepos)));

                            downBrokenkinpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, safepos0),
                                new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, safepos)));
                        }

                        // The lower layer is minus the radius plus middHeight. For example, radius
                        // 5 and middHeight 5 give 0, which marks hasClearEdgeUp; middHeight 3
                        // gives minus 2.
                        highsafePos2 = 0 - this.handleTool.Diameter * 0.5;

                        highsafePos2 += middHeight;

                        processLoopCount = 1;
                        while (highsafePos2 <= 0 && processLoopCount > 0)
                        {//大于面板或等于面板
                            processLoopCount--;

                            if (highsafePos2 > 0)
                            {
                                highsafePos2 = 0;
                            }
                            else if (GeoMathUtil.IsDoubleInPointEqual(highsafePos2, 0))
                            {
                                hasClearEdgeUp = true;
                                processLoopCount = 0;
                            }

                            downEndpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, highsafePos2),
                                new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, highsafePos2)));

                            highsafePos2 += processDistance2;

                        }
                    }
                }


                // Levels step down from the clear-edge height, or from thickness plus radius, by
                // one step each. For example, from 45 with step 6, bottom 20 and a rectangle
                // present, levels are added at 39, 33, 27 and 21. The loop stops at 21 because it
                // is within half a step of the bottom, and the rectangle covers the rest.
                if (!hasClearEdgeDown)
                {
                    processLoopCount = 100;
                    while (highsafePos >= EndcoorZ && processLoopCount > 0 && !hasClearEdgeDown)
                    {
                        processLoopCount--;

                        highsafePos -= processDistance2;
                        if (highsafePos <= EndcoorZ)
                        {
                            hasClearEdgeDown = true;
                            highsafePos = EndcoorZ;

                            if (hasEnd)
                            {
                                break;
                            }
                        }

                        // When the bottom is 0 for a full-depth slot, a level landing on 0 is not
                        // added.
                        if (EndcoorZ == 0 && GeoMathUtil.IsDoubleInPointEqual(highsafePos, 0))
                        {
                            break;
                        }

                        endpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, highsafePos),
                        new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, highsafePos)));

                        // This is parsed as (hasEnd and within half a step of the bottom) or
                        // within 0.1 of the bottom.
                        if (hasEnd && highsafePos < EndcoorZ + (processDistance2 * 0.5) || highsafePos < EndcoorZ + 0.1)
                        {//到了终点EndcoorZ 水平百叶
                            break;
                        }
                    }
                }
            }
            else if (camParam.CurFace == OperatePlaneFlags.AR)
            {
                // AR mirrors DR from below. The bottom depth is depth minus radius, or the full
                // thickness for a through slot. The rectangle runs from 0 to that bottom, and the
                // levels rise from minus the radius.
                double EndMaxcoorZ = depth - toolDiam * 0.5;
                double endMiancoorZ = -toolDiam * 0.5;
                if (GeoMathUtil.IsDoubleInPointEqual(depth, doorThickness))
                {
                    EndMaxcoorZ = doorThickness;
                }

                if (EndMaxcoorZ > 0)
                {
                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, 0));
                    });

                    vertexesLogins.Reverse();

                    vertexesLogins.ForEach(p =>
                    {
                        machinePositionsLast.Add(new Vector3(p.X, p.Y, EndMaxcoorZ));
                    });

                    machinePositionsLast.Add(machinePositionsLast[0]);
                    machinePositionsLast.RemoveAt(0);

                    hasEnd = true;
                }

                int processLoopCount = 100;
                //清根
                //暗面
                if (camParam.NeedClearEdge == 1 && camParam.ClearEdgeThickness > 0)
                {
                    double middHeight = processDistance2;

                    if (camParam.ClearEdgeThickness < middHeight)
                    {//计算多余量
                        middHeight = camParam.ClearEdgeThickness;
                    }

                    if (middHeight > toolDiam * 0.5)
                    {
                        middHeight = toolDiam * 0.5;
                    }

                    // The first clear-edge layer is minus the radius plus middHeight. middHeight
                    // is capped at the radius, so the layer is never above 0 and the single-pass
                    // loop below runs.
                    endMiancoorZ += middHeight;

                    processLoopCount = 1;
                    while (endMiancoorZ <= 0 && processLoopCount > 0)
                    {
                        processLoopCount--;

                        if (endMiancoorZ > EndMaxcoorZ)
                        {
                            hasClearEdgeDown = true;
                            endMiancoorZ = EndMaxcoorZ;
                        }

                        if (endMiancoorZ > 0)
                        {
                            endMiancoorZ = 0;
                        }

                        if (GeoMathUtil.IsDoubleInPointEqual(endMiancoorZ, EndMaxcoorZ))
                        {
                            processLoopCount = 0;

                        }
                        else if (GeoMathUtil.IsDoubleInPointEqual(endMiancoorZ, 0))
                        {
                            processLoopCount = 0;
                        }

                        upEndpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, endMiancoorZ),
                        new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, endMiancoorZ)));

                        if (processLoopCount > 0)
                        {
                            endMiancoorZ += processDistance2;
                        }
                    }

                    // For a through slot, one upper layer is added at thickness plus radius minus
                    // middHeight. It sets hasClearEdgeUp when it lands exactly on the thickness.
                    if (GeoMathUtil.IsDoubleInPointEqual(depth, doorThickness))
                    {//铣台机 防止出现暗面漏铣
                        double pos = doorThickness + toolDiam * 0.5;
                        pos -= middHeight;
                        processLoopCount = 1;
                        while (pos >= doorThickness && processLoopCount > 0)
                        {
                            processLoopCount--;
                            if (pos < doorThickness)
                            {
                                pos = 0;
                            }
                            else if (GeoMathUtil.IsDoubleInPointEqual(pos, doorThickness))
                            {
                                hasClearEdgeUp = true;
                                processLoopCount = 0;
                            }

                            downEndpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, pos),
                             new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, pos)));

                            pos -= processDistance2;

                        }
                    }
                }

                // Levels rise by one step each up to the bottom depth. For example, diameter 10
                // and depth 25 give a bottom of 20, and from minus 5 with step 6 the levels are 1,
                // 7, 13 and 19. The loop stops at 19 because it is within half a step of 20.
                if (!hasClearEdgeDown)
                {
                    processLoopCount = 100;
                    while (endMiancoorZ <= EndMaxcoorZ && processLoopCount > 0 && !hasClearEdgeDown)
                    {
                        processLoopCount--;
                        endMiancoorZ += processDistance2;

                        if (endMiancoorZ > EndMaxcoorZ)
                        {
                            hasClearEdgeDown = true;
                            endMiancoorZ = EndMaxcoorZ;
                        }

                        // When the bottom equals the thickness, a level landing on the thickness
                        // is not added.
                        if (EndMaxcoorZ == doorThickness && GeoMathUtil.IsDoubleInPointEqual(endMiancoorZ, doorThickness))
                        {
                            break;
                        }

                        endpoints.Add(new Tuple<Vector3, Vector3>(new Vector3(vertexesLogins[0].X, vertexesLogins[0].Y, endMiancoorZ),
                        new Vector3(vertexesLogins[1].X, vertexesLogins[1].Y, endMiancoorZ)));

                        if (hasEnd && endMiancoorZ > EndMaxcoorZ - (processDistance2 * 0.5) || endMiancoorZ > EndMaxcoorZ - 0.1)
                        {//到达百叶终点
                            break;
                        }
                    }
                }
            }

            // A positive cut depth again becomes 10000, so a width up to that value gives a single
            // pass that is offset by the whole width2.
            double cuttDepth = CommonPosUtil.GetCutDepthForTool(handleTool, this.paramStation, true, false);

            if (cuttDepth > 0)
            {
                cuttDepth = 10000;
            }


            double cuttDepthNow = 0;

            Vector3 cuttDepthval = new Vector3(0);

            int count = (int)Math.Ceiling(width2 / cuttDepth);
            for (int i = 0; i < count; i++)
            {
                cuttDepthNow = cuttDepthNow + cuttDepth;
                if (cuttDepthNow > width2)
                {
                    cuttDepthNow = width2;
                }

                // The offset runs along the slot direction: plus Y for 向前, minus Y for 向后, plus X
                // for 向右 and minus X for 向左. The other axis stays at the 0 it was initialized
                // with.
                if (directionFace == OperatePlaneFlags.向前)
                {
                    cuttDepthval.Y = cuttDepthNow;
                }
                else if (directionFace == OperatePlaneFlags.向后)
                {
                    cuttDepthval.Y = -cuttDepthNow;
                }
                else if (directionFace == OperatePlaneFlags.向右)
                {
                    cuttDepthval.X = cuttDepthNow;
                }
                else if (directionFace == OperatePlaneFlags.向左)
                {
                    cuttDepthval.X = -cuttDepthNow;
                }

                // Within each pass the order is fixed: lower broken skin, lower clear edge, upper
                // broken skin, upper clear edge, slot levels, then the closing rectangle.
                bool hasDownBroken = false;
                bool hasUpBroken = false;

                // The lower broken skin goes first to the retreat point after the previous path
                // and above the first plunge. It then plunges and returns at the first point,
                // moves over, and plunges at the second point at BrokenSkinSpeed.
                if (downBrokenkinpoints.Count > 0)
                {
                    hasDownBroken = true;
                    Vector3 lastPoint = Vector3.NaN;
                    if (machinePositions.Count > 0)
                    {
                        lastPoint = machinePositions[machinePositions.Count - 1].Point;
                    }

                    if (!Vector3.IsNaN(lastPoint))
                    {
                        Vector3 safeP = CommonPosUtil.GetSafePositionForFeedBackTool(lastPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                        machinePositions.Add(new MachiningSpeedPoint(safeP, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    }

                    if (downBrokenkinpoints.Count > 0)
                    {
                        Vector3 safePoint3 = CommonPosUtil.GetSafePositionForFeedBackTool(downBrokenkinpoints[0].Item1 + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                        machinePositions.Add(new MachiningSpeedPoint(safePoint3, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    }

                    if (downBrokenkinpoints.Count == 2)
                    {
                        machinePositions.Add(new MachiningSpeedPoint(downBrokenkinpoints[0].Item1 + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        machinePositions.Add(new MachiningSpeedPoint(downBrokenkinpoints[0].Item2 + cuttDepthval, SpeedType.破皮, false, camParam.BrokenSkinSpeed));
                        machinePositions.Add(new MachiningSpeedPoint(downBrokenkinpoints[0].Item1 + cuttDepthval, SpeedType.破皮, false, camParam.BrokenSkinSpeed));

                        machinePositions.Add(new MachiningSpeedPoint(downBrokenkinpoints[1].Item1 + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        machinePositions.Add(new MachiningSpeedPoint(downBrokenkinpoints[1].Item2 + cuttDepthval, SpeedType.破皮, false, camParam.BrokenSkinSpeed));
                    }
                }

                if (downEndpoints.Count > 0)
                {
                    //清边
                    downEndpoints.ForEach(o =>
                    {
                        Vector3 startP = o.Item1;
                        Vector3 endP = o.Item2;
                        Vector3 lastPoint = Vector3.NaN;
                        if (machinePositions.Count > 0)
                        {
                            lastPoint = machinePositions[machinePositions.Count - 1].Point;
                        }

                        // A retreat before the pass is added only when no broken skin ran in this
                        // width pass, because the broken-skin block already brought the tool into
                        // position.
                        if (!hasDownBroken && !Vector3.IsNaN(lastPoint))
                        {
                            Vector3 safeP = CommonPosUtil.GetSafePositionForFeedBackTool(lastPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                            machinePositions.Add(new MachiningSpeedPoint(safeP, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        }

                        // With direction 0, the pair is swapped so that cutting starts at the end
                        // nearer the last point. With 1 the pair is reversed when the helper
                        // reports anticlockwise, and with 2 when it does not.
                        if (clearEdgeDirection == 0)
                        {//从左向右
                            if (!Vector3.IsNaN(lastPoint) && Vector3.Distance(lastPoint, startP) > Vector3.Distance(lastPoint, endP))
                            {
                                startP = o.Item2;
                                endP = o.Item1;
                            }
                        }
                        else if (clearEdgeDirection == 1 || clearEdgeDirection == 2)
                        {//启始和终点 以9点钟开始位置加工
                            bool antiClock = CommonHelper.GetIsAntiClockForSideTool(startP, endP, directionFace, doorThickness);
                            if ((antiClock && clearEdgeDirection == 1) || (!antiClock && clearEdgeDirection == 2))
                            {
                                startP = o.Item2;
                                endP = o.Item1;
                            }
                        }

                        if (!hasDownBroken)
                        {
                            Vector3 safePoint1 = CommonPosUtil.GetSafePositionForFeedBackTool(startP + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                            machinePositions.Add(new MachiningSpeedPoint(safePoint1, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        }

                        machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.清边加工, false, camParam.ClearEdgeSpeed));

                        machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.清边加工, false, camParam.ClearEdgeSpeed));

                        // Each lower clear-edge pass ends with a retreat, so the next layer starts
                        // from clearance.
                        Vector3 safePoint2 = CommonPosUtil.GetSafePositionForFeedBackTool(endP + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                        machinePositions.Add(new MachiningSpeedPoint(safePoint2, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));

                    });
                }

                // The upper broken skin repeats the lower pattern at the top points, again at
                // BrokenSkinSpeed.
                if (upBrokenkinpoints.Count > 0)
                {
                    hasUpBroken = true;
                    Vector3 lastPoint = Vector3.NaN;
                    if (machinePositions.Count > 0)
                    {
                        lastPoint = machinePositions[machinePositions.Count - 1].Point;
                    }

                    if (!Vector3.IsNaN(lastPoint))
                    {
                        Vector3 safeP = CommonPosUtil.GetSafePositionForFeedBackTool(lastPoint, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                        machinePositions.Add(new MachiningSpeedPoint(safeP, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    }

                    if (upBrokenkinpoints.Count > 0)
                    {
                        Vector3 safePoint3 = CommonPosUtil.GetSafePositionForFeedBackTool(upBrokenkinpoints[0].Item1 + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                        machinePositions.Add(new MachiningSpeedPoint(safePoint3, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    }

                    if (upBrokenkinpoints.Count == 2)
                    {
                        machinePositions.Add(new MachiningSpeedPoint(upBrokenkinpoints[0].Item1 + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        machinePositions.Add(new MachiningSpeedPoint(upBrokenkinpoints[0].Item2 + cuttDepthval, SpeedType.破皮, false, camParam.BrokenSkinSpeed));
                        machinePositions.Add(new MachiningSpeedPoint(upBrokenkinpoints[0].Item1 + cuttDepthval, SpeedType.破皮, false, camParam.BrokenSkinSpeed));

                        machinePositions.Add(new MachiningSpeedPoint(upBrokenkinpoints[1].Item1 + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        machinePositions.Add(new MachiningSpeedPoint(upBrokenkinpoints[1].Item2 + cuttDepthval, SpeedType.破皮, false, camParam.BrokenSkinSpeed));
                    }
                }

                if (upEndpoints.Count > 0)
                {
                    upEndpoints.ForEach(o =>
                    {
                        Vector3 startP = o.Item1;
                        Vector3 endP = o.Item2;
                        Vector3 lastPoint2 = Vector3.NaN;
                        if (machinePositions.Count > 0)
                        {
                            lastPoint2 = machinePositions[machinePositions.Count - 1].Point;
                        }

                        if (!hasUpBroken && !Vector3.IsNaN(lastPoint2))
                        {
                            Vector3 safeP = CommonPosUtil.GetSafePositionForFeedBackTool(lastPoint2, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                            machinePositions.Add(new MachiningSpeedPoint(safeP, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        }

                        if (clearEdgeDirection == 0)
                        {//从左向右
                            // When nothing precedes this pass, lastPoint2 is NaN. Both distances
                            // are then NaN, the comparison is false and the pair keeps its order.
                            if (Vector3.Distance(lastPoint2, startP) > Vector3.Distance(lastPoint2, endP))
                            {
                                startP = o.Item2;
                                endP = o.Item1;
                            }
                        }
                        else if (clearEdgeDirection == 1 || clearEdgeDirection == 2)
                        {//启始和终点 以9点钟开始位置加工
                            bool antiClock = CommonHelper.GetIsAntiClockForSideTool(startP, endP, directionFace, doorThickness);
                            if ((antiClock && clearEdgeDirection == 1) || (!antiClock && clearEdgeDirection == 2))
                            {
                                startP = o.Item2;
                                endP = o.Item1;
                            }
                        }

                        if (!hasUpBroken)
                        {
                            Vector3 safePoint1 = CommonPosUtil.GetSafePositionForFeedBackTool(startP + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, this.handleTool.SafeDist, directionFace);
                            // The approach uses 快速下刀 at speed 0. Unlike the lower passes, no
                            // retreat is added after the cut.
                            machinePositions.Add(new MachiningSpeedPoint(safePoint1, SpeedType.快速下刀, false, 0));
                        }

                        machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.清边加工, false, camParam.ClearEdgeSpeed));

                        machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.清边加工, false, camParam.ClearEdgeSpeed));

                    });
                }
                //铣加工槽
                endpoints.ForEach(o =>
                {
                    // Each slot level is run from whichever end is nearer the current position,
                    // and all level moves are 快速移动抬刀 at MachingSpeed. The first move of the path
                    // keeps the stored order.
                    Vector3 startP = new Vector3();
                    Vector3 endP = new Vector3();

                    if (machinePositions.Count > 0)
                    {
                        Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                        startP = o.Item1;
                        endP = o.Item2;
                        if (Vector3.Distance(lastPoint, startP) > Vector3.Distance(lastPoint, endP))
                        {
                            machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                            machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        }
                        else
                        {
                            machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                            machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        }
                    }
                    else
                    {
                        startP = o.Item1;
                        endP = o.Item2;
                        machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                        machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    }
                });
                // The rectangle is reversed in place when its last point is nearer the current
                // position than its first. The reversal carries over to the next width pass.
                if (machinePositions.Count > 0)
                {
                    if (machinePositionsLast.Count > 0)
                    {
                        Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                        Vector3 startP = machinePositionsLast[0];
                        Vector3 endP = machinePositionsLast[machinePositionsLast.Count - 1];
                        if (Vector3.Distance(lastPoint, startP) > Vector3.Distance(lastPoint, endP))
                        {
                            machinePositionsLast.Reverse();
                        }
                    }
                }

                // When the lower layer reached 0 or the thickness, the four rectangle points are
                // added by index. Otherwise every rectangle point is added, which is none when no
                // rectangle was built.
                if (hasClearEdgeUp)
                {
                    machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[0] + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[1] + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[2] + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[3] + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                }
                else
                {
                    machinePositionsLast.ForEach(p =>
                    {
                        machinePositions.Add(new MachiningSpeedPoint(p + cuttDepthval, SpeedType.快速移动抬刀, false, this.handleTool.MachingSpeed));
                    });
                }
            }

            Vector3 ptStart = machinePositions[0].Point;
            Vector3 ptEnd = machinePositions[machinePositions.Count - 1].Point;

            // The entry and exit retreat points use the reduced top edge and the slot direction.
            // Each is added only when it differs exactly from the path end, at FeedSpeed.
            Vector3 safePoint = CommonPosUtil.GetSafePositionForFeedBackTool(ptStart, panelMaxX, panelMinX, heightTemp, panelMinY, toolSafeDist, camParam.Direction);
            if (!Vector3.Equals(safePoint, ptStart))
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(safePoint, SpeedType.快速移动, false, this.handleTool.FeedSpeed));
            }

            safePoint = CommonPosUtil.GetSafePositionForFeedBackTool(ptEnd, panelMaxX, panelMinX, heightTemp, panelMinY, toolSafeDist, camParam.Direction);
            if (!Vector3.Equals(safePoint, ptEnd))
            {
                machinePositions.Add(new MachiningSpeedPoint(safePoint, SpeedType.快速移动, false, this.handleTool.FeedSpeed));
            }

            // The rotation back from 向后 is the same as in the other generators.
            if (camParamSource.Direction != OperatePlaneFlags.向后)
            {
                double angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.向后, camParamSource.Direction);
                var result = RotateCommon.GetRotateAngleForMachinePoints(angle, tempPanel, machinePositions);
                machinePositions = result.Item2;
            }

            return machinePositions;
        }
    }
}
