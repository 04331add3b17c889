using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Clipper2Lib;
using netDxf;
using netHole;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// CSolidWood 的图层查找、闭合几何与引线用到的辅助成员
    /// </summary>
    public partial class CSolidWood
    {
        /// <summary>
        /// 实木图纸的图层名
        /// </summary>
        public static class SolidWoodLayerIndex
        {
            /// <summary>多层 (储存层) 图纸的钻孔图层</summary>
            public const string StroageLayer = "StroageLayer";
        }

        /// <summary>地图是否在飞行 (连续) 切割</summary>
        private static readonly FeatureOfMap featreOfMap = new FeatureOfMap();

        /// <summary>工件的放置位置</summary>
        private static readonly WorkPieceLocationInfo sW_erLocationInfo = new WorkPieceLocationInfo();

        /// <summary>切割区域时的当前位置 (头) 与本层图形</summary>
        private static readonly CutRegionToArea prPPDCutRegionToArea = new CutRegionToArea();

        /// <summary>锁型位置 (修正左端点时比对)</summary>
        private static readonly List<Vector3> placeC = new List<Vector3>();

        private static bool IsToolPathLayer(CLayer layer)
        {
            // A null layer or name is not a tool-path layer. The prefix match is ordinal.
            return layer != null && layer.Name != null && layer.Name.StartsWithLan(CADLayerName.ToolPath);
        }

        /// <summary>
        /// 轨迹层 (名字以 ToolPath 开头) 上的全部要素; 地图没有轨迹层时为 null
        /// </summary>
        public static List<CFeature> ReadToolPathAndSWCuttingLineCheckExistLayer(IxneNia map)
        {
            // Registering first lets layers and features of this map find it again through
            // ParentMap and Layer.
            SolidWoodExtensions.RegisterMap(map);
            // Layer positions are collected because GetLayerValueFeatures reads features by index.
            // The method returns null, not an empty list, when no layer matches.
            var indexes = map.Layers.Select((l, i) => new { l, i }).Where(p => IsToolPathLayer(p.l)).Select(p => p.i).ToArray();
            if (indexes.Length == 0)
                return null;
            return map.GetLayerValueFeatures(indexes).ToList();
        }

        /// <summary>
        /// 实木切割线: 切割线层 (SWCuttingLine) 上的要素与轨迹层上的开放线; 都没有时为 null
        /// </summary>
        public static List<CFeature> FindSWCuttingLine(IxneNia map)
        {
            SolidWoodExtensions.RegisterMap(map);
            var ret = new List<CFeature>();
            for (int i = 0; i < map.Layers.Count; i++)
            {
                var layer = map.Layers[i];
                // A layer matching the cutting-line prefix gives all its features, and the
                // tool-path test applies only otherwise, so no layer is read twice. Tool-path
                // layers give only open shapes with at least two points.
                if (layer.Name != null && layer.Name.StartsWithLan(CADLayerName.SWCuttingLine))
                    ret.AddRange(map.GetLayerValueFeatures(i));
                else if (IsToolPathLayer(layer))
                    ret.AddRange(map.GetLayerValueFeatures(i).Where(f => !SolidWoodGeo.IsClosed(f.Shape) && f.Points.Count >= 2));
            }
            return ret.Count == 0 ? null : ret;
        }

        /// <summary>
        /// 操作层: 轨迹层和铣路径层上的每个要素
        /// </summary>
        public static List<OperationLayer> FindOperationLayers(IxneNia map)
        {
            SolidWoodExtensions.RegisterMap(map);
            var ret = new List<OperationLayer>();
            for (int i = 0; i < map.Layers.Count; i++)
            {
                var layer = map.Layers[i];
                // A null name counts as empty, so such a layer passes only as a tool-path layer.
                if (!IsToolPathLayer(layer) && !(layer.Name ?? "").ContainsLan("铣路径"))
                    continue;
                foreach (var f in map.GetLayerValueFeatures(i))
                    ret.Add(new OperationLayer { Name = layer.Name, LayerIndex = i, Geometry = f, Layer = i, Map = map });
            }
            return ret;
        }

        /// <summary>
        /// 操作层要素对应的路径: 要素的拷贝 (折线), 放在地图的区域层, 名字为 图层名 + PathGeneration
        /// </summary>
        public static List<CFeature> FindAndLineLayerFeatures(List<OperationLayer> operationLayers)
        {
            var ret = new List<CFeature>();
            foreach (var op in operationLayers)
            {
                var f = op.Geometry.MValue;
                // Fewer than two points cannot form a path.
                if (f == null || f.Points.Count < 2)
                    continue;
                // With a map the path is placed on the region layer, not on the source layer.
                // Without a map it keeps the source layer index.
                int layer = op.Map == null ? op.LayerIndex : op.Map.RegionLayerIndex;
                // GenID takes the source feature's ID, so the path can be traced back to it.
                var path = new CFeature { Shape = new CPolyline { Points = f.Points, LayerIndex = layer, GenID = f.ID } };
                path.Name = op.Name + CADLayerName.PathGeneration;
                if (op.Map != null)
                    path.Layer = op.Map.EnsureLayer(layer);
                ret.Add(path);
            }
            return ret;
        }

        /// <summary>
        /// 钻孔图形中属于切割顺序 (orders) 之外的闭合几何是铣槽, 其余仍为钻孔
        /// </summary>
        private static void FindSpecialHoleGeos(List<List<int>> orders, List<CFeature> drillGeos, out List<CFeature> slotGeos)
        {
            // Circles always stay drill holes. Only closed non-circle shapes whose ID is in no
            // cut-order row become slots.
            var ordered = new HashSet<int>(orders.SelectMany(p => p));
            slotGeos = drillGeos.Where(f => !(f.Shape is CCircle) && SolidWoodGeo.IsClosed(f.Shape) && !ordered.Contains(f.ID)).ToList();
            // drillGeos is the caller's list and is changed in place, so slotGeos and drillGeos
            // end up disjoint.
            foreach (var s in slotGeos)
                drillGeos.Remove(s);
        }

        /// <summary>
        /// 区分闭合几何: 闭合的要素进 doneFeats, 求出其左右交点并排切割顺序; 开放的进 newList
        /// </summary>
        private static bool FindClosedGeo(List<CFeature> oldFeatures, out string error, out List<CFeature> doneFeats
            , out List<CSolidWoodGeoLeftRightPoint> geoLRPoints, out List<List<int>> orders, ref List<CFeature> newList
            , int DrillKey = 0, CSolidWoodVerticalRouterParam.SolidWoodCutType SawingKey = CSolidWoodVerticalRouterParam.SolidWoodCutType.Sawing
            , bool isMulitlayer = false, bool isjudge = true)
        {
            error = string.Empty;
            var closed = oldFeatures.Where(f => SolidWoodGeo.IsClosed(f.Shape)).ToList();
            geoLRPoints = closed.Select(f =>
            {
                // The line x = minX - 1 never meets the shape, so SplitAt falls back to the
                // leftmost and rightmost points, and ordering by X makes First the left and Last
                // the right point. Example: left (0,10) and right (100,20) give centre (50,15).
                var sign = f.GetLeftRightSplitPosition(f.GetMinX() - 1, true);
                var center = (sign.First() + sign.Last()) / 2;
                return new CSolidWoodGeoLeftRightPoint { GenId = f.ID, LayerIndex = f.LayerIndex, LeftPoint = sign.First(), RightPoint = sign.Last(), Center = center };
            }).ToList();
            orders = new List<List<int>>();
            // 锯切: 自下而上一层一层; 躲缝 (Nothing) 只排最上面一层, 其余交给钻孔
            var layers = geoLRPoints.GroupBy(p => Math.Round(p.Center.Y, 3)).OrderBy(g => g.Key).ToList();
            if (SawingKey == CSolidWoodVerticalRouterParam.SolidWoodCutType.Nothing)
                layers = layers.Skip(Math.Max(0, layers.Count - 1)).ToList();
            foreach (var g in layers)
                orders.Add(g.OrderBy(p => p.Center.X).Select(p => p.GenId).ToList());
            var inOrder = new HashSet<int>(orders.SelectMany(p => p));
            // Only closed features that got a place in orders go to doneFeats. With Nothing,
            // closed features in lower rows end up in neither doneFeats nor newList.
            doneFeats = closed.Where(f => inOrder.Contains(f.ID)).ToList();
            // newList is appended to, not replaced, and gets the open features even when the
            // method returns false.
            newList.AddRange(oldFeatures.Where(f => !SolidWoodGeo.IsClosed(f.Shape)));
            // This test comes after every out parameter is set, so on failure they hold empty
            // lists, never null.
            if (closed.Count == 0)
            {
                error = "no closed geometry";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 同上, 对任意几何列表: 闭合的要素进 doneFeats, 开放几何留在 newFeatures
        /// </summary>
        private static bool FindClosedGeo<T>(List<CFeature> oldFeatures, List<T> newFeatures, out string error, out List<CFeature> doneFeats
            , out List<CSolidWoodGeoLeftRightPoint> geoLRPoints, out List<List<int>> orders, ref List<T> newFeaturesRef, int layerIndex = 0)
        {
            var open = new List<CFeature>();
            var ret = FindClosedGeo(oldFeatures, out error, out doneFeats, out geoLRPoints, out orders, ref open);
            // A layerIndex of 0 keeps each point's own layer index; any other value overrides all
            // of them.
            if (layerIndex != 0)
                geoLRPoints.ForEach(p => p.LayerIndex = layerIndex);
            return ret;
        }

        /// <summary>
        /// intersectF 中被 prePoint→curPoint 穿过的第一个几何的序号; 没有时仍为 intersectIndex
        /// </summary>
        private static int FindCurrentLineOfLastLayer(Vector3 prePoint, Vector3 curPoint, List<IGeometry> intersectF, int intersectIndex)
        {
            var seg = new List<Vector3> { prePoint, curPoint };
            for (int i = 0; i < intersectF.Count; i++)
            {
                if (GeoPoints.Of(intersectF[i]).PolylineIntersection(seg))
                    return i;
            }
            // When nothing is crossed, the caller's fallback index is returned, not -1.
            return intersectIndex;
        }

        private static void newMethodDebug(List<IGeometry> tmpList, Vector3 prePoint, Vector3 curPoint, List<IGeometry> joinF
            , List<IGeometry> intersectF, int intersectIndex, bool isOnPoint)
        {
            Console.WriteLine($"FindPath: {prePoint} -> {curPoint}, joined {joinF.Count} of {tmpList.Count}, intersect #{intersectIndex}, onPoint {isOnPoint}");
        }

        /// <summary>
        /// 图层名在 layerNames 中的图元 (后续要切出的路径)
        /// </summary>
        private static List<AutoLineFeatrue> GetAllFuturePath(List<string> layerNames, List<AutoLineFeatrue> allFeatures)
        {
            // Entries with a null feature are dropped, and layer names must match exactly.
            return allFeatures.Where(p => p.feature != null && layerNames.Contains(p.feature.Builder.LayerParam.Layer)).ToList();
        }

        /// <summary>
        /// feats 中左右范围包含 point.X 的要素 (开区间不含端点); predict 时按距离 point 由近及远
        /// </summary>
        public static List<CFeature> CurveLineFilter(IxneNia map, List<CFeature> feats, Vector3 point
            , StartLocation location = StartLocation.ClosedInterval, bool predict = true)
        {
            // OpenInterval excludes a point within 1e-6 of a feature's edges, while the other
            // modes include it. Example: a feature spanning X 10..20 with point.X 10 passes only
            // when closed.
            var ret = feats.Where(f => PublicMath.IsDoubleRange(point.X, f.GetMinX(), f.GetMaxX(),
                location == StartLocation.OpenInterval ? RomLoc.Int : RomLoc.First));
            if (predict)
                ret = ret.OrderBy(f => Math.Abs(f.GetMinY() - point.Y));
            return ret.ToList();
        }

        /// <summary>
        /// 按 featrueB 的左侧点修改 featrueA 的轮廓: A 中 B 左侧范围内的点换成 B 的左侧点; A 不受影响时为空
        /// </summary>
        public static List<Vector3> AlgorithmChangeLine(AutoLineFeatrue featrueA, List<AutoLineFeatrue> featrueBs)
        {
            var ret = new List<Vector3>();
            foreach (var b in featrueBs)
            {
                if (b.leftsplits.Count == 0)
                    continue;
                double minY = b.leftsplits.Min(p => p.Y), maxY = b.leftsplits.Max(p => p.Y);
                var keep = featrueA.featurePoints.Where(p => p.Y < minY || p.Y > maxY).ToList();
                if (keep.Count == featrueA.featurePoints.Count)
                    continue;
                // Each B that touches A rebuilds ret from A's own points, so only the last such B
                // shows in the result. Kept points come first and B's left points follow, with no
                // re-sorting.
                ret = keep.Concat(b.leftsplits).ToList();
            }
            return ret;
        }

        /// <summary>
        /// 两侧进刀: 引线左端在 X = 0 时, 在图元右侧补上对称的引线点
        /// </summary>
        public static void Bilateralfeed(AutoLineFeatrue feature)
        {
            if (feature.specotorPoints == null || feature.specotorPoints.Count < 2)
                return;
            var p1 = feature.specotorPoints[1];
            // The offset of the second lead point from the first is repeated past the right edge:
            // new X = maxSplitX + (p1.X - p0.X), with the same Y and Z 0. Example: p0.X 0, p1.X
            // 30, maxSplitX 500 gives 530.
            feature.specotorPoints.Add(new Vector3(feature.maxSplitX + (p1.X - feature.specotorPoints[0].X), p1.Y, 0));
        }

        /// <summary>
        /// 把左右交点的 GenId 按方向加入 ret: 方向 0 自左向右 (final 时自右向左接在后面), 2 自右向左
        /// </summary>
        private static void FindSourceGenIds(int directionIndex, List<CSolidWoodGeoLeftRightPoint> points, List<int> ret, bool final)
        {
            // Direction 2 and final both sort right to left; any other direction sorts left to
            // right.
            IEnumerable<CSolidWoodGeoLeftRightPoint> ordered = directionIndex == 2 || final
                ? points.OrderByDescending(p => p.Center.X)
                : points.OrderBy(p => p.Center.X);
            foreach (var p in ordered)
                if (!ret.Contains(p.GenId))
                    ret.Add(p.GenId);
        }

        /// <summary>
        /// 引线点: 自轮廓起点 (最低点) 水平向左引入线长 (地图的实木参数 FeedLength) 处到起点
        /// </summary>
        private static IEnumerable<Vector3> GetPointsFromPolyline(List<Vector3> points)
        {
            if (points.Count == 0)
                return new List<Vector3>();
            // The start is the lowest point, and the leftmost among equal heights. Example: start
            // (100,50) with feed 20 gives a lead-in point at (80,50).
            var start = points.GetLowest();
            return new List<Vector3> { new Vector3(start.X - FeatureTrafficLineCutter.LeadLengths(null).feed, start.Y, 0), start };
        }

        /// <summary>坐标轴原点</summary>
        private static Vector3 GetNewOriginPoint(IList<CLayer> layers)
        {
            return Vector3.Zero;
        }

        private static void UnionPaths(PathsD paths, out PathsD result) => paths.Union(out result);

        /// <summary>坐标保留三位小数</summary>
        private static PathsD RoundPaths(PathsD paths)
        {
            var ret = new PathsD();
            foreach (var path in paths)
                ret.Add(new PathD(path.Select(p => new PointD(Math.Round(p.x, 3), Math.Round(p.y, 3)))));
            return ret;
        }

        /// <summary>点是否在区域内 (含边界)</summary>
        private static bool Intersects(PathsD paths, PointD point)
        {
            // A point on a boundary counts as inside. Each path is tested on its own, so a point
            // inside a hole path still counts.
            return paths.Any(p => Clipper.PointInPolygon(point, p) != PointInPolygonResult.IsOutside);
        }

        /// <summary>名字含"锁"的要素 (锁型标记); 没有时为 null</summary>
        private static CFeature ExsitLockMark(List<CFeature> features)
        {
            // The first match wins. Either marker word counts, compared ordinally.
            return features.FirstOrDefault(f => f.Name.ContainsLan("锁") || f.Name.ContainsLan("Lock"));
        }

        /// <summary>
        /// 刀补线: 点列中夹角小于 angle 度的尖点放进 removelist, 其余点成一条刀补线
        /// </summary>
        private static bool CalculateAngle(List<Vector3> points, double angle, Color color
            , out List<CCutterCompensationLine> cutterLines, out List<Vector3> removelist, out int count)
        {
            removelist = new List<Vector3>();
            // Only interior vertices are tested; fewer than three points give no removals.
            for (int i = 1; i + 1 < points.Count; i++)
            {
                // The angle between the two edges at point i is in degrees: a straight run gives
                // 180 and a hairpin near 0. Example: with angle 45, a 30-degree corner is added.
                if (Vector3.Angle(points[i - 1] - points[i], points[i + 1] - points[i]) < angle)
                    removelist.Add(points[i]);
            }
            // The line keeps every point, sharp ones included; HandleCutterCompensationPoint takes
            // them out later.
            cutterLines = new List<CCutterCompensationLine> { new CCutterCompensationLine { Points = points.ToList(), LineColor = color } };
            count = removelist.Count;
            return removelist.Count > 0;
        }

        /// <summary>从刀补线中去掉尖点</summary>
        private static List<CCutterCompensationLine> HandleCutterCompensationPoint(List<CCutterCompensationLine> cutterLines, List<Vector3> removelist)
        {
            foreach (var line in cutterLines)
                line.Points = line.Points.Where(p => !removelist.Contains(p)).ToList();
            return cutterLines;
        }

        /// <summary>地图的飞行切割状态</summary>
        private class FeatureOfMap
        {
            public FeatureConditionCache featureConditionCacha = new FeatureConditionCache();
        }

        private class FeatureConditionCache
        {
            public bool IsFlying;
        }

        /// <summary>工件放置位置</summary>
        private class WorkPieceLocationInfo
        {
            public CRectangle InPlaceLocation = new CRectangle(0, 0, 0, 0);
        }

        private class CutRegionToArea
        {
            public CutRegionHead PrPPDHead = new CutRegionHead();
        }

        private class CutRegionHead
        {
            public Vector3 curPosition;
            public List<CFeature> onLayerFeats = new List<CFeature>();
            public double maxX;
            public bool isOnPoint;
        }
    }

    /// <summary>
    /// 图纸生成器: 输入的工件 (放置位置)
    /// </summary>
    public class MapBuilderBuilder
    {
        public InputWorkPieceInfo InputWorkPiece { get; set; } = new InputWorkPieceInfo();

        public class InputWorkPieceInfo
        {
            /// <summary>工件放置的外框要素</summary>
            public CFeature InPlaceLocation { get; set; }
        }
    }

    /// <summary>写到地图的线要素</summary>
    public class Feature
    {
        public CFeature Geometry { get; set; }
        public int LayerIndex { get; set; }
    }

    public class PolylineBuilderBuilder : Feature
    {
    }

    public static class CusomConvert
    {
        /// <summary>要素折线化</summary>
        public static CFeature ToPolyline(CFeature feature)
        {
            return feature == null ? null : feature.Polyline();
        }
    }

    public static class CUtilityHelper
    {
        /// <summary>全部图元的外接矩形</summary>
        public static CRectangle GetMaxRectangle(List<AutoLineFeatrue> features)
        {
            return PublicMath.GetRectangle(features.SelectMany(p => p.featurePoints));
        }
    }
}
