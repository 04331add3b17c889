using netDxf;
using netDxf.Entities;
using netToolLib;
using NceCrcHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using static NceCrcHelper.NceCrcApi;

namespace netCore.netMap
{
    /// <summary>
    /// Plane geometry used by the tool-path builders: moving points along vectors, polygon winding and
    /// containment, segment intersections, rotations, and the cutter-radius offset of a polyline
    /// (PoylinePtVsDoCrc), the managed counterpart of NceCrcApi.DoCrc.
    /// </summary>
    public static class GeoMathUtil
    {
        /// <summary>Tolerance of point coordinates (mm).</summary>
        private const double PointPrecision = 0.001;

        #region compare

        public static bool CompareDouble(double d1, double d2)
        {
            return CMathHelper.CompareDouble(d1, d2);
        }

        public static bool CompareDouble(double d1, double d2, double precision)
        {
            return Math.Abs(d1 - d2) < precision;
        }

        /// <summary>Two coordinates are the same point coordinate (within 0.001).</summary>
        public static bool IsDoubleInPointEqual(double d1, double d2)
        {
            return Math.Abs(d1 - d2) < PointPrecision;
        }

        #endregion

        #region vectors and points

        /// <summary>The point moved by distance along the direction of vector.</summary>
        public static Vector2 MovePointAlongVector(Vector2 point, Vector2 vector, double distance)
        {
            double len = vector.Modulus();
            if (len < MathHelper.Epsilon) return point;
            return point + vector * (distance / len);
        }

        public static Vector3 MovePointAlongVector(Vector3 point, Vector3 vector, double distance)
        {
            double len = vector.Modulus();
            if (len < MathHelper.Epsilon) return point;
            return point + vector * (distance / len);
        }

        public static Vector3 MovePointAlongVector(Vector3 point, Vector2 vector, double distance)
        {
            return MovePointAlongVector(point, new Vector3(vector.X, vector.Y, 0), distance);
        }

        public static Vector2 MovePointAlongVector(Vector2 point, Vector3 vector, double distance)
        {
            return MovePointAlongVector(point, new Vector2(vector.X, vector.Y), distance);
        }

        /// <summary>The point moved by distance toward target.</summary>
        public static Vector2 MovePointAlongVectorTarget(Vector2 point, Vector2 target, double distance)
        {
            return MovePointAlongVector(point, target - point, distance);
        }

        /// <summary>The unit direction from start to end.</summary>
        public static Vector2 GetVectorFromPoints(Vector2 start, Vector2 end)
        {
            return Vector2.Normalize(end - start);
        }

        public static Vector2 GetVectorFromPoints(Vector3 start, Vector3 end)
        {
            return GetVectorFromPoints(new Vector2(start.X, start.Y), new Vector2(end.X, end.Y));
        }

        /// <summary>The unit direction from start to end in space.</summary>
        public static Vector3 GetVector3FromPoints(Vector3 start, Vector3 end)
        {
            return Vector3.Normalize(end - start);
        }

        /// <summary>
        /// The unit normal of the line start→end: to its left (counter-clockwise turn) when isLeft is
        /// true, to its right otherwise.
        /// </summary>
        public static Vector2 GetPerpendicularVector(Vector2 start, Vector2 end, bool isLeft)
        {
            Vector2 dir = GetVectorFromPoints(start, end);
            return isLeft ? new Vector2(-dir.Y, dir.X) : new Vector2(dir.Y, -dir.X);
        }

        /// <summary>The point at distance from start on the line start→end.</summary>
        public static Vector2 GetPointOnLine(Vector2 start, Vector2 end, double distance)
        {
            return MovePointAlongVector(start, end - start, distance);
        }

        /// <summary>The line end→start prolonged beyond start by distance: the new start.</summary>
        public static Vector3 GetProLongPoint(Vector3 start, Vector3 end, double distance)
        {
            return MovePointAlongVector(start, start - end, distance);
        }

        /// <summary>The mirror image of vector in the line whose normal is given.</summary>
        public static Vector2 GetSymmetricVector(Vector2 vector, Vector2 normal)
        {
            Vector2 n = Vector2.Normalize(normal);
            return vector - n * (2 * Vector2.DotProduct(vector, n));
        }

        /// <summary>
        /// Direction angle of the line from start to end, degrees in [0, 360), measured clockwise
        /// from +X like CMathHelper.GetTheta (callers take 360 minus it for the counter-clockwise angle).
        /// </summary>
        public static double GetTheta(Vector2 start, Vector2 end)
        {
            double theta = -Math.Atan2(end.Y - start.Y, end.X - start.X) * MathHelper.RadToDeg;
            if (theta < 0) theta += 360;
            if (theta >= 360) theta -= 360;
            return theta;
        }

