using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 地图的文件操作: 打开/保存 DXF, 新建与清空地图 (the solid-wood matrix control's import, export and new-drawing
    /// commands).
    /// </summary>
    public static class IxneNiaUtils
    {
        /// <summary>
        /// 圆弧、椭圆与样条离散的段数
        /// </summary>
        private const int ArcPrecision = 36;

        /// <summary>
        /// 打开 DXF: 清空地图, 每个实体变为其图层上的一个要素 (直线与多段线为多段线, 圆、圆弧、点照原样, 椭圆与样条离散为
        /// 多段线, 编号从 1 起), 图层按 DXF 图层名建立 (图层 "0" 为 0 层); 闭合的多段线其点集首尾相同。文件名记为当前文件名。
        /// </summary>
        public static bool OpenDxf(IxneNia map, string fileName)
        {
            DxfDocument doc = DxfDocument.Load(fileName);
            NewMap(map);
            int genId = 0;
            foreach (EntityObject entity in doc.Entities)
            {
                IGeometry shape = ToShape(entity);
                if (shape == null)
                    continue;
                string layerName = entity.Layer == null ? Layer.DefaultName : entity.Layer.Name;
                int layerIndex = LayerIndexOrAdd(map, layerName);
                shape.LayerIndex = layerIndex;
                shape.GenID = ++genId;
                shape.SortedId = genId;
                map.AddFeature(new CFeature { Shape = shape, DxfEntity = entity });
            }
            map.CurMaxFeatureID = genId;
            map.CurFileName = fileName;
            map.Invalidate();
            return true;
        }

        /// <summary>
        /// 保存为 DXF: 每个要素写为其图层上的一个实体
        /// </summary>
        public static bool SaveDxf(IxneNia map, string fileName)
        {
            var doc = new DxfDocument();
            foreach (CFeature feature in map.Features)
            {
                EntityObject entity = ToEntity(feature.Shape);
                if (entity == null)
                    continue;
                int layerIndex = feature.Shape.LayerIndex;
                entity.Layer = new Layer(layerIndex >= 0 && layerIndex < map.Layers.Count ? map.Layers[layerIndex].Name : Layer.DefaultName);
                doc.Entities.Add(entity);
            }
            return doc.Save(fileName);
        }

        /// <summary>
        /// 新建地图: 清空地图, 只留图层 "0", 文件名为默认图名
        /// </summary>
        public static void NewMap(IxneNia map)
        {
            ClearMap(map);
            map.Layers.Clear();
            map.EnsureLayer(0).Name = Layer.DefaultName;
            map.CurFileName = CGeoVar.DefaultMapName;
        }

        /// <summary>
        /// 名为 layerName 的图层的序号; 没有时在图层表末尾建立它
        /// </summary>
        internal static int LayerIndexOrAdd(IxneNia map, string layerName)
        {
            int index = map.GetLayerIndex(layerName);
            if (index < 0)
            {
                index = map.Layers.Count;
                map.EnsureLayer(index).Name = layerName;
            }
            return index;
        }

        /// <summary>
        /// 清空地图: 要素、选中要素、辅助要素、刀补路径与加工轨迹
        /// </summary>
        public static void ClearMap(IxneNia map)
        {
            map.Features.Clear();
            map.SelectedFeatures.Clear();
            map.AssistFeatures.Clear();
            map.CutterCompensationLines.Clear();
            map.ClearTrackPt();
        }

        private static IGeometry ToShape(EntityObject entity)
        {
            if (entity is Line line)
                return new CPolyline { Points = new List<Vector3> { line.StartPoint, line.EndPoint }, Normal = entity.Normal, Thickness = line.Thickness };
            if (entity is LwPolyline lwPolyline)
            {
                var points = lwPolyline.Vertexes.Any(v => v.Bulge != 0)
                    ? lwPolyline.PolygonalVertexes(ArcPrecision, 0, 0).Select(p => new Vector3(p.X, p.Y, lwPolyline.Elevation)).ToList()
                    : lwPolyline.Vertexes.Select(v => new Vector3(v.Position.X, v.Position.Y, lwPolyline.Elevation)).ToList();
                if (lwPolyline.IsClosed && points.Count > 0)
                    points.Add(points[0]);
                return new CLwPolyLine
                {
                    Points = points,
                    LwVertex = lwPolyline.Vertexes.ToList(),
                    IsClosed = lwPolyline.IsClosed,
                    Elevation = lwPolyline.Elevation,
                    Thickness = lwPolyline.Thickness,
                    Normal = entity.Normal
                };
            }
            if (entity is Polyline polyline)
            {
                var shape = new CPolyline(polyline) { Normal = entity.Normal };
                if (polyline.IsClosed && shape.Points.Count > 0)
                    shape.Points.Add(shape.Points[0]);
                return shape;
            }
            if (entity is Circle circle)
                return new CCircle { Center = circle.Center, Radius = circle.Radius, Thickness = circle.Thickness, Normal = entity.Normal };
            if (entity is Arc arc)
            {
                double sweep = arc.EndAngle - arc.StartAngle;
                if (sweep <= 0)
                    sweep += 360;
                return new CArc { Center = arc.Center, Radius = arc.Radius, StartAngle = arc.StartAngle, EndAngle = arc.EndAngle, SweepAngle = sweep, Thickness = arc.Thickness, Normal = entity.Normal };
            }
            if (entity is netDxf.Entities.Point point)
                return new CPoint { Position = point.Position, Normal = entity.Normal };
            if (entity is Ellipse || entity is Spline)
            {
                var points = netCore.Util.DxfEntityHelper.DiscretizeEntity(entity);
                return points == null || points.Count < 2 ? null : new CPolyline { Points = points, Normal = entity.Normal };
            }
            return null;
        }

        private static EntityObject ToEntity(IGeometry shape)
        {
            if (shape is CLwPolyLine lwPolyline)
            {
                var vertexes = lwPolyline.LwVertex != null && lwPolyline.LwVertex.Count > 0
                    ? lwPolyline.LwVertex.ToList()
                    : lwPolyline.Points.Select(p => new LwPolylineVertex(p.X, p.Y)).ToList();
                bool closed = lwPolyline.IsClosed;
                if (closed && vertexes.Count > 1 && vertexes[0].Position.Equals(vertexes[vertexes.Count - 1].Position))
                    vertexes.RemoveAt(vertexes.Count - 1);
                return new LwPolyline(vertexes, closed) { Elevation = lwPolyline.Elevation, Thickness = lwPolyline.Thickness };
            }
            if (shape is CPolyline polyline)
                return polyline.Points.Count == 2 ? new Line(polyline.Points[0], polyline.Points[1]) : new Polyline(polyline.Points);
            if (shape is CCircle circle)
                return new Circle(circle.Center, circle.Radius) { Thickness = circle.Thickness };
            if (shape is CArc arc)
                return new Arc(arc.Center, arc.Radius, arc.StartAngle, arc.EndAngle) { Thickness = arc.Thickness };
            if (shape is CPoint point)
                return new netDxf.Entities.Point(point.Position);
            if (shape is CRectangle rectangle)
                return new LwPolyline(new List<LwPolylineVertex>
                {
                    new LwPolylineVertex(rectangle.LowLeft.X, rectangle.LowLeft.Y),
                    new LwPolylineVertex(rectangle.LowRight.X, rectangle.LowRight.Y),
                    new LwPolylineVertex(rectangle.UpRight.X, rectangle.UpRight.Y),
                    new LwPolylineVertex(rectangle.UpLeft.X, rectangle.UpLeft.Y)
                }, true);
            return null;
        }
    }
}
