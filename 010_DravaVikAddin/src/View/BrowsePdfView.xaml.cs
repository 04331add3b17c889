using System.Windows.Controls;

namespace DravaVik.Addin.View
{
    /// <summary>
    /// BrowsePdfView.xaml 的交互逻辑
    /// </summary>
    public partial class BrowsePdfView : UserControl
    {
        public BrowsePdfView()
        {
            // All layout and bindings are in the XAML; nothing else happens here.
            InitializeComponent();
        }
    }
}
