using System.Windows.Controls;

namespace DravaVik.Addin.View
{
    /// <summary>
    /// DravaVikUseCasesView.xaml 的交互逻辑
    /// </summary>
    public partial class DravaVikUseCasesView : UserControl
    {
        public DravaVikUseCasesView()
        {
            // Layout and bindings live entirely in the XAML.
            InitializeComponent();
        }
    }
}
