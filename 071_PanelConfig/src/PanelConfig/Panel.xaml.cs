using System.Windows.Controls;

namespace PanelConfig
{
    /// <summary>
    /// The key binding page of the standard panel (标准面板): two rows of custom keys, PanelButtons1 and PanelButtons2, on PanelViewModel.Instance.
    /// </summary>
    public partial class Panel : UserControl
    {
        public Panel()
        {
            InitializeComponent();
            DataContext = PanelViewModel.Instance;
        }
    }
}
