/*
 * A trigger action that opens, closes or rebuilds the shared soft keyboard popup when its trigger
 * fires. IsOpen chooses between opening and closing, and IsReLoad disposes the popup first.
 * PlacementTarget and Type are passed on to Open.
 */
using PhoenixWood.Project;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using Obledex.Phoenix.Framework;

namespace UISource
{
    /// <summary>
    /// 软键盘打开Action
    /// </summary>
    public class SoftKeyBoradAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// 是否打开软键盘
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// 是否重载
        /// </summary>
        public bool IsReLoad { get; set; }

        /// <summary>
        /// 依附窗口
        /// </summary>
        public FrameworkElement PlacementTarget
        {
            get
            {
                return GetValue(PlacementTargetProperty) as FrameworkElement;
            }
            set
            {
                SetValue(PlacementTargetProperty, value);
            }
        }



        /// <summary>
        /// Registered with type object, while the getter casts to FrameworkElement, so a value of
        /// any other kind reads back as null.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.Register("PlacementTarget", typeof(object), typeof(SoftKeyBoradAction), new PropertyMetadata(null));

        /// <summary>
        /// 键盘类型
        /// </summary>
        public KeyBoardType Type { get; set; } = KeyBoardType.ABC;

        protected override void Invoke(object parameter)
        {
            // An open request without reload is skipped while the popup is already open, so
            // repeated triggers do not reopen it; close requests always go through.
            if (!this.IsReLoad && this.IsOpen && SoftKeyBoradPopup.Instance.IsOpen == this.IsOpen)
            {
                return;
            }

            if (this.IsReLoad)
            {
                // Disposing before Open makes the popup be rebuilt, for example when a different
                // keyboard Type is wanted.
                SoftKeyBoradPopup.Dispose();
            }

            if (this.IsOpen)
            {
                SoftKeyBoradPopup.Open(this.PlacementTarget, this.Type);
            }
            else
            {
                SoftKeyBoradPopup.Close();
            }
        }

    }
}
