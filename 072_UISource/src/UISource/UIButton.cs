/*
 * A Button that takes its content, visibility and port-button flag from a UICommand when loaded.
 * On each idle tick of the application's major timer it queries the command and raises the
 * command's can-execute notification. The idle subscription is removed after the hosting window
 * closes. CanExecute and Executed match routed command handler signatures and forward to the
 * UICommand.
 */
using Obledex.Phoenix.Framework;
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.ComponentModel;

namespace UISource
{
    public class UIButton : Button
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(UIButton), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsPortButtonProperty = DependencyProperty.Register("IsPortButton", typeof(bool), typeof(UIButton), new UIPropertyMetadata(false));

        public UIButton()
        {
            Loaded += new RoutedEventHandler(LoadHandler);
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            if (Runtime.Instance != null && Runtime.Instance.Application != null)
            {
                // Removing before adding leaves at most one subscription of this handler.
                Runtime.Instance.Application.MajorTimer.IdleTick -= Idle_Tick;
                Runtime.Instance.Application.MajorTimer.IdleTick += Idle_Tick;
            }
        }

        public void LoadHandler(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                // Loaded can fire more than once, so removing first avoids duplicate Closed
                // handlers.
                window.Closed -= OnWindowClosed;
                window.Closed += OnWindowClosed;
            }
            if (this.Command == null)
                return;
            // This is a direct cast, so any command set on this button must be a UICommand.
            UICommand cmd = (UICommand)this.Command;
            this.Content = cmd.Text;
            // A command whose IsEmpty is true collapses the button.
            this.Visibility = cmd.IsEmpty ? Visibility.Collapsed : Visibility.Visible;
            IsPortButton = cmd.IsPortButton;
        }

        private void OnWindowClosed(object s, EventArgs e)
        {
            // The unsubscription runs later at Background priority rather than inside the Closed
            // event itself.
            this.Dispatcher.BeginInvoke((Action)(() => {
                if (Runtime.Instance != null && Runtime.Instance.Application != null)
                {
                    Runtime.Instance.Application.MajorTimer.IdleTick -= Idle_Tick;
                }
                (s as Window).Closed -= OnWindowClosed;
            }), DispatcherPriority.Background);
        }

        private void Idle_Tick(object sender, EventArgs e)
        {
            if (Command == null)
                return;
            // The result is discarded; the notification below prompts bound sources to query
            // again.
            Command.CanExecute(this);
            UICommand cmd = Command as UICommand;
            if (cmd != null)
            {
                cmd.NotifyCanExecuteChanged();
            }
        }

        public void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            UICommand cmd = e.Command as UICommand;
            // As a side effect IsChecked is refreshed from the command each time it is queried,
            // and ContinueRouting false stops the query from going to outer bindings.
            e.CanExecute = cmd.CanExecute(e.Parameter);
            IsChecked = cmd.IsChecked;
            e.ContinueRouting = false;
        }

        public void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (e.Command as UICommand).Execute(e.Parameter);
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public bool IsPortButton
        {
            get { return (bool)GetValue(IsPortButtonProperty); }
            set { SetValue(IsPortButtonProperty, value); }
        }
    }
}
