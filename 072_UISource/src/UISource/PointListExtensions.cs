using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;

namespace UISource
{
    public static class PointListExtensions
    {
        /// <summary>
        /// The points as a Lua table of {x, y} pairs, for example {{0,50},{100,100}}; numbers in invariant culture.
        /// </summary>
        public static string ToLuaString(this List<Point> points)
        {
            var sb = new StringBuilder("{");
            if (points != null)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    sb.Append('{')
                      .Append(points[i].X.ToString("R", CultureInfo.InvariantCulture))
                      .Append(',')
                      .Append(points[i].Y.ToString("R", CultureInfo.InvariantCulture))
                      .Append('}');
                }
            }
            return sb.Append('}').ToString();
        }
    }
}
