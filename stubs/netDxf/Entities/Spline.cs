// Stand-in for netDxf (not served): Spline entity (DXF SPLINE) with its control points.
using System;
using System.Collections.Generic;

namespace netDxf.Entities
{
    [Serializable]
    public class SplineVertex
    {
        public SplineVertex(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; set; }
    }

    [Serializable]
    public class Spline : EntityObject
    {
        public Spline() : this(new List<SplineVertex>())
        {
        }

        public Spline(List<SplineVertex> controlPoints) : base("SPLINE")
        {
            ControlPoints = controlPoints ?? new List<SplineVertex>();
        }

        public List<SplineVertex> ControlPoints { get; }

        /// <summary>Degree of the curve, at most one less than the number of control points.</summary>
        public short Degree { get; set; } = 3;

        /// <summary>Knot vector (control points + degree + 1 values); null or another count means clamped uniform.</summary>
        public double[] Knots { get; set; }

        /// <summary>Points on the curve (a B-spline over the control points, with its knots), from its start to its end.</summary>
        public List<Vector3> PolygonalVertexes(int precision)
        {
            var points = new List<Vector3>();
            int n = ControlPoints.Count;
            if (n == 0 || precision < 2) return points;
            int p = Math.Max(1, Math.Min(Degree, n - 1));
            var knots = Knots != null && Knots.Length == n + p + 1 ? Knots : new double[n + p + 1];
            if (knots != Knots)
                for (int i = 0; i < knots.Length; i++)
                    knots[i] = i <= p ? 0 : i >= n ? 1 : (double)(i - p) / (n - p);
            for (int k = 0; k < precision; k++)
            {
                double u = knots[p] + (knots[n] - knots[p]) * k / (precision - 1);
                int span = p;
                while (span < n - 1 && u >= knots[span + 1]) span++;
                // De Boor's recursion on the p + 1 control points that bear on this span.
                var d = new Vector3[p + 1];
                for (int j = 0; j <= p; j++) d[j] = ControlPoints[span - p + j].Position;
                for (int r = 1; r <= p; r++)
                    for (int j = p; j >= r; j--)
                    {
                        int i = span - p + j;
                        double den = knots[i + p + 1 - r] - knots[i];
                        double a = den == 0 ? 0 : (u - knots[i]) / den;
                        d[j] = d[j - 1] * (1 - a) + d[j] * a;
                    }
                points.Add(d[p]);
            }
            return points;
        }
    }
}
