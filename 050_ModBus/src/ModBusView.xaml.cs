using System.Windows;

namespace ModBus
{
    /// <summary>
    /// 变频器设备窗口：设备列表与当前设备的参数表。Made by DeviceManager.ShowDeviceViewDialog, it opens itself as a dialog.
    /// </summary>
    public partial class ModBusView : Window
    {
        public ModBusView()
        {
            InitializeComponent();
            DataContext = DeviceManager.Instance;
            ShowDialog();
        }
    }
}
