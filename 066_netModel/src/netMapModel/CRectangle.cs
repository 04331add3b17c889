using System;
using netDxf;

namespace netMapModel
{
    /// <summary>
    /// Bounding rectangle of a map geometry (IGeometry.Extent). The corners are public fields, so callers can
    /// set their X/Y/Z member-wise.
    /// </summary>
    [Serializable]
    public class CRectangle
    {
        public Vector3 LowLeft;
        public Vector3 LowRight;
        public Vector3 UpLeft;
        public Vector3 UpRight;

        public CRectangle()
        {
        }

        /// <summary>The four corners, upper ones first.</summary>
        public CRectangle(Vector3 upLeft, Vector3 upRight, Vector3 lowLeft, Vector3 lowRight)
        {
            UpLeft = upLeft;
            UpRight = upRight;
            LowLeft = lowLeft;
            LowRight = lowRight;
        }

        /// <summary>The axis-aligned rectangle between the given X and Y bounds, at Z = 0.</summary>
        public CRectangle(double maxX, double minX, double maxY, double minY)
        {
            LowLeft = new Vector3(minX, minY, 0);
            LowRight = new Vector3(maxX, minY, 0);
            UpLeft = new Vector3(minX, maxY, 0);
            UpRight = new Vector3(maxX, maxY, 0);
        }
    }
}
