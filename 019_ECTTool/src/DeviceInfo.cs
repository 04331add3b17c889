using System;
using EsiToDict;

namespace ECTTool
{
    /// <summary>A device of the loaded ESI file as the device list shows it: its type (DeviceName), a check box and the shown text.</summary>
    public class DeviceInfo : ViewModelBase
    {
        bool isChecked;
        bool isShowExtendedInfo;

        public DeviceInfo(EsiDeviceInfo device)
        {
            Device = device;
        }

        public EsiDeviceInfo Device { get; private set; }

        /// <summary>The device's type name, the key of its PDO lists and dictionary.</summary>
        public string DeviceName
        {
            get { return Device.DeviceType; }
        }

        /// <summary>The type name; with the extended information also the name, product code and revision.</summary>
        public string DisplayName
        {
            get
            {
                if (!isShowExtendedInfo)
                    return Device.DeviceType;
                return string.Format("{0}  {1}  (0x{2:X8}, Rev 0x{3:X8})", Device.DeviceType, Device.Name, Device.ProductCode, Device.RevisionNo);
            }
        }

        /// <summary>Hidden by another device of the file (an older revision that its HideType names).</summary>
        public bool IsHideType
        {
            get { return Device.IsHidden; }
        }

        public bool IsShowExtendedInfo
        {
            get { return isShowExtendedInfo; }
            set
            {
                isShowExtendedInfo = value;
                RaisePropertyChanged("IsShowExtendedInfo");
                RaisePropertyChanged("DisplayName");
            }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                RaisePropertyChanged("IsChecked");
                IsCheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsCheckedChanged;
    }

    /// <summary>One object of the Rx or Tx list: checked to map it; disabled when the device lacks it.</summary>
    public class PDOSelectionEntity : ViewModelBase
    {
        bool isChecked;
        bool isEnabled = true;

        public PDOSelectionEntity(EsiToDict.Cia402Libs.Cia402Item item)
        {
            Item = item;
        }

        public EsiToDict.Cia402Libs.Cia402Item Item { get; private set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value && isEnabled;
                RaisePropertyChanged("IsChecked");
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (!isEnabled)
                    isChecked = false;
                RaisePropertyChanged("IsEnabled");
                RaisePropertyChanged("IsChecked");
            }
        }

        public override string ToString()
        {
            return Item.ToString();
        }
    }
}
