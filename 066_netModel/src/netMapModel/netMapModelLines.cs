using System;
using netDxf;

namespace netMapModel
{
    /// <summary>A plane point with the lower-case coordinates of the line maths.</summary>
    public class CMPoint
    {
        public double x;
        public double y;

        public CMPoint()
        {
        }

        public CMPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>A segment between two CMPoints.</summary>
    public class CMLine
    {
        public CMPoint StartPoint;
        public CMPoint EndPoint;

        public CMLine()
        {
        }

        public CMLine(CMPoint startPoint, CMPoint endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }
    }

    /// <summary>A straight line in general form a·x + b·y + c = 0.</summary>
    public class CLine
    {
        public double a;
        public double b;
        public double c;

        public CLine()
        {
        }

        public CLine(double a, double b, double c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        /// <summary>The line through two points, with a made non-negative (all three signs flip together).</summary>
        public static CLine MakeLine(Vector2 pt1, Vector2 pt2)
        {
            CLine line = new CLine();
            int sign = 1;
            line.a = pt2.Y - pt1.Y;
            if (line.a < 0)
            {
                sign = -1;
                line.a = sign * line.a;
            }
            line.b = sign * (pt1.X - pt2.X);
            line.c = sign * (pt1.Y * pt2.X - pt1.X * pt2.Y);
            return line;
        }
    }
}
