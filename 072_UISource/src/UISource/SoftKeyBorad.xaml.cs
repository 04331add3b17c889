/*
 * WPF user control code-behind whose constructor only loads the layout defined in markup.
 */
using System.Windows.Controls;

namespace UISource
{
    /// <summary>
    /// SoftKeyBorad.xaml 的交互逻辑
    /// </summary>
    public partial class SoftKeyBorad : UserControl
    {
        public SoftKeyBorad()
        {
            InitializeComponent();
        }
    }
}
