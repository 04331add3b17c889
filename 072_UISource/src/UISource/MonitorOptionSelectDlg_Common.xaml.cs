/*
 * Builds the shared option-selection dialog from its own XAML only, without the main-window
 * placement or arrow-key handling of MonitorOptionSelectDlg.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Obledex.Phoenix.Wood.UI.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace UISource
{
    /// <summary>
    /// MonitorOptionSelect.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorOptionSelectDlg_Common : MonitorOptionSelectDlgBase
    {
        public MonitorOptionSelectDlg_Common(List<SelectOption> options, int currentOption)
            : base(options, currentOption)
        {
            InitializeComponent();
        }
    }
}
