/*
 * Hosts the debug grid and wires its editing behaviour. The constructor creates a
 * QECDebugViewModel and binds this control's DataContext one way to that model's DataContext
 * property, so a channel switch replaces the inner view model the grid sees. The handlers keep a
 * cell in edit mode while its input is invalid, and report the validation state to the inner view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using ICSharpCode.SharpDevelop;
using Obledex.Phoenix.Framework;

namespace NcTune.QEC
{
    /// <summary>
    /// QEC调试主界面
    /// </summary>
    public partial class QECDebug : UserControl
    {
        /// <summary>
        /// QEC主界面构造函数
        /// </summary>
        public QECDebug()
        {
            this.InitializeComponent();

            QECDebugViewModel viewModel = new QECDebugViewModel();

            // A binding is used instead of a single assignment so that the change notice raised by
            // QECDebugViewModel replaces the data context.
            Binding bind = new Binding();
            bind.Source = viewModel;
            bind.Path = new PropertyPath("DataContext");
            bind.Mode = BindingMode.OneWay;
            this.SetBinding(DataContextProperty, bind);
        }

        private void value_Loaded(object sender, RoutedEventArgs e)
        {
            // Focuses the editor and selects its text as soon as it appears, so typing replaces
            // the old value.
            TextBox tb = sender as TextBox;
            tb.Focus();
            tb.SelectAll();
        }

        private void value_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Removed)
            {
                return;
            }

            //原来绑定通过几次输入非法数据之后，就不会触发错误事件了，也没有释放当前单元格的编辑状态
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Runs through the dispatcher after the error event completes, then puts the grid
                // back into edit mode and selects the text again for the next try.
                this.dataGrid.BeginEdit();

                var textbox = sender as TextBox;

                var value = textbox.Text;
                textbox.Text = value;
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    textbox.SelectAll();
                }));
            }));
        }

        private void dataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Cancelling a commit while the row has validation errors keeps the cell open instead
            // of accepting the bad input.
            if (e.EditAction == DataGridEditAction.Commit && Validation.GetHasError(e.Row))
            {
                e.Cancel = true;
            }
        }

        private void CommonTextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            // Passes true only when an error was removed and the sender has no errors left; an
            // added error passes false. DataContext must be an InnerQECDebugViewModel here.
            var dc = this.DataContext as InnerQECDebugViewModel;
            dc.SetCheckTypeDone(e.Action ==
                                ValidationErrorEventAction.Removed && Validation.GetErrors((DependencyObject)sender).Count == 0);
        }
    }
}
