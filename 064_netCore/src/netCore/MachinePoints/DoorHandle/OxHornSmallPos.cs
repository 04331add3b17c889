/*
 * Builds the outline of a handle slot cut into the maxY edge of a panel, with its far side slanted
 * at SideAngle; the slot sits at the minX end for arrow face BOTTOM and is mirrored at maxX for
 * TOP. Except for TopCenterView, GetVertexesFromBackSide first reads the chamfer offset and
 * chamfer points from GetSideSlotInfo. It converts the angle into the horizontal run of the slant,
 * optionally keeps a vertical stretch of DistanceY above the slant, and then places the corner
 * points and the optional side-extension points. HandleViewType decides the order of the points
 * and whether the loop is closed. ParamToDoorHandle.InsertRCorner rounds the foot of the slant
 * when the radius exceeds 0.1.
 */
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using netModel.netHole;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// Outline of a slot with a slanted far side, an optional vertical lead-in, an optional side
    /// extension and a rounded slant foot.
    /// </summary>
    public class OxHornSmallPos : BaseHandlePos
    {
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            double length = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double distanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);

            //板子的最大最小坐标
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            // Chamfer depth at the top edge. It stays 0 for TopCenterView, and vEx1 to vEx4 are
            // only read when it is positive.
            double pannelMaxOffset = 0;
            LwPolylineVertex vEx1 = new LwPolylineVertex();
            LwPolylineVertex vEx2 = new LwPolylineVertex();
            LwPolylineVertex vEx3 = new LwPolylineVertex();
            LwPolylineVertex vEx4 = new LwPolylineVertex();

            if (handleVertexType != HandleViewType.TopCenterView)
            {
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

            bool sideSlotExtendExists = false;
            if (tempParam.SlotSideExtendIsActive && tempParam.SlotSideLengthExtend > 0 && tempParam.SlotSideThicknessExtend > 0 && tempParam.SlotSideWidthExtend > 0)
            {
                sideSlotExtendExists = true;
            }

            double angle = tempParam.SideAngle;                 //斜边角度
            double width = tempParam.Width;                     //水平线到斜线的距离
            double radius = tempParam.Radius;                   //不带R孔时参数有

            //1、计算斜边向内移动的距离
            double angle1 = tempParam.SideAngle * Math.PI / 180;

            // The slant drops by width over a horizontal run of width / tan(angle). For example,
            // width 10 gives a run of 10 at 45° and about 5.77 at 60°. An angle outside (0, 90)
            // leaves the run at 0, which makes the far side vertical.
            double distanceXinner = 0;//新增的距离
            if (angle > 0 && angle < 90)
                distanceXinner = width / Math.Tan(angle1);//等于实际Y
            // The run is held just short of the slot length; for example, length 8 with a computed
            // run of 10 becomes 7.
            if (distanceXinner > length)//最大长度不能超过真实长度
                distanceXinner = length - 1;

            // DistanceY is a vertical stretch down from the edge before the slant begins.
            // distanceYinner is the part of the run that this stretch would cover at the same
            // angle, so the shorter slant keeps its slope. For example, width 10 at 45° with
            // DistanceY 3 and no chamfer gives a run of 10 - 3 = 7 over a drop of 7.
            var distanceY = tempParam.DistanceY;//转化为实际Y轴距离
            double distanceYinner = 0;//距离Y轴的距离

            //========铰链的门上位，更考虑上微孔才是在上面
            if (styleEnum == MachineStyleEnum.SPECIAL_CUT_CONSER && tempParam.ClearEdgeNeedLine == 2)//铰链位的门需要上微孔
            {
                if (distanceY > 0.00005 && angle > 0 && angle < 90)
                    distanceYinner = distanceY / Math.Tan(angle1);
                length += distanceYinner;
                distanceY = 0;
                distanceYinner = 0;
            }//========铰链的门上位，更考虑上微孔才是在上面
            else
            {
                // Otherwise the chamfer depth is taken out of the stretch because vert2 is placed
                // below the chamfer. For example, DistanceY 5 with offset 2 leaves 3, and an
                // offset at least as large as DistanceY leaves 0.
                if (pannelMaxOffset >= distanceY)
                {
                    distanceY = 0;
                }
                else if (distanceY > pannelMaxOffset)
                    distanceY -= pannelMaxOffset;

                if (distanceY > 0.00005 && angle > 0 && angle < 90)
                    distanceYinner = distanceY / Math.Tan(angle1);
            }
            #region 侧槽扩展
            LwPolylineVertex sideSlotVertex4 = new LwPolylineVertex();//注意存储的方向是所写坐标的反方向
            LwPolylineVertex sideSlotVertex3 = new LwPolylineVertex();
            LwPolylineVertex sideSlotVertex2 = new LwPolylineVertex();
            LwPolylineVertex sideSlotVertex1 = new LwPolylineVertex();
            LwPolylineVertex vert1 = new LwPolylineVertex();
            LwPolylineVertex vert2 = new LwPolylineVertex();
            LwPolylineVertex vert3 = new LwPolylineVertex();
            LwPolylineVertex vert4 = new LwPolylineVertex();
            LwPolylineVertex vert5 = new LwPolylineVertex();
            LwPolylineVertex vert6 = new LwPolylineVertex();

            // Holds the corner to round and its two neighbours for InsertRCorner; it stays null
            // when the radius is 0.1 or less, and in that case InsertRCorner is never called.
            // posbackget is handed to InsertRCorner and is inverted only in the front view for TOP
            // and RIGHT.
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> posnorRcorner = null;
            bool posbackget = true;
            #endregion
            // For BOTTOM the points run from the slot end at the edge (vert1), down the vertical
            // stretch (vert2), along the slant to its foot (vert3), along the floor at depth width
            // to minX (vert4) and up to the panel corner (vert5). When distanceY is 0, vert1 and
            // vert2 share a position, which is why vert1 is only listed when distanceY > 0.
            if (tempParam.ArrowFace == OperatePlaneFlags.BOTTOM)
            {
                //向下指的开槽(打孔面为顶面)
                vert1 = new LwPolylineVertex(minX + length, maxY - pannelMaxOffset);
                vert2 = new LwPolylineVertex(minX + length, maxY - distanceY - pannelMaxOffset);//槽的最右下点
                vert3 = new LwPolylineVertex(minX + length + distanceYinner - distanceXinner, maxY - width);
                vert4 = new LwPolylineVertex(minX, maxY - width);
                vert5 = new LwPolylineVertex(minX, maxY);//板件右下角
                // The extension is a rectangle SlotSideThicknessExtend wide that hangs
                // SlotSideLengthExtend down the panel side. sideSlotVertex3 lies on the slot floor
                // so the outline can step across to the rectangle.
                if (sideSlotExtendExists)
                {
                    //恢复起点为板件右下角
                    vert6 = new LwPolylineVertex(minX, maxY);
                    sideSlotVertex1 = new LwPolylineVertex(minX + tempParam.SlotSideThicknessExtend, maxY);
                    sideSlotVertex4 = new LwPolylineVertex(minX, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex2 = new LwPolylineVertex(minX + tempParam.SlotSideThicknessExtend, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex3 = new LwPolylineVertex(minX + tempParam.SlotSideThicknessExtend, maxY - width);
                }
                //R角相关
                if (radius > 0.1)
                {
                    posnorRcorner = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(vert3, vert2, vert4);
                    posbackget = true;
                }
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.TOP)
            {
                //向上指的开槽（打孔面为底面）
                vert2 = new LwPolylineVertex(maxX, maxY);
                vert3 = new LwPolylineVertex(maxX, maxY - width);
                vert4 = new LwPolylineVertex(maxX - length - distanceYinner + distanceXinner, maxY - width);
                vert5 = new LwPolylineVertex(maxX - length, maxY - distanceY - pannelMaxOffset);//槽的最右上点
                vert1 = new LwPolylineVertex(maxX - length, maxY - pannelMaxOffset);
                if (sideSlotExtendExists)
                {
                    vert6 = new LwPolylineVertex(maxX, maxY);
                    sideSlotVertex1 = new LwPolylineVertex(maxX - tempParam.SlotSideThicknessExtend, maxY);
                    sideSlotVertex4 = new LwPolylineVertex(maxX, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex2 = new LwPolylineVertex(maxX - tempParam.SlotSideThicknessExtend, maxY - tempParam.SlotSideLengthExtend);
                    sideSlotVertex3 = new LwPolylineVertex(maxX - tempParam.SlotSideThicknessExtend, maxY - width);
                }
                //R角相关
                if (radius > 0.1)
                {
                    // The foot of the slant, vert4, is the corner to round, lying between vert3
                    // and vert5.
                    posnorRcorner = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(vert4, vert3, vert5);
                    posbackget = true;
                }
            }
            // Only the extension rectangle is returned, closed by repeating vert6.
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
                if (pannelMaxOffset == 0f)
                {
                    // Without a chamfer the extension detour is inserted where the floor meets the
                    // panel side, and its order differs by face so that the walk along the outline
                    // stays continuous.
                    if (sideSlotExtendExists)
                    {
                        // For ordering, LEFT is grouped with BOTTOM and RIGHT with TOP, although
                        // points are only placed for BOTTOM and TOP.
                        if ((tempParam.ArrowFace == OperatePlaneFlags.BOTTOM) || (tempParam.ArrowFace == OperatePlaneFlags.LEFT))
                        {
                            if (distanceY > 0)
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
                            vertexes.Add(vert2);
                            vertexes.Add(vert3);
                            vertexes.Add(sideSlotVertex4);
                            vertexes.Add(sideSlotVertex2);
                            vertexes.Add(sideSlotVertex3);
                            vertexes.Add(vert4);
                            vertexes.Add(vert5);
                            if (distanceY > 0)
                                vertexes.Add(vert1);
                        }
                    }
                    else
                    {
                        if ((tempParam.ArrowFace == OperatePlaneFlags.BOTTOM) || (tempParam.ArrowFace == OperatePlaneFlags.LEFT))
                        {
                            if (distanceY > 0)
                                vertexes.Add(vert1);
                            vertexes.Add(vert2);
                            vertexes.Add(vert3);
                            vertexes.Add(vert4);
                            vertexes.Add(vert5);
                        }
                        else
                        {
                            vertexes.Add(vert2);
                            vertexes.Add(vert3);
                            vertexes.Add(vert4);
                            vertexes.Add(vert5);
                            if (distanceY > 0)
                                vertexes.Add(vert1);
                        }
                    }
                    // The closing point copies whichever point came first, which is vert1 or vert2
                    // depending on distanceY.
                    vertexes.Add(new LwPolylineVertex(vertexes[0].Position.X, vertexes[0].Position.Y));//同时返回起点,方便字符串的解析
                }
                else if (pannelMaxOffset > 0)//上边有倒角
                {
                    // With a chamfer, TOP and RIGHT start at the panel corner and append vEx4 and
                    // vEx3 before closing there. The other faces start at vEx1 and vEx2 and close
                    // on vEx1.
                    if ((tempParam.ArrowFace == OperatePlaneFlags.RIGHT) || (tempParam.ArrowFace == OperatePlaneFlags.TOP))
                    {
                        vertexes.Add(vert2);
                        vertexes.Add(vert3);

                        if (sideSlotExtendExists)
                        {
                            vertexes.Add(sideSlotVertex4);
                            vertexes.Add(sideSlotVertex2);
                            vertexes.Add(sideSlotVertex3);
                        }

                        vertexes.Add(vert4);
                        vertexes.Add(vert5);
                        if (distanceY > 0)
                            vertexes.Add(vert1);

                        vertexes.Add(vEx4);
                        vertexes.Add(vEx3);
                        vertexes.Add(new LwPolylineVertex(vert2.Position.X, vert2.Position.Y));//同时返回起点,方便字符串的解析
                    }
                    else
                    {
                        vertexes.Add(vEx1);
                        vertexes.Add(vEx2);
                        if (distanceY > 0)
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
                        vertexes.Add(new LwPolylineVertex(vEx1.Position.X, vEx1.Position.Y));//同时返回起点,方便字符串的解析
                    }
                }
                //插入圆角
                if (radius > 0.1)
                    ParamToDoorHandle.InsertRCorner(vertexes, posnorRcorner, posbackget, radius);
            }

            else if (handleVertexType == HandleViewType.TopCenterView)//打孔面(顶视图的话都是按照开向外来的)
            {
                // The offset is 0 in this view because GetSideSlotInfo is skipped, so no chamfer
                // points appear; vert1 is still listed only when distanceY > 0.
                if ((tempParam.ArrowFace == OperatePlaneFlags.BOTTOM) || (tempParam.ArrowFace == OperatePlaneFlags.LEFT))
                {
                    if (distanceY > 0)
                        vertexes.Add(vert1);
                    vertexes.Add(vert2);
                    vertexes.Add(vert3);
                    vertexes.Add(vert4);
                    vertexes.Add(vert5);
                }
                else
                {
                    vertexes.Add(vert2);
                    vertexes.Add(vert3);
                    vertexes.Add(vert4);
                    vertexes.Add(vert5);
                    if (distanceY > 0)
                        vertexes.Add(vert1);
                }

                vertexes.Add(new LwPolylineVertex(vertexes[0].Position.X, vertexes[0].Position.Y));//同时返回起点,方便字符串的解析

                //插入圆角
                if (radius > 0.1)
                    ParamToDoorHandle.InsertRCorner(vertexes, posnorRcorner, posbackget, radius);
            }
            else if (handleVertexType == HandleViewType.FrontTopView)//正面
            {
                //123截过来以后要处理写顺序
                if ((tempParam.ArrowFace == OperatePlaneFlags.RIGHT) || (tempParam.ArrowFace == OperatePlaneFlags.TOP))
                {
                    if (distanceY > 0)
                        vertexes.Add(vert1);
                    vertexes.Add(vert5);
                    vertexes.Add(vert4);
                    vertexes.Add(vert3);
                    if (radius > 0.1)
                    {
                        posbackget = !posbackget;
                        posnorRcorner = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(vert4, vert5, vert3);
                    }
                }
                else
                {
                    // The other faces stop at the floor end vert4 without returning to the panel
                    // corner.
                    if (distanceY > 0)
                        vertexes.Add(vert1);
                    vertexes.Add(vert2);
                    vertexes.Add(vert3);
                    vertexes.Add(vert4);
                }
                //插入圆角
                if (radius > 0.1)
                    ParamToDoorHandle.InsertRCorner(vertexes, posnorRcorner, posbackget, radius);
            }
            return vertexes;
        }
    }
}
