using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 图面坐标 (WCS) 与画布像素坐标 (PCS) 的换算, 与点选要素
    /// </summary>
    public static partial class CGeoUtil
    {
        /// <summary>
        /// 点选的容差 (像素)
        /// </summary>
        private const float ClickTolerance = 4f;

        /// <summary>
        /// 图面坐标 -> 画布像素: zoom 为每像素的图面长度, 画布显示以 (centerX, centerY) 为中心、宽 mapWidth 高 mapHeight
        /// 的图面范围 (图面单位), 像素 Y 向下
        /// </summary>
        public static PointF WCSToPCS(PointF pt, float zoom, float centerX, float centerY, float mapHeight, float mapWidth)
        {
            if (zoom <= 0)
                zoom = 1f;
            return new PointF((pt.X - centerX + mapWidth / 2f) / zoom, (centerY + mapHeight / 2f - pt.Y) / zoom);
        }

        /// <summary>
        /// 在 features 中点选: 画布上离 pt 最近 (不超过容差) 的要素; 没有时 feature 不变, 返回 false
        /// </summary>
        public static bool IndentifyFeaturebyClick(IxneNia map, List<CFeature> features, PointF pt, ref CFeature feature)
        {
            CFeature best = null;
            double bestDist = ClickTolerance;
            foreach (CFeature f in features)
            {
                if (f.Shape == null)
                    continue;
                var pts = GeoPoints.Of(f.Shape).Where(p => !double.IsNaN(p.X) && !double.IsNaN(p.Y))
                    .Select(p => WCSToPCS(new PointF((float)p.X, (float)p.Y), map.Zoom, map.CenterX, map.CenterY, map.MapHeight, map.MapWidth))
                    .ToList();
                for (int i = 0; i < pts.Count; i++)
                {
                    double d = i == 0 ? Distance(pt, pts[0]) : SegmentDistance(pt, pts[i - 1], pts[i]);
                    if (d <= bestDist)
                    {
                        bestDist = d;
                        best = f;
                    }
                }
            }
            if (best == null)
                return false;
            feature = best;
            return true;
        }

        internal static double Distance(PointF a, PointF b)
        {
            double dx = a.X - b.X, dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        internal static double SegmentDistance(PointF p, PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            if (len2 == 0)
                return Distance(p, a);
            double t = Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            return Distance(p, new PointF((float)(a.X + t * dx), (float)(a.Y + t * dy)));
        }
    }
}
