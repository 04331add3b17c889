/*
 * Returns the center of the vertices' axis-aligned bounding box, e.g. (0,0),(4,2) gives (2,1). An
 * empty list makes Min throw.
 */
using netDxf;
using netDxf.Entities;
using System.Collections.Generic;
using System.Linq;

namespace netCore.netMap
{
    public class CoreGeoUtil
    {
        public static Vector2 GetPanelCenter(List<LwPolylineVertex> vertexes)
        {
            var minX = vertexes.Min(v => v.Position.X);
            var maxX = vertexes.Max(v => v.Position.X);

            var minY = vertexes.Min(v => v.Position.Y);
            var maxY = vertexes.Max(v => v.Position.Y);

            return new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
        }
    }
}
