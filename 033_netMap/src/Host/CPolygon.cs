using System;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 多边形: 首尾相接的多段线 (gtPolygon)
    /// </summary>
    [Serializable]
    public class CPolygon : CPolyline, IGeometry
    {
        GeometryTypeFlags IGeometry.GeoType => GeometryTypeFlags.gtPolygon;
    }
}
