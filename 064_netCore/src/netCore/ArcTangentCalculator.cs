/*
 * Converts between two-vertex bulge arcs of a light-weight polyline and explicit arc geometry.
 * CalculateArcData reads the bulge stored on the first vertex and derives radius, center,
 * direction and start/end angles, returning null when no usable arc exists. The other two methods
 * work the other way: from a center, one known point and an included angle in degrees, they
 * compute the second point and the bulge tan(angle/4), signed by direction.
 */
using netDxf;
using netDxf.Entities;
using System;
using System.Collections.Generic;
using Obledex.Phoenix.LogService;
using netModel.netHole;
namespace netCore
{
    public static class ArcTangentCalculator
    {
        /// <summary>
        /// 计算两个顶点的圆弧属性
        /// </summary>
        /// <param name="startVertex">起点位置和Bulge</param>
        /// <param name="endVertex">终点位置</param>
        /// <returns>圆弧几何属性</returns>
        public static ArcDataEntity CalculateArcData(
            LwPolylineVertex startVertex,
            LwPolylineVertex endVertex)
        {
            // Any exception raised inside, including one from the center helper, is logged and
            // turned into null, so a null result means either "no arc here" or "computation
            // failed".
            try
            {

                // --- 1. 验证和提取 Bulge ---
                double bulge = startVertex.Bulge;

                // 如果 Bulge 为 0，表示不是圆弧，直接返回空
                if (Math.Abs(bulge) < 1e-9)
                {
                    return null;
                }

                Vector2 start = startVertex.Position;
                Vector2 end = endVertex.Position;
                // --- 2. 计算基础几何量 ---
                double dx = end.X - start.X;
                double dy = end.Y - start.Y;
                double chordLength = Math.Sqrt(dx * dx + dy * dy);

                // With coincident endpoints the chord, and with it the radius computed below,
                // would be zero.
                if (chordLength < 1e-9)
                {
                    return null; // 起点终点重合
                }

                // --- 计算中心角  ---
                double theta = 4 * Math.Atan(bulge); // 弧度制的圆心角

                // 将角度归一化到 [-PI, PI] 范围内，确保计算稳定性
                if (theta > Math.PI) theta -= 2 * Math.PI;
                else if (theta < -Math.PI) theta += 2 * Math.PI;

                // theta = 4·atan(bulge) lies strictly between -2π and 2π. Folding it into [-π, π]
                // only flips the sign of sin(θ/2), so the radius is unchanged. For example, bulge
                // 2 gives θ ≈ 4.429, folded to ≈ -1.855, and |sin(θ/2)| = 0.8 either way. Bulge 1
                // gives θ = π and sin(θ/2) = 1, so a chord of 10 yields radius 5.
                double sinHalfTheta = Math.Sin(theta / 2.0);

                // Since sin(θ/2) ≈ 2·bulge for small bulges, this rejects bulges below about
                // 2.5e-5 in magnitude, which the first check lets through.
                if (Math.Abs(sinHalfTheta) < 5e-5)
                {
                    // 极小的弓高，弧线接近于直线。
                    // 在这种病态条件下，计算会出现数值不稳定。
                    return null;
                }
                // --- 3. 反求半径 R ---
                double radius = (double)chordLength / (2 * Math.Abs(sinHalfTheta));

                // --- 4. 确定圆心 (Center) 的几何精确位置 ---
                // 判断弧线方向：Bulge > 0 为逆时针，< 0 为顺时针
                bool isClockwise = bulge < 0;

                // 通用求圆心方法
                Vector2 center = CMathHelper.GetArcCenter(start, end, theta, radius);

                // --- 5. 计算起始角和终止角 ---
                double startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);
                double endAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);
                // For a clockwise arc each Atan2 angle a is replaced by π - a (a ≥ 0) or -π - a (a
                // < 0), the angle of the point mirrored across the vertical through the center:
                // 30° becomes 150°, -30° becomes -150°.
                if (isClockwise)
                {
                    if (startAngle >= 0) startAngle = Math.PI - startAngle;
                    else if (startAngle < 0) startAngle = -Math.PI - startAngle;

                    if (endAngle >= 0) endAngle = Math.PI - endAngle;
                    else if (endAngle < 0) endAngle = -Math.PI - endAngle;
                }
                // Keeps EndAngle ≥ StartAngle: start 170° and end -170° become 170° and 190°.
                if (endAngle < startAngle) endAngle += 2 * Math.PI;
                return new ArcDataEntity
                {
                    // 核心属性
                    Start = start,
                    End = end,
                    Center = center,
                    Bulge = bulge,
                    IsClockwise = isClockwise,
                    StartAngle = startAngle,
                    EndAngle = endAngle,
                    Radius = radius
                };
            }
            catch (Exception ex)
            {
                Log.Inner("CalculateArcData Error:"+ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// 计算指定圆心角(角度)的圆弧几何信息
        /// 只用于圆弧上各点起点终点的计算
        /// </summary>
        /// <param name="center">圆心</param>
        /// <param name="startPoint">圆弧起点</param>
        /// <param name="angleDeg">圆心角(度)</param>
        /// <param name="isClockwise">是否顺时针方向</param>
        /// <returns>圆弧终点和Bulge值</returns>
        public static Tuple<Vector2, double> CalcArcEndPointAndBulge(
            Vector2 center,
            Vector2 startPoint,
            double angleDeg,
            bool isClockwise)
        {
            // 起点向量
            double dx = startPoint.X - center.X;
            // The radius is the center-to-start distance, so the end point lies on the same
            // circle; a start point equal to the center gives radius 0 and returns the center
            // itself.
            double dy = startPoint.Y - center.Y;

            // 半径
            double radius = Math.Sqrt(dx * dx + dy * dy);

            // 起点角度(弧度)
            double startAngle = Math.Atan2(dy, dx);

            // 转换为弧度
            double angleRad = angleDeg * Math.PI / 180.0;

            // 方向判断(顺时针为负，逆时针为正)
            double direction = isClockwise ? -1 : 1;

            // 终点角度(绝对值)
            double endAngle = startAngle + direction * angleRad;

            // 终点坐标
            float xenn = (float)(center.X + radius * Math.Cos(endAngle));
            float yenn = (float)(center.Y + radius * Math.Sin(endAngle));
            // The coordinates pass through float, so the end point carries float rounding rather
            // than full double precision.
            Vector2 endPoint = new Vector2((double)xenn, (double)yenn);

            // 计算Bulge值
            double bulge = direction * Math.Tan(angleRad / 4.0);

            // Example: 90° counter-clockwise from (1,0) about the origin ends near (0,1) with
            // bulge tan(22.5°) ≈ 0.414; 180° gives bulge 1; clockwise negates the bulge.
            return Tuple.Create(endPoint, bulge);
        }


        /// <summary>
        /// 计算指定圆心角(角度)的圆弧Bulge值和点坐标
        /// 只用于圆弧上已有点坐标和Bulge值，计算另一个点坐标和Bulge值
        /// </summary>
        /// <param name="point">已知点（圆弧起点/终点）</param>
        /// <param name="arcLength">弧长参考值（控制精度，本函数中无实际计算意义）</param>
        /// <param name="angleDeg">圆心角（单位：度）</param>
        /// <param name="isAntiClockwise">图形方向（true：逆时针；false：顺时针）</param>
        /// <param name="isStart">已知点是否为圆弧起点（true：起点；false：终点）</param>
        /// <returns>包含圆弧起点和终点的列表，每个点包含坐标及对应Bulge值</returns>
        public static List<LwPolylineVertex> GetArcOtherPointAndBulge(Vector2 center, Vector2 point, double arcLength, double angleDeg, bool isAntiClockwise, bool isStart)
        {
            // The result always holds two vertices in start-to-end order, and only the first
            // carries the bulge, which is the vertex CalculateArcData reads it from.
            List<LwPolylineVertex> lwPolylineVertex = new List<LwPolylineVertex>();
            // 角度转弧度（Math.Tan要求参数为弧度）
            double angleRad = angleDeg * Math.PI / 180.0;
            // 边界处理：避免angleRad过小
            if (angleRad < 1e-8) angleRad = 1e-8;

            // 计算已知点到中心的向量（dx, dy）及半径（len）
            double dx = point.X - center.X;
            // The clamp above turns a zero or negative angle into 1e-8 rad, so the result is then
            // a tiny arc in the given direction with bulge ≈ 2.5e-9.
            double dy = point.Y - center.Y;
            double len = Math.Sqrt(dx * dx + dy * dy);

            // 计算已知点的初始角度（atan2(dy, dx)，单位：弧度）
            double startAngle = Math.Atan2(dy, dx);
            // 圆心角方向因子（逆时针=1，顺时针=-1，确定角度旋转方向）
            double direction = isAntiClockwise ? 1.0 : -1.0;
            // A known start point keeps the bulge and the end point is found by rotating forward;
            // otherwise the start point is found by rotating backward by the same angle and
            // receives the bulge.
            if (isStart)
            {
                // 计算终点角度（已知点为起点，终点角度=起始角度+angleRad，考虑方向）
                double endAngle = startAngle + direction * angleRad;
                // 计算终点坐标（center.x + len*cos(终点角度)）
                double xenn = center.X + len * Math.Cos(endAngle);
                double yenn = center.Y + len * Math.Sin(endAngle);
                // 计算起点的Bulge（direction*Tan(圆心角/4)，直线间用Bulge定义圆弧，Bulge=0为直线）
                double bulge = direction * Math.Tan(angleRad / 4.0);
                lwPolylineVertex.Add(new LwPolylineVertex(point, bulge));
                var v = new LwPolylineVertex(new Vector2((double)xenn, (double)yenn));
                lwPolylineVertex.Add(v);
            }
            else
            {
                // 计算起点角度（已知点为终点，起点角度=起始角度-angleRad，考虑方向）
                double endAngle = startAngle - direction * angleRad;
                // 计算起点坐标（center.x + len*cos(起点角度)）
                double xenn = center.X + len * Math.Cos(endAngle);
                double yenn = center.Y + len * Math.Sin(endAngle);
                // 计算起点的Bulge
                double bulge = direction * Math.Tan(angleRad / 4.0);
                var v = new LwPolylineVertex(new Vector2((double)xenn, (double)yenn), bulge);
                lwPolylineVertex.Add(v);
                v = new LwPolylineVertex(point);
                lwPolylineVertex.Add(v);
            }

            return lwPolylineVertex;
        }
    }
}
