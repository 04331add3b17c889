/*
 * Code-behind that binds the page to the shared SpeedAdjustViewModel and closes the owner window
 * on cancel without saving.
 */
using System.Windows.Controls;
using Obledex.Phoenix.Localization;


namespace UISource
{
    /// <summary>
    /// SpeedAdjustPage.xaml 的交互逻辑
    /// </summary>
    public partial class SpeedAdjustPage : UserControl
    {
        public SpeedAdjustPage()
        {
            InitializeComponent();
            this.DataContext = SpeedAdjustViewModel.Instance;
        }

        private void cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowHelper.GetOwnerWindow().Close();
        }
    }

    
}
