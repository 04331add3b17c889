/*
 * Main window whose menu item opens a LogView window modally, so the click handler returns only
 * after that log window closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Startup
{
    /// <summary>
    /// Default.xaml 的交互逻辑
    /// </summary>
    public partial class Default : Window
    {
        public Default()
        {
            InitializeComponent();
        }
       
        private void MenuItem_Click( object sender, RoutedEventArgs e )
        {
            LogView logview = new LogView();
            logview.ShowDialog();
        }
    }
}
