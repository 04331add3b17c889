/*
 * Computes the outline of a circular-segment cut into the panel's top edge (maxY) as a list of
 * polyline vertices. The single override takes the cut's length and depth from the handle
 * parameters and may ask the base class for a side slot, which lowers the cut's end points. It
 * then builds one of two shapes: a plain arc between two end points, or an arc whose ends are
 * blended by corner fillets of tempParam.Radius. The arc and fillet corners are produced by
 * passing the filled vertex list to CMathHelper.ChangeRCornerToVertexes, so all points are added
 * before those calls. The view type decides whether slot vertices are joined in and whether the
 * outline is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Handle position whose outline is a shallow circular segment hanging from the top edge; only
    /// GetVertexesFromBackSide is overridden here.
    /// </summary>
    public class SmallMoonPos : BaseHandlePos
    {
        /// <summary>
        /// Returns vertices in panel coordinates. With FacePosY the cut is measured rightward from
        /// minX; with any other ArrowFace it is mirrored and measured leftward from maxX.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {

            List<LwPolylineVertex> resPoints = new List<LwPolylineVertex>();
            // Chord length of the cut along X; half of it (tempY) is used below as the arc's
            // half-chord.
            double tempLength = tempParam.GetSpecialLength(tempPanel.Length, tempPanel.Width);
            double tempDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            // Stays 0 unless a side slot is reported, in which case the cut's ends start at that
            // depth below maxY instead of on maxY itself.
            double sideSlotHeight = 0.0;
            LwPolylineVertex vertex7 = new LwPolylineVertex();
            LwPolylineVertex vertex8 = new LwPolylineVertex();
            LwPolylineVertex vertex9 = new LwPolylineVertex();
            LwPolylineVertex vertex10 = new LwPolylineVertex();
            // RealVisible never looks up the side slot, so its outline always starts on the top
            // edge.
            if (handleVertexType != HandleViewType.RealVisible)
            {
                Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tempTuple = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                sideSlotHeight = tempTuple.Item1;
                // The four slot vertices are taken only for a positive slot height; otherwise they
                // keep their default values and are never added, because every branch that adds
                // them also requires sideSlotHeight > 0.
                if (sideSlotHeight > 0)
                {
                    vertex7 = tempTuple.Item2;
                    vertex8 = tempTuple.Item3;
                    vertex9 = tempTuple.Item4;
                    vertex10 = tempTuple.Item5;
                }
            }
            // tempX is the horizontal inset of the outline's end points from the cut's ends,
            // nonzero only when a side slot lowers them.
            double tempX = 0;//画弧到异形坑
            double tempY = tempLength * 0.5;
            double tempZ = tempParam.Width;
            // Radius of the circle through both chord ends and the deepest point: with half-chord
            // y and depth z, R = (y² + z²) / (2z). For example, length 100 and depth 10 give y =
            // 50 and R = 2500/20 + 5 = 130.
            double tempLine6Length = tempY * tempY * 0.5 / tempZ + tempZ * 0.5;
            double radius = 0;
            double radiusX = 0;
            double radiusL = 0;
            bool hasR = false;
            // With a corner radius the main arc's radius shrinks by that radius; the fillets are
            // used only when the remaining arc radius exceeds 1.
            if (tempParam.Radius > 0)
            {
                radius = tempParam.Radius;
                // Continuing the example, R = 130 and radius 5 give line7Length = 125.
                double line7Length = tempY * tempY / (2 * tempZ) + tempZ / 2 - radius;
                if (line7Length > 1.0)
                {
                    hasR = true;
                    // Where a fillet meets the main arc: radiusX scales the half-chord by radius /
                    // R, and radiusL is the fillet's sagitta at that width. For y = 50, radius 5
                    // and R = 130, radiusX = 250/130 ≈ 1.923 and radiusL = 5 − √(25 − 3.698) ≈
                    // 0.385.
                    radiusX = tempY * radius / (line7Length + radius);
                    radiusL = radius - Math.Sqrt(radius * radius - radiusX * radiusX);
                    // tempLine6Length now holds the reduced arc radius, and it keeps that value
                    // even if the fillets are dropped just below.
                    tempLine6Length = line7Length;
                    // A side slot deeper than the fillet's sagitta would reach past the fillets,
                    // so the shape falls back to the plain arc without them.
                    if (sideSlotHeight > 0 && sideSlotHeight > radiusL)
                    {
                        hasR = false;
                        radiusX = 0.0;
                        radiusL = 0.0;
                    }
                }
            }
            if (hasR)
            {
                if (sideSlotHeight > 0 && tempY > 0)
                {
                    // The slot line at depth s crosses a fillet circle of radius r at horizontal
                    // offset √(2rs − s²). For example, r = 5 and s = 0.3 give √2.91 ≈ 1.71.
                    tempX = Math.Sqrt(radius * 2 * sideSlotHeight - sideSlotHeight * sideSlotHeight);
                }
                //左边起点
                LwPolylineVertex vertex1 = new LwPolylineVertex();
                //下斜边起点
                LwPolylineVertex vertex2 = new LwPolylineVertex();
                LwPolylineVertex vertex3 = new LwPolylineVertex();
                LwPolylineVertex vertex4 = new LwPolylineVertex();
                //右边起点
                LwPolylineVertex vertex5 = new LwPolylineVertex();
                // vertex1 and vertex5 are the ends at slot depth, vertex2 and vertex4 are the
                // fillet/arc joints, and vertex3 is the deepest point at depth tempZ in the middle
                // of the cut.
                if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                {
                    vertex1 = new LwPolylineVertex(minX + tempDistanceX + tempX, maxY - sideSlotHeight);
                    vertex2 = new LwPolylineVertex(minX + tempDistanceX + radiusX, maxY - radiusL);
                    vertex3 = new LwPolylineVertex(minX + tempDistanceX + tempY, maxY - tempZ);
                    vertex4 = new LwPolylineVertex(minX + tempDistanceX + tempLength - radiusX, maxY - radiusL);
                    vertex5 = new LwPolylineVertex(minX + tempDistanceX + tempLength - tempX, maxY - sideSlotHeight);
                }
                else
                {
                    // Mirror image of the FacePosY points, measured leftward from maxX.
                    vertex1 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + tempX, maxY - sideSlotHeight);
                    vertex2 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + radiusX, maxY - radiusL);
                    vertex3 = new LwPolylineVertex(maxX - tempDistanceX - tempY, maxY - tempZ);
                    vertex4 = new LwPolylineVertex(maxX - tempDistanceX - radiusX, maxY - radiusL);
                    vertex5 = new LwPolylineVertex(maxX - tempDistanceX - tempX, maxY - sideSlotHeight);
                }
                // All with a slot wraps the cut in the slot outline: vertex9, vertex10, the cut
                // points, then vertex8, vertex7, and finally a copy of the first point to close
                // the loop.
                if (handleVertexType == HandleViewType.All)
                {
                    if (sideSlotHeight > 0)
                    {
                        resPoints.Add(vertex9);
                        resPoints.Add(vertex10);
                        resPoints.Add(vertex1);
                        resPoints.Add(vertex2);
                        resPoints.Add(vertex3);
                        resPoints.Add(vertex4);
                        resPoints.Add(vertex5);
                        resPoints.Add(vertex8);
                        resPoints.Add(vertex7);
                        // A new vertex with the first point's coordinates closes the polyline
                        // without sharing an object with the list's first entry.
                        resPoints.Add(new LwPolylineVertex(resPoints[0].Position.X, resPoints[0].Position.Y));
                        // Each call is keyed by the vertex that starts a segment. The corner
                        // radius is applied at vertex1 and vertex4 (LeftOut), and the main arc
                        // radius tempLine6Length at vertex2 and vertex3 (RightInside). Return
                        // values are ignored, so any effect comes through resPoints.
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, radius, CornerDirection.LeftOut);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex3, tempLine6Length, CornerDirection.RightInside);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex4, radius, CornerDirection.LeftOut);
                    }
                    else
                    {
                        resPoints.Add(vertex1);
                        resPoints.Add(vertex2);
                        resPoints.Add(vertex3);
                        resPoints.Add(vertex4);
                        resPoints.Add(vertex5);
                        resPoints.Add(new LwPolylineVertex(vertex1.Position.X, vertex1.Position.Y));

                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, radius, CornerDirection.LeftOut);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex3, tempLine6Length, CornerDirection.RightInside);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex4, radius, CornerDirection.LeftOut);
                    }
                }
                else if (handleVertexType == HandleViewType.RealVisible)
                {
                    resPoints.Add(vertex1);
                    resPoints.Add(vertex2);
                    resPoints.Add(vertex3);
                    resPoints.Add(vertex4);
                    resPoints.Add(vertex5);
                    resPoints.Add(new LwPolylineVertex(vertex1.Position.X, vertex1.Position.Y));

                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, radius, CornerDirection.LeftOut);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex3, tempLine6Length, CornerDirection.RightInside);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex4, radius, CornerDirection.LeftOut);
                }
                else if (handleVertexType == HandleViewType.VirtualInvisible)
                {
                    resPoints.Add(vertex1);
                    resPoints.Add(vertex2);
                    resPoints.Add(vertex3);
                    resPoints.Add(vertex4);
                    resPoints.Add(vertex5);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, radius, CornerDirection.LeftOut);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex3, tempLine6Length, CornerDirection.RightInside);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex4, radius, CornerDirection.LeftOut);
                }
            }
            else
            {
                if (sideSlotHeight > 0 && tempY > 0)
                {
                    // Without fillets, the ends sit where the slot line at depth s crosses the
                    // main circle. The half-width there is √((z − s)(2R − z + s)), so tempX = y −
                    // that value; R = 130, z = 10 and s = 2 give 50 − √2016 ≈ 5.1. radiusX is 0 on
                    // every path into this branch.
                    tempX = tempY - Math.Sqrt((2 * tempLine6Length - tempZ + sideSlotHeight) * (tempZ - sideSlotHeight)) + radiusX;
                }
                //左边起点
                LwPolylineVertex vertex1 = new LwPolylineVertex();
                //下斜边起点
                LwPolylineVertex vertex2 = new LwPolylineVertex();
                //右边起点
                LwPolylineVertex vertex3 = new LwPolylineVertex();
                // Only three points here: the slot-depth ends vertex1 and vertex3, and the deepest
                // point vertex2 between them.
                if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                {
                    vertex1 = new LwPolylineVertex(minX + tempDistanceX + tempX, maxY - sideSlotHeight);
                    vertex2 = new LwPolylineVertex(minX + tempDistanceX + tempY, maxY - tempZ);
                    vertex3 = new LwPolylineVertex(minX + tempDistanceX + tempLength - tempX, maxY - sideSlotHeight);
                }
                else
                {
                    vertex1 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + tempX, maxY - sideSlotHeight);
                    vertex2 = new LwPolylineVertex(maxX - tempDistanceX - tempY, maxY - tempZ);
                    vertex3 = new LwPolylineVertex(maxX - tempDistanceX - tempX, maxY - sideSlotHeight);
                }

                if (handleVertexType == HandleViewType.All)
                {
                    if (sideSlotHeight > 0)
                    {
                        resPoints.Add(vertex9);
                        resPoints.Add(vertex10);
                        resPoints.Add(vertex1);
                        resPoints.Add(vertex2);
                        resPoints.Add(vertex3);
                        resPoints.Add(vertex8);
                        resPoints.Add(vertex7);
                        resPoints.Add(new LwPolylineVertex(resPoints[0].Position.X, resPoints[0].Position.Y));
                        // Both arc segments, vertex1→vertex2 and vertex2→vertex3, use radius
                        // tempLine6Length; the slot segments stay straight.
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, tempLine6Length, CornerDirection.RightInside);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);

                    }
                    else
                    {
                        resPoints.Add(vertex1);
                        resPoints.Add(vertex2);
                        resPoints.Add(vertex3);
                        resPoints.Add(new LwPolylineVertex(vertex1.Position.X, vertex1.Position.Y));
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, tempLine6Length, CornerDirection.RightInside);
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);
                    }
                }
                else if (handleVertexType == HandleViewType.RealVisible)
                {
                    resPoints.Add(vertex1);
                    resPoints.Add(vertex2);
                    resPoints.Add(vertex3);
                    resPoints.Add(new LwPolylineVertex(vertex1.Position.X, vertex1.Position.Y));
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, tempLine6Length, CornerDirection.RightInside);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);
                }
                else if (handleVertexType == HandleViewType.VirtualInvisible)
                {
                    // VirtualInvisible again stays open.
                    resPoints.Add(vertex1);
                    resPoints.Add(vertex2);
                    resPoints.Add(vertex3);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, tempLine6Length, CornerDirection.RightInside);
                    CMathHelper.ChangeRCornerToVertexes(resPoints, vertex2, tempLine6Length, CornerDirection.RightInside);
                }
            }
            // For a view type other than the three handled, the list comes back empty.
            return resPoints;
        }
    }
}
