// Stand-in for netDxf (not served): Line entity (DXF LINE).
using System;

namespace netDxf.Entities
{
    [Serializable]
    public class Line : EntityObject
    {
        public Line() : this(Vector3.Zero, Vector3.Zero)
        {
        }

        public Line(Vector2 startPoint, Vector2 endPoint)
            : this(new Vector3(startPoint.X, startPoint.Y, 0), new Vector3(endPoint.X, endPoint.Y, 0))
        {
        }

        public Line(Vector3 startPoint, Vector3 endPoint) : base("LINE")
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }
        public double Thickness { get; set; }
    }
}
