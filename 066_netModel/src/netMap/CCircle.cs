/*
 * Describes a circle by centre and radius and exposes it through IGeometry. Its extent is the
 * square enclosing the circle, built new on each read, with the lower corners at Z 0 and the upper
 * ones at Thickness. LableInfo is extra text kept beside the geometry and starts empty.
 */
using System;
using netMapModel;
using netDxf;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    [Serializable]
    public class CCircle : IGeometry
	{
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        /// <summary>
        /// Type reads LayerIndex and ID reads GenID; the four point members are worked out by
        /// GeoPoints from this circle.
        /// </summary>
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

		/// <summary>
		/// NaN until set; the extent corners then come out NaN too.
		/// </summary>
		public Vector3 Center = Vector3.NaN;
		public double Radius { get; set; }
		public double Thickness { get; set; }
        
        public Vector3 Normal { get; set; }
        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;

        public string ParentGuIdCode { get; set; } = null;

        public bool IsCanNotChangeMode { get; set; } = false;

        //消息来源: 0默认读取  1数控机床  2鼠标绘图  3文本绘图 4范围线绘图 5 手动输入坐标绘图
        public int SourceType { get; set; } = (int)MapEnum.MassageSource.DefaultReader;
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// 是否需要更新偏置
        /// </summary>
        public bool NeedBias { get; set; } = true;
        /// <summary>
        /// 是自定义斜边,用于里拐角延长
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; } = false;
        public Vector2 HypotenuseVector { get; set; }

        public bool BindParentCamObj { get; set; } = false;

        public int SortedId { get; set; }
        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public string LableInfo { get; set; } = string.Empty;
        CRectangle IGeometry.Extent
        {
            get
            {
                // Example: centre (3,4), radius 2 and Thickness 5 give LowLeft (1,2,0), UpLeft
                // (1,6,5), UpRight (5,6,5) and LowRight (5,2,0). Z here carries Thickness, not the
                // centre's Z.
                CRectangle extent =null;
                if (extent == null)
                {
                    extent = new CRectangle();
                    extent.LowLeft = new Vector3(0);
                    extent.LowLeft.X = Center.X - Radius;
                    extent.LowLeft.Y = Center.Y - Radius;
                    extent.LowLeft.Z = 0;
                    extent.UpLeft = new Vector3(0);
                    extent.UpLeft.X = Center.X - Radius;
                    extent.UpLeft.Y = Center.Y + Radius;
                    extent.UpLeft.Z = Thickness;
                    extent.UpRight = new Vector3(0);
                    extent.UpRight.X = Center.X + Radius;
                    extent.UpRight.Y = Center.Y + Radius;
                    extent.UpRight.Z = Thickness;
                    extent.LowRight = new Vector3(0);
                    extent.LowRight.X = Center.X + Radius;
                    extent.LowRight.Y = Center.Y - Radius;
                    extent.LowRight.Z = 0;
                }
                return extent;
            }
        }

        GeometryTypeFlags IGeometry.GeoType
        {
            get
            {
                return GeometryTypeFlags.gtCircle;
            }
        }

        public int HandleCount
        {
            get
            {
                // A fixed count of five handles for every circle.
                return 5;
            }
        }
    }
}
