/*
 * Debounces left-button presses on the attached control itself, not its window. The first press
 * passes, and presses arriving within 500 ms of the previous one are marked handled, so the click
 * never reaches the control. Each swallowed press restarts the timer, which re-arms the filter
 * only after 500 ms of quiet. IsQuickStop set to true disables the filter.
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
    public class PreviewMouseLeftButtonDownBehavior : Behavior<Control>
    {
        /// <summary>
        /// Defaults to false, so filtering is on unless IsQuickStop is set.
        /// </summary>
        public static readonly DependencyProperty IsQuickStopProperty =
            DependencyProperty.Register("IsQuickStop", typeof(bool), typeof(PreviewMouseLeftButtonDownBehavior));

        public bool IsQuickStop
        {
            get { return (bool)GetValue(IsQuickStopProperty); }
            set { SetValue(IsQuickStopProperty, value); }
        }

        private object clickLock = new object();
        private bool isButtonClickPending = false;
        private DispatcherTimer timer;

        protected override void OnAttached()
        {
            base.OnAttached();
            if (UIFrames.IsInDesignerMode) return;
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
            // Removing before adding avoids a double subscription after repeated Loaded events,
            // which would swallow the very first press.
            AssociatedObject.PreviewMouseLeftButtonDown -= OnceEvent;
            AssociatedObject.PreviewMouseLeftButtonDown += OnceEvent;
        }

        protected virtual void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.PreviewMouseLeftButtonDown -= OnceEvent;
        }

        private void OnceEvent(object sender, InputEventArgs e)
        {
            FrameworkElement element = AssociatedObject;
            // Presses on an invisible control are not counted and leave the pending state
            // unchanged.
            if (element == null || !element.IsVisible || IsQuickStop)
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
                //恢复处理新的鼠标事件。
                isButtonClickPending = false;
                // Stopping ends the burst with a single tick.
                timer.Stop();
            }
        }
    }
}
