using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 名称是否显示
    /// </summary>
    public enum DisplayRule
    {
        Hide = 0,
        Show = 1
    }

    /// <summary>
    /// 实时显示用的多边形 (顶点列表, 四个顶点成一个四边形)
    /// </summary>
    public class CPolyLine
    {
        public List<PointF> VertexList { get; } = new List<PointF>();
    }

    /// <summary>
    /// 实时显示用的文字
    /// </summary>
    public class CText
    {
        public PointF CenterPt { get; set; }
        public Color TxtColor { get; set; } = Color.White;
        public string TxtText { get; set; } = string.Empty;
    }

    /// <summary>
    /// GraphicDisplayControl 读取的显示属性 (颜色, 名称, 旋转角, 方向), 挂在几何对象上
    /// </summary>
    public static class DisplayAttributeExtensions
    {
        private class DisplayAttr
        {
            public Color LineColor = Color.White;
            public Color FillColor = Color.Transparent;
            public string Name = string.Empty;
            public DisplayRule ShowName = DisplayRule.Hide;
            public double Angle;
            public int Direction = 1;
        }

        private static readonly ConditionalWeakTable<object, DisplayAttr> attrs = new ConditionalWeakTable<object, DisplayAttr>();

        private static DisplayAttr Of(object o) => attrs.GetOrCreateValue(o);

        extension(IGeometry g)
        {
            public Color LineColor { get => Of(g).LineColor; set => Of(g).LineColor = value; }
            public Color FillColor { get => Of(g).FillColor; set => Of(g).FillColor = value; }
            public string Name { get => Of(g).Name; set => Of(g).Name = value; }
            public DisplayRule ShowName { get => Of(g).ShowName; set => Of(g).ShowName = value; }
            /// <summary>绘制时绕中心的旋转角 (度)</summary>
            public double Angle { get => Of(g).Angle; set => Of(g).Angle = value; }
        }

        extension(CPolyLine g)
        {
            public Color FillColor { get => Of(g).FillColor; set => Of(g).FillColor = value; }
            public string Name { get => Of(g).Name; set => Of(g).Name = value; }
            public DisplayRule ShowName { get => Of(g).ShowName; set => Of(g).ShowName = value; }
        }

        extension(CCircle c)
        {
            public PointF CenterPt => new PointF((float)c.Center.X, (float)c.Center.Y);
        }

        extension(CArc a)
        {
            public PointF CenterPt => new PointF((float)a.Center.X, (float)a.Center.Y);
            /// <summary>1 逆时针, 其它为顺时针</summary>
            public int Direction { get => Of(a).Direction; set => Of(a).Direction = value; }
            /// <summary>角度的单位换算系数 (角度值除以它得到度)</summary>
            public double ArchRadius => 1.0;
            public double RightBeginAngle => QuadrantPart(a, 0).Item1;
            public double RightEndAngle => QuadrantPart(a, 0).Item2;
            public double TopBeginAngle => QuadrantPart(a, 90).Item1;
            public double TopEndAngle => QuadrantPart(a, 90).Item2;
            public double LeftBeginAngle => QuadrantPart(a, 180).Item1;
            public double LeftEndAngle => QuadrantPart(a, 180).Item2;
            public double BottomBeginAngle => QuadrantPart(a, 270).Item1;
            public double BottomEndAngle => QuadrantPart(a, 270).Item2;
        }

        /// <summary>
        /// 圆弧落在 [q, q+90] 象限内的那一段 (度); 不在该象限时起止都为 q
        /// </summary>
        private static Tuple<double, double> QuadrantPart(CArc a, double q)
        {
            double s = ((a.StartAngle % 360) + 360) % 360;
            double e = ((a.EndAngle % 360) + 360) % 360;
            if (e <= s) e += 360;
            foreach (var shift in new[] { 0.0, 360.0 })
            {
                double lo = Math.Max(s, q + shift), hi = Math.Min(e, q + 90 + shift);
                if (lo < hi)
                    return Tuple.Create(lo - shift, hi - shift);
            }
            return Tuple.Create(q, q);
        }

        extension(CLwPolyLine l)
        {
            /// <summary>顶点 (平面坐标)</summary>
            public List<PointF> VertexList => GeoPoints.Of(l).Select(p => new PointF((float)p.X, (float)p.Y)).ToList();
        }

        extension(CRectangle r)
        {
            public PointF Vertex1 => new PointF((float)r.LowLeft.X, (float)r.LowLeft.Y);
            public PointF Vertex2 => new PointF((float)r.LowRight.X, (float)r.LowRight.Y);
            public PointF Vertex3 => new PointF((float)r.UpRight.X, (float)r.UpRight.Y);
            public PointF Vertex4 => new PointF((float)r.UpLeft.X, (float)r.UpLeft.Y);
        }
    }
}
