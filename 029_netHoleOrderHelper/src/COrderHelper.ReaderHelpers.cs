/*
 * Turns panel outline data into polyline vertices and then into milling paths. A dynamic profile
 * or path is read as point pairs and curve records and placed relative to the panel corner. The
 * outline can be shifted into a quadrant or made counterclockwise; both change the given vertex
 * list in place. ProcessPanelOutlineAndMilling offsets the outline by its margins or by each
 * edge's thickness, and writes the new corners back into the CEdge objects it receives. Smaller
 * helpers evaluate parameter expressions, parse saved numbers and map plane or status codes to
 * enum names.
 */
using netCore;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netToolLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using netToolLib.Instance;
using netCore.Definitions;
using NceCrcHelper;
using NceCrcHelper.NceCrcApi;
using netCore.EdgeDoc;
using netCore.netMap;
using Microsoft.JScript.Vsa;
using Microsoft.JScript;
using Obledex.Phoenix.Framework.Entity;
using Obledex.Phoenix.Framework.Tools;

namespace netHole.OrderHelper
{
   public partial class COrderHelper
    {
        /// <summary>
        /// 加工件外多义线或加工路径转LwPolylineVertex List
        /// </summary>
        /// <param name="profileOrPath"></param>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static List<LwPolylineVertex> KjlProfileOrPathToVertexes(dynamic profileOrPath, double length, double width, Vector2 offset)
        {
            var resultVertexes = new List<LwPolylineVertex>();
            // A null profile or path gives an empty list, not an exception.
            if (profileOrPath == null)
                return resultVertexes;
            // Points is a flat list of X,Y values, so point i sits at 2i and 2i+1; curve i runs
            // from point i to point i+1. Values are parsed with double.Parse under the current
            // culture.
            var points = (ArrayList)profileOrPath["points"];
            var curves = (ArrayList)profileOrPath["curves"];
            for (int i = 0; i < curves.Count; i++)
            {
                if (i == 0)
                {
                    // Only the first point is added here; later points come from the next-point
                    // step. Adding half the length and width moves coordinates centred on the
                    // panel to its corner: with length 600, x -300 becomes 0 + offset.X.
                    resultVertexes.Add(new LwPolylineVertex(double.Parse(points[2 * i].ToString()) + length / 2 + offset.X, double.Parse(points[2 * i + 1].ToString()) + width / 2 + offset.Y));
                }
                dynamic obj = curves[i];
                if (obj["type"] == "Arc")
                {
                    // An arc's bulge goes on the last vertex added, which is the curve's start
                    // unless that point was dropped as too close.
                    resultVertexes[resultVertexes.Count - 1].Bulge = (double)obj["bulge"];
                }
                // The modulo wraps the last curve back to point 0, closing the shape.
                var nextPoint = new Vector2(double.Parse(points[2 * ((i + 1) % curves.Count)].ToString()) + length / 2 + offset.X, double.Parse(points[2 * ((i + 1) % curves.Count) + 1].ToString()) + width / 2 + offset.Y);
                // A point under 1 unit from the previous vertex is skipped, so the closing point
                // equal to the first is not repeated.
                if (Vector2.Distance(nextPoint, resultVertexes[resultVertexes.Count - 1].Position) < 1)
                    continue;
                resultVertexes.Add(new LwPolylineVertex(nextPoint));
            }
            return resultVertexes;
        }

        public static Vector2 UpdateToFirstQuadrantByOutline(List<LwPolylineVertex> panelVertexes)
        {
            //创建一个零件矩形外框
            double minX = 0, maxX = 0, minY = 0, maxY = 0;
            // The bounding box is taken from the points GeoMapHelper.LwPolylineToPolyline returns,
            // not from the raw vertex positions.
            var pts = GeoMapHelper.LwPolylineToPolyline(panelVertexes, false, true);
            maxX = pts.Max(v => v.X);
            minX = pts.Min(v => v.X);
            maxY = pts.Max(v => v.Y);
            minY = pts.Min(v => v.Y);
            double length = maxX - minX;
            double width = maxY - minY;
            Vector2 center = new Vector2((maxX + minX) / 2, (maxY + minY) / 2);
            Vector2 newcenter = new Vector2(length / 2, width / 2);
            // The box is moved so that one corner lands on the origin, in the quadrant that holds
            // its centre. A centre with X or Y exactly 0 falls to the first quadrant. Example: x
            // -700..-100, y 50..450 gives centre (-400,250) and target (-300,200), so delta is
            // (100,-50) and the box becomes -600..0, 0..400.
            if (center.X < 0 && center.Y > 0)
                newcenter = new Vector2(-length / 2, width / 2);
            else if (center.X < 0 && center.Y < 0)
                newcenter = new Vector2(-length / 2, -width / 2);
            else if (center.X > 0 && center.Y < 0)
                newcenter = new Vector2(length / 2, -width / 2);

            Vector2 deltaPt = (newcenter - center);
            for (int i = 0; i < panelVertexes.Count; i++)
            {
                panelVertexes[i].Position += deltaPt;
            }
            // The same shift is returned so callers can move related geometry by it.
            return deltaPt;

        }

