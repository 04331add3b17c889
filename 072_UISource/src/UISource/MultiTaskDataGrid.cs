/*
 * Keeps keyboard focus on a remembered cell of a DataGrid and limits how editing starts. While the
 * grid is visible, it tracks the selected row and the current column's display index. On each
 * MajorTimer IdleTick it refocuses that cell unless it has already done so. isFocused is the
 * shared flag: OnFocus sets it, and Reset, losing focus, and visibility or enabled changes clear
 * it, so focus is pulled back once per reset. Editing is allowed only while the Lua check from
 * CanEditString permits it, and only when started by mouse or code. Enter starts an edit and
 * focuses the editor inside the cell.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using static Obledex.Phoenix.UI.Interactions.Scripts;
using Obledex.Phoenix.UI.Interactions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Obledex.Phoenix.Wood.UI;
using Obledex.Phoenix.Wood.UI.Controls;

namespace UISource
{
    public class MultiTaskDataGrid : DataGrid
    {
        private bool isFocused = false;

        /// <summary>
        /// Write-only. Setting true clears the flag and refocuses at once, and false is ignored.
        /// </summary>
        public bool ResetFocus
        {
            set
            {
                if (value == false)
                    return;
                Reset();
                OnFocus();
            }
        }
        public string CanEditString { get; set; }

        /// <summary>
        /// Calls the Lua function on every read, with no caching. The result is true unless its
        /// first return value is a bool false. An empty name, a null first value or any exception
        /// (logged) also gives true, and that includes a non-bool value failing the cast.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(CanEditString))
                    {
                        var res = Lua.CallFunction(CanEditString, null);
                        if (res[0] != null)
                            return (bool)res[0];
                    }
                }
                catch (Exception ex)
                {
                    Log.Inner(string.Format("{0} CanEdit cause an exception:{1}", CanEditString, ex), "MultiTaskDataGrid");
                }
                return true;
            }
        }
        /// <summary>
        /// -1 means no row has been remembered yet. ColumnIndex holds a DisplayIndex, not a
        /// position in Columns.
        /// </summary>
        int SelectionIndex = -1;
        int ColumnIndex = -1;

        public MultiTaskDataGrid()
        {
            this.IsVisibleChanged += MultiTaskDataGrid_IsVisibleChanged;

            this.IsEnabledChanged += (o, f) =>
            {
                Reset();
            };
        }

        private void MultiTaskDataGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
            // The handlers and the idle tick are attached only while visible and removed when
            // hidden, so a hidden grid neither tracks selection nor takes focus.
            if (this.IsVisible)
            {
                CurrentCellChanged += MultiTaskDataGrid_CurrentCellChanged;
                this.SelectionChanged += MultiTaskDataGrid_SelectionChanged;
                this.PreviewKeyDown += OnPreviewKeyDown;

                Reset();
                Runtime.Instance.Application.MajorTimer.IdleTick += Idle_Tick;
            }
            else
            {
                CurrentCellChanged -= MultiTaskDataGrid_CurrentCellChanged;
                this.SelectionChanged -= MultiTaskDataGrid_SelectionChanged;
                this.PreviewKeyDown -= OnPreviewKeyDown;

                Reset();
                Runtime.Instance.Application.MajorTimer.IdleTick -= Idle_Tick;
            }
        }

        private void MultiTaskDataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            // With no current cell, the last remembered column is kept.
            if (CurrentCell.Column == null)
                return;
            ColumnIndex = CurrentCell.Column.DisplayIndex;
        }

        private void MultiTaskDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (-1) is remembered as row 0.
            if (this.SelectedIndex != -1)
            {
                SelectionIndex = this.SelectedIndex;
            }
            else
            {
                SelectionIndex = 0;
            }
        }

        protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
        {
            if (CanEdit)
            {
                // A null EditingEventArgs means the edit was started from code, as in
                // OnPreviewKeyDown. A keyboard-started edit, such as typing into a cell, is
                // cancelled.
                if (e.EditingEventArgs is MouseButtonEventArgs || e.EditingEventArgs == null)
                //双击下拉框
                {
                    base.OnBeginningEdit(e);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Clearing the flag lets the next idle tick pull focus back to the remembered cell
            // while the grid stays visible.
            isFocused = false;

            base.OnLostFocus(e);
        }

        #region  选中并光标 公共规则

        private void Idle_Tick(object sender, EventArgs e)
        {
            if (isFocused)
                return;
            OnFocus();
        }

        private void Reset()
        {
            isFocused = false;
        }

        /// <summary>
        /// The row is clamped into range: remembered row 7 in a 5-item grid becomes 4, and -1
        /// becomes 0. An empty grid just focuses itself.
        /// </summary>
        private void OnFocus()
        {
            if (!IsEnabled)
                return;
            if (Items.Count == 0)
            {
                SelectionIndex = 0;
                Focus();
                isFocused = true;
                return;
            }
            int selecttionIndex = SelectionIndex;
            if (selecttionIndex >= Items.Count)
                selecttionIndex = Items.Count - 1;
            if (selecttionIndex == -1)
                selecttionIndex = 0;

            SelectionIndex = selecttionIndex;
            ScrollIntoView(Items[selecttionIndex]);
            // A row not yet created after scrolling yields null. isFocused then stays false, so
            // the next idle tick tries again.
            UIElement uie = ItemContainerGenerator.ContainerFromIndex(selecttionIndex) as UIElement;
            if (uie == null)
                return;
            // The column is chosen in order: CurrentColumn, then the remembered display index,
            // then the first column.
            DataGridColumn dgc = CurrentColumn;
            if (dgc == null && ColumnIndex != -1)
                dgc = ColumnFromDisplayIndex(ColumnIndex);
            if (dgc == null)
                dgc = Columns[0];
            // The parent of the cell content receives focus. Without content the row gets it, and
            // if that parent is not a UIElement the grid itself does.
            FrameworkElement uie2 = dgc.GetCellContent(uie as DataGridRow);
            if (uie2 != null)
                uie = uie2.Parent as UIElement;

            if (uie != null)
                uie.Focus();
            else
                Focus();
            isFocused = true;
        }


        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Items.Count <= 0)
                return;
            // Only Enter is acted on, and only for a current item and column that are both found.
            if (e.Key == Key.Return)
            {
                var index = Items.IndexOf(CurrentItem);
                var column = Columns.IndexOf(CurrentColumn);
                if (index < 0 || column < 0)
                    return;
                var cell = GetCell(this, index, column);
                // Enter on a read-only column is swallowed so it does nothing.
                if (Columns[column].IsReadOnly)
                {
                    e.Handled = true;
                    return;
                }
                if (cell == null)
                    return;
                // Enter is swallowed even when CanEdit refuses. BeginEdit then runs with null
                // EditingEventArgs, which OnBeginningEdit lets through.
                if (!cell.IsEditing)
                {
                    e.Handled = true;//不置此项,进入可编辑的单元格里，下拉框下不了,不点进去则进入类似dr的编辑状态
                    if (!CanEdit)
                        return;

                    this.BeginEdit();
                    object item = this.CurrentCell.Item;
                    FrameworkElement element = Columns[column].GetCellContent(item);
                    if (element is ContentPresenter)
                    {
                        var focuselement = this.GetVisualChild<FrameworkElement>(element);
                        if (focuselement != null)
                            focuselement.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// 获得单元格
        /// </summary>
        /// <param name="grid">DataGrid</param>
        /// <param name="row">行</param>
        /// <param name="column">列</param>
        /// <returns></returns>
        public DataGridCell GetCell(DataGrid grid, int row, int column)
        {
            // Rows and cells may not be created yet under virtualization. Scrolling the row and
            // column into view and searching again gives a second chance, and a second failure
            // returns null.
            DataGridRow rowContain = GetRow(grid, row); //行容器
            if (rowContain != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContain);
                // 在此行中用一个 virtualizingpanel 容器（如一个 VirtualizingStackPanel）中获得单元格，
                // 这个panel容器会以延迟的时间进行创建。当它处于折叠状态时其调用的此方法就会失败。
                // 为解决此问题，只用固定行的已创建元素 (下同).
                if (presenter == null)
                {
                    grid.ScrollIntoView(rowContain.Item, grid.Columns[column]);
                    presenter = GetVisualChild<DataGridCellsPresenter>(rowContain);
                    if (presenter == null)
                        return null;
                }

                // 现在一切都准备就绪，呈现出了单元格
                return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            return null;
        }

        /// <summary>
        /// 获取行容器, 在同样的虚拟化层级背景下作扩展
        /// </summary>
        /// <param name="index">行坐标</param>
        /// <returns></returns>
        public DataGridRow GetRow(DataGrid grid, int index)
        {
            // A row not yet created is scrolled into view and fetched again, but it can still come
            // back null.
            DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }


        /// <summary>
        /// Depth-first search that checks each child and then that child's subtree before the next
        /// sibling. It returns the first match, or null when none exists.
        /// </summary>
        private T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        #endregion
    }
}
