/*
 * Builds the outline of an arc-shaped handle cut as polyline vertices: an arc dipping width below
 * the panel's top edge across a chord of the special length, offset distanceX from the left edge
 * for the Header face or from the right edge otherwise. A positive Radius shrinks the arc and
 * joins it to the top through two transition arcs, and a side slot from GetSideSlotInfo moves the
 * outline's ends down to the slot floor. The points are listed, then passed with radii and
 * directions to CMathHelper.ChangeRCornerToVertexes, and the view type decides whether slot
 * vertices are added and whether the outline is closed.
 */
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
    public class SmallMoonPos : BaseHandlePos
    {
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> vertexs = new List<LwPolylineVertex>();

            // specialLength is the chord length along the top edge and distanceX its offset from
            // the chosen panel end; both helpers receive the panel length and width.
            double specialLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double distanceX = this.GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;

            //上侧开槽相关数据 begin
            double slotDepth = 0;
            //定义点变量
            LwPolylineVertex vertex2 = new LwPolylineVertex();
            LwPolylineVertex vertex3 = new LwPolylineVertex();
            LwPolylineVertex vertex9 = new LwPolylineVertex();
            LwPolylineVertex vertex1 = new LwPolylineVertex();
            //上侧开槽
            if (handleVertexType != HandleViewType.Vertical)
            {
                // The Vertical view never asks for slot data, so slotDepth stays 0 there and its
                // outline always starts on the top edge.
                var sideSlotT = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                slotDepth = sideSlotT.Item1;
                if (slotDepth > 0)
                {
                    // Tuple items 2 to 5 land in vertex2, vertex3, vertex9 and vertex1; the
                    // Product outline later walks them as 9, 1, cut points, 3, 2. Without a slot
                    // they stay default-constructed and are never listed.
                    vertex2 = sideSlotT.Item2;
                    vertex3 = sideSlotT.Item3;
                    vertex9 = sideSlotT.Item4;
                    vertex1 = sideSlotT.Item5;
                }
            }
            //上侧开槽相关数据 end

            double arc1 = 0;
            double radius = specialLength * 0.5;
            double width = tempParam.Width;
            // radius is half the chord, and depth = radius²/(2·width) + width/2 is the radius of
            // the circle through both chord ends and the lowest point, width below the top.
            // Example: specialLength 100 and width 20 give radius 50 and depth 62.5 + 10 = 72.5.
            double depth = (radius * radius * 0.5 / width) + width * 0.5;
            double radiusBig = 0;
            double radiusSmall = 0;
            double radiusArc = 0;
            bool useSmallArc = false;
            // With a positive Radius the main arc's radius becomes depth − Radius (depthB), and
            // two arcs of radius Radius link it to the top edge; a depthB of 1 or less leaves the
            // plain arc in place.
            if (tempParam.Radius > 0)
            {
                radiusBig = tempParam.Radius;
                double depthB = (radius * radius) / (2 * width) + width / 2 - radiusBig;//理论上的深度
                if (depthB > 1)
                {
                    useSmallArc = true;
                    // radiusSmall and radiusArc are the x offset from the chord end and the drop
                    // below the top of the point where a transition arc meets the main arc.
                    // Example: radius 50, width 20, Radius 10 give depthB 62.5, radiusSmall =
                    // 500/72.5 ≈ 6.90 and radiusArc = 10 − √(100 − 47.6) ≈ 2.76.
                    radiusSmall = radius * radiusBig / (depthB + radiusBig);
                    double radiusArcHeight = radius * depthB / (depthB + radiusBig);
                    radiusArc = radiusBig - Math.Sqrt(radiusBig * radiusBig - radiusSmall * radiusSmall);
                    // depth keeps depthB even if the transition arcs are dropped just below, so
                    // the single-arc path then works with the reduced radius.
                    depth = depthB;
                    if (slotDepth > 0)
                    {
                        // A slot floor lower than radiusArc disables the transition arcs; in the
                        // example a slot depth of 3 exceeds 2.76 and falls back to the single-arc
                        // path with radiusSmall reset to 0.
                        if (slotDepth > radiusArc)
                        {
                            useSmallArc = false;
                            radiusSmall = 0;
                            radiusArc = 0;
                        }
                    }
                }
            }


            if (useSmallArc)
            {
                //上侧有槽
                arc1 = 0;
                if (slotDepth > 0)
                {
                    if (radius > 0)
                    {
                        // The transition arc is centred radiusBig below the top at the chord end,
                        // so √(2·R·d − d²) is how far inward it crosses the slot floor d below the
                        // top. The check above keeps d ≤ radiusArc ≤ radiusBig, so the root stays
                        // real. Example: R 10, d 2 gives √36 = 6.
                        arc1 = Math.Sqrt(radiusBig * 2 * slotDepth - slotDepth * slotDepth);

                    }
                }

                LwPolylineVertex vertex4 = new LwPolylineVertex();
                LwPolylineVertex vertex5 = new LwPolylineVertex();
                LwPolylineVertex vertex6 = new LwPolylineVertex();
                LwPolylineVertex vertex7 = new LwPolylineVertex();
                LwPolylineVertex vertex8 = new LwPolylineVertex();

                if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                {
                    // Header: points run left to right from minX + distanceX, with vertex6 the
                    // lowest point, width below the top, at the middle of the chord.
                    vertex4 = new LwPolylineVertex(minX + distanceX + arc1, maxY - slotDepth);//大R和两小R的第一个交点
                    vertex5 = new LwPolylineVertex(minX + distanceX + radiusSmall, maxY - radiusArc);//大R和两小R的第二个交点
                    vertex6 = new LwPolylineVertex(minX + distanceX + radius, maxY - width);
                    vertex7 = new LwPolylineVertex(minX + distanceX + specialLength - radiusSmall, maxY - radiusArc);//大R和两小R的第四个交点
                    vertex8 = new LwPolylineVertex(minX + distanceX + specialLength - arc1, maxY - slotDepth);//大R和两小R的第五个交点
                }
                else
                {
                    // Other faces: the same shape placed so its right end sits distanceX in from
                    // maxX; the points still run left to right.
                    vertex4 = new LwPolylineVertex(maxX - distanceX - specialLength + arc1, maxY - slotDepth);//大R和两小R的第一个交点
                    vertex5 = new LwPolylineVertex(maxX - distanceX - specialLength + radiusSmall, maxY - radiusArc);//大R和两小R的第二个交点
                    vertex6 = new LwPolylineVertex(maxX - distanceX - radius, maxY - width);
                    vertex7 = new LwPolylineVertex(maxX - distanceX - radiusSmall, maxY - radiusArc);//大R和两小R的第四个交点
                    vertex8 = new LwPolylineVertex(maxX - distanceX - arc1, maxY - slotDepth);//大R和两小R的第五个交点
                }

                if (handleVertexType == HandleViewType.Product)
                {
                    if (slotDepth > 0)
                    {
                        // Product with a slot: the outline begins and ends on the slot corners and
                        // is closed by a new vertex copying the first one's position.
                        vertexs.Add(vertex9);
                        vertexs.Add(vertex1);
                        vertexs.Add(vertex4);
                        vertexs.Add(vertex5);
                        vertexs.Add(vertex6);
                        vertexs.Add(vertex7);
                        vertexs.Add(vertex8);
                        vertexs.Add(vertex3);
                        vertexs.Add(vertex2);
                        vertexs.Add(new LwPolylineVertex(vertexs[0].Position.X, vertexs[0].Position.Y));

                        // Rounding runs only after the list is complete, since each call is handed
                        // the whole list plus a vertex already in it: Inward with radiusBig at
                        // vertex4 and vertex7, Outward with depth at vertex5 and vertex6; vertex8
                        // gets no call.
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, radiusBig, CornerDirection.Inward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex6, depth, CornerDirection.Outward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex7, radiusBig, CornerDirection.Inward);
                    }
                    else
                    {
                        // No slot: only the cut points, closed by a copy of vertex4's position.
                        vertexs.Add(vertex4);
                        vertexs.Add(vertex5);
                        vertexs.Add(vertex6);
                        vertexs.Add(vertex7);
                        vertexs.Add(vertex8);
                        vertexs.Add(new LwPolylineVertex(vertex4.Position.X, vertex4.Position.Y));

                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, radiusBig, CornerDirection.Inward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex6, depth, CornerDirection.Outward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex7, radiusBig, CornerDirection.Inward);
                    }
                }
                else if (handleVertexType == HandleViewType.Vertical)
                {
                    // Vertical has no slot data, so it builds the same closed outline as the
                    // slot-free Product case.
                    vertexs.Add(vertex4);
                    vertexs.Add(vertex5);
                    vertexs.Add(vertex6);
                    vertexs.Add(vertex7);
                    vertexs.Add(vertex8);
                    vertexs.Add(new LwPolylineVertex(vertex4.Position.X, vertex4.Position.Y));

                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, radiusBig, CornerDirection.Inward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex6, depth, CornerDirection.Outward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex7, radiusBig, CornerDirection.Inward);
                }
                else if (handleVertexType == HandleViewType.ImageView)
                {
                    // ImageView lists the same points with no closing vertex, so the outline stays
                    // open, and leaves out the slot corners even when slotDepth is positive.
                    vertexs.Add(vertex4);
                    vertexs.Add(vertex5);
                    vertexs.Add(vertex6);
                    vertexs.Add(vertex7);
                    vertexs.Add(vertex8);

                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, radiusBig, CornerDirection.Inward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex6, depth, CornerDirection.Outward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex7, radiusBig, CornerDirection.Inward);
                }
            }
            else
            {
                //上侧有槽
                arc1 = 0;
                if (slotDepth > 0)
                {
                    if (radius > 0)
                    {
                        // Here radiusSmall is always 0. On a circle of radius depth whose bottom
                        // lies width below the top, the half-chord at the slot floor is √((width −
                        // d)(2·depth − width + d)), and arc1 is how far inside the chord end that
                        // crossing sits. Example: depth 72.5, width 20, d 5 give √1950 ≈ 44.2, so
                        // arc1 ≈ 5.8.
                        arc1 = radius - Math.Sqrt((2 * depth - width + slotDepth) * (width - slotDepth)) + radiusSmall;
                    }
                }

                LwPolylineVertex vertex4 = new LwPolylineVertex();
                LwPolylineVertex vertex5 = new LwPolylineVertex();
                LwPolylineVertex vertex6 = new LwPolylineVertex();

                if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                {
                    // Three points: the two arc ends at slot-floor level (on the top edge when
                    // there is no slot) and the lowest point between them.
                    vertex4 = new LwPolylineVertex(minX + distanceX + arc1, maxY - slotDepth);
                    vertex5 = new LwPolylineVertex(minX + distanceX + radius, maxY - width);
                    vertex6 = new LwPolylineVertex(minX + distanceX + specialLength - arc1, maxY - slotDepth);
                }
                else
                {
                    vertex4 = new LwPolylineVertex(maxX - distanceX - specialLength + arc1, maxY - slotDepth);
                    vertex5 = new LwPolylineVertex(maxX - distanceX - radius, maxY - width);
                    vertex6 = new LwPolylineVertex(maxX - distanceX - arc1, maxY - slotDepth);
                }

                if (handleVertexType == HandleViewType.Product)
                {
                    if (slotDepth > 0)
                    {
                        vertexs.Add(vertex9);
                        vertexs.Add(vertex1);
                        vertexs.Add(vertex4);
                        vertexs.Add(vertex5);
                        vertexs.Add(vertex6);
                        vertexs.Add(vertex3);
                        vertexs.Add(vertex2);
                        vertexs.Add(new LwPolylineVertex(vertexs[0].Position.X, vertexs[0].Position.Y));

                        // Both calls use Outward with depth, at the first arc end and at the
                        // lowest point; vertex6 gets no call.
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, depth, CornerDirection.Outward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                    }
                    else
                    {
                        vertexs.Add(vertex4);
                        vertexs.Add(vertex5);
                        vertexs.Add(vertex6);
                        vertexs.Add(new LwPolylineVertex(vertex4.Position.X, vertex4.Position.Y));

                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, depth, CornerDirection.Outward);
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                    }
                }
                else if (handleVertexType == HandleViewType.Vertical)
                {
                    vertexs.Add(vertex4);
                    vertexs.Add(vertex5);
                    vertexs.Add(vertex6);
                    vertexs.Add(new LwPolylineVertex(vertex4.Position.X, vertex4.Position.Y));

                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, depth, CornerDirection.Outward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                }
                else if (handleVertexType == HandleViewType.ImageView)
                {
                    // ImageView again lists the points without closing them and without slot
                    // corners.
                    vertexs.Add(vertex4);
                    vertexs.Add(vertex5);
                    vertexs.Add(vertex6);

                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex4, depth, CornerDirection.Outward);
                    CMathHelper.ChangeRCornerToVertexes(vertexs, vertex5, depth, CornerDirection.Outward);
                }
            }

            return vertexs;
        }
    }
}
