/*
 * Hosts the driver-parameter screen. It builds a DriverParameterViewModel from the given servos
 * and channels and forwards grid and servo events to it. Enter on either grid starts editing the
 * current row. Selecting a cell in the all-axes grid passes that axis's parameter entry to the
 * view model. Servo parameter operations open a progress dialog when the view model's Tag is set.
 * Dispose unhooks the servo event and disposes the view model.
 */
using ICSharpCode.SharpDevelop.Gui;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NcTune.BusAdjust
{
    /// <summary>
    /// Interaction logic for DriverParameterView.xaml
    /// </summary>
    public partial class DriverParameterView : UserControl, IDisposable
    {
        DriverParameterViewModel viewModel;
        private ServoManager servos;

        public DriverParameterView(ServoManager servos,Channels channels)
        {
            this.servos = servos;
            viewModel = new DriverParameterViewModel(servos,channels);            
            // The DataContext is assigned before InitializeComponent, so XAML bindings resolve
            // against the view model as soon as the controls are created.
            this.DataContext = viewModel;
            InitializeComponent();
            gd.PreviewKeyDown += Gd_PreviewKeyDown;
            gdAll.PreviewKeyDown += Gd_PreviewKeyDown;
            // Removing the handler before adding it keeps this instance from being subscribed
            // twice.
            servos.ParamExcuted -= OnServosParamExcuted;
            servos.ParamExcuted += OnServosParamExcuted;
            this.GotFocus += DriverParameterView_GotFocus;
        }

        private void DriverParameterView_GotFocus(object sender, RoutedEventArgs e)
        {
            if(viewModel!=null)
            {
                viewModel.WindowFocused = true;
            }            
        }

        /// <summary>
        /// grid enter
        /// </summary>
        private void Gd_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    DataGrid grid = sender as DataGrid;
                    if (grid == null || grid.CurrentItem==null) return;
                    var row = grid.ItemContainerGenerator.ContainerFromItem(grid.CurrentItem) as DataGridRow;
                    // Enter only starts an edit when a current row exists and is not already
                    // editing. Otherwise the key stays unhandled, and the DataGrid's own Enter
                    // handling applies.
                    if (row == null || row.IsEditing) return;
                    grid.BeginEdit();
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        private void OnServosParamExcuted(ServoManager servos, string axisName, int action)
        {
            // Tag works as a one-shot flag: a dialog opens only when the view model has set it.
            // Clearing it afterwards makes later events wait until it is set again.
            if(viewModel.Tag)
            {
                // A blank axis name passes a null servo to the progress dialog. A named axis is
                // looked up through the servo manager's indexer.
                if(string.IsNullOrWhiteSpace(axisName))
                {
                    var progress = new ServoParamProgress(servos, null, action);
                    progress.ShowDialog();
                }
                else
                {
                    var progress=new ServoParamProgress(servos, servos[axisName], action);
                    progress.ShowDialog();
                }
                viewModel.Tag = false;
            }
        }

        private void Value_Loaded(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            // Focusing and selecting all text as the editor loads lets typed input replace the old
            // value.
            txt.Focus();
            txt.SelectAll();
        }

        private void gdAll_Loaded(object sender, RoutedEventArgs e)
        {
            // OwnerView is set before UpdateAllResource runs on the all-axes grid.
            viewModel.OwnerView = this;
            viewModel.UpdateAllResource(sender as DataGrid);
        }

        private void gdAll_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid == null) return;
            if (grid.CurrentCell == null) return;
            if (grid.CurrentColumn == null) return;

            var data = gdAll.CurrentItem as ParamInfo;
            if (data == null) return;
            // The column header text serves as the axis key into the row's Params. Cells whose
            // header is not a key leave the current selection unchanged.
            var axis = grid.CurrentColumn.Header.ToString();
            if (!data.Params.ContainsKey(axis)) return;

            viewModel.GdAllSelectedItem = data.Params[axis];
        }

        #region IDisposable Support        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool isDisposed = false; // 要检测冗余调用

        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposed)
            {               
                isDisposed = true;
            }
            // The unsubscribe and the view-model dispose run on every call, even after isDisposed
            // is set.
            servos.ParamExcuted -= OnServosParamExcuted;

            viewModel?.Dispose();
        }   
        #endregion
    }
}
