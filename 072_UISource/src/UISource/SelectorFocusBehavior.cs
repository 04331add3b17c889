/*
 * A behavior for any Selector that keeps an item selected and keyboard focus on it.
 * SelectionChanged records the last valid index; after a later layout pass finds the selection
 * lost while items remain, that index, clamped to the last item, is reselected and the selector
 * focused. GotFocus and visibility changes queue a dispatcher call that selects index 0 if nothing
 * is selected and focuses the item container, or for a DataGrid the cell in the remembered column.
 * The handlers live in fields so OnDetaching removes the same delegates, and IsFocused and
 * FirstLayout are re-armed by Reset on Unloaded.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace UISource
{
    public class SelectorFocusBehavior : Behavior<Selector>
    {
        /// <summary>
        /// Last non-negative SelectedIndex, or 0 after the selection was cleared; LayoutUpdated
        /// restores it.
        /// </summary>
        int SelectionIndex = -1;
        /// <summary>
        /// Set once a focus move succeeds; blocks further queued moves until Reset or
        /// FocusAfterVisible clears it.
        /// </summary>
        bool IsFocused = false;
        bool IsAttched = false;
        /// <summary>
        /// Makes LayoutUpdated skip the first visible pass after attaching or a Reset.
        /// </summary>
        bool FirstLayout = true;
        /// <summary>
        /// DisplayIndex of the last non-null current DataGrid column, -1 when none seen yet.
        /// </summary>
        int ColumnIndex = -1;

        /// <summary>
        /// Lambdas are kept so the identical delegate instances can be unsubscribed.
        /// </summary>
        EventHandler layoutUpdatedHandler;
        SelectionChangedEventHandler selectionChangedHandler;
        RoutedEventHandler gotFocusHandler;
        RoutedEventHandler unloadedHandler;
        DependencyPropertyChangedEventHandler isVisibleChangedHandler;

        protected override void OnAttached()
        {
            if (IsAttched)
            {
                return;
            }

            base.OnAttached();

            layoutUpdatedHandler = (o, e) =>
            {
                this.LayoutUpdated();
            };
            this.AssociatedObject.LayoutUpdated += layoutUpdatedHandler;

            selectionChangedHandler = (o, e) =>
            {
                this.SelectionChanged();
            };
            this.AssociatedObject.SelectionChanged += selectionChangedHandler;

            // GotFocus bubbles from items as well, but once IsFocused is set those calls return at
            // once.
            gotFocusHandler = (o, e) =>
            {
                this.Focus();
            };
            this.AssociatedObject.GotFocus += gotFocusHandler;

            unloadedHandler = (o, e) =>
            {
                this.Reset();
            };
            this.AssociatedObject.Unloaded += unloadedHandler;

            isVisibleChangedHandler = (o, e) =>
            {
                this.FocusAfterVisible();
            };
            this.AssociatedObject.IsVisibleChanged += isVisibleChangedHandler;

            if (this.AssociatedObject is DataGrid)
            {
                (this.AssociatedObject as DataGrid).CurrentCellChanged += SelectorFocusBehavior_CurrentCellChanged;
            }

            IsAttched = true;
        }

        /// <summary>
        /// A null column is ignored so the previous column survives losing the current cell.
        /// </summary>
        void SelectorFocusBehavior_CurrentCellChanged(object sender, EventArgs e)
        {
            if ((sender as DataGrid).CurrentCell.Column == null)
            {
                return;
            }

            ColumnIndex = (sender as DataGrid).CurrentCell.Column.DisplayIndex;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.LayoutUpdated -= layoutUpdatedHandler;

            this.AssociatedObject.SelectionChanged -= selectionChangedHandler;

            this.AssociatedObject.GotFocus -= gotFocusHandler;

            this.AssociatedObject.Unloaded -= unloadedHandler;

            this.AssociatedObject.IsVisibleChanged -= isVisibleChangedHandler;

            if (this.AssociatedObject is DataGrid)
            {
                (this.AssociatedObject as DataGrid).CurrentCellChanged -= SelectorFocusBehavior_CurrentCellChanged;
            }

            IsAttched = false;
        }

        /// <summary>
        /// Runs on every IsVisibleChanged; clearing IsFocused lets the focus move repeat after the
        /// control is shown again.
        /// </summary>
        private void FocusAfterVisible()
        {
            if (this.AssociatedObject.Visibility != Visibility.Visible)
            {
                return;
            }

            if (this.AssociatedObject.Items.Count <= 0)
            {
                return;
            }
            IsFocused = false;
            this.Focus();
        }

        private void Focus()
        {
            // Deferred through the dispatcher so item containers can be generated first; IsFocused
            // is read when the queued call runs.
            this.AssociatedObject.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (IsFocused)
                    {
                        return;
                    }

                    if (this.AssociatedObject.SelectedIndex == -1)
                    {
                        this.AssociatedObject.SelectedIndex = 0;
                    }

                    // ContainerFromIndex gives null for an item without a generated container;
                    // IsFocused then stays false so a later call retries.
                    var item = this.AssociatedObject.ItemContainerGenerator.ContainerFromIndex(this.AssociatedObject.SelectedIndex) as UIElement;
                    if (item == null)
                    {
                        return;
                    }

                    var dataGrid = this.AssociatedObject as DataGrid;
                    if (dataGrid != null)
                    {
                        // Column choice: the current column, then the remembered display index,
                        // then the first column.
                        var column = dataGrid.CurrentColumn;
                        if (column == null && ColumnIndex != -1)
                        {
                            column = dataGrid.ColumnFromDisplayIndex(ColumnIndex);
                        }
                        if (column == null)
                        {
                            column = dataGrid.Columns[0];
                        }
                        var content = column.GetCellContent(item as DataGridRow);
                        if (content != null)
                        {
                            // The content's parent is focused so focus lands in that column's cell
                            // instead of on the whole row.
                            item = content.Parent as UIElement;
                        }
                    }

                    item.Focus();

                    IsFocused = true;
                }));
        }

        private void SelectionChanged()
        {
            if (this.AssociatedObject.SelectedIndex != -1)
            {
                SelectionIndex = this.AssociatedObject.SelectedIndex;
            }
            else
            {
                SelectionIndex = 0;
            }
        }

        /// <summary>
        /// LayoutUpdated fires often; restoring happens only when visible, after the first pass,
        /// and when the selection is lost while items remain.
        /// </summary>
        private void LayoutUpdated()
        {
            if (!this.AssociatedObject.IsVisible)
            {
                return;
            }

            if (FirstLayout)
            {
                FirstLayout = false;
                return;
            }

            if (this.AssociatedObject.SelectedIndex == -1 && this.AssociatedObject.Items.Count != 0)
            {
                // Example: SelectionIndex 4 with only 3 items left selects index 2.
                if (SelectionIndex >= this.AssociatedObject.Items.Count)
                {
                    SelectionIndex = this.AssociatedObject.Items.Count - 1;
                }

                this.AssociatedObject.SelectedIndex = SelectionIndex;
                // Reset re-arms FirstLayout to skip the next pass and clears IsFocused so the
                // focus raised by the next line can move onto the item.
                this.Reset();
                this.AssociatedObject.Focus();
            }
        }

        private void Reset()
        {
            IsFocused = false;
            FirstLayout = true;
        }
    }
}
