using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 自动引线算法中的一个轨迹图元: 轮廓点 (自最低点起), 左右两侧的拆分点, 引线点与状态
    /// </summary>
    public partial class AutoLineFeatrue
    {
        /// <summary>图元对应的地图要素</summary>
        public CFeature feature;
        /// <summary>图元的折线 (顶点)</summary>
        public PolylineFeature dreFeature;
        /// <summary>轮廓点, 自最低 (同高取最左) 点起</summary>
        public List<Vector3> featurePoints = new List<Vector3>();
        /// <summary>轮廓左侧的点 (自下而上)</summary>
        public List<Vector3> leftsplits = new List<Vector3>();
        /// <summary>轮廓最左边的点</summary>
        public List<Vector3> leftfarsplits = new List<Vector3>();
        /// <summary>轮廓右侧的点 (自下而上)</summary>
        public List<Vector3> rightsplits = new List<Vector3>();
        /// <summary>轮廓最右边的点</summary>
        public List<Vector3> rightfarsplits = new List<Vector3>();
        /// <summary>引线点: [0] 引线起点, [1] 进入轮廓的点</summary>
        public List<Vector3> specotorPoints;
        /// <summary>切割区域 (每项的 specotorPoints 是一块区域的顶点, YPosition 是其高度)</summary>
        public List<AutoLineFeatrue> cutofflines = new List<AutoLineFeatrue>();
        /// <summary>图元的高度 (最低点 Y)</summary>
        public double YPosition;
        public FeatureStatus status = FeatureStatus.Inited;
        public FromPositionBufferStatus fromPositionBufferStatus = FromPositionBufferStatus.Intifialize;
        /// <summary>图元所在的操作层</summary>
        public OperationLayer operationLayer;
        /// <summary>图元所在的图层</summary>
        public CLayer featureFromLayer;
        /// <summary>引线是否向左延伸到 X = 0</summary>
        public bool isLeftExtend;
        /// <summary>复制来源 (状态随之更新)</summary>
        private AutoLineFeatrue source;

        public AutoLineFeatrue()
        {
        }

        /// <summary>由地图要素建立</summary>
        public AutoLineFeatrue(CFeature feature)
        {
            this.feature = feature;
            // Polyline is set from the feature here, and GenerateCutOffLines only fills it when it
            // is still null.
            Polyline = feature;
            featureFromLayer = feature.Layer;
            featurePoints = feature.Points;
            FixPointsOrder();
        }

        /// <summary>复制 (共用地图要素, 切出时来源一同标记)</summary>
        public AutoLineFeatrue(AutoLineFeatrue other)
        {
            // This chain lets GenerateCutOffLines mark this item and every item it was copied from
            // as Cutoff.
            source = other;
            feature = other.feature;
            Polyline = other.Polyline;
            featureFromLayer = other.featureFromLayer;
            operationLayer = other.operationLayer;
            status = other.status;
            fromPositionBufferStatus = other.fromPositionBufferStatus;
            // The points are copied, but cutofflines is the same list object, so a change to it
            // shows in both copies.
            featurePoints = other.featurePoints.ToList();
            cutofflines = other.cutofflines;
            specotorPoints = other.specotorPoints?.ToList();
            // FixPointsOrder is not called here, so the copy keeps the source's point order.
            UpdateSplits();
        }

        /// <summary>引入线的长度: 图元所在地图的实木参数 FeedLength (同 TransferGeo)</summary>
        public double FeedLength => FeatureTrafficLineCutter.LeadLengths(feature).feed;
        /// <summary>引出线的长度: 图元所在地图的实木参数 RetreatLength</summary>
        public double RetreatLength => FeatureTrafficLineCutter.LeadLengths(feature).retreat;

        /// <summary>
        /// All three return 0 when there are no points. maxY and maxSplitY give the same value.
        /// </summary>
        public double maxY => featurePoints.Count == 0 ? 0 : featurePoints.Max(p => p.Y);
        public double maxSplitX => featurePoints.Count == 0 ? 0 : featurePoints.Max(p => p.X);
        public double maxSplitY => featurePoints.Count == 0 ? 0 : featurePoints.Max(p => p.Y);

        /// <summary>最低点</summary>
        public Vector3 GetMinP() => featurePoints.GetLowest();

        /// <summary>
        /// 轮廓点改为自最低 (同高取最左) 点起, 闭合轮廓为逆时针; 并重算左右拆分点
        /// </summary>
        public void FixPointsOrder()
        {
            // The work is done on a copy, so featurePoints is untouched on the empty return.
            var pts = featurePoints.ToList();
            if (pts.Count == 0)
                return;
            // A contour counts as closed when it has more than 2 points and its last point equals
            // its first within 1E-6. The closing point is removed here and added back after the
            // rotation.
            bool closed = pts.Count > 2 && Vector3.Distance(pts[0], pts[pts.Count - 1]) < 1E-6;
            if (closed)
            {
                pts.RemoveAt(pts.Count - 1);
                // Shoelace sum, which is twice the signed area. For the square (0,0) (1,0) (1,1)
                // (0,1) it is +2. A negative sum means clockwise, so the points are reversed.
                double area = 0;
                for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
                    area += pts[j].X * pts[i].Y - pts[i].X * pts[j].Y;
                if (area < 0)
                    pts.Reverse();
                var low = pts.GetLowest();
                int k = pts.IndexOf(low);
                // This rotates the list so the lowest point comes first; with k = 2, [a, b, c, d]
                // becomes [c, d, a, b].
                pts = pts.Skip(k).Concat(pts.Take(k)).ToList();
                pts.Add(pts[0]);
            }
            else if (pts.Last().Y < pts.First().Y || (pts.Last().Y == pts.First().Y && pts.Last().X < pts.First().X))
            {
                // An open line is turned so it starts at its lower end, or at the left end when
                // both ends are at the same height.
                pts.Reverse();
            }
            featurePoints = pts;
            UpdateSplits();
        }

        private void UpdateSplits()
        {
            var pts = featurePoints;
            dreFeature = new PolylineFeature(pts, feature?.Shape);
            // YPosition is set before the empty return, so an empty contour has height 0.
            YPosition = pts.Count == 0 ? 0 : pts.Min(p => p.Y);
            if (pts.Count == 0)
                return;
            double minX = pts.Min(p => p.X), maxX = pts.Max(p => p.X);
            // Points exactly on midX go into both lists. For example, X from 0 to 10 gives midX 5.
            double midX = (minX + maxX) / 2;
            leftsplits = pts.Where(p => p.X <= midX).Distinct().OrderBy(p => p.Y).ThenBy(p => p.X).ToList();
            rightsplits = pts.Where(p => p.X >= midX).Distinct().OrderBy(p => p.Y).ThenBy(p => p.X).ToList();
            leftfarsplits = pts.Where(p => PublicMath.AlmostEquals(p.X, minX)).Distinct().OrderBy(p => p.Y).ToList();
            rightfarsplits = pts.Where(p => PublicMath.AlmostEquals(p.X, maxX)).Distinct().OrderBy(p => p.Y).ToList();
        }

        /// <summary>轮廓外接矩形与 rect 的面积之差</summary>
        public double GetMaxsMinyParts(CRectangle rect) => PublicMath.GetRectangle(featurePoints).GetMaxsMinyParts(rect);

        /// <summary>
        /// 以左右拆分点为边界、向外扩 leftWidth / rightWidth 的区域 (逆时针顶点)
        /// </summary>
        public List<Vector3> GetRegionPolyogonFromFeatureBaseonLRWidth(double leftWidth, double rightWidth)
        {
            // The box comes from the bounding rectangle of the points, and the first vertex is
            // repeated to close it. For example, X 0..10 with widths 2 and 3 spans -2..13.
            var r = PublicMath.GetRectangle(featurePoints);
            return new List<Vector3>
            {
                new Vector3(r.Left - leftWidth, r.Bottom, 0),
                new Vector3(r.Right + rightWidth, r.Bottom, 0),
                new Vector3(r.Right + rightWidth, r.Top, 0),
                new Vector3(r.Left - leftWidth, r.Top, 0),
                new Vector3(r.Left - leftWidth, r.Bottom, 0)
            };
        }

        /// <summary>
        /// 由引线点列 spline 生成引入线 (InLines, 终于轮廓起点) 和引出线 (OutLines, 自轮廓起点向下),
        /// 记下切割路径与拆分点, 并把图元 (及其来源) 标为已切出
        /// </summary>
        public void GenerateCutOffLines(List<Vector3> spline)
        {
            // With no points, the leads are built around the origin.
            var start = featurePoints.Count == 0 ? Vector3.Zero : featurePoints[0];
            if (spline != null && spline.Count >= 2)
            {
                InLines = spline.ToList();
                // The start point is appended only when the spline does not already end there, so
                // it is not doubled.
                if (Vector3.Distance(InLines.Last(), start) > 1E-6)
                    InLines.Add(start);
            }
            else
            {
                // The default lead-in is a straight line of FeedLength from the left at the
                // start's height.
                InLines = new List<Vector3> { new Vector3(start.X - FeedLength, start.Y, 0), start };
            }
            // The lead-out always goes straight down by RetreatLength, whatever the contour's
            // direction.
            OutLines = new List<Vector3> { start, new Vector3(start.X, start.Y - RetreatLength, 0) };
            specotorPoints = new List<Vector3> { InLines[0], start };
            if (Polyline == null)
                Polyline = feature;
            RawPoints = featurePoints.ToList();
            // Split points come from the first edge only. Fewer than 2 points, or a false result,
            // leaves an empty list.
            var low = featurePoints.Count > 1 ? new List<Vector3> { featurePoints[0], featurePoints[1] } : null;
            if (low == null || !CSolidWood.GetSpilitPoint(low, CSolidWoodKeys.DefaultLeadLength, out SplitPoints))
                SplitPoints = new List<Vector3>();
            LowestY = YPosition;
            status = FeatureStatus.Cutoff;
            // This walks the whole copy chain.
            for (var s = source; s != null; s = s.source)
                s.status = FeatureStatus.Cutoff;
        }
    }

    /// <summary>
    /// 操作层中的一个图形: 图层名, 图层编号, 图形本身
    /// </summary>
    public class OperationLayer
    {
        public string Name { get; set; }
        public int LayerIndex { get; set; }
        /// <summary>图形 (CFeature)</summary>
        public MapValue<CFeature> Geometry { get; set; }
        /// <summary>图层编号</summary>
        public MapValue<int> Layer { get; set; }
        /// <summary>所在的地图</summary>
        public IxneNia Map { get; set; }
    }
}
