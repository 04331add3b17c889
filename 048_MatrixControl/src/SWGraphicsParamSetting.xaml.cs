using System.Windows;

namespace MatrixControl
{
    /// <summary>
    /// The lead-in/lead-out parameter dialog that ShowGraphicsConversion opens for GenNcAlgoType 0: it edits the
    /// feed length, retreat length and largest tool radius, and raises SolidWoodParamChanged on OK.
    /// </summary>
    public partial class SWGraphicsParamSetting : Window
    {
        public SWGraphicsParamSetting(float feedLen, float retreatLen, float maxToolRadius, double width)
        {
            InitializeComponent();
            FeedLen = feedLen;
            RetreatLen = retreatLen;
            MaxToolRadius = maxToolRadius;
            this.stackPanelParam.DataContext = this;
        }

        public delegate void SolidWoodParamChangedHandler();
        public event SolidWoodParamChangedHandler SolidWoodParamChanged;

        public float FeedLen { get; set; }
        public float RetreatLen { get; set; }
        public float MaxToolRadius { get; set; }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            if (SolidWoodParamChanged != null)
                SolidWoodParamChanged();
            Close();
        }
    }
}
