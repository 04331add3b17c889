/*
 * Turns a 2D profile polyline into a band of width thickNess, moved onto a chosen base point, and
 * records per-vertex lengths and normals along the band's outer outline; it then uses those
 * records to bend points laid out in a flat plane onto the profile in 3D. GetDXFLineVertex builds
 * the two outlines and the list of VectorExpandForDxf3D records. GetArcPointFromXOY finds the
 * profile segment nearest the projected center and passes each input point to an axis-specific
 * walker, which turns the point's offset from the center into a distance along the profile. Across
 * one call the walkers share two ref values, hasAddIndex (the profile position last emitted) and
 * preVec (the last emitted 3D point). AddDxfVertexToObj reads them to insert the profile corners
 * that lie between consecutive points, so the order of the input points decides which corners
 * appear and where.
 */
using NceCrcHelper;
using netDxf;
using netDxf.Entities;
using netModel.Attachment;
using netCore.netMap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.Holes
{
    /// <summary>
    /// Has only static methods and no fields, so no state lives between calls; all walking state is
    /// passed by ref.
    /// </summary>
    public class PanelUtil3D
    {
        /// <summary>
        /// With getType 1 only DxfLwPolylineLength is filled and the method returns early.
        /// closeDirection 1 keeps the input as the inner outline and offsets the outer one from it;
        /// any other value keeps the input as the outer outline and offsets the inner one. abrotate
        /// and coorQuarant choose the X of the base point, and every returned outline except
        /// DxfLwPolyline is expressed relative to that point.
        /// </summary>
        public static PanelDxfSideEntity GetDXFLineVertex(List<LwPolylineVertex> LineVertex, int closeDirection, double thickNess, int abrotate, int coorQuarant, int getType = 0)
        {
            PanelDxfSideEntity result = new PanelDxfSideEntity();              
            List<Vector3> PolyLine3D = new List<Vector3>();
            // The orientation test and the two-point check below both use this converted list's
            // Count and points, not LineVertex directly.
            PolyLine3D = GeoMapHelper.LwPolylineToPolyline(LineVertex, false, true);

            List<LwPolylineVertex> PanelBottomInner = new List<LwPolylineVertex>();
            List<LwPolylineVertex> PanelBottomOut = new List<LwPolylineVertex>();
            List<LwPolylineVertex> LwPolylineOut = new List<LwPolylineVertex>();
            List<Vector3> Point3Dxf = new List<Vector3>();
            List<Vector3> Point3DxfOut = new List<Vector3>();

            List<LwPolylineVertex> PanelBottomInnerTemp = new List<LwPolylineVertex>();
            List<LwPolylineVertex> PanelBottomOutTemp = new List<LwPolylineVertex>();
            List<Vector3> Point3DxfTemp = new List<Vector3>();
            List<Vector3> Point3DxfOutTemp = new List<Vector3>();


            // Per-vertex path data for the outer outline, filled only after both outlines have
            // been shifted by baseCenter.
            List<VectorExpandForDxf3D> DxfVerterexLst = new List<VectorExpandForDxf3D>();
            bool isPolygonAntiClockWiseInput = GeoMathUtil.IsPolygonAntiClockWise(PolyLine3D);
            if (!isPolygonAntiClockWiseInput)
            {
                // SetVertexReverse is called on the caller's own list, not a copy, so whatever it
                // changes reaches the caller and the returned DxfLwPolyline.
                GeoMapHelper.SetVertexReverse(LineVertex);
            }

            // LwPolylineOut holds LineVertex's elements as they are after the orientation step,
            // and both offset paths start from it.
            LwPolylineOut.AddRange(LineVertex);
            // When the converted line has exactly two points, the band is built by a plain shift
            // of thickNess along Y instead of the CRC offset, so it is vertical whatever way the
            // line runs; e.g. the line (0,0)-(100,0) with thickness 18 and closeDirection 1 gets
            // the outer line (0,18)-(100,18).
            if (PolyLine3D.Count == 2)
            {
                Vector2 vecV = new Vector2(0, thickNess);
                if (closeDirection == 1)
                {
                    // The inner list holds the original line, and the outer list holds the same
                    // line moved up by thickNess.
                    PanelBottomInnerTemp.AddRange(LwPolylineOut);
                    foreach (var item in LwPolylineOut)
                    {
                        PanelBottomOutTemp.Add(new LwPolylineVertex(item.Position + vecV));
                    }

                    // The two Temp point lists are used only for the X extent and the base point
                    // below; they are not returned.
                    Point3DxfTemp = PolyLine3D;
                    Point3DxfOutTemp = GeoMapHelper.LwPolylineToPolyline(PanelBottomOutTemp, false, true);
                }
                else
                {
                    // Mirror of the branch above: the input becomes the outer line and the inner
                    // line is shifted down by thickNess.
                    PanelBottomOutTemp.AddRange(LwPolylineOut);
                    foreach (var item in LwPolylineOut)
                    {
                        PanelBottomInnerTemp.Add(new LwPolylineVertex(item.Position - vecV));
                    }
                    Point3DxfOutTemp = PolyLine3D;
                    Point3DxfTemp = GeoMapHelper.LwPolylineToPolyline(PanelBottomInnerTemp, false, true);
                }
            }
            else
            {
                if (closeDirection == 1)//闭合方向为左边，封边向右边膨胀
                {
                    // PoylinePtVsDoCrc offsets the whole polyline by thickNess with RIGHT_CRC and
                    // sharp corners.
                    List<LwPolylineVertex> PanelBottomOuts = GeoMathUtil.PoylinePtVsDoCrc(LwPolylineOut, NceCrcHelper.NceCrcApi.crc_t.RIGHT_CRC, thickNess, NceCrcHelper.NceCrcApi.insert_t.SHARP_CORNER);
                    // PanelBottomInnerTemp refers to the LwPolylineOut list itself, not a copy.
                    PanelBottomInnerTemp = LwPolylineOut;
                    PanelBottomOutTemp = PanelBottomOuts;
                    Point3DxfTemp = PolyLine3D;
                    Point3DxfOutTemp = GeoMapHelper.LwPolylineToPolyline(PanelBottomOuts, false, true);

                }
                else//闭合方向为右边，封边向左边膨胀
                {
                    // In this branch Point3DxfOutTemp is built from the offset result and
                    // Point3DxfTemp from the input, so baseCenter.Y below is taken from the input
                    // line here too.
                    PanelBottomInnerTemp = GeoMathUtil.PoylinePtVsDoCrc(LwPolylineOut, NceCrcHelper.NceCrcApi.crc_t.LEFT_CRC, thickNess, NceCrcHelper.NceCrcApi.insert_t.SHARP_CORNER);
                    PanelBottomOutTemp = LwPolylineOut;
                    Point3DxfOutTemp = GeoMapHelper.LwPolylineToPolyline(PanelBottomInnerTemp, false, true);
                    Point3DxfTemp = PolyLine3D;
                }
            }

            // X stays 0 unless abrotate and coorQuarant match one of the cases below; Y is always
            // set.
            Vector2 baseCenter = Vector2.Zero;

            // The X extent covers both outlines; e.g. input X from 0 to 600 and offset X from -18
            // to 618 give minPolyX -18, maxPolyX 618 and length 636. Enumerable Max and Min throw
            // on an empty list.
            double maxPolyX = Math.Max(Point3DxfOutTemp.Max(o => o.X), Point3DxfTemp.Max(o => o.X));
            double minPolyX = Math.Min(Point3DxfOutTemp.Min(o => o.X), Point3DxfTemp.Min(o => o.X));
            double lengthLwPolyLine = maxPolyX - minPolyX;

            // getType 1 only needs the width, so no shifting or vertex data is built.
            if (getType == 1)
            {
                result.DxfLwPolylineLength = lengthLwPolyLine;
                return result;
            }
            // abrotate 1 anchors at the right edge (maxPolyX) for quadrants 3 and 4 and at the
            // left edge (minPolyX) for 1 and 2; abrotate 2 anchors at the left for 1 and 4 and at
            // the right for 2 and 3. Any other pair leaves X at 0.
            if (abrotate == 1)
            {
                if (coorQuarant == 3 || coorQuarant == 4)
                {
                    baseCenter.X = maxPolyX;
                }
            }
            if (abrotate == 1)
            {
                if (coorQuarant == 1 || coorQuarant == 2)
                {
                    baseCenter.X = minPolyX;
                }
            }
            if (abrotate == 2)
            {
                if (coorQuarant == 1 || coorQuarant == 4)
                {
                    baseCenter.X = minPolyX;
                }
            }
            if (abrotate == 2)
            {
                if (coorQuarant == 3 || coorQuarant == 2)
                {
                    baseCenter.X = maxPolyX;
                }
            }
            // Y anchors at the lowest point of Point3DxfTemp, so after the shift that list's
            // minimum Y is 0.
            baseCenter.Y = Point3DxfTemp.Min(o => o.Y);

            // Both outlines are shifted by -baseCenter and keep each vertex's bulge; e.g. with
            // baseCenter (618, 0) a vertex at (600, 18) becomes (-18, 18).
            for (int j = 0; j < PanelBottomInnerTemp.Count; j++)
            {
                PanelBottomInner.Add(new LwPolylineVertex(PanelBottomInnerTemp[j].Position - baseCenter, PanelBottomInnerTemp[j].Bulge));
            }
            for (int j = 0; j < PanelBottomOutTemp.Count; j++)
            {
                PanelBottomOut.Add(new LwPolylineVertex(PanelBottomOutTemp[j].Position - baseCenter, PanelBottomOutTemp[j].Bulge));
            }

            // Only the shifted outer point list feeds the vertex data below; the inner point list
            // is returned as it is converted.
            Point3DxfOut = GeoMapHelper.LwPolylineToPolyline(PanelBottomOut, false, true);
            Point3Dxf = GeoMapHelper.LwPolylineToPolyline(PanelBottomInner, false, true);

            // Forward pass: PreLength is the straight distance back to the previous point,
            // PreAllLength the running total, and VectorPointNormalPre the perpendicular of the
            // incoming segment. E.g. points (0,0), (3,4), (3,10) give PreLength 0, 5, 6 and
            // PreAllLength 0, 5, 11.
            double sumLength = 0;
            for (int p = 0; p < Point3DxfOut.Count; p++)
            {
                VectorExpandForDxf3D vecInfo = new VectorExpandForDxf3D();
                vecInfo.Index = p;
                Vector2 vcurrent = new Vector2(Point3DxfOut[p].X, Point3DxfOut[p].Y);
                vecInfo.VectorPoint = vcurrent;
                if (p > 0)
                {
                    Vector2 vpre = new Vector2(Point3DxfOut[p - 1].X, Point3DxfOut[p - 1].Y);
                    double distance = Vector2.Distance(vpre, vcurrent);
                    sumLength += distance;
                    vecInfo.PreLength = distance;
                    vecInfo.PreAllLength = sumLength;
                    vecInfo.VectorPointNormalPre = GeoMathUtil.GetPerpendicularVector(vpre, vcurrent, false);
                }
                else
                {
                    vecInfo.PreLength = 0;
                    vecInfo.PreAllLength = 0;
                    // The first point has no incoming segment, so its normal is NaN; the later
                    // passes test for NaN to detect the two ends.
                    vecInfo.VectorPointNormalPre = Vector2.NaN;
                }
                DxfVerterexLst.Add(vecInfo);
            }
            // Backward pass: each vertex copies the next vertex's PreLength and incoming normal as
            // its own outgoing values, and NextAllLength sums what remains to the end. For the
            // example above NextLength is 5, 6, 0 and NextAllLength is 11, 6, 0.
            double sumLengthNext = 0;
            for (int pn = DxfVerterexLst.Count - 1; pn >= 0; pn--)
            {
                VectorExpandForDxf3D vecInfo = DxfVerterexLst[pn];
                if (pn == (DxfVerterexLst.Count - 1))
                {
                    vecInfo.NextLength = 0;
                    vecInfo.NextAllLength = sumLengthNext;
                    vecInfo.VectorPointNormalNext = Vector2.NaN;
                }
                else
                {
                    sumLengthNext += DxfVerterexLst[pn + 1].PreLength;
                    vecInfo.NextLength = DxfVerterexLst[pn + 1].PreLength;
                    vecInfo.NextAllLength = sumLengthNext;
                    vecInfo.VectorPointNormalNext = DxfVerterexLst[pn + 1].VectorPointNormalPre;
                }
            }
            // At an interior vertex the two segment normals are added and normalized, which gives
            // their bisector; at an end the single available normal is used. A one-point list has
            // both normals NaN, and VectorPointNormal keeps whatever value the record was
            // constructed with.
            for (int pn = 0; pn < DxfVerterexLst.Count; pn++)
            {
                VectorExpandForDxf3D vecInfo = DxfVerterexLst[pn];
                if (!Vector2.IsNaN(vecInfo.VectorPointNormalNext) && !Vector2.IsNaN(vecInfo.VectorPointNormalPre))
                {
                    // E.g. incoming normal (0,1) and outgoing normal (1,0) sum to (1,1), which
                    // normalizes to about (0.707, 0.707).
                    Vector2 vecv = vecInfo.VectorPointNormalNext + vecInfo.VectorPointNormalPre;
                    vecv.Normalize();
                    vecInfo.VectorPointNormal = vecv;
                }
                else if (!Vector2.IsNaN(vecInfo.VectorPointNormalNext) && Vector2.IsNaN(vecInfo.VectorPointNormalPre))
                {
                    vecInfo.VectorPointNormal = vecInfo.VectorPointNormalNext;
                }
                else if (Vector2.IsNaN(vecInfo.VectorPointNormalNext) && !Vector2.IsNaN(vecInfo.VectorPointNormalPre))
                {
                    vecInfo.VectorPointNormal = vecInfo.VectorPointNormalPre;
                }
            }
            
            result.DxfLwPolylineInner = PanelBottomInner;
            result.DxfLwPolylineOut = PanelBottomOut;
            result.DxfPointOut = Point3DxfOut;
            result.DxfPointInner = Point3Dxf;
            result.DxfVectorInfoList = DxfVerterexLst;
            // DxfLwPolyline is the caller's list itself, in its state after the orientation step
            // and not shifted by baseCenter.
            result.DxfLwPolyline = LineVertex;
            result.DxfBaseCenter = baseCenter;
            result.DxfPanelPointCloseDirection = closeDirection;
            result.DxfLwPolylineLength = lengthLwPolyLine;
            return result;
        }

        /// <summary>
        /// Bends points given in the XY plane onto the profile: xory 1 bends along X, with the
        /// profile lying in the XZ plane, and xory 2 bends along Y, with the profile in YZ. Each
        /// tuple in the result holds a 3D point and its normal, and any other xory returns null.
        /// The center is given twice, once in the flat plane (centerXoY) and once in 3D (center3D).
        /// </summary>
        public static List<Tuple<Vector3, Vector3>> GetArcPointFromXOY(List<Vector3> pointsXoY, List<VectorExpandForDxf3D> DxfVerterex, Vector3 centerXoY, Vector3 center3D, int xory)
        {
            List<Tuple<Vector3, Vector3>> result = new List<Tuple<Vector3, Vector3>>();
            if (xory == 1)
            {
                Vector2 center2D = new Vector2(center3D.X, center3D.Z);//圆心到封边轮廓线的投影距离点

                // centerIndex i + 0.5 marks a position inside segment i, between vertices i and
                // i+1. All walkers use this scale: whole numbers are vertices and halves are
                // segment interiors.
                Tuple<int,double,double> indexPre = GetCenterIndexPre(DxfVerterex, center2D);
                float centerIndex = indexPre.Item1 + 0.5f;
                double distanceCenterToPre = indexPre.Item2;
                double distanceCenterToNext = indexPre.Item3;
                // hasAddIndex -1 means nothing has been emitted yet, and preVec NaN means there is
                // no previous point; both carry over from one point to the next through ref.
                float hasAddIndex = -1;
                Vector3 preVec = Vector3.NaN;
                for (int pointsIndex = 0; pointsIndex < pointsXoY.Count; pointsIndex++)
                {
                    Vector3 itemObjEntity = pointsXoY[pointsIndex];
                    double rateStepXY = 0;
                    if (pointsIndex > 0)
                    {
                        // Signed slope of Y per unit X from the previous point, used to give
                        // inserted corners an interpolated height. An X step of 0.1 or less leaves
                        // it 0, and the corners then take the current point's Y. E.g. from (10,5)
                        // to (14,7) gives 0.5, and to (14,3) gives -0.5.
                        if (Math.Abs(itemObjEntity.X - pointsXoY[pointsIndex - 1].X) > 0.1)
                        {
                            rateStepXY = Math.Abs((itemObjEntity.Y - pointsXoY[pointsIndex - 1].Y) / (itemObjEntity.X - pointsXoY[pointsIndex - 1].X));
                            if (itemObjEntity.Y < pointsXoY[pointsIndex - 1].Y)
                            {
                                rateStepXY = -rateStepXY;
                            }
                        }
                    }
                    // Because hasAddIndex and preVec pass by ref, each point continues from where
                    // the previous one ended, so the corners inserted depend on the order of
                    // pointsXoY.
                    result.AddRange(GetArcVertexForPointsSubInX(DxfVerterex, itemObjEntity, centerXoY, center2D, ref hasAddIndex, centerIndex, distanceCenterToPre, distanceCenterToNext, rateStepXY, ref preVec));
                }
                return result;
            }
            else if (xory == 2)
            {
                // Same steps as the X case with the axes swapped: the center projects to (Y, Z),
                // and the slope is X per unit Y, signed by the X change.
                Vector2 center2D = new Vector2(center3D.Y, center3D.Z);//圆心到封边轮廓线的投影距离点

                Tuple<int, double, double> indexPre = GetCenterIndexPre(DxfVerterex, center2D);
                float centerIndex = indexPre.Item1 + 0.5f;
                double distanceCenterToPre = indexPre.Item2;
                double distanceCenterToNext = indexPre.Item3;
                float hasAddIndex = -1;
                Vector3 preVec = Vector3.NaN;
                for (int pointsIndex = 0; pointsIndex < pointsXoY.Count; pointsIndex++)
                {
                    Vector3 itemObjEntity = pointsXoY[pointsIndex];

                    double rateStepXY = 0;
                    if (pointsIndex > 0)
                    {
                        if (Math.Abs(itemObjEntity.Y - pointsXoY[pointsIndex - 1].Y) > 0.1)
                        {
                            rateStepXY = Math.Abs((itemObjEntity.X - pointsXoY[pointsIndex - 1].X) / (itemObjEntity.Y - pointsXoY[pointsIndex - 1].Y));
                            if (itemObjEntity.X < pointsXoY[pointsIndex - 1].X)
                            {
                                rateStepXY = -rateStepXY;
                            }
                        }
                    }
                    result.AddRange(GetArcVertexForPointsSubInY(DxfVerterex, itemObjEntity, centerXoY, center2D, ref hasAddIndex, centerIndex, distanceCenterToPre, distanceCenterToNext, rateStepXY, ref preVec));
                }
                return result;
            }
            // Any xory other than 1 or 2 produces no list at all.
            return null;
        }
        /// <summary>
        /// Returns the index of the segment whose perpendicular-foot distance (Item1 of
        /// GetPerpendicularFootDistance) to center2D is smallest, together with the straight
        /// distances from center2D to that segment's start and end vertices. On a tie the first
        /// segment wins because the test is strict. With one vertex no segment is tested, the index
        /// stays 0 and the end distance stays 0; an empty list throws when the start vertex is
        /// read.
        /// </summary>
        public static Tuple<int, double, double> GetCenterIndexPre(List<VectorExpandForDxf3D> DxfVerterex, Vector2 center2D)
        {
            double distanceMin = double.PositiveInfinity;
            int targetIndex = 0;
            for (int i = 0; i < (DxfVerterex.Count - 1); i++)
            {
                var result = GeoMathUtil.GetPerpendicularFootDistance(DxfVerterex[i].VectorPoint, DxfVerterex[i + 1].VectorPoint, center2D);
                if (result.Item1 < distanceMin)
                {
                    distanceMin = result.Item1;
                    targetIndex = i;
                }
            }
            double distanceCenterToPre = 0;
            double distanceCenterToNext = 0;
            // targetIndex starts at 0 and only takes loop indices, so this branch always runs.
            if (targetIndex >= 0)
            {
                distanceCenterToPre = Vector2.Distance(center2D, DxfVerterex[targetIndex].VectorPoint);
            }
            if (targetIndex < (DxfVerterex.Count - 1))
            {
                distanceCenterToNext = Vector2.Distance(center2D, DxfVerterex[targetIndex + 1].VectorPoint);
            }

            return new Tuple<int, double, double>(targetIndex, distanceCenterToPre, distanceCenterToNext);

        }
        /// <summary>
        /// Places one point. Its signed X offset from the center is used as a distance along the
        /// profile measured from center2D: a negative offset walks toward higher vertex indices and
        /// a positive one toward lower. The emitted point keeps the input Y and takes its X and Z
        /// from the profile. Corners passed since the last position are inserted before it, and
        /// hasAddIndex moves to the new position.
        /// </summary>
        public static List<Tuple<Vector3, Vector3>> GetArcVertexForPointsSubInX(List<VectorExpandForDxf3D> DxfVerterex, Vector3 itemObjEntity, Vector3 centerXoY, Vector2 center2D, ref float hasAddIndex, float centerIndex, double distanceCenterToPre, double distanceCenterToNext, double rateStepXY, ref Vector3 preVec)
        {
            List<Tuple<Vector3, Vector3>> resultList = new List<Tuple<Vector3, Vector3>>();

            // Offset in the flat plane; its sign picks the walk direction and its size is the
            // distance to cover along the profile.
            double dsctxoy = (itemObjEntity.X - centerXoY.X);
            int countDxfVerterex = DxfVerterex.Count;
            // For a point on the center (within 0.00005), corners between the last position and
            // the center are inserted first, and then center2D itself is emitted.
            if (Math.Abs(dsctxoy) < 0.00005)
            {
                resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, -1, centerIndex, 0, rateStepXY, preVec, 1));
                // If the last position already is the center, the center point is not emitted a
                // second time.
                if (hasAddIndex != centerIndex)
                {
                    int centerIndexn = (int)(centerIndex);
                    // The center point uses the outgoing normal of vertex (int)centerIndex, which
                    // is the normal of the center segment.
                    resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(center2D.X, itemObjEntity.Y, center2D.Y), new Vector3(DxfVerterex[centerIndexn].VectorPointNormalNext.X, 0, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                    hasAddIndex = centerIndex;
                }
            }
            else if (dsctxoy < 0)
            {
                // Walking toward higher indices starts at the end vertex of the center segment;
                // e.g. centerIndex 2.5 gives vertex 3.
                int centerIndexn = (int)(Math.Ceiling(centerIndex));
                int targetIndex = (int)SidePosition.Next;
                // When the offset equals the distance to that vertex, the point is the vertex
                // itself, and AddDxfVertexToObj emits it as a corner.
                if (Math.Abs(distanceCenterToNext + dsctxoy) < 0.00005)
                {
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 1));
                }
                else if ((distanceCenterToNext + dsctxoy) > 0)
                {
                    // The point lies inside the center segment: it is placed |offset| from
                    // center2D toward the vertex, with that segment's normal. SidePosition.Next's
                    // integer value goes in as distanceDirection; AddDxfVertexToObj treats 0 as a
                    // point exactly on a vertex and 1 or any other value as the two in-segment
                    // cases.
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 1));
                    Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(center2D, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                    resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(movePoint.X, itemObjEntity.Y, movePoint.Y), new Vector3(DxfVerterex[centerIndexn].VectorPointNormalPre.X, 0, DxfVerterex[centerIndexn].VectorPointNormalPre.Y)));
                    // The new position, centerIndexn - 0.5, is the center segment again.
                    hasAddIndex = centerIndexn - 0.5f;
                }
                else
                {
                    // The point lies past that vertex, so its distance is used up and the walk
                    // goes on segment by segment. E.g. centerIndex 2.5, distanceCenterToNext 3,
                    // NextLength of vertex 3 equal to 4 and offset -5: -2 remains, 4 - 2 > 0, so
                    // the point sits 2 along from vertex 3 toward vertex 4 and the position
                    // becomes 3.5.
                    dsctxoy += distanceCenterToNext;
                    Vector2 centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                    double distanceTwoPoint = DxfVerterex[centerIndexn].NextLength;
                    centerIndexn += 1;
                    // The loop stops at the end of the list, when no distance remains, or at a
                    // zero-length segment. In those cases, such as starting from the last vertex
                    // whose NextLength is 0, the point adds nothing.
                    while (centerIndexn >= 0 && centerIndexn < countDxfVerterex && dsctxoy < 0 && distanceTwoPoint > 0)
                    {
                        if (Math.Abs(distanceTwoPoint + dsctxoy) < 0.00005)
                        {
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 1));
                            break;
                        }
                        else if ((distanceTwoPoint + dsctxoy) < 0)
                        {
                            // Past the last vertex: corners up to it are inserted with slope 0,
                            // then the point is extrapolated along the last segment's direction,
                            // measured from the vertex before it by the full remaining distance.
                            // The position becomes last + 0.5, beyond the end, and the next
                            // NextLength of 0 ends the loop.
                            if (centerIndexn == (countDxfVerterex - 1))
                            {
                                if (hasAddIndex < centerIndexn)
                                {
                                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, 0, preVec, 1));
                                }
                                Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                                resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(movePoint.X, itemObjEntity.Y, movePoint.Y), new Vector3(DxfVerterex[centerIndexn].VectorPointNormalPre.X, 0, DxfVerterex[centerIndexn].VectorPointNormalPre.Y)));
                                hasAddIndex = centerIndexn + 0.5f;
                            }
                            // Advance one segment: use up its length and move the start point and
                            // index forward.
                            dsctxoy += distanceTwoPoint;
                            centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                            distanceTwoPoint = DxfVerterex[centerIndexn].NextLength;
                            centerIndexn += 1;
                        }
                        else
                        {
                            // The remaining distance ends inside the segment that finishes at
                            // centerIndexn; the point is placed that far from the previous vertex,
                            // with the segment's normal, and the position becomes that segment's
                            // midpoint.
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 1));
                            Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                            resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(movePoint.X, itemObjEntity.Y, movePoint.Y), new Vector3(DxfVerterex[centerIndexn].VectorPointNormalPre.X, 0, DxfVerterex[centerIndexn].VectorPointNormalPre.Y)));
                            hasAddIndex = centerIndexn - 0.5f;
                            break;
                        }
                    }
                }
            }
            else if (dsctxoy > 0)
            {
                // Walking toward lower indices starts at the start vertex of the center segment,
                // e.g. 2 for 2.5, and uses distanceCenterToPre, PreLength and outgoing normals in
                // place of the next-side values.
                int centerIndexn = (int)(centerIndex);
                int targetIndex = (int)SidePosition.Pre;
                // Same cases as the other direction: exactly on the vertex, inside the center
                // segment, or past it.
                if (Math.Abs(distanceCenterToPre - dsctxoy) < 0.00005)
                {
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 1));
                }
                else if ((distanceCenterToPre - dsctxoy) > 0)
                {
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 1));
                    Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(center2D, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                    resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(movePoint.X, itemObjEntity.Y, movePoint.Y), new Vector3(DxfVerterex[centerIndexn].VectorPointNormalNext.X, 0, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                    hasAddIndex = centerIndexn + 0.5f;
                }
                else
                {
                    dsctxoy -= distanceCenterToPre;
                    Vector2 centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                    double distanceTwoPoint = DxfVerterex[centerIndexn].PreLength;
                    centerIndexn -= 1;
                    // Same stop rules as the forward walk, now bounded by vertex 0.
                    while (centerIndexn < countDxfVerterex && centerIndexn >= 0 && dsctxoy > 0 && distanceTwoPoint > 0)
                    {
                        if (Math.Abs(distanceTwoPoint - dsctxoy) < 0.00005)
                        {
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 1));
                            break;
                        }
                        else if ((distanceTwoPoint - dsctxoy) < 0)
                        {
                            // Past vertex 0, the point is extrapolated backward along the first
                            // segment and the position set to -0.5. That marker is not -1, so
                            // later calls still insert corners.
                            if (centerIndexn == 0)
                            {
                                if (hasAddIndex > centerIndexn)
                                {
                                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, 0, preVec, 1));
                                }
                                Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                                resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(movePoint.X, itemObjEntity.Y, movePoint.Y), new Vector3(DxfVerterex[centerIndexn].VectorPointNormalNext.X, 0, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                                hasAddIndex = -0.5f;
                            }
                            dsctxoy -= distanceTwoPoint;
                            centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                            distanceTwoPoint = DxfVerterex[centerIndexn].PreLength;
                            centerIndexn -= 1;
                        }
                        else
                        {
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 1));
                            Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                            resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(movePoint.X, itemObjEntity.Y, movePoint.Y), new Vector3(DxfVerterex[centerIndexn].VectorPointNormalNext.X, 0, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                            hasAddIndex = centerIndexn + 0.5f;
                            break;
                        }
                    }
                }
            }
            // preVec becomes the last emitted point, so the next call's height interpolation
            // starts from it; a call that emits nothing leaves it unchanged.
            if (resultList.Count > 0)
            {
                preVec = resultList[resultList.Count - 1].Item1;
            }
            return resultList;
        }
        /// <summary>
        /// Same walk as GetArcVertexForPointsSubInX, but driven by the Y offset from the center.
        /// The emitted point keeps the input X and takes its Y and Z from the profile, its normals
        /// have no X part, and xorY 2 is passed to AddDxfVertexToObj for this layout.
        /// </summary>
        public static List<Tuple<Vector3, Vector3>> GetArcVertexForPointsSubInY(List<VectorExpandForDxf3D> DxfVerterex, Vector3 itemObjEntity, Vector3 centerXoY, Vector2 center2D, ref float hasAddIndex, float centerIndex, double distanceCenterToPre, double distanceCenterToNext, double rateStepXY, ref Vector3 preVec)
        {
            List<Tuple<Vector3, Vector3>> resultList = new List<Tuple<Vector3, Vector3>>();

            double dsctxoy = (itemObjEntity.Y - centerXoY.Y);
            int countDxfVerterex = DxfVerterex.Count;
            if (Math.Abs(dsctxoy) < 0.00005)
            {
                resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, -1, centerIndex, 0, rateStepXY, preVec, 2));
                if (hasAddIndex != centerIndex)
                {
                    int centerIndexn = (int)(centerIndex);
                    // Center point in this layout: input X, center2D.X as world Y, center2D.Y as
                    // world Z.
                    resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, center2D.X, center2D.Y), new Vector3(0, DxfVerterex[centerIndexn].VectorPointNormalNext.X, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                    hasAddIndex = centerIndex;
                }
            }
            else if (dsctxoy < 0)
            {
                // Same index choices and 0.00005 tolerance as in the X walker; only the layout of
                // the output tuples differs.
                int centerIndexn = (int)(Math.Ceiling(centerIndex));
                int targetIndex = (int)SidePosition.Next;
                if (Math.Abs(distanceCenterToNext + dsctxoy) < 0.00005)
                {
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 2));
                }
                else if ((distanceCenterToNext + dsctxoy) > 0)
                {
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 2));
                    Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(center2D, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                    resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, movePoint.X, movePoint.Y), new Vector3(0, DxfVerterex[centerIndexn].VectorPointNormalPre.X, DxfVerterex[centerIndexn].VectorPointNormalPre.Y)));
                    hasAddIndex = centerIndexn - 0.5f;
                }
                else
                {
                    dsctxoy += distanceCenterToNext;
                    Vector2 centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                    double distanceTwoPoint = DxfVerterex[centerIndexn].NextLength;
                    centerIndexn += 1;
                    while (centerIndexn >= 0 && centerIndexn < countDxfVerterex && dsctxoy < 0 && distanceTwoPoint > 0)
                    {
                        if (Math.Abs(distanceTwoPoint + dsctxoy) < 0.00005)
                        {
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 2));
                            break;
                        }
                        else if ((distanceTwoPoint + dsctxoy) < 0)
                        {
                            if (centerIndexn == (countDxfVerterex - 1))
                            {
                                if (hasAddIndex < centerIndexn)
                                {
                                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, 0, preVec, 2));
                                }
                                Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                                // Extrapolated point past the last vertex, laid out as (input X,
                                // profile X, profile Y).
                                resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, movePoint.X, movePoint.Y), new Vector3(0, DxfVerterex[centerIndexn].VectorPointNormalPre.X, DxfVerterex[centerIndexn].VectorPointNormalPre.Y)));
                                hasAddIndex = centerIndexn + 0.5f;
                            }

                            dsctxoy += distanceTwoPoint;
                            centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                            distanceTwoPoint = DxfVerterex[centerIndexn].NextLength;
                            centerIndexn += 1;
                        }
                        else
                        {
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 2));
                            Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                            resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, movePoint.X, movePoint.Y), new Vector3(0, DxfVerterex[centerIndexn].VectorPointNormalPre.X, DxfVerterex[centerIndexn].VectorPointNormalPre.Y)));
                            hasAddIndex = centerIndexn - 0.5f;
                            break;
                        }
                    }
                }
            }
            else if (dsctxoy > 0)
            {
                int centerIndexn = (int)(centerIndex);
                int targetIndex = (int)SidePosition.Pre;
                if (Math.Abs(distanceCenterToPre - dsctxoy) < 0.00005)
                {
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 2));
                }
                else if ((distanceCenterToPre - dsctxoy) > 0)
                {
                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 2));
                    Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(center2D, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                    resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, movePoint.X, movePoint.Y), new Vector3(0, DxfVerterex[centerIndexn].VectorPointNormalNext.X, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                    hasAddIndex = centerIndexn + 0.5f;
                }
                else
                {
                    dsctxoy -= distanceCenterToPre;
                    Vector2 centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                    double distanceTwoPoint = DxfVerterex[centerIndexn].PreLength;
                    centerIndexn -= 1;
                    while (centerIndexn < countDxfVerterex && centerIndexn >= 0 && dsctxoy > 0 && distanceTwoPoint > 0)
                    {
                        if (Math.Abs(distanceTwoPoint - dsctxoy) < 0.00005)
                        {
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, 0, rateStepXY, preVec, 2));
                            break;
                        }
                        else if ((distanceTwoPoint - dsctxoy) < 0)
                        {
                            if (centerIndexn == 0)
                            {
                                if (hasAddIndex > centerIndexn)
                                {
                                    resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, 0, preVec, 2));
                                }
                                Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                                resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, movePoint.X, movePoint.Y), new Vector3(0, DxfVerterex[centerIndexn].VectorPointNormalNext.X, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                                // The same -0.5 marker as in the X walker after running off vertex
                                // 0.
                                hasAddIndex = -0.5f;
                            }
                            dsctxoy -= distanceTwoPoint;
                            centerToNextPoint = DxfVerterex[centerIndexn].VectorPoint;
                            distanceTwoPoint = DxfVerterex[centerIndexn].PreLength;
                            centerIndexn -= 1;
                        }
                        else
                        {
                            resultList.AddRange(AddDxfVertexToObj(DxfVerterex, itemObjEntity, ref hasAddIndex, centerIndexn, centerIndex, targetIndex, rateStepXY, preVec, 2));
                            Vector2 movePoint = GeoMathUtil.MovePointAlongVectorTarget(centerToNextPoint, DxfVerterex[centerIndexn].VectorPoint, Math.Abs(dsctxoy));
                            resultList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, movePoint.X, movePoint.Y), new Vector3(0, DxfVerterex[centerIndexn].VectorPointNormalNext.X, DxfVerterex[centerIndexn].VectorPointNormalNext.Y)));
                            hasAddIndex = centerIndexn + 0.5f;
                            break;
                        }
                    }
                }
            }
            // preVec is updated as in the X walker, so height interpolation continues from the
            // last emitted point.
            if (resultList.Count > 0)
            {
                preVec = resultList[resultList.Count - 1].Item1;
            }
            return resultList;
        }
        /// <summary>
        /// Returns the profile vertices between the last emitted position hasAddIndex and the
        /// position reached by the current point, in walking order, and moves hasAddIndex to the
        /// last one covered. targetIndexOld is the vertex next to the new point, or -1 for the
        /// center, and distanceDirection says whether the point is exactly on that vertex (0) or
        /// inside a segment on one side of it. xorY picks the tuple layout.
        /// </summary>
        static List<Tuple<Vector3, Vector3>> AddDxfVertexToObj(List<VectorExpandForDxf3D> DxfVerterex, Vector3 itemObjEntity, ref float hasAddIndex, int targetIndexOld, float centerIndex, int distanceDirection, double rateStepXY, Vector3 preVec, int xorY = 2)
        {
            int targetIndex = targetIndexOld; int targetSide = (int)SidePosition.Null;
            // With hasAddIndex -1 nothing has been emitted yet, so there is no range to fill and
            // the first point never brings corners.
            if (hasAddIndex == -1)
            {
                return new List<Tuple<Vector3, Vector3>>();
            }
            int addStart = -1;
            List<Tuple<Vector3, Vector3>> tupleList = new List<Tuple<Vector3, Vector3>>();

            if (distanceDirection == 0)
            {
                // For the center, the range ends at whichever end of the center segment faces the
                // last position; e.g. last position 5 and centerIndex 2.5 give addStart 3, walking
                // down.
                if (targetIndex == -1)
                {
                    if (hasAddIndex > centerIndex)
                    {
                        addStart = (int)(Math.Ceiling(centerIndex));
                        targetSide = (int)SidePosition.Next;
                    }
                    else
                    {
                        addStart = (int)(centerIndex);
                        targetSide = (int)SidePosition.Pre;
                    }
                }//处理--之前的点 ++nexte的点
                else if (hasAddIndex > targetIndex)//处理--之前的点
                {
                    addStart = targetIndex;
                    targetSide = (int)SidePosition.Next;
                }
                else//处理++nexte的点
                {
                    addStart = targetIndex;
                    targetSide = (int)SidePosition.Pre;
                }
            }
            else if (distanceDirection == 1)
            {
                // For distanceDirection 1 the range ends at targetIndex + 1 when coming from
                // above, and at targetIndex when coming from below.
                if (hasAddIndex > targetIndex)//处理--之前的点
                {
                    addStart = targetIndex + 1;
                    targetSide = (int)SidePosition.Next;
                }
                else//处理++nexte的点
                {
                    addStart = targetIndex;
                    targetSide = (int)SidePosition.Pre;
                }
            }
            else
            {
                // For any other value the range ends at targetIndex when coming from above, and at
                // targetIndex - 1 when coming from below.
                if (hasAddIndex > targetIndex)//处理--之前的点
                {
                    addStart = targetIndex;
                    targetSide = (int)SidePosition.Next;
                }
                else//处理++nexte的点
                {
                    addStart = targetIndex - 1;
                    targetSide = (int)SidePosition.Pre;
                }
            }
            // Walking down emits vertices from the first whole index below hasAddIndex down to
            // addStart. E.g. hasAddIndex 5.5 with addStart 3 gives vertices 5, 4, 3, while
            // hasAddIndex 5 gives 4, 3, because vertex 5 was already emitted. If hasAddIndex is
            // not above addStart, nothing is emitted and the position stays.
            if (targetSide == (int)SidePosition.Next && (hasAddIndex > addStart))
            {
                int aroundIndex = (int)(Math.Ceiling(hasAddIndex));
                if (xorY == 1)
                {
                    // xorY 1 layout: (vertex X, height, vertex Y), with the vertex's incoming
                    // normal placed in XZ.
                    for (int i = aroundIndex - 1; i >= addStart; i--)
                    {
                        if (rateStepXY == 0)
                        {
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(DxfVerterex[i].VectorPoint.X, itemObjEntity.Y, DxfVerterex[i].VectorPoint.Y), new Vector3(DxfVerterex[i].VectorPointNormalPre.X, 0, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                        else
                        {
                            // With a slope, the height is preVec's height plus the straight
                            // distance in the profile plane from preVec to the vertex times the
                            // slope; e.g. preVec at (0,0) with height 10, vertex (3,4) and slope
                            // 0.5 give 12.5. A NaN or zero preVec adds nothing. preVec does not
                            // change inside the loop, so every vertex measures from the same
                            // point.
                            double disTemp = 0;
                            Vector2 preVec2 = new Vector2(preVec.X, preVec.Z);
                            if (!Vector3.IsNaNOrZero(preVec))
                            {
                                disTemp = Vector2.Distance(preVec2, DxfVerterex[i].VectorPoint) * rateStepXY;
                            }
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(DxfVerterex[i].VectorPoint.X, preVec.Y + disTemp, DxfVerterex[i].VectorPoint.Y), new Vector3(DxfVerterex[i].VectorPointNormalPre.X, 0, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                    }
                }
                else
                {
                    // xorY 2 layout: the height goes to X and the profile point to (Y, Z).
                    for (int i = aroundIndex - 1; i >= addStart; i--)
                    {
                        if (rateStepXY == 0)
                        {
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, DxfVerterex[i].VectorPoint.X, DxfVerterex[i].VectorPoint.Y), new Vector3(0, DxfVerterex[i].VectorPointNormalPre.X, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                        else
                        {
                            double disTemp = 0;
                            Vector2 preVec2 = new Vector2(preVec.Y, preVec.Z);
                            if (!Vector3.IsNaNOrZero(preVec))
                            {
                                disTemp = Vector2.Distance(preVec2, DxfVerterex[i].VectorPoint) * rateStepXY;
                            }
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(preVec.X + disTemp, DxfVerterex[i].VectorPoint.X, DxfVerterex[i].VectorPoint.Y), new Vector3(0, DxfVerterex[i].VectorPointNormalPre.X, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                    }
                }
                // The position now sits on the last vertex emitted, so the next call starts beyond
                // it.
                hasAddIndex = addStart;
            }
            else if (targetSide == (int)SidePosition.Pre && (hasAddIndex < addStart))
            {
                // Walking up starts at the first whole index above the integer part of
                // hasAddIndex; e.g. hasAddIndex 1.5 with addStart 4 gives vertices 2, 3, 4.
                int aroundIndex = (int)(hasAddIndex);
                if (xorY == 1)
                {
                    for (int i = aroundIndex + 1; i <= addStart; i++)
                    {
                        if (rateStepXY == 0)
                        {
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(DxfVerterex[i].VectorPoint.X, itemObjEntity.Y, DxfVerterex[i].VectorPoint.Y), new Vector3(DxfVerterex[i].VectorPointNormalPre.X, 0, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                        else
                        {
                            double disTemp = 0;
                            Vector2 preVec2 = new Vector2(preVec.X, preVec.Z);
                            if (!Vector3.IsNaNOrZero(preVec))
                            {
                                disTemp = Vector2.Distance(preVec2, DxfVerterex[i].VectorPoint) * rateStepXY;
                            }
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(DxfVerterex[i].VectorPoint.X, preVec.Y + disTemp, DxfVerterex[i].VectorPoint.Y), new Vector3(DxfVerterex[i].VectorPointNormalPre.X, 0, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                    }
                }
                else
                {
                    for (int i = aroundIndex + 1; i <= addStart; i++)
                    {
                        if (rateStepXY == 0)
                        {
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(itemObjEntity.X, DxfVerterex[i].VectorPoint.X, DxfVerterex[i].VectorPoint.Y), new Vector3(0, DxfVerterex[i].VectorPointNormalPre.X, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                        else
                        {
                            double disTemp = 0;
                            Vector2 preVec2 = new Vector2(preVec.Y, preVec.Z);
                            if (!Vector3.IsNaNOrZero(preVec))
                            {
                                disTemp = Vector2.Distance(preVec2, DxfVerterex[i].VectorPoint) * rateStepXY;
                            }
                            tupleList.Add(new Tuple<Vector3, Vector3>(new Vector3(preVec.X + disTemp, DxfVerterex[i].VectorPoint.X, DxfVerterex[i].VectorPoint.Y), new Vector3(0, DxfVerterex[i].VectorPointNormalPre.X, DxfVerterex[i].VectorPointNormalPre.Y)));
                        }
                    }
                }

                // As in the downward walk, the position moves onto the last vertex emitted.
                hasAddIndex = addStart;
            }
            return tupleList;
        }
    }
}
