/*
 * Describes a lightweight polyline as a list of LwPolylineVertex entries plus closure, thickness,
 * elevation and width, and exposes it through IGeometry. Both the extent and the handle count come
 * from LwVertex. Points, GeoTrackerExtentPoints and SelfInterfPoints are separate lists that this
 * class neither fills nor reads.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using netMapModel;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using MapEnum = netMapModel.MapEnum;


namespace netMap
{
    [Serializable]
    public class CLwPolyLine : IGeometry
    {
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        /// <summary>
        /// Type reads LayerIndex and ID reads GenID; the point members come from GeoPoints.
        /// </summary>
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

        //顶点
        public List<Vector3> Points;
        /// <summary>
        /// Null until assigned, like Points above; only LwVertex and SelfInterfPoints start as
        /// empty lists.
        /// </summary>
        public List<Vector3> GeoTrackerExtentPoints;
        /// <summary>
        /// The source for Extent and HandleCount; keeping it in step with Points is up to whoever
        /// fills them.
        /// </summary>
        public List<LwPolylineVertex> LwVertex = new List<LwPolylineVertex>();

        public List<Vector3> SelfInterfPoints = new List<Vector3>();
        /// <summary>
        /// 是否闭合
        /// </summary>
        public bool IsClosed { get; set; }
        public bool IsShowStartPoint = false;
        public double Thickness { get; set; }
        public double Elevation { get; set; }
        public double Width { get; set; }
        public Vector3 Normal { get; set; }
        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;
        public int SortedId { get; set; }

        public string ParentGuIdCode { get; set; } = null;
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");

        public bool IsCanNotChangeMode { get; set; } = false;
        public bool IsSideFaceVertexesFunc = false;
        //消息来源: 0默认读取  1数控机床  2鼠标绘图  3文本绘图 4范围线绘图 5 手动输入坐标绘图
        public int SourceType { get; set; } = (int)MapEnum.MassageSource.DefaultReader;

        /// <summary>
        /// 是否需要更新偏置
        /// </summary>
        public bool NeedBias { get; set; } = true;
        /// <summary>
        /// 是自定义斜边,用于里拐角延长
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; } = false;
        public Vector2 HypotenuseVector { get; set; }

        /// <summary>
        /// 线编号（用来区分两个没有首尾相连的线）
        /// </summary>
        public string LineSortNo { get; set; }

        public bool BindParentCamObj { get; set; } = false;
        CRectangle IGeometry.Extent
        {
            get
            {
                CRectangle extent = null;
                if (extent == null)
                {
                    // LwVertex must hold at least one vertex, because Enumerable.Min and Max throw
                    // InvalidOperationException on an empty sequence. Only X and Y of each
                    // vertex's Position are used.
                    double MinX = LwVertex.Min(v => v.Position.X);
                    double MinY = LwVertex.Min(v => v.Position.Y);
                    double MaxX = LwVertex.Max(v => v.Position.X);
                    double MaxY = LwVertex.Max(v => v.Position.Y);
                    extent = new CRectangle();
                    extent.LowLeft = new Vector3(0);
                    extent.LowLeft.X = MinX;
                    extent.LowLeft.Y = MinY;
                    // Lower corners get Z 0 and upper ones get Thickness, as in CCircle; Elevation
                    // is not used.
                    extent.LowLeft.Z = 0;
                    extent.UpLeft = new Vector3(0);
                    extent.UpLeft.X = MinX;
                    extent.UpLeft.Y = MaxY;
                    extent.UpLeft.Z = Thickness;
                    extent.UpRight = new Vector3(0);
                    extent.UpRight.X = MaxX;
                    extent.UpRight.Y = MaxY;
                    extent.UpRight.Z = Thickness;
                    extent.LowRight = new Vector3(0);
                    extent.LowRight.X = MaxX;
                    extent.LowRight.Y = MinY;
                    extent.LowRight.Z = 0;
                }
                return extent;
            }
        }
        GeometryTypeFlags IGeometry.GeoType
        {
            get
            {
                return GeometryTypeFlags.gtLwPolyline; ;
            }
        }

        /// <summary>
        /// 获取控制点个数
        /// </summary>
        public int HandleCount
        {
            get
            {
                // Two handles per vertex, plus one more when closed. Four vertices give 8 open or
                // 9 closed; an empty list gives 0 or 1.
                if (IsClosed)
                    return LwVertex.Count * 2 + 1;
                else
                    return LwVertex.Count * 2;
            }
        }

    }
}
