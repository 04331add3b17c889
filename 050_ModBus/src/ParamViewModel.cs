using System.Collections.Generic;
using System.ComponentModel;

namespace ModBus
{
    /// <summary>
    /// Modbus功能码
    /// </summary>
    public enum FunctionCodeFlag
    {
        /// <summary>读保持寄存器 (0x03)</summary>
        ReadHoldingRegisters = 0x03,
        /// <summary>写单个寄存器 (0x06)</summary>
        WriteSingleRegisters = 0x06,
    }

    /// <summary>
    /// 变频器参数（参数表、控制表的一行）。All values are kept as the text of the table; CurValue holds the value
    /// in the table's unit, the register holds CurValue × Multiple.
    /// </summary>
    public class ParamViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Every column is stored here under its property name. nameof keeps that key equal to the
        /// name raised in PropertyChanged.
        /// </summary>
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        string Get(string name)
        {
            string v;
            // An unset column reads as an empty string, never null.
            return values.TryGetValue(name, out v) ? v : string.Empty;
        }

        void Set(string name, string value)
        {
            // Null is stored as empty. Setting null on an empty or unset column raises nothing,
            // and setting the same text twice raises only once.
            if (Get(name) == (value ?? string.Empty))
                return;
            values[name] = value ?? string.Empty;
            OnPropertyChanged(name);
        }

        /// <summary>寄存器地址：十六进制写作 0x2000 或 2000H，否则为十进制。</summary>
        public string RegAddr { get { return Get(nameof(RegAddr)); } set { Set(nameof(RegAddr), value); } }
        public string ParamNo { get { return Get(nameof(ParamNo)); } set { Set(nameof(ParamNo), value); } }
        public string Name { get { return Get(nameof(Name)); } set { Set(nameof(Name), value); } }
        public string CurValue { get { return Get(nameof(CurValue)); } set { Set(nameof(CurValue), value); } }
        public string PreValue { get { return Get(nameof(PreValue)); } set { Set(nameof(PreValue), value); } }
        public string DefaultV { get { return Get(nameof(DefaultV)); } set { Set(nameof(DefaultV), value); } }
        public string MinV { get { return Get(nameof(MinV)); } set { Set(nameof(MinV), value); } }
        public string MaxV { get { return Get(nameof(MaxV)); } set { Set(nameof(MaxV), value); } }
        public string Unit { get { return Get(nameof(Unit)); } set { Set(nameof(Unit), value); } }
        public string Attri { get { return Get(nameof(Attri)); } set { Set(nameof(Attri), value); } }
        /// <summary>倍数：寄存器值 = 参数值 × 倍数（空或 0 为 1）。</summary>
        public string Multiple { get { return Get(nameof(Multiple)); } set { Set(nameof(Multiple), value); } }
        public string Desc { get { return Get(nameof(Desc)); } set { Set(nameof(Desc), value); } }
        public string BeginBit { get { return Get(nameof(BeginBit)); } set { Set(nameof(BeginBit), value); } }
        public string EndBit { get { return Get(nameof(EndBit)); } set { Set(nameof(EndBit), value); } }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// 故障码表的一行：故障码、（报警寄存器中的）值、故障类型。
    /// </summary>
    public class AlarmInfoViewModel
    {
        public string FaultCode { get; set; }
        public string CurValue { get; set; }
        public string FaultType { get; set; }
    }

    /// <summary>
    /// 设备通讯设置（DeviceSetting.ini 的一行）。
    /// </summary>
    public class DeviceSettingViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The defaults give slave 1 on COM1 at 9600 baud, with 8 data bits, no parity and 2 stop
        /// bits.
        /// </summary>
        byte slaveAddress = 1;
        string portName = "COM1";
        int baudRate = 9600;
        int dataBits = 8;
        string parity = "None";
        int stopBits = 2;

        /// <summary>
        /// Unlike ParamViewModel, these setters notify even when the value is unchanged.
        /// </summary>
        public byte SlaveAddress { get { return slaveAddress; } set { slaveAddress = value; OnPropertyChanged(nameof(SlaveAddress)); } }
        public string PortName { get { return portName; } set { portName = value; OnPropertyChanged(nameof(PortName)); } }
        public int BaudRate { get { return baudRate; } set { baudRate = value; OnPropertyChanged(nameof(BaudRate)); } }
        public int DataBits { get { return dataBits; } set { dataBits = value; OnPropertyChanged(nameof(DataBits)); } }
        /// <summary>None, Even, Odd, Mark, Space (or N, E, O, M, S).</summary>
        public string Parity { get { return parity; } set { parity = value; OnPropertyChanged(nameof(Parity)); } }
        public int StopBits { get { return stopBits; } set { stopBits = value; OnPropertyChanged(nameof(StopBits)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
