using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using Obledex.Phoenix.Localization;

namespace netMap
{
    /// <summary>
    /// 实木开料: 把图纸中首尾相接的线段连成封闭几何, 每个封闭几何在最左点与最右点处分为下、上两条刀路:
    /// 下刀路从左到右 (ProcessParams["LeftToRigth"]), 上刀路从右到左 (ProcessParams["RightToLeft"]),
    /// 按封闭几何的最低点由下到上排列。连不成封闭几何的线 (引线) 不参与。
    /// </summary>
    public static class CSWJoinLineClosedGeo
    {
        /// <summary>
        /// 线段端点相接的容差
        /// </summary>
        private const double JoinTolerance = 0.1;

        /// <summary>
        /// 圆离散的段数
        /// </summary>
        private const int CircleSegments = 72;

        /// <summary>
        /// 0 层上的图形
        /// </summary>
        public static bool TransferGeo(IxneNia map, out string msg)
        {
            return TransferGeo(map, map.Features.FindAll(f => f.Shape != null && f.Shape.LayerIndex == 0), out msg);
        }

        public static bool TransferGeo(IxneNia map, List<CFeature> tmpList, out string msg)
        {
            msg = string.Empty;
            var chains = new List<List<Vector3>>();
            foreach (CFeature feature in tmpList ?? new List<CFeature>())
            {
                List<Vector3> points = ToPoints(feature.Shape);
                if (points != null && points.Count > 1)
                    chains.Add(points);
            }
            if (chains.Count == 0)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return false;
            }

            List<List<Vector3>> loops = JoinClosed(chains);
            if (loops.Count == 0)
            {
                msg = Localizer.LS("SolidWood.NoClosedGeo", "没有封闭图形。");
                return false;
            }
            loops.Sort((a, b) => a.Min(p => p.Y).CompareTo(b.Min(p => p.Y)));

            var leftToRight = new List<List<Vector3>>();
            var rightToLeft = new List<List<Vector3>>();
            var closeFeatures = new List<CFeature>();
            foreach (List<Vector3> loop in loops)
            {
                List<Vector3> lower, upper;
                SplitAtLeftRight(loop, out lower, out upper);
                leftToRight.Add(lower);
                rightToLeft.Add(upper);
                closeFeatures.Add(new CFeature { Shape = new CPolyline { Points = loop.ToList() } });
            }
            map.ProcessParams["LeftToRigth"] = leftToRight;
            map.ProcessParams["RightToLeft"] = rightToLeft;
            map.ProcessParams["CloseFeatures"] = closeFeatures;
            return true;
        }

        /// <summary>
        /// 同上, 刀路存为要素 (形状为 CPolyline), 另记各封闭几何的左交点 (ProcessParams["LeftIntersections"], 下刀路起点)
        /// 与右交点 (ProcessParams["RightIntersections"], 下刀路终点): CSolidWood.TransferGeo 之后的 NC 生成
        /// (SolidWoodNc, CSolidWoodDoubleZNc, SolidWoodNcXY) 读这种形式
        /// </summary>
        public static bool TransferGeoFeatures(IxneNia map, List<CFeature> tmpList, out string msg)
        {
            if (!TransferGeo(map, tmpList, out msg))
                return false;
            List<List<Vector3>> leftToRight = map.ProcessParams["LeftToRigth"];
            List<List<Vector3>> rightToLeft = map.ProcessParams["RightToLeft"];
            map.ProcessParams["LeftToRigth"] = leftToRight.Select(p => new CFeature { Shape = new CPolyline { Points = p } }).ToList();
            map.ProcessParams["RightToLeft"] = rightToLeft.Select(p => new CFeature { Shape = new CPolyline { Points = p } }).ToList();
            map.ProcessParams["LeftIntersections"] = leftToRight.Select(p => p.First()).ToList();
            map.ProcessParams["RightIntersections"] = leftToRight.Select(p => p.Last()).ToList();
            return true;
        }

        private static List<Vector3> ToPoints(netMapModel.IGeometry shape)
        {
            if (shape is CPolyline polyline)
                return polyline.Points.ToList();
            if (shape is CLwPolyLine lwPolyline)
                return lwPolyline.Points == null ? null : lwPolyline.Points.ToList();
            if (shape is CCircle circle)
                return ArcPoints(circle.Center, circle.Radius, 0, 360);
            if (shape is CArc arc)
                return ArcPoints(arc.Center, arc.Radius, arc.StartAngle, arc.SweepAngle);
            return null;
        }

        private static List<Vector3> ArcPoints(Vector3 center, double radius, double startAngle, double sweepAngle)
        {
            int segments = Math.Max(2, (int)Math.Ceiling(CircleSegments * Math.Abs(sweepAngle) / 360.0));
            var points = new List<Vector3>();
            for (int i = 0; i <= segments; i++)
            {
                double angle = (startAngle + sweepAngle * i / segments) * Math.PI / 180.0;
                points.Add(new Vector3(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle), center.Z));
            }
            return points;
        }

        /// <summary>
        /// 首尾相接的线段连成封闭几何 (每个封闭几何的点集首尾相同)
        /// </summary>
        private static List<List<Vector3>> JoinClosed(List<List<Vector3>> chains)
        {
            var loops = new List<List<Vector3>>();
            var rest = chains.ToList();
            while (rest.Count > 0)
            {
                var loop = rest[0].ToList();
                rest.RemoveAt(0);
                while (!loop.First().Equals(loop.Last(), JoinTolerance))
                {
                    Vector3 end = loop.Last();
                    int index = rest.FindIndex(c => c.First().Equals(end, JoinTolerance) || c.Last().Equals(end, JoinTolerance));
                    if (index < 0)
                        break;
                    var next = rest[index].ToList();
                    rest.RemoveAt(index);
                    if (!next.First().Equals(end, JoinTolerance))
                        next.Reverse();
                    loop.AddRange(next.Skip(1));
                }
                if (loop.Count > 3 && loop.First().Equals(loop.Last(), JoinTolerance))
                {
                    loop[loop.Count - 1] = loop[0];
                    loops.Add(loop);
                }
            }
            return loops;
        }

        /// <summary>
        /// 封闭几何按逆时针走向, 在最左点 (X 最小, 同时 Y 最小) 与最右点 (X 最大, 同时 Y 最小) 处分开:
        /// 下刀路由最左点到最右点, 上刀路由最右点回到最左点。
        /// </summary>
        private static void SplitAtLeftRight(List<Vector3> loop, out List<Vector3> lower, out List<Vector3> upper)
        {
            var ring = loop.Take(loop.Count - 1).ToList();
            double area = 0;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                area += ring[j].X * ring[i].Y - ring[i].X * ring[j].Y;
            if (area < 0)
                ring.Reverse();

            int left = 0, right = 0;
            for (int i = 1; i < ring.Count; i++)
            {
                if (ring[i].X < ring[left].X || (ring[i].X == ring[left].X && ring[i].Y < ring[left].Y))
                    left = i;
                if (ring[i].X > ring[right].X || (ring[i].X == ring[right].X && ring[i].Y < ring[right].Y))
                    right = i;
            }

            lower = new List<Vector3>();
            for (int i = left; ; i = (i + 1) % ring.Count)
            {
                lower.Add(ring[i]);
                if (i == right)
                    break;
            }
            upper = new List<Vector3>();
            for (int i = right; ; i = (i + 1) % ring.Count)
            {
                upper.Add(ring[i]);
                if (i == left)
                    break;
            }
        }
    }
}
