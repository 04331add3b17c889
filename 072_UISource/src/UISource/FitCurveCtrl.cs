using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace UISource
{
    /// <summary>
    /// Draws the sample points of a mapping curve over the control, scaled so that the points'
    /// range fills it (speed to the right, power up), joined by straight segments; the selected
    /// point is marked. StrikeRender repaints it.
    /// </summary>
    public class FitCurveCtrl : FrameworkElement
    {
        public SampleData SampleData { get; set; }

        public Brush Stroke { get; set; } = Brushes.SteelBlue;

        public void StrikeRender()
        {
            if (Application.Current == null) return;
            Application.Current.Dispatcher.Invoke(InvalidateVisual);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (SampleData == null || SampleData.PointList == null || SampleData.PointList.Count == 0)
                return;
            var points = SampleData.PointList.ToList();
            double maxX = Math.Max(points.Max(p => p.X), 1e-9);
            double maxY = Math.Max(points.Max(p => p.Y), 1e-9);
            Func<Point, Point> toView = p => new Point(p.X / maxX * ActualWidth, ActualHeight - p.Y / maxY * ActualHeight);
            var pen = new Pen(Stroke, 1.5);
            for (int i = 1; i < points.Count; i++)
                drawingContext.DrawLine(pen, toView(points[i - 1]), toView(points[i]));
            for (int i = 0; i < points.Count; i++)
                drawingContext.DrawEllipse(i == SampleData.SelectedIndex ? Brushes.OrangeRed : Stroke, null, toView(points[i]), 3, 3);
        }
    }

    /// <summary>
    /// The editing layer over a curve: a click selects the nearest sample point, and the curve
    /// is asked to repaint through RepaintCurveHandler.
    /// </summary>
    public class FitOperatorCtrl : FrameworkElement
    {
        public event Action RepaintCurveHandler;

        public SampleData SampleData { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Transparent background so the layer receives the mouse over its whole area.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, ActualWidth, ActualHeight));
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (SampleData == null || SampleData.PointList == null || SampleData.PointList.Count == 0)
                return;
            var points = SampleData.PointList.ToList();
            double maxX = Math.Max(points.Max(p => p.X), 1e-9);
            double maxY = Math.Max(points.Max(p => p.Y), 1e-9);
            var at = e.GetPosition(this);
            int nearest = 0;
            double best = double.MaxValue;
            for (int i = 0; i < points.Count; i++)
            {
                var v = new Point(points[i].X / maxX * ActualWidth, ActualHeight - points[i].Y / maxY * ActualHeight);
                double d = (v - at).LengthSquared;
                if (d < best)
                {
                    best = d;
                    nearest = i;
                }
            }
            SampleData.SelectedIndex = nearest;
            RepaintCurveHandler?.Invoke();
        }
    }

    /// <summary>The scale beside the preview of the mapping curves.</summary>
    public class FitPreviewScaleCtrl : FitScaleCtrl
    {
    }
}
