using System.Windows.Controls;

namespace PanelConfig
{
    /// <summary>
    /// The key binding page of the laser and CCD cutters' NcEditor panel: one row of 21 custom keys, PanelButtons1, on PanelViewModel.Instance.
    /// </summary>
    public partial class Panel_NcEditor : UserControl
    {
        public Panel_NcEditor()
        {
            InitializeComponent();
            DataContext = PanelViewModel.Instance;
        }
    }
}
