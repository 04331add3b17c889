/*
 * Plane geometry helpers for DXF lightweight polylines and panel outlines: rotating a closed
 * vertex list to start on a panel edge, crossing lines and segments, projecting points, measuring
 * lengths with bulge arcs, and building rounded-rectangle and ellipse vertex lists. All methods
 * are static and share no state. GetInterPointFor3D chains the private helpers: GetRaysForVertex
 * picks a direction at a vertex of DxfLwPolylineOut, a point is stepped along it,
 * CalculateIntersectionWithPolyline crosses the perpendicular there with the DxfPointOut polyline,
 * and CalculateAndDisplayNormalAndTangentVectors turns the hit segment into a normal. Failures
 * mostly come back as null or NaN.
 */
using DrillService;
using netDxf;
using netDxf.Entities;
using netCore.netMap;

namespace netCore.Util
{
    using netDxf.Collections;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class LineHelper
    {
        /// <summary>
        /// Rotates the list to start at the first vertex lying on a panel edge (0.1 tolerance, no
        /// inset). The last entry is not copied, which fits a list whose last vertex repeats the
        /// first, and the start vertex is appended again as a new vertex holding only its position.
        /// Example: [A,B,C,D,A] with C on the edge becomes [C,D,A,B,C']. When rotated, the ref
        /// variable ends up on a new list and the old list object is not changed.
        /// </summary>
        public static void SetFirstPointInRectPanel(ref List<LwPolylineVertex> vertexes, double panelXMax, double panelXMin, double panelYMax, double panelYMin)
        {           
            int startIndex = vertexes.FindIndex(v => PointHelper.GetPointFaceInRectPanel(panelXMax, panelXMin, panelYMax, panelYMin, v.Position, 0));
            // -1 (no vertex on an edge) and 0 (already starts on one) leave the list as it is.
            if (startIndex <= 0)
            {
                return;
            }

            List<LwPolylineVertex> rotated = new List<LwPolylineVertex>();
            for (int j = startIndex; j < vertexes.Count - 1; j++)
            {
                rotated.Add(vertexes[j]);
            }

            for (int j = 0; j <= startIndex; j++)
            {
                if (j == startIndex)
                {
                    rotated.Add(new LwPolylineVertex(vertexes[j].Position));
                }
                else
                {
                    rotated.Add(vertexes[j]);
                }
            }

            vertexes = rotated;
        }

        /// <summary>
        /// Returns the crossing of two segments, or Vector2.NaN. The infinite lines from
        /// GeoMathUtil.MakeLine are crossed by LineIntersect; for each segment the point must then
        /// pass PointInSegment returning 0 or an exact endpoint match, and the point from
        /// PointV2ToLineDistance must lie within 0.0001 of it.
        /// </summary>
        public static Vector2 GetVectorInter(Vector2 startPos, Vector2 endPos, Vector2 cutstartPos, Vector2 cutendPos)
        {
            netMapModel.CLine entityLine = new netMapModel.CLine();
            netMapModel.CLine cutLine = new netMapModel.CLine();
            entityLine = GeoMathUtil.MakeLine(startPos, endPos);
            cutLine = GeoMathUtil.MakeLine(cutstartPos, cutendPos);
            bool isSegmentWithEntity = false;
            bool isSegmentWithCutEntity = false;
            Vector2 interPnt = new Vector2();
            bool interResult = GeoMathUtil.LineIntersect(entityLine, cutLine, ref interPnt);
            if (interResult)
            {
                if (MathHelper.PointInSegment(interPnt, startPos, endPos) == 0 || interPnt == startPos || interPnt == endPos)
                {
                    if (GeoMathUtil.CompareDouble(Vector2.Distance(interPnt, GeoMathUtil.PointV2ToLineDistance(interPnt, startPos, endPos)), 0, Convert.ToSingle(0.0001)))
                    {
                        isSegmentWithEntity = true;
                    }
                }                
            }

            if (interResult)
            {
                if (MathHelper.PointInSegment(interPnt, cutstartPos, cutendPos) == 0 || interPnt == cutstartPos || interPnt == cutendPos)
                {
                    if (GeoMathUtil.CompareDouble(Vector2.Distance(interPnt, GeoMathUtil.PointV2ToLineDistance(interPnt, cutstartPos, cutendPos)), 0, Convert.ToSingle(0.0001)))
                    {
                        isSegmentWithCutEntity = true;
                    }
                }
            }

            // A crossing of the extended lines that lies on only one segment is rejected.
            if (isSegmentWithEntity && isSegmentWithCutEntity)
            {               
                return interPnt;
            }
            else
            {
                return Vector2.NaN;
            }
        }

        /// <summary>
        /// 获取相对startPos为起点距离length距离的微信向量，canExtend 表示 如果 length大于 startPos之endPos的距离，表示是否返回endPos
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static Vector3 GetVectorFromStartByLenth(Vector3 startPos, Vector3 endPos, double length, bool canExtend = false)
        {
            // Clamps to endPos when extension is off and the target would pass it. Example: start
            // (0,0,0), end (10,0,0): length 4 gives (4,0,0); length 15 gives (10,0,0), or (15,0,0)
            // with canExtend.
            if (!canExtend && Vector3.Distance(startPos, endPos) < length)
            {
                return endPos;
            }

            Vector3 ray = Vector3.NaN;
            ray = endPos - startPos;
            ray.Normalize();
            ray = ray * length;

            return startPos + ray; // 计算终点坐标 = 起点坐标 + 微信向量
        }

        /// <summary>
        /// 获取相对startPos为起点距离length距离的微信向量
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static Vector2 GetVectorFromStartByLenth(Vector2 startPos, Vector2 endPos, double length, bool canExtend = false)
        {
            // Same rule in the plane; a negative length never triggers the clamp and steps
            // backward from startPos.
            if (!canExtend && Vector2.Distance(startPos, endPos) < length)
            {
                return endPos;
            }

            Vector2 ray = Vector2.NaN;
            ray = endPos - startPos;
            ray.Normalize();
            ray = ray * length;

            return startPos + ray; // 计算终点坐标 = 起点坐标 + 微信向量
        }

        /// <summary>
        /// 获取相对endPos为起点距离length距离的微信向量
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static Vector3 GetVectorFromStartByLenthToOpp(Vector3 startPos, Vector3 endPos, double length)
        {
            // Steps length from startPos away from endPos, with no clamp. Example: start (0,0,0),
            // end (10,0,0), length 4 gives (-4,0,0).
            Vector3 ray = Vector3.NaN;
            ray = endPos - startPos;
            ray.Normalize();
            ray = ray * length;

            return startPos - ray; // 计算终点坐标 = 起点坐标 - 微信向量
        }

        /// <summary>
        /// 获取两条线段的交点
        /// </summary>
        /// <param name="P1">线段1起点</param>
        /// <param name="P2">线段1终点</param>
        /// <param name="P3">线段2起点</param>
        /// <param name="P4">线段2终点</param>
        /// <param name="point">交点</param>
        /// <returns></returns>
        public static bool GetIntersectionPointFromLine(netDxf.Vector2 P1, netDxf.Vector2 P2, netDxf.Vector2 P3, netDxf.Vector2 P4, out netDxf.Vector2 point)
        {
            point = netDxf.Vector2.NaN;
            // Crosses the infinite lines; t is the parameter along P1-P2 and is not limited to
            // 0..1, so the point may lie off both segments. Only an exactly zero denominator
            // counts as parallel. Example: P1 (0,0), P2 (2,2), P3 (0,2), P4 (2,0): denominator 8,
            // numerator 4, t 0.5, point (1,1).
            double denominator = (P4.X - P3.X) * (P2.Y - P1.Y) - (P2.X - P1.X) * (P4.Y - P3.Y);
            if (denominator == 0)
            {
                return false;                // 平行或重合
            }
            double numerator = (P3.X - P1.X) * (P3.Y - P4.Y) - (P3.Y - P1.Y) * (P3.X - P4.X);
            double t = numerator / denominator;
            point = new Vector2(P1.X + t * (P2.X - P1.X), P1.Y + t * (P2.Y - P1.Y));
            return true;
        }

        /// <summary>
        /// Rejects parallel pairs, then pairs whose bounding boxes do not overlap, then pairs where
        /// one segment has both ends of the other strictly on one side, and only then computes the
        /// crossing with GetIntersectionPointFromLine; point is written only when true is returned.
        /// </summary>
        public static bool GetIntersectionPointFromLineSegment(netDxf.Vector2 P1, netDxf.Vector2 P2, netDxf.Vector2 P3, netDxf.Vector2 P4, ref netDxf.Vector2 point)
        {
            if ((P2.Y - P1.Y) * (P4.X - P3.X) - (P2.X - P1.X) * (P4.Y - P3.Y) == 0) //判断两线段是否平行
            {
                return false;
            }

            bool per1 = Math.Max(P1.X, P2.X) < Math.Min(P3.X, P4.X);        //线段1在2的左
            bool per2 = Math.Max(P1.Y, P2.Y) < Math.Min(P3.Y, P4.Y);        //线段1在2的下
            bool per3 = Math.Max(P3.X, P4.X) < Math.Min(P1.X, P2.X);        //线段2在1的左
            bool per4 = Math.Max(P3.Y, P4.Y) < Math.Min(P1.Y, P2.Y);        //线段2在1的下

            if (per1 || per2 || per3 || per4)
            {
                return false;
            }

            // A zero cross product means an end touches the other line, so touching ends pass as
            // an intersection.
            if (netDxf.Vector2.CrossProduct(P3 - P1, P2 - P1) * netDxf.Vector2.CrossProduct(P4 - P1, P2 - P1) > 0 || netDxf.Vector2.CrossProduct(P2 - P3, P4 - P3) * netDxf.Vector2.CrossProduct(P1 - P3, P4 - P3) > 0)
            {
                return false;
            }

            Vector2 pointTemp;
            if (GetIntersectionPointFromLine(P1, P2, P3, P4, out pointTemp))   //求交点
            {
                point = pointTemp;
                return true;
            }
            else
            {
                return false;
            }
        }

        // 计算点P3在直线P1-P2上的投影点Q
        public static Vector2 LinePointProjection(Vector2 P1, Vector2 P2, Vector2 P3)
        {
            double ax = P2.X - P1.X;
            double ay = P2.Y - P1.Y;
            double cy = P1.Y;
            double cx = P1.X;
            double by = P2.Y;
            double bx = P2.X;
            double py = P3.Y;
            double px = P3.X;

            // The expanded terms equal P1 + ((P3-P1)·a / |a|²)·a with a = P2-P1. Example: P1
            // (0,0), P2 (4,0), P3 (1,3) gives (1,0).
            double ab2 = Math.Pow(ax, 2) + Math.Pow(ay, 2);
            // Coinciding P1 and P2 give no direction, so P3 is returned unchanged.
            if (ab2 == 0)
            {
                return P3;
            }

            double adxbx = cx * by;
            double adxcx = bx * cy;
            double abxcxy = ax * ay;
            double y = Math.Pow(ay, 2) * py + abxcxy * px - ax * adxbx + ax * adxcx;
            return new Vector2((Math.Pow(ax, 2) * px + abxcxy * py - ay * adxcx + ay * adxbx) / ab2, y / ab2);
        }

        /// <summary>
        /// 判断点是否在线上
        /// </summary>
        /// <param name="point"></param>
        /// <param name="linePoint1"></param>
        /// <param name="linePoint2"></param>
        /// <returns></returns>
        public static bool IsPointInLine(Vector2 point, Vector2 linePoint1, Vector2 linePoint2)
        {
            // The two distances sum to the segment length only on the segment, so points on its
            // extension beyond either end fail; the tolerance is 5e-5.
            return Math.Abs(Vector2.Distance(point, linePoint1) + Vector2.Distance(point, linePoint2) - Vector2.Distance(linePoint1, linePoint2))
                   < 5e-5;
        }

        /// <summary>
        /// 计算LwPolyline的总长度
        /// </summary>
        /// <param name="vertices">LwPolylineVertexCollection节点的长度</param>
        /// <param name="isClosed">是否为闭合链接，是的话从最后一个节点链接到次开始节点点视为一段长度</param>
        /// <returns>LwPolyline的总长度</returns>
        public static double CalculateTotalLength(List<LwPolylineVertex> vertices, bool isClosed = false)
        {
            // Null or fewer than two vertices return 0 even when isClosed is set.
            if (vertices == null || vertices.Count < 2)
            {
                return 0; // 单点或无点时长度为0
            }

            double totalLength = 0;

            // 遍历所有连续顶点
            for (int i = 0; i < vertices.Count - 1; i++)
            {
                LwPolylineVertex current = vertices[i];
                LwPolylineVertex next = vertices[i + 1];

                Vector2 start = current.Position;
                Vector2 end = next.Position;

                // Bulge存在时，需计算圆弧长度
                if (Math.Abs(current.Bulge) > 0.0001)
                {
                    // A vertex's bulge shapes the segment leaving it; sizes at or below 0.0001
                    // count as straight, which keeps CalculateArcLength away from a zero angle.
                    double arcLength = CalculateArcLength(start, end, current.Bulge);
                    totalLength += arcLength;
                }
                else
                {
                    // 直线段
                    double segmentLength = Vector2.Distance(start, end);
                    totalLength += segmentLength;
                }
            }

            // 若为闭合链接，连接最后一个节点与第一个节点
            if (isClosed)
            {
                // The closing segment uses the last vertex's bulge, so a closed outline may end in
                // an arc.
                LwPolylineVertex last = vertices[vertices.Count - 1];
                Vector2 lastPos = last.Position;
                Vector2 firstPos = vertices[0].Position;

                // 处理闭合段的Bulge（若有）
                if (Math.Abs(last.Bulge) > 0.0001)
                {
                    double arcLength = CalculateArcLength(lastPos, firstPos, last.Bulge);
                    totalLength += arcLength;
                }
                else
                {
                    double segmentLength = Vector2.Distance(lastPos, firstPos);
                    totalLength += segmentLength;
                }
            }

            return totalLength;
        }

        /// <summary>
        /// Length in 3D, or via DistanceXY when isCalXY is true. The closing segment is added
        /// whenever the ends are at least 5e-5 apart, and would add almost nothing when they meet,
        /// so either way the ring is measured closed. Example: (0,0,0), (3,0,0), (3,4,0) gives 3 +
        /// 4 + 5 = 12.
        /// </summary>
        public static double CalculateTotalLength(List<Vector3> points, bool isCalXY = false)
        {
            if (points == null || points.Count < 2)
            {
                return 0;
            }

            Vector3 lastPot = points.Last();
            Vector3 firstPot = points.First();
            double totalLength = 0;
            bool isClosed = (isCalXY ? Vector3.DistanceXY(lastPot, firstPot) : Vector3.Distance(lastPot, firstPot)) >= 5e-5;

            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3 current = points[i];
                Vector3 next = points[i + 1];

                //直线段
                double segmentLength = isCalXY ? Vector3.DistanceXY(current, next) : Vector3.Distance(current, next);
                totalLength += segmentLength;
            }

            if (isClosed)
            {
                double segmentLength = isCalXY ? Vector3.DistanceXY(lastPot, firstPot) : Vector3.Distance(lastPot, firstPot);
                totalLength += segmentLength;
            }

            return totalLength;
        }

