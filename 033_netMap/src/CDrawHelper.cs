using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 绘制助手类
    /// </summary>
    internal class CDrawHelper
    {
        private readonly IxneNia map;

        public CDrawHelper(IxneNia map)
        {
            this.map = map;
        }

        /// <summary>
        /// 画地图: 背景, 网格, 原点坐标, 可见图层上的要素 (图层颜色; 选中的要素为虚线)
        /// </summary>
        public void DrawMap(Graphics g, int width, int height)
        {
            // The clear comes first because everything else paints over it.
            g.Clear(map.MapBackColor);
            if (map.ShowNetGrid)
                DrawNetGrid(g, width, height);
            if (map.ShowOriginAxies)
            {
                var o = map.WorldToScreen(netDxf.Vector3.Zero);
                using (var pen = new Pen(map.OriginAxiesColor))
                {
                    // Screen Y grows downward, so the Y axis is drawn towards o.Y - 30 to point
                    // up. Both axes are 30 pixels long.
                    g.DrawLine(pen, o.X, o.Y, o.X + 30, o.Y);
                    g.DrawLine(pen, o.X, o.Y, o.X, o.Y - 30);
                }
            }
            foreach (var f in map.VisibleFeatures())
            {
                // NaN points are dropped. A shape left with one point is drawn as a 4-pixel
                // circle, because DrawLines needs at least two points.
                var pts = GeoPoints.Of(f.Shape).Where(p => !double.IsNaN(p.X) && !double.IsNaN(p.Y)).Select(map.WorldToScreen).ToArray();
                if (pts.Length == 0)
                    continue;
                int li = f.Shape.LayerIndex;
                // A layer index outside Layers falls back to white.
                Color color = li >= 0 && li < map.Layers.Count ? map.Layers[li].Color : Color.White;
                using (var pen = new Pen(color, 1f))
                {
                    if (f.IsSelected || f.IsDashedLine)
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    if (pts.Length == 1)
                        g.DrawEllipse(pen, pts[0].X - 2, pts[0].Y - 2, 4, 4);
                    else
                        g.DrawLines(pen, pts);
                }
            }
        }

        /// <summary>
        /// 网格: 每 100 像素左右一条, 间距取 1, 2, 5 乘 10 的幂的图面长度
        /// </summary>
        private void DrawNetGrid(Graphics g, int width, int height)
        {
            double step = NiceStep(map.Zoom * 100);
            // The bottom-left screen corner is (0, height), since the view Y axis is flipped
            // against screen Y.
            var lowLeft = map.ScreenToView(new PointF(0, height));
            var upRight = map.ScreenToView(new PointF(width, 0));
            using (var pen = new Pen(map.NetGridColor))
            {
                // Starting at Ceiling(lo / step) * step puts lines on exact multiples of step. For
                // example, lo = -130 and step = 50 gives a first line at -100.
                for (double x = Math.Ceiling(lowLeft.X / step) * step; x <= upRight.X; x += step)
                {
                    float sx = map.ViewToScreen(new PointF((float)x, 0)).X;
                    g.DrawLine(pen, sx, 0, sx, height);
                }
                for (double y = Math.Ceiling(lowLeft.Y / step) * step; y <= upRight.Y; y += step)
                {
                    float sy = map.ViewToScreen(new PointF(0, (float)y)).Y;
                    g.DrawLine(pen, 0, sy, width, sy);
                }
            }
        }

        /// <summary>
        /// For example, 340 gives p = 100 and m = 3.4, so the step is 200. 0.07 gives p = 0.01 and
        /// m = 7, so the step is 0.05. A zero, NaN or infinite input returns 1 so the drawing loops
        /// still advance.
        /// </summary>
        private static double NiceStep(double raw)
        {
            if (raw <= 0 || double.IsNaN(raw) || double.IsInfinity(raw))
                return 1;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double m = raw / p;
            return (m < 1.5 ? 1 : m < 3.5 ? 2 : m < 7.5 ? 5 : 10) * p;
        }

        /// <summary>
        /// 标尺: 背景与刻度 (每个网格间距一个长刻度并标数值)
        /// </summary>
        public void DrawRuler(Graphics g, Control ruler, bool horizontal)
        {
            // A zero-alpha colour counts as unset and falls back to a default. The same rule
            // applies to the scale colour.
            g.Clear(map.RulerBackColor.A == 0 ? SystemColors.Control : map.RulerBackColor);
            double step = NiceStep(map.Zoom * 100);
            var canvas = map.CanvasSize;
            // The range comes from the canvas, not the ruler control, so ticks line up with the
            // grid lines drawn on the map.
            var from = map.ScreenToView(new PointF(0, canvas.Height));
            var to = map.ScreenToView(new PointF(canvas.Width, 0));
            double lo = horizontal ? from.X : from.Y, hi = horizontal ? to.X : to.Y;
            using (var pen = new Pen(map.RulerScaleColor.A == 0 ? Color.Black : map.RulerScaleColor))
            using (var font = new Font(FontFamily.GenericSansSerif, 6f))
            using (var brush = new SolidBrush(pen.Color))
            {
                for (double v = Math.Ceiling(lo / step) * step; v <= hi; v += step)
                {
                    var s = map.ViewToScreen(horizontal ? new PointF((float)v, 0) : new PointF(0, (float)v));
                    if (horizontal)
                    {
                        g.DrawLine(pen, s.X, ruler.Height / 2f, s.X, ruler.Height);
                        // Labels show at most two decimals.
                        g.DrawString(v.ToString("0.##"), font, brush, s.X + 1, 0);
                    }
                    else
                    {
                        g.DrawLine(pen, ruler.Width / 2f, s.Y, ruler.Width, s.Y);
                        g.DrawString(v.ToString("0.##"), font, brush, 0, s.Y + 1);
                    }
                }
            }
        }
    }
}
