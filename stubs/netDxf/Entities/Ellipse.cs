// Stand-in for netDxf (not served): Ellipse entity (DXF ELLIPSE), a full ellipse or an elliptic arc.
using System;

namespace netDxf.Entities
{
    [Serializable]
    public class Ellipse : EntityObject
    {
        public Ellipse() : this(Vector3.Zero, 1.0, 0.5)
        {
        }

        public Ellipse(Vector3 center, double majorAxis, double minorAxis) : base("ELLIPSE")
        {
            Center = center;
            SetAxis(majorAxis, minorAxis);
        }

        public Vector3 Center { get; set; }

        /// <summary>Length of the major axis (twice the distance from the centre to the major axis end point).</summary>
        public double MajorAxis { get; private set; }

        /// <summary>Length of the minor axis.</summary>
        public double MinorAxis { get; private set; }

        /// <summary>Angle of the major axis from the X axis, in degrees.</summary>
        public double Rotation { get; set; }

        /// <summary>Start angle of an elliptic arc, in degrees; equal start and end angles give the full ellipse.</summary>
        public double StartAngle { get; set; }

        /// <summary>End angle of an elliptic arc, in degrees.</summary>
        public double EndAngle { get; set; }

        /// <summary>Sets both axis lengths; neither may be zero or negative.</summary>
        public void SetAxis(double majorAxis, double minorAxis)
        {
            if (majorAxis <= 0) throw new ArgumentOutOfRangeException(nameof(majorAxis), majorAxis, "The axis must be greater than zero.");
            if (minorAxis <= 0) throw new ArgumentOutOfRangeException(nameof(minorAxis), minorAxis, "The axis must be greater than zero.");
            MajorAxis = majorAxis;
            MinorAxis = minorAxis;
        }
    }
}
