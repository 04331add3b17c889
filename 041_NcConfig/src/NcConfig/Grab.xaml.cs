/*
 * Code-behind for the grab settings control: it binds to the shared GrabViewModel singleton before
 * building the XAML, and its button saves through that instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace NcConfig
{
    /// <summary>
    /// Interaction logic for Grab.xaml
    /// </summary>
    public partial class Grab : UserControl
    {
        public Grab()
        {
            DataContext =GrabViewModel.Instance;
            InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            GrabViewModel.Instance.Save();
        }
    }
}
