/*
 * Turns netDxf entities into lists of 3D points, and reads the first lightweight polyline from a
 * DXF file. DiscretizeEntity tests the entity's runtime type and sends it to one per-type routine.
 * Lines are split by length, arcs, circles and ellipses by swept angle, and splines by a fixed
 * segment count; rays and construction lines are clipped to finite segments and then go through
 * the line routine. Step sizes come from four static settable properties shared by every caller,
 * so changing one affects all later calls. Arc, circle and ellipse points always get Z = 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Security.Policy;
using System.Windows;
using System.Windows.Forms;
using netDxf;
using netDxf.Entities;
using Math = System.Math;
using netCore.netMap;
using System.Security.Cryptography;

namespace netCore.Util
{ 
    public class DxfEntityHelper
    {
        /// <summary>
        /// 从DXF文件中获取LWPolyline实体,并返回所有做图DxfVertex点集合
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetLwPolyLineFirstFromFile(string filePath)
        {
            // Any exception while loading or scanning, such as an unreadable file, is swallowed
            // and gives null, the same result as a file with no LwPolyline.
            try
            {
                var doc = DxfDocument.Load(filePath);
                // Returns the vertex list of the first LwPolyline met while enumerating the
                // document's added objects.
                foreach (DxfObject obj in doc.AddedObjects.Values)
                {
                    if (obj is EntityObject entity && entity is LwPolyline) // 直接检查是否为 LwPolyline
                    {
                        return ((LwPolyline)entity).Vertexes;
                    }
                }

            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// DXF实体离散化通用方法
        /// </summary>
        /// <param name="entity">要离散化的DXF实体</param>
        /// <returns>离散化后的点集合列表</returns>
        public static List<Vector3> DiscretizeEntity(EntityObject entity)
        {
            // A null entity gives null, while an entity of a type not listed below gives an empty
            // list, so callers must handle both results.
            if (entity == null) return null;

            if (entity is Point point)
                return DiscretizePoint(point);

            if (entity is Line line)
                return DiscretizeLine(line);   //忽略了颜色，多段线合并颜色

            if (entity is Arc arc)
                return DiscretizeArc(arc);

            if (entity is Circle circle)
                return DiscretizeCircle(circle);

            if (entity is Ellipse ellipse)
                return DiscretizeEllipse(ellipse);

            if (entity is Spline spline)
                return DiscretizeSpline(spline);

            if (entity is Polyline polyline)
                return DiscretizePolyline(polyline);

            if (entity is LwPolyline lwPolyline)
                return DiscretizeLwPolyline(lwPolyline);

            if (entity is Ray ray)
                return DiscretizeRay(ray);

            if (entity is XLine xline)
                return DiscretizeXLine(xline);

            return new List<Vector3>();
        }

        /// <summary>
        /// 点实体离散化
        /// </summary>
        private static List<Vector3> DiscretizePoint(Point point)
        {
            return new List<Vector3> { point.Position };
        }

        /// <summary>
        /// 直线实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeLine(Line line)
        {
            var points = new List<Vector3>();

            // 计算线段总长度
            double dx = line.EndPoint.X - line.StartPoint.X;
            double dy = line.EndPoint.Y - line.StartPoint.Y;
            double dz = line.EndPoint.Z - line.StartPoint.Z;
            double totalLength = Math.Sqrt(dx * dx + dy * dy + dz * dz);

            // 计算需要的段数
            int segments = (int)Math.Ceiling(totalLength / MaxSegmentLength);
            // segments is really the point count: ceil(length / MaxSegmentLength), at least 2.
            // With the default 10000, a 25000-long line gives 3 points at t = 0, 0.5 and 1; a
            // zero-length line still gives two equal points.
            segments = Math.Max(segments, 2); // 至少有起点和终点

            // 生成分段点
            for (int i = 0; i < segments; i++)
            {
                // Dividing by segments - 1 makes the last point land exactly on EndPoint.
                double t = (double)i / (segments - 1);
                double x = line.StartPoint.X + t * dx;
                double y = line.StartPoint.Y + t * dy;
                double z = line.StartPoint.Z + t * dz;

                points.Add(new Vector3(x, y, z));
            }

            return points;
        }

        /// <summary>
        /// 圆弧实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeArc(Arc arc)
        {
            var points = new List<Vector3>();

            // 计算圆弧角度范围
            double startRad = arc.StartAngle * (Math.PI / 180.0);
            double endRad = arc.EndAngle * (Math.PI / 180.0);

            // 处理角度范围（确保逆时针方向）
            double sweepAngle = endRad - startRad;
            // Equal start and end angles count as a full turn, and an end below the start wraps:
            // 270° to 90° becomes a 180° counter-clockwise sweep.
            if (sweepAngle <= 0) sweepAngle += 2 * Math.PI;

            // 计算需要的点数
            int pointsCount = (int)Math.Ceiling(sweepAngle * PointsPerRadian) + 1;

            // 生成圆弧点
            for (int i = 0; i < pointsCount; i++)
            {
                // The point count is ceil(sweep × PointsPerRadian) + 1, so a 90° arc at the
                // default density of 10 gives ceil(15.71) + 1 = 17 points, with the ends exactly
                // on the start and end angles.
                double t = (double)i / (pointsCount - 1);
                double angle = startRad + t * sweepAngle;

                // Center.Z and the arc's normal are not read, so the points lie in the XY plane at
                // Z = 0.
                double x = arc.Center.X + arc.Radius * Math.Cos(angle);
                double y = arc.Center.Y + arc.Radius * Math.Sin(angle);

                points.Add(new Vector3(x, y, 0));
            }

            return points;
        }

        /// <summary>
        /// 圆实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeCircle(Circle circle)
        {
            // 将圆视为360度的圆弧处理
            var arc = new Arc
            {
                Center = circle.Center,
                Radius = circle.Radius,
                StartAngle = 0,
                EndAngle = 360,
                Thickness = circle.Thickness
            };

            // A full 0–360° arc: at the default density this gives ceil(62.83) + 1 = 64 points,
            // the last one repeating the first.
            return DiscretizeArc(arc);
        }

        /// <summary>
        /// 椭圆实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeEllipse(Ellipse ellipse)
        {
            var points = new List<Vector3>();

            // 椭圆是圆上所有点经过仿射变换得到
            // 椭圆参数方程: P(t) = Center + cos(t)*Major + sin(t)*Minor

            // 计算点数
            double semiMajor = ellipse.MajorAxis * 0.5;
            double semiMinor = ellipse.MinorAxis * 0.5;
            // The % 360 keeps angles under one turn, so 0 and 360 both become 0, and equal start
            // and end angles then give a full ellipse through the wrap below.
            double startRad = (ellipse.StartAngle % 360) * (Math.PI / 180.0);
            double endRad = (ellipse.EndAngle % 360) * (Math.PI / 180.0);
            // Angles are turned into the ellipse's parameter t using tan t = (a/b)·tan θ, with
            // atan2 keeping the quadrant, so the outline starts and ends where rays at those
            // angles from the center meet the ellipse.
            double startParam = Math.Atan2(semiMajor * Math.Sin(startRad), semiMinor * Math.Cos(startRad));
            double endParam = Math.Atan2(semiMajor * Math.Sin(endRad), semiMinor * Math.Cos(endRad));
            double sweepAngle = endParam - startParam; // 起止相同时为全椭圆
            if (sweepAngle <= 0) sweepAngle += 2 * Math.PI;
            int pointsCount = (int)Math.Ceiling(sweepAngle * PointsPerRadian) + 1;

            // 预计算旋转矩阵
            double cos = Math.Cos(ellipse.Rotation * (Math.PI / 180.0));
            // Rotation in degrees is turned into cos and sin once; each point (a·cos t, b·sin t)
            // is then rotated by it and shifted to Center.
            double sin = Math.Sin(ellipse.Rotation * (Math.PI / 180.0));

            // 生成椭圆点
            for (int i = 0; i < pointsCount; i++)
            {
                // t covers the whole sweep inclusive, so a full outline is closed by a repeated first point.
                double t = startParam + (double)i / (pointsCount - 1) * sweepAngle;

                // 未旋转的椭圆上的点
                double px = Math.Cos(t);
                double py = Math.Sin(t);

                // 应用旋转变换
                double x = ellipse.Center.X + semiMajor * px * cos - semiMinor * py * sin;
                double y = ellipse.Center.Y + semiMajor * px * sin + semiMinor * py * cos;

                points.Add(new Vector3(x, y, 0));
            }

            return points;
        }

        /// <summary>
        /// 样条曲线实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeSpline(Spline spline)
        {
            var points = new List<Vector3>();
            // Control points are copied only so their count can be checked; the output comes from
            // the spline's own PolygonalVertexes.
            var controlPoints = new List<Vector3>();

            foreach (var splineVertex in spline.ControlPoints)
            {
                controlPoints.Add(new Vector3(splineVertex.Position.X, splineVertex.Position.Y, splineVertex.Position.Z));
            }
            // 确保有足够控制点
            if (controlPoints.Count < 2)
            {
                // Fewer than 2 control points gives an empty list, and the library routine is not
                // called.
                return points;
            }
            // 样条曲线离散化（沿曲线取点）
            points.AddRange(spline.PolygonalVertexes(SplineSegments));

            return points;
        }

        /// <summary>
        /// 3D多段线实体离散化
        /// </summary>
        private static List<Vector3> DiscretizePolyline(Polyline polyline)
        {
            var points = new List<Vector3>();

            // Only vertex positions are taken, in order; no points are inserted between them and
            // no extra point is added to close the shape.
            foreach (var vertex in polyline.Vertexes)
            {
                points.Add(new Vector3(vertex.Position.X,vertex.Position.Y,vertex.Position.Z));
            }
            return points;
        }

        /// <summary>
        /// LWPolyline实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeLwPolyline(LwPolyline lwPolyline)
        {
            // LWPolyline可以视为多个线段的组合
            // 每个顶点之间用一个直线实体表示
          return GeoMapHelper.LwPolylineToPolyline(lwPolyline.Vertexes, lwPolyline.IsClosed, true); //单位和PCB不一致
        }

        /// <summary>
        /// 射线实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeRay(Ray ray)
        {
            // 射线是一个从起点出发无限延伸的线
            // 我们将其近似为一个很长的线段
            Vector3 direction = ray.Direction;
            // Normalizing first makes InfiniteLineLength the real length, so by default the ray
            // becomes a 100-unit segment from Origin, which DiscretizeLine returns as just its two
            // end points while that stays under MaxSegmentLength.
            direction.Normalize();

            // 创建一个足够长的线段
            Vector3 end = ray.Origin + direction * InfiniteLineLength;
            // The ray is built from its Origin along its direction.
            Vector3 start = ray.Origin;

            return DiscretizeLine(new Line(start, end));
        }

        /// <summary>
        /// 构造线实体离散化
        /// </summary>
        private static List<Vector3> DiscretizeXLine(XLine xLine)
        {
            // 构造线是一个双向无限延伸的线
            // 我们将其近似为一个很长的线段

            Vector3 direction = xLine.Direction;
            // With a unit direction, the segment runs InfiniteLineLength each way from Origin, 200
            // units in total by default.
            direction.Normalize();

            // The line is centred on the XLine's own origin, so it
            // spans 2 × InfiniteLineLength through that point.
            Vector3 center = xLine.Origin;

            // 创建一个足够长的线段
            Vector3 start = center - direction * InfiniteLineLength;
            Vector3 end = center + direction * InfiniteLineLength;

            return DiscretizeLine(new Line(start, end));
        }

        /// <summary>
        /// 角度线性插值
        /// </summary>
        private static double LerpAngle(double start, double end, double t, bool clockwise)
        {
            // 计算原始差值
            double diff = end - start;

            // 根据方向调整角度
            if (clockwise && diff > 0)
            {
                // Shifts end by a full turn so the difference has the requested sign: clockwise
                // from 0 to π/2 becomes 0 to −3π/2, so t = 0.5 gives −3π/4.
                end -= 2 * Math.PI;
            }
            else if (!clockwise && diff < 0)
            {
                end += 2 * Math.PI;
            }

            // 现在应用常规线性插值
            return start + (end - start) * t;
        }

        /// <summary>
        /// 每弧度的点数（用于圆弧和圆的离散化）
        /// </summary>
        public static int PointsPerRadian { get; set; } = 10;

        /// <summary>
        /// 每条线段/曲线的最大长度（单位：DXF文件单位）
        /// </summary>
        public static double MaxSegmentLength { get; set; } = 10000;

        /// <summary>
        /// 样条曲线离散化分段数（作为后备方案）
        /// </summary>
        public static int SplineSegments { get; set; } = 20;

        /// <summary>
        /// 无限长直线（射线和构造线）离散化长度
        /// </summary>
        public static double InfiniteLineLength { get; set; } = 100;




    }
}
