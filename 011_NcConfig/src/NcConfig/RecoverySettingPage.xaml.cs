using NcConfig.Controls.Wizard;

namespace NcConfig
{
    /// <summary>
    /// The restore settings page: the software's installation directory and the entries to restore
    /// (RecoveryViewModel.AppPath, ItemsSource).
    /// </summary>
    public partial class RecoverySettingPage : WizardPage
    {
        public RecoverySettingPage()
        {
            InitializeComponent();
        }
    }
}
