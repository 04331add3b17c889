/*
 * Stores a polyline as a plain list of 3D points and exposes it as IGeometry for the map code. The
 * interface members are implemented explicitly, so they are visible only through an IGeometry
 * reference. ID maps to GenID and Type to LayerIndex, while start, end and extreme points are
 * handed to GeoPoints helpers. Geo converts between Points and a DXF polyline in both directions,
 * and Extent and GetPointFArray derive a bounding box and a float point array from the same list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using netDxf;
using netMapModel;

namespace netMap
{
    [Serializable]
    public class CPolyline : IGeometry
    {
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        /// <summary>
        /// LeftMost passes false and RightMost passes true to the same Extreme helper.
        /// </summary>
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");
        public Vector3 Normal { get; set; }
        public double Thickness { get; set; }
        public int GenID { get; set; }
        public int SortedId { get; set; }
        public string ParentGuIdCode { get; set; }
        public bool IsCanNotChangeMode { get; set; }
        /// <summary>
        /// 0为用户绘制，1为由路径限制生成的数据.
        /// </summary>
        public int SourceType { get; set; }
        public bool NeedBias { get; set; } = true;
        public bool IsHypotenuseCustomize { get; set; }
        public Vector2 HypotenuseVector { get; set; }
        public bool BindParentCamObj { get; set; }
        public int LayerIndex { get; set; }
        public List<Vector3> Points = new List<Vector3>();

        public CPolyline()
        {
        }

        /// <summary>A polyline through the vertices of a DXF polyline.</summary>
        public CPolyline(netDxf.Entities.Polyline geo)
        {
            // Goes through the Geo setter, so a null polyline leaves an empty point list.
            Geo = geo;
        }

        /// <summary>The outline as a DXF polyline (the older callers' name for Points).</summary>
        public netDxf.Entities.Polyline Geo
        {
            // Builds a new DXF polyline from Points on every read.
            get { return new netDxf.Entities.Polyline(this.Points); }
            // Replaces Points with a new list of the vertex positions. For example, a three-vertex
            // polyline gives three points, and null gives an empty list.
            set { this.Points = value == null ? new List<Vector3>() : value.Vertexes.ConvertAll(v => v.Position); }
        }
        public PointF[] GetPointFArray()
        {
            // Coordinates are narrowed from double to float, one PointF per point in the same
            // order, and Z is dropped.
            var pointFarray = new PointF[this.Points.Count];
            for (var i = 0; i < this.Points.Count; i++)
            {
                pointFarray[i] = new PointF
                {
                    X = (float)this.Points[i].X,
                    Y = (float)this.Points[i].Y
                };
            }
            return pointFarray;
        }

        /// <summary>
        /// 返回图形边界框的四个顶点坐标（左下坐标是边界框中X与Y坐标最小的点，右上坐标是边界框中X与Y坐标最大的点）.
        /// </summary>
        CRectangle IGeometry.Extent
        {
            get
            {
                CRectangle crectangle = null;
                if (crectangle == null)
                {
                    // Starts the minimums at float.MaxValue and the maximums at float.MinValue so
                    // the first point sets all four; with no points the corners keep these
                    // starting values. For example, points (0,5) and (10,2) give LowLeft (0,2) and
                    // UpRight (10,5).
                    double minX = float.MaxValue;
                    double minY = float.MaxValue;
                    double maxX = float.MinValue;
                    double maxY = float.MinValue;
                    for (var i = 0; i < this.Points.Count; i++)
                    {
                        minX = minX > this.Points[i].X ? this.Points[i].X : minX;
                        minY = minY > this.Points[i].Y ? this.Points[i].Y : minY;
                        maxX = maxX < this.Points[i].X ? this.Points[i].X : maxX;
                        maxY = maxY < this.Points[i].Y ? this.Points[i].Y : maxY;
                    }
                    crectangle = new CRectangle();
                    crectangle.LowLeft = new Vector3();
                    crectangle.LowLeft.X = minX;
                    crectangle.LowLeft.Y = minY;
                    crectangle.UpLeft = new Vector3();
                    crectangle.UpLeft.X = minX;
                    crectangle.UpLeft.Y = maxY;
                    crectangle.UpRight = new Vector3();
                    crectangle.UpRight.X = maxX;
                    crectangle.UpRight.Y = maxY;
                    crectangle.LowRight = new Vector3();
                    crectangle.LowRight.X = maxX;
                    crectangle.LowRight.Y = minY;
                }
                return crectangle;
            }
        }

        GeometryTypeFlags IGeometry.GeoType => GeometryTypeFlags.gtPolyline;

        public string LineSortNo { get; set; }

        /// <summary>
        /// Two per point, so 4 points give 8.
        /// </summary>
        public int HandleCount => this.Points.Count * 2;
    }
}
