using System.IO;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;
using Machine;

namespace NcConfig
{
    /// <summary>
    /// Creates a configuration set from the factory configuration: the DefaultConfig folder is copied to a free
    /// OEMConfig_N folder of the Assets, named as entered (Config.cfg &lt;Name&gt;), and added to the list.
    /// </summary>
    public partial class CreatConfigWindow : Window
    {
        public CreatConfigWindow()
        {
            InitializeComponent();
        }

        void OnOk(object sender, RoutedEventArgs e)
        {
            var viewModel = ConfigManagementViewModel.Instance;
            string chName = tbChineseName.Text.Trim();
            string engName = tbEnglishName.Text.Trim();
            // Names are trimmed first, so names of only whitespace count as empty.
            if (string.IsNullOrEmpty(chName) || string.IsNullOrEmpty(engName))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.NameCanntEmpty"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Either name already in use blocks the new set, even if the other name is new.
            if (viewModel.ConfigCollection.Any(c => c.ChineseName == chName || c.EnglishName == engName))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.NameExist"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            string targetPath = ConfigManagementViewModel.GetUnUsedPath(viewModel.AssetsDir, "OEMConfig_");
            // Config.cfg is checked too, because the names are written into it next.
            if (!viewModel.CopyDirectory(MachineComponentsViewModel.Instance.DefaultPath, targetPath)
                || !File.Exists(Path.Combine(targetPath, "Config.cfg")))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.CreatFailed"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            ConfigManagementViewModel.SetConfigName(chName, engName, targetPath);
            // Numbered one past the current count.
            viewModel.ConfigCollection.Add(new ConfigInfo(viewModel.ConfigCollection.Count + 1, chName, engName, targetPath));
            DialogResult = true;
        }
    }
}
