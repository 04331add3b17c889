using System.Windows;
using System.Windows.Controls;

namespace ECTTool.Pages
{
    /// <summary>The second page: the Rx and Tx objects of each chosen device. Entering it builds the lists anew for the chosen devices.</summary>
    public partial class PdoSelectPage : UserControl
    {
        public PdoSelectPage()
        {
            InitializeComponent();
        }

        ECTToolViewModel ViewModel
        {
            get { return DataContext as ECTToolViewModel; }
        }

        void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel == null || !(bool)e.NewValue)
                return;
            ViewModel.Reset();
            ViewModel.RaisePropertyChanged("DevCmbBoxItems");
        }

        void DeviceBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel != null && DeviceBox.SelectedIndex >= 0)
                ViewModel.DevCmbBoxChangedCommand.Execute(null);
        }
    }
}
