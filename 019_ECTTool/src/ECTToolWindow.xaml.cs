using System.Windows;

namespace ECTTool
{
    /// <summary>The wizard window: device choice, PDO choice, preview (Finish exports) and the result.</summary>
    public partial class ECTToolWindow : Window
    {
        readonly ECTToolViewModel viewModel = new ECTToolViewModel();

        public ECTToolWindow()
        {
            DataContext = viewModel;
            InitializeComponent();
        }

        void WizardFinish(object sender, RoutedEventArgs e)
        {
            if (viewModel.CheckChoosenPDOCount())
                viewModel.Finish();
        }

        void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