        private static double EvalExpress(Dictionary<string, string> valuePairs, string sExpression)
        {
            double d;
            // A plain number is returned without any substitution.
            if (double.TryParse(sExpression, out d))
                return d;

            // Keys are replaced as plain text, in the dictionary's enumeration order. Example:
            // {"L":"600"} turns "L/2-18" into "600/2-18".
            foreach (var item in valuePairs)
            {
                if (sExpression.Contains(item.Key))
                {
                    sExpression = sExpression.Replace(item.Key, item.Value);
                }
            }
            if (double.TryParse(sExpression, out d))
                return d;
            // Only text left with digits, spaces and arithmetic signs reaches JScript. Any name
            // that was not substituted makes this throw.
            if (!IsArithmeticExpression(sExpression))
                throw new Exception("objVal is Error");
            var x = VsaEngine.CreateEngine();
            // "600/2-18" evaluates to 282; a result that does not parse as a double throws.
            if (double.TryParse(Eval.JScriptEvaluate(sExpression, x).ToString(), out d))
                return d;
            throw new Exception("objVal is Error");
        }

        private static bool IsArithmeticExpression(string sExpression)
        {
            if (string.IsNullOrWhiteSpace(sExpression))
                return false;
            // e and E are let through for exponent notation such as 1e3. Every other letter fails
            // the test.
            return sExpression.All(c => (c >= '0' && c <= '9') || char.IsWhiteSpace(c) || "+-*/%().eE".IndexOf(c) >= 0);
        }

