/*
 * Describes a single drawn point by position, display style and size, and exposes it through
 * IGeometry. Its extent is a fixed 2 by 2 square centred on Position, independent of PointSize,
 * and is built new on each read.
 */
using System;
using netMapModel;
using netDxf;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    [Serializable]
    public class CPoint : IGeometry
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

        /// <summary>
        /// NaN until set; the extent then has NaN corners.
        /// </summary>
        public Vector3 Position = Vector3.NaN;
        //点样式
        //0 圆形 1方形 2 x字形 3 叉形 4 短线  5圆圈 6圆叉 7 方框 8 方框叉 9 方框点 10三角形 11 倒三角形 12 钻石形
        public int PointStyle = 1;
        /// <summary>
        /// Defaults to 10, with PointStyle 1. CLayer keeps its own point defaults (style 0, size
        /// 4).
        /// </summary>
        public int PointSize = 10;

        public double Thickness { get; set; }
        public double Rotation { get; set; }
        public Vector3 Normal { get; set; }
        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;
        public int SortedId { get; set; }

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
        CRectangle IGeometry.Extent
        {
            get
            {
                CRectangle extent = null;
                if (extent == null)
                {
                    extent = new CRectangle();
                    extent.LowLeft = new Vector3(0);
                    // The half-size is fixed at 1: Position (5,5) gives the square (4,4) to (6,6),
                    // whatever PointSize or Thickness is.
                    extent.LowLeft.X = Position.X - 1;
                    extent.LowLeft.Y = Position.Y - 1;
                    extent.UpLeft = new Vector3(0);
                    extent.UpLeft.X = Position.X - 1;
                    extent.UpLeft.Y = Position.Y + 1;
                    extent.UpRight = new Vector3(0);
                    extent.UpRight.X = Position.X + 1;
                    extent.UpRight.Y = Position.Y + 1;
                    extent.LowRight = new Vector3(0);
                    extent.LowRight.X = Position.X + 1;
                    extent.LowRight.Y = Position.Y - 1;
                }
                return extent;
            }
        }
      
        GeometryTypeFlags IGeometry.GeoType
        {
            get
            {
                return GeometryTypeFlags.gtPoint;
            }
        }

        public int HandleCount
        {
            get
            {
                // A fixed count of one.
                return 1;
            }
        }
 
      
      
    }
}
