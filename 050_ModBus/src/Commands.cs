using System;
using System.Windows.Input;

namespace ModBus
{
    /// <summary>
    /// 刷新：重新读取当前设备的全部参数。
    /// </summary>
    public class RefreshCommand : ICommand
    {
        /// <summary>
        /// Handlers are dropped, so this command never raises CanExecuteChanged. CanExecute is only
        /// what a caller reads when it asks.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            var dev = DeviceManager.Instance.CurDevice;
            return dev != null && dev.ModbusRtu != null;
        }

        public void Execute(object parameter)
        {
            // Execute repeats the check because a caller may invoke it without asking CanExecute.
            // It only sets the request flag and reads nothing itself.
            if (CanExecute(parameter))
                DeviceManager.Instance.CurDevice.ReadAllParam = true;
        }
    }

    /// <summary>
    /// 导入：从参数文件（参数为文件路径，缺省为设备的参数文件）读入当前设备的参数表。
    /// </summary>
    public class ImportCommand : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return DeviceManager.Instance.CurDevice != null;
        }

        public void Execute(object parameter)
        {
            var dev = DeviceManager.Instance.CurDevice;
            // A non-string parameter, like null, falls back to the device's ParamFile.
            if (dev != null)
                dev.ReadParam(parameter as string ?? dev.ParamFile);
        }
    }

    /// <summary>
    /// 导出：把当前设备的参数表（含读到的当前值）写到参数文件（参数为文件路径，缺省为设备的参数文件）。
    /// </summary>
    public class ExportCommand : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return DeviceManager.Instance.CurDevice != null;
        }

        public void Execute(object parameter)
        {
            var dev = DeviceManager.Instance.CurDevice;
            if (dev != null)
                dev.SaveParam(parameter as string ?? dev.ParamFile);
        }
    }

    /// <summary>
    /// 设置：保存设备通讯设置到 DeviceSetting.ini。
    /// </summary>
    public class SettingCommand : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            DeviceManager.Instance.SaveDeviceSetting();
        }
    }
}
