/*
 * Hosts the port list with a new view model as its data context and ties that view model's
 * lifetime to the window containing the control. Loading starts once the control is loaded into a
 * window; closing that window first stops pending additions, then waits for the loader and clears
 * the list. While visible, the control refreshes every port's live values on each tick of the
 * application's major timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NcTune
{
    /// <summary>
    /// PortView.xaml 的交互逻辑
    /// </summary>
    public partial class PortView : UserControl
    {
        PortViewModel viewModel;

        public PortView()
        {
            viewModel = new PortViewModel();
            this.DataContext = viewModel;
            InitializeComponent();
            this.Loaded += PortView_Loaded;
        }

        Window window;
        private void PortView_Loaded(object sender, RoutedEventArgs e)
        {
            window = Window.GetWindow(this);
            if (window == null)
            {
                return;
            }
            // The owner window must be set before loading, because the view model posts its
            // collection updates through this window's dispatcher.
            viewModel.OwnerWindow = window;
            viewModel.InititePortCollection();
            window.Closing += (o, arg) => { viewModel.Terminate(); };//优化关闭速度
            // Removing before adding keeps a single Closed handler if Loaded fires more than once.
            window.Closed -= Window_Closed;
            window.Closed += Window_Closed;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            viewModel.UninitiatePortCollection();
            window.Closed -= Window_Closed;
        }

        private void View_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                Obledex.Phoenix.Framework.Runtime.Instance.Application.MajorTimer.Tick -= MajorTimer_Tick;
                Obledex.Phoenix.Framework.Runtime.Instance.Application.MajorTimer.Tick += MajorTimer_Tick;
            }
            else
            {
                Obledex.Phoenix.Framework.Runtime.Instance.Application.MajorTimer.Tick -= MajorTimer_Tick;
            }
        }

        private void MajorTimer_Tick(object sender, EventArgs e)
        {
            foreach (var item in viewModel.PortCollection)
            {
                item.UpdateChanged();
            }
        }
    }
}