        /// <summary>
        /// Clockwise angle (degrees, [0, 360)) that turns from into to, rounded to digits; with reverse
        /// the counter-clockwise one (360 minus it), which turns back.
        /// </summary>
        public static double CalculateAngle(Vector2 from, Vector2 to, bool reverse, int digits)
        {
            double ccw = Math.Atan2(Vector2.CrossProduct(from, to), Vector2.DotProduct(from, to)) * MathHelper.RadToDeg;
            double cw = -ccw;
            if (cw < 0) cw += 360;
            double angle = reverse ? 360 - cw : cw;
            angle = Math.Round(angle, digits);
            if (angle >= 360) angle -= 360;
            return angle;
        }

        /// <summary>Angle between two space vectors in radians, rounded to digits.</summary>
        public static double CalculateAngleRadians(Vector3 u, Vector3 v, int digits)
        {
            return Math.Round(Vector3.AngleBetween(u, v), digits);
        }

        /// <summary>
        /// angle is the unsigned angle (degrees) at corner between the edges to prev and to next. It
        /// becomes the reflex angle (360 - angle) where the path prev→corner→next turns clockwise, so
        /// that it is the inner angle of a counter-clockwise outline.
        /// </summary>
        public static void AjustAngle(Vector2 prev, Vector2 corner, Vector2 next, ref double angle)
        {
            double cross = Vector2.CrossProduct(corner - prev, next - corner);
            if (cross < 0)
            {
                angle = 360 - angle;
            }
        }

        /// <summary>point rotated clockwise about center by angle degrees.</summary>
        public static Vector2 RotatePointClockwise(Vector2 point, Vector2 center, double angle)
        {
            double a = -angle * MathHelper.DegToRad;
            double dx = point.X - center.X, dy = point.Y - center.Y;
            return new Vector2(center.X + dx * Math.Cos(a) - dy * Math.Sin(a), center.Y + dx * Math.Sin(a) + dy * Math.Cos(a));
        }

        /// <summary>point rotated clockwise in XY about center by angle degrees; Z stays.</summary>
        public static Vector3 RotatePointClockwise3(Vector3 point, Vector3 center, double angle)
        {
            Vector2 r = RotatePointClockwise(new Vector2(point.X, point.Y), new Vector2(center.X, center.Y), angle);
            return new Vector3(r.X, r.Y, point.Z);
        }

        /// <summary>A plane vector rotated about axis by angle radians (the XY part of the result).</summary>
        public static Vector2 RotateAboutAxis(Vector2 vector, Vector3 axis, double angle)
        {
            Vector3 r = MathHelper.RotateAboutAxis(new Vector3(vector.X, vector.Y, 0), axis, angle);
            return new Vector2(r.X, r.Y);
        }

        /// <summary>vector rotated about axis by angle radians.</summary>
        public static Vector3 RotateVectorAroundAxis(Vector3 axis, Vector3 vector, double angle)
        {
            return MathHelper.RotateAboutAxis(vector, axis, angle);
        }

        /// <summary>The foot of the perpendicular from point to the line start→end.</summary>
        public static Vector2 PointV2ToLineDistance(Vector2 point, Vector2 start, Vector2 end)
        {
            Vector2 d = end - start;
            double len2 = Vector2.DotProduct(d, d);
            if (len2 < MathHelper.Epsilon) return start;
            double t = Vector2.DotProduct(point - start, d) / len2;
            return start + d * t;
        }

        /// <summary>
        /// Distance from point to the segment start→end (Item1) and the nearest point of the segment
        /// (Item2).
        /// </summary>
        public static Tuple<double, Vector2> GetPerpendicularFootDistance(Vector2 start, Vector2 end, Vector2 point)
        {
            Vector2 d = end - start;
            double len2 = Vector2.DotProduct(d, d);
            double t = len2 < MathHelper.Epsilon ? 0 : Vector2.DotProduct(point - start, d) / len2;
            t = Math.Max(0, Math.Min(1, t));
            Vector2 foot = start + d * t;
            return new Tuple<double, Vector2>(Vector2.Distance(point, foot), foot);
        }

        /// <summary>The line through two points in general form.</summary>
        public static netMapModel.CLine MakeLine(Vector2 pt1, Vector2 pt2)
        {
            return netMapModel.CLine.MakeLine(pt1, pt2);
        }

        /// <summary>
        /// Points of an ellipse (closed, first point repeated last) with axes length × width around
        /// center, turned by rotateAngle degrees.
        /// </summary>
        public static List<Vector3> EllipsePolygonalVertexes(Vector3 center, double rotateAngle, double length, double width)
        {
            List<Vector3> points = new List<Vector3>();
            if (length <= 0 || width <= 0) return points;
            int n = 72;
            double a = length / 2, b = width / 2, rot = rotateAngle * MathHelper.DegToRad;
            double cos = Math.Cos(rot), sin = Math.Sin(rot);
            for (int i = 0; i <= n; i++)
            {
                double t = 2 * Math.PI * (i % n) / n;
                double x = a * Math.Cos(t), y = b * Math.Sin(t);
                points.Add(new Vector3(center.X + x * cos - y * sin, center.Y + x * sin + y * cos, center.Z));
            }
            return points;
        }

