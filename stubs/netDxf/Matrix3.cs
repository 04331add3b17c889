// Stand-in for netDxf (not served): Matrix3, the 3x3 rotation/scale matrices the parts call.
using System;

namespace netDxf
{
    /// <summary>A 3x3 matrix acting on column vectors (p' = M p).</summary>
    [Serializable]
    public struct Matrix3
    {
        public double M11, M12, M13;
        public double M21, M22, M23;
        public double M31, M32, M33;

        public Matrix3(double m11, double m12, double m13, double m21, double m22, double m23, double m31, double m32, double m33)
        {
            M11 = m11; M12 = m12; M13 = m13;
            M21 = m21; M22 = m22; M23 = m23;
            M31 = m31; M32 = m32; M33 = m33;
        }

        /// <summary>Uniform scale.</summary>
        public static Matrix3 Scale(double value)
        {
            return new Matrix3(value, 0, 0, 0, value, 0, 0, 0, value);
        }

        /// <summary>Counter-clockwise rotation about the X axis by angle radians.</summary>
        public static Matrix3 RotationX(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Matrix3(1, 0, 0, 0, c, -s, 0, s, c);
        }

        /// <summary>Counter-clockwise rotation about the Y axis by angle radians.</summary>
        public static Matrix3 RotationY(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Matrix3(c, 0, s, 0, 1, 0, -s, 0, c);
        }

        /// <summary>Counter-clockwise rotation about the Z axis by angle radians.</summary>
        public static Matrix3 RotationZ(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Matrix3(c, -s, 0, s, c, 0, 0, 0, 1);
        }

        public static Vector3 Multiply(Matrix3 a, Vector3 u)
        {
            return new Vector3(
                a.M11 * u.X + a.M12 * u.Y + a.M13 * u.Z,
                a.M21 * u.X + a.M22 * u.Y + a.M23 * u.Z,
                a.M31 * u.X + a.M32 * u.Y + a.M33 * u.Z);
        }
    }
}
