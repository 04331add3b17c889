/*
 * Runs the virtual hooks of subclasses at points in a control's life. Enter runs the first time
 * the control becomes visible, and Show or UnShow run on each visibility change. Leave runs when
 * the enclosing Window starts closing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Diagnosis
{
    public class CustomControl : UserControl, IDisposable
    {
        #region property

        private Window window;

        #endregion property

        #region event

        public CustomControl()
        {
            this.DefaultStyleKey = typeof(CustomControl);
            this.IsVisibleChanged += MUserControl_IsVisibleChanged;

        }

        private bool isEntered;

        private void MUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool visible = (bool)e.NewValue;
            // Enter runs only once, before the first Show.
            if (visible && (!isEntered))
            {
                Enter();
                isEntered = true;
            }
            // While no Window ancestor has been found, the search repeats on every visibility
            // change. Removing the handler before adding it keeps Closing attached only once.
            if (window == null)
            {
                SetWindow(this);
                if (window != null)
                {
                    window.Closing -= W_Closing;
                    window.Closing += W_Closing;
                }
            }
            if (visible)
            {
                Show();
            }
            else
            {
                UnShow();
            }
        }

        private void W_Closing(object sender, CancelEventArgs e)
        {
            Leave();
        }

        /// <summary>
        /// Follows Parent links up from the given element until it reaches a Window; it stops
        /// without a result at the first null or non-FrameworkElement parent.
        /// </summary>
        private void SetWindow(FrameworkElement ele)
        {
            if (ele == null)
            {
                return;
            }
            if (ele is Window)
            {
                window = ele as Window;
                return;
            }

            SetWindow(ele.Parent as FrameworkElement);
        }

        #endregion event

        #region public member

        public virtual void Enter()
        {
        }

        public virtual void Leave()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void UnShow()
        {
        }

        #endregion public member

        #region Dispose

        private bool _isDisposed = false;

        /// <summary>
        /// Unhooks the window and visibility handlers, so no hook runs after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }
            if (window != null)
            {
                window.Closing -= W_Closing;
                window = null;
            }
            this.IsVisibleChanged -= MUserControl_IsVisibleChanged;
            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
