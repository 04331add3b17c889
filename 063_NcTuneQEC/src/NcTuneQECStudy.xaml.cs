/*
 * Hosts the QEC study view, whose DataContext follows a QECStudyViewModel's own DataContext
 * property, and tells that inner view model whether text-box validation has cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.Framework;
using ICSharpCode.Core;
using Obledex.Phoenix.LogService;
using MessageBox = System.Windows.MessageBox;
using NcTune.Delegate;

namespace NcTune.QEC
{
    /// <summary>
    /// NcTuneQECStudy.xaml 的交互逻辑
    /// </summary>
    public partial class NcTuneQECStudy : UserControl
    {
        public NcTuneQECStudy()
        {
            InitializeComponent();

            var viewModel = new QECStudyViewModel();
            // One-way binding, so a new DataContext on the view model replaces this control's
            // context, never the reverse.
            var be = new Binding()
            {
                Source = viewModel,
                Path = new PropertyPath("DataContext"),
                Mode = BindingMode.OneWay
            };
            this.SetBinding(FrameworkElement.DataContextProperty, be);
        }

        private void CommonTextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            var viewModel = this.DataContext as InnerQECStudyViewModel;
            // True only when an error was just removed and the sending box has none left; adding
            // an error always gives false.
            bool done = e.Action == System.Windows.Controls.ValidationErrorEventAction.Removed && Validation.GetErrors(sender as DependencyObject).Count == 0;
            viewModel.SetCheckTypeDone(done);
        }
    }
}
