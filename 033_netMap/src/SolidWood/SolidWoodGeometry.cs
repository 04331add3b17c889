using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Clipper2Lib;
using netDxf;
using netDxf.Entities;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 实木算法的公用数学函数
    /// </summary>
    public static class PublicMath
    {
        public const double Epsilon = 1E-6;

        public static bool AlmostEquals(double a, double b, double tolerance = Epsilon)
        {
            return Math.Abs(a - b) <= tolerance;
        }

        /// <summary>
        /// value 是否在 a 与 b 之间 (不论 a, b 的大小顺序); RomLoc.Int 不含端点, 其它含端点
        /// </summary>
        public static bool IsDoubleRange(double value, double a, double b, RomLoc loc = RomLoc.First)
        {
            double min = Math.Min(a, b), max = Math.Max(a, b);
            if (loc == RomLoc.Int)
                return value > min + Epsilon && value < max - Epsilon;
            return value >= min - Epsilon && value <= max + Epsilon;
        }

        /// <summary>
        /// 点集的外接矩形
        /// </summary>
        public static CRectangle GetRectangle(IEnumerable<Vector3> points)
        {
            // Points with NaN X are dropped, such as the NaN a failed FindCollisionPoints returns.
            var pts = points.Where(p => !double.IsNaN(p.X)).ToList();
            if (pts.Count == 0)
                return new CRectangle(0, 0, 0, 0);
            // The arguments go in the order right, left, top, bottom.
            return new CRectangle(pts.Max(p => p.X), pts.Min(p => p.X), pts.Max(p => p.Y), pts.Min(p => p.Y));
        }

        /// <summary>
        /// 圆弧 (半径 radius, 圆心角 angles 度) 以弦逼近时, 弦高不超过 tolerance 所需的段数 (至少 4)
        /// </summary>
        public static int GetCircleSegCount(double radius, double angles, double tolerance)
        {
            // This guard also keeps the Acos argument in range; tolerance/radius above 2 would
            // make it NaN.
            if (radius <= tolerance || tolerance <= 0)
                return 4;
            // A chord spanning angle step has sagitta r(1 - cos(step/2)), which is set equal to
            // tolerance. Example: r 100 and tolerance 0.02 give a step of about 0.04 rad, so a
            // full circle needs ceil(6.283/0.04) = 158 segments.
            double step = 2 * Math.Acos(1 - tolerance / radius);
            int count = (int)Math.Ceiling(Math.Abs(angles) * Math.PI / 180.0 / step);
            return Math.Max(4, count);
        }
    }

    /// <summary>
    /// 由几何折线化得到的多段线要素: SubFeatures 是转换的结果 (它自己), Vertices 是它的顶点
    /// </summary>
    [Serializable]
    public class PolylineFeature : CFeature
    {
        public PolylineFeature()
        {
        }

        public PolylineFeature(IEnumerable<Vector3> points, IGeometry source = null)
        {
            var pl = new CPolyline { Points = points.ToList() };
            if (source != null)
            {
                pl.GenID = source.GenID;
                pl.LayerIndex = source.LayerIndex;
            }
            Shape = pl;
        }

        public List<CFeature> SubFeatures => new List<CFeature> { this };

        /// <summary>从第 start 个顶点起的顶点</summary>
        public List<Vector3> GetPolylinePoints(int start)
        {
            return Points.Skip(start).ToList();
        }

        public List<LwPolylineVertex> Vertices => Points.Select(p => new LwPolylineVertex(p.X, p.Y)).ToList();
    }

    /// <summary>
    /// 直线段要素 (两点多段线)
    /// </summary>
    [Serializable]
    public class CLine : CFeature
    {
        public CLine(Vector3 start, Vector3 end)
        {
            Shape = new CPolyline { Points = new List<Vector3> { start, end } };
        }
    }

    /// <summary>
    /// 几何工具: 点列的左右拆分, 折线化, 相交
    /// </summary>
    public static class SolidWoodGeo
    {
        /// <summary>几何的点列是否闭合 (首尾重合, 或本身是圆/椭圆/矩形)</summary>
        public static bool IsClosed(IGeometry g)
        {
            if (g == null)
                return false;
            // These types count as closed without looking at their points; an elliptical arc does
            // not.
            if (g is CCircle || g is CRectangle || (g is CEllipse e && e.IsFullEllips))
                return true;
            var pts = GeoPoints.Of(g);
            // At least three points are needed, with the ends within 1e-6.
            return pts.Count > 2 && Vector3.Distance(pts[0], pts[pts.Count - 1]) < 1E-6;
        }

        /// <summary>点列的各段 (闭合时含最后一点回到第一点的段)</summary>
        public static IEnumerable<(Vector3 a, Vector3 b)> Segments(IList<Vector3> pts, bool closed)
        {
            for (int i = 0; i + 1 < pts.Count; i++)
                yield return (pts[i], pts[i + 1]);
            // The closing segment is added only if the ends are more than 1e-9 apart. IsClosed
            // uses 1e-6, so ends between the two get a tiny closing segment.
            if (closed && pts.Count > 2 && Vector3.Distance(pts[0], pts[pts.Count - 1]) > 1E-9)
                yield return (pts[pts.Count - 1], pts[0]);
        }

        /// <summary>
        /// 竖直线 X = x 与点列的交点, 自下而上; 没有交点时为点列的最左点和最右点
        /// </summary>
        public static List<Vector3> SplitAt(IList<Vector3> pts, bool closed, double x, RomLoc loc)
        {
            var ret = new List<Vector3>();
            foreach (var (a, b) in Segments(pts, closed))
            {
                // Vertical segments would divide by zero below. When lying on x, they contribute
                // both ends.
                if (PublicMath.AlmostEquals(a.X, b.X))
                {
                    if (PublicMath.AlmostEquals(a.X, x))
                    {
                        ret.Add(a);
                        ret.Add(b);
                    }
                    continue;
                }
                // Segment ends within 1e-6 are included, so a shared vertex is hit twice; the
                // grouping below merges the two hits.
                if (!PublicMath.IsDoubleRange(x, a.X, b.X))
                    continue;
                // Example: a (0,0), b (10,20), x 5 gives t 0.5 and y 10.
                double t = (x - a.X) / (b.X - a.X);
                ret.Add(new Vector3(x, a.Y + t * (b.Y - a.Y), 0));
            }
            // Points at the same Y to 6 decimals merge, keeping the first. The result runs bottom
            // to top.
            ret = ret.GroupBy(p => Math.Round(p.Y, 6)).Select(g => g.First()).OrderBy(p => p.Y).ToList();
            // With no crossing, the fallback points are the leftmost and rightmost (lowest on
            // ties); they do not lie on x.
            if (ret.Count == 0 && pts.Count > 0)
            {
                ret.Add(pts.OrderBy(p => p.X).ThenBy(p => p.Y).First());
                ret.Add(pts.OrderByDescending(p => p.X).ThenBy(p => p.Y).First());
            }
            switch (loc)
            {
                case RomLoc.First:
                    // First is the lowest point and Last the highest. Int and any other value
                    // return all points. Empty input gives an empty list.
                    return ret.Take(1).ToList();
                case RomLoc.Last:
                    return ret.Skip(Math.Max(0, ret.Count - 1)).ToList();
                default:
                    return ret;
            }
        }

        /// <summary>两线段的交点 (不相交时为 null)</summary>
        public static Vector3? SegmentIntersection(Vector3 p1, Vector3 p2, Vector3 q1, Vector3 q2)
        {
            double d = (p2.X - p1.X) * (q2.Y - q1.Y) - (p2.Y - p1.Y) * (q2.X - q1.X);
            // Parallel, collinear and zero-length segments land here.
            if (Math.Abs(d) < 1E-12)
            {
                // 共线重叠时取重叠段上的一个端点
                foreach (var c in new[] { q1, q2 })
                    if (OnSegment(c, p1, p2))
                        return c;
                foreach (var c in new[] { p1, p2 })
                    if (OnSegment(c, q1, q2))
                        return c;
                // Parallel but not touching.
                return null;
            }
            double t = ((q1.X - p1.X) * (q2.Y - q1.Y) - (q1.Y - p1.Y) * (q2.X - q1.X)) / d;
            double u = ((q1.X - p1.X) * (p2.Y - p1.Y) - (q1.Y - p1.Y) * (p2.X - p1.X)) / d;
            const double e = 1E-9;
            // t and u are the positions along each segment. The 1e-9 slack lets a touch at an
            // endpoint count.
            if (t < -e || t > 1 + e || u < -e || u > 1 + e)
                return null;
            return new Vector3(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y), 0);
        }

        /// <summary>点是否在线段上</summary>
        public static bool OnSegment(Vector3 p, Vector3 a, Vector3 b, double tol = 1E-6)
        {
            double len = Vector3.DistanceXY(a, b);
            // A degenerate segment is treated as a point.
            if (len < tol)
                return Vector3.DistanceXY(p, a) < tol;
            double cross = (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
            // cross/len is the perpendicular distance from p to the line.
            if (Math.Abs(cross) / len > tol)
                return false;
            double dot = (p.X - a.X) * (b.X - a.X) + (p.Y - a.Y) * (b.Y - a.Y);
            // dot/len is the projection length; values from -tol to len + tol pass.
            return dot >= -tol * len && dot <= len * len + tol * len;
        }

        /// <summary>点到直线 ab 的垂足</summary>
        public static Vector3 Foot(Vector3 p, Vector3 a, Vector3 b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double l2 = dx * dx + dy * dy;
            // A zero-length line returns a.
            if (l2 < 1E-18)
                return a;
            // The foot is not clamped, so it may lie beyond the segment ends.
            double t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / l2;
            return new Vector3(a.X + t * dx, a.Y + t * dy, 0);
        }

        /// <summary>两条折线的全部交点</summary>
        public static List<Vector3> Intersections(IList<Vector3> a, IList<Vector3> b)
        {
            var ret = new List<Vector3>();
            foreach (var (a1, a2) in Segments(a, false))
                foreach (var (b1, b2) in Segments(b, false))
                {
                    var p = SegmentIntersection(a1, a2, b1, b2);
                    // Hits within 1e-6 are merged, such as a vertex shared by adjacent segments.
                    // The closing segment of a closed shape is not tested.
                    if (p.HasValue && !ret.Any(q => Vector3.DistanceXY(q, p.Value) < 1E-6))
                        ret.Add(p.Value);
                }
            return ret;
        }

        /// <summary>矩形面积</summary>
        public static double Area(CRectangle r) => r == null ? 0 : (r.Right - r.Left) * (r.Top - r.Bottom);
    }

    /// <summary>
    /// 实木算法对地图要素/几何/点列的扩展
    /// </summary>
    public static class SolidWoodExtensions
    {
        private class FeatureExtra
        {
            public CLayer Layer;
            public int ExecutiveLayerIndex;
            public FeatureProcessData ProcessData = new FeatureProcessData();
        }

        /// <summary>
        /// An entry lives only as long as its key object.
        /// </summary>
        private static readonly ConditionalWeakTable<CFeature, FeatureExtra> extras = new ConditionalWeakTable<CFeature, FeatureExtra>();
        private static readonly ConditionalWeakTable<CLayer, IxneNia> layerMaps = new ConditionalWeakTable<CLayer, IxneNia>();
        private class BoolBox
        {
            public bool Value;
        }

        private static readonly ConditionalWeakTable<CLayer, BoolBox> layerSelected = new ConditionalWeakTable<CLayer, BoolBox>();
        /// <summary>
        /// Weak references let a registered map still be collected.
        /// </summary>
        private static readonly List<WeakReference<IxneNia>> maps = new List<WeakReference<IxneNia>>();

        /// <summary>记下地图, 以便由图层/要素找回它 (CLayer.ParentMap, CFeature.Layer)</summary>
        public static void RegisterMap(IxneNia map)
        {
            if (map == null)
                return;
            lock (maps)
            {
                // Maps are compared by reference, so each is registered once.
                if (!maps.Any(w => w.TryGetTarget(out var m) && ReferenceEquals(m, map)))
                    maps.Add(new WeakReference<IxneNia>(map));
            }
            foreach (var l in map.Layers)
            {
                // ConditionalWeakTable.Add throws on an existing key, so the entry is removed
                // first. A layer stays bound to the last map that registered it.
                layerMaps.Remove(l);
                layerMaps.Add(l, map);
            }
        }

        private static IxneNia MapOf(CFeature f)
        {
            lock (maps)
            {
                foreach (var w in maps)
                    if (w.TryGetTarget(out var m) && m.Features.Contains(f))
                        return m;
            }
            return null;
        }

        extension(CLayer layer)
        {
            /// <summary>图层所在的地图</summary>
            public IxneNia ParentMap
            {
                get
                {
                    // The table is the fast path. After it, all registered maps are scanned, and
                    // IxneNia.gPelviToCtrl is the last fallback.
                    if (layerMaps.TryGetValue(layer, out var m))
                        return m;
                    lock (maps)
                    {
                        foreach (var w in maps)
                            if (w.TryGetTarget(out var mm) && mm.Layers.Contains(layer))
                                return mm;
                    }
                    return IxneNia.gPelviToCtrl;
                }
            }

            /// <summary>图层索引 (在其地图的图层表中的位置)</summary>
            public int LayerIndex => layer.ParentMap == null ? -1 : layer.ParentMap.Layers.IndexOf(layer);

            /// <summary>图层上的要素</summary>
            public IEnumerable<CFeature> GetFeatures()
            {
                var map = layer.ParentMap;
                if (map == null)
                    return Enumerable.Empty<CFeature>();
                int index = map.Layers.IndexOf(layer);
                return map.GetLayerValueFeatures(index).ToList();
            }

            /// <summary>图层的生成信息</summary>
            public LayerBuilder Builder => new LayerBuilder(layer);

            /// <summary>图层是否选中</summary>
            public bool Selected
            {
                // An unset layer reads false without creating an entry.
                get => layerSelected.TryGetValue(layer, out var v) && v.Value;
                set => layerSelected.GetOrCreateValue(layer).Value = value;
            }
        }

        extension(CFeature f)
        {
            public MapValue<int> LayerIndex
            {
                // Without a shape it reads 0, and setting does nothing.
                get => f.Shape == null ? 0 : f.Shape.LayerIndex;
                set { if (f.Shape != null) f.Shape.LayerIndex = value; }
            }

            public MapValue<int> GenId
            {
                get => f.Shape == null ? 0 : f.Shape.GenID;
                set { if (f.Shape != null) f.Shape.GenID = value; }
            }

            public string Name
            {
                get => f.Shape == null ? string.Empty : f.Shape.Name;
                set { if (f.Shape != null) f.Shape.Name = value; }
            }

            /// <summary>要素所在的图层 (未设置时由其地图和图层编号求得)</summary>
            public CLayer Layer
            {
                get
                {
                    // Even a read creates an entry for f.
                    var x = extras.GetOrCreateValue(f);
                    if (x.Layer != null)
                        return x.Layer;
                    // An explicitly set layer wins. Otherwise the shape's layer index is looked up
                    // in the owning map or the global map; an out-of-range index gives null.
                    var map = MapOf(f) ?? IxneNia.gPelviToCtrl;
                    int index = f.Shape == null ? -1 : f.Shape.LayerIndex;
                    return map != null && index >= 0 && index < map.Layers.Count ? map.Layers[index] : null;
                }
                set => extras.GetOrCreateValue(f).Layer = value;
            }

            public int ExecutiveLayerIndex
            {
                get => extras.GetOrCreateValue(f).ExecutiveLayerIndex;
                set => extras.GetOrCreateValue(f).ExecutiveLayerIndex = value;
            }

            public bool Selected
            {
                get => f.IsSelected;
                set => f.IsSelected = value;
            }

            public FeatureProcessData ProcessData => extras.GetOrCreateValue(f).ProcessData;

            /// <summary>要素的生成信息 (LayerParam.Layer 是其图层名)</summary>
            public FeatureBuilder Builder => new FeatureBuilder(f);

            public List<Vector3> GetPoints() => f.Points;
            // An empty point list gives 0, the same as a coordinate at 0.
            public double GetMinX() => f.Points.Count == 0 ? 0 : f.Points.Min(p => p.X);
            public double GetMinY() => f.Points.Count == 0 ? 0 : f.Points.Min(p => p.Y);
            public double GetMaxX() => f.Points.Count == 0 ? 0 : f.Points.Max(p => p.X);
            public double GetMaxY() => f.Points.Count == 0 ? 0 : f.Points.Max(p => p.Y);
            public string GetName() => f.Name;

            /// <summary>外接矩形</summary>
            public CRectangle GetOutLineRectangle() => PublicMath.GetRectangle(f.Points);

            // The default RomLoc.Int returns every crossing.
            public List<Vector3> GetLeftRightSplitPosition(double x, RomLoc loc = RomLoc.Int)
                => SolidWoodGeo.SplitAt(f.Points, SolidWoodGeo.IsClosed(f.Shape), x, loc);

            public List<Vector3> GetLeftRightSplitPosition(Vector3 p, RomLoc loc = RomLoc.Int)
                => SolidWoodGeo.SplitAt(f.Points, SolidWoodGeo.IsClosed(f.Shape), p.X, loc);

            /// <summary>orderByX: 结果按 X 自左向右</summary>
            public List<Vector3> GetLeftRightSplitPosition(double x, bool orderByX)
            {
                var ret = SolidWoodGeo.SplitAt(f.Points, SolidWoodGeo.IsClosed(f.Shape), x, RomLoc.Int);
                return orderByX ? ret.OrderBy(p => p.X).ToList() : ret;
            }

            /// <summary>复制要素 (几何深拷贝, 名字一同带过去)</summary>
            public CFeature Clone()
            {
                var copy = CGeoUtil.DeepCopy(f);
                copy.Name = f.Name;
                // Layer and executive index are copied; the copy gets a fresh ProcessData, not the
                // original's.
                var x = extras.GetOrCreateValue(f);
                var y = extras.GetOrCreateValue(copy);
                y.Layer = x.Layer;
                y.ExecutiveLayerIndex = x.ExecutiveLayerIndex;
                return copy;
            }

            /// <summary>清除要素上的加工设置</summary>
            public void RemoveAllOper()
            {
                // A fresh object replaces the old one, so references held elsewhere keep the old
                // settings.
                extras.GetOrCreateValue(f).ProcessData = new FeatureProcessData();
            }

            public void SetNameTerseTrack(string name)
            {
                f.Name = name;
            }

            /// <summary>要素折线化 (degree: 弧线每段的角度)</summary>
            public PolylineFeature Polyline(int degree = 5)
            {
                var pf = new PolylineFeature(f.Points, f.Shape);
                pf.Name = f.Name;
                return pf;
            }

            /// <summary>要素的轮廓是否经过该点</summary>
            public bool checkHasContectAndLineAtPosition(Vector3 point)
            {
                // The 1e-4 tolerance is looser than the 1e-6 used elsewhere.
                return SolidWoodGeo.Segments(f.Points, SolidWoodGeo.IsClosed(f.Shape)).Any(s => SolidWoodGeo.OnSegment(point, s.a, s.b, 1E-4));
            }

            /// <summary>
            /// 要素外侧的缓冲线 (下方 bufferB, 左侧 bufferX); 要素未设缓冲时为 false
            /// </summary>
            public bool FindExterlBuffer(out List<Vector3> bufferB, out List<Vector3> bufferX)
            {
                bufferB = null;
                bufferX = null;
                return false;
            }
        }

        extension(IGeometry g)
        {
            public List<Vector3> GetPoints() => GeoPoints.Of(g);

            public List<Vector3> GetLeftRightSplitPosition(double x, RomLoc loc = RomLoc.Int)
                => SolidWoodGeo.SplitAt(GeoPoints.Of(g), SolidWoodGeo.IsClosed(g), x, loc);

            /// <summary>折线化, 圆弧分成 count 段</summary>
            public PolylineFeature Polyline(int count)
            {
                List<Vector3> pts;
                if (g is CCircle c)
                {
                    // At least 3 segments. The n+1 points repeat the first at the end, closing the
                    // ring; n = 4 gives 0, 90, 180, 270 and 360 degrees.
                    int n = Math.Max(3, count);
                    pts = Enumerable.Range(0, n + 1).Select(i => c.Center + new Vector3(c.Radius * Math.Cos(2 * Math.PI * i / n), c.Radius * Math.Sin(2 * Math.PI * i / n), 0)).ToList();
                }
                else
                {
                    pts = GeoPoints.Of(g);
                }
                var pf = new PolylineFeature(pts, g);
                pf.Name = g.Name;
                return pf;
            }

            /// <summary>几何所在"虚拟平面"的顶点 (闭合时去掉与首点重合的末点)</summary>
            public List<Vector3> GetVirtualPlanePoints(bool closeLoop)
            {
                var pts = GeoPoints.Of(g);
                // With closeLoop false, a last point equal to the first is dropped. With true, the
                // points are returned as they are.
                if (!closeLoop && pts.Count > 1 && Vector3.Distance(pts[0], pts[pts.Count - 1]) < 1E-6)
                    pts.RemoveAt(pts.Count - 1);
                return pts;
            }

            /// <summary>两点是否都在几何的轮廓上</summary>
            public bool IntersectOnLRPotins(Vector3 a, Vector3 b)
            {
                var segs = SolidWoodGeo.Segments(GeoPoints.Of(g), SolidWoodGeo.IsClosed(g)).ToList();
                return segs.Any(s => SolidWoodGeo.OnSegment(a, s.a, s.b, 1E-4)) && segs.Any(s => SolidWoodGeo.OnSegment(b, s.a, s.b, 1E-4));
            }

            /// <summary>平移后的几何 (拷贝)</summary>
            public IGeometry Translate(Vector3 offset)
            {
                var pts = GeoPoints.Of(g).Select(p => p + offset).ToList();
                // The result is always a CPolyline whatever the source type, and the name is not
                // carried over.
                return new CPolyline { Points = pts, LayerIndex = g.LayerIndex, GenID = g.GenID };
            }

            /// <summary>外接矩形的中心</summary>
            public Vector3 GetCenterPoint()
            {
                if (g is CCircle c)
                    return c.Center;
                if (g is CEllipse e)
                    return e.Center;
                var r = PublicMath.GetRectangle(GeoPoints.Of(g));
                return new Vector3((r.Left + r.Right) / 2, (r.Bottom + r.Top) / 2, 0);
            }
        }

        extension(CCircle c)
        {
            /// <summary>圆心角 (整圆 360 度)</summary>
            public double Angles => 360.0;

            /// <summary>整圆拆成的要素 (折线)</summary>
            public List<CFeature> FindIntersection()
            {
                // With a 0.02 chord height, radius 100 gives 158 segments.
                return new List<CFeature> { c.Polyline(PublicMath.GetCircleSegCount(c.Radius, 360, 0.02)) };
            }
        }

        extension(CEllipse e)
        {
            /// <summary>椭圆折线化 (弦高不超过 tolerance)</summary>
            public PolylineFeature EllipsePolyline(double tolerance)
            {
                // The segment count uses the larger semi-axis as the radius.
                double a = Math.Max(e.MajorAxis, e.MinorAxis) / 2;
                int n = PublicMath.GetCircleSegCount(a, 360, tolerance);
                double rot = e.Rotation * Math.PI / 180.0;
                // A full ellipse always sweeps 0..2π, whatever its start and end angles.
                double start = e.IsFullEllips ? 0 : e.StartAngle * Math.PI / 180.0;
                double end = e.IsFullEllips ? 2 * Math.PI : e.EndAngle * Math.PI / 180.0;
                // An arc crossing 0° is wrapped: start 300° and end 60° become end 420°, a 120°
                // sweep.
                if (end <= start)
                    end += 2 * Math.PI;
                var pts = new List<Vector3>();
                for (int i = 0; i <= n; i++)
                {
                    double t = start + (end - start) * i / n;
                    // t is the parametric angle, not the polar angle of the point. The point is
                    // rotated, then moved to the centre.
                    double x = e.MajorAxis / 2 * Math.Cos(t), y = e.MinorAxis / 2 * Math.Sin(t);
                    pts.Add(e.Center + new Vector3(x * Math.Cos(rot) - y * Math.Sin(rot), x * Math.Sin(rot) + y * Math.Cos(rot), 0));
                }
                var pf = new PolylineFeature(pts, e);
                return pf;
            }
        }

        extension(CLwPolyLine lw)
        {
            /// <summary>轻多段线折线化: 凸度弧的弦高不超过 tolerance; 结果是一条多段线, 保留 GenID 与图层</summary>
            public PolylineFeature LwPolylinePolyline(double tolerance)
            {
                var vs = lw.LwVertex;
                if (vs == null || vs.All(v => v.Bulge == 0))
                    return new PolylineFeature(GeoPoints.Of(lw), lw);
                var pts = new List<Vector3>();
                int segs = lw.IsClosed ? vs.Count : vs.Count - 1;
                for (int i = 0; i < segs; i++)
                {
                    // The modulo sends the closing segment of a closed polyline back to vertex 0.
                    Vector2 p1 = vs[i].Position, p2 = vs[(i + 1) % vs.Count].Position;
                    pts.Add(new Vector3(p1.X, p1.Y, lw.Elevation));
                    double b = vs[i].Bulge;
                    if (b == 0)
                        continue;
                    // 弧心在弦中点的法线上 (凸度 b = tan(圆心角 / 4))
                    double f = (1 - b * b) / (4 * b), cx = (p1.X + p2.X) / 2 - (p2.Y - p1.Y) * f, cy = (p1.Y + p2.Y) / 2 + (p2.X - p1.X) * f;
                    double r = Math.Sqrt((p1.X - cx) * (p1.X - cx) + (p1.Y - cy) * (p1.Y - cy));
                    // The sweep is signed, so a negative bulge runs clockwise. b = 1 gives π.
                    double sweep = 4 * Math.Atan(b), start = Math.Atan2(p1.Y - cy, p1.X - cx);
                    int n = PublicMath.GetCircleSegCount(r, sweep * 180 / Math.PI, tolerance);
                    // k stops at n-1 because the arc's end is the next vertex, added by the next
                    // pass or after the loop.
                    for (int k = 1; k < n; k++)
                        pts.Add(new Vector3(cx + r * Math.Cos(start + sweep * k / n), cy + r * Math.Sin(start + sweep * k / n), lw.Elevation));
                }
                var end = vs[lw.IsClosed ? 0 : vs.Count - 1].Position;
                pts.Add(new Vector3(end.X, end.Y, lw.Elevation));
                return new PolylineFeature(pts, lw);
            }
        }

        extension(Line line)
        {
            /// <summary>线段与折线 (或点) 的第一个交点; 没有时为 NaN</summary>
            public Vector3 FindCollisionPoints(IEnumerable<Vector3> polyline)
            {
                var pts = polyline.ToList();
                if (pts.Count == 1)
                    return line.FindCollisionPoints(pts[0]);
                var ret = SolidWoodGeo.Intersections(new List<Vector3> { line.StartPoint, line.EndPoint }, pts);
                // The hit nearest the start point is returned; check for no hit with double.IsNaN.
                return ret.Count == 0 ? Vector3.NaN : ret.OrderBy(p => Vector3.DistanceXY(p, line.StartPoint)).First();
            }

            public Vector3 FindCollisionPoints(Vector3 point) => line.IsOnLine(point) ? point : Vector3.NaN;

            public List<Vector3> Polyline() => new List<Vector3> { line.StartPoint, line.EndPoint };

            public bool IsOnLine(Vector3 point) => SolidWoodGeo.OnSegment(point, line.StartPoint, line.EndPoint, 1E-4);

            /// <summary>点到该直线的垂足</summary>
            public Vector3 VerticalPoint(Vector3 point) => SolidWoodGeo.Foot(point, line.StartPoint, line.EndPoint);

            public Vector3 GetVerticalPoint(Vector3 point) => SolidWoodGeo.Foot(point, line.StartPoint, line.EndPoint);

            /// <summary>改起点 (RomLoc.First) 或终点</summary>
            public void UpdatePoint(Vector3 point, RomLoc loc)
            {
                if (loc == RomLoc.First)
                    line.StartPoint = point;
                else
                    line.EndPoint = point;
            }
        }

        extension(Vector3)
        {
            /// <summary>两向量的夹角 (度)</summary>
            public static double Angle(Vector3 u, Vector3 v)
            {
                // The angle is rounded to 9 decimals and lies in 0..180.
                double d = Math.Round(Vector3.AngleBetween(u, v) * 180.0 / Math.PI, 9);
                return d;
            }
        }

        /// <summary>最低点 (Y 最小, 同高取 X 最小)</summary>
        public static Vector3 GetLowest(this IEnumerable<Vector3> points) => points.OrderBy(p => p.Y).ThenBy(p => p.X).First();

        public static Vector3 GetLowestPoint(this IEnumerable<Vector3> points) => points.GetLowest();

        public static Vector3 GetLastOrDefault(this IEnumerable<Vector3> points) => points.LastOrDefault();

        public static void RemoveFirst<T>(this List<T> list)
        {
            if (list.Count > 0)
                list.RemoveAt(0);
        }

        public static Vector3 PostionKey(this IEnumerable<Vector3> points, Where where)
            => where == Where.First ? points.First() : points.Last();

        /// <summary>点列 (折线) 本身</summary>
        public static List<Vector3> Polyline(this IReadOnlyList<Vector3> points) => points.ToList();

        /// <summary>两条折线是否相交</summary>
        public static bool PolylineIntersection(this IEnumerable<Vector3> a, IEnumerable<Vector3> b)
            => SolidWoodGeo.Intersections(a.ToList(), b.ToList()).Count != 0;

        public static bool FindColliesionPoint(this IEnumerable<Vector3> a, CFeature b) => a.PolylineIntersection(b.Points);

        /// <summary>从该点移到 target 的位移</summary>
        public static Vector3 GetTransfer(this Vector3 point, Vector3 target) => target - point;

        public static List<Vector3> IntersectionPoints(this IEnumerable<Vector3> a, IEnumerable<Vector3> b)
            => SolidWoodGeo.Intersections(a.ToList(), b.ToList());

        /// <summary>折线的转折点 (去掉首尾; Normal 不含共线的点)</summary>
        public static List<Vector3> GetPolylineSplits(this IEnumerable<Vector3> points, TargetFeatureFlag flag)
        {
            var pts = points.ToList();
            var ret = new List<Vector3>();
            for (int i = 1; i + 1 < pts.Count; i++)
            {
                double cross = (pts[i].X - pts[i - 1].X) * (pts[i + 1].Y - pts[i].Y) - (pts[i].Y - pts[i - 1].Y) * (pts[i + 1].X - pts[i].X);
                // The cross product is not normalized, so the 1e-9 collinear test scales with edge
                // lengths. All keeps every interior point.
                if (flag == TargetFeatureFlag.All || Math.Abs(cross) > 1E-9)
                    ret.Add(pts[i]);
            }
            return ret;
        }

        /// <summary>键最大的全部元素</summary>
        public static IEnumerable<T> MaxBy<T, K>(this IEnumerable<T> source, Func<T, K> key) => ExtremeBy(source, key, true);

        /// <summary>键最小的全部元素</summary>
        public static IEnumerable<T> MinBy<T, K>(this IEnumerable<T> source, Func<T, K> key) => ExtremeBy(source, key, false);

        private static IEnumerable<T> ExtremeBy<T, K>(IEnumerable<T> source, Func<T, K> key, bool max)
        {
            var list = source.ToList();
            if (list.Count == 0)
                return list;
            var best = max ? list.Max(key) : list.Min(key);
            // Ties need exact equality under the default comparer.
            return list.Where(p => Comparer<K>.Default.Compare(key(p), best) == 0).ToList();
        }

        /// <summary>满足 filter 的元素中键最大者的 result; 没有时为 default</summary>
        public static R MaxOrDefault<T, K, R>(this IEnumerable<T> source, Func<T, K> key, Func<T, bool> filter, Func<T, R> result)
        {
            var list = source.Where(filter).ToList();
            if (list.Count == 0)
                return default(R);
            // Among ties, the first in source order wins.
            return result(list.MaxBy(key).First());
        }

        /// <summary>要素图层编号的最大 (isMin 为 false) 或最小值</summary>
        public static int GetMaxOrMinLayerValue(this IEnumerable<CFeature> features, bool isMin, Func<CFeature, MapValue<int>> layer)
        {
            // An empty input gives 0.
            var values = features.Select(p => layer(p).MValue).ToList();
            if (values.Count == 0)
                return 0;
            return isMin ? values.Min() : values.Max();
        }

        public static bool IsEmpty<K, T>(this ILookup<K, T> lookup) => lookup.Count == 0;

        public static T To<T>(this object o) => (T)o;

        /// <summary>转成整数 (空或不能转换时为 0)</summary>
        public static int ToInt(this object o)
        {
            if (o == null)
                return 0;
            if (o is int i)
                return i;
            // Convert.ToInt32 rounds doubles to the nearest even integer (2.5 gives 2) and throws
            // on overflow.
            if (o is IConvertible && !(o is string))
                return Convert.ToInt32(o);
            int.TryParse(Convert.ToString(o).Trim(), out var v);
            // Example: "12.7" fails the int parse, and the double parse then gives 12 (truncated).
            // Unparseable text gives 0.
            if (v == 0 && double.TryParse(Convert.ToString(o).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d))
                v = (int)d;
            return v;
        }

        /// <summary>
        /// 方向字符串 ("0101" 式的标志位) 中第一个置位的位置; isReverse 时自右向左数. 纯数字时即其值
        /// </summary>
        public static int ToFlagInt(this string s, bool isReverse = false)
        {
            if (string.IsNullOrEmpty(s))
                return 0;
            // Only strings longer than one character made of 0 and 1 are flags, so "1" alone is
            // the number 1. Example: "0100" gives 1; reversed it reads "0010" and gives 2. With no
            // bit set the result is 0, the same as a bit at position 0.
            if (s.Length > 1 && s.All(c => c == '0' || c == '1'))
            {
                var bits = isReverse ? new string(s.Reverse().ToArray()) : s;
                int idx = bits.IndexOf('1');
                return idx < 0 ? 0 : idx;
            }
            return s.ToInt();
        }

        public static double ToTwoDecimalDouble(this double v) => Math.Round(v, 2);

        public static bool EqualsLan(this string s, string other) => string.Equals(s, other, StringComparison.Ordinal);

        public static bool ContainsLan(this string s, string part) => s != null && part != null && s.IndexOf(part, StringComparison.Ordinal) >= 0;

        public static bool StartsWithLan(this string s, string part) => s != null && part != null && s.StartsWith(part, StringComparison.Ordinal);

        public static string GetString(this IDictionary<string, object> dict, string key)
            => dict != null && dict.TryGetValue(key, out var v) && v != null ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : string.Empty;

        public static int GetInt(this IDictionary<string, object> dict, string key) => dict.GetString(key).ToInt();

        public static T Value<T>(this IDictionary<string, object> dict, string key)
            => dict != null && dict.TryGetValue(key, out var v) && v is T t ? t : default(T);

        // -- rectangles --

        /// <summary>矩形的最小角和最大角</summary>
        public static (Vector3 minp, Vector3 maxp) ts(this CRectangle r)
            => (new Vector3(r.Left, r.Bottom, 0), new Vector3(r.Right, r.Top, 0));

        /// <summary>矩形面积</summary>
        public static double GetMaxsMinyParts(this CRectangle r) => SolidWoodGeo.Area(r);

        /// <summary>面积之差 (比 other 大时为正)</summary>
        public static double GetMaxsMinyParts(this CRectangle r, CRectangle other) => SolidWoodGeo.Area(r) - SolidWoodGeo.Area(other);

        /// <summary>较短的边长</summary>
        public static double GetMaxsMinyPart(this CRectangle r) => Math.Min(r.Right - r.Left, r.Top - r.Bottom);

        public static bool IntersectsWith(this CRectangle r, CRectangle other)
            => !(other.Left > r.Right + PublicMath.Epsilon || other.Right < r.Left - PublicMath.Epsilon
                || other.Bottom > r.Top + PublicMath.Epsilon || other.Top < r.Bottom - PublicMath.Epsilon);

        // -- Clipper2 paths --

        /// <summary>subject 与 clip 的交 (非零填充)</summary>
        public static void Clip(this PathsD subject, PathsD clip, out PathsD result)
        {
            // An empty side gives an empty result without calling Clipper.
            result = subject.Count == 0 || clip.Count == 0 ? new PathsD() : Clipper.Intersect(subject, clip, FillRule.NonZero);
        }

        /// <summary>
        /// 落在 path 外接框内的点的范围 (x 宽, y 高); 没有这样的点时为 null
        /// </summary>
        public static Vector3? CalBoundsD(this PathsD paths, List<PointD> path)
        {
            var box = Clipper.GetBounds(new PathD(path));
            // Clipper's RectD has top as the smaller y, so this is an ordinary min-to-max range
            // check.
            var pts = paths.SelectMany(p => p).Where(p => p.x >= box.left - 1E-6 && p.x <= box.right + 1E-6 && p.y >= box.top - 1E-6 && p.y <= box.bottom + 1E-6).ToList();
            if (pts.Count == 0)
                return null;
            // The result is an extent, not a position: X is the width and Y the height.
            return new Vector3(pts.Max(p => p.x) - pts.Min(p => p.x), pts.Max(p => p.y) - pts.Min(p => p.y), 0);
        }

        public static void Union(this PathsD paths, out PathsD result) => result = paths.Union();

        public static PathsD Union(this PathsD paths) => Clipper.Union(paths, FillRule.NonZero);
    }

    /// <summary>
    /// 要素的生成信息: LayerParam.Layer 是要素所在图层的名字
    /// </summary>
    public class FeatureBuilder
    {
        public FeatureBuilder(CFeature f)
        {
            var layer = f.Layer;
            // Without a layer, the name falls back to the layer index as text, such as "3".
            LayerParam = new LayerParamInfo { Layer = layer == null ? f.LayerIndex.MValue.ToString() : layer.Name };
        }

        public LayerParamInfo LayerParam { get; }

        public class LayerParamInfo
        {
            public string Layer { get; set; }
        }
    }

    /// <summary>
    /// 图层的生成信息: LayerBuilderResult.LineStatisticsInfo 是图层上各类要素的个数
    /// (0 全部, 1 闭合, 2 开放, 3 圆, 4 椭圆, 5 图层序号)
    /// </summary>
    public class LayerBuilder
    {
        public LayerBuilder(CLayer layer)
        {
            // With no map, GetFeatures is empty and every count is 0.
            var feats = layer.GetFeatures().ToList();
            LayerBuilderResult = new Result
            {
                LineStatisticsInfo = new List<int>
                {
                    feats.Count,
                    feats.Count(f => SolidWoodGeo.IsClosed(f.Shape)),
                    feats.Count(f => !SolidWoodGeo.IsClosed(f.Shape)),
                    feats.Count(f => f.Shape is CCircle),
                    feats.Count(f => f.Shape is CEllipse),
                    layer.LayerIndex
                }
            };
        }

        public Result LayerBuilderResult { get; }

        public class Result
        {
            public List<int> LineStatisticsInfo { get; set; }
        }
    }
}
