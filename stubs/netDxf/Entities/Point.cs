// Stand-in for netDxf (not served): Point entity (DXF POINT).
using System;

namespace netDxf.Entities
{
    [Serializable]
    public class Point : EntityObject
    {
        public Point() : this(Vector3.Zero)
        {
        }

        public Point(Vector3 position) : base("POINT")
        {
            Position = position;
        }

        public Vector3 Position { get; set; }
    }
}
