using System.IO;
using System.Windows;
using Localizer.Model;
using Localizer.ViewModel;

namespace Localizer.View
{
    /// <summary>Picks the folder whose languages the Localizer shows, and reads them.</summary>
    public partial class SettingDialog : Window
    {
        public SettingDialog()
        {
            InitializeComponent();
            FolderBox.Text = LocalizerManager.Instance.ResourceFolder;
        }

        void OkClick(object sender, RoutedEventArgs e)
        {
            // A folder that does not exist leaves the dialog open, with no message.
            if (!Directory.Exists(FolderBox.Text))
                return;
            // Stored as a full path, so a relative entry resolves against the current directory.
            LocalizerManager.Instance.ResourceFolder = new DirectoryInfo(FolderBox.Text).FullName;
            LocalizerViewModel.Instance.Load();
            DialogResult = true;
        }
    }
}
