// Stand-in for netDxf (not served): Vector2, a 2-D vector/point with the arithmetic the parts call.
using System;
using System.Globalization;

namespace netDxf
{
    /// <summary>A 2-D vector (or point). A struct: callers assign its members in place.</summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        private double x;
        private double y;

        public Vector2(double value)
        {
            x = value; y = value;
        }

        public Vector2(double x, double y)
        {
            this.x = x; this.y = y;
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 UnitX { get { return new Vector2(1, 0); } }
        public static Vector2 UnitY { get { return new Vector2(0, 1); } }
        public static Vector2 NaN { get { return new Vector2(double.NaN, double.NaN); } }

        public double Modulus()
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>Scales this vector to unit length in place; a zero vector stays as it is.</summary>
        public void Normalize()
        {
            double m = Modulus();
            if (m <= 0 || double.IsNaN(m)) return;
            x /= m; y /= m;
        }

        public double[] ToArray()
        {
            return new[] { x, y };
        }

        public static Vector2 Normalize(Vector2 u)
        {
            u.Normalize();
            return u;
        }

        public static bool IsNaN(Vector2 u)
        {
            return double.IsNaN(u.x) || double.IsNaN(u.y);
        }

        public static double DotProduct(Vector2 u, Vector2 v)
        {
            return u.x * v.x + u.y * v.y;
        }

        /// <summary>Z component of the 3-D cross product of the two vectors (positive when v lies counter-clockwise of u).</summary>
        public static double CrossProduct(Vector2 u, Vector2 v)
        {
            return u.x * v.y - u.y * v.x;
        }

        public static double Distance(Vector2 u, Vector2 v)
        {
            return (u - v).Modulus();
        }

        /// <summary>Angle between the two vectors in radians, 0..PI (no sense of turn).</summary>
        public static double AngleBetween(Vector2 u, Vector2 v)
        {
            double mu = u.Modulus(), mv = v.Modulus();
            if (mu <= 0 || mv <= 0) return 0;
            double cos = DotProduct(u, v) / (mu * mv);
            if (cos > 1) cos = 1;
            if (cos < -1) cos = -1;
            return Math.Acos(cos);
        }

        public static Vector2 MidPoint(Vector2 u, Vector2 v)
        {
            return new Vector2((u.x + v.x) * 0.5, (u.y + v.y) * 0.5);
        }

        public static bool Equals(Vector2 u, Vector2 v)
        {
            return u.Equals(v);
        }

        public static bool Equals(Vector2 u, Vector2 v, double threshold)
        {
            return u.Equals(v, threshold);
        }

        public bool Equals(Vector2 other)
        {
            return Equals(other, MathHelper.Epsilon);
        }

        /// <summary>Component-wise equality within the given tolerance.</summary>
        public bool Equals(Vector2 other, double threshold)
        {
            return MathHelper.IsEqual(x, other.x, threshold) && MathHelper.IsEqual(y, other.y, threshold);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 v && Equals(v);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }

        public static bool operator ==(Vector2 u, Vector2 v) { return u.Equals(v); }
        public static bool operator !=(Vector2 u, Vector2 v) { return !u.Equals(v); }
        public static Vector2 operator +(Vector2 u, Vector2 v) { return new Vector2(u.x + v.x, u.y + v.y); }
        public static Vector2 operator -(Vector2 u, Vector2 v) { return new Vector2(u.x - v.x, u.y - v.y); }
        public static Vector2 operator -(Vector2 u) { return new Vector2(-u.x, -u.y); }
        public static Vector2 operator *(Vector2 u, double a) { return new Vector2(u.x * a, u.y * a); }
        public static Vector2 operator *(double a, Vector2 u) { return new Vector2(u.x * a, u.y * a); }
        public static Vector2 operator /(Vector2 u, double a) { return new Vector2(u.x / a, u.y / a); }
        /// <summary>Component-wise product (callers mask a vector with UnitX/UnitY this way).</summary>
        public static Vector2 operator *(Vector2 u, Vector2 v) { return new Vector2(u.x * v.x, u.y * v.y); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}{2} {1}", x, y, CultureInfo.CurrentCulture.TextInfo.ListSeparator);
        }
    }
}
