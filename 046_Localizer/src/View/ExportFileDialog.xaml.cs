using System;
using System.Windows;
using Localizer.Model;

namespace Localizer.View
{
    /// <summary>Saves the local corpus as one workbook or as one resx file per language.</summary>
    public partial class ExportFileDialog : Window
    {
        public ExportFileDialog()
        {
            InitializeComponent();
            FolderBox.Text = LocalizerManager.Instance.ResourceFolder;
        }

        void OkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsChecked is nullable, so anything other than a checked Excel button, unset
                // included, gives Resx.
                LocalizerManager.Instance.SaveLocalCorpusAs(FolderBox.Text, FileNameBox.Text, ExcelButton.IsChecked == true ? FormatType.Excel : FormatType.Resx);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open with the error, so the folder or name can be
                // corrected.
                MessageBox.Show(ex.Message, Title);
            }
        }
    }
}
