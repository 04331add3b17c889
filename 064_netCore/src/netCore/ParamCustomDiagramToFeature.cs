/*
 * Turns a custom diagram parameter set into a flat list of CFeature drawing shapes. The outline
 * positions are first made absolute through ParamToCustomDiagram and reversed when the orientation
 * check fails. They are then emitted twice: once as a dashed polyline through every position, and
 * once as a polyline built from ParamToCustomDiagram's vertices. Rectangles, holes as circles, and
 * a point plus an ID label for each position follow. Each helper wraps one shape with a Z-axis
 * normal in a new CFeature and appends it to the shared list, except that a polyline with fewer
 * than two vertices is skipped.
 */
using netMap;
using netModel.netHole.CreatingEditingParam;
using netDxf;
using netDxf.Entities;
using netMapModel;
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.ParamHelper;

namespace netCore
{
    public class ParamCustomDiagramToFeature
    {

        public static List<CFeature> GetCFeaturesFromCustomDiagram(CCustomDiagramParam customDiagramParam)
        {
            //1.获取绝对坐标
            List<CustomPosition> customerPoss = ParamToCustomDiagram.ConvertToAbsolutePosition(customDiagramParam.CustomerPosCoors,customDiagramParam.CoordinateMethod);
           // When the orientation check returns false, the list is reversed in place, so both
           // polylines and the numbered labels later follow the reversed order.
           if(!netMap.GeoMathUtil.IsPolygonAntiClockWise(customerPoss.Select(it =>it.Position).ToList()))
            {
                customerPoss.Reverse();
            }
                //2.转换为要素
                List<CFeature> cFeatures = new List<CFeature>();
            // A dashed polyline through every position; AddLwPolyline decides on its own whether
            // it is closed, by comparing the first and last vertices within 0.1.
            AddLwPolyline(cFeatures, customerPoss.Select(p => new LwPolylineVertex(p.Position)).ToList(), true);

            // The Count > 2 test is evaluated first, so FirstOrDefault never returns null here;
            // unlike AddLwPolyline, this comparison has no tolerance.
            bool isClose = customerPoss.Count > 2 && Vector2.Equals(customerPoss.FirstOrDefault().Position, customerPoss.LastOrDefault().Position);
            List<LwPolylineVertex> lwPolylinevertexs = ParamToCustomDiagram.ConverPositionToVertex(customerPoss, isClose);
            // A second, solid polyline built from the vertex list, which may add nothing if that
            // list has fewer than two vertices.
            AddLwPolyline(cFeatures, lwPolylinevertexs);

            //矩形，根据中心点与长宽计算
            foreach(CustomRectangle rectangle in customDiagramParam.CustomerRectangles)
            {
                // Each rectangle is given by its center and full side lengths, not by a corner.
                AddRectangle(cFeatures, rectangle.CenterPointX, rectangle.CenterPointY, rectangle.XLength, rectangle.YLength);
            }
            
            //孔：无角度，根据半径创建圆
            foreach (CustomHole hole in customDiagramParam.CustomerHoles)
            {
                // Holes carry a diameter, so it is halved to a radius, e.g. diameter 8 gives
                // radius 4.
                AddCircle(cFeatures, hole.CenterPointX,hole.CenterPointY,hole.Diameter/2.0);
            }

            //坐标文字
            for (int i = 0; i < customerPoss.Count; i++)
            {
                //点
                AddPoint(cFeatures, customerPoss[i].X, customerPoss[i].Y);
                //文字
                AddText(cFeatures, customerPoss[i].ID.ToString(), customerPoss[i].X, customerPoss[i].Y);

            }

            return cFeatures;
        }

        #region 画圆等图形   
        /// <summary>
        /// 添加字符串（坐标编号）
        /// </summary>
        /// <param name="features"></param>
        /// <param name="t"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private static void AddText(List<CFeature> features, string t, double x, double y)
        {
            CFeature feature = new CFeature();
            CAnnonation annotation = new CAnnonation();
            annotation.Text = t;
            annotation.Position = new Vector3(x, y, 0);
            // Label height is fixed, whatever the diagram size.
            annotation.Height = 33.333333f;
            //修改坐标编号文字显示长度
            annotation.Width = annotation.Height * t.Length;
            annotation.Normal = Vector3.UnitZ;
            feature.Shape = annotation;
            features.Add(feature);
        }

        /// <summary>
        /// 添加点
        /// </summary>
        /// <param name="features"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private static void AddPoint(List<CFeature> features, double x, double y)
        {
            CFeature feature = new CFeature();
            CPoint point = new CPoint();
            point.Position = new Vector3(x, y, 0);
            point.PointStyle = 1;
            point.Normal = Vector3.UnitZ;
            feature.Shape = point;
            features.Add(feature);
        }


        /// <summary>
        /// 添加多线
        /// </summary>
        /// <param name="features"></param>
        private static void AddLwPolyline(List<CFeature> features,List<LwPolylineVertex> vertexes, bool isDashedLine =false)
        {         
            // With fewer than two vertices no feature is added; this also keeps FirstOrDefault
            // below from returning null.
            if (vertexes.Count < 2)
                return;
            CFeature feature = new CFeature() { IsDashedLine = isDashedLine };
            // The polyline counts as closed when its first and last vertices lie within 0.1 of
            // each other, e.g. (0,0) and (0.05,0).
            CLwPolyLine polyline = new CLwPolyLine() { IsClosed =vertexes.FirstOrDefault().Position.Equals( vertexes.LastOrDefault().Position,0.1)};
            polyline.LwVertex.AddRange(vertexes);
            polyline.Normal = Vector3.UnitZ;
            feature.Shape = polyline;
            features.Add(feature);
        }

        /// <summary>
        /// 添加矩形
        /// </summary>
        /// <param name="features"></param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="xlen"></param>
        /// <param name="ylen"></param>
        private static void AddRectangle(List<CFeature> features, double centerX, double centerY, double xlen, double ylen)
        {
            CFeature feature = new CFeature();
            CRectangle rect = new CRectangle();
            // Corners are the center offset by half of each length, e.g. center (100,50), lengths
            // 40 and 20 give LowLeft (80,40) and UpRight (120,60).
            rect.LowLeft = new Vector3(centerX - xlen / 2, centerY - ylen / 2, 0);
            rect.UpLeft = new Vector3(centerX - xlen / 2, centerY + ylen /2, 0);
            rect.UpRight = new Vector3(centerX + xlen / 2, centerY + ylen / 2, 0);
            rect.LowRight = new Vector3(centerX + xlen / 2, centerY - ylen / 2, 0);
            rect.Normal = Vector3.UnitZ;
            feature.Shape = rect;
            features.Add(feature);
        }
        /// <summary>
        /// 添加圆
        /// </summary>
        /// <param name="features"></param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="radius"></param>

        private static void AddCircle(List<CFeature> features, double centerX, double centerY, double radius)
        {
            CFeature feature = new CFeature();
            CCircle circle = new CCircle();
            circle.Center = new Vector3(centerX, centerY, 0);         
            circle.Radius = radius;
            circle.Normal = Vector3.UnitZ;
            feature.Shape = circle;
            features.Add(feature);
        }
        #endregion
    }
}