        #endregion

        #region faces

        /// <summary>
        /// A point of a face layout (point, laid out in viewMinX..viewMaxX × viewMinY..viewMaxY) put on
        /// the real face targetFace of the panel (panelMin/Max): layout X runs along the face, layout Y
        /// up the thickness; faceCoord is the coordinate of the face plane along its normal axis, and
        /// depth + z go along the outward normal (negative = into the panel). width/length are the
        /// layout's size; for faces seen mirrored, X is measured back from the layout's far end.
        /// </summary>
        public static Vector3 GetVector3FromVertexByFaceNormal(OperatePlaneFlags viewFace, OperatePlaneFlags targetFace, double faceCoord, double depth,
            Vector2 point, double z, double viewMinX, double viewMinY, double viewMaxX, double viewMaxY,
            double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double width, double length)
        {
            Vector3 normal = OperatePlaneUtil.GetFaceNormal(targetFace);
            double u = point.X - viewMinX;
            double v = point.Y - viewMinY;
            double along = depth + z;
            if (normal.Z != 0)
            {
                // top/bottom: the layout is the panel's plan; the bottom is seen mirrored in X
                double x = normal.Z > 0 ? panelMinX + u : panelMaxX - u;
                return new Vector3(x, panelMinY + v, faceCoord + along * normal.Z);
            }
            if (normal.Y != 0)
            {
                double x = normal.Y < 0 ? panelMinX + u : panelMaxX - u;
                return new Vector3(x, faceCoord + along * normal.Y, v);
            }
            if (normal.X != 0)
            {
                double y = normal.X > 0 ? panelMinY + u : panelMaxY - u;
                return new Vector3(faceCoord + along * normal.X, y, v);
            }
            return new Vector3(point.X, point.Y, z + depth);
        }

        /// <summary>
        /// A point of a face layout put on the face whose outward normal is given (see the overload
        /// above; the layout and the panel share their bounds).
        /// </summary>
        public static Vector3 GetVector3FromVertexByFaceNormal(Vector3 normal, double faceCoord, double depth, Vector2 point, double z,
            double minX, double minY, double maxX, double maxY)
        {
            double u = point.X - minX;
            double v = point.Y - minY;
            double along = depth + z;
            if (normal.Z != 0)
            {
                return new Vector3(point.X, point.Y, faceCoord + along * normal.Z);
            }
            if (normal.Y != 0)
            {
                double x = normal.Y < 0 ? minX + u : maxX - u;
                return new Vector3(x, faceCoord + along * normal.Y, v);
            }
            if (normal.X != 0)
            {
                double y = normal.X > 0 ? minY + u : maxY - u;
                return new Vector3(faceCoord + along * normal.X, y, v);
            }
            return new Vector3(point.X, point.Y, along);
        }

        #endregion

        #region polygons

        private static double SignedArea(IList<Vector2> pts)
        {
            double s = 0;
            int n = pts.Count;
            for (int i = 0; i < n; i++)
            {
                Vector2 a = pts[i], b = pts[(i + 1) % n];
                s += a.X * b.Y - b.X * a.Y;
            }
            return s / 2;
        }

        /// <summary>True when the outline runs counter-clockwise (positive area).</summary>
        public static bool IsPolygonAntiClockWise(List<Vector2> points)
        {
            if (points == null || points.Count < 3) return false;
            return SignedArea(points) > 0;
        }

        public static bool IsPolygonAntiClockWise(List<Vector3> points)
        {
            if (points == null || points.Count < 3) return false;
            return IsPolygonAntiClockWise(points.Select(p => new Vector2(p.X, p.Y)).ToList());
        }

        /// <summary>Ray casting: true when (x, y) lies inside the outline (points on it may go either way).</summary>
        public static bool PointInPolygon(double x, double y, List<Vector3> polygon)
        {
            return PointInPolygon(x, y, polygon.Select(p => new Vector2(p.X, p.Y)).ToList());
        }

