using System.Windows.Controls;

namespace NcConfig
{
    /// <summary>
    /// Interaction logic for CustomAlarm.xaml
    /// </summary>
    public partial class CustomAlarm : UserControl
    {
        public CustomAlarm()
        {
            // Builds the hosted CustomAlarmControl, named pc, from the XAML.
            InitializeComponent();
        }
    }
}
