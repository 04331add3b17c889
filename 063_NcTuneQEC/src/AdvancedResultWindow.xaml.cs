/*
 * Dialog that shows the given InnerQECDebugViewModel through data binding, set as DataContext
 * after InitializeComponent; its button handler simply closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace NcTune.QEC
{
    /// <summary>
    /// AdvancedResultWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedResultWindow : Window
    {
        public AdvancedResultWindow(InnerQECDebugViewModel innerQECDebugViewModel)
        {
            InitializeComponent();
            this.DataContext = innerQECDebugViewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
             this.Close();
        }
    }
}