        // 计算圆弧长度（用于处理Bulge）
        private static double CalculateArcLength(Vector2 start, Vector2 end, double bulge)
        {
            // A bulge is tan(θ/4) of the arc's angle θ, so θ = 4·atan(bulge) and radius = chord /
            // (2·sin(θ/2)). Example: chord 2, bulge 1 gives θ = π, radius 1 and length π, a half
            // circle.
            double chordLength = Vector2.Distance(start, end);//弦长
            double panJiaoAngle = 4 * Math.Atan(bulge);//圆心角弧度
            double radius = Math.Abs(chordLength / (2 * Math.Sin(panJiaoAngle / 2)));//半径

            // 圆弧长度 = 弧度 × 半径
            return radius * Math.Abs(panJiaoAngle);
        }

        /// <summary>
        /// 获取长方形顶点坐标列表
        /// </summary>
        /// <param name="length">长</param>
        /// <param name="width">高</param>
        /// <param name="radius">半径</param>
        /// <param name="center">中心点</param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetLwPolylineVertex(double length, double width, double radius, Vector3 center)
        {
            LwPolylineVertex v1 = new LwPolylineVertex();
            LwPolylineVertex v2 = new LwPolylineVertex();
            LwPolylineVertex v3 = new LwPolylineVertex();
            LwPolylineVertex v4 = new LwPolylineVertex();
            LwPolylineVertex v5 = new LwPolylineVertex();
            LwPolylineVertex v6 = new LwPolylineVertex();
            LwPolylineVertex v7 = new LwPolylineVertex();
            LwPolylineVertex v8 = new LwPolylineVertex();
            // Eight tangent points, two per corner, run counter-clockwise from the right edge near
            // the top; center.Z is ignored. Example: length 100, width 50, radius 10, center
            // (0,0): v1 (50,15), v2 (40,25), v3 (-40,25), v4 (-50,15), v6 (-50,-15), v5 (-40,-25),
            // v7 (40,-25), v8 (50,-15).
            double halfLength = length * 0.5;
            double halfWidth = width * 0.5;
            // Raising a half size to at least radius keeps opposite tangent points from crossing;
            // at equality they meet, as width 10 with radius 10 puts v1 and v8 both at y 0.
            if (halfWidth < radius)
            {
                halfWidth = radius; // 如果高度的一半小于半径，则将高度的一半设置为半径，确保不会出现负值
            }

            if (halfLength < radius)
            {
                halfLength = radius; // 如果长度的一半小于半径，则将长度的一半设置为半径，确保不会出现负值
            }

            v1 = new LwPolylineVertex(center.X + halfLength, center.Y + halfWidth - radius);
            v2 = new LwPolylineVertex(center.X + halfLength - radius, center.Y + halfWidth);
            v3 = new LwPolylineVertex(center.X - halfLength + radius, center.Y + halfWidth);
            v4 = new LwPolylineVertex(center.X - halfLength, center.Y + halfWidth - radius);
            v6 = new LwPolylineVertex(center.X - halfLength, center.Y - halfWidth + radius);
            v5 = new LwPolylineVertex(center.X - halfLength + radius, center.Y - halfWidth);
            v7 = new LwPolylineVertex(center.X + halfLength - radius, center.Y - halfWidth);
            v8 = new LwPolylineVertex(center.X + halfLength, center.Y - halfWidth + radius);

            var lwpv = new List<LwPolylineVertex>();
            if (radius > 0)
            {
                // v6 precedes v5 so the list keeps going round: v6 is the left-edge point and v5
                // the bottom-edge point of the lower left corner.
                lwpv.Add(v1);
                lwpv.Add(v2);
                lwpv.Add(v3);
                lwpv.Add(v4);
                lwpv.Add(v6);
                lwpv.Add(v5);
                lwpv.Add(v7);
                lwpv.Add(v8);

                // Each call passes the first point of one corner pair, top right, top left, bottom
                // left, bottom right, with the radius and the same direction value; how the list
                // changes is up to ChangeRCornerToVertexes.
                netCore.CMathHelper.ChangeRCornerToVertexes(lwpv, v1, radius, netModel.Enum.CornerDirection.LeftTop);
                netCore.CMathHelper.ChangeRCornerToVertexes(lwpv, v3, radius, netModel.Enum.CornerDirection.LeftTop);
                netCore.CMathHelper.ChangeRCornerToVertexes(lwpv, v6, radius, netModel.Enum.CornerDirection.LeftTop);
                netCore.CMathHelper.ChangeRCornerToVertexes(lwpv, v7, radius, netModel.Enum.CornerDirection.LeftTop);
            }
            else
            {
                // Radius 0 makes v1, v3, v6 and v7 the four plain corners; any radius not above 0
                // comes here.
                lwpv.Add(v1);
                lwpv.Add(v3);
                lwpv.Add(v6);
                lwpv.Add(v7);
            }
            
            return lwpv;
        }

