/*
 * Code-behind for the reset editor control. Its DataContext is the shared CustomResetViewModel
 * singleton, and combo-box selection changes are handed straight to that view model.
 */
using System.Windows;
using System.Windows.Controls;
using NcConfig.Controls;

namespace NcConfig
{
    /// <summary>
    /// Interaction logic for CustomReset.xaml
    /// </summary>
    public partial class CustomReset : UserControl
    {
        public CustomReset()
        {
            this.InitializeComponent();
            // Every instance binds to the same singleton, so several controls show and edit one
            // shared list.
            this.DataContext = CustomResetViewModel.Instance;           
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CustomResetViewModel.Instance.OnSelectionChanged(sender, e);
        }
    }
}
