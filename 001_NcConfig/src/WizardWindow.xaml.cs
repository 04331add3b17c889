/*
 * Code-behind for the wizard dialog: it merges the image theme into application resources, binds a
 * WizardViewModel and forwards finish and close to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NcConfig.ViewModel;

namespace NcConfig
{
    /// <summary>
    ///     WizardWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WizardWindow
    {
        private readonly WizardViewModel viewModel = new WizardViewModel();

        public WizardWindow()
        {
            // Merged before InitializeComponent so that resources referenced by the XAML already
            // resolve.
            LoadResource();
            DataContext = viewModel;
            InitializeComponent();

            // Closing the window by any means cancels the view model, even after Finish.
            Closed += (s, r) =>
            {
                viewModel.Cancel();
            };
        }

        private void LoadResource()
        {
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("/BackupAndRecovery.AddIn;component/Themes/Obledex.Images.xaml", UriKind.RelativeOrAbsolute)
            });
        }

        private void WizardFinish(object sender, RoutedEventArgs e)
        {
            viewModel.Finish();
        }
    }
}
