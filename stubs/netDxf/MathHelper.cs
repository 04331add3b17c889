// Stand-in for netDxf (not served): MathHelper, the numeric helpers and rotations/transformations the parts call.
using System;

namespace netDxf
{
    /// <summary>Coordinate system of a point handed to <see cref="MathHelper.Transform"/>.</summary>
    public enum CoordinateSystem
    {
        /// <summary>World coordinates (WCS).</summary>
        World,
        /// <summary>Object coordinates (OCS) of an entity with a given normal.</summary>
        Object
    }

    public static class MathHelper
    {
        public const double Epsilon = 1e-12;
        public const double PI = Math.PI;
        public const double HalfPI = Math.PI * 0.5;
        public const double ThreeHalfPI = Math.PI * 1.5;
        internal const double TwoPI = Math.PI * 2.0;
        public const double DegToRad = Math.PI / 180.0;
        public const double RadToDeg = 180.0 / Math.PI;

        public static bool IsZero(double number)
        {
            return IsZero(number, Epsilon);
        }

        public static bool IsZero(double number, double threshold)
        {
            return number >= -threshold && number <= threshold;
        }

        public static bool IsEqual(double a, double b)
        {
            return IsEqual(a, b, Epsilon);
        }

        public static bool IsEqual(double a, double b, double threshold)
        {
            return IsZero(a - b, threshold);
        }

        /// <summary>
        /// Rotates v about the given axis (through the origin) by angle radians, counter-clockwise when looking
        /// from the tip of the axis toward the origin (right-hand rule).
        /// </summary>
        public static Vector3 RotateAboutAxis(Vector3 v, Vector3 axis, double angle)
        {
            Vector3 k = Vector3.Normalize(axis);
            if (Vector3.IsZero(k)) return v;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            // Rodrigues: v cos + (k x v) sin + k (k.v)(1 - cos)
            return v * cos + Vector3.CrossProduct(k, v) * sin + k * (Vector3.DotProduct(k, v) * (1 - cos));
        }

        /// <summary>Rotates a 2-D vector, taken at Z = 0, about an axis; the X and Y of the result.</summary>
        public static Vector2 RotateAboutAxis(Vector2 v, Vector3 axis, double angle)
        {
            Vector3 r = RotateAboutAxis(new Vector3(v.X, v.Y, 0), axis, angle);
            return new Vector2(r.X, r.Y);
        }

        /// <summary>
        /// Converts a point between world coordinates and the object coordinate system of an entity whose extrusion
        /// direction is normal, by the DXF arbitrary axis algorithm.
        /// </summary>
        public static Vector3 Transform(Vector3 point, Vector3 zAxis, CoordinateSystem from, CoordinateSystem to)
        {
            if (from == to) return point;
            Vector3 az = Vector3.Normalize(zAxis);
            Vector3 ax;
            if (Math.Abs(az.X) < 1.0 / 64.0 && Math.Abs(az.Y) < 1.0 / 64.0)
                ax = Vector3.CrossProduct(Vector3.UnitY, az);
            else
                ax = Vector3.CrossProduct(Vector3.UnitZ, az);
            ax.Normalize();
            Vector3 ay = Vector3.CrossProduct(az, ax);
            ay.Normalize();

            if (from == CoordinateSystem.World)
                return new Vector3(Vector3.DotProduct(point, ax), Vector3.DotProduct(point, ay), Vector3.DotProduct(point, az));
            return ax * point.X + ay * point.Y + az * point.Z;
        }

        /// <summary>Perpendicular distance of a point to the line through origin with unit direction dir.</summary>
        public static double PointLineDistance(Vector2 p, Vector2 origin, Vector2 dir)
        {
            Vector2 d = p - origin;
            double t = Vector2.DotProduct(d, dir);
            return (d - dir * t).Modulus();
        }

        /// <summary>Perpendicular distance of a point to the line through origin with unit direction dir.</summary>
        public static double PointLineDistance(Vector3 p, Vector3 origin, Vector3 dir)
        {
            Vector3 d = p - origin;
            double t = Vector3.DotProduct(d, dir);
            return (d - dir * t).Modulus();
        }

        /// <summary>
        /// Where the projection of p falls on the segment start-end: 0 strictly between the two end points,
        /// -1 at or before start, 1 at or beyond end.
        /// </summary>
        public static int PointInSegment(Vector2 p, Vector2 start, Vector2 end)
        {
            return SegmentSide(SegmentParameter(p - start, end - start), false);
        }

        public static int PointInSegment(Vector3 p, Vector3 start, Vector3 end)
        {
            return SegmentSide(SegmentParameter(p - start, end - start), false);
        }

        /// <summary>As <see cref="PointInSegment(Vector3,Vector3,Vector3)"/>, but the end points count as inside (0).</summary>
        public static int PointInSegmentContainExtremePoint(Vector3 p, Vector3 start, Vector3 end)
        {
            return SegmentSide(SegmentParameter(p - start, end - start), true);
        }

        public static int PointInSegmentContainExtremePoint(Vector2 p, Vector2 start, Vector2 end)
        {
            return SegmentSide(SegmentParameter(p - start, end - start), true);
        }

        private static double SegmentParameter(Vector3 d, Vector3 segment)
        {
            double len2 = Vector3.DotProduct(segment, segment);
            return len2 <= 0 ? 0 : Vector3.DotProduct(d, segment) / len2;
        }

        private static double SegmentParameter(Vector2 d, Vector2 segment)
        {
            double len2 = Vector2.DotProduct(segment, segment);
            return len2 <= 0 ? 0 : Vector2.DotProduct(d, segment) / len2;
        }

        private static int SegmentSide(double t, bool containEnds)
        {
            if (containEnds)
            {
                if (t < -Epsilon) return -1;
                if (t > 1 + Epsilon) return 1;
                return 0;
            }
            if (t <= Epsilon) return -1;
            if (t >= 1 - Epsilon) return 1;
            return 0;
        }
    }
}
