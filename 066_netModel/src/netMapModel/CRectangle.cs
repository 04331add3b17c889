using System;
using netDxf;

namespace netMapModel
{
    /// <summary>
    /// Bounding rectangle of a map geometry (IGeometry.Extent). The corners are public fields, so callers can
    /// set their X/Y/Z member-wise. Drawn as a feature shape itself, it is a map geometry too (gtRectangle).
    /// </summary>
    [Serializable]
    public class CRectangle : IGeometry
    {
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

        public Vector3 LowLeft;
        public Vector3 LowRight;
        public Vector3 UpLeft;
        public Vector3 UpRight;

        // -- names the netMap callers use for the bounds and corners --
        public double Left => System.Math.Min(System.Math.Min(LowLeft.X, UpLeft.X), System.Math.Min(LowRight.X, UpRight.X));
        public double Right => System.Math.Max(System.Math.Max(LowLeft.X, UpLeft.X), System.Math.Max(LowRight.X, UpRight.X));
        public double Bottom => System.Math.Min(System.Math.Min(LowLeft.Y, UpLeft.Y), System.Math.Min(LowRight.Y, UpRight.Y));
        public double Top => System.Math.Max(System.Math.Max(LowLeft.Y, UpLeft.Y), System.Math.Max(LowRight.Y, UpRight.Y));
        public Vector3 TopLeft => UpLeft;
        public Vector3 TopRight => UpRight;
        public Vector3 BottomLeft => LowLeft;
        public Vector3 BottomRight => LowRight;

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

        public Vector3 Normal { get; set; }
        public double Thickness { get; set; }
        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;
        public int SortedId { get; set; }
        public string ParentGuIdCode { get; set; } = null;
        public bool IsCanNotChangeMode { get; set; } = false;
        public int SourceType { get; set; } = (int)MapEnum.MassageSource.DefaultReader;
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");
        public bool NeedBias { get; set; } = true;
        public bool IsHypotenuseCustomize { get; set; } = false;
        public Vector2 HypotenuseVector { get; set; }
        public bool BindParentCamObj { get; set; } = false;

        /// <summary>The axis-aligned box around the four corners.</summary>
        CRectangle IGeometry.Extent
        {
            get
            {
                double minX = Math.Min(Math.Min(LowLeft.X, LowRight.X), Math.Min(UpLeft.X, UpRight.X));
                double maxX = Math.Max(Math.Max(LowLeft.X, LowRight.X), Math.Max(UpLeft.X, UpRight.X));
                double minY = Math.Min(Math.Min(LowLeft.Y, LowRight.Y), Math.Min(UpLeft.Y, UpRight.Y));
                double maxY = Math.Max(Math.Max(LowLeft.Y, LowRight.Y), Math.Max(UpLeft.Y, UpRight.Y));
                return new CRectangle(maxX, minX, maxY, minY);
            }
        }

        GeometryTypeFlags IGeometry.GeoType
        {
            get { return GeometryTypeFlags.gtRectangle; }
        }

        /// <summary>One grip per corner.</summary>
        public int HandleCount
        {
            get { return 4; }
        }
    }
}
