/*
 * Builds the outline of a triangular handle cut below the panel's top edge. It has a vertical wall
 * DistanceY deep at the near end, an edge sloping down from the wall's foot at SideDownAngle, and
 * an edge sloping down from the far end at SideAngle, and the two slopes meet at an apex. Radius
 * adds a fillet between the wall and the lower slope, BigRadius rounds the apex, and a side slot
 * from GetSideSlotInfo moves the outline's ends down to the slot floor. Header anchors the near
 * end distanceX from minX, while Footer mirrors the shape from maxX.
 */
using netG;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;

namespace netCore.MachinePoints.DoorHandle
{
    public class TriAnglePos : BaseHandlePos
    {
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> vertexs = new List<LwPolylineVertex>();

            double specialLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double distanceX = this.GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;

            //上侧开槽相关数据 begin
            double slotDepth = 0;
            //定义点变量
            LwPolylineVertex vertex1 = new LwPolylineVertex();
            LwPolylineVertex vertex2 = new LwPolylineVertex();
            LwPolylineVertex vertex3 = new LwPolylineVertex();
            LwPolylineVertex vertex4 = new LwPolylineVertex();
            //上侧开槽
            if (handleVertexType != HandleViewType.Vertical)
            {
                // Vertical never looks up slot data, so slotDepth stays 0 there; tuple items 2 to
                // 5 fill vertex1 to vertex4 and are only listed for Product.
                var sideSlotT = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                slotDepth = sideSlotT.Item1;
                if (slotDepth > 0)
                {
                    vertex1 = sideSlotT.Item2;
                    vertex2 = sideSlotT.Item3;
                    vertex3 = sideSlotT.Item4;
                    vertex4 = sideSlotT.Item5;
                }
            }
            //上侧开槽相关数据 end
            double arc1 = 0;
            double distanceYcut = tempParam.DistanceY;
            double sourceLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double angle1 = tempParam.SideAngle * (Math.PI / 180);
            double angle2 = tempParam.SideDownAngle * (Math.PI / 180);
            // arc1 is the apex depth below the top, where the SideAngle edge from the far top
            // corner meets the SideDownAngle edge that starts DistanceY down the near wall.
            // Example: length 100, DistanceY 10 and both angles 45° give (100 − 10)·1·1/2 + 10 =
            // 55, so the apex lies 55 down and, through distanceHeightXa, 55 in from the far end.
            arc1 = (sourceLength - (distanceYcut / Math.Tan(angle1))) * Math.Tan(angle1) * Math.Tan(angle2) /
                (Math.Tan(angle1) + Math.Tan(angle2)) + distanceYcut;
            double distanceHeightXa = arc1 / Math.Tan(angle1);
            double cut = 0;//考虑切角造成的三角顶点后退
            if (slotDepth > 0)
            {
                // cut moves the far end inward along the SideAngle edge to where that edge crosses
                // the slot floor; a slot depth of 5 at 45° gives 5.
                cut = slotDepth / Math.Tan(angle1);
            }


            double radiusBig = 0;
            double bigRadius = 0;
            double radiusBig1 = 0;
            double radiusBig2 = 0;
            double radiusBig3 = 0;
            double radiusBig4 = 0;
            double radiusBig5 = 0;
            double radiusBig6 = 0;
            double radiusSmall = 0;
            double widthChange = distanceYcut;
            // The wall and the lower slope meet at 90° + SideDownAngle, so anglew is half that
            // angle and w1 the tangent length from the corner. w1 is capped at DistanceY − 1 and
            // the radius shrunk to match, which keeps the wall tangent point below the top.
            if (distanceYcut > 1 && tempParam.Radius > 0)
            {
                radiusBig = tempParam.Radius;
                double anglew = (angle2 + Math.PI / 2) / 2;
                double w1 = radiusBig / Math.Tan(anglew);
                if (w1 > distanceYcut - 1)
                {
                    w1 = distanceYcut - 1;
                    radiusBig = w1 * Math.Tan(anglew);
                }

                // widthChange is the depth of the wall tangent point, while radiusSmall and
                // radiusBig2 are the x and y offsets of the slope tangent point from the corner.
                // Example: Radius 5, SideDownAngle 45°, DistanceY 10 give w1 ≈ 2.07, widthChange ≈
                // 7.93 and radiusSmall = radiusBig2 ≈ 1.46.
                widthChange = distanceYcut - w1;
                radiusBig1 = w1;

                radiusSmall = radiusBig - radiusBig * Math.Sin(angle2);
                radiusBig2 = radiusSmall * Math.Tan(angle2);
            }

