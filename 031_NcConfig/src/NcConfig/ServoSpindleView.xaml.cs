/*
 * WPF view for the servo-spindle settings. Its data context is the shared view model, set before
 * InitializeComponent loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using Machine;

namespace NcConfig
{
    /// <summary>
    /// Interaction logic for ServoSpindleView.xaml
    /// </summary>
    public partial class ServoSpindleView : UserControl
    {
        
        public ServoSpindleView()
        {
            this.DataContext = ServoSpindleViewModel.Instance;
            InitializeComponent();
        }
    }
}
