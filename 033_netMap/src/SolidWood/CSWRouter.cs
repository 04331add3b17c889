using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using netDxf;
using netDxf.Entities;
using netHole;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 实木铣刀路径: 引入线 + 轮廓 + 引出线, 以及生成路径用的直线/圆弧
    /// </summary>
    public static class CSWRouter
    {
        /// <summary>
        /// 按切割顺序, 每个要素给出 [引入线, 路径, 引出线] 三个要素 (引线的 FeatureFlag 为 1)
        /// </summary>
        public static List<List<CFeature>> ProcessData(List<CFeature> features)
        {
            var ret = new List<List<CFeature>>();
            foreach (var f in features)
            {
                var path = FeatureTrafficLineCutter.Generator(f);
                var pts = path.Points;
                var feed = FeatureTrafficLineCutter.LeadLengths(f);
                // Generator adds exactly one point per lead, under the same > 0 tests, so each
                // lead is 2 points sharing its inner end with the body.
                int inCount = feed.feed > 0 ? 2 : 0;
                int outCount = feed.retreat > 0 ? 2 : 0;
                var group = new List<CFeature>();
                if (inCount > 0)
                    group.Add(LineFeature(pts.Take(2), f, "引入线"));
                // Leading and trailing lead points are cut off the body. For 6 points with both
                // leads: lead-in 0..1, body 1..4, lead-out 4..5.
                var body = new CFeature { Shape = new CPolyline { Points = pts.Skip(inCount > 0 ? 1 : 0).Take(pts.Count - (inCount > 0 ? 1 : 0) - (outCount > 0 ? 1 : 0)).ToList(), LayerIndex = f.LayerIndex, GenID = f.ID } };
                body.Name = f.Name;
                group.Add(body);
                if (outCount > 0)
                    group.Add(LineFeature(pts.Skip(pts.Count - 2), f, "引出线"));
                ret.Add(group);
            }
            return ret;
        }

        private static CFeature LineFeature(IEnumerable<Vector3> pts, CFeature source, string name)
        {
            var line = new CFeature { Shape = new CPolyline { Points = pts.ToList(), LayerIndex = source.LayerIndex, GenID = source.ID }, FeatureFlag = 1 };
            line.Name = name;
            return line;
        }

        /// <summary>两点间的直线 (折线)</summary>
        public static CPolyline GenerateLine(Vector3 start, Vector3 end)
        {
            return new CPolyline { Points = new List<Vector3> { start, end } };
        }

        /// <summary>图形左交点到右交点、位于中心高度的切割线</summary>
        public static CPolyline GenerateLine(CSolidWoodGeoLeftRightPoint point)
        {
            return GenerateLine(new Vector3(point.LeftPoint.X, point.Center.Y, 0), new Vector3(point.RightPoint.X, point.Center.Y, 0));
        }

        /// <summary>
        /// start 到 end 的半圆 (以两点连线为直径, 每 10 度一点); RomLoc.First 逆时针, 其它顺时针
        /// </summary>
        public static CPolyline GenerateCArcLine(Vector3 start, Vector3 end, RomLoc loc)
        {
            // 19 points at 10 degree steps over 180 degrees. The last point is set to end exactly,
            // so rounding does not leave a gap.
            var center = (start + end) / 2;
            double r = Vector3.DistanceXY(start, end) / 2;
            double a0 = Math.Atan2(start.Y - center.Y, start.X - center.X);
            // RomLoc.First adds to the angle (counterclockwise); any other value subtracts.
            double dir = loc == RomLoc.First ? 1 : -1;
            var pts = new List<Vector3>();
            for (int i = 0; i <= 18; i++)
            {
                double a = a0 + dir * Math.PI * i / 18;
                pts.Add(new Vector3(center.X + r * Math.Cos(a), center.Y + r * Math.Sin(a), 0));
            }
            pts[pts.Count - 1] = end;
            return new CPolyline { Points = pts };
        }

        /// <summary>
        /// 引入线: fillLines 有两点以上时沿它们到第一个图元的起点; 只有一点时自该点直到起点;
        /// 否则是第一个图元自己的引线 (reverseOrderFirst 时改从右边引入). 没有图元时为 fillLines
        /// </summary>
        public static List<Vector3> BufferJoinLinesTOPolylineAlgorithm(List<AutoLineFeatrue> introFeatures, List<AutoLineFeatrue> buffer
            , out List<AutoLineFeatrue> ySpecotorFeatrues, out int featureCount, List<Vector3> fillLines, List<string> layerNames
            , out List<Vector3> trajectoryLine, bool reverseOrderFirst = false, List<AutoLineFeatrue> forbidenFeatures = null)
        {
            // Forbidden items are matched by shared feature reference. Sorting by YPosition puts
            // the lowest item first, and equal heights keep their input order.
            ySpecotorFeatrues = introFeatures.Where(p => forbidenFeatures == null || !forbidenFeatures.Any(q => q.feature == p.feature))
                .OrderBy(p => p.YPosition).ToList();
            featureCount = ySpecotorFeatrues.Count;
            var first = ySpecotorFeatrues.FirstOrDefault();
            var ret = new List<Vector3>();
            if (first == null || first.featurePoints.Count == 0)
            {
                ret.AddRange(fillLines ?? new List<Vector3>());
            }
            else
            {
                var start = first.featurePoints[0];
                // fillLines is used as given, even when it holds a single point; the start is
                // appended below when it does not already end there.
                if (fillLines != null && fillLines.Count > 0)
                {
                    ret.AddRange(fillLines);
                }
                else if (reverseOrderFirst)
                {
                    // The reversed lead-in comes from the right of the rightmost point, at the
                    // start's height.
                    ret.Add(new Vector3(first.maxSplitX + first.FeedLength, start.Y, 0));
                    ret.Add(new Vector3(first.maxSplitX, start.Y, 0));
                }
                else
                {
                    ret.Add(new Vector3(start.X - first.FeedLength, start.Y, 0));
                }
                // The start is appended unless the path already ends on it within 1E-6.
                if (ret.Count == 0 || Vector3.Distance(ret.Last(), start) > 1E-6)
                    ret.Add(start);
            }
            // trajectoryLine is a separate list, so a change to one does not affect the returned
            // list.
            trajectoryLine = ret.ToList();
            return ret;
        }

        /// <summary>
        /// 操作层要素的引线图元 (每个要素一个)
        /// </summary>
        public static List<AutoLineFeatrue> FindMapFeatureLayers(List<OperationLayer> operationLayers)
        {
            // Layers with no geometry are skipped. Each feature built here has its points
            // reordered by FixPointsOrder.
            return operationLayers.Where(p => p.Geometry.MValue != null).Select(p => new AutoLineFeatrue(p.Geometry.MValue)
            {
                operationLayer = p
            }).ToList();
        }
    }

    /// <summary>
    /// 切割路径生成: 给轮廓加引入线/引出线, 按图层的切割样式排序
    /// </summary>
    public static class FeatureTrafficLineCutter
    {
        /// <summary>
        /// 要素所在地图的引入/引出线长度 (实木参数 FeedLength / RetreatLength, 缺省 10)
        /// </summary>
        public static (double feed, double retreat) LeadLengths(CFeature feature)
        {
            // Without a layer or parent map, this falls back to IxneNia.gPelviToCtrl.
            var map = feature?.Layer?.ParentMap ?? IxneNia.gPelviToCtrl;
            var param = map?.SolidWoodParam;
            // A missing parameter table, missing key or null value gives the default lead length.
            return (CSolidWoodVerticalRouterParam.Read(param, CSolidWoodKeys.FeedLengthKey, CSolidWoodKeys.DefaultLeadLength),
                CSolidWoodVerticalRouterParam.Read(param, CSolidWoodKeys.RetreatLengthKey, CSolidWoodKeys.DefaultLeadLength));
        }

        /// <summary>
        /// 带引线的切割路径: 闭合轮廓自最低 (同高取最左) 点起绕一圈, 引入线沿第一条边的反方向延长,
        /// 引出线沿最后一条边延长; 开放线两端沿首末段方向延长. 名字、图层与编号同原要素
        /// </summary>
        public static CFeature Generator(CFeature feature)
        {
            // With fewer than 2 points, the path is returned with no leads.
            var pts = feature.Points.ToList();
            var lens = LeadLengths(feature);
            if (pts.Count >= 2)
            {
                // Closed is judged from the shape, not from the points. The duplicate end point is
                // removed only if present, and the first point is added back so the loop returns
                // to its start.
                bool closed = SolidWoodGeo.IsClosed(feature.Shape);
                if (closed)
                {
                    if (Vector3.Distance(pts[0], pts[pts.Count - 1]) < 1E-6)
                        pts.RemoveAt(pts.Count - 1);
                    var low = pts.GetLowest();
                    int k = pts.IndexOf(low);
                    pts = pts.Skip(k).Concat(pts.Take(k)).ToList();
                    pts.Add(pts[0]);
                }
                // Both directions are taken before the Insert below, which shifts every index by
                // one. For example, start (0,0), next (10,0) and feed 5 give a lead-in point at
                // (-5,0).
                var dIn = Direction(pts[0], pts[1]);
                var dOut = Direction(pts[pts.Count - 2], pts[pts.Count - 1]);
                if (lens.feed > 0)
                    pts.Insert(0, pts[0] - dIn * lens.feed);
                if (lens.retreat > 0)
                    pts.Add(pts[pts.Count - 1] + dOut * lens.retreat);
            }
            var path = new CFeature { Shape = new CPolyline { Points = pts, LayerIndex = feature.LayerIndex, GenID = feature.ID }, CutComp = feature.CutComp };
            path.Name = feature.Name;
            return path;
        }

        private static Vector3 Direction(Vector3 a, Vector3 b)
        {
            var d = b - a;
            double len = Math.Sqrt(d.X * d.X + d.Y * d.Y);
            // A zero-length edge falls back to the +X direction.
            return len < 1E-12 ? new Vector3(1, 0, 0) : new Vector3(d.X / len, d.Y / len, 0);
        }

        /// <summary>
        /// 图层要素按切割样式 (图层名 '&amp;' 之后的部分) 排序: 自下而上, 同高自左向右;
        /// 样式含 "Right" 时同高自右向左, isReverse 时整体倒序. 图层为空时为 null
        /// </summary>
        public static IEnumerable<CFeature> GetLayerCutputPattern(IxneNia map, List<CFeature> layerFeatures, string pattern, bool isReverse, Func<CFeature, bool> filter)
        {
            var feats = layerFeatures.Where(f => f.Points.Count >= 2 && (filter == null || filter(f))).ToList();
            // This returns null rather than an empty sequence, so callers must test for null.
            if (feats.Count == 0)
                return null;
            // Only "RightTo" (any case) turns on right-to-left ordering; "Right" alone does not.
            bool rightFirst = pattern != null && pattern.IndexOf("Right", StringComparison.OrdinalIgnoreCase) >= 0
                && pattern.IndexOf("RightTo", StringComparison.OrdinalIgnoreCase) >= 0;
            // Min Y is rounded to 3 decimals, so close heights share a row; 10.0004 and 9.9996
            // both become 10.000.
            var ordered = feats.OrderBy(f => Math.Round(f.GetMinY(), 3));
            ordered = rightFirst ? ordered.ThenByDescending(f => f.GetMinX()) : ordered.ThenBy(f => f.GetMinX());
            var ret = ordered.ToList();
            if (isReverse)
                ret.Reverse();
            return ret;
        }
    }

    /// <summary>
    /// 立式铣刀路径参数 (参数表)
    /// </summary>
    public class CSolidWoodVerticalRouterParam : Dictionary<string, object>
    {
        /// <summary>实木切割方式</summary>
        public enum SolidWoodCutType
        {
            /// <summary>不锯切 (躲缝)</summary>
            Nothing,
            /// <summary>锯切</summary>
            Sawing,
            /// <summary>躲缝锯切</summary>
            SawingOfAvoidingTheSeam
        }

        /// <summary>
        /// 工件的切割线参数: 刀具半径与引入/引出线长度取自铣刀工位的缓存 (没有时用缺省值), 并记下地图
        /// </summary>
        public static object GetCSWorkPieceLineParam(IxneNia map, IDictionary<string, object> routerCache)
        {
            var p = new CSolidWoodVerticalRouterParam();
            // Without a cached value, the cutter radius defaults to 6.0.
            p[DBRouterKeys.CutterRadiusKey] = Read(routerCache, DBRouterKeys.CutterRadiusKey, 6.0);
            p[CSolidWoodKeys.FeedLengthKey] = Read(routerCache, CSolidWoodKeys.FeedLengthKey, CSolidWoodKeys.DefaultLeadLength);
            p[CSolidWoodKeys.RetreatLengthKey] = Read(routerCache, CSolidWoodKeys.RetreatLengthKey, CSolidWoodKeys.DefaultLeadLength);
            p[CSolidWoodKeys.MapKey] = map;
            return p;
        }

        internal static double Read(IDictionary<string, object> cache, string key, double defaultValue)
        {
            object v;
            if (cache != null && cache.TryGetValue(key, out v) && v != null)
                return Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
            return defaultValue;
        }
    }

    /// <summary>
    /// 铣刀工位: 工件参数的缓存来自地图的实木参数
    /// </summary>
    public class WHStationRouter : IMapStation
    {
        private IxneNia map;

        public void Attach(IxneNia map)
        {
            this.map = map;
        }

        /// <summary>实木参数的拷贝</summary>
        public Dictionary<string, object> GetDBRHWorkPiececCache()
        {
            // The result is a copy, so changes to it do not reach the map's parameters.
            return map == null ? new Dictionary<string, object>() : new Dictionary<string, object>(map.SolidWoodParam);
        }
    }

    /// <summary>
    /// 区域数据: 一组要素所占的区域 (mode 1 用 Clipper2 求并, mode 2 用外接矩形)
    /// </summary>
    public class Serda
    {
        /// <summary>Clipper2 可用 (随本库一起发布)</summary>
        public static bool IsClipper2Exist => typeof(Clipper).Assembly != null;

        public int LayerIndex { get; private set; }
        public List<CFeature> Features { get; private set; }
        public int Mode { get; private set; }

        public static List<Serda> CreateUncertainSerda((int layerIndex, List<CFeature> features) data, int mode)
        {
            return new List<Serda> { new Serda { LayerIndex = data.layerIndex, Features = data.features, Mode = mode } };
        }
    }

    public class SerdaFactory
    {
        /// <summary>每组区域数据的外轮廓, 放在该组的图层上</summary>
        public List<PolylineFeature> Create(List<Serda> serdas)
        {
            var ret = new List<PolylineFeature>();
            foreach (var s in serdas)
            {
                var pts = s.Features.SelectMany(f => f.Points).ToList();
                List<Vector3> outline;
                if (s.Mode == 1)
                {
                    // Only features with more than 2 points join the union, and only the first
                    // result path is kept. An empty union falls back to the raw points.
                    var paths = new PathsD(s.Features.Where(f => f.Points.Count > 2).Select(f => new PathD(f.Points.Select(p => new PointD(p.X, p.Y)))));
                    var u = Clipper.Union(paths, FillRule.NonZero);
                    outline = u.Count == 0 ? pts : u[0].Select(p => new Vector3(p.x, p.y, 0)).ToList();
                }
                else
                {
                    var r = PublicMath.GetRectangle(pts);
                    // The rectangle runs counterclockwise from the lower left.
                    outline = new List<Vector3> { r.LowLeft, r.LowRight, r.UpRight, r.UpLeft };
                }
                // The outline is closed by repeating its first point, in both modes.
                if (outline.Count > 0)
                    outline.Add(outline[0]);
                var pf = new PolylineFeature(outline);
                pf.Shape.LayerIndex = s.LayerIndex;
                ret.Add(pf);
            }
            return ret;
        }
    }

    /// <summary>
    /// 路径折线 (CPolyline) 的终点与拼接
    /// </summary>
    public static class RouterPolylineExtensions
    {
        extension(CPolyline pl)
        {
            // An empty polyline gives NaN, not an exception.
            public Vector3 EndPoint => pl.Points.Count == 0 ? Vector3.NaN : pl.Points[pl.Points.Count - 1];
            public MapValue<int> GenId => pl.GenID;

            /// <summary>折线本身</summary>
            public CPolyline Polyline() => pl;

            /// <summary>接上一段 (与末点重合的首点不重复)</summary>
            public CPolyline Add(IEnumerable<Vector3> points)
            {
                foreach (var p in points)
                    if (pl.Points.Count == 0 || Vector3.Distance(pl.Points[pl.Points.Count - 1], p) > 1E-9)
                        pl.Points.Add(p);
                return pl;
            }

            public CPolyline Add(CPolyline other) => pl.Add(other.Points);
            public CPolyline Add(CFeature other) => pl.Add(other.Points);
            public CPolyline Add(Line line) => pl.Add(new[] { line.StartPoint, line.EndPoint });

            /// <summary>对折线自身执行 action, 返回可继续的循环</summary>
            public SignalLoop AliveSignalLoop(Action<IGeometry> action)
            {
                // The action runs once, at once, on this polyline.
                action(pl);
                return new SignalLoop();
            }
        }

        /// <summary>U 形转弯的终点: 自该点向上一个引线长度</summary>
        public static Vector3 StartCArcLineUTurn(this Vector3 point)
        {
            // This uses the fixed default lead length, not the map's RetreatLength or FeedLength.
            // Z is kept.
            return new Vector3(point.X, point.Y + CSolidWoodKeys.DefaultLeadLength, point.Z);
        }

        /// <summary>线段与路径折线的第一个交点 (没有时为 NaN)</summary>
        public static Vector3 FindCollisionPoints(this Line line, CPolyline polyline) => line.FindCollisionPoints(polyline.Points);
    }

    public class SignalLoop
    {
        public void Continue()
        {
        }
    }
}
