/*
 * Static helpers for panel orders that turn profile data, saved numbers, dimension expressions and
 * text codes into vertices, numbers and enum names. They also move, offset and check panel
 * outlines. KjlProfileOrPathToVertexes builds a closed outline from flat point pairs and curve
 * records. UpdateToFirstQuadrantByOutline and ProcessPanelOutlineAndMilling work on those vertex
 * lists, and several methods change the vertices passed to them in place.
 * ProcessPanelOutlineAndMilling measures gaps from 0 to the panel length and width, so it expects
 * the outline in that panel frame. It offsets the outline inward by edge thickness and rewrites
 * each edge's end points to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using netModel;
using netModel.Model;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using netHoleModel;
using Microsoft.JScript.Vsa;
using Microsoft.JScript;
using NceCrcHelper;
using static NceCrcHelper.NceCrcApi;
using netToolLib;
using netCore;
using netCore.netMap;
using netModel.netBmp;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// classical------------//可以作为一个通用接口
        /// </summary>
        /// <param name="profileOrPath"></param>
        /// <returns></returns>
        private static List<LwPolylineVertex> KjlProfileOrPathToVertexes(dynamic profileOrPath, double length, double width, Vector2 offset)
        {
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            // A null profile gives an empty list rather than an error.
            if (profileOrPath == null)
                return vertexes;

            // points is a flat list of x,y pairs, so point k is at indexes 2k and 2k+1; each value
            // is read through ToString and double.Parse in the current culture.
            ArrayList points = profileOrPath["points"];
            ArrayList curves = profileOrPath["curves"];
            // Each curve adds its end point, so the start point is added once before the first
            // curve; the outline is moved by half the length and width plus offset.
            for (int i = 0; i < curves.Count; i++)
            {
                if (i == 0) //添加起点
                    vertexes.Add(new LwPolylineVertex(double.Parse(points[2 * i].ToString()) + length / 2 + offset.X, double.Parse(points[2 * i + 1].ToString()) + width / 2 + offset.Y));

                dynamic curve = curves[i];
                if (curve["type"] == "Arc")
                {
                    // The vertex is read from the list and changed there, so an arc's bulge is set
                    // on the vertex that starts it.
                    LwPolylineVertex vertex = vertexes[vertexes.Count - 1];
                    vertex.Bulge = (double)curve["bulge"];
                }
                // The modulo wraps the last curve's end back to point 0, which closes the outline.
                // With 4 curves, i = 3 reads point 0. An end point closer than 1 to the previous
                // vertex is skipped, so a duplicate closing point is not added twice.
                Vector2 v = new Vector2(double.Parse(points[2 * ((i + 1) % curves.Count)].ToString()) + length / 2 + offset.X, double.Parse(points[2 * ((i + 1) % curves.Count) + 1].ToString()) + width / 2 + offset.Y);
                //添加新的点
                if (Vector2.Distance(v, vertexes[vertexes.Count - 1].Position) < 1)
                    continue;
                vertexes.Add(new LwPolylineVertex(v));
            }
            return vertexes;
        }

        /// <summary>
        /// 把板的轮廓移动到第一象限
        /// </summary>
        /// <param name="panelVertexes"></param>
        /// <returns>移动的offset</returns>
        public static Vector2 UpdateToFirstQuadrantByOutline(List<LwPolylineVertex> panelVertexes)
        {
            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            // The bounding box comes from the converted polyline, not from the raw vertices.
            List<Vector3> polyline = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(panelVertexes, false, true);
            maxX = polyline.Max(v => v.X);
            minX = polyline.Min(v => v.X);
            maxY = polyline.Max(v => v.Y);
            minY = polyline.Min(v => v.Y);

            double lengthX = maxX - minX;
            double widthY = maxY - minY;
            Vector2 centerPoint = new Vector2((maxX + minX) / 2, (maxY + minY) / 2);
            // The target centre keeps the box in the quadrant of its current centre, with one
            // corner on the origin. A box x -30..-10, y 5..15 has centre (-20,10), so the target
            // is (-10,5) and the box ends up at x -20..0, y 0..10. A centre lying on an axis uses
            // the first-quadrant target.
            Vector2 firstQuadrantPoint = new Vector2(lengthX / 2, widthY / 2);
            //第四、二、三象限
            if (centerPoint.X < 0 && centerPoint.Y > 0)
                firstQuadrantPoint = new Vector2(-lengthX / 2, widthY / 2);
            else if (centerPoint.X < 0 && centerPoint.Y < 0)
                firstQuadrantPoint = new Vector2(-lengthX / 2, -widthY / 2);
            else if (centerPoint.X > 0 && centerPoint.Y < 0)
                firstQuadrantPoint = new Vector2(lengthX / 2, -widthY / 2);

            // Every vertex is shifted in place by this offset, and the offset is returned as well.
            Vector2 offset = firstQuadrantPoint - centerPoint;   //offset是要移动到第一象限的坐标偏移值
            for (int i = 0; i < panelVertexes.Count; i++)
                panelVertexes[i].Position += offset;
            return offset;
        }
        /// <summary>
        /// 计算表达式的值
        /// 如果是数字直接经转换返回
        /// 表达式按变量值转换解析返回
        /// </summary>
        /// <param name="valuePairs"></param>
        /// <param name="sExpression"></param>
        /// <returns></returns>
        private static double EvalExpress(Dictionary<string, string> valuePairs, string sExpression)
        {
            // A plain number is parsed in the current culture and returned without any
            // substitution.
            double value = 0;
            if (double.TryParse(sExpression, out value))
            {
                return value;
            }
            else
            {
                // Names are replaced as plain text in the dictionary's order, so a name that is
                // part of another name can change it first. With {"L":"600"}, "L/2" becomes
                // "600/2" and evaluates to 300.
                foreach (KeyValuePair<string, string> item in valuePairs)
                {
                    if (sExpression.Contains(item.Key))
                    {
                        sExpression = sExpression.Replace(item.Key, item.Value);
                    }
                }
                // A substitution that leaves only a number needs no evaluation.
                if (double.TryParse(sExpression, out value))
                    return value;
                // Only digits, operators, brackets, dots, exponent letters and spaces are allowed
                // through; anything else, such as a name that was not substituted, throws.
                if (!IsArithmeticExpression(sExpression))
                    throw new Exception("objVal is Error");
                // Microsoft.JScript is a .NET Framework assembly that Mono does not have; there
                // netCore's StringCalculator works out the same arithmetic.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // StringCalculator reports a failure as NaN, which is turned into the same
                    // exception the JScript path throws.
                    double calculated = StringCalculator.Calculation(sExpression);
                    return double.IsNaN(calculated) ? throw new Exception("objVal is Error") : calculated;
                }
                return EvalByJScript(sExpression);
            }
        }

        private static double EvalByJScript(string sExpression)
        {
            double value;
            // Each call creates a new engine. The result is turned into text and parsed back, and
            // a result that is not a number throws.
            VsaEngine vsaEngine = VsaEngine.CreateEngine();
            return double.TryParse(Eval.JScriptEvaluate(sExpression, vsaEngine).ToString(), out value) ? value : throw new Exception("objVal is Error");
        }

        /// <summary>
        /// 表达式只能包含数字、小数点、指数符号、括号、空白和四则运算符
        /// </summary>
        private static bool IsArithmeticExpression(string sExpression)
        {
            // Null, empty or whitespace-only text fails. The check covers characters only, not
            // whether the expression is well formed.
            return !string.IsNullOrWhiteSpace(sExpression)
                && sExpression.All(c => (c >= '0' && c <= '9') || char.IsWhiteSpace(c) || "+-*/%().eE".IndexOf(c) >= 0);
        }

        /// <summary>
        /// Reads a number that was saved with ToString under the culture of whichever computer
        /// wrote it. ToString writes no group separator, so a comma or a period is always the
        /// decimal separator: "12,5" and "12.5" both give 12.5 on any computer.
        /// </summary>
        private static double ParseSavedDouble(string text)
        {
            // NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point
            // and an exponent, but no thousands separator. Bad text throws FormatException.
            return double.Parse(text.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As ParseSavedDouble, but gives false and 0 instead of throwing.
        /// </summary>
        private static bool TryParseSavedDouble(string text, out double value)
        {
            // Null text throws at Replace before any parsing.
            return double.TryParse(text.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        }



        // 获取Outline 和 Millings包含板件尺寸的轮廓点列 并且重新排布交错线之后集合线的点之间没有连接的情况
        public static List<LwPolylineVertex> ProcessPanelOutlineAndMilling(List<LwPolylineVertex> panelVertexes, List<CEdge> panelEdges, double panelLength, double panelWidth)
        {
            // An empty panelVertexes makes Max throw InvalidOperationException.
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            //水平偏移
            double panelTopY = panelVertexes.Max(v => v.Position.Y);
            // Each gap is the distance from the outline's bounding box to the panel edge, measured
            // from 0 and from panelLength or panelWidth.
            double panelTopYMinus = panelWidth - panelTopY;


            double panelBottomY = panelVertexes.Min(v => v.Position.Y);
            double panelBottomYMinus = panelBottomY;

            //垂直偏移
            double panelRightX = panelVertexes.Max(v => v.Position.X);
            double panelRightXMinus = panelLength - panelRightX;

            double panelLeftX = panelVertexes.Min(v => v.Position.X);
            double panelLeftXMinus = panelLeftX;
            // When the gaps on either axis add up to at most 0.1, the outline already fills the
            // panel and its vertices are returned unchanged.
            if (panelRightXMinus + panelLeftXMinus <= 0.1 || panelTopYMinus + panelBottomYMinus <= 0.1)
            {
                vertexes.AddRange(panelVertexes); //直接返回
            }
            else
            {
                // Equal gaps on all four sides: the whole outline is offset once by the left gap.
                if (Math.Abs(panelBottomYMinus - panelTopYMinus) < 0.1 && Math.Abs(panelRightXMinus - panelLeftXMinus) < 0.1 && Math.Abs(panelTopYMinus - panelLeftXMinus) < 0.1)
                {
                    // All four gaps match within 0.1, so one inside offset by the left gap
                    // replaces the outline.
                    panelVertexes = GeoMathUtil.PoylinePtVsDoCrc(panelVertexes, crc_t.INSIDE, panelLeftXMinus, insert_t.OVERLAP);
                    vertexes.AddRange(panelVertexes);
                }
                else if (IsRectangleFromVertexes(panelVertexes))
                {
                    // A rectangle with uneven gaps is replaced by the full closed panel rectangle
                    // of five vertices, starting and ending at the origin.
                    vertexes.Add(new LwPolylineVertex(0, 0));
                    vertexes.Add(new LwPolylineVertex(panelLength, 0));
                    vertexes.Add(new LwPolylineVertex(panelLength, panelWidth));
                    vertexes.Add(new LwPolylineVertex(0, panelWidth));
                    vertexes.Add(new LwPolylineVertex(0, 0));
                }
                else
                {
                    //先把每个点进行偏移 再做交叉重排防止出现短线
                    List<List<LwPolylineVertex>> list = new List<List<LwPolylineVertex>>();
                    double thickness = 0;//如果打木工轮廓 那么轮廓的数量和edge的数量可能不符
                    // Each pair of neighbouring vertices becomes a two-vertex segment that keeps
                    // the start bulge. Each segment is offset inward by the thickness of the edge
                    // at the same index.
                    for (int i = 1; i < panelVertexes.Count; i++)
                    {
                        LwPolylineVertex startVertex = panelVertexes[i - 1];
                        LwPolylineVertex endVertex = panelVertexes[i];

                        List<LwPolylineVertex> tempVertexes = new List<LwPolylineVertex>();
                        tempVertexes.Add(new LwPolylineVertex(startVertex.Position.X, startVertex.Position.Y, startVertex.Bulge));
                        tempVertexes.Add(new LwPolylineVertex(endVertex.Position.X, endVertex.Position.Y));
                        // This returns the input list as it is when there are fewer than 5 edges,
                        // or too few edges to index with i - 1.
                        if (panelEdges.Count < 5 || panelEdges.Count < i)
                        {
                            return panelVertexes;
                        }
                        thickness = panelEdges[i - 1].Thickness;
                        tempVertexes = GeoMathUtil.PoylinePtVsDoCrc(tempVertexes, crc_t.INSIDE, thickness, insert_t.OVERLAP);

                        //带弧度 并修改直线点坐标的顶点特殊处理
                        if (Math.Abs(startVertex.Bulge) > 0)
                        {
                            // For an arc, short straight helper segments are built at its start
                            // and its end from CMathHelper.GetInTangentPoint and offset by the
                            // same thickness. Their offset ends replace the arc's offset end
                            // points unless they are within 0.1 already.
                            List<LwPolylineVertex> tempVertexes1 = new List<LwPolylineVertex>();//第一个交点曲线
                            tempVertexes1.Add(new LwPolylineVertex(CMathHelper.GetInTangentPoint(startVertex.Position, endVertex.Position, startVertex.Bulge, 10)));
                            tempVertexes1.Add(new LwPolylineVertex(startVertex.Position.X, startVertex.Position.Y));
                            tempVertexes1 = GeoMathUtil.PoylinePtVsDoCrc(tempVertexes1, crc_t.INSIDE, thickness, insert_t.OVERLAP);


                            List<LwPolylineVertex> tempVertexes2 = new List<LwPolylineVertex>();//第二个交点曲线
                            tempVertexes2.Add(new LwPolylineVertex(endVertex.Position.X, endVertex.Position.Y));
                            tempVertexes2.Add(new LwPolylineVertex(CMathHelper.GetInTangentPoint(endVertex.Position, startVertex.Position, -startVertex.Bulge, 10)));
                            tempVertexes2 = GeoMathUtil.PoylinePtVsDoCrc(tempVertexes2, crc_t.INSIDE, thickness, insert_t.OVERLAP);


                            if (Vector2.Distance(tempVertexes[0].Position, tempVertexes1[1].Position) >= 0.1)//误差极小不处理
                            {
                                tempVertexes[0].Position = tempVertexes1[1].Position;
                            }
                            if (Vector2.Distance(tempVertexes[1].Position, tempVertexes2[0].Position) >= 0.1)
                            {
                                tempVertexes[1].Position = tempVertexes2[0].Position;
                            }
                        }
                        list.Add(tempVertexes);
                    }

                    //保证在短线的情况下 每个点之间正常的链接 此处逻辑虽然是没问题的 但是可能不够好！！！！
                    for (int i = 1; i < list.Count; i++)
                    {
                        // Each join gives the start vertex of segment i. Two straight segments
                        // meet at their line intersection, or at the previous segment's end if
                        // they have none. When an arc is involved, the previous segment's end is
                        // used with segment i's bulge.
                        List<LwPolylineVertex> vertexes1 = list[i - 1];
                        List<LwPolylineVertex> vertexes2 = list[i];
                        //两者是直线  无交点时
                        Vector2 crossPoint = Vector2.NaN;
                        if (Math.Abs(vertexes1[0].Bulge) < 0.0001f && Math.Abs(vertexes2[0].Bulge) < 0.0001f)
                        {
                            CMathHelper.LineIntersect(vertexes1, vertexes2, ref crossPoint);
                            if (Vector2.IsNaN(crossPoint))
                                crossPoint = vertexes1[1].Position;

                            vertexes.Add(new LwPolylineVertex(crossPoint, vertexes1[1].Bulge));
                        }
                        //如果两者没有相交点！！那么就补充一条线段
                        else
                        {
                            vertexes.Add(new LwPolylineVertex(vertexes1[1].Position, vertexes2[0].Bulge));
                        }
                    }
                    // The join from the last segment back to the first is worked out the same way
                    // and inserted at the front, so the vertex order follows the segment order.
                    var lastSegment = list[list.Count - 1];
                    var firstSegment = list[0];

                    Vector2 crossPoint2 = Vector2.NaN;
                    if (Math.Abs(lastSegment[0].Bulge) < 0.0001f && Math.Abs(firstSegment[0].Bulge) < 0.0001f)
                    {
                        CMathHelper.LineIntersect(lastSegment, firstSegment, ref crossPoint2);
                        if (Vector2.IsNaN(crossPoint2))
                            crossPoint2 = lastSegment[1].Position;
                        vertexes.Insert(0, new LwPolylineVertex(crossPoint2, lastSegment[1].Bulge));
                    }
                    else
                    {
                        vertexes.Insert(0, new LwPolylineVertex(lastSegment[1].Position, firstSegment[0].Bulge));
                    }

                    // A copy of the first position closes the outline, with no bulge. From n input
                    // vertices (n - 1 segments) this gives n output vertices.
                    vertexes.Add(new LwPolylineVertex(vertexes[0].Position));

                    // Edge i is given the vertices that bound offset segment i. Output segments
                    // beyond the number of edges leave the edges unchanged.
                    for (int i = 0; i < vertexes.Count - 1; i++)
                    {
                        if (i < panelEdges.Count)
                        {
                            CEdge edge = panelEdges[i];
                            edge.StartPoint = vertexes[i];
                            edge.EndPoint = vertexes[i + 1];
                            edge.Index = i;
                        }
                    }

                }


            }

            return vertexes;
        }

        //判断图形是否为矩形；任意给出矩形四个顶点坐标，有向量：（x3-x4=x2-x1，y3-y4=y2-y1）成立，两对向量垂直（向量点积等于0）
        public static bool IsRectangleFromVertexes(List<LwPolylineVertex> itemVertexes)
        {
            // Only a closed outline of exactly five vertices can pass; any other count returns
            // false.
            if (itemVertexes.Count == 5)
            {
                // The first and last points must match within 0.1, no side may be an arc, and each
                // pair of opposite sides must cancel out. Together these make a parallelogram.
                if (CMathHelper.CompareDouble(itemVertexes[0].Position.X, itemVertexes[itemVertexes.Count - 1].Position.X, 0.1)
                    && CMathHelper.CompareDouble(itemVertexes[0].Position.Y, itemVertexes[itemVertexes.Count - 1].Position.Y, 0.1)
                    && Math.Abs(itemVertexes[0].Bulge) < 0.0001f && Math.Abs(itemVertexes[1].Bulge) < 0.0001f && Math.Abs(itemVertexes[2].Bulge) < 0.0001f && Math.Abs(itemVertexes[3].Bulge) < 0.0001f
                    && Vector2.Equals(itemVertexes[3].Position - itemVertexes[2].Position + (itemVertexes[1].Position - itemVertexes[0].Position), Vector2.Zero, 0.1)
                    && Vector2.Equals(itemVertexes[4].Position - itemVertexes[3].Position + (itemVertexes[2].Position - itemVertexes[1].Position), Vector2.Zero, 0.1)
                    )
                {
                    // A parallelogram with a right angle at vertex 1, within 0.1 radian, is a
                    // rectangle. For (0,0),(10,0),(10,5),(0,5),(0,0) the vectors (0,-5) and
                    // (-10,0) meet at π/2.
                    return CMathHelper.CompareDouble(Vector2.AngleBetween(itemVertexes[1].Position - itemVertexes[2].Position, itemVertexes[1].Position - itemVertexes[0].Position), Math.PI / 2, 0.1);//向量点积等于0
                }
            }
            return false;
        }

        /// <summary>
        /// 把轮廓设置为逆时针
        /// </summary>
        /// <param name="vertexes"></param>
        internal static bool SetVertexesCounterClockwise(List<LwPolylineVertex> vertexes)
        {
            // A clockwise list is reversed in place. The return value tells whether the list was
            // already counter-clockwise, so false means its order changed.
            bool isAntiClock = CMathHelper.IsAntiClockPointsWise(vertexes.Select(p => p.Position.X).ToList(), vertexes.Select(p => p.Position.Y).ToList());
            if (!isAntiClock)
                GeoMapHelper.SetVertexReverse(vertexes);
            return isAntiClock;
        }

        public static string ConvertToOperatePlane(string operatePlane)
        {
            // Each single letter is mapped to the enum member of the same name; any other value,
            // including null, gives None.
            switch (operatePlane)
            {
                case "A":
                    return OperatePlaneFlags.A.ToString();
                case "B":
                    return OperatePlaneFlags.B.ToString();
                case "D":
                    return OperatePlaneFlags.D.ToString();
                case "U":
                    return OperatePlaneFlags.U.ToString();
                case "L":
                    return OperatePlaneFlags.L.ToString();
                case "R":
                    return OperatePlaneFlags.R.ToString();
                default:
                    return OperatePlaneFlags.None.ToString();
            }

        }

        /// <summary>
        /// 转换为正确的文本
        /// </summary>
        /// <param name="processStatus"></param>
        /// <returns></returns>
        public static string ConvertToProcessStatus(string processStatus)
        {
            // Only "0" maps to NotProcess; "1", null and any other text count as processed.
            switch (processStatus)
            {
                case "0":
                    return ProcessFlags.NotProcess.ToString();
                case "1":
                default:
                    return ProcessFlags.Processed.ToString();
            }
        }
        #region xml
        //将xml 点数据转为vector3
        public static Vector3 GetPointFromXML(string strValue)
        {
            Vector3 point = new Vector3();
            // The text must hold at least three comma-separated parts or indexing throws; parts
            // after the third are ignored.
            string[] pArray = strValue.Split(',');
            string strX = pArray[0].Trim();
            string strY = pArray[1].Trim();
            string strZ = pArray[2].Trim();
            double x;
            // Each part is parsed in the current culture, unlike ParseSavedDouble, and a part that
            // fails to parse becomes 0.
            point.X = double.TryParse(strX, out x) ? x : 0;
            double y;
            point.Y = double.TryParse(strY, out y) ? y : 0;
            double z;
            point.Z = double.TryParse(strZ, out z) ? z : 0;
            return point;
        }


        #endregion
    }

}
