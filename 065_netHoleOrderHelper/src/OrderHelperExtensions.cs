using netCore;
using netDxf;

namespace netHole.OrderHelper
{
    /// <summary>
    /// The arc helper the readers call on a start point (start.GetArcSmallSweepAngle(end, radius));
    /// it hands on to netCore's CMathHelper.
    /// </summary>
    public static class OrderHelperExtensions
    {
        public static double GetArcSmallSweepAngle(this Vector2 prePoint, Vector2 point, double radius)
        {
            return CMathHelper.GetArcSmallSweepAngle(prePoint, point, radius);
        }
    }
}
