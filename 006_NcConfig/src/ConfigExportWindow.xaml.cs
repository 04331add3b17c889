using System.IO;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace NcConfig
{
    /// <summary>
    /// Exports the chosen configuration sets to one .dat file: a zip with each set's folder at its top level, the form
    /// that ConfigImport reads back (each top-level folder becomes one set).
    /// </summary>
    public partial class ConfigExportWindow : Window
    {
        public ConfigExportWindow()
        {
            InitializeComponent();
            lbConfigs.ItemsSource = ConfigManagementViewModel.Instance.ConfigCollection;
        }

        void OnExport(object sender, RoutedEventArgs e)
        {
            var selected = lbConfigs.SelectedItems.Cast<ConfigInfo>().ToList();
            // With nothing selected, the user is told and the window stays open.
            if (selected.Count == 0)
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.ChooseConfigFirst"), ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigExport"), MessageBoxButton.OK);
                return;
            }
            var fileDialog = new System.Windows.Forms.SaveFileDialog
            {
                RestoreDirectory = true,
                Title = ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigExport"),
                Filter = "*.dat | *.dat",
            };
            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            var viewModel = ConfigManagementViewModel.Instance;
            string tempFilePath = Path.Combine(Path.GetTempPath(), "Obledex/TempExportConfig/");
            // Cleared first, so folders left by an earlier export do not end up in this file.
            viewModel.DeleteDirectory(tempFilePath);
            foreach (var config in selected)
            {
                // Each set goes under its own folder name, which is the top-level layout the
                // import expects.
                viewModel.CopyDirectory(config.ConfigPath, Path.Combine(tempFilePath, new DirectoryInfo(config.ConfigPath).Name));
            }
            // Recursive with an empty filter, so the whole staging tree goes into the zip.
            new FastZip().CreateZip(fileDialog.FileName, tempFilePath, true, "");
            viewModel.DeleteDirectory(tempFilePath);
            MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.ExportSuccess"), ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigExport"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            // The window closes only after a completed export.
            DialogResult = true;
        }
    }
}
