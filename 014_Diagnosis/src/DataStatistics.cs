using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Diagnosis
{
    /// <summary>The statistics of the FIFO and step analysis: its DataContext is the list of figures.</summary>
    public class DataStatistics : Window
    {
        public DataStatistics()
        {
            Title = "统计结果";
            Width = 400;
            Height = 480;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var grid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            Content = grid;
        }
    }
}
