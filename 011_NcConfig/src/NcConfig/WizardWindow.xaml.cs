/*
 * Code-behind of a wizard window that delegates to a WizardViewModel: the app path is applied once
 * the window loads, and WizardFinish completes the wizard only when the view model allows it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using NcConfig.ViewModel;

namespace NcConfig
{
    /// <summary>
    /// WizardWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WizardWindow : Window
    {
        WizardViewModel viewModel = new WizardViewModel();

        public WizardWindow()
        {
            // DataContext is set before InitializeComponent so XAML bindings resolve against the
            // view model from the start.
            DataContext = viewModel;
            InitializeComponent();

            this.Loaded += WizardWindow_Loaded;
        }

        private void WizardWindow_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.ApplyAppPath();
        }

        private void WizardFinish(object sender, RoutedEventArgs e)
        {
            if (viewModel.CanFinish())
            {
                viewModel.Finish();
            }
        }
    }

}