            //大刀圆
            if (tempParam.BigRadius > 0)
            {
                // The apex angle is 180° − SideAngle − SideDownAngle and h1 is the tangent length
                // along each edge. The horizontal run w2 is capped at distanceHeightXa − 1.
                // radiusBig3 and radiusBig4 give the x and y offsets of the tangent point on the
                // SideAngle edge, and radiusBig5 and radiusBig6 those on the other edge. Example:
                // 45° angles and BigRadius 10 give h1 10 and four offsets of ≈ 7.07.
                bigRadius = tempParam.BigRadius;
                double anglew = (Math.PI - angle2 - angle1) / 2;
                double h1 = bigRadius / Math.Tan(anglew);
                double w2 = h1 * Math.Cos(angle1);
                if (w2 > distanceHeightXa - 1)
                {
                    w2 = distanceHeightXa - 1;
                    h1 = w2 / Math.Cos(angle1);
                    bigRadius = h1 * Math.Tan(anglew);
                }

                radiusBig3 = w2;
                radiusBig4 = h1 * Math.Sin(angle1);
                radiusBig5 = h1 * Math.Cos(angle2);
                radiusBig6 = h1 * Math.Sin(angle2);
            }

            // arc2 is how far in from the wall the slot floor meets the outline; it is only set
            // when the slot reaches below the wall tangent point. Inside the fillet, the circle
            // centred R from the wall at depth widthChange gives R − √(R² − (d − widthChange)²).
            // Deeper, the straight edge gives (d − DistanceY)/tan(SideDownAngle). Example with the
            // fillet above: d 9 gives ≈ 0.12 and d 12 gives 2.
            double arc2 = 0;
            //上侧有槽
            if (slotDepth > distanceYcut - radiusBig1)
            {
                if (slotDepth < distanceYcut + radiusBig2)
                {
                    arc2 = radiusBig - Math.Sqrt(radiusBig * radiusBig - ((slotDepth - widthChange) * (slotDepth - widthChange)));
                }
                else
                {
                    arc2 = (slotDepth - distanceYcut) / Math.Tan(angle2);
                }
            }

            LwPolylineVertex vertexS2 = new LwPolylineVertex();
            LwPolylineVertex vertexS3 = new LwPolylineVertex();
            LwPolylineVertex vertexS4 = new LwPolylineVertex();
            LwPolylineVertex vertexS5 = new LwPolylineVertex();
            LwPolylineVertex vertexS6 = new LwPolylineVertex();
            LwPolylineVertex vertexS7 = new LwPolylineVertex();
            LwPolylineVertex vertexS8 = new LwPolylineVertex();
            bool twoSided = true;
            CornerDirection cornerDir = CornerDirection.Outward;

