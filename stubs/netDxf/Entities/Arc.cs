// Stand-in for netDxf (not served): Arc entity (DXF ARC); counter-clockwise from StartAngle to EndAngle, in degrees.
using System;

namespace netDxf.Entities
{
    [Serializable]
    public class Arc : EntityObject
    {
        private double startAngle;
        private double endAngle;

        public Arc() : this(Vector3.Zero, 1.0, 0.0, 180.0)
        {
        }

        public Arc(Vector3 center, double radius, double startAngle, double endAngle) : base("ARC")
        {
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Vector3 Center { get; set; }
        public double Radius { get; set; }
        public double Thickness { get; set; }

        /// <summary>Start angle in degrees, kept in [0, 360) except that 360 itself stays 360.</summary>
        public double StartAngle
        {
            get { return startAngle; }
            set { startAngle = NormalizeAngle(value); }
        }

        /// <summary>End angle in degrees, kept in [0, 360) except that 360 itself stays 360.</summary>
        public double EndAngle
        {
            get { return endAngle; }
            set { endAngle = NormalizeAngle(value); }
        }

        private static double NormalizeAngle(double angle)
        {
            if (angle == 360.0) return angle;
            double a = angle % 360.0;
            if (a < 0) a += 360.0;
            return a;
        }
    }
}
