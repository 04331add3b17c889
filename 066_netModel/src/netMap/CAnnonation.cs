/*
 * Holds one text annotation of the map as plain settable data and exposes it through IGeometry.
 * Its extent is an axis-aligned box that starts at Position and spans Width to the right and
 * Height upward, built fresh on each read. The start, end and extreme points come from GeoPoints,
 * applied to this object.
 */
using System;
using netMapModel;
using netDxf;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    [Serializable]
	public class CAnnonation : IGeometry
	{
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

		/// <summary>
		/// Starts as NaN, so until Position is set every extent corner has NaN X and Y.
		/// </summary>
		public Vector3 Position = Vector3.NaN;
		public double Rotation { get; set; }
		public String Font = "仿宋体";
		public int Size = 9;
		public float Height { get; set; }
		public double Width { get; set; }
		public String Text { get; set; }
        /// <summary>
        /// Each new instance gets a fresh GUID in the "N" format: 32 hex digits with no hyphens.
        /// </summary>
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");
        public Vector3 Normal { get; set; }
        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;
        public int SortedId { get; set; }

        public string ParentGuIdCode { get; set; } = null;

        public bool IsCanNotChangeMode { get; set; } = false;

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

        public bool BindParentCamObj { get; set; } = false;

        CRectangle IGeometry.Extent
        {
            get
            {
                // Rotation is not applied. For Position (5,2), Width 10 and Height 3 the corners
                // are (5,2), (5,5), (15,5) and (15,2), all with Z 0.
                CRectangle extent = null;
                if (extent == null)
                {
                    extent = new CRectangle();
                    extent.LowLeft = new Vector3(0);
                    extent.LowLeft.X = Position.X;
                    extent.LowLeft.Y = Position.Y;
                    extent.UpLeft = new Vector3(0);
                    extent.UpLeft.X = Position.X;
                    extent.UpLeft.Y = Position.Y + Height;
                    extent.UpRight = new Vector3(0);
                    extent.UpRight.X = Position.X + Width;
                    extent.UpRight.Y = Position.Y + Height;
                    extent.LowRight = new Vector3(0);
                    extent.LowRight.X = Position.X + Width;
                    extent.LowRight.Y = Position.Y;
                }
                return extent;
            }
        }
       
        GeometryTypeFlags IGeometry.GeoType
        {
            get
            {
                return GeometryTypeFlags.gtAnnonation;
            }
        }

        public int HandleCount
        {
            get
            {
                // A fixed count of one, whatever the text or its size.
                return 1;
            }
        }


    }
}
