using System.Windows.Controls;

namespace PanelConfig
{
    /// <summary>
    /// The key binding page of the Panel300 / PANEL_i / FANUC0i panels: one row of custom keys, PanelButtons1, on PanelViewModel.Instance.
    /// </summary>
    public partial class Panel_300 : UserControl
    {
        public Panel_300()
        {
            InitializeComponent();
            DataContext = PanelViewModel.Instance;
        }
    }
}
