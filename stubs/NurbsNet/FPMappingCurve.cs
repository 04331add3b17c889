// Stand-in for NurbsNet.FPMappingCurve (not available): a clamped uniform B-spline (a NURBS with unit weights) through
// the sample points as control points; GetNurbsPoint gives the curve's value at an abscissa.
using System;
using System.Collections.Generic;

namespace NurbsNet
{
    public class FPMappingCurve
    {
        double[] xs;
        double[] ys;
        double[] knots;
        int degree;

        /// <summary>The first n points (x ascending) are the control points of a curve of the given degree.</summary>
        public void Initialize(List<double> valueList, List<double> powerList, int n, int nurbsDegree)
        {
            if (n < 2 || valueList.Count < n || powerList.Count < n)
                throw new ArgumentException("at least two points are needed");
            xs = valueList.GetRange(0, n).ToArray();
            ys = powerList.GetRange(0, n).ToArray();
            degree = Math.Max(1, Math.Min(nurbsDegree, n - 1));
            // clamped uniform knots: degree+1 zeros, the inner knots evenly spaced, degree+1 ones
            int m = n + degree + 1;
            knots = new double[m];
            int inner = n - degree - 1;
            for (int i = 0; i < m; i++)
            {
                if (i <= degree)
                    knots[i] = 0;
                else if (i >= n)
                    knots[i] = 1;
                else
                    knots[i] = (double)(i - degree) / (inner + 1);
            }
        }

        /// <summary>The curve's ordinate where its abscissa equals x (x within the first and last point).</summary>
        public double GetNurbsPoint(double x)
        {
            if (xs == null)
                throw new InvalidOperationException("not initialised");
            if (x < xs[0] || x > xs[xs.Length - 1])
                throw new ArgumentOutOfRangeException("x");
            // x(t) rises with t for ascending control abscissae: find t by bisection
            double lo = 0, hi = 1;
            for (int i = 0; i < 60; i++)
            {
                double mid = (lo + hi) / 2;
                if (Evaluate(xs, mid) < x)
                    lo = mid;
                else
                    hi = mid;
            }
            return Evaluate(ys, (lo + hi) / 2);
        }

        double Evaluate(double[] ctrl, double t)
        {
            int n = ctrl.Length;
            int k = degree;
            // the knot span holding t
            int span = k;
            while (span < n - 1 && t >= knots[span + 1])
                span++;
            // de Boor
            var d = new double[k + 1];
            for (int j = 0; j <= k; j++)
                d[j] = ctrl[j + span - k];
            for (int r = 1; r <= k; r++)
            {
                for (int j = k; j >= r; j--)
                {
                    int i = j + span - k;
                    double denom = knots[i + k + 1 - r] - knots[i];
                    double alpha = denom == 0 ? 0 : (t - knots[i]) / denom;
                    d[j] = (1 - alpha) * d[j - 1] + alpha * d[j];
                }
            }
            return d[k];
        }
    }
}