        /// <summary>
        /// 获取椭圆顶点坐标列表
        /// </summary>
        /// <param name="length">长</param>
        /// <param name="width">高</param>
        /// <param name="rotateAngle">旋转角度</param>
        /// <param name="center">中心点</param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetLwPolylineVerticesEllipse(double length, double width, double rotateAngle, Vector3 center)
        {
            // Keeps X and Y of each point from EllipsePolygonalVertexes; a null or empty result
            // gives an empty list.
            List<LwPolylineVertex> lwpv = new List<LwPolylineVertex>();
            List<Vector3> vectors = GeoMathUtil.EllipsePolygonalVertexes(center, rotateAngle, length, width);
            if (vectors != null && vectors.Count > 0)
            {
                foreach (Vector3 vector in vectors)
                {
                    lwpv.Add(new LwPolylineVertex(vector.X, vector.Y));
                }
            }

            return lwpv;
        }

        /// <summary>
        /// Steps _TangentDistance from the selected vertex along the chosen direction, then crosses
        /// the perpendicular there with the outline, returning the crossing and a normal, or null
        /// when the index is out of range, no direction applies or nothing is crossed. Example:
        /// vertex (0,0), direction (1,0), distance 5 gives the point (5,0) and a search line along
        /// (0,1).
        /// </summary>
        public static Tuple<Vector2, Vector2> GetInterPointFor3D(netModel.Attachment.PanelDxfSideEntity panelDxfSide, netModel.Enum.VertexLineDirectionEnum _TangentDirection, int _SelectLineVertexIndex, double _TangentDistance)
        {
            if (_SelectLineVertexIndex == -1 || _SelectLineVertexIndex >= panelDxfSide.DxfLwPolylineOut.Count())
            {
                return null;
            }

            LwPolylineVertex selectedVertex = panelDxfSide.DxfLwPolylineOut[_SelectLineVertexIndex];
            Vector2 rayVector = GetRaysForVertex(panelDxfSide, _SelectLineVertexIndex, _TangentDirection);
            if (Vector2.IsNaN(rayVector))
            {
                return null;
            }

            // 计算射线在P的投影点M
            Vector2 point = new Vector2(selectedVertex.Position.X + rayVector.X * _TangentDistance, selectedVertex.Position.Y + rayVector.Y * _TangentDistance);
            Vector2 middleLineDir = new Vector2(-rayVector.Y, rayVector.X);//垂直向量
            middleLineDir.Normalize();
            var intersectionResult = CalculateIntersectionWithPolyline(panelDxfSide, point, middleLineDir);
            if (intersectionResult != null)
            {
                // A NaN point in the tuple means no segment was hit, so null and NaN both need
                // checking.
                if (!Vector2.IsNaN(intersectionResult.Item1))
                {
                    Vector2 intersection = intersectionResult.Item1;

                    // 计算交点处的法向量和切向量
                    Vector2 currentNormalVector = CalculateAndDisplayNormalAndTangentVectors(intersection, intersectionResult.Item2, intersectionResult.Item3);
                    return new Tuple<Vector2, Vector2>(intersection, currentNormalVector);
                }
            }

            return null;
        }