        /// <summary>
        /// Reads a number that was saved with ToString under the culture of whichever computer
        /// wrote it. ToString writes no group separator, so a comma or a period is always the
        /// decimal separator: "12,5" and "12.5" both give 12.5 on any computer.
        /// </summary>
        private static double ParseSavedDouble(string text)
        {
            return double.Parse(text.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As ParseSavedDouble, but gives false and 0 instead of throwing.
        /// </summary>
        private static bool TryParseSavedDouble(string text, out double value)
        {
            return double.TryParse(text.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        public static List<LwPolylineVertex> ProcessPanelOutlineAndMilling(List<LwPolylineVertex> panelVertexes, List<CEdge> panelEdges, double panelLength, double panelWidth)
        {
            var newVertexList = new List<LwPolylineVertex>();
            // l1 to l4 are the margins between the outline's bounds and the panel rectangle: top,
            // bottom, right and left.
            double targetMaxDy = panelVertexes.Max(v => v.Position.Y);
            double targetMinDy = panelVertexes.Min(v => v.Position.Y);
            double l1 = panelWidth - targetMaxDy;
            double l2 = targetMinDy;
            double targetMaxDx = panelVertexes.Max(v => v.Position.X);
            double targetMinDx = panelVertexes.Min(v => v.Position.X);
            double l3 = panelLength - targetMaxDx;
            double l4 = targetMinDx;
            // A milled outline is built only when both the horizontal and the vertical margin sums
            // exceed 0.1. Otherwise the same vertex objects are copied into a new list.
            if (l4 + l3 > 0.1 && l2 + l1 > 0.1)
            {
                //铣边
                //偏移量比较
                if (Math.Abs(l1 - l2) < 0.1 && Math.Abs(l3 - l4) < 0.1 && Math.Abs(l1 - l4) < 0.1)
                {
                    panelVertexes = GeoMathUtil.PoylinePtVsDoCrc(panelVertexes, crc_t.Complex, l4, insert_t.ExtendStart);
                    newVertexList.AddRange(panelVertexes);
                }
                else if (IsRectangleFromVertexes(panelVertexes))
                {
                    // A rectangular outline with unequal margins is replaced by the full panel
                    // rectangle, closed by repeating (0,0).
                    newVertexList.Add(new LwPolylineVertex(0, 0));
                    newVertexList.Add(new LwPolylineVertex(panelLength, 0));
                    newVertexList.Add(new LwPolylineVertex(panelLength, panelWidth));
                    newVertexList.Add(new LwPolylineVertex(0, panelWidth));
                    newVertexList.Add(new LwPolylineVertex(0, 0));
                }
                else
                {
                    // Otherwise each side is offset on its own by its edge's thickness. Adjacent
                    // offset sides are then joined.
                    var sideVertexes = new List<List<LwPolylineVertex>>();
                    double thickness = 0;

                    for (int i = 1; i < panelVertexes.Count; i++)
                    {
                        var p1 = panelVertexes[i - 1];
                        var p2 = panelVertexes[i];
                        var points = new List<LwPolylineVertex>();
                        points.Add(new LwPolylineVertex(p1.Position.X, p1.Position.Y, p1.Bulge));
                        points.Add(new LwPolylineVertex(p2.Position.X, p2.Position.Y));
                        // Fewer than 5 edges, or too few for this side, returns the input list
                        // unchanged. Joints collected so far are dropped.
                        if (panelEdges.Count < 5 || panelEdges.Count < i)
                        {
                            return panelVertexes;
                        }
                        // Side i-1 (vertex i-1 to i) uses edge i-1's thickness. With 5 closed
                        // vertices, edges 0 to 3 are used.
                        thickness = panelEdges[i - 1].Thickness;
                        points = GeoMathUtil.PoylinePtVsDoCrc(points, crc_t.Complex, thickness, insert_t.ExtendStart);
                        // For an arc side, short helper lines of length 10 from
                        // CMathHelper.GetInTangentPoint at each end are offset the same way. Arc
                        // ends that differ by 0.1 or more from those offset points are moved onto
                        // them.
                        if (Math.Abs(p1.Bulge) > 0)
                        {
                            var p0 = new List<LwPolylineVertex>();
                            p0.Add(new LwPolylineVertex(CMathHelper.GetInTangentPoint(p1.Position, p2.Position, p1.Bulge, 10)));
                            p0.Add(new LwPolylineVertex(p1.Position.X, p1.Position.Y));
                            p0 = GeoMathUtil.PoylinePtVsDoCrc(p0, crc_t.Complex, thickness, insert_t.ExtendStart);
                            var q0 = new List<LwPolylineVertex>();
                            q0.Add(new LwPolylineVertex(p2.Position.X, p2.Position.Y));
                            q0.Add(new LwPolylineVertex(CMathHelper.GetInTangentPoint(p2.Position, p1.Position, -p1.Bulge, 10)));
                            q0 = GeoMathUtil.PoylinePtVsDoCrc(q0, crc_t.Complex, thickness, insert_t.ExtendStart);
                            if (Vector2.Distance(points[0].Position, p0[1].Position) >= 0.1)
                            {
                                points[0].Position = p0[1].Position;
                            }
                            if (Vector2.Distance(points[1].Position, q0[0].Position) >= 0.1)
                            {
                                points[1].Position = q0[0].Position;
                            }
                        }
                        sideVertexes.Add(points);

                        //如果前后都是直线，则以交点为连接点
                        //否则以前一段的终点为连接点
                        if (sideVertexes.Count > 1)
                        {
                            // Two straight sides meet where their offset lines intersect; if no
                            // intersection is found, the earlier side's end is used. When either
                            // side is an arc, the earlier side's end is used with the later side's
                            // bulge.
                            var line1 = sideVertexes[sideVertexes.Count - 2];
                            var line2 = sideVertexes[sideVertexes.Count - 1];
                            Vector2 intersectPt = Vector2.NaN;
                            if (Math.Abs(line1[0].Bulge) < 0.0001f && Math.Abs(line2[0].Bulge) < 0.0001f)
                            {
                                CMathHelper.LineIntersect(line1, line2, ref intersectPt);
                                if (Vector2.IsNaN(intersectPt))
                                {
                                    intersectPt = line1[1].Position;
                                }
                                newVertexList.Add(new LwPolylineVertex(intersectPt, line1[1].Bulge));
                            }
                            else
                            {
                                newVertexList.Add(new LwPolylineVertex(line1[1].Position, line2[0].Bulge));
                            }
                        }
                    }
                    //处理第一条边和最后一条边的交点
                    var eLine1 = sideVertexes[sideVertexes.Count - 1];
                    // The joint between the last side and the first is inserted at index 0. Vertex
                    // j is then the start of side j, which the edge update relies on.
                    var eLine2 = sideVertexes[0];
                    Vector2 eIntersectPt = Vector2.NaN;
                    if (Math.Abs(eLine1[0].Bulge) < 0.0001f && Math.Abs(eLine2[0].Bulge) < 0.0001f)
                    {
                        CMathHelper.LineIntersect(eLine1, eLine2, ref eIntersectPt);
                        if (Vector2.IsNaN(eIntersectPt))
                        {
                            eIntersectPt = eLine1[1].Position;
                        }
                        newVertexList.Insert(0, new LwPolylineVertex(eIntersectPt, eLine1[1].Bulge));
                    }
                    else
                    {
                        newVertexList.Insert(0, new LwPolylineVertex(eLine1[1].Position, eLine2[0].Bulge));
                    }

                    // The outline is closed by repeating the first position, with no bulge.
                    newVertexList.Add(new LwPolylineVertex(newVertexList[0].Position));

                    //更新零件的边相关参数：起始点、终止点
                    for (int i = 0; i < newVertexList.Count - 1; i++)
                    {
                        // Edge i gets vertex i as its start and i+1 as its end, plus index i.
                        // Edges beyond the vertex count keep their old values. The edges share
                        // these vertex objects with the returned list.
                        if (i < panelEdges.Count)
                        {
                            var panelEdge = panelEdges[i];
                            panelEdge.StartPoint = newVertexList[i];
                            panelEdge.EndPoint = newVertexList[i + 1];
                            panelEdge.Index = i;
                        }
                    }
                }
            }
            else
            {
                newVertexList.AddRange(panelVertexes);
            }

            return newVertexList;
        }
        //判断外框的四个角是不是矩形
        public static bool IsRectangleFromVertexes(List<LwPolylineVertex> itemVertexes)
        {
            // Five vertices are needed, with the last equal to the first within 0.1, so the shape
            // is a closed four-sided outline.
            if (itemVertexes.Count == 5)
            {
                if (CMathHelper.CompareDouble(itemVertexes[0].Position.X, itemVertexes[itemVertexes.Count - 1].Position.X, 0.1))
                {
                    if (CMathHelper.CompareDouble(itemVertexes[0].Position.Y, itemVertexes[itemVertexes.Count - 1].Position.Y, 0.1))
                    {
                        //判断外框是不是矩形
                        //判断是否全是直线
                        if (Math.Abs(itemVertexes[0].Bulge) < 0.0001f && Math.Abs(itemVertexes[1].Bulge) < 0.0001f && Math.Abs(itemVertexes[2].Bulge) < 0.0001f && Math.Abs(itemVertexes[3].Bulge) < 0.0001f
                            && Vector2.Equals(itemVertexes[3].Position - itemVertexes[2].Position + (itemVertexes[1].Position - itemVertexes[0].Position), Vector2.Zero, 0.1)
                            && Vector2.Equals(itemVertexes[4].Position - itemVertexes[3].Position + (itemVertexes[2].Position - itemVertexes[1].Position), Vector2.Zero, 0.1)
                            && CMathHelper.CompareDouble(Vector2.AngleBetween(itemVertexes[1].Position - itemVertexes[2].Position, itemVertexes[1].Position - itemVertexes[0].Position), Math.PI / 2, 0.1))
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 将零件外框顶点调整为逆时针方向
        /// </summary>
        /// <param name="vertexes"></param>
        internal static bool SetVertexesCounterClockwise(List<LwPolylineVertex> vertexes)
        {
            // Orientation comes from CMathHelper over the X and Y lists; a clockwise list is
            // reversed in place.
            var isAntiClock = CMathHelper.IsAntiClockPointsWise(vertexes.Select(p => p.Position.X).ToList(), vertexes.Select(p => p.Position.Y).ToList());
            if (!isAntiClock)
            {
                GeoMapHelper.SetVertexReverse(vertexes);
            }
            // The result is the original orientation: true means no change was made, false means
            // the list was reversed.
            return isAntiClock;
        }

        #region ConvertStringToFlag
        public static string ConvertToOperatePlane(string operatePlane)
        {
            // Only the upper-case letters A, B, D, U, L and R map to a plane; any other text gives
            // None's name. A null value also falls to default, since switching on a null string
            // matches no case.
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
        public static string ConvertToProcessStatus(string processStatus)
        {
            // Only "0" maps to InProcess; "1", "-1" and every other value give Waiting.
            switch (processStatus)
            {
                case "0":
                    return ProcessFlags.InProcess.ToString();
                case "1":
                case "-1":
                default:
                    return ProcessFlags.Waiting.ToString();
            }
        }

        #endregion

        #region Get Info From XML

        public static Vector3 GetPointFromXML(string strValue)
        {
            Vector3 resultPoint = new Vector3();
            // The text must hold at least three comma-separated parts, or indexing throws. Commas
            // divide the values, so a decimal comma cannot be used.
            var strArraray = strValue.Split(',');
            var strX = strArraray[0].Trim();
            var strY = strArraray[1].Trim();
            var strZ = strArraray[2].Trim();
            double x;
            // A part that fails to parse under the current culture becomes 0 without raising an
            // error.
            resultPoint.X = double.TryParse(strX, out x) ? x : 0;
            double y;
            resultPoint.Y = double.TryParse(strY, out y) ? y : 0;
            double z;
            resultPoint.Z = double.TryParse(strZ, out z) ? z : 0;
            return resultPoint;
        }

        #endregion
    }
}
