// Stand-in for netDxf (not served): Vector3, a 3-D vector/point with the arithmetic the parts call.
using System;
using System.Globalization;

namespace netDxf
{
    /// <summary>A 3-D vector (or point). A struct: callers assign its members in place.</summary>
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        private double x;
        private double y;
        /// <summary>
        /// Unlike netDxf, which throws when the array is null or does not hold exactly three
        /// values, this stub reads the first three elements, ignores any more and fails on fewer.
        /// </summary>
        private double z;

        public Vector3(double value)
        {
            x = value; y = value; z = value;
        }

        public Vector3(double x, double y, double z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        /// <summary>A point in the XY plane (Z = 0).</summary>
        public Vector3(double x, double y)
        {
            this.x = x; this.y = y; this.z = 0;
        }

        /// <summary>X, Y and Z from the first three elements of the array.</summary>
        public Vector3(double[] array)
        {
            x = array[0]; y = array[1]; z = array[2];
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Z { get { return z; } set { z = value; } }

        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 UnitX { get { return new Vector3(1, 0, 0); } }
        public static Vector3 UnitY { get { return new Vector3(0, 1, 0); } }
        public static Vector3 UnitZ { get { return new Vector3(0, 0, 1); } }
        public static Vector3 NaN { get { return new Vector3(double.NaN, double.NaN, double.NaN); } }

        /// <summary>Length of the vector.</summary>
        public double Modulus()
        {
            return Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>Scales this vector to unit length in place; a zero vector stays as it is.</summary>
        public void Normalize()
        {
            double m = Modulus();
            // In netDxf a vector whose length is zero within tolerance becomes NaN on normalizing;
            // this stub leaves a zero vector as it is and normalizes even a very short one.
            if (m <= 0 || double.IsNaN(m)) return;
            x /= m; y /= m; z /= m;
        }

        public double[] ToArray()
        {
            return new[] { x, y, z };
        }

        public static Vector3 Normalize(Vector3 u)
        {
            u.Normalize();
            return u;
        }

        public static bool IsNaN(Vector3 u)
        {
            return double.IsNaN(u.x) || double.IsNaN(u.y) || double.IsNaN(u.z);
        }

        public static bool IsZero(Vector3 u)
        {
            return MathHelper.IsZero(u.x) && MathHelper.IsZero(u.y) && MathHelper.IsZero(u.z);
        }

        /// <summary>True when any component is NaN or all components are zero.</summary>
        public static bool IsNaNOrZero(Vector3 u)
        {
            return IsNaN(u) || IsZero(u);
        }

        public static double DotProduct(Vector3 u, Vector3 v)
        {
            return u.x * v.x + u.y * v.y + u.z * v.z;
        }

        public static Vector3 CrossProduct(Vector3 u, Vector3 v)
        {
            return new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
        }

        public static double Distance(Vector3 u, Vector3 v)
        {
            return (u - v).Modulus();
        }

        /// <summary>Distance of the two points projected on the XY plane.</summary>
        public static double DistanceXY(Vector3 u, Vector3 v)
        {
            double dx = u.x - v.x, dy = u.y - v.y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>Angle between two vectors in radians, 0..PI.</summary>
        public static double AngleBetween(Vector3 u, Vector3 v)
        {
            double mu = u.Modulus(), mv = v.Modulus();
            if (mu <= 0 || mv <= 0) return 0;
            double cos = DotProduct(u, v) / (mu * mv);
            if (cos > 1) cos = 1;
            if (cos < -1) cos = -1;
            return Math.Acos(cos);
        }

        public static Vector3 MidPoint(Vector3 u, Vector3 v)
        {
            return new Vector3((u.x + v.x) * 0.5, (u.y + v.y) * 0.5, (u.z + v.z) * 0.5);
        }

        public static bool Equals(Vector3 u, Vector3 v)
        {
            return u.Equals(v);
        }

        public static bool Equals(Vector3 u, Vector3 v, double threshold)
        {
            return u.Equals(v, threshold);
        }

        public bool Equals(Vector3 other)
        {
            return Equals(other, MathHelper.Epsilon);
        }

        /// <summary>Component-wise equality within the given tolerance.</summary>
        public bool Equals(Vector3 other, double threshold)
        {
            return MathHelper.IsEqual(x, other.x, threshold) && MathHelper.IsEqual(y, other.y, threshold) && MathHelper.IsEqual(z, other.z, threshold);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 v && Equals(v);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public static bool operator ==(Vector3 u, Vector3 v) { return u.Equals(v); }
        public static bool operator !=(Vector3 u, Vector3 v) { return !u.Equals(v); }
        public static Vector3 operator +(Vector3 u, Vector3 v) { return new Vector3(u.x + v.x, u.y + v.y, u.z + v.z); }
        public static Vector3 operator -(Vector3 u, Vector3 v) { return new Vector3(u.x - v.x, u.y - v.y, u.z - v.z); }
        public static Vector3 operator -(Vector3 u) { return new Vector3(-u.x, -u.y, -u.z); }
        public static Vector3 operator *(Vector3 u, double a) { return new Vector3(u.x * a, u.y * a, u.z * a); }
        public static Vector3 operator *(double a, Vector3 u) { return new Vector3(u.x * a, u.y * a, u.z * a); }
        public static Vector3 operator /(Vector3 u, double a) { return new Vector3(u.x / a, u.y / a, u.z / a); }
        /// <summary>Component-wise product (callers keep or drop coordinates with a 0/1 mask vector).</summary>
        public static Vector3 operator *(Vector3 u, Vector3 v) { return new Vector3(u.x * v.x, u.y * v.y, u.z * v.z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}{3} {1}{3} {2}", x, y, z, CultureInfo.CurrentCulture.TextInfo.ListSeparator);
        }

    }
}