        /// <summary>
        /// Picks the unit normal of the hit segment whose Y part is never negative: tangents (1,0)
        /// and (-1,0) both give (0,1); a vertical tangent (0,1) takes the second branch and gives
        /// (-1,0).
        /// </summary>
        private static Vector2 CalculateAndDisplayNormalAndTangentVectors(Vector2 intersection, Vector3 startPot, Vector3 endPot)
        {
            Vector2 tangentV2 = new Vector2(endPot.X - startPot.X, endPot.Y - startPot.Y); //出口切线
            tangentV2.Normalize();

            // 计算法向量
            Vector2 normalV2 = Vector2.NaN;
            if (tangentV2.X < 0)//线段在左边部分时，法向量取正方向
            {
                normalV2 = new Vector2(tangentV2.Y, -tangentV2.X);//计算法线方向
            }
            else//线段在右边部分时，法向量取反方向（变为负值）
            {
                normalV2 = new Vector2(-tangentV2.Y, tangentV2.X);//计算法线方向
            }

            normalV2.Normalize();
            return normalV2;
        }

        /// <summary>
        /// LeftLine and RightLine give the fixed axes (1,0) and (0,1) whatever the vertex. Line
        /// tangents follow the chord from the previous vertex or to the next; arc tangents need a
        /// bulge on that segment, the previous vertex's for the incoming one and the vertex's own
        /// for the outgoing one. The first vertex has no incoming and the last no outgoing
        /// direction; these, arc types on straight segments and unmatched types all return NaN.
        /// </summary>
        private static Vector2 GetRaysForVertex(netModel.Attachment.PanelDxfSideEntity panelDxfSide, int vertexIndex, netModel.Enum.VertexLineDirectionEnum vertexDirectionType)
        {
            List<LwPolylineVertex> sideVertexList = panelDxfSide.DxfLwPolylineOut;
            if (vertexIndex == -1 || vertexIndex >= sideVertexList.Count())
            {
                return Vector2.NaN;
            }

            LwPolylineVertex refLwpolylineVertex = sideVertexList[vertexIndex];

            if (vertexDirectionType == netModel.Enum.VertexLineDirectionEnum.LeftLine)
            {
                return new Vector2(1, 0);
            }
            else if (vertexDirectionType == netModel.Enum.VertexLineDirectionEnum.RightLine)
            {
                return new Vector2(0, 1);
            }

            if (vertexIndex > 0 && vertexDirectionType == netModel.Enum.VertexLineDirectionEnum.InLineTangent)
            {
                LwPolylineVertex lwpolylineVertexIn = sideVertexList[vertexIndex - 1];

                Vector2 rayVector = new Vector2(refLwpolylineVertex.Position.X - lwpolylineVertexIn.Position.X, refLwpolylineVertex.Position.Y - lwpolylineVertexIn.Position.Y);
                rayVector.Normalize();

                return rayVector;
            }
            else if (vertexIndex < sideVertexList.Count - 1 && vertexDirectionType == netModel.Enum.VertexLineDirectionEnum.OutLineTangent)
            {
                LwPolylineVertex lwpolylineVertexOut = sideVertexList[vertexIndex + 1];

                Vector2 rayVector = new Vector2(lwpolylineVertexOut.Position.X - refLwpolylineVertex.Position.X, lwpolylineVertexOut.Position.Y - refLwpolylineVertex.Position.Y);
                rayVector.Normalize();

                return rayVector;
            }
            else if (vertexIndex > 0 && vertexDirectionType == netModel.Enum.VertexLineDirectionEnum.InArcTangent)
            {
                LwPolylineVertex lwpolylineVertexIn = sideVertexList[vertexIndex - 1];

                if (lwpolylineVertexIn.Bulge != 0)
                {
                    // The bulge is negated because the arc is passed from the vertex back to the
                    // previous one, against its stored direction.
                    Vector2 arcStartV2 = CMathHelper.GetInTangentPoint(refLwpolylineVertex.Position, lwpolylineVertexIn.Position, -lwpolylineVertexIn.Bulge, 10);
                    Vector2 rayVector = new Vector2(refLwpolylineVertex.Position.X - arcStartV2.X, refLwpolylineVertex.Position.Y - arcStartV2.Y);
                    rayVector.Normalize();

                    return rayVector;
                }
            }
            else if (vertexIndex < sideVertexList.Count - 1 && vertexDirectionType == netModel.Enum.VertexLineDirectionEnum.OutArcTangent)
            {
                if (refLwpolylineVertex.Bulge != 0)
                {
                    LwPolylineVertex lwpolylineVertexOut = sideVertexList[vertexIndex + 1];
                    Vector2 arcStartV2 = CMathHelper.GetInTangentPoint(refLwpolylineVertex.Position, lwpolylineVertexOut.Position, refLwpolylineVertex.Bulge, 10);
                    // The ray points from the helper's point back toward the vertex; the helper's
                    // point lies behind the vertex, so this is the outgoing arc direction.
                    Vector2 rayVector = new Vector2(refLwpolylineVertex.Position.X - arcStartV2.X, refLwpolylineVertex.Position.Y - arcStartV2.Y);
                    rayVector.Normalize();
                    return rayVector;
                }
            }

            return Vector2.NaN;
        }