        public static bool PointInPolygon(double x, double y, List<Vector2> polygon)
        {
            bool inside = false;
            int n = polygon.Count;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                Vector2 a = polygon[i], b = polygon[j];
                if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        public static bool PointInPolygon(Vector3 point, List<Vector3> polygon)
        {
            return PointInPolygon(point.X, point.Y, polygon);
        }

        public static bool PointInPolygon(Vector2 point, List<Vector2> polygon)
        {
            return PointInPolygon(point.X, point.Y, polygon);
        }

        public static bool PointInPolygon(Vector2 point, List<Vector3> polygon)
        {
            return PointInPolygon(point.X, point.Y, polygon);
        }

        /// <summary>True when (x, y) lies strictly inside the outline, not on it.</summary>
        public static bool PointInsidePolygon(double x, double y, List<Vector3> polygon)
        {
            Vector2 p = new Vector2(x, y);
            for (int i = 0; i + 1 < polygon.Count; i++)
            {
                if (GetPerpendicularFootDistance(new Vector2(polygon[i].X, polygon[i].Y), new Vector2(polygon[i + 1].X, polygon[i + 1].Y), p).Item1 < PointPrecision)
                {
                    return false;
                }
            }
            return PointInPolygon(x, y, polygon);
        }

        /// <summary>
        /// Whether the segment (Item1, Item2) lies on an edge of the outline. Item2 is null when it
        /// does not. Otherwise Item1 tells whether the segment runs the same way as that edge, and
        /// Item2 whether the outline is clockwise as seen along the segment (its outside is then on
        /// the segment's left).
        /// </summary>
        public static Tuple<bool, bool?> GetIsSameClockDirection(Tuple<Vector2, Vector2> segment, List<Vector2> outline)
        {
            if (segment == null || outline == null || outline.Count < 2) return new Tuple<bool, bool?>(false, null);
            Vector2 s = segment.Item1, e = segment.Item2;
            bool antiClockWise = IsPolygonAntiClockWise(outline);
            int n = outline.Count;
            for (int i = 0; i < n; i++)
            {
                Vector2 a = outline[i], b = outline[(i + 1) % n];
                if (Vector2.Distance(a, b) < PointPrecision) continue;
                if (GetPerpendicularFootDistance(a, b, s).Item1 < 0.01 && GetPerpendicularFootDistance(a, b, e).Item1 < 0.01)
                {
                    bool same = Vector2.DotProduct(b - a, e - s) > 0;
                    bool clockwiseAlong = same ? !antiClockWise : antiClockWise;
                    return new Tuple<bool, bool?>(same, clockwiseAlong);
                }
            }
            return new Tuple<bool, bool?>(false, null);
        }

        #endregion

        #region intersections

        /// <summary>
        /// Crossing of segments a1-a2 and b1-b2: ta/tb are the parameters along each (0..1 on the
        /// segment). False for parallel segments.
        /// </summary>
        private static bool SegmentCross(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out double ta, out double tb)
        {
            Vector2 r = a2 - a1, s = b2 - b1;
            double den = Vector2.CrossProduct(r, s);
            ta = tb = double.NaN;
            if (Math.Abs(den) < 1e-12) return false;
            Vector2 q = b1 - a1;
            ta = Vector2.CrossProduct(q, s) / den;
            tb = Vector2.CrossProduct(q, r) / den;
            return true;
        }

        /// <summary>
        /// Crossings of polyline first with polyline second: (index i of the segment first[i]-first[i+1],
        /// point), in the order of first. withTerminal also counts crossings at segment ends.
        /// </summary>
        private static List<Tuple<int, int, Vector2>> Crossings(IList<Vector2> first, IList<Vector2> second, bool withTerminal)
        {
            List<Tuple<int, int, Vector2>> result = new List<Tuple<int, int, Vector2>>();
            double eps = 1e-9;
            for (int i = 0; i + 1 < first.Count; i++)
            {
                List<Tuple<double, int, Vector2>> onSegment = new List<Tuple<double, int, Vector2>>();
                for (int j = 0; j + 1 < second.Count; j++)
                {
                    if (!SegmentCross(first[i], first[i + 1], second[j], second[j + 1], out double ta, out double tb)) continue;
                    bool inA = withTerminal ? (ta >= -eps && ta <= 1 + eps) : (ta > eps && ta < 1 - eps);
                    bool inB = withTerminal ? (tb >= -eps && tb <= 1 + eps) : (tb >= -eps && tb < 1 - eps);
                    if (!inA || !inB) continue;
                    Vector2 p = first[i] + (first[i + 1] - first[i]) * ta;
                    if (onSegment.Any(o => Vector2.Distance(o.Item3, p) < PointPrecision)) continue;
                    if (withTerminal && result.Count > 0 && Vector2.Distance(result[result.Count - 1].Item3, p) < PointPrecision) continue;
                    onSegment.Add(new Tuple<double, int, Vector2>(ta, j, p));
                }
                foreach (var o in onSegment.OrderBy(o => o.Item1))
                {
                    result.Add(new Tuple<int, int, Vector2>(i, o.Item2, o.Item3));
                }
            }
            return result;
        }

        private static List<Vector2> XY(IEnumerable<Vector3> points)
        {
            return points.Select(p => new Vector2(p.X, p.Y)).ToList();
        }

        /// <summary>Crossings of polyline first with polyline second, see Crossings; segment ends excluded.</summary>
        public static List<Tuple<int, Vector2>> LineIntersect(List<Vector3> first, List<Vector3> second)
        {
            return Crossings(XY(first), XY(second), false).Select(c => new Tuple<int, Vector2>(c.Item1, c.Item3)).ToList();
        }

        public static List<Tuple<int, Vector2>> LineIntersect(List<Vector2> first, List<Vector2> second)
        {
            return Crossings(first, second, false).Select(c => new Tuple<int, Vector2>(c.Item1, c.Item3)).ToList();
        }

        public static List<Tuple<int, Vector2>> LineIntersect(List<Vector3> first, List<Vector2> second)
        {
            return Crossings(XY(first), second, false).Select(c => new Tuple<int, Vector2>(c.Item1, c.Item3)).ToList();
        }

        public static List<Tuple<int, Vector2>> LineIntersect(List<Vector2> first, List<Vector3> second)
        {
            return Crossings(first, XY(second), false).Select(c => new Tuple<int, Vector2>(c.Item1, c.Item3)).ToList();
        }

        /// <summary>First crossing (ends included) of the polyline line with the polyline outline.</summary>
        public static bool LineIntersect(List<Vector3> line, List<Vector3> outline, ref Vector2 crossPoint)
        {
            return LineIntersect(XY(line), XY(outline), ref crossPoint);
        }

        public static bool LineIntersect(List<Vector3> line, List<Vector2> outline, ref Vector2 crossPoint)
        {
            return LineIntersect(XY(line), outline, ref crossPoint);
        }

        public static bool LineIntersect(List<Vector2> line, List<Vector2> outline, ref Vector2 crossPoint)
        {
            var crossings = Crossings(line, outline, true);
            if (crossings.Count == 0) return false;
            crossPoint = crossings[0].Item3;
            return true;
        }

        /// <summary>Crossing of two infinite lines; false when they are parallel.</summary>
        public static bool LineIntersect(netMapModel.CLine l1, netMapModel.CLine l2, ref Vector2 crossPoint)
        {
            double den = l1.a * l2.b - l2.a * l1.b;
            if (Math.Abs(den) < 1e-12) return false;
            crossPoint = new Vector2((l1.b * l2.c - l2.b * l1.c) / den, (l2.a * l1.c - l1.a * l2.c) / den);
            return true;
        }

        /// <summary>Crossings of polyline first with polyline second, segment ends included.</summary>
        public static List<Tuple<int, Vector2>> LineIntersectContainTerminal(List<Vector3> first, List<Vector3> second)
        {
            return Crossings(XY(first), XY(second), true).Select(c => new Tuple<int, Vector2>(c.Item1, c.Item3)).ToList();
        }

        /// <summary>Crossings with segment ends included: (segment of first, segment of second, point).</summary>
        public static List<Tuple<int, int, Vector2>> LineIntersectContainTerminalTwo(List<Vector3> first, List<Vector3> second)
        {
            return Crossings(XY(first), XY(second), true);
        }

        /// <summary>
        /// Points of the boundary (closed) between two of its crossings, walking the shorter way:
        /// the first crossing, the boundary vertices passed, the second crossing.
        /// </summary>
        public static List<Vector3> GetSplitPoints(List<Vector3> boundary, Tuple<int, Vector2> from, Tuple<int, Vector2> to, bool isXFirst, bool isArc)
        {
            List<Vector3> forward = new List<Vector3> { new Vector3(from.Item2.X, from.Item2.Y, 0) };
            List<Vector3> backward = new List<Vector3> { new Vector3(from.Item2.X, from.Item2.Y, 0) };
            int n = boundary.Count;
            if (n > 1 && from.Item1 != to.Item1)
            {
                bool closed = Vector3.Distance(boundary[0], boundary[n - 1]) < PointPrecision;
                int m = closed ? n - 1 : n;
                // forward: vertices from.Item1+1 .. to.Item1
                for (int k = (from.Item1 + 1) % m; ; k = (k + 1) % m)
                {
                    forward.Add(new Vector3(boundary[k].X, boundary[k].Y, 0));
                    if (k == to.Item1 % m || forward.Count > m + 1) break;
                }
                // backward: vertices from.Item1 .. to.Item1+1
                for (int k = from.Item1 % m; ; k = (k - 1 + m) % m)
                {
                    backward.Add(new Vector3(boundary[k].X, boundary[k].Y, 0));
                    if (k == (to.Item1 + 1) % m || backward.Count > m + 1) break;
                }
                if (!closed)
                {
                    if (from.Item1 < to.Item1) backward = null; else forward = null;
                }
            }
            Vector3 end = new Vector3(to.Item2.X, to.Item2.Y, 0);
            forward?.Add(end);
            backward?.Add(end);
            if (forward == null) return backward;
            if (backward == null) return forward;
            return PathLength(forward) <= PathLength(backward) ? forward : backward;
        }

        private static double PathLength(List<Vector3> points)
        {
            double s = 0;
            for (int i = 0; i + 1 < points.Count; i++) s += Vector3.Distance(points[i], points[i + 1]);
            return s;
        }

        /// <summary>
        /// A way from start to end that keeps to the outline: the outline vertices met between the
        /// outline points nearest to start and end, the shorter way round. Empty when start and end
        /// lie on the same outline segment.
        /// </summary>
        public static List<Vector3> GetMidVectForInter(Vector3 start, Vector3 end, List<Vector3> outline)
        {
            List<Vector3> result = new List<Vector3>();
            if (outline == null || outline.Count < 2) return result;
            int si = NearestSegment(outline, start), ei = NearestSegment(outline, end);
            if (si < 0 || ei < 0 || si == ei) return result;
            var startHit = new Tuple<int, Vector2>(si, new Vector2(start.X, start.Y));
            var endHit = new Tuple<int, Vector2>(ei, new Vector2(end.X, end.Y));
            List<Vector3> path = GetSplitPoints(outline, startHit, endHit, false, false);
            // the ends themselves are the caller's
            for (int i = 1; i < path.Count - 1; i++) result.Add(new Vector3(path[i].X, path[i].Y, start.Z));
            return result;
        }

        private static int NearestSegment(List<Vector3> outline, Vector3 p)
        {
            int best = -1;
            double bestD = double.MaxValue;
            Vector2 q = new Vector2(p.X, p.Y);
            for (int i = 0; i + 1 < outline.Count; i++)
            {
                double d = GetPerpendicularFootDistance(new Vector2(outline[i].X, outline[i].Y), new Vector2(outline[i + 1].X, outline[i + 1].Y), q).Item1;
                if (d < bestD)
                {
                    bestD = d;
                    best = i;
                }
            }
            return best;
        }

        #endregion

        #region cutter compensation

        /// <summary>Offset side: +1 left of the direction of travel, -1 right, 0 none.</summary>
        private static int Side(crc_t crcType)
        {
            if (crcType == crc_t.crc_left) return 1;
            if (crcType == crc_t.crc_right) return -1;
            return 0;
        }

        /// <summary>
        /// The polyline offset by radius to the left (crc_left) or right (crc_right) of its direction of
        /// travel, as the cutter centre runs along it. A polyline whose last point repeats its first is
        /// closed. Where two offset segments open a gap (outer corner) the corner is filled as insertType
        /// says: insert_arc with an arc round the corner (as points), insert_line with a straight link,
        /// otherwise the two offset lines are extended to meet. Where they overlap (inner corner) they are
        /// cut at their crossing. Each input vertex keeps its place. Z of each point is kept.
        /// No offset (crc_invalid or radius 0) gives the points back unchanged.
        /// </summary>
        public static List<Vector3> PoylinePtVsDoCrc(List<Vector3> points, crc_t crcType, double radius, insert_t insertType = insert_t.insert_sharpline, bool isKeepSame = false)
        {
            List<Vector3> result = new List<Vector3>();
            if (points == null) return result;
            List<Vector2> outPts = OffsetPoints(XY(points), Side(crcType) * radius, insertType, out List<int> sourceIndex);
            for (int i = 0; i < outPts.Count; i++)
            {
                result.Add(new Vector3(outPts[i].X, outPts[i].Y, points[sourceIndex[i]].Z));
            }
            return result;
        }

        public static List<Vector2> PoylinePtVsDoCrc(List<Vector2> points, crc_t crcType, double radius, insert_t insertType = insert_t.insert_sharpline, bool isKeepSame = false)
        {
            if (points == null) return new List<Vector2>();
            return OffsetPoints(points, Side(crcType) * radius, insertType, out _);
        }

        /// <summary>
        /// The bulged polyline offset by radius (see the point overload): lines move sideways, an arc
        /// keeps its centre and grows or shrinks by radius, keeping its bulge; an arc that would vanish
        /// becomes a straight segment.
        /// </summary>
        public static List<LwPolylineVertex> PoylinePtVsDoCrc(List<LwPolylineVertex> vertexes, crc_t crcType, double radius, insert_t insertType = insert_t.insert_sharpline, bool isKeepSame = false)
        {
            List<LwPolylineVertex> result = new List<LwPolylineVertex>();
            if (vertexes == null || vertexes.Count == 0) return result;
            double d = Side(crcType) * radius;
            int n = vertexes.Count;
            if (n < 2 || Math.Abs(d) < MathHelper.Epsilon)
            {
                foreach (var v in vertexes) result.Add(new LwPolylineVertex(v.Position, v.Bulge));
                return result;
            }
            bool closed = Vector2.Distance(vertexes[0].Position, vertexes[n - 1].Position) < PointPrecision;
            int segCount = n - 1;
            // each segment offset: start, end, bulge
            List<Tuple<Vector2, Vector2, double, Vector2>> segs = new List<Tuple<Vector2, Vector2, double, Vector2>>();
            for (int i = 0; i < segCount; i++)
            {
                Vector2 a = vertexes[i].Position, b = vertexes[i + 1].Position;
                double bulge = vertexes[i].Bulge;
                if (Vector2.Distance(a, b) < MathHelper.Epsilon) continue;
                if (Math.Abs(bulge) < 1e-9)
                {
                    Vector2 nrm = LeftNormal(b - a) * d;
                    segs.Add(new Tuple<Vector2, Vector2, double, Vector2>(a + nrm, b + nrm, 0, a));
                }
                else
                {
                    Vector2 center = ArcCenter(a, b, bulge, out double r);
                    // left of travel on a counter-clockwise arc (bulge > 0) is toward the centre
                    double newR = bulge > 0 ? r - d : r + d;
                    if (newR <= PointPrecision)
                    {
                        Vector2 nrm = LeftNormal(b - a) * d;
                        segs.Add(new Tuple<Vector2, Vector2, double, Vector2>(a + nrm, b + nrm, 0, a));
                    }
                    else
                    {
                        segs.Add(new Tuple<Vector2, Vector2, double, Vector2>(center + Vector2.Normalize(a - center) * newR, center + Vector2.Normalize(b - center) * newR, bulge, a));
                    }
                }
            }
            if (segs.Count == 0) return result;
            List<Tuple<Vector2, double>> outV = new List<Tuple<Vector2, double>>();
            for (int i = 0; i < segs.Count; i++)
            {
                bool hasPrev = i > 0 || closed;
                var prev = i > 0 ? segs[i - 1] : segs[segs.Count - 1];
                var cur = segs[i];
                if (!hasPrev)
                {
                    outV.Add(new Tuple<Vector2, double>(cur.Item1, cur.Item3));
                    continue;
                }
                if (Vector2.Distance(prev.Item2, cur.Item1) < PointPrecision)
                {
                    outV.Add(new Tuple<Vector2, double>(cur.Item1, cur.Item3));
                }
                else if (prev.Item3 == 0 && cur.Item3 == 0
                    && SegmentCross(prev.Item1, prev.Item2, cur.Item1, cur.Item2, out double ta, out double tb)
                    && (insertType != insert_t.insert_arc && insertType != insert_t.insert_line || (ta < 1 && tb > 0)))
                {
                    // sharp corner, or an inner corner where the two lines overlap
                    Vector2 p = prev.Item1 + (prev.Item2 - prev.Item1) * ta;
                    outV.Add(new Tuple<Vector2, double>(p, cur.Item3));
                }
                else if (insertType == insert_t.insert_arc)
                {
                    // round corner about the original vertex
                    Vector2 corner = cur.Item4;
                    double sweep = SignedAngle(prev.Item2 - corner, cur.Item1 - corner);
                    outV.Add(new Tuple<Vector2, double>(prev.Item2, Math.Tan(sweep / 4)));
                    outV.Add(new Tuple<Vector2, double>(cur.Item1, cur.Item3));
                }
                else
                {
                    outV.Add(new Tuple<Vector2, double>(prev.Item2, 0));
                    outV.Add(new Tuple<Vector2, double>(cur.Item1, cur.Item3));
                }
            }
            if (closed)
            {
                outV.Add(new Tuple<Vector2, double>(outV[0].Item1, 0));
            }
            else
            {
                outV.Add(new Tuple<Vector2, double>(segs[segs.Count - 1].Item2, 0));
            }
            foreach (var v in outV) result.Add(new LwPolylineVertex(v.Item1, v.Item2));
            return result;
        }

        /// <summary>
        /// Like PoylinePtVsDoCrc on points; true when the offset outline is valid: not empty, no
        /// segment turned round (the radius did not eat the outline), and for a closed outline the same
        /// winding as the input.
        /// </summary>
        public static bool PoylinePtVsDoCrcJudgeException(List<Vector3> points, ref List<Vector3> outPoints, crc_t crcType, double radius, insert_t insertType = insert_t.insert_sharpline)
        {
            outPoints = PoylinePtVsDoCrc(points, crcType, radius, insertType);
            if (points == null || points.Count < 2 || outPoints.Count < 2) return false;
            List<Vector2> src = XY(points), dst = XY(outPoints);
            bool closed = Vector2.Distance(src[0], src[src.Count - 1]) < PointPrecision;
            if (closed)
            {
                double a0 = SignedArea(src), a1 = SignedArea(dst);
                if (Math.Sign(a0) != Math.Sign(a1) || Math.Abs(a1) < PointPrecision) return false;
            }
            if (dst.Count == src.Count)
            {
                for (int i = 0; i + 1 < src.Count; i++)
                {
                    Vector2 ds = src[i + 1] - src[i], dd = dst[i + 1] - dst[i];
                    if (ds.Modulus() > PointPrecision && Vector2.DotProduct(ds, dd) < 0) return false;
                }
            }
            return true;
        }

        private static Vector2 LeftNormal(Vector2 dir)
        {
            Vector2 u = Vector2.Normalize(dir);
            return new Vector2(-u.Y, u.X);
        }

        private static double SignedAngle(Vector2 u, Vector2 v)
        {
            return Math.Atan2(Vector2.CrossProduct(u, v), Vector2.DotProduct(u, v));
        }

        private static Vector2 ArcCenter(Vector2 a, Vector2 b, double bulge, out double radius)
        {
            double theta = 4 * Math.Atan(bulge);
            double chord = Vector2.Distance(a, b);
            radius = Math.Abs(chord / (2 * Math.Sin(theta / 2)));
            Vector2 mid = Vector2.MidPoint(a, b);
            double h = radius * Math.Cos(theta / 2);
            // centre lies left of a→b for a counter-clockwise arc of less than half a turn
            Vector2 left = LeftNormal(b - a);
            return mid + left * (Math.Sign(bulge) * h);
        }

        /// <summary>
        /// The offset of a polyline of points (see PoylinePtVsDoCrc); sourceIndex gives for each point the
        /// input vertex it stands for.
        /// </summary>
        private static List<Vector2> OffsetPoints(List<Vector2> input, double d, insert_t insertType, out List<int> sourceIndex)
        {
            sourceIndex = new List<int>();
            List<Vector2> result = new List<Vector2>();
            // drop repeated points but remember where each kept point came from
            List<Vector2> pts = new List<Vector2>();
            List<int> idx = new List<int>();
            for (int i = 0; i < input.Count; i++)
            {
                if (pts.Count == 0 || Vector2.Distance(pts[pts.Count - 1], input[i]) > MathHelper.Epsilon)
                {
                    pts.Add(input[i]);
                    idx.Add(i);
                }
            }
            if (pts.Count < 2 || Math.Abs(d) < MathHelper.Epsilon)
            {
                for (int i = 0; i < input.Count; i++)
                {
                    result.Add(input[i]);
                    sourceIndex.Add(i);
                }
                return result;
            }
            bool closed = pts.Count > 2 && Vector2.Distance(pts[0], pts[pts.Count - 1]) < PointPrecision;
            int m = closed ? pts.Count - 1 : pts.Count;
            int segCount = closed ? m : m - 1;
            Vector2[] sa = new Vector2[segCount], sb = new Vector2[segCount];
            for (int i = 0; i < segCount; i++)
            {
                Vector2 a = pts[i], b = pts[(i + 1) % m];
                Vector2 nrm = LeftNormal(b - a) * d;
                sa[i] = a + nrm;
                sb[i] = b + nrm;
            }
            for (int v = 0; v < m; v++)
            {
                int prevSeg = v - 1, nextSeg = v;
                if (closed)
                {
                    prevSeg = (v - 1 + segCount) % segCount;
                }
                if (prevSeg < 0)
                {
                    result.Add(sa[0]);
                    sourceIndex.Add(idx[v]);
                    continue;
                }
                if (nextSeg >= segCount)
                {
                    result.Add(sb[segCount - 1]);
                    sourceIndex.Add(idx[v]);
                    continue;
                }
                Vector2 corner = pts[v];
                Vector2 dirIn = pts[v] - pts[(v - 1 + m) % m], dirOut = pts[(v + 1) % m] - pts[v];
                double turn = Vector2.CrossProduct(dirIn, dirOut);
                // the offset side is outside the corner when the path turns away from it
                bool outer = turn * d < 0;
                bool parallel = Math.Abs(Vector2.CrossProduct(Vector2.Normalize(dirIn), Vector2.Normalize(dirOut))) < 1e-9;
                if (parallel)
                {
                    if (Vector2.DotProduct(dirIn, dirOut) > 0)
                    {
                        result.Add(sb[prevSeg]);
                    }
                    else
                    {
                        result.Add(sb[prevSeg]);
                        sourceIndex.Add(idx[v]);
                        result.Add(sa[nextSeg]);
                    }
                    sourceIndex.Add(idx[v]);
                    continue;
                }
                if (outer && insertType == insert_t.insert_arc)
                {
                    double sweep = SignedAngle(sb[prevSeg] - corner, sa[nextSeg] - corner);
                    int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / (10 * MathHelper.DegToRad)));
                    for (int k = 0; k <= steps; k++)
                    {
                        result.Add(corner + RotateAboutAxis(sb[prevSeg] - corner, Vector3.UnitZ, sweep * k / steps));
                        sourceIndex.Add(idx[v]);
                    }
                    continue;
                }
                if (outer && insertType == insert_t.insert_line)
                {
                    result.Add(sb[prevSeg]);
                    sourceIndex.Add(idx[v]);
                    result.Add(sa[nextSeg]);
                    sourceIndex.Add(idx[v]);
                    continue;
                }
                SegmentCross(sa[prevSeg], sb[prevSeg], sa[nextSeg], sb[nextSeg], out double ta, out _);
                result.Add(sa[prevSeg] + (sb[prevSeg] - sa[prevSeg]) * ta);
                sourceIndex.Add(idx[v]);
            }
            if (closed && result.Count > 0)
            {
                result.Add(result[0]);
                sourceIndex.Add(idx[idx.Count - 1]);
            }
            return result;
        }

        #endregion
    }
}
