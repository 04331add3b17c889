/*
 * Draws a polar error plot: each Source entry maps an angle in radians to an error, which is
 * scaled and added to a fixed base radius, and the points are joined into the templated error
 * polygon. SizeChanged derives the base radius, the pixels per resolution step and the origin from
 * the PART_View width and height, so plotting needs the template applied and a size pass first.
 * Source or Resolution changes redraw the plot, and ResolutionString carries a localized label of
 * the resolution in the current unit system.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Obledex.Phoenix.Framework;
using ICSharpCode.Core;

namespace NcTune.QEC
{
    [TemplatePart(Name = "PART_View", Type = typeof(Canvas))]
    [TemplatePart(Name = "PART_Error", Type = typeof(Canvas))]
    public class QECErrView : Control
    {
        private const string UM_UNIT_STR = "um";

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Dictionary<double, double>), typeof(QECErrView),
            new UIPropertyMetadata(null, new PropertyChangedCallback(Source_PropertyChangedCallback)));

        /// <summary>
        /// Defaults to 2.5 um converted by UnitService.MetricToSLU.
        /// </summary>
        public static readonly DependencyProperty ResolutionProperty = DependencyProperty.Register("Resolution", typeof(double), typeof(QECErrView),
           new UIPropertyMetadata(UnitService.MetricToSLU(2.5, UM_UNIT_STR), new PropertyChangedCallback(Resolution_PropertyChangedCallback)));

        public static readonly DependencyProperty ResolutionForegroundProperty = DependencyProperty.Register("ResolutionForeground", typeof(Brush), typeof(QECErrView), new PropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty ErrorForegroundProperty = DependencyProperty.Register("ErrorForeground", typeof(Brush), typeof(QECErrView), new PropertyMetadata(Brushes.Red));

        public static readonly DependencyProperty ResolutionStringProperty = DependencyProperty.Register("ResolutionString", typeof(string), typeof(QECErrView));

        #region Partials
        private Canvas partView;
        private Polygon partError;
        #endregion

        #region Vars
        /// <summary>
        /// 实际显示半径，Cnc坐标系;
        /// </summary>
        private double actualRadius;

        /// <summary>
        /// 实际显示原点，Cnc坐标系；
        /// </summary>
        private double actualX0;
        /// <summary>
        /// 实际显示原点，Cnc坐标系；
        /// </summary>
        private double actualY0;

        /// <summary>
        /// 实际单位长度，Cnc坐标系；
        /// </summary>
        private double actualResolution;
        /// <summary>
        /// 实际单位长度与分辨率之比。
        /// </summary>
        private double ActualResolutionRadio
        {
            // Returns 0 for a zero Resolution so the division never runs; every error then plots
            // on the bare base radius.
            get
            {
                if (Resolution == 0) { return 0; }
                return 0.5 / Resolution;
            }
        }
        #endregion

        //Angle 角度值
        //Error 全部的误差
        private Point GetPoint(double angle, double error)
        {
            // With the ratio expanded this is actualRadius + error * actualResolution /
            // Resolution: at width 400 the radius is 120 and a step is 10 px, so an error of two
            // Resolutions lands at 140 px.
            var xLength = actualRadius + error / 0.5 * actualResolution * ActualResolutionRadio;
            var x = actualX0 + xLength * Math.Cos(angle);
            var y = actualY0 + xLength * Math.Sin(angle);

            // Flips y to screen direction; with actualY0 = H/2 + 30 the result is H/2 -
            // r*sin(angle), so the two 30 offsets cancel and positive angles go upward.
            y = partView.ActualHeight - y + 30;
            return new Point(x, y);
        }

        public QECErrView()
        {
            this.SizeChanged += QECErrView_SizeChanged;
        }

        private void QECErrView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skips until OnApplyTemplate has found both parts; before the first pass the geometry
            // fields stay zero.
            if (partView == null || partError == null) { return; }
            // Scaled to a 400-wide reference: base radius 120 and 10 pixels per resolution step at
            // that width.
            actualRadius = 120 * partView.ActualWidth / 400;
            actualResolution = partView.ActualWidth * 10 / 400;
            actualX0 = partView.ActualWidth / 2;
            actualY0 = partView.ActualHeight / 2 + 30;

            UpdateView(Source);
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            int roundIndex = 1;

            // Shows Resolution with one decimal when UnitSystem is 0 and two otherwise, followed
            // by the converted unit name.
            ResolutionString = string.Format(ResourceService.GetString("NcTune.QEC.Resolution"), Resolution.ToString("f" + (UnitService.UnitSystem == 0 ? roundIndex : (roundIndex + 1)).ToString()), UnitService.MetricToSLU_Unit(UM_UNIT_STR));
        }

        public override void OnApplyTemplate()
        {
            // The callbacks and SizeChanged stay idle until these lookups succeed.
            this.partView = this.Template.FindName("PART_View", this) as Canvas;
            this.partError = this.Template.FindName("PART_Error", this) as Polygon;
            base.OnApplyTemplate();
        }


        public Dictionary<double, double> Source
        {
            get { return (Dictionary<double, double>)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void Source_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var errView = d as QECErrView;
            // Ignores changes that arrive before the template is applied; the first SizeChanged
            // then draws the current Source.
            if (errView.partError == null) { return; }
            if (e.NewValue == null) { return; }
            var newSource = e.NewValue as Dictionary<double, double>;
            if (newSource == null) { return; }
            errView.UpdateView(newSource);
        }

        private void UpdateView(Dictionary<double, double> dic)
        {
            if (dic == null) { return; }
            // A fresh collection each time, so the polygon is fully replaced; points connect in
            // dictionary enumeration order.
            PointCollection points = new PointCollection();
            foreach (var item in dic)
            {
                var _point = GetPoint(item.Key, item.Value);
                points.Add(_point);
            }
            partError.Points = points;
        }

        public double Resolution
        {
            get { return (double)GetValue(ResolutionProperty); }
            set { SetValue(ResolutionProperty, value); }
        }

        private static void Resolution_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var errView = d as QECErrView;
            // Returns without refreshing ResolutionString when the template or Source is missing,
            // so the label then keeps its earlier text.
            if (errView.partError == null) { return; }
            if (errView.Source == null) { return; }
            int roundIndex = 1;

            // Same formatting as OnInitialized, but from the new value.
            errView.ResolutionString = string.Format(ResourceService.GetString("NcTune.QEC.Resolution"), ((double)e.NewValue).ToString("f" + (UnitService.UnitSystem == 0 ? roundIndex : (roundIndex + 1)).ToString()), UnitService.MetricToSLU_Unit(UM_UNIT_STR));

            errView.UpdateView(errView.Source);
        }

        public Brush ResolutionForeground
        {
            get { return (Brush)GetValue(ResolutionForegroundProperty); }
            set { SetValue(ResolutionForegroundProperty, value); }
        }

        public Brush ErrorForeground
        {
            get { return (Brush)GetValue(ErrorForegroundProperty); }
            set { SetValue(ErrorForegroundProperty, value); }
        }

        public string ResolutionString
        {
            get { return (string)GetValue(ResolutionStringProperty); }
            set { SetValue(ResolutionStringProperty, value); }
        }
    }
}