        /// <summary>
        /// Takes the DxfPointOut points as straight segments in order, with no closing segment and
        /// Z ignored, and finds the crossing nearest linePoint on a search segment reaching 10000
        /// units each way. Returns null for a missing side or fewer than two points, otherwise a
        /// tuple whose entries stay NaN if nothing is hit.
        /// </summary>
        private static Tuple<Vector2, Vector3, Vector3> CalculateIntersectionWithPolyline(netModel.Attachment.PanelDxfSideEntity panelDxfSide, Vector2 linePoint, Vector2 lineDirection)
        {
            if (panelDxfSide == null || panelDxfSide.DxfPointOut == null || panelDxfSide.DxfPointOut.Count < 2)
            {
                return null;
            }

            Vector2 nearestPoint = Vector2.NaN;
            Vector2 linePoint2 = new Vector2(linePoint.X + lineDirection.X * 10000, linePoint.Y + lineDirection.Y * 10000);
            Vector2 linePoint3 = new Vector2(linePoint.X - lineDirection.X * 10000, linePoint.Y - lineDirection.Y * 10000);

            Vector3 startPot = Vector3.NaN;
            Vector3 endPot = Vector3.NaN;
            double minDist = double.NaN;
            List<Vector3> vertexs = panelDxfSide.DxfPointOut;
            for (int i = 0; i < vertexs.Count - 1; i++)
            {
                Vector3 vertex1 = vertexs[i];
                Vector3 vertex2 = vertexs[i + 1];

                Vector2 intersection;
                if (GetIntersectionPointFromLine(new Vector2(vertex1.X, vertex1.Y), new Vector2(vertex2.X, vertex2.Y), linePoint3, linePoint2, out intersection))
                {
                    // The line crossing counts only if it lies on both the outline segment and the
                    // search segment.
                    bool inLine1 = IsPointInLine(intersection, new Vector2(vertex1.X, vertex1.Y), new Vector2(vertex2.X, vertex2.Y));
                    bool inLine2 = IsPointInLine(intersection, linePoint3, linePoint2);
                    if (inLine1 && inLine2)
                    {
                        double dist = Math.Sqrt((linePoint.X - intersection.X) * (linePoint.X - intersection.X) + (linePoint.Y - intersection.Y) * (linePoint.Y - intersection.Y));
                        // minDist starts as NaN so the first hit is taken; on a tie the earlier
                        // segment stays.
                        if (double.IsNaN(minDist) || minDist > dist)//计算交点离传入点最近的点
                        {
                            minDist = dist;
                            nearestPoint = intersection;
                            startPot = vertex1;
                            endPot = vertex2;
                        }
                    }
                }
            }

            return new Tuple<Vector2, Vector3, Vector3>(nearestPoint, startPot, endPot);
        }
    }
}
