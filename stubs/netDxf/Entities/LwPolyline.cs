// Stand-in for netDxf (not served): LwPolyline entity (DXF LWPOLYLINE), 2-D vertices with bulges.
using System;
using System.Collections.Generic;

namespace netDxf.Entities
{
    /// <summary>The newer name of the light-weight polyline (the same LWPOLYLINE entity).</summary>
    [Serializable]
    public class Polyline2D : LwPolyline
    {
        public Polyline2D() : base() { }
        public Polyline2D(List<LwPolylineVertex> vertexes, bool isClosed) : base(vertexes, isClosed) { }
    }

    [Serializable]
    public class LwPolyline : EntityObject
    {
        public LwPolyline() : this(new List<LwPolylineVertex>(), false)
        {
        }

        public LwPolyline(List<LwPolylineVertex> vertexes) : this(vertexes, false)
        {
        }

        public LwPolyline(List<LwPolylineVertex> vertexes, bool isClosed) : base("LWPOLYLINE")
        {
            Vertexes = vertexes ?? new List<LwPolylineVertex>();
            IsClosed = isClosed;
        }

        public List<LwPolylineVertex> Vertexes { get; }
        public bool IsClosed { get; set; }

        /// <summary>Height of the polyline's plane along its normal (DXF group 38).</summary>
        public double Elevation { get; set; }
        public double Thickness { get; set; }

        /// <summary>
        /// The outline as points: straight segments give their start vertex, a segment whose |bulge| exceeds
        /// bulgeThreshold gives its start vertex and precision - 1 more points along the arc. Points nearer than
        /// weldThreshold to the previous one are dropped. The closing segment counts only when IsClosed.
        /// </summary>
        public List<Vector2> PolygonalVertexes(int precision, double weldThreshold, double bulgeThreshold)
        {
            var points = new List<Vector2>();
            int count = Vertexes.Count;
            if (count == 0) return points;
            if (precision < 1) precision = 1;

            int segments = IsClosed ? count : count - 1;
            for (int i = 0; i < segments; i++)
            {
                LwPolylineVertex v = Vertexes[i];
                Vector2 p1 = v.Position;
                Vector2 p2 = Vertexes[(i + 1) % count].Position;
                AddWelded(points, p1, weldThreshold);

                double bulge = v.Bulge;
                if (Math.Abs(bulge) <= bulgeThreshold || Vector2.Distance(p1, p2) <= weldThreshold) continue;

                Vector2 center = ArcCenter(p1, p2, bulge);
                double sweep = 4.0 * Math.Atan(bulge);
                double radius = Vector2.Distance(center, p1);
                double start = Math.Atan2(p1.Y - center.Y, p1.X - center.X);
                for (int k = 1; k < precision; k++)
                {
                    double a = start + sweep * k / precision;
                    AddWelded(points, new Vector2(center.X + radius * Math.Cos(a), center.Y + radius * Math.Sin(a)), weldThreshold);
                }
            }

            if (!IsClosed)
                AddWelded(points, Vertexes[count - 1].Position, weldThreshold);
            return points;
        }

        /// <summary>Centre of the arc from p1 to p2 with the given (non-zero) bulge.</summary>
        internal static Vector2 ArcCenter(Vector2 p1, Vector2 p2, double bulge)
        {
            Vector2 d = p2 - p1;
            Vector2 mid = Vector2.MidPoint(p1, p2);
            double f = (1.0 - bulge * bulge) / (4.0 * bulge);
            return new Vector2(mid.X - d.Y * f, mid.Y + d.X * f);
        }

        private static void AddWelded(List<Vector2> points, Vector2 p, double weldThreshold)
        {
            if (points.Count > 0 && Vector2.Distance(points[points.Count - 1], p) <= weldThreshold) return;
            points.Add(p);
        }
    }
}
