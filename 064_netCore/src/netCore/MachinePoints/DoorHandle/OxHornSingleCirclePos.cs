/*
 * Builds the outline of a handle slot cut into the maxY edge of a panel. The slot sits at the minX
 * end when the arrow face is BOTTOM and is mirrored to the maxX end when it is TOP, and it has a
 * diagonal step, radius by radius, between its far side and its floor that gets rounded.
 * GetVertexesFromBackSide first settles length, width and radius, adjusting them for the notch
 * style. For every view except TopCenterView it reads chamfer data from GetSideSlotInfo, then
 * places five corner points plus optional side-extension points and orders them by HandleViewType.
 * Back and top-centre views return a closed loop by repeating the first point, the front view
 * returns an open line, and OuterOpenSlot returns only the extension rectangle; rounding is
 * delegated to CMathHelper.ChangeRCornerToVertexes.
 */
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// 向外单斜，带局部R角
    /// </summary>
    public class OxHornSingleCirclePos : BaseHandlePos
    {
        /// <summary>
        /// 返回把手槽线框
        /// </summary>
        /// <param name="tempPanel">板件信息</param>
        /// <param name="tempParam">参数信息</param>
        /// <param name="styleEnum"></param>
        /// <param name="handleVertexType"></param>
        /// <returns></returns>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            var vertexes = new List<LwPolylineVertex>();
            // Slot length along the edge comes from ParamToDoorHandle.GetSpecialLength, which
            // receives both panel dimensions; every x position below is this length measured from
            // minX or from maxX.
            var length = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);

            var maxX = tempPanel.MaxX;
            var minX = tempPanel.MinX;
            var maxY = tempPanel.MaxY;
            var minY = tempPanel.MinY;

            // Depth taken off the top of the slot by a chamfer on the edge. It stays 0 for the
            // notch style and for TopCenterView, and vEx1 to vEx4 are only filled when it is
            // positive.
            var pannelMaxOffset = 0.0;
            var vEx1 = new LwPolylineVertex();
            var vEx2 = new LwPolylineVertex();
            var vEx3 = new LwPolylineVertex();
            var vEx4 = new LwPolylineVertex();

            // The side extension counts only when it is switched on and all three of its sizes are
            // positive; a zero in any one of them disables it.
            var sideSlotExtendExists = false;
            if (tempParam.SlotSideExtendIsActive && tempParam.SlotSideLengthExtend > 0 && tempParam.SlotSideThicknessExtend > 0 && tempParam.SlotSideWidthExtend > 0)
            {
                sideSlotExtendExists = true;
            }

            //槽中R角R
            var radius = tempParam.Radius;

            var width = tempParam.Width;

            // A near-zero width with a real radius becomes a 0.1 width, and the radius shrinks by
            // the same 0.1, so realLine (width + radius) is unchanged. For example, width 0 and
            // radius 5 give width 0.1, radius 4.9 and a depth of 5.
            if (width < 0.00005 && radius > 0.1)
            {
                width = 0.1;
                radius -= 0.1;
            }

            var rCorenDirection = CornerDirection.ClockWise;
            LwPolylineVertex sideSlotVertex4, sideSlotVertex3, sideSlotVertex2, sideSlotVertex1, vert1, vert2, vert3, vert4, vert5, vert6;
            // In the notch style the slot is shortened and made shallower by InnerSlotWidth. If
            // the cut goes through, or InnerSlotWidth is not positive, or it is not smaller than
            // both the length and the full depth, no outline is built and an empty list is
            // returned.
            if (styleEnum == MachineStyleEnum.SPECIAL_CUT_NOTCH)
            {
                //门板开槽缺口
                if (!tempParam.CutThrough && tempParam.InnerSlotWidth > 0 && tempParam.InnerSlotWidth < length && tempParam.InnerSlotWidth < width + radius)
                {
                    length -= tempParam.InnerSlotWidth;

                    // The depth reduction comes off the radius first and any excess comes off the
                    // width. For example, width 3, radius 5 and InnerSlotWidth 6 leave radius -1,
                    // so width becomes 2 and radius 0; the radius is then raised to 0.1 below,
                    // giving a depth of 2.1.
                    radius -= tempParam.InnerSlotWidth;
                    if (radius < 0)
                    {
                        width += radius;
                        radius = 0;
                    }
                }
                else return new List<LwPolylineVertex>();
            }
            else if (handleVertexType != HandleViewType.TopCenterView)
            {
                // Item1 is the chamfer offset, and Item2 to Item5 are the extra points that are
                // stitched into the back-view loop when that offset is positive.
                var posdata = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                pannelMaxOffset = posdata.Item1;//倒角信息
                if (pannelMaxOffset > 0)
                {
                    vEx1 = posdata.Item2;
                    vEx2 = posdata.Item3;
                    vEx3 = posdata.Item4;
                    vEx4 = posdata.Item5;
                }
            }
            // A floor of 0.1 keeps the radius positive for the rounding call and keeps realLine
            // deeper than width, so vert2 and vert3 never share a position.
            if (radius <= 0)
                radius = 0.1;
            var realLine = radius + width;

            rCorenDirection = CornerDirection.ClockWise;
            sideSlotVertex4 = new LwPolylineVertex();//扩槽产生的点 顺序0下 1上
            sideSlotVertex3 = new LwPolylineVertex();
            sideSlotVertex2 = new LwPolylineVertex();
            sideSlotVertex1 = new LwPolylineVertex();
            vert1 = new LwPolylineVertex();
            vert2 = new LwPolylineVertex();
            vert3 = new LwPolylineVertex();
            vert4 = new LwPolylineVertex();
            vert5 = new LwPolylineVertex();
            vert6 = new LwPolylineVertex();
            // For BOTTOM the points run from the far top of the slot at minX+length down to depth
            // width, diagonally by radius in both axes to the floor at realLine, along the floor
            // to minX and up to the panel corner. For an arrow face other than BOTTOM or TOP,
            // every point stays default-constructed.
            if (tempParam.ArrowFace == OperatePlaneFlags.BOTTOM)
            {
                //向下指的开槽(打孔面为顶面)
                rCorenDirection = CornerDirection.AntiClockWise;
                // vert1 starts the chamfer offset below the edge, so with a chamfer the far side
                // of the slot begins at the chamfer depth instead of at maxY.
                vert1 = new LwPolylineVertex(minX + length, maxY - pannelMaxOffset);//槽的最右下点
                vert2 = new LwPolylineVertex(minX + length, maxY - width);
                vert3 = new LwPolylineVertex(minX + length - radius, maxY - realLine);
                vert4 = new LwPolylineVertex(minX, maxY - realLine);
                vert5 = new LwPolylineVertex(minX, maxY);//板件右下角
                // The extension is a rectangle SlotSideThicknessExtend wide that hangs
                // SlotSideLengthExtend down the panel side at minX. sideSlotVertex3 lies on the
                // slot floor so the outline can step across to the rectangle.
                if (sideSlotExtendExists)
                {
                    //恢复起点为板件右下角
                    vert6 = new LwPolylineVertex(minX, maxY);
                    sideSlotVertex1 = new LwPolylineVertex(minX + tempParam.SlotSideThicknessExtend, maxY);
                    sideSlotVertex4 = new LwPolylineVertex(minX, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex2 = new LwPolylineVertex(minX + tempParam.SlotSideThicknessExtend, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex3 = new LwPolylineVertex(minX + tempParam.SlotSideThicknessExtend, maxY - realLine);
                }
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.TOP)
            {
                //向上指的开槽（打孔面为底面）
                rCorenDirection = CornerDirection.AntiClockWise;
                // TOP mirrors BOTTOM at maxX but lists the points the other way round: from the
                // panel corner down to the floor, along the floor to the diagonal, up to width,
                // and then up to the chamfer depth at maxX-length.
                vert1 = new LwPolylineVertex(maxX, maxY);
                vert2 = new LwPolylineVertex(maxX, maxY - realLine);
                vert3 = new LwPolylineVertex(maxX - length + radius, maxY - realLine);
                vert4 = new LwPolylineVertex(maxX - length, maxY - width);//槽的最右上点
                vert5 = new LwPolylineVertex(maxX - length, maxY - pannelMaxOffset);
                if (sideSlotExtendExists)
                {
                    vert6 = new LwPolylineVertex(maxX, maxY);
                    sideSlotVertex1 = new LwPolylineVertex(maxX - tempParam.SlotSideThicknessExtend, maxY);
                    sideSlotVertex4 = new LwPolylineVertex(maxX, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex2 = new LwPolylineVertex(maxX - tempParam.SlotSideThicknessExtend, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex3 = new LwPolylineVertex(maxX - tempParam.SlotSideThicknessExtend, maxY - realLine);
                }
            }
            // Only the extension rectangle is returned, built from vert6 and the extension points
            // and closed by repeating vert6.
            if (handleVertexType == HandleViewType.OuterOpenSlot)//仅补充侧槽扩展线框
            {
                vertexes.Add(vert6);
                vertexes.Add(sideSlotVertex1);
                vertexes.Add(sideSlotVertex2);
                vertexes.Add(sideSlotVertex4);
                vertexes.Add(new LwPolylineVertex(vert6.Position.X, vert6.Position.Y));//同时返回起点,方便字符串的解析
                return vertexes;
            }
            //参数设置的面为前面
            else if (handleVertexType == HandleViewType.BackTopView)//背面
            {
                // Without a chamfer the loop is the five points, with the extension detour
                // inserted where the floor meets the panel side. The order of that detour differs
                // by face so that the walk along the outline stays continuous.
                if (pannelMaxOffset == 0f)
                {
                    if (sideSlotExtendExists)
                    {
                        if (tempParam.ArrowFace == OperatePlaneFlags.BOTTOM)
                        {
                            vertexes.Add(vert1);
                            vertexes.Add(vert2);
                            vertexes.Add(vert3);
                            vertexes.Add(sideSlotVertex3);
                            vertexes.Add(sideSlotVertex2);
                            vertexes.Add(sideSlotVertex4);
                            vertexes.Add(vert4);
                            vertexes.Add(vert5);
                        }
                        else
                        {
                            vertexes.Add(vert1);
                            vertexes.Add(vert2);
                            vertexes.Add(sideSlotVertex4);
                            vertexes.Add(sideSlotVertex2);
                            vertexes.Add(sideSlotVertex3);
                            vertexes.Add(vert3);
                            vertexes.Add(vert4);
                            vertexes.Add(vert5);
                        }
                    }
                    else
                    {
                        vertexes.Add(vert1);
                        vertexes.Add(vert2);
                        vertexes.Add(vert3);
                        vertexes.Add(vert4);
                        vertexes.Add(vert5);
                    }
                    // Repeating the first point closes the loop.
                    vertexes.Add(new LwPolylineVertex(vert1.Position.X, vert1.Position.Y));
                }
                else if (pannelMaxOffset > 0)
                {
                    // With a chamfer, TOP appends vEx4 and vEx3 after the slot points and closes
                    // on vert1, while the other faces start with vEx1 and vEx2 and close on vEx1.
                    if (tempParam.ArrowFace == OperatePlaneFlags.TOP)
                    {
                        vertexes.Add(vert1);
                        vertexes.Add(vert2);
                        if (sideSlotExtendExists)
                        {
                            vertexes.Add(sideSlotVertex4);
                            vertexes.Add(sideSlotVertex2);
                            vertexes.Add(sideSlotVertex3);
                        }
                        vertexes.Add(vert3);
                        vertexes.Add(vert4);
                        vertexes.Add(vert5);
                        vertexes.Add(vEx4);
                        vertexes.Add(vEx3);
                        vertexes.Add(new LwPolylineVertex(vert1.Position.X, vert1.Position.Y));
                    }
                    else
                    {
                        vertexes.Add(vEx1);
                        vertexes.Add(vEx2);
                        vertexes.Add(vert1);
                        vertexes.Add(vert2);
                        vertexes.Add(vert3);
                        if (sideSlotExtendExists)
                        {
                            vertexes.Add(sideSlotVertex3);
                            vertexes.Add(sideSlotVertex2);
                            vertexes.Add(sideSlotVertex4);
                        }
                        vertexes.Add(vert4);
                        vertexes.Add(vert5);
                        vertexes.Add(new LwPolylineVertex(vEx1.Position.X, vEx1.Position.Y));
                    }
                }

                // The corner to round is named by the vertex passed in, vert3 for TOP and vert2
                // otherwise, and the turn direction is the one set while the points were placed.
                if (tempParam.ArrowFace == OperatePlaneFlags.TOP)
                {
                    CMathHelper.ChangeRCornerToVertexes(vertexes, vert3, radius, rCorenDirection);
                }
                else
                {
                    CMathHelper.ChangeRCornerToVertexes(vertexes, vert2, radius, rCorenDirection);
                }
            }

            else if (handleVertexType == HandleViewType.TopCenterView)//打孔面(顶视图的话都是按照开向外来的)
            {
                // pannelMaxOffset is 0 here because GetSideSlotInfo is skipped for this view, so
                // vert1 and vert5 lie on the edge and no chamfer or extension points are added.
                vertexes.Add(vert1);
                vertexes.Add(vert2);
                vertexes.Add(vert3);
                vertexes.Add(vert4);
                vertexes.Add(vert5);

                vertexes.Add(new LwPolylineVertex(vert1.Position.X, vert1.Position.Y));

                if (tempParam.ArrowFace == OperatePlaneFlags.TOP)
                {
                    CMathHelper.ChangeRCornerToVertexes(vertexes, vert3, radius, rCorenDirection);
                }
                else
                {
                    CMathHelper.ChangeRCornerToVertexes(vertexes, vert2, radius, rCorenDirection);
                }
            }
            else if (handleVertexType == HandleViewType.FrontTopView)//正面
            {
                //123截过来以后要处理写顺序
                if (tempParam.ArrowFace == OperatePlaneFlags.TOP)
                {
                    vertexes.Add(vert5);
                    vertexes.Add(vert4);
                    vertexes.Add(vert3);
                    vertexes.Add(vert2);
                    if (rCorenDirection == CornerDirection.AntiClockWise)
                        rCorenDirection = CornerDirection.ClockWise;
                    else if (rCorenDirection == CornerDirection.ClockWise)
                        rCorenDirection = CornerDirection.AntiClockWise;
                    CMathHelper.ChangeRCornerToVertexes(vertexes, vert4, radius, rCorenDirection);
                }
                else
                {
                    vertexes.Add(vert1);
                    vertexes.Add(vert2);
                    vertexes.Add(vert3);
                    vertexes.Add(vert4);
                    CMathHelper.ChangeRCornerToVertexes(vertexes, vert2, radius, rCorenDirection);
                }
            }
            return vertexes;
        }
    }
}
