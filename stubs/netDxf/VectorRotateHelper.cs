// Stand-in for netDxf (not served): VectorRotateHelper, vector rotations called by netModel and netCore.
using System;

namespace netDxf
{
    public static class VectorRotateHelper
    {
        /// <summary>Rotates v about axis (through the origin) by angle radians, right-hand rule.</summary>
        public static Vector3 RotateVectorAroundAxis(Vector3 v, Vector3 axis, double angle)
        {
            return MathHelper.RotateAboutAxis(v, axis, angle);
        }

        /// <summary>
        /// Turns v toward target by angleDegrees in the plane the two span, keeping its length.
        /// A v parallel to target (or either of them zero) comes back unchanged.
        /// </summary>
        public static Vector3 RotateVectorTowards(Vector3 v, Vector3 target, double angleDegrees)
        {
            Vector3 axis = Vector3.CrossProduct(v, target);
            if (axis.Modulus() <= MathHelper.Epsilon) return v;
            return MathHelper.RotateAboutAxis(v, axis, angleDegrees * MathHelper.DegToRad);
        }

        /// <summary>Unit direction from the first point to the second.</summary>
        public static Vector3 GetVector3FromPoints(Vector3 from, Vector3 to)
        {
            return Vector3.Normalize(to - from);
        }

        /// <summary>The 3x3 rotation (row-major) that turns direction from onto direction to.</summary>
        public static double[,] CalculateRotationMatrix(Vector3 from, Vector3 to)
        {
            Vector3 a = Vector3.Normalize(from);
            Vector3 b = Vector3.Normalize(to);
            Vector3 axis = Vector3.CrossProduct(a, b);
            double cos = Vector3.DotProduct(a, b);
            double sin = axis.Modulus();
            if (sin <= MathHelper.Epsilon)
            {
                if (cos > 0)
                    return new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
                // opposite directions: half a turn about any axis perpendicular to a
                axis = Vector3.CrossProduct(a, Math.Abs(a.X) < 0.9 ? Vector3.UnitX : Vector3.UnitY);
                sin = 0;
                cos = -1;
            }
            axis.Normalize();
            double x = axis.X, y = axis.Y, z = axis.Z, t = 1 - cos;
            return new double[,]
            {
                { t * x * x + cos,     t * x * y - sin * z, t * x * z + sin * y },
                { t * x * y + sin * z, t * y * y + cos,     t * y * z - sin * x },
                { t * x * z - sin * y, t * y * z + sin * x, t * z * z + cos }
            };
        }

        /// <summary>Applies a 3x3 row-major matrix from <see cref="CalculateRotationMatrix"/> to v.</summary>
        public static Vector3 ApplyRotationMatrix(Vector3 v, double[,] m)
        {
            return new Vector3(
                m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z,
                m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z,
                m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);
        }
    }
}
