using System;
using System.Windows;
using System.Windows.Controls;

namespace MatrixControl
{
    /// <summary>
    /// The modeless conversion window that ShowGraphicsConversion opens for GenNcAlgoType 1: it edits the
    /// solid-wood width and lead parameters (SolidWoodParamChanged) and walks the map through the origin and
    /// path steps (SolidWoodCuttingModeChanged with CurSWOperateStepFlag).
    /// </summary>
    public partial class SWGraphicsConversion : Window
    {
        /// <summary>
        /// The four values are set before DataContext is assigned because these properties raise no
        /// change notification. Bindings only see what is there when the context is set.
        /// </summary>
        public SWGraphicsConversion(float feedLen, float retreatLen, float maxToolRadius, double solidWoodWidth)
        {
            InitializeComponent();
            FeedLen = feedLen;
            RetreatLen = retreatLen;
            MaxToolRadius = maxToolRadius;
            SolidWoodWidth = solidWoodWidth;
            this.stackPanelParam.DataContext = this;
        }

        public delegate void SolidWoodParamChangedHandler();
        public event SolidWoodParamChangedHandler SolidWoodParamChanged;

        public delegate void SolidWoodCuttingModeChangedHandler();
        public event SolidWoodCuttingModeChangedHandler SolidWoodCuttingModeChanged;

        public double SolidWoodWidth { get; set; }
        public float FeedLen { get; set; }
        public float RetreatLen { get; set; }
        public float MaxToolRadius { get; set; }

        public SWOperateStepFlags CurSWOperateStepFlag { get; private set; }

        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            if (SolidWoodParamChanged != null)
                SolidWoodParamChanged();
        }

        private void BtnStep_Click(object sender, RoutedEventArgs e)
        {
            // Each step button's Tag must name an SWOperateStepFlags member exactly. Any other
            // text makes Enum.Parse throw before the event is raised.
            CurSWOperateStepFlag = (SWOperateStepFlags)Enum.Parse(typeof(SWOperateStepFlags), (string)((Button)sender).Tag);
            if (SolidWoodCuttingModeChanged != null)
                SolidWoodCuttingModeChanged();
            // The event is raised before Close, so handlers still see the window open with
            // CurSWOperateStepFlag set to Exit.
            if (CurSWOperateStepFlag == SWOperateStepFlags.Exit)
                Close();
        }
    }
}
