/*
 * Draws a labelled scale axis with an arrowhead, a unit caption, value labels and dashed grid
 * marks. It lays the axis out vertically when the control is at least as tall as it is wide, and
 * horizontally otherwise. Only ScaleMarkLen redraws the control when it changes. After setting
 * MaxValue, MinValue, ScaleUnitName or UnitDirect, a caller must call StrikeRender. OnRender works
 * out every position from RenderSize on each pass, and in vertical mode it writes Width back so
 * the control fits its widest text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UISource
{
    public class FitScaleCtrl : Control
    {
        #region 属性
        public double MaxValue { get; set; } = 100;
        public Visibility GridVisible { get; set; }
        public double MinValue { get; set; }
        public string ScaleUnitName { get; set; }
        public int UnitDirect { get; set; }//  0.横向，1.纵向

        /// <summary>
        /// Changing this length goes through PropertyChanged and redraws. The default is 0, which
        /// gives zero-length grid marks.
        /// </summary>
        public static readonly DependencyProperty ScaleMarkLenProperty = DependencyProperty.Register("ScaleMarkLen", typeof(double), typeof(FitScaleCtrl), new PropertyMetadata(0.0d, PropertyChanged));

        public double ScaleMarkLen
        {
            get { return (double)GetValue(ScaleMarkLenProperty); }
            set { SetValue(ScaleMarkLenProperty, value); }
        }

        /// <summary>
        /// Does nothing when there is no Application. Otherwise it runs InvalidateVisual
        /// synchronously on the application's dispatcher, so callers on other threads wait until
        /// the invalidation is done.
        /// </summary>
        public void StrikeRender()
        {
            if (Application.Current == null) return;
            Application.Current.Dispatcher.Invoke(InvalidateVisual);
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as FitScaleCtrl;
            if (obj == null)
                return;
            obj.StrikeRender();
        }

        public SolidColorBrush Color
        {
            get { return (SolidColorBrush)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public SolidColorBrush DashedColor
        {
            get { return (SolidColorBrush)GetValue(DashedColorProperty); }
            set { SetValue(DashedColorProperty, value); }
        }


        #endregion

        public FitScaleCtrl()
        {
        }

        #region 属性

        /// <summary>
        /// These are registered with no default and no change callback, so setting them does not
        /// redraw by itself. A null brush falls back to black (solid) or light gray (dashed) in
        /// OnRender.
        /// </summary>
        private static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(SolidColorBrush), typeof(FitScaleCtrl));

        private static readonly DependencyProperty DashedColorProperty = DependencyProperty.Register("DashedColor", typeof(SolidColorBrush), typeof(FitScaleCtrl));

        private readonly Typeface typeface = new Typeface("新宋体");

        private readonly double fontSize = 13;
        #endregion

        protected override void OnRender(DrawingContext drawingContext)
        {
            double textWidth = 0;
            var solidPen = Color == null ? new Pen(Brushes.Black, 1) : new Pen(Color, 1);
            var dashedPen = DashedColor == null ? new Pen(Brushes.LightGray, 1) : new Pen(DashedColor, 1);
            // Dashes are 2 units drawn and 4 units skipped, starting 1 unit into the pattern.
            dashedPen.DashStyle = new DashStyle(new List<double> { 2, 4 }, 1);

            var rendersize = RenderSize;
            double renderWidth = rendersize.Width;
            double renderHeight = rendersize.Height;
            double tempWidth = renderWidth;
            Point point = new Point(0, 0);
            // A square size counts as vertical. The axis length then comes from the height, and
            // the bottom-right corner is handed to ExtendPoint as the reference point.
            bool hasVerticalAxis = renderHeight >= renderWidth; //垂直轴

            if (hasVerticalAxis)
            {
                tempWidth = renderHeight;
                point = new Point(renderWidth, renderHeight);
            }

            // The cast happens before the integer division. For an axis 420 long, (420 - 20) / 20
            // gives a gap of 20, so the 21 ticks span 400.
            int gap = (int)((tempWidth - 20)) / 20;

            // Positions here are distance along the axis (X) and offset across it (Y). ExtendPoint
            // gets the orientation and reference point and turns them into drawing points with
            // ToPoint.
            var pointStart = new ExtendPoint(0, 0, hasVerticalAxis, point);
            var pointMark = new ExtendPoint(tempWidth, 0, hasVerticalAxis, point);

            //画一级线段
            drawingContext.DrawLine(solidPen, pointStart.ToPoint(), pointMark.ToPoint());

            // 画箭头
            ExtendPoint excursionpointMark = new ExtendPoint(pointMark);
            // The arrowhead is two strokes running from the tip back 4 units, one to each side.
            // The second stroke leaves this point at (tip - 4, +4), and the caption is placed from
            // there.
            excursionpointMark.X -= 4;
            excursionpointMark.Y -= 4;
            drawingContext.DrawLine(solidPen, pointMark.ToPoint(), excursionpointMark.ToPoint());
            excursionpointMark.Y += 8;
            drawingContext.DrawLine(solidPen, pointMark.ToPoint(), excursionpointMark.ToPoint());

            // FormattedText rejects null text, so an unset ScaleUnitName is drawn as empty text.
            FormattedText formattedUnitText = new FormattedText(ScaleUnitName ?? string.Empty, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, solidPen.Brush);

            if (hasVerticalAxis)
            {
                if (UnitDirect == 0)
                {
                    excursionpointMark.X += formattedUnitText.Width / 2 + 8;
                    excursionpointMark.Y += formattedUnitText.Width + 2;
                }
                else
                {
                    excursionpointMark.X += formattedUnitText.Height / 2 + 18;
                    excursionpointMark.Y += formattedUnitText.Width / 2 - 4;
                }
                textWidth = formattedUnitText.Width + 5;
            }
            else
            {
                excursionpointMark.Y += 8;
                // With the earlier -4, this puts the caption's left edge at the tip minus the
                // caption width, 12 units across from the axis.
                excursionpointMark.X -= formattedUnitText.Width - 4;
            }
            drawingContext.DrawText(formattedUnitText, excursionpointMark.ToPoint());

            ExtendPoint newpointStart = new ExtendPoint(pointStart);
            ExtendPoint oldpointStart = new ExtendPoint(pointStart);
            // Grid marks run from each tick to a point ScaleMarkLen to the other side of the axis
            // line.
            newpointStart.Y -= ScaleMarkLen;

            // With MinValue 0 and MaxValue 100, each step is 5, so the labels on even ticks read
            // 0, 10, 20 and so on up to 100.
            double diffValue = (MaxValue - MinValue) / 20;
            for (int index = 0; index <= 20; index++)
            {
                newpointStart.X = oldpointStart.X;
                if (index % 2 == 0)
                {
                    double dTextPreFix = MinValue + index * diffValue;
                    FormattedText formattedText = new FormattedText(dTextPreFix.ToString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, solidPen.Brush);
                    Point textStart = oldpointStart.ToPoint();
                    textStart.X -= formattedText.Width / 2;

                    if (hasVerticalAxis)
                    {
                        // Keeps the widest label plus 2 in textWidth. This also competes with the
                        // unit caption width plus 5, and the result becomes Width at the end.
                        int tempTextWidth = (int)(formattedText.Width + 2);

                        if (tempTextWidth > textWidth)
                            textWidth = tempTextWidth;
                        if (UnitDirect == 0)
                        {
                            textStart.X -= formattedText.Width / 2;
                            textStart.Y -= formattedText.Height / 2;
                            textStart.X -= 2;
                        }
                        else
                        {
                            textStart.Y -= formattedText.Height / 2;
                            textStart.X += 11;
                        }
                    }
                    else
                    {
                        if (index == 0)
                            textStart.X -= formattedText.Width / 4;
                    }
                    // In vertical mode a label of 0 at the origin is skipped.
                    if (!(index == 0 && hasVerticalAxis && MinValue.Equals(0)))
                        drawingContext.DrawText(formattedText, textStart);
                }

                var pixelPointNew = oldpointStart.ToPoint();
                var pixelPointMarkNew = newpointStart.ToPoint();
                // Dashed marks appear only on even ticks after the first, which makes 10 marks.
                if (index != 0 && index % 2 == 0)
                    drawingContext.DrawLine(dashedPen, pixelPointMarkNew, pixelPointNew);

                // Ticks advance by the whole-number gap, so the last one can fall short of the
                // arrow tip.
                oldpointStart.X += gap;
            }

            if (hasVerticalAxis)
            {
                // Assigning Width here sizes the vertical scale to its text, and WPF then lays the
                // control out again.
                Width = textWidth;
            }

            base.OnRender(drawingContext);
        }
    }
}
