/*
 * Detail window with one button whose click handler closes the window; the rest of its content
 * comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Startup
{
    /// <summary>
    /// LogDetail.xaml 的交互逻辑
    /// </summary>
    public partial class LogDetail : Window
    {
        public LogDetail()
        {
            InitializeComponent();
        }

        private void Button_Click( object sender, RoutedEventArgs e )
        {
            this.Close();
        }
    }
}
