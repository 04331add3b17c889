using System.Windows.Controls;

namespace NcConfig
{
    /// <summary>
    /// The wizard's last page: the result of the restore (WizardViewModel.ResultInfo).
    /// </summary>
    public partial class FinishPage : UserControl
    {
        public FinishPage()
        {
            InitializeComponent();
        }
    }
}
