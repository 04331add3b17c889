/*
 * Holds a circle in the plane as centre and radius. The instance methods solve the circle equation
 * for one coordinate given the other. The static factories build a circle of a given radius that
 * passes through a corner point and one of its two neighbours.
 */
using System;
using netDxf;

namespace netMapModel
{
	public class CCircularStandardEquation
	{
		public double centerX = 0;
		public double centerY = 0;
		public double radius = 1;

        public CCircularStandardEquation(double centerX = 0, double centerY = 0, double radius = 1)
        {
           
            this.centerX = centerX;
            this.centerY = centerY;
            this.radius = radius;

        }

       

        /// <summary>
        /// Returns false and leaves edgeX unchanged when edgeY is more than radius away from
        /// centerY. Otherwise it returns only the larger root: centre (0,0), radius 5 and edgeY 3
        /// give edgeX 4, never -4.
        /// </summary>
        public bool GetCircleEdgeXByY(double edgeY, ref double edgeX)
	    {
            
            if (Math.Abs(edgeY - centerY) > radius) return false;
            edgeX = Math.Sqrt(radius * radius - (edgeY - centerY) * (edgeY - centerY)) + centerX;
            return true;
        }

	    /// <summary>
	    /// The same with the axes swapped: only the upper root, centerY plus the square root, is
	    /// given.
	    /// </summary>
	    public bool GetCircleEdgeYByX(double edgeX, ref double edgeY)
        { 
            if (Math.Abs(edgeX - centerX) > radius) return false;
            edgeY = Math.Sqrt(radius * radius - (edgeX - centerX) * (edgeX - centerX)) + centerY;
            return true;
        }

        public static CCircularStandardEquation MakeCircularFromLineToCircular(Vector2 prePtV, Vector2 curPtV, Vector2 nextPtV, double radius)
        {

            var endDir = nextPtV - curPtV;
            var startDir = prePtV - curPtV;

            double x2 = prePtV.X - curPtV.X;
            double y2 = prePtV.Y - curPtV.Y;
            double lineLen1 = Math.Sqrt(x2 * x2 + y2 * y2);

            // A vector of length radius pointing from curPtV toward prePtV. If prePtV equals
            // curPtV, lineLen1 is zero and the result is not finite.
            var lineP1 = radius / lineLen1 * startDir;

            var sweepAngle = Vector2.AngleBetween(endDir, startDir);

            double x1 = nextPtV.X - curPtV.X;
            double y1 = nextPtV.Y - curPtV.Y;
            var lineLen = Math.Sqrt(x1 * x1 + y1 * y1);

            // The chord to nextPtV must be at most 2·radius, since a longer chord makes Acos
            // return NaN. A chord of length L in a circle of radius r meets the line to the centre
            // at acos(L/2r), which is alpha.
            var alpha = Math.Acos(lineLen / (2 * radius)); //α

            var angle = sweepAngle - alpha;
            // The sign follows which way nextPtV turns from prePtV, so the rotation heads from the
            // prePtV direction toward the nextPtV direction. Example: pre (-10,0), cur (0,0), next
            // (0,2), radius 2 give sweep 90°, alpha 60° and angle -30°; (-2,0) turns to (-1.732,
            // 1), a centre 2 from both cur and next.
            if (Vector2.CrossProduct(startDir, endDir) < 0) angle = -angle;

            var newDir = MathHelper.RotateAboutAxis(new Vector3(lineP1.X, lineP1.Y, 0), Vector3.UnitZ, angle);

            return new CCircularStandardEquation(newDir.X + curPtV.X, newDir.Y + curPtV.Y, radius);
         
        }

        public static CCircularStandardEquation MakeCircularFromCircularToLine(Vector2 prePtV, Vector2 curPtV, Vector2 nextPtV, double radius)
        {
            var endDir = nextPtV - curPtV;
            var startDir = prePtV - curPtV;

            double x2 = prePtV.X - curPtV.X;
            double y2 = prePtV.Y - curPtV.Y;
            double lineLen2 = Math.Sqrt(x2 * x2 + y2 * y2);

            double x1 = nextPtV.X - curPtV.X;
            double y1 = nextPtV.Y - curPtV.Y;
            var lineLen1 = Math.Sqrt(x1 * x1 + y1 * y1);

            // Here the radius-length vector points toward nextPtV and alpha uses the chord to
            // prePtV, so the circle passes through curPtV and prePtV.
            var lineP1 = radius / lineLen1 * endDir;

            var sweepAngle = Vector2.AngleBetween(endDir, startDir);

            var alpha = Math.Acos(lineLen2 / (2 * radius)); //α

            var angle = sweepAngle - alpha;
            if (Vector2.CrossProduct(startDir, endDir) < 0) angle = -angle;

            // Negated angle, so the turn mirrors the line-to-circle case.
            var newDir = MathHelper.RotateAboutAxis(new Vector3(lineP1.X, lineP1.Y, 0), Vector3.UnitZ, -angle);

             // Example: pre (-2,0), cur (0,0), next (0,10), radius 2 give angle -30°. Rotating by
             // +30° turns (0,2) to (-1, 1.732), which is 2 from both cur and pre.
             return new CCircularStandardEquation(newDir.X + curPtV.X, newDir.Y + curPtV.Y, radius);
        }

     

    }

}
