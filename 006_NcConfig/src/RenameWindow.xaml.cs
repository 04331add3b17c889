using System.Linq;
using System.Windows;
using ICSharpCode.Core;

namespace NcConfig
{
    /// <summary>
    /// Renames a configuration set: the new Chinese and English names are written to its Config.cfg &lt;Name&gt; and
    /// shown in the list. Empty names, and names that another set already has, are refused.
    /// </summary>
    public partial class RenameWindow : Window
    {
        readonly ConfigInfo config;

        public RenameWindow(ConfigInfo config)
        {
            InitializeComponent();
            this.config = config;
            tbChineseName.Text = config.ChineseName;
            tbEnglishName.Text = config.EnglishName;
        }

        void OnOk(object sender, RoutedEventArgs e)
        {
            string chName = tbChineseName.Text.Trim();
            string engName = tbEnglishName.Text.Trim();
            if (string.IsNullOrEmpty(chName) || string.IsNullOrEmpty(engName))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.NameCanntEmpty"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var others = ConfigManagementViewModel.Instance.ConfigCollection.Where(c => c != config);
            if (others.Any(c => c.ChineseName == chName || c.EnglishName == engName))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.NameExist"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            ConfigManagementViewModel.SetConfigName(chName, engName, config.ConfigPath);
            config.ChineseName = chName;
            config.EnglishName = engName;
            DialogResult = true;
        }
    }
}
