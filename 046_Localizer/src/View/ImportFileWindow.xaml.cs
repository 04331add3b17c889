using System;
using System.Windows;
using Localizer.Model;

namespace Localizer.View
{
    /// <summary>Reads a workbook or resx file and brings its languages into the local corpus (merged or overriding), through its view model.</summary>
    public partial class ImportFileWindow : Window
    {
        public ImportFileWindow()
        {
            InitializeComponent();
        }

        void BrowseClick(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "StringResources (*.xlsx;*.resx)|*.xlsx;*.resx" };
            if (dialog.ShowDialog(this) == true)
                FilePathBox.Text = dialog.FileName;
        }

        void OkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Localizer.ViewModel.ImportFileWindowViewModel.Instance.Import(FilePathBox.Text, MergeButton.IsChecked == true ? HandleStrategy.Merge : HandleStrategy.Override);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title);
            }
        }
    }
}
