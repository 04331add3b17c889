/*
 * Turns a DataGrid into a keyboard-scrolled view with no row selection. EnableKeyboardScrolling
 * clears selection and attaches PreviewKeyDown and KeyDown handlers. On each key press, these find
 * the grid's inner ScrollViewer by a breadth-first visual-tree search and let HandleScrollKeys
 * move its offset for arrow, page, Home and End keys. HandleScrollKeys reports whether a key was
 * consumed or should pass through. The handlers mark every other key handled, so the grid's own
 * navigation and editing never run. Modifier keys, Tab and Escape are left unhandled so focus
 * movement and shortcuts still work.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UISource
{
    public static class DataGridScrollExtension
    {
        /// <summary>
        /// 为DataGrid提供键盘滚动支持
        /// </summary>
        public static void EnableKeyboardScrolling(this DataGrid dataGrid)
        {
            // Focusable and IsTabStop let the grid itself take keyboard focus so its key events
            // fire. Single full-row selection with index -1 keeps no row selected.
            dataGrid.Focusable = true;
            dataGrid.IsTabStop = true;
            dataGrid.SelectionMode = DataGridSelectionMode.Single;
            dataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            dataGrid.FocusVisualStyle = null;
            // 确保没有单元格被选中
            dataGrid.SelectedIndex = -1;
            dataGrid.SelectedItem = null;

            // 使用PreviewKeyDown而不是KeyDown
            dataGrid.PreviewKeyDown += (s, e) =>
            {
                // The ScrollViewer is looked up on every key press rather than cached. Before the
                // grid is loaded the lookup returns null and the key is left alone.
                var scrollViewer = FindScrollViewer(dataGrid);
                if (scrollViewer == null)
                    return;

                // A false result means the key was neither a scroll action nor a pass-through key,
                // so it is swallowed. Up at the very top lands here too and is blocked.
                if (!HandleScrollKeys(dataGrid, scrollViewer, e))
                {
                    // 其余按键也标记为已处理，屏蔽DataGrid的默认行为
                    e.Handled = true;
                }
            };

            // 保留原始KeyDown处理以确保兼容性
            dataGrid.KeyDown += (s, e) =>
            {
                // PreviewKeyDown marks every key it does not pass through, so this handler mostly
                // sees pass-through keys, which HandleScrollKeys again leaves unhandled.
                if (e.Handled) return; // 如果PreviewKeyDown已处理，则不重复

                var scrollViewer = FindScrollViewer(dataGrid);
                if (scrollViewer == null)
                    return;

                if (!HandleScrollKeys(dataGrid, scrollViewer, e))
                {
                    e.Handled = true;
                }
            };
        }

        /// <summary>
        /// Returns true when the key was consumed by scrolling or is a pass-through key; only
        /// scrolling sets e.Handled.
        /// </summary>
        private static bool HandleScrollKeys(DataGrid dataGrid, ScrollViewer scrollViewer, KeyEventArgs e)
        {
            // 获取行高或使用默认值
            double rowHeight = dataGrid.RowHeight > 0 ? dataGrid.RowHeight : 25;
            // With item-based content scrolling the offset counts rows, so one step is one row.
            if (scrollViewer.CanContentScroll && VirtualizingPanel.GetScrollUnit(dataGrid) == ScrollUnit.Item)
                rowHeight = 1;
            double viewportHeight = scrollViewer.ViewportHeight;

            bool keyWasHandled = false;

            // An unset RowHeight is NaN and fails the > 0 test, so the step is 25 pixels; under
            // item-based scrolling the step is one row. For example, at offset 10 with a 25-pixel
            // step, Up clamps the offset to 0.
            switch (e.Key)
            {
                case Key.Up:
                    if (scrollViewer.VerticalOffset > 0)
                    {
                        double newOffset = Math.Max(0, scrollViewer.VerticalOffset - rowHeight);
                        scrollViewer.ScrollToVerticalOffset(newOffset);
                        e.Handled = true; // 关键：标记事件已处理
                        keyWasHandled = true;
                    }
                    break;

                case Key.Down:
                    // The boundary guard means Down at the bottom returns false and is swallowed
                    // by the caller rather than scrolling.
                    if (scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight)
                    {
                        double newOffset = Math.Min(scrollViewer.ScrollableHeight,
                                                  scrollViewer.VerticalOffset + rowHeight);
                        scrollViewer.ScrollToVerticalOffset(newOffset);
                        e.Handled = true; // 关键：标记事件已处理
                        keyWasHandled = true;
                    }
                    break;

                case Key.Prior: // Page Up
                    if (scrollViewer.VerticalOffset > 0)
                    {
                        scrollViewer.PageUp();
                        e.Handled = true;
                        keyWasHandled = true;
                        Console.WriteLine("Page up");
                    }
                    break;

                case Key.Next: // Page Down
                    if (scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight)
                    {
                        scrollViewer.PageDown();
                        e.Handled = true;
                        keyWasHandled = true;
                        Console.WriteLine("Page down");
                    }
                    break;

                case Key.Home:
                    // Home and End act only without modifiers; with Ctrl or Shift held, the key
                    // returns false and is swallowed.
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        scrollViewer.ScrollToTop();
                        e.Handled = true;
                        keyWasHandled = true;
                        Console.WriteLine("Scroll to top");
                    }
                    break;

                case Key.End:
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        scrollViewer.ScrollToBottom();
                        e.Handled = true;
                        keyWasHandled = true;
                        Console.WriteLine("Scroll to bottom");
                    }
                    break;
                // Pass-through keys return true without setting Handled, so Tab still moves focus
                // and Escape and modifier presses still reach other handlers.
                default:
                    // 特别处理修饰键、Tab和Escape
                    if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl ||
                    e.Key == Key.LeftShift || e.Key == Key.RightShift ||
                    e.Key == Key.LeftAlt || e.Key == Key.RightAlt ||
                    e.Key == Key.LWin || e.Key == Key.RWin ||
                    e.Key == Key.Tab || e.Key == Key.Escape)
                    {
                        keyWasHandled = true;
                    }
                    break;
            }

            return keyWasHandled;
        }

        private static ScrollViewer FindScrollViewer(DataGrid dataGrid)
        {
            // Returning null here makes both key handlers return without acting.
            if (!dataGrid.IsLoaded)
                return null;

            // 使用队列进行广度优先搜索
            var queue = new System.Collections.Generic.Queue<DependencyObject>();
            queue.Enqueue(dataGrid);

            // Breadth-first order returns the shallowest ScrollViewer, so one nearer the grid wins
            // over any nested deeper inside rows or cells.
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();

                if (current is ScrollViewer scrollViewer)
                    return scrollViewer;

                // 将所有子元素入队
                int count = VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; i++)
                {
                    queue.Enqueue(VisualTreeHelper.GetChild(current, i));
                }
            }

            return null;
        }
    }
}
