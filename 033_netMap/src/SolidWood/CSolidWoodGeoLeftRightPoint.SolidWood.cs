using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;

namespace netHole
{
    /// <summary>
    /// 实木图形的左右交点: 中心, 所在图层, 拆分样式与切割线
    /// </summary>
    public partial class CSolidWoodGeoLeftRightPoint
    {
        /// <summary>
        /// 图形相对实木门中线的位置
        /// </summary>
        public enum SplitPatterns
        {
            /// <summary>图形在中线左边</summary>
            LeftPattern,
            /// <summary>图形跨过中线</summary>
            CenterPattern,
            /// <summary>图形在中线右边</summary>
            RightPattern
        }

        /// <summary>左右交点的中点</summary>
        public Vector3 Center;

        /// <summary>图形所在的图层</summary>
        public int LayerIndex { get; set; }

        /// <summary>判断拆分样式所用的中线 X (缺省 0)</summary>
        public double CenterLineX { get; set; }

        /// <summary>
        /// 拆分样式: 左交点在中线左边而右交点在右边时为 CenterPattern
        /// </summary>
        public SplitPatterns Sign
        {
            get
            {
                // Both points must lie more than 1e-6 past the centre line, so a point on the line
                // does not make the shape cross it.
                if (LeftPoint.X < CenterLineX - 1E-6 && RightPoint.X > CenterLineX + 1E-6)
                    return SplitPatterns.CenterPattern;
                // A right point on the line, within 1e-6, counts as left, so a shape touching the
                // line from the left is LeftPattern.
                return RightPoint.X <= CenterLineX + 1E-6 ? SplitPatterns.LeftPattern : SplitPatterns.RightPattern;
            }
        }

        /// <summary>左交点到右交点、位于中心高度的切割线 (每次取得一条新线)</summary>
        public Line GenLine => new Line(new Vector3(LeftPoint.X, Center.Y, 0), new Vector3(RightPoint.X, Center.Y, 0));

        /// <summary>已排定的层顺序</summary>
        public List<CSolidWoodGeoLeftRightPoint> GeoLRIndexOrders { get; set; } = new List<CSolidWoodGeoLeftRightPoint>();

        /// <summary>other 是否在本图形的上方, 且左右范围与本图形重叠 (切割时应排在本图形之后)</summary>
        public bool OrderLRPoint(CSolidWoodGeoLeftRightPoint other)
        {
            // True when this centre is at or above other's and the X spans overlap or touch.
            return Center.Y >= other.Center.Y
                && LeftPoint.X <= other.RightPoint.X && RightPoint.X >= other.LeftPoint.X;
        }

        /// <summary>点是否在本图形的左右范围内, 且不高于本图形中心</summary>
        public bool OrderLRPoint(Vector3 point)
        {
            // All three bounds allow 1e-6 of slack.
            return point.X >= LeftPoint.X - 1E-6 && point.X <= RightPoint.X + 1E-6 && point.Y <= Center.Y + 1E-6;
        }
    }
}