            if (tempParam.ArrowFace == OperatePlaneFlags.Header)
            {
                // Header: S2 is the far end at the slot floor, and S3 and S4 are the apex tangent
                // points (the apex itself when BigRadius is 0). S5 and S6 are the fillet points on
                // the slope and on the wall, which fall on the wall corner when there is no
                // fillet, and S7 and S8 lie on the slot floor.
                vertexS2 = new LwPolylineVertex(minX + distanceX + specialLength - cut,
                    maxY - slotDepth);
                vertexS3 = new LwPolylineVertex(minX + distanceX + specialLength - distanceHeightXa + radiusBig3,
                    maxY - arc1 + radiusBig4);
                vertexS4 = new LwPolylineVertex(minX + distanceX + specialLength - distanceHeightXa - radiusBig5,
                    maxY - arc1 + radiusBig6);
                vertexS5 = new LwPolylineVertex(minX + distanceX + radiusSmall, maxY - distanceYcut - radiusBig2);
                vertexS6 = new LwPolylineVertex(minX + distanceX, maxY - distanceYcut + radiusBig1);
                vertexS7 = new LwPolylineVertex(minX + distanceX, maxY - slotDepth);
                vertexS8 = new LwPolylineVertex(minX + distanceX + arc2, maxY - slotDepth);
                twoSided = true;
                cornerDir = CornerDirection.Inward;
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
            {
                // Footer mirrors from maxX − distanceX and relabels: S8 and S2 sit on the slot
                // floor at the wall, S3 and S4 are the fillet points, S5 and S6 the apex points,
                // and S7 the far end.
                vertexS8 = new LwPolylineVertex(maxX - distanceX - arc2, maxY - slotDepth);
                vertexS2 = new LwPolylineVertex(maxX - distanceX, maxY - slotDepth);
                vertexS3 = new LwPolylineVertex(maxX - distanceX, maxY - distanceYcut + radiusBig1);
                vertexS4 = new LwPolylineVertex(maxX - distanceX - radiusSmall, maxY - distanceYcut - radiusBig2);
                vertexS5 = new LwPolylineVertex(maxX - distanceX - specialLength + distanceHeightXa + radiusBig5,
                    maxY - arc1 + radiusBig6);
                vertexS6 = new LwPolylineVertex(maxX - distanceX - specialLength + distanceHeightXa - radiusBig3,
                    maxY - arc1 + radiusBig4);
                vertexS7 = new LwPolylineVertex(maxX - distanceX - specialLength + cut, maxY - slotDepth);
                twoSided = false;
                cornerDir = CornerDirection.Inward;
            }

            // Both branches list points from the right-hand end to the left; twoSided only picks
            // which labelling is followed.
            if (twoSided)
            {
                vertexs.Add(vertexS2);
                vertexs.Add(vertexS3);//大刀弧
                if (bigRadius > 0)
                {
                    vertexs.Add(vertexS4);
                }

                // A slot cutting into the fillet keeps the slope tangent point and ends at the
                // crossing S8, and a slot below the fillet ends at S8 alone. Otherwise the fillet
                // points and the wall top follow, with S6 skipped when there is no fillet because
                // it would repeat S5.
                if (slotDepth > 0 && slotDepth > distanceYcut - radiusBig1)
                {
                    if (slotDepth < distanceYcut + radiusBig2)
                    {
                        vertexs.Add(vertexS5);//大R
                        vertexs.Add(vertexS8);
                    }
                    else
                    {
                        vertexs.Add(vertexS8);
                    }
                }
                else
                {
                    if (distanceYcut > 0)
                    {
                        vertexs.Add(vertexS5);//大R
                        if (radiusBig > 0)
                        {
                            vertexs.Add(vertexS6);
                        }
                    }
                    vertexs.Add(vertexS7);
                }
            }
            else
            {
                // Footer applies the same slot choices at the start of its run before the apex
                // points and the far end.
                if (slotDepth > 0 && slotDepth > distanceYcut - radiusBig1)
                {
                    if (slotDepth < distanceYcut + radiusBig2)
                    {
                        vertexs.Add(vertexS8);
                        if (radiusBig > 0)
                        {
                            vertexs.Add(vertexS4);
                        }
                    }
                    else
                    {
                        vertexs.Add(vertexS8);
                    }
                }
                else
                {
                    vertexs.Add(vertexS2);
                    if (distanceYcut > 0)
                    {
                        vertexs.Add(vertexS3);//大R
                        if (radiusBig > 0)
                        {
                            vertexs.Add(vertexS4);
                        }
                    }
                }
                vertexs.Add(vertexS5);//大刀弧
                if (bigRadius > 0)
                {
                    vertexs.Add(vertexS6);
                }
                vertexs.Add(vertexS7);
            }


            // The slot corners are added before rounding so those calls see the full list, which
            // then runs vertex1, vertex2, …, vertex4, vertex3.
            if (handleVertexType == HandleViewType.Product && slotDepth > 0)
            {
                vertexs.Insert(0, vertex2);
                vertexs.Insert(0, vertex1);
                vertexs.Add(vertex4);
                vertexs.Add(vertex3);
            }

            // Fillet rounding targets the first point of the fillet pair in the list, which is S5
            // for Header, or S8 for Footer when the slot cuts into the fillet and S3 when it does
            // not. No call is made when the slot lies below the fillet.
            if (twoSided)
            {
                if (radiusBig > 0)
                {
                    if (slotDepth > 0 && slotDepth > distanceYcut - radiusBig1)
                    {
                        if (slotDepth < distanceYcut + radiusBig2)
                        {
                            CMathHelper.ChangeRCornerToVertexes(vertexs, vertexS5, radiusBig, cornerDir);
                        }
                    }
                    else
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexS5, radiusBig, cornerDir);
                    }
                }
            }
            else
            {
                if (radiusBig > 0)
                {
                    if (slotDepth > 0 && slotDepth > distanceYcut - radiusBig1)
                    {
                        if (slotDepth < distanceYcut + radiusBig2)
                        {
                            CMathHelper.ChangeRCornerToVertexes(vertexs, vertexS8, radiusBig, cornerDir);
                        }
                    }
                    else
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexS3, radiusBig, cornerDir);
                    }
                }
            }

            // Apex rounding targets the apex tangent point listed first: S3 for Header, S5 for
            // Footer.
            if (bigRadius > 0)
            {
                if (twoSided)
                {
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertexS3, bigRadius, cornerDir);
                }
                else
                {
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertexS5, bigRadius, cornerDir);
                }
            }


            // Product and Vertical outlines are closed after rounding by re-adding the first
            // element, while ImageView stays open.
            if (handleVertexType == HandleViewType.Product || handleVertexType == HandleViewType.Vertical)
            {
                vertexs.Add(vertexs[0]);
            }


            return vertexs;
        }
    }
}
