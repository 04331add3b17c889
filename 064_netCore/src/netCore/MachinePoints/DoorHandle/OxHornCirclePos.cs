using System;
using System.Collections.Generic;
using System.Linq;
using netCore.ParamHelper;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// 钩弧型 
    /// </summary>
    public class OxHornCirclePos : BaseHandlePos
    {
        /// <summary>
        /// Traces one pocket whose end arcs use radius i1 and whose bottom lies at depth i2 below
        /// MaxY, between specialDistanceX and specialDistanceX + specialLength from the chosen
        /// panel edge. The result is empty for 立式三轴 when the inner-slot test fails, and for any
        /// handleVertexType other than LeftView, TopView or RightView, because none of the final
        /// branches adds points then.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> list = new List<LwPolylineVertex>();
            // Length of the cut along X and its start offset from the panel edge; the 立式三轴 branch
            // may shorten the length and move the start inward before any vertex is placed.
            double specialLength = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            double slotD = 0;
            double i1 = tempParam.Radius;
            // A Radius of exactly zero becomes 0.1, so the radius handed to the corner rounding
            // and the divisions by i1 below do not get a zero from it.
            if (i1 == 0) i1 = 0.1;
            // i2 is the bottom depth. It equals the radius unless ArcSpecialNoQurant takes
            // DistanceY instead, which yields the three cases i2 == i1, i2 > i1 and i2 < i1
            // handled below.
            double i2 = i1;
            //优化Y偏置设置
            if (tempParam.ArcSpecialNoQurant) i2 = tempParam.DistanceY;
            // Slot vertices are filled only when GetSideSlotInfo reports a positive depth, and are
            // read only by the LeftView branch when slotD is not zero.
            LwPolylineVertex slotVertex1 = new LwPolylineVertex();     //外锣槽起始点
            LwPolylineVertex slotVertex2 = new LwPolylineVertex();     //外锣槽左线终止点
            LwPolylineVertex slotVertex3 = new LwPolylineVertex();     //内锣槽右线起始点
            LwPolylineVertex slotVertex4 = new LwPolylineVertex();     //内锣槽终止点
            CornerDirection cornerDirection = CornerDirection.LD_RU;
            double b1 = 0;
            // For 立式三轴 no side slot is queried, so slotD stays 0. Instead the pocket is offset
            // inward by InnerSlotWidth on every side, which needs a cut that is not through and a
            // width above 0 and below both i1 and i2.
            if (styleEnum == MachineStyleEnum.立式三轴)
            {
                if (!tempParam.CutThrough && tempParam.InnerSlotWidth > 0 && tempParam.InnerSlotWidth < i1 && tempParam.InnerSlotWidth < i2)
                {
                    // Example: specialLength 100, specialDistanceX 50, Radius 20 and
                    // InnerSlotWidth 5 give specialLength 90, specialDistanceX 55 and i1 = i2 =
                    // 15. The centre stays at 100 from the edge, and the pocket loses 5 at each
                    // end and at the bottom.
                    specialLength -= tempParam.InnerSlotWidth * 2;
                    specialDistanceX += tempParam.InnerSlotWidth;
                    i1 -= tempParam.InnerSlotWidth;
                    i2 = i1;
                    // With ArcSpecialNoQurant the depth becomes DistanceY less the same width,
                    // rather than the reduced radius.
                    if (tempParam.ArcSpecialNoQurant) i2 = tempParam.DistanceY - tempParam.InnerSlotWidth;
                }
                else
                {
                    // Any other 立式三轴 case yields no profile at all.
                    return new List<LwPolylineVertex>();
                }
            }
            else
            {
                // TopView never asks for the side slot, so its slotD is always 0 and its outline
                // is built without slot vertices.
                if (handleVertexType != HandleViewType.TopView)
                {
                    Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tuple =
                        GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                    slotD = tuple.Item1;
                    if (slotD > 0)
                    {
                        slotVertex1 = tuple.Item2;
                        slotVertex2 = tuple.Item3;
                        slotVertex3 = tuple.Item4;
                        slotVertex4 = tuple.Item5;
                    }
                }
            }
            cornerDirection = CornerDirection.LD_RU;
            b1 = 0;
            
            // b1 is the inward shift of vertex2 and vertex5 along the slot line at depth slotD,
            // and it stays 0 without a slot. Requiring slotD < i2 keeps every Asin and Acos
            // argument in the branches below under 1.
            if (slotD > 0 && i2 > 0 && i1 > 0 && i2 > slotD)
            {
                //slotD是在外锣槽基础上往走刀方向阺的宽度，槽的宽度一定要小于走刀
                if (i2 == i1)
                {
                    if (i1 > 0)
                    {
                        // slotD·tan(asin(slotD/i1)/2) equals i1 − √(i1² − slotD²). Example: i1 10
                        // and slotD 5 give asin 30°, tan 15° ≈ 0.268 and b1 ≈ 1.34, matching 10 −
                        // 8.66.
                        b1 = slotD * Math.Tan(Math.Asin(slotD / i1) * 0.5); //=====移动之前的距离
                    }
                    else
                    {
                        b1 = 0;
                    }
                }
                else if (i2 > i1)
                {
                    // like如果离Y大于 走刀D + 外槽宽度，就简化计算，而不用计算移动后的点坐标
                    if (i2 - i1 > slotD)
                    {
                        //优化Y偏移
                        b1 = 0;
                    }
                    else
                    {
                        // Only the slot depth beyond i2 − i1 enters the same formula, and sd1 lies
                        // between 0 and i1 here. Example: i1 10, i2 12 and slotD 7 give sd1 5 and
                        // b1 ≈ 1.34.
                        double sd1 = (slotD - (i2 - i1));
                        b1 = sd1 * Math.Tan(Math.Asin(sd1 / i1) * 0.5);
                    }
                }
                else if (i2 < i1)
                {
                    // b1 is √(i2(2·i1 − i2)) minus i1·sin(k1), where cos k1 = (i1 − i2 +
                    // slotD)/i1. These are half-chords of a radius-i1 circle at distances i1 − i2
                    // and i1 − i2 + slotD from its centre. Example: i1 10, i2 6 and slotD 2 give
                    // √84 ≈ 9.165 minus 8, so b1 ≈ 1.165.
                    double k1 = Math.Acos((i1 - i2 + slotD) / i1);
                    b1 = Math.Sqrt(i2 * (2 * i1 - i2)) - i1 * Math.Sin(k1);
                }
            }

            //'----初始化点----
            LwPolylineVertex vertex1 = new LwPolylineVertex();        //左
            LwPolylineVertex vertex2 = new LwPolylineVertex();        //左上
            LwPolylineVertex vertex3 = new LwPolylineVertex();        //上
            LwPolylineVertex vertex4 = new LwPolylineVertex();        //右上
            LwPolylineVertex vertex5 = new LwPolylineVertex();        //右
            LwPolylineVertex vertex6 = new LwPolylineVertex();        //右下

            //'记录挖月牙区域
            double wq = i1;

            if (i2 < i1) wq = Math.Sqrt(i2 * (2 * i1 - i2));  //'十字铣两圆相切

            //'----计算正常片位点----.
            cornerDirection = CornerDirection.RD_LU;
            // LeftToRight measures the cut rightwards from minX + specialDistanceX. Every other
            // ArrowFace mirrors it leftwards from maxX − specialDistanceX. All Y values are depths
            // below maxY.
            if (tempParam.ArrowFace == OperatePlaneFlags.LeftToRight)
            {
                if (i2 > i1)
                {
                    // When the straight wall (i2 - i1) is deeper than the slot, vertical wall
                    // points vertex1/vertex6 are used and b1 is not needed. vertex1 and vertex6
                    // are set in both branches below, and they are only added when i2 > i1.
                    if (i2 - i1 > slotD)    //'如果离Y大于 走刀D + 外槽宽度，就简化计算
                    {
                        // When the slot stays above the wall, vertex1→vertex2 runs down the right
                        // end to depth i2 − i1, vertex3 and vertex4 sit i1 in from each end at
                        // depth i2, and vertex5→vertex6 climbs the left end back to slotD.
                        vertex1 = new LwPolylineVertex(minX + specialDistanceX + specialLength, maxY - slotD);
                        vertex2 = new LwPolylineVertex(minX + specialDistanceX + specialLength, maxY - (i2 - i1));
                        vertex3 = new LwPolylineVertex(minX + specialDistanceX + specialLength - i1, maxY - i2);
                        vertex4 = new LwPolylineVertex(minX + specialDistanceX + i1, maxY - i2);
                        vertex5 = new LwPolylineVertex(minX + specialDistanceX, maxY - (i2 - i1));
                        vertex6 = new LwPolylineVertex(minX + specialDistanceX, maxY - slotD);
                    }
                    else
                    {
                        // When the slot reaches below depth i2 − i1, vertex2 and vertex5 move b1
                        // inward along the slot line, and vertex1 and vertex6 share their depth.
                        vertex1 = new LwPolylineVertex(minX + specialDistanceX + specialLength, maxY - slotD);
                        vertex2 = new LwPolylineVertex(minX + specialDistanceX + specialLength - b1, maxY - slotD);
                        vertex3 = new LwPolylineVertex(minX + specialDistanceX + specialLength - i1, maxY - i2);
                        vertex4 = new LwPolylineVertex(minX + specialDistanceX + i1, maxY - i2);
                        vertex5 = new LwPolylineVertex(minX + specialDistanceX + b1, maxY - slotD);
                        vertex6 = new LwPolylineVertex(minX + specialDistanceX, maxY - slotD);
                    }
                }
                else
                {
                    // With i2 ≤ i1, vertex1 and vertex6 keep their initial values. The sequences
                    // below add them only under i2 > i1, or under i2 − i1 > slotD when a slot
                    // exists.
                    vertex2 = new LwPolylineVertex(minX + specialDistanceX + specialLength - b1, maxY - slotD);
                    vertex3 = new LwPolylineVertex(minX + specialDistanceX + specialLength - wq, maxY - i2);
                    vertex4 = new LwPolylineVertex(minX + specialDistanceX + wq, maxY - i2);
                    vertex5 = new LwPolylineVertex(minX + specialDistanceX + b1, maxY - slotD);
                }
            }
            else
            {
                // Mirror of the branch above, measured from maxX with the same depths and insets.
                if (i2 > i1)
                {
                    if (i2 - i1 > slotD)
                    {
                        vertex1 = new LwPolylineVertex(maxX - specialDistanceX, maxY - slotD);
                        vertex2 = new LwPolylineVertex(maxX - specialDistanceX, maxY - (i2 - i1));
                        vertex3 = new LwPolylineVertex(maxX - specialDistanceX - i1, maxY - i2);
                        vertex4 = new LwPolylineVertex(maxX - specialDistanceX - specialLength + i1, maxY - i2);
                        vertex5 = new LwPolylineVertex(maxX - specialDistanceX - specialLength, maxY - (i2 - i1));
                        vertex6 = new LwPolylineVertex(maxX - specialDistanceX - specialLength, maxY - slotD);
                    }
                    else
                    {
                        vertex1 = new LwPolylineVertex(maxX - specialDistanceX, maxY - slotD);
                        vertex2 = new LwPolylineVertex(maxX - specialDistanceX - b1, maxY - slotD);
                        vertex3 = new LwPolylineVertex(maxX - specialDistanceX - i1, maxY - i2);
                        vertex4 = new LwPolylineVertex(maxX - specialDistanceX - specialLength + i1, maxY - i2);
                        vertex5 = new LwPolylineVertex(maxX - specialDistanceX - specialLength + b1, maxY - slotD);
                        vertex6 = new LwPolylineVertex(maxX - specialDistanceX - specialLength, maxY - slotD);
                    }
                }
                else
                {
                    vertex2 = new LwPolylineVertex(maxX - specialDistanceX - b1, maxY - slotD);
                    vertex3 = new LwPolylineVertex(maxX - specialDistanceX - wq, maxY - i2);
                    vertex4 = new LwPolylineVertex(maxX - specialDistanceX - specialLength + wq, maxY - i2);
                    vertex5 = new LwPolylineVertex(maxX - specialDistanceX - specialLength + b1, maxY - slotD);
                }
            }

            //'----点序列----    
            if (handleVertexType == HandleViewType.LeftView)
            {
                // Without a side slot, which is always the case for 立式三轴, the outline is just the
                // pocket, closed by a new vertex placed at the first point's position.
                if (slotD == 0)
                {
                    //槽宽度为零
                    if (i2 > i1) list.Add(vertex1);
                    list.Add(vertex2);
                    list.Add(vertex3);
                    list.Add(vertex4);
                    list.Add(vertex5);
                    if (i2 > i1) list.Add(vertex6);
                    list.Add(new LwPolylineVertex(list[0].Position.X, list[0].Position.Y));
                }
                else
                {
                    // With a slot, slotVertex1 and slotVertex2 lead into the pocket and
                    // slotVertex4 then slotVertex3 lead out. vertex1 and vertex6 join only when
                    // the slot lies above the straight wall.
                    list.Add(slotVertex1);
                    list.Add(slotVertex2);
                    if (i2 - i1 > slotD) list.Add(vertex1);
                    list.Add(vertex2);
                    list.Add(vertex3);
                    list.Add(vertex4);
                    list.Add(vertex5);
                    if (i2 - i1 > slotD) list.Add(vertex6);
                    list.Add(slotVertex4);
                    list.Add(slotVertex3);
                    list.Add(new LwPolylineVertex(list[0].Position.X, list[0].Position.Y));
                }

                // The corners are handed over only after the list holds every point, since the
                // list itself is passed and no return value is read. vertex2 and vertex4 are the
                // points given, each with radius i1.
                CMathHelper.ChangeRCornerToVertexes(list, vertex2, i1, cornerDirection);
                CMathHelper.ChangeRCornerToVertexes(list, vertex4, i1, cornerDirection);
            }
            else if (handleVertexType == HandleViewType.TopView)
            {
                //===设计图绘制图形点为列表==
                if (i2 > i1) list.Add(vertex1);
                // TopView uses the same closed sequence as the slot-free LeftView case.
                list.Add(vertex2);
                list.Add(vertex3);
                list.Add(vertex4);
                list.Add(vertex5);
                if (i2 > i1) list.Add(vertex6);
                list.Add(new LwPolylineVertex(list[0].Position.X,list[0].Position.Y));
               
                CMathHelper.ChangeRCornerToVertexes(list, vertex2, i1, cornerDirection);
                CMathHelper.ChangeRCornerToVertexes(list, vertex4, i1, cornerDirection);
                
            }
            else if (handleVertexType == HandleViewType.RightView)
            {
                // RightView uses the same sequence but adds no closing point.
                if (i2 > i1) list.Add(vertex1);
                list.Add(vertex2);
                list.Add(vertex3);
                list.Add(vertex4);
                list.Add(vertex5);
                if (i2 > i1) list.Add(vertex6);
                CMathHelper.ChangeRCornerToVertexes(list, vertex2, i1, cornerDirection);
                CMathHelper.ChangeRCornerToVertexes(list, vertex4, i1, cornerDirection);
              
            }
            return list;
        }
    }

    /// <summary>
    /// 钩圆弧型 
    /// </summary>
    public class OxHornLineCirclePos : BaseHandlePos
    {
        /// <summary>
        /// Traces a pocket with vertical ends and a flat bottom at depth nl_r2 = Radius + Width.
        /// The bottom corners are rounded with radius nl_r, and each top corner can get an outward
        /// arc of radius Radius2. There is no 立式三轴 case here, and styleEnum is only passed on to
        /// GetSideSlotInfo.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> list = new List<LwPolylineVertex>();
            double specialLength = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            double slotD = 0;
            
            LwPolylineVertex slotVertex1 = new LwPolylineVertex();     //外锣槽起始点
            LwPolylineVertex slotVertex2 = new LwPolylineVertex();     //外锣槽左线终止点
            LwPolylineVertex slotVertex3 = new LwPolylineVertex();     //内锣槽右线起始点
            LwPolylineVertex slotVertex4 = new LwPolylineVertex();     //内锣槽终止点

            // TopView skips the side-slot query, so slotD stays 0 there.
            if (handleVertexType != HandleViewType.TopView)
            {
                Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tuple =
                    GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                slotD = tuple.Item1;
                if (slotD > 0)
                {
                    slotVertex1 = tuple.Item2;
                    slotVertex2 = tuple.Item3;
                    slotVertex3 = tuple.Item4;
                    slotVertex4 = tuple.Item5;
                }
            }

            double nl_width = tempParam.Width;
            double nl_r = tempParam.Radius;
            double nl_r1 = tempParam.Radius2;
            // 特殊类型，轨道参数
            if (nl_width < 0.00005 && nl_r > 0.1)
            {
                // 通孔模式
                nl_width = 0.1;
                // A Width of effectively zero with a real radius becomes 0.1 of width and 0.1 less
                // radius. This keeps nl_r2 at the original depth while point_4 stays above
                // point_10. Example: Width 0 and Radius 8 give nl_width 0.1, nl_r 7.9 and nl_r2 8.
                nl_r = nl_r - 0.1;
            }
            // A zero radius becomes 0.1. The bottom-corner InsertRCorner calls run only for nl_r >
            // 0.1, so in this case those corners are left sharp.
            if (nl_r == 0)
            {
                // 常规
                nl_r = 0.1;
            }
            // nl_r2 is the bottom depth. point_4 and point_7 sit nl_r above it, where the bottom
            // rounding begins.
            double nl_r2 = nl_r + nl_width;
            // 暂时存放过渡
            double adjX = 0;
            double adjY = 0;
            double adjX1 = 0;
            double adjY1 = 0;
            // adjX and adjY place point_1 and point_12 where the slot line at depth slotD meets
            // the Radius2 circle. adjX1 and adjY1 place the corner points point_2 and point_9. All
            // four stay 0 when Radius2 is not positive or the slot removes the arc.
            if (nl_r1 > 0)
            {
                // A slot at least as deep as the middle radius removes that radius completely. Otherwise
                // the arc start moves to where it meets the slot line at depth slotD.
                if (slotD >= nl_r1)
                {
                    //槽大于中圆设置为0
                    nl_r1 = 0;
                }
                else
                {
                    //X调整为常规调整 + 外槽调整
                    adjX = Math.Sqrt(2 * nl_r1 * slotD - slotD * slotD); //原 外槽斜线和实际槽线的交点
                    //Y方向的调整值
                    adjY = slotD;
                    // point_1 and point_3 both lie on the circle of radius Radius2 centred Radius2
                    // outside the end and Radius2 below maxY, and point_2 is where the tangents at
                    // those two points meet. The denominator is positive because slotD < Radius2.
                    // Example: Radius2 10 and slotD 2 give adjX = √36 = 6 and adjY1 = 2 + (8·(−4)
                    // + 20·4)/16 = 5. Without a slot, all adjustments are 0 and point_2 is the top
                    // corner.
                    adjX1 = nl_r1;
                    adjY1 = adjY + ((slotD + adjX) * (slotD - adjX) + 2 * nl_r1 * (adjX - slotD)) / (2 * (nl_r1 - slotD));
                }
            }
            // 2矩形框 形成三角挖月区域
            LwPolylineVertex point_1 = new LwPolylineVertex();     //铣
            LwPolylineVertex point_2 = new LwPolylineVertex();
            LwPolylineVertex point_3 = new LwPolylineVertex();
            LwPolylineVertex point_4 = new LwPolylineVertex();
            LwPolylineVertex point_5 = new LwPolylineVertex();
            LwPolylineVertex point_6 = new LwPolylineVertex();
            LwPolylineVertex point_7 = new LwPolylineVertex();
            LwPolylineVertex point_8 = new LwPolylineVertex();
            LwPolylineVertex point_9 = new LwPolylineVertex();
            LwPolylineVertex point_10 = new LwPolylineVertex();
            LwPolylineVertex point_11 = new LwPolylineVertex();
            LwPolylineVertex point_12 = new LwPolylineVertex();
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> circleR1left = null;
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> circleR1right = null;
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> circle0R2left = null;
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> circle0R2right = null;
            if (tempParam.ArrowFace == OperatePlaneFlags.LeftToRight)
            {
                // Seen from the right end of a LeftToRight cut, point_1 to point_3 form the right
                // top arc, point_4→point_10→point_5 the bottom-right corner,
                // point_6→point_11→point_7 the bottom-left one, and point_8, point_9 and point_12
                // the left top arc mirroring the right.
                point_1 = new LwPolylineVertex(minX + specialDistanceX + specialLength + nl_r1 - adjX, maxY - adjY);
                point_2 = new LwPolylineVertex(minX + specialDistanceX + specialLength + nl_r1 - adjX1, maxY - adjY1);
                // Math.Max puts point_3 and point_8 on the slot line when the top arcs were
                // dropped because slotD ≥ Radius2.
                point_3 = new LwPolylineVertex(minX + specialDistanceX + specialLength, maxY - Math.Max(slotD, nl_r1));
                point_4 = new LwPolylineVertex(minX + specialDistanceX + specialLength, maxY - nl_width);
                point_10 = new LwPolylineVertex(minX + specialDistanceX + specialLength, maxY - nl_r2);
                point_5 = new LwPolylineVertex(minX + specialDistanceX + specialLength - nl_r, maxY - nl_r2);
                point_6 = new LwPolylineVertex(minX + specialDistanceX + nl_r, maxY - nl_r2);
                point_11 = new LwPolylineVertex(minX + specialDistanceX, maxY - nl_r2);
                point_7 = new LwPolylineVertex(minX + specialDistanceX, maxY - nl_width);
                point_8 = new LwPolylineVertex(minX + specialDistanceX, maxY - Math.Max(slotD, nl_r1));
                point_9 = new LwPolylineVertex(minX + specialDistanceX - nl_r1 + adjX1, maxY - adjY1);
                point_12 = new LwPolylineVertex(minX + specialDistanceX - nl_r1 + adjX, maxY - adjY);
            }
            else
            {
                // Same layout, measured from maxX − specialDistanceX, with the cut running
                // leftwards from there by specialLength.
                point_1 = new LwPolylineVertex(maxX - specialDistanceX + nl_r1 - adjX, maxY - adjY);
                point_2 = new LwPolylineVertex(maxX - specialDistanceX + nl_r1 - adjX1, maxY - adjY1);
                point_3 = new LwPolylineVertex(maxX - specialDistanceX, maxY - Math.Max(slotD, nl_r1));
                point_4 = new LwPolylineVertex(maxX - specialDistanceX, maxY - nl_width);
                point_10 = new LwPolylineVertex(maxX - specialDistanceX, maxY - nl_r2);
                point_5 = new LwPolylineVertex(maxX - specialDistanceX - nl_r, maxY - nl_r2);
                point_6 = new LwPolylineVertex(maxX - specialDistanceX - specialLength + nl_r, maxY - nl_r2);
                point_11 = new LwPolylineVertex(maxX - specialDistanceX - specialLength, maxY - nl_r2);
                point_7 = new LwPolylineVertex(maxX - specialDistanceX - specialLength, maxY - nl_width);
                point_8 = new LwPolylineVertex(maxX - specialDistanceX - specialLength, maxY - Math.Max(slotD, nl_r1));
                point_9 = new LwPolylineVertex(maxX - specialDistanceX - specialLength - nl_r1 + adjX1, maxY - adjY1);
                point_12 = new LwPolylineVertex(maxX - specialDistanceX - specialLength - nl_r1 + adjX, maxY - adjY);
            }
            // Each tuple lists the corner point first and its two neighbours on the path after it.
            // The bottom pairs are built only when nl_r exceeds 0.1, and the top pairs tie point_2
            // to point_1 and point_3, and point_9 to point_8 and point_12.
            if (nl_r > 0.1) //如果有长孔参数下，能满足两个半圆相切时，存在两个封闭的半圆。
            {
                //画弧转角用到的三点 point_10, point_4, point_5
                circle0R2left = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point_10, point_4, point_5);
                //画弧转角用到的三点 point_11, point_6, point_7
                circle0R2right = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point_11, point_6, point_7);
            }
            if (nl_r1 > 0.1)//只要中圆存在，就有1项======
            {
                //画弧转角用到的三点 point_2, point_1, point_3
                circleR1left = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point_2, point_1, point_3);
                //画弧转角用到的三点 point_9, point_8, point_12
                circleR1right = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point_9, point_8, point_12);
            }

            // The bottom corners use isClockWise and the top arcs the opposite turn, because the
            // path turns one way at point_2 and point_9 and the other way at point_10 and
            // point_11.
            bool isClockWise = true;
            if (handleVertexType == HandleViewType.LeftView)
            {
                // Without a slot, the path runs from point_1 to point_12 and closes on list[0].
                // The top-arc points join only when nl_r1 is still positive.
                if (slotD == 0)
                {
                    //中圆的存在性
                    if (nl_r1 > 0)
                    {
                        list.Add(point_1);
                        list.Add(point_2);
                    }
                    list.Add(point_3);
                    list.Add(point_4);
                    list.Add(point_10);
                    list.Add(point_5);
                    list.Add(point_6);
                    list.Add(point_11);
                    list.Add(point_7);
                    list.Add(point_8);
                    if (nl_r1 > 0)
                    {
                        list.Add(point_9);
                        list.Add(point_12);
                    }
                    list.Add(list[0]);

                }
                else
                {
                    // With a slot, slotVertex1 and slotVertex2 lead into the pocket, and
                    // slotVertex4 then slotVertex3 lead out before the path closes on the first
                    // point.
                    list.Add(slotVertex1);//start
                    list.Add(slotVertex2);
                    if (nl_r1 > 0)
                    {
                        list.Add(point_1);
                        list.Add(point_2);
                    }
                    list.Add(point_3);
                    list.Add(point_4);
                    list.Add(point_10);
                    list.Add(point_5);
                    list.Add(point_6);
                    list.Add(point_11);
                    list.Add(point_7);
                    list.Add(point_8);
                    if (nl_r1 > 0)
                    {
                        list.Add(point_9);
                        list.Add(point_12);
                    }
                    list.Add(slotVertex4);
                    list.Add(slotVertex3);
                    list.Add(list[0]);//闭合
                }


                // Rounding runs only after the whole path, closing point included, is in the list.
                // Each call gets the list itself, and no result is read.
                if (nl_r > 0.1)
                {
                    
                    ParamToDoorHandle.InsertRCorner(list, circle0R2left, isClockWise, nl_r);
                    ParamToDoorHandle.InsertRCorner(list, circle0R2right, isClockWise, nl_r);
                }
                if (nl_r1 > 0)
                {
                    ParamToDoorHandle.InsertRCorner(list, circleR1left, !isClockWise, nl_r1);
                    ParamToDoorHandle.InsertRCorner(list, circleR1right, !isClockWise, nl_r1);
                }
            }
            else if (handleVertexType == HandleViewType.TopView)
            {
                // TopView has slotD 0, so this is the slot-free LeftView sequence with the same
                // roundings.
                if (nl_r1 > 0)
                {
                    list.Add(point_1);
                    list.Add(point_2);
                }
                list.Add(point_3);
                list.Add(point_4);
                list.Add(point_10);
                list.Add(point_5);
                list.Add(point_6);
                list.Add(point_11);
                list.Add(point_7);
                list.Add(point_8);
                
                if (nl_r1 > 0)
                {
                    list.Add(point_9);
                    list.Add(point_12);
                }
                list.Add(list[0]);//闭合
                if (nl_r > 0.1)
                {
                    ParamToDoorHandle.InsertRCorner(list, circle0R2left, isClockWise, nl_r);
                    ParamToDoorHandle.InsertRCorner(list, circle0R2right, isClockWise, nl_r);
                }
                if (nl_r1 > 0)
                {
                    ParamToDoorHandle.InsertRCorner(list,circleR1left, !isClockWise, nl_r1);
                    ParamToDoorHandle.InsertRCorner(list,circleR1right, !isClockWise, nl_r1);
                }
            }
            else if (handleVertexType == HandleViewType.RightView)
            {
                // RightView builds the same path but leaves it open.
                if (nl_r1 > 0)
                {
                    list.Add(point_1);
                    list.Add(point_2);
                }
                list.Add(point_3);
                list.Add(point_4);
                list.Add(point_10);
                list.Add(point_5);
                list.Add(point_6);
                list.Add(point_11);
                list.Add(point_7);
                list.Add(point_8);
                if (nl_r1 > 0)
                {
                    list.Add(point_9);
                    list.Add(point_12);
                }
                if (nl_r > 0.1)
                {
                    ParamToDoorHandle.InsertRCorner(list, circle0R2left, isClockWise, nl_r);
                    ParamToDoorHandle.InsertRCorner(list, circle0R2right, isClockWise, nl_r);
                }
                if (nl_r1 > 0)
                {
                    ParamToDoorHandle.InsertRCorner(list,circleR1left, !isClockWise, nl_r1);
                    ParamToDoorHandle.InsertRCorner(list,circleR1right, !isClockWise, nl_r1);
                }
            }

            return list;
        }
    }

    /// <summary>
    /// 钩直线型 
    /// </summary>
    public class OxHornPos : BaseHandlePos
    {
        /// <summary>
        /// Traces a pocket whose sides slant at SideAngle down to a flat bottom at depth Width. The
        /// bottom corners can be rounded with Radius, and the corners where the sides meet the top
        /// or slot line can be rounded with Radius2. RadiusForDistanceY chooses between the Radius2
        /// top arcs and a vertical run down to DistanceY before the slant.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> list = new List<LwPolylineVertex>();
            double specialLength = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            double slotD = 0;
            
            LwPolylineVertex slotVertex1 = new LwPolylineVertex();     //外锣槽起始点
            LwPolylineVertex slotVertex2 = new LwPolylineVertex();     //外锣槽左线终止点
            LwPolylineVertex slotVertex3 = new LwPolylineVertex();     //内锣槽右线起始点
            LwPolylineVertex slotVertex4 = new LwPolylineVertex();     //内锣槽终止点

            if (handleVertexType != HandleViewType.TopView)
            {
                Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tuple = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                slotD = tuple.Item1;
                if (slotD > 0)
                {
                    slotVertex1 = tuple.Item2;
                    slotVertex2 = tuple.Item3;
                    slotVertex3 = tuple.Item4;
                    slotVertex4 = tuple.Item5;
                }
            }

            //参数定义
            double nl_elhtangle = tempParam.SideAngle;
            double nl_width = tempParam.Width;
            double nl_r = tempParam.Radius;
            // angle is SideAngle in radians and feeds every tan and sin below.
            double angle = tempParam.SideAngle * Math.PI / 180;
            //设置边界
            double wq = 0;
            // wq is the horizontal run of a side over the full depth Width: Width 10 gives 10 at
            // 45° and about 5.77 at 60°. It stays 0 when SideAngle is not strictly between 0 and
            // 90.
            if (nl_elhtangle > 0 && nl_elhtangle < 90)
            {
                wq = nl_width / Math.Tan(angle);
            }
            // This caps the run so the two sides cannot cross. With specialLength 16 and wq 10 the
            // run becomes 7, leaving a bottom 2 long when b2 is 0.
            if (wq > specialLength * 0.5)
            {
                //路径边界小于十字铣宽度
                wq = specialLength * 0.5 - 1;
            }

            double b1 = 0;
            double b2 = 0;
            double c2 = 0;
            double x1 = 0;
            double y2 = 0;
            double bxh = 0;
            if (tempParam.RadiusForDistanceY)
            {
                //----------strart新增加走刀中圆参数----直线铣钩具--------
                c2 = tempParam.Radius2;
                //使中圆的走刀接近切线方向进刀
                x1 = c2 * Math.Tan(angle * 0.5);
                // x1 = Radius2·tan(angle/2) is the distance from the top corner vt3 to the arc's
                // start vt1, and bxh = x1·sin(angle) is how deep its tangent point lies on the
                // side. Example: Radius2 10 at 60° gives x1 ≈ 5.77 and bxh = 5.
                bxh = x1 * Math.Sin(angle);
                // The top arc is kept only if that depth is below Width. When the bottom is
                // rounded too, it must also be below Width less gg, which is the height the bottom
                // arc's tangent point takes on the same side.
                if (bxh < nl_width)
                {
                    //中圆走刀小于外槽宽度
                    if (nl_r > 0.1)
                    {
                        //走刀会影响到内圆部位
                        double gg = nl_r * Math.Tan(angle * 0.5) * Math.Sin(angle);
                        if (bxh < (nl_width - gg))
                        {
                            // Moving the cut inward by x1 at each end puts vt1 and vt8, which add
                            // x1 back, on the original ends. Example: specialLength 100,
                            // specialDistanceX 50 and x1 5 give 90 and 55, so vt1 lands at 55 + 90
                            // + 5 = 150 from minX.
                            specialLength = specialLength - x1 * 2;
                            specialDistanceX = specialDistanceX + x1;
                        }
                        else
                        {
                            //满足此条件，中孔半圆的走刀三角形在内锣的跳出宽度内，将不铣
                            x1 = 0;
                        }
                    }
                    else
                    {
                        {
                            // Same inward shift when the bottom corners are not rounded.
                            specialLength = specialLength - x1 * 2;
                            specialDistanceX = specialDistanceX + x1;
                        }
                    }
                }
                else
                {
                    //中圆走刀普遍大于钩槽，或干涉到内锣底部
                    x1 = 0;
                }
                //最后处理外锣槽对走刀的干涉情况
                if (x1 > 0 && bxh > 0 && slotD > 0)
                {
                    //外锣槽对半圆走刀的进刀影响
                    y2 = slotD / Math.Tan(angle);
                    // y2 is the side's horizontal run over the slot depth, which puts vt3 and vt6
                    // on the sides at the slot line. A slot deeper than bxh drops the top arc.
                    // Otherwise x1 shrinks by slotD/tan(angle/2). Example: x1 5.77 and bxh 5 at
                    // 60° with slotD 2 give y2 ≈ 1.15 and x1 ≈ 5.77 − 3.46 = 2.31.
                    if (slotD > bxh)
                    {
                        //走刀小于外锣槽，将不铣
                        x1 = 0;
                    }
                    else
                    {
                        //走刀大于外槽宽度时，在一定坐标位置决定是否走刀。
                        x1 = x1 - slotD / Math.Tan(angle * 0.5);
                        y2 = slotD / Math.Tan(angle);
                    }
                }
            }
            else
            {
                //以距离Y为奥准
                b1 = tempParam.DistanceY;
                // In DistanceY mode, the 锯床 style with ClearEdgeNeedLine 2 widens the cut instead.
                // It grows by DistanceY/tan(angle) at each end, then continues with b1 and b2 at
                // 0, so no vertical run is drawn. Example: DistanceY 5 at 45° adds 5 per end, 10
                // in all.
                if (styleEnum == MachineStyleEnum.锯床 && tempParam.ClearEdgeNeedLine == 2)
                {
                    //有参数时
                    if (b1 > 0.00005)
                    {
                        b2 = b1 / Math.Tan(angle);
                    }
                    //走刀参数加长直线铣长度
                    specialLength += b2 * 2;
                    specialDistanceX -= b2;
                    //走刀参数清零
                    b1 = 0;
                    b2 = 0;
                }
                else
                {
                    //距离Y有参数时
                    if (slotD >= b1)
                    {
                        //给外锣槽留下足够的距离Y
                        b1 = 0;
                        // When the slot is at least DistanceY deep, no vertical run remains. b1
                        // becomes 0, and vt3 and vt6 sit on the sides at the slot line, y2 in from
                        // each end.
                        y2 = slotD / Math.Tan(angle);
                    }
                    else
                    {
                        if (b1 > slotD)
                        {
                            // Otherwise each end drops vertically from the slot line to depth
                            // DistanceY, with b1 = DistanceY − slotD. b2, the run of a side over
                            // DistanceY, shifts vt4 and vt5 outward so the slant below keeps
                            // SideAngle. Example: Width 20, 45°, DistanceY 5 and no slot put vt3 5
                            // deep on the end and vt4 15 in and 20 deep, a 45° slope.
                            b2 = b1 / Math.Tan(angle);
                            b1 = b1 - slotD;
                        }
                        else if (b1 > 0.00005)
                        {
                            b2 = b1 / Math.Tan(angle);
                        }
                    }
                }
            }
            //以下为铣钩的核心代码（难点）
            LwPolylineVertex vt1 = new LwPolylineVertex();       //铣
            LwPolylineVertex vt2 = new LwPolylineVertex();
            LwPolylineVertex vt3 = new LwPolylineVertex();       //铣
            LwPolylineVertex vt4 = new LwPolylineVertex();       //铣
            LwPolylineVertex vt5 = new LwPolylineVertex();
            LwPolylineVertex vt6 = new LwPolylineVertex();
            LwPolylineVertex vt7 = new LwPolylineVertex();
            LwPolylineVertex vt8 = new LwPolylineVertex();
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> c2VertexLeft = null;
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> c2VertexRight = null;

            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> c1VertexLeft = null;
            Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> c1VertexRight = null;

            bool isClockWise = true;
            // Only LeftToRight and RightToLeft set vertices. Any other ArrowFace keeps the
            // vertices as first constructed.
            if (tempParam.ArrowFace == OperatePlaneFlags.LeftToRight)
            {
                // vt1 and vt8 are the top-arc start points, x1 beyond each end on the slot line.
                // vt2 and vt7 are the ends themselves at slot depth, vt3 and vt6 start each slant
                // at depth slotD + b1, and vt4 and vt5 are the bottom corners.
                vt1 = new LwPolylineVertex(minX + specialDistanceX + specialLength + x1, maxY - slotD);
                vt2 = new LwPolylineVertex(minX + specialDistanceX + specialLength, maxY - slotD);
                vt3 = new LwPolylineVertex(minX + specialDistanceX + specialLength - y2, maxY - slotD - b1);
                vt4 = new LwPolylineVertex(minX + specialDistanceX + specialLength + b2 - wq, maxY - nl_width);
                vt5 = new LwPolylineVertex(minX + specialDistanceX - b2 + wq, maxY - nl_width);
                vt6 = new LwPolylineVertex(minX + specialDistanceX + y2, maxY - slotD - b1);
                vt7 = new LwPolylineVertex(minX + specialDistanceX, maxY - slotD);
                vt8 = new LwPolylineVertex(minX + specialDistanceX - x1, maxY - slotD);
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.RightToLeft)
            {
                vt1 = new LwPolylineVertex(maxX - specialDistanceX + x1, maxY - slotD);
                vt2 = new LwPolylineVertex(maxX - specialDistanceX, maxY - slotD);
                vt3 = new LwPolylineVertex(maxX - specialDistanceX - y2, maxY - slotD - b1);
                vt4 = new LwPolylineVertex(maxX - specialDistanceX + b2 - wq, maxY - nl_width);
                vt5 = new LwPolylineVertex(maxX - specialDistanceX - specialLength - b2 + wq, maxY - nl_width);
                vt6 = new LwPolylineVertex(maxX - specialDistanceX - specialLength + y2, maxY - slotD - b1);
                vt7 = new LwPolylineVertex(maxX - specialDistanceX - specialLength, maxY - slotD);
                vt8 = new LwPolylineVertex(maxX - specialDistanceX - specialLength - x1, maxY - slotD);
            }
            // Each tuple names the corner first, then its two neighbours. The c1 tuples cover the
            // bottom corners vt4 and vt5, and the c2 tuples cover the top corners vt3 and vt6.
            if (nl_r > 0.1)
            {
                //画弧转角开始的位置用到锥体
                c1VertexLeft = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(vt4, vt3, vt5);
                c1VertexRight = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(vt5, vt4, vt6);
            }

            // Top corners are rounded only in the RadiusForDistanceY mode, since c2 is 0
            // otherwise, and only when x1 survived the checks above.
            if (c2 > 0.1 && x1 > 0)
            {
                //画弧转角开始的位置用到锥体
                c2VertexLeft = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(vt3, vt1, vt4);
                c2VertexRight = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(vt6, vt5, vt8);
            }
            // 效果图形====功能：创建数据列表
            if (handleVertexType == HandleViewType.LeftView)
            {
                if (slotD == 0)
                {
                    //切削宽度为0 不用切削
                    if (b1 > 0)
                    {
                        list.Add(vt2);
                    }
                    else if (x1 > 0)
                    {
                        list.Add(vt1);
                    }
                    list.Add(vt3);
                    list.Add(vt4);
                    list.Add(vt5);
                    list.Add(vt6);
                    if (b1 > 0)
                    {
                        list.Add(vt7);
                    }
                    else if (x1 > 0)
                    {
                        list.Add(vt8);
                    }
                    list.Add(new LwPolylineVertex(list[0].Position.X, list[0].Position.Y));
                }
                else
                {
                    list.Add(slotVertex1);
                    list.Add(slotVertex2);
                    if (b1 > 0)
                    {
                        list.Add(vt2);
                    }
                    else if (x1 > 0)
                    {
                        list.Add(vt1);
                    }
                    list.Add(vt3);
                    list.Add(vt4);
                    list.Add(vt5);
                    list.Add(vt6);
                    if (b1 > 0)
                    {
                        list.Add(vt7);
                    }
                    else if (x1 > 0)
                    {
                        list.Add(vt8);
                    }
                    list.Add(slotVertex4);
                    list.Add(slotVertex3);
                    list.Add(new LwPolylineVertex(list[0].Position.X, list[0].Position.Y));
                }
            }
            else if (handleVertexType == HandleViewType.TopView)
            {
                // TopView has slotD 0 and uses the closed slot-free sequence.
                if (b1 > 0)
                {
                    list.Add(vt2);
                }
                else if (x1 > 0)
                {
                    list.Add(vt1);
                }
                list.Add(vt3);
                list.Add(vt4);
                list.Add(vt5);
                list.Add(vt6);
                if (b1 > 0)
                {
                    list.Add(vt7);
                }
                else if (x1 > 0)
                {
                    list.Add(vt8);
                }
                list.Add(new LwPolylineVertex(list[0].Position.X, list[0].Position.Y));
            }
            else if (handleVertexType == HandleViewType.RightView)
            {
                // RightView uses the same sequence with no closing point.
                if (b1 > 0)
                {
                    list.Add(vt2);
                }
                else if (x1 > 0)
                {
                    list.Add(vt1);
                }
                list.Add(vt3);
                list.Add(vt4);
                list.Add(vt5);
                list.Add(vt6);
                if (b1 > 0)
                {
                    list.Add(vt7);
                }
                else if (x1 > 0)
                {
                    list.Add(vt8);
                }
            }
            //===没有R边，所有圆弧都是为零。
            if (nl_r > 0.1)
            {
                // Rounding here runs after the view branches, once the whole path is in the list.
                ParamToDoorHandle.InsertRCorner(list, c1VertexLeft, isClockWise, nl_r);
                ParamToDoorHandle.InsertRCorner(list, c1VertexRight, isClockWise, nl_r);
            }
            //===没有R。中圆和外槽走刀调整点都是为零
            if (x1 > 0 && c2 > 0)
            {
                // The top arcs turn opposite to the bottom corners, because the path turns one way
                // at vt3 and vt6 and the other way at vt4 and vt5.
                ParamToDoorHandle.InsertRCorner(list, c2VertexLeft, !isClockWise, c2);
                ParamToDoorHandle.InsertRCorner(list, c2VertexRight, !isClockWise, c2);
                // After the top-arc insertions, the list is checked at both ends only. If it has
                // more than two points and its last two, or its first two, share exactly the same
                // coordinates, one point of that pair is removed.
                if (list.Count > 2)
                {
                    if (list[list.Count - 1].Position.X == list[list.Count - 2].Position.X)
                    {
                        if (list[list.Count - 1].Position.Y == list[list.Count - 2].Position.Y)
                        {
                            list.RemoveAt(list.Count - 1);
                        }
                    }
                }
                if (list.Count > 2)
                {
                    if (list[0].Position.X == list[1].Position.X)
                    {
                        if (list[0].Position.Y == list[1].Position.Y)
                        {
                            list.RemoveAt(0);
                        }
                    }
                }
            }
            return list;
        }
    }

}
