/*
 * Code-behind for a user control that binds to the shared FlatnessCompensationViewModel instance.
 * Each button click, and the combo box selection change, writes true to the matching property on
 * dataGrid, and that property's setter carries out the action. The handlers hold no logic or state
 * of their own.
 */
using System.Windows.Controls;

namespace SystemFunction
{
    /// <summary>
    /// FlatnessCompensation.xaml 的交互逻辑
    /// </summary>
    public partial class FlatnessCompensation : UserControl
    {
        public FlatnessCompensation()
        {
            InitializeComponent();

            // The view model is one shared instance, so this control's bindings and the grid,
            // which fetches the same Instance in its constructor, read and change the same data.
            DataContext = FlatnessCompensationViewModel.Instance;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writing true makes the grid rebuild its columns for the newly selected axis.
            dataGrid.ComboBoxSelectionChanged = true;
        }

        private void add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Add = true;
        }

        private void insert_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Insert = true;
        }

        private void delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Delete = true;
        }

        private void sort_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Sort = true;
        }

        private void clear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Clear = true;
        }

        private void export_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Export = true;
        }

        private void import_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Import = true;
        }

        private void reduction_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Reduction = true;
        }

        private void apply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.Apply = true;
        }

        private void addMul_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dataGrid.AddMul = true;
        }
    }
}
