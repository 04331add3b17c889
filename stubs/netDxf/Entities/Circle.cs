// Stand-in for netDxf (not served): Circle entity (DXF CIRCLE).
using System;

namespace netDxf.Entities
{
    [Serializable]
    public class Circle : EntityObject
    {
        public Circle() : this(Vector3.Zero, 1.0)
        {
        }

        public Circle(Vector3 center, double radius) : base("CIRCLE")
        {
            Center = center;
            Radius = radius;
        }

        public Vector3 Center { get; set; }
        /// <summary>
        /// Zero and negative radii pass here, while netDxf throws for them.
        /// </summary>
        public double Radius { get; set; }
        public double Thickness { get; set; }
    }
}
