using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ProcessStatistic
{
    /// <summary>
    /// 产能统计图: one series per ChartItem.Desc over the x range xMin..xMax, drawn as columns side by
    /// side (Column) or as lines (Line), each series scaled to its own maximum with its value written
    /// at the point; the legend names the series and their maxima.
    /// The chart is painted by the form itself.
    /// </summary>
    public class Form1 : Form
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick, Color.MediumPurple };
        private const int MARGIN_LEFT = 40;
        private const int MARGIN_RIGHT = 20;
        private const int MARGIN_TOP = 40;
        private const int MARGIN_BOTTOM = 30;

        private readonly List<IGrouping<string, ChartItem>> series;
        private readonly SeriesChartType chartType;
        private readonly int xMin;
        private readonly int xMax;

        public Form1(List<ChartItem> items, SeriesChartType chartType, int xMin, int xMax)
        {
            this.series = items.GroupBy(it => it.Desc).ToList();
            this.chartType = chartType;
            this.xMin = xMin;
            this.xMax = xMax;
            BackColor = Color.White;
            ClientSize = new Size(800, 450);
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle plot = new Rectangle(MARGIN_LEFT, MARGIN_TOP, ClientSize.Width - MARGIN_LEFT - MARGIN_RIGHT, ClientSize.Height - MARGIN_TOP - MARGIN_BOTTOM);
            if (plot.Width <= 0 || plot.Height <= 0 || xMax <= xMin)
            {
                return;
            }
            float slot = plot.Width / (float)(xMax - xMin);
            Func<double, float> xPos = x => plot.Left + (float)(x - xMin) * slot;

            using (Pen axisPen = new Pen(Color.Black))
            using (Pen gridPen = new Pen(Color.Gainsboro))
            using (Brush textBrush = new SolidBrush(Color.Black))
            {
                for (int x = xMin; x <= xMax; x++)
                {
                    float px = xPos(x);
                    g.DrawLine(gridPen, px, plot.Top, px, plot.Bottom);
                    string label = x.ToString();
                    SizeF size = g.MeasureString(label, Font);
                    g.DrawString(label, Font, textBrush, px - size.Width / 2, plot.Bottom + 4);
                }
                g.DrawLine(axisPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                g.DrawLine(axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);

                float legendX = plot.Left;
                for (int s = 0; s < series.Count; s++)
                {
                    Color color = Palette[s % Palette.Length];
                    double max = series[s].Max(it => it.yValue);
                    double scale = max > 0 ? plot.Height / max : 0;
                    using (Brush brush = new SolidBrush(color))
                    using (Pen pen = new Pen(color, 2))
                    {
                        string legend = string.Format("{0} (max {1:0.###})", series[s].Key, max);
                        g.FillRectangle(brush, legendX, 12, 12, 12);
                        g.DrawString(legend, Font, textBrush, legendX + 16, 10);
                        legendX += 16 + g.MeasureString(legend, Font).Width + 20;

                        List<PointF> points = new List<PointF>();
                        foreach (ChartItem item in series[s].Where(it => it.xValue >= xMin && it.xValue <= xMax))
                        {
                            float height = (float)(item.yValue * scale);
                            if (chartType == SeriesChartType.Line)
                            {
                                points.Add(new PointF(xPos(item.xValue), plot.Bottom - height));
                            }
                            else
                            {
                                float width = slot * 0.8f / series.Count;
                                float left = xPos(item.xValue) - slot * 0.4f + s * width;
                                g.FillRectangle(brush, left, plot.Bottom - height, width, height);
                            }
                            if (item.yValue > 0)
                            {
                                g.DrawString(item.yValue.ToString("0.###"), Font, brush, xPos(item.xValue) - slot * 0.4f + s * slot * 0.8f / series.Count, plot.Bottom - height - 14);
                            }
                        }
                        if (points.Count > 1)
                        {
                            g.DrawLines(pen, points.ToArray());
                        }
                    }
                }
            }
        }
    }
}
