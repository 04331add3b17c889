/*
 * Debounces one keyboard key across the owning window. The first press passes, and repeats
 * arriving within 500 ms of the previous press are marked handled. Each swallowed press restarts
 * the timer, so the key is accepted again only after 500 ms without a press. The window's
 * PreviewKeyDown is hooked only while the control is loaded, and setting IsQuickStop to true lets
 * every press through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;
using Obledex.Phoenix.UI.Interactions;

namespace UISource
{
    public class PreviewKeyDownBehavior : Behavior<Control>
    {
        /// <summary>
        /// Registered without metadata, so it defaults to false and the filter stays active unless
        /// IsQuickStop is set.
        /// </summary>
        public static readonly DependencyProperty IsQuickStopProperty =
            DependencyProperty.Register("IsQuickStop", typeof(bool), typeof(PreviewKeyDownBehavior));

        /// <summary>
        /// Compared with Key.ToString(), so it must match the enum name, such as "F5"; a null Key
        /// never matches and nothing is filtered.
        /// </summary>
        public string Key { get; set; }

        public bool IsQuickStop
        {
            get { return (bool)GetValue(IsQuickStopProperty); }
            set { SetValue(IsQuickStopProperty, value); }
        }

        private object clickLock = new object();
        /// <summary>
        /// True from the first accepted press until the timer ticks.
        /// </summary>
        private bool isButtonClickPending = false;
        private DispatcherTimer timer;

        protected override void OnAttached()
        {
            base.OnAttached();
            if (UIFrames.IsInDesignerMode) return;
            // In designer mode neither the timer nor the load handlers are created.
            timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(500) };
            timer.Tick += Timer_Tick;

            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        protected override void OnDetaching()
        {
            if (UIFrames.IsInDesignerMode) return;
            base.OnDetaching();
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        protected virtual void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(AssociatedObject);
            if (window != null)
            {
                // Removing before adding keeps a repeated Loaded event from subscribing twice;
                // with two subscriptions, the second call would see the pending flag set by the
                // first and swallow even the first press.
                window.PreviewKeyDown -= OnceEvent;
                window.PreviewKeyDown += OnceEvent;
            }
        }

        protected virtual void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(AssociatedObject);
            if (window != null)
            {
                window.PreviewKeyDown -= OnceEvent;
            }
        }

        private void OnceEvent(object sender, InputEventArgs e)
        {
            FrameworkElement element = AssociatedObject;
            // Hidden controls do not filter, so a key is only debounced while its control is
            // visible.
            if (element == null || !element.IsVisible || IsQuickStop || Key != (e as KeyEventArgs).Key.ToString())
            {
                return;
            }
            lock (clickLock)
            {
                if (!isButtonClickPending)
                {
                    //计时器未启动，启动计时器。
                    isButtonClickPending = true;
                    timer.Start();
                }
                else
                {
                    //计时器已经启动，重置并重启计时器。
                    timer.IsEnabled = false;
                    timer.Start();
                    e.Handled = true;
                }
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            lock (clickLock)
            {
                //恢复处理新的按键事件。
                isButtonClickPending = false;
                // Stopping makes the timer tick once per burst instead of repeating.
                timer.Stop();
            }
        }
    }
}
