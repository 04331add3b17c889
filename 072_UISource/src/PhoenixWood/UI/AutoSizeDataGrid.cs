/*
 * A DataGrid that, when loaded with IsAutoSize true, replaces its star-sized columns with fixed
 * pixel widths. Those columns share whatever width is left after the non-star columns and a
 * scroll-bar allowance, in proportion to their star weights. This happens only on Loaded, so later
 * resizes are not followed.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace PhoenixWood.UI
{
    //使用方法：只需要将该项目命名空间引用，设置IsAutoSize="True"并且将源获取方式控件设为PART_VerticalScrollBar（否则可能会有两种情况：一是预留的空间太大变得丑陋，第二是预留的空间太小，将其设为0，会遮住数据栏）这两种情况吧，原样依然显示，但也是合理。
    public class AutoSizeDataGrid : DataGrid
    {

        public static readonly DependencyProperty IsAutoSizeProperty = DependencyProperty.RegisterAttached("IsAutoSize",
            typeof(bool), typeof(AutoSizeDataGrid), new UIPropertyMetadata(null));

        public bool IsAutoSize
        {
            get { return (bool)GetValue(IsAutoSizeProperty); }
            set { SetValue(IsAutoSizeProperty, value); }
        }
        public AutoSizeDataGrid()
        {
            this.Loaded += new RoutedEventHandler(AutoSizeDataGrid_Loaded);
        }

        void AutoSizeDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // With IsAutoSize false, every column keeps its declared width.
            if (!IsAutoSize)
                return;
            // 需要调整的列集合
            Dictionary<DataGridColumn, double> nAutoList = new Dictionary<DataGridColumn, double>();

            // 滚动条的宽度
            ScrollBar scrollBar = FindVisualChildByName<ScrollBar>(this, "PART_VerticalScrollBar");

            // 已经确定的列的总宽度（一个背景列宽度）
            double nCurEnableWidth = (scrollBar != null) && (scrollBar.Visibility == Visibility.Visible) ? 25 : 3;

            // 列宽度总和
            double nSumWidth = 0;


            // 遍历所有已经定义好的列，如果没有定义就先放到集合里面等以后再设置
            foreach (var item in Columns)
            {
                // Star columns are collected with their weights, and all other columns add their
                // rendered width. For example, with a 600-pixel grid, one 100-pixel fixed column,
                // a visible scroll bar, and columns of 1* and 2*: 125 is reserved, 475 is free,
                // and the two columns get about 158.3 and 316.7.
                if (item.Width.IsStar)
                {
                    nAutoList.Add(item, item.Width.Value);
                    nSumWidth += item.Width.Value;
                    continue;
                }
                nCurEnableWidth += item.ActualWidth;
            }

            // 列表剩余可设置宽度
            double nFreeWidth = this.ActualWidth - nCurEnableWidth;

            // 设置列宽度
            foreach (var item in nAutoList)
            {
                // Assigning a double makes the width an absolute pixel length. These columns are
                // therefore no longer star columns, and a later Loaded will not redistribute them.
                item.Key.Width = item.Value / nSumWidth * nFreeWidth;

            }
        }

        /// <summary>
        /// Depth-first search of the visual tree by Name. If the first element with a matching name
        /// is not a T, the method returns null rather than searching further.
        /// </summary>
        private static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(Control.NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }
                else
                {
                    T result = FindVisualChildByName<T>(child, name);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }
    }
}
