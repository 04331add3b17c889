using System.Windows.Controls;

namespace ECTTool.Pages
{
    /// <summary>The first page: the ESI file and the devices to convert.</summary>
    public partial class DeviceSelectPage : UserControl
    {
        public DeviceSelectPage()
        {
            InitializeComponent();
        }
    }
}
