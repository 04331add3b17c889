using System;
using System.Windows;
using Localizer.Model;

namespace Localizer.View
{
    /// <summary>Reads a workbook or resx file and brings its languages into the local corpus (merged or overriding).</summary>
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
                var corpus = new Corpus(FilePathBox.Text);
                var manager = LocalizerManager.Instance;
                manager.LocalCorpus.ImportCorpus(corpus, MergeButton.IsChecked == true ? HandleStrategy.Merge : HandleStrategy.Override);
                LocalizerManager.LocalCorpusChanged?.Invoke(manager.LocalCorpus);
                Localizer.ViewModel.LocalizerViewModel.Instance.IsDirty = true;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title);
            }
        }
    }
}
