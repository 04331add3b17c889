// Stand-in for netDxf (not served): Ray and XLine entities (DXF RAY / XLINE), a line from Origin along Direction.
using System;

namespace netDxf.Entities
{
    [Serializable]
    public class Ray : EntityObject
    {
        public Ray() : this(Vector3.Zero, Vector3.UnitX)
        {
        }

        public Ray(Vector3 origin, Vector3 direction) : base("RAY")
        {
            Origin = origin;
            Direction = direction;
        }

        public Vector3 Origin { get; set; }
        public Vector3 Direction { get; set; }
    }

    [Serializable]
    public class XLine : EntityObject
    {
        public XLine() : this(Vector3.Zero, Vector3.UnitX)
        {
        }

        public XLine(Vector3 origin, Vector3 direction) : base("XLINE")
        {
            Origin = origin;
            Direction = direction;
        }

        public Vector3 Origin { get; set; }
        public Vector3 Direction { get; set; }
    }
}
