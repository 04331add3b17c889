/*
 * Holds a map layer's display settings as plain data with defaults: visibility, freeze and lock
 * state, fill, colour, line type and weight, and separate drawing styles for points, polylines and
 * polygons.
 */
using System;
using System.Drawing;

namespace netMap
{
    [Serializable]
	public class CLayer
	{
		public string Name { get; set; }
		public bool IsVisible { get; set; }
		public bool IsFrozen { get; set; }
		public bool IsLocked { get; set; }
        public bool IsPlot = false;
        public bool IsReserved = false;

        public bool IsFilled { get; set; }
        public Color FilledColor { get; set; }
        public Color Color { get; set; }
        public  String Linetype { get; set; }
        public String Lineweight { get; set; }
        public short Transparency { get; set; }

		//点样式
		public int PointStyle = 0; //0 圆形 1方形 2 x字形 3 叉形 4 短线  5圆圈 6圆叉 7 方框 8 方框叉 9 方框点 10三角形 11 倒三角形 12 钻石形
		/// <summary>
		/// Default point size is 4, in red.
		/// </summary>
		public int PointSize = 4;
		public Color PointColor = Color.Red;
		//标注
		public bool IsUseScaleFontSize = false;
		//多段线
		public Color PolylineColor = Color.Green;
		/// <summary>
		/// Polylines default to green at width 1, and polygon outlines to blue at width 1.
		/// </summary>
		public int PolylineWidth = 1;
		//多边形
		public Color PolygonOutLineColor = Color.Blue;
		public int PolygonOutLineWidth = 1;
		public Color PolygonFillColor = Color.Empty; //不填充
		
		public double AnnoRefreshScale = 1000.0;
	}
}
