using System.Windows;

namespace UISource
{
    /// <summary>
    /// A point of a scale in the scale's own axes: X along the scale, Y across it. A horizontal
    /// scale maps them as they are; an upright scale runs up from its origin (the bottom right
    /// corner), so X goes up and Y to the side.
    /// </summary>
    public class ExtendPoint
    {
        readonly bool vertical;
        readonly Point origin;

        public ExtendPoint(double x, double y, bool vertical, Point origin)
        {
            X = x;
            Y = y;
            this.vertical = vertical;
            this.origin = origin;
        }

        public ExtendPoint(ExtendPoint other)
            : this(other.X, other.Y, other.vertical, other.origin)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }

        public Point ToPoint()
        {
            return vertical ? new Point(origin.X + Y, origin.Y - X) : new Point(origin.X + X, origin.Y + Y);
        }
    }
}
