// Stand-in for netDxf (not served): LwPolylineVertex, a 2-D vertex of an LwPolyline with the bulge of the segment that starts at it.
using System;

namespace netDxf.Entities
{
    /// <summary>
    /// A vertex of a light-weight polyline. Bulge is tan(sweep/4) of the arc from this vertex to the next one:
    /// 0 a straight segment, positive counter-clockwise, 1 a half circle.
    /// </summary>
    [Serializable]
    public class LwPolylineVertex
    {
        public LwPolylineVertex() : this(Vector2.Zero, 0.0)
        {
        }

        public LwPolylineVertex(double x, double y) : this(new Vector2(x, y), 0.0)
        {
        }

        public LwPolylineVertex(double x, double y, double bulge) : this(new Vector2(x, y), bulge)
        {
        }

        public LwPolylineVertex(Vector2 position) : this(position, 0.0)
        {
        }

        public LwPolylineVertex(Vector2 position, double bulge)
        {
            Position = position;
            Bulge = bulge;
        }

        public Vector2 Position { get; set; }

        /// <summary>The vertex location (the same value as Position).</summary>
        public Vector2 Location
        {
            get { return Position; }
            set { Position = value; }
        }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }
        public double Bulge { get; set; }

        /// <summary>Height of the vertex (0 unless a caller sets one).</summary>
        public double Z { get; set; }

        public override string ToString()
        {
            return string.Format("{0}: ({1})", "LwPolylineVertex", Position);
        }
    }
}
