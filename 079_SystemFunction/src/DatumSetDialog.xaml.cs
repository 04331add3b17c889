/*
 * Dialog bound to the shared WoodSetDatum instance. It records whether the user confirmed and,
 * when the window closes, turns that into WoodSetDatum.Instance.IsCancelDatum.
 */
using System;
using System.Windows;

namespace SystemFunction
{
    /// <summary>
    /// 偏移量执行对话框逻辑
    /// </summary>
    public partial class DatumSetDialog : Window
    {
        /// <summary>
        /// Stays false unless ConfirmSet ran, so closing the window without the confirm button also
        /// counts as a cancel.
        /// </summary>
        private bool canDatum;
        public DatumSetDialog()
        {
            DataContext = WoodSetDatum.Instance;
            InitializeComponent();
        }

        private void ConfirmSet(object sender, RoutedEventArgs e)
        {
            canDatum = true;
            Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            // Clears the flag and closes the window.
            canDatum = false;
            Close();
        }

        //窗口关闭之后，根据是否确认设置取消标志
        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs after every kind of close, so IsCancelDatum is always written, whichever button
            // or close action ended the dialog.
            if (canDatum)
            {
                WoodSetDatum.Instance.IsCancelDatum = false;
            }
            else
            {
                WoodSetDatum.Instance.IsCancelDatum = true;
            }
        }
    }
}
