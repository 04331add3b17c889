/*
 * Computes the outline of a triangular handle cut hanging from the panel's top edge. One edge
 * drops at SideAngle to a lowest point, and a second edge rises from there at SideDownAngle to a
 * short vertical edge of depth DistanceY at the other end. Optional fillets round the lowest point
 * (BigRadius) and the joint between the rising and vertical edges (Radius), each shrunk when it
 * would not fit. A side slot from the base class can lift the outline's ends to the slot depth and
 * is spliced in for the All view. Points are listed in drawing order first and rounded afterwards
 * through CMathHelper.ChangeRCornerToVertexes.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Enum;
using netG;
using netToolLib;
using netCore.ParamHelper;
using netModel.netHole;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// Triangular-cut handle position; only GetVertexesFromBackSide is overridden.
    /// </summary>
    public class TriAnglePos : BaseHandlePos
    {
        /// <summary>
        /// FacePosY puts the vertical edge at the left end (minX plus the X distance) and the
        /// SideAngle edge at the right end; FaceNegY mirrors this from maxX.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {

            List<LwPolylineVertex> resPoints = new List<LwPolylineVertex>();
            double tempLength = tempParam.GetSpecialLength(tempPanel.Length, tempPanel.Width);
            double tempDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double sideSlotHeight = 0.0;
            LwPolylineVertex vertex7 = new LwPolylineVertex();
            LwPolylineVertex vertex8 = new LwPolylineVertex();
            LwPolylineVertex vertex9 = new LwPolylineVertex();
            LwPolylineVertex vertex10 = new LwPolylineVertex();
            // RealVisible skips the slot lookup, so its sideSlotHeight stays 0.
            if (handleVertexType != HandleViewType.RealVisible)
            {
                Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tempTuple = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                sideSlotHeight = tempTuple.Item1;
                if (sideSlotHeight > 0)
                {
                    vertex7 = tempTuple.Item2;
                    vertex8 = tempTuple.Item3;
                    vertex9 = tempTuple.Item4;
                    vertex10 = tempTuple.Item5;
                }
            }
            double shortLength = 0;//短边长度1
            double midDistance = tempParam.DistanceY;//中间短边距离2
            // longLengh equals tempLength, since both come from the same call with the same
            // arguments.
            double longLengh = tempParam.GetSpecialLength(tempPanel.Length, tempPanel.Width);//长边长度3
            double angle1 = tempParam.SideAngle * (Math.PI / 180);//三角主体锐角反比偏差4
            double angle2 = tempParam.SideDownAngle * (Math.PI / 180);//下斜边沿角度5
            // shortLength is the lowest point's depth. Solving tan(a2) = (s − d) / (L − s /
            // tan(a1)) gives s = (L·t1·t2 + d·t1) / (t1 + t2), which this expression expands to; L
            // = 100, d = 10 and both angles at 45° give s = 55. An angle of 0 makes its tangent 0,
            // and these divisions then produce infinite or NaN doubles rather than an exception.
            shortLength = (longLengh - midDistance / Math.Tan(angle1)) * Math.Tan(angle1) * Math.Tan(angle2) / (Math.Tan(angle1) + Math.Tan(angle2)) + midDistance;
            // Horizontal run of the SideAngle edge from the cut's end to the lowest point; 55 in
            // the example.
            double bottomLength = shortLength / Math.Tan(angle1);
            double sideSlotX = 0;
            if (sideSlotHeight > 0)
            {
                // Where the slot line at depth s meets the SideAngle edge, measured in from the
                // cut's end; s = 5 at 45° gives 5.
                sideSlotX = sideSlotHeight / Math.Tan(angle1);
            }
            double sideSlotCornerX = 0;
            // radius and bigRadiusR1 stay 0 unless their fillet applies; later steps test them for
            // > 0 before adding tangent points and rounding.
            double radius = 0;//精度补正6
            double bigRadiusR1 = 0;//精度补正6

            double baseDistanceX = 0;
            double baseDistanceYR = 0;
            double baseDistanceXR = 0;

            double baseDistanceYR2 = 0;
            double baseDistanceXR2 = 0;
            double baseDistanceXR3 = 0;
            double baseDistanceR = 0;
            double baseDistanceY = midDistance;

            // The Radius fillet needs a vertical edge longer than 1. Its tangent length is r /
            // tan((a2 + 90°) / 2), because the corner between the rising and vertical edges is 90°
            // + a2; r = 5 at 45° gives about 2.07. A tangent length over d − 1 is capped, and the
            // radius is recomputed to fit.
            if (midDistance > 1 && tempParam.Radius > 0)
            {
                radius = tempParam.Radius;
                double line7Length = radius / Math.Tan((angle2 + Math.PI / 2) / 2);
                if (line7Length > midDistance - 1)
                {
                    line7Length = midDistance - 1;
                    radius = line7Length * Math.Tan((angle2 + Math.PI / 2) / 2);
                }
                // baseDistanceYR is the tangent point's rise up the vertical edge. baseDistanceXR
                // and baseDistanceXR2 are the other tangent point's X and Y offsets along the
                // rising edge, both about 1.46 in the example.
                baseDistanceY = midDistance - line7Length;
                baseDistanceYR = line7Length;
                baseDistanceXR = radius - radius * Math.Sin(angle2);
                baseDistanceXR2 = baseDistanceXR * Math.Tan(angle2);
            }
            // The BigRadius fillet sits at the lowest point, whose interior angle is π − a1 − a2,
            // and h5 is its tangent length; radius 5 with both angles at 45° gives v5 = 45° and h5
            // = 5. The tangent's horizontal part along the SideAngle edge is capped at
            // bottomLength − 1, and the radius shrinks to match.
            if (tempParam.BigRadius > 0)
            {
                bigRadiusR1 = tempParam.BigRadius;
                double v5 = (Math.PI - angle2 - angle1) / 2;
                double h5 = bigRadiusR1 / Math.Tan(v5);
                double jj1 = h5 * Math.Cos(angle1);
                if (jj1 > bottomLength - 1)
                {
                    jj1 = bottomLength - 1;
                    h5 = jj1 / Math.Cos(angle1);
                    bigRadiusR1 = h5 * Math.Tan(v5);
                }
                // Offsets of the two tangent points from the lowest point: (baseDistanceX,
                // baseDistanceYR2) along the SideAngle edge and (baseDistanceXR3, baseDistanceR)
                // along the rising edge, each about 3.54 in the example.
                baseDistanceX = jj1;
                baseDistanceYR2 = h5 * Math.Sin(angle1);
                baseDistanceXR3 = h5 * Math.Cos(angle2);
                baseDistanceR = h5 * Math.Sin(angle2);
            }
            // A slot deeper than the top of the Radius fillet reaches the vertical end. Between d
            // − YR and d + XR2 it meets the fillet circle; deeper than that it meets the rising
            // edge at (s − d) / tan(a2) from the vertical line. For example, d = 10, no radius and
            // s = 12 at 45° give 2.
            if (sideSlotHeight > midDistance - baseDistanceYR)
            {
                if (sideSlotHeight < midDistance + baseDistanceXR2)
                {
                    sideSlotCornerX = radius - Math.Sqrt(radius * radius - (sideSlotHeight - baseDistanceY) * (sideSlotHeight - baseDistanceY));
                }
                else
                {
                    sideSlotCornerX = (sideSlotHeight - midDistance) / Math.Tan(angle2);
                }
            }

            LwPolylineVertex drawVertex1 = new LwPolylineVertex();
            LwPolylineVertex drawVertex2 = new LwPolylineVertex();
            LwPolylineVertex drawVertex3 = new LwPolylineVertex();
            LwPolylineVertex drawVertex4 = new LwPolylineVertex();
            LwPolylineVertex drawVertex5 = new LwPolylineVertex();
            LwPolylineVertex drawVertex6 = new LwPolylineVertex();
            LwPolylineVertex drawVertex7 = new LwPolylineVertex();
            // isLeftPos picks the point order below; both handled faces round with LeftOut.
            bool isLeftPos = true;
            CornerDirection cornerDirection = CornerDirection.RightInside;
            // Points run from the SideAngle end: drawVertex1 at slot depth, drawVertex2 and 3
            // around the lowest point, drawVertex4 and 5 around the Radius fillet, and drawVertex6
            // on the vertical edge at slot depth. drawVertex7 is where a deep slot crosses the
            // fillet or the rising edge.
            if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
            {//左边是起点
                drawVertex1 = new LwPolylineVertex(minX + tempDistanceX + tempLength - sideSlotX, maxY - sideSlotHeight);
                drawVertex2 = new LwPolylineVertex(minX + tempDistanceX + tempLength - bottomLength + baseDistanceX, maxY - shortLength + baseDistanceYR2);
                drawVertex3 = new LwPolylineVertex(minX + tempDistanceX + tempLength - bottomLength - baseDistanceXR3, maxY - shortLength + baseDistanceR);
                drawVertex4 = new LwPolylineVertex(minX + tempDistanceX + baseDistanceXR, maxY - midDistance - baseDistanceXR2);
                drawVertex5 = new LwPolylineVertex(minX + tempDistanceX, maxY - midDistance + baseDistanceYR);
                drawVertex6 = new LwPolylineVertex(minX + tempDistanceX, maxY - sideSlotHeight);
                drawVertex7 = new LwPolylineVertex(minX + tempDistanceX + sideSlotCornerX, maxY - sideSlotHeight);
                isLeftPos = true;
                cornerDirection = CornerDirection.LeftOut;
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
            {
                // FaceNegY numbers the points from the vertical edge: drawVertex1 and 2 on it,
                // drawVertex3 the fillet's other tangent point, drawVertex4 and 5 around the
                // lowest point and drawVertex6 at the SideAngle end.
                drawVertex7 = new LwPolylineVertex(maxX - tempDistanceX - sideSlotCornerX, maxY - sideSlotHeight);
                drawVertex1 = new LwPolylineVertex(maxX - tempDistanceX, maxY - sideSlotHeight);
                drawVertex2 = new LwPolylineVertex(maxX - tempDistanceX, maxY - midDistance + baseDistanceYR);
                drawVertex3 = new LwPolylineVertex(maxX - tempDistanceX - baseDistanceXR, maxY - midDistance - baseDistanceXR2);
                drawVertex4 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + bottomLength + baseDistanceXR3, maxY - shortLength + baseDistanceR);
                drawVertex5 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + bottomLength - baseDistanceX, maxY - shortLength + baseDistanceYR2);
                drawVertex6 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + sideSlotX, maxY - sideSlotHeight);
                isLeftPos = false;
                cornerDirection = CornerDirection.LeftOut;
            }
            if (isLeftPos)
            {
                resPoints.Add(drawVertex1);
                resPoints.Add(drawVertex2);
                // Tangent points are listed only for fillets that exist; with a zero radius,
                // drawVertex4 lies on the corner itself and drawVertex5 is skipped.
                if (bigRadiusR1 > 0)
                {
                    resPoints.Add(drawVertex3);
                }
                // A deep slot ends the outline at drawVertex7 instead of the vertical edge, and
                // drawVertex4 is kept only while the crossing lies on the fillet.
                if (sideSlotHeight > 0 && sideSlotHeight > midDistance - baseDistanceYR)
                {
                    if (sideSlotHeight < midDistance + baseDistanceXR2)
                    {
                        resPoints.Add(drawVertex4);
                        resPoints.Add(drawVertex7);
                    }
                    else
                    {
                        resPoints.Add(drawVertex7);
                    }
                }
                else
                {
                    // With no vertical edge (DistanceY of 0), the rising edge runs straight to
                    // drawVertex6.
                    if (midDistance > 0)
                    {
                        resPoints.Add(drawVertex4);
                        if (radius > 0)
                        {
                            resPoints.Add(drawVertex5);
                        }
                    }
                    resPoints.Add(drawVertex6);
                }

            }
            else
            {
                // Mirror order: the outline starts at the slot crossing or on the vertical edge
                // and ends at the SideAngle end.
                if (sideSlotHeight > 0 && sideSlotHeight > midDistance - baseDistanceYR)
                {
                    if (sideSlotHeight < midDistance + baseDistanceXR2)
                    {
                        resPoints.Add(drawVertex7);
                        if (radius > 0)
                        {
                            resPoints.Add(drawVertex3);
                        }
                    }
                    else
                    {
                        resPoints.Add(drawVertex7);
                    }
                }
                else
                {
                    resPoints.Add(drawVertex1);
                    if (midDistance > 0)
                    {
                        resPoints.Add(drawVertex2);
                        if (radius > 0)
                        {
                            resPoints.Add(drawVertex3);
                        }
                    }
                }
                resPoints.Add(drawVertex4);
                if (bigRadiusR1 > 0)
                {
                    resPoints.Add(drawVertex5);
                }
                resPoints.Add(drawVertex6);
            }

            // For All with a slot, the slot vertices wrap the cut in the order vertex7, vertex8,
            // the cut points, vertex10, vertex9.
            if (handleVertexType == HandleViewType.All && sideSlotHeight > 0)
            {
                resPoints.Insert(0, vertex8);
                resPoints.Insert(0, vertex7);
                resPoints.Add(vertex10);
                resPoints.Add(vertex9);
            }

            // Rounding waits until every point is listed. The Radius fillet is keyed by the vertex
            // that starts it: drawVertex4 on FacePosY and drawVertex2 on FaceNegY, or drawVertex7
            // when the slot crosses the fillet. When the slot passes below the fillet entirely, no
            // Radius rounding is applied.
            if (isLeftPos)
            {
                if (radius > 0)
                {
                    if (sideSlotHeight > 0 && sideSlotHeight > midDistance - baseDistanceYR)
                    {
                        if (sideSlotHeight < midDistance + baseDistanceXR2)
                        {
                            CMathHelper.ChangeRCornerToVertexes(resPoints, drawVertex4, radius, cornerDirection);
                        }
                    }
                    else
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, drawVertex4, radius, cornerDirection);

                    }
                }
            }
            else
            {
                if (radius > 0)
                {
                    if (sideSlotHeight > 0 && sideSlotHeight > midDistance - baseDistanceYR)
                    {
                        if (sideSlotHeight < midDistance + baseDistanceXR2)
                        {
                            CMathHelper.ChangeRCornerToVertexes(resPoints, drawVertex7, radius, cornerDirection);
                        }
                    }
                    else
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, drawVertex2, radius, cornerDirection);

                    }
                }
            }
            // BigRadius rounds the lowest point, starting at drawVertex2 on FacePosY and
            // drawVertex4 on FaceNegY.
            if (bigRadiusR1 > 0)
            {
                if (isLeftPos)
                {
                    CMathHelper.ChangeRCornerToVertexes(resPoints, drawVertex2, bigRadiusR1, cornerDirection);
                }
                else
                {
                    CMathHelper.ChangeRCornerToVertexes(resPoints, drawVertex4, bigRadiusR1, cornerDirection);
                }
            }
            // All and RealVisible are closed by appending the current first element again, while
            // VirtualInvisible stays open.
            if (handleVertexType == HandleViewType.All || handleVertexType == HandleViewType.RealVisible)
            {
                resPoints.Add(resPoints[0]);//加个闭合效果，显示扫描图神马的需要
            }
            return resPoints;
        }
    }
}
