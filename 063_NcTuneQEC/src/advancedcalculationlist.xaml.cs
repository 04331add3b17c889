/*
 * Window over an InnerQECDebugViewModel that lists AdvancedDataEntity rows. On each selection
 * change, it copies the grid's current selection into a new list and hands that list to the view
 * model's SelectedItems.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.SharpDevelop;

namespace NcTune.QEC
{
    /// <summary>
    /// AdvancedCalculationList.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedCalculationList
    {
        public AdvancedCalculationList(InnerQECDebugViewModel innerQECDebugViewModel)
        {
            InitializeComponent();
            this.DataContext = innerQECDebugViewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void qecErrDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var grid = sender as DataGrid;

            if (grid != null)
            {
                // A new list replaces the previous one each time instead of being edited in place.
                // Any selected item that is not an AdvancedDataEntity is added as null.
                var list = new List<AdvancedDataEntity>();
                foreach (var item in grid.SelectedItems)
                {
                    list.Add(item as AdvancedDataEntity);
                }

                var context = this.DataContext as InnerQECDebugViewModel;
                if (context != null)
                {
                    context.SelectedItems = list;
                }
            }
        }
    }
}
