using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Microsoft.Win32;

using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;


namespace ModBus
{
    public class DeviceManager : INotifyPropertyChanged, ISerializableObject
    {
        #region 变量
        private static DeviceManager deviceManager = null;
        static string deviceFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                "ModBusConfig\\");//获取或设置配置文件目录。
        private ObservableCollection<DeviceViewModel> devices = new ObservableCollection<DeviceViewModel>();//结束设备连接集合。
        private ObservableCollection<DeviceViewModel> usedDevices = new ObservableCollection<DeviceViewModel>();//已添加设备集合。
        private List<string> portNames = new List<string>();//获取当前计算机串口集合。
        private List<string> deviceNames = new List<string>();//驱动下设备名称集合
        public Dictionary<string, DeviceConfigViewModel> DeviceConfigs = new Dictionary<string, DeviceConfigViewModel>();//设备参数文件保存的实体集合。
        private DeviceViewModel curDevice;
        private string deviceSettingFilePath = Path.Combine(deviceFilePath, "DeviceSetting.ini");//获取或设置设备配置文件DeviceSetting.ini。
        private int curDeviceIndex = 0;
        private bool is485ControlSpindle = false;//是否在模式
        public System.Windows.Threading.DispatcherTimer ReadTimer = new System.Windows.Threading.DispatcherTimer();//读参数定时器。
        public System.Windows.Threading.DispatcherTimer WriteTimer = new System.Windows.Threading.DispatcherTimer();//写参数定时器。
        public Thread ReadThread; //读线程
        public Thread WriteThread; //写线程
        public bool IsEditing = false;//设备窗口参数正在编辑标志。

        private int repeatTimes = 3;//获取或设置读写数据出错后重复次数
        private int maxDeviceCount = 8;//允许连接最大设备数

        //刷新
        private ICommand refresh = new RefreshCommand();
        //导入
        private ICommand import = new ImportCommand();
        //导出
        private ICommand export = new ExportCommand();
        //设置
        private ICommand setting = new SettingCommand();
        #endregion

        #region 方法
        /// <summary>
        /// 构造DeviceManager对象。
        /// </summary>
        public DeviceManager()
        {
            Name = "ModBusParam";
            DataManager.DynManager.RegisteDynInstance(Name, this);

            // Stays ahead of ReadDeviceSetting so that any restored MaxDeviceCount applies when
            // the list is padded.
            Load = true;

            // Set here rather than only in Instance, so constructing a DeviceManager directly also
            // replaces the shared instance.
            deviceManager = this;

            // Must run before ReadDeviceSetting, which looks up each drive's files in
            // DeviceConfigs.
            GetDeviceNames();

            ReadDeviceSetting();

            ReadTimer.Tick += new EventHandler(readTimer_Tick);
            ReadTimer.Interval = TimeSpan.FromSeconds(1);//每一秒读一次串口Buffer.
            ReadTimer.Start();

            WriteTimer.Tick += new EventHandler(writeTimer_Tick);
            WriteTimer.Interval = TimeSpan.FromSeconds(0.2);//每0.2秒写一次串口Buffer.
            WriteTimer.Start();
        }

        private void readTimer_Tick(object sender, EventArgs e)
        {
            // At most one read thread runs at a time. A tick that finds the previous pass still
            // running is skipped, not queued.
            if (ReadThread != null && ReadThread.IsAlive)
                return;
            ReadThread = new Thread(ReadMonitor);
            ReadThread.Start();
        }

        private void writeTimer_Tick(object sender, EventArgs e)
        {
            if (WriteThread != null && WriteThread.IsAlive)
                return;
            WriteThread = new Thread(WriteMonitor);
            WriteThread.Start();
        }

        /// <summary>
        /// 写数据到变频器监控线程。
        /// </summary>
        public void WriteMonitor()
        {
            // While parameters are being edited, the whole pass is skipped and queued writes wait.
            if (IsEditing)
                return;
            try
            {
                #region 写数据到变频器。
                //--写数据到变频器。
                foreach (DeviceViewModel device in usedDevices)
                {
                    if (device.IsConnected && device.WriteControls.Count > 0)
                    {
                        // Stopping the timer only prevents new read threads from starting during
                        // the write. A read thread that is already running is not interrupted.
                        ReadTimer.Stop();
                        bool isSuccess = false;
                        for (int s = 0; s < repeatTimes; s++)
                        {
                            if (isSuccess)
                                break;
                            // Only the head of each drive's queue is sent per pass, so each drive
                            // gets at most one write every 0.2 s.
                            isSuccess = device.ModbusRtu.WriteData(device, FunctionCodeFlag.WriteSingleRegisters, device.WriteControls[0]);
                        }
                        if (!isSuccess)
                        {
                            Log.Warning(string.Format(Localizer.LS(@"ModBus.UI.WriteError", @"[{0}]{1},{2}={3}:变频器写失败！"),
                                        device.DeviceNo, device.DeviceName, device.WriteControls[0].RegAddr, device.WriteControls[0].CurValue));
                        }
                        // The entry is dropped even after all retries fail, so a failed write is
                        // not sent again. With repeatTimes 0 or less, nothing is sent and the
                        // entry is logged as failed.
                        device.WriteControls.Remove(device.WriteControls[0]);

                        ReadTimer.Start();
                    }
                }
                #endregion
            }
            catch
            {
                ReadTimer.Start();
            }
        }

        /// <summary>
        /// 从变频器读数据监控线程。
        /// </summary>
        public void ReadMonitor()
        {
            if (IsEditing)
                return;
            try
            {
                #region 读数据从变频器。
                foreach (DeviceViewModel device in usedDevices)
                {
                    if (device.IsConnected)
                    {
                        if (device.ReadControls.Count > 0)
                        {
                            Log.Inner(string.Format(Localizer.LS(@"ModBus.UI.ReadStart", @"[{0}]{1}:变频器读取开始."), device.DeviceNo, device.DeviceName));
                            // Walks backwards because each entry is removed after it is read.
                            // Removing entries makes ReadControls a one-shot request list, and
                            // failed reads are not retried in later passes.
                            for (int i = device.ReadControls.Count - 1; i >= 0; i--)
                            {
                                bool isSuccess = false;
                                for (int s = 0; s < repeatTimes; s++)
                                {
                                    if (isSuccess)
                                        break;
                                    isSuccess = device.ModbusRtu.ReadData(device, FunctionCodeFlag.ReadHoldingRegisters, device.ReadControls[i]);
                                }
                                if (!isSuccess)
                                {
                                    Log.Warning(string.Format(Localizer.LS(@"ModBus.UI.ReadError", @"[{0}]{1},{2}={3}:变频器读失败！"),
                                                device.DeviceNo, device.DeviceName, device.ReadControls[i].RegAddr, device.ReadControls[i].CurValue));
                                }
                                device.ReadControls.Remove(device.ReadControls[i]);
                            }
                            Log.Inner(string.Format(Localizer.LS(@"ModBus.UI.ReadEnd", @"[{0}]{1}:变频器读取结束."), device.DeviceNo, device.DeviceName));
                        }

                        #region 监诊故障
                        device.AlarmOn = false;
                        device.AlarmInfo = string.Empty;
                        // With no Alarms or no AlarmInfos, AlarmOn stays false but ActiveAlarms is
                        // neither logged out nor cleared.
                        if (device.Alarms.Count > 0 && device.AlarmInfos.Count > 0)
                        {
                            foreach (ParamViewModel p in device.Alarms)
                            {
                                // The result of ReadData is not checked. Decoding uses whatever
                                // CurValue holds afterwards.
                                device.ModbusRtu.ReadData(device, FunctionCodeFlag.ReadHoldingRegisters, p);
                                int beginBit = 0;
                                // int.TryParse writes 0 on failure, so a blank or non-numeric bit
                                // field becomes 0 rather than keeping the initial value. With
                                // EndBit 0 the width is a single bit.
                                int.TryParse(p.BeginBit, out beginBit);
                                int endBit = 15;
                                int.TryParse(p.EndBit, out endBit);
                                int curValue = 0;
                                int.TryParse(p.CurValue, out curValue);
                                // Padding to 16 digits keeps the substring start at zero or above
                                // for any width up to the 16-bit cap below.
                                string binBit = Convert.ToString(curValue >> beginBit, 2).PadLeft(16, '0');
                                int length = endBit - beginBit;
                                if (length > 15)
                                    length = 15;
                                // Only the width endBit - beginBit + 1 is used, and the field is
                                // cut from the lowest bits after the shift by beginBit. Example: BeginBit 0, EndBit 3,
                                // CurValue 37 gives "0000000000100101", so Substring(12, 4) is
                                // "0101", which is 5. If EndBit is below BeginBit the substring is
                                // empty and Convert.ToInt32 throws, which ends the pass for every
                                // remaining device.
                                string newBinValue = binBit.Substring(binBit.Length - length - 1, length + 1);

                                int bitValue = Convert.ToInt32(newBinValue, 2);
                                // The extracted value is compared as a decimal string with each
                                // alarm row's CurValue. When several Alarms registers match in one
                                // pass, the last one overwrites AlarmInfo, so only one alarm text
                                // is reported per pass.
                                int alarmIndex = device.AlarmInfos.FindIndex(t => t.CurValue == bitValue.ToString());
                                if (alarmIndex >= 0)
                                {
                                    device.AlarmInfo = string.Format("[{0}]{1},{2}:{3}",
                                                device.DeviceNo, device.DeviceName, device.AlarmInfos[alarmIndex].FaultCode, device.AlarmInfos[alarmIndex].FaultType);
                                    device.AlarmOn = true;
                                }
                            }

                            // An alarm is logged through StateIn only on its first appearance,
                            // since ActiveAlarms suppresses repeats. A change from one fault to
                            // another adds the new text, and the old one stays listed until a pass
                            // with no alarm.
                            if (device.AlarmOn)
                            {
                                if (!device.ActiveAlarms.Contains(device.AlarmInfo))
                                {
                                    device.ActiveAlarms.Add(device.AlarmInfo);
                                    Log.StateIn("Error", device.AlarmInfo, device.AlarmInfo);
                                }
                            }
                            else
                            {
                                // Every active alarm is closed with StateOut only when no register
                                // matched in this pass, and then the list is emptied.
                                foreach (string alarmInfo in device.ActiveAlarms)
                                {
                                    Log.StateOut("Information", alarmInfo, string.Format(Localizer.LS(@"ModBus.UI.ExitDeviceFault", @"退出:{0}"), alarmInfo));
                                }
                                device.ActiveAlarms.Clear();
                            }
                        }
                        #endregion

                        #region 读取监视区的数据。
                        if (device.Monitors.Count > 0)
                        {
                            foreach (ParamViewModel p in device.Monitors)
                            {
                                device.ModbusRtu.ReadData(device, FunctionCodeFlag.ReadHoldingRegisters, p);
                            }
                        }
                        #endregion
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 读取设备配置文件DeviceSetting.ini信息。
        /// </summary>
        public void ReadDeviceSetting()
        {
            if (File.Exists(deviceSettingFilePath))
            {
                string curLanguage = Phoenix.G.Localizer.Lang;
                devices.Clear();
                usedDevices.Clear();
                //读取配置文件DeviceSetting.ini内容。
                StreamReader sr = new StreamReader(deviceSettingFilePath, Encoding.Default, false);
                int k = 0; //遍历配置文件DeviceSetting.ini标识。
                int begin = 1; //从第二行开始读，因为第一行是列名标识行。
                sr.Peek();
                while (sr.Peek() > 0)
                {
                    k++;
                    string[] sArray = sr.ReadLine().Trim().Split(',');
                    if (k >= begin + 1 && sArray.Length > 9)
                    {
                        string deviceName = sArray[1].Trim();
                        // "None" and empty names are the placeholder rows and are never loaded as
                        // drives.
                        if (deviceName == "" || deviceName == "None")
                            continue;
                        DeviceSettingViewModel setting = new DeviceSettingViewModel();
                        byte slaveAddress = 0;
                        byte.TryParse(sArray[2].Trim(), out slaveAddress);
                        setting.SlaveAddress = slaveAddress;
                        setting.PortName = sArray[3].Trim();
                        int baudRate = 9600;
                        // As with the other fields here, a value that fails to parse becomes 0
                        // rather than the default shown, because TryParse overwrites the out
                        // variable.
                        int.TryParse(sArray[4].Trim(), out baudRate);
                        setting.BaudRate = baudRate;
                        int dataBits = 8;
                        int.TryParse(sArray[5].Trim(), out dataBits);
                        setting.DataBits = dataBits;
                        setting.Parity = sArray[6].Trim();
                        int stopBits = 2;
                        int.TryParse(sArray[7].Trim(), out stopBits);
                        setting.StopBits = stopBits;

                        DeviceViewModel device = new DeviceViewModel();
                        device.DeviceName = deviceName;
                        int deviceNo = 0;
                        int.TryParse(sArray[0].Trim(), out deviceNo);
                        device.DeviceNo = deviceNo;
                        bool enable = false;
                        bool.TryParse(sArray[8].Trim(), out enable);
                        device.Enable = enable;
                        int commMode = 0;
                        int.TryParse(sArray[9].Trim(), out commMode);
                        device.CommMode = commMode;
                        device.DeviceSetting = setting;

                        if (DeviceConfigs.Count > 0 && DeviceConfigs.ContainsKey(device.DeviceName))
                        {
                            // Any language other than zh-CN, not only en-US, gets the English
                            // parameter and alarm files.
                            switch (curLanguage)
                            {
                                case "zh-CN":
                                    device.ParamFile = DeviceConfigs[device.DeviceName].ParamFile;
                                    device.AlarmFile = DeviceConfigs[device.DeviceName].AlarmFile;
                                    break;
                                case "en-US":
                                default:
                                    device.ParamFile = DeviceConfigs[device.DeviceName].ParamFile_Eng;
                                    device.AlarmFile = DeviceConfigs[device.DeviceName].AlarmFile_Eng;
                                    break;
                            }
                            device.ControlFile = DeviceConfigs[device.DeviceName].ControlFile;
                        }
                        device.Init();
                        devices.Add(device);
                        // The same instance goes into both collections, so edits through either
                        // one are visible in the other.
                        usedDevices.Add(device);
                    }
                }
                sr.Close();
            }
            // Placeholders go only into devices, never into usedDevices. They all get DeviceNo
            // equal to usedDevices.Count. For example, 3 loaded drives with a maximum of 8 give
            // five "None" entries numbered 3. This also runs when the file is missing, giving
            // eight entries numbered 0. Rows beyond the maximum are not trimmed.
            while (devices.Count < maxDeviceCount)
            {
                string deviceName = "None";
                DeviceSettingViewModel setting = new DeviceSettingViewModel();
                DeviceViewModel device = new DeviceViewModel();
                device.DeviceNo = usedDevices.Count;
                device.DeviceName = deviceName;
                device.DeviceSetting = setting;
                devices.Add(device);
            }
            if (devices.Count > 0)
                curDevice = devices[0];
        }

        /// <summary>
        /// 存储ReadDeviceSetting中的所有信息DeviceSettings到DeviceSetting.ini。
        /// </summary>
        /// <returns>保存成功则返回true，否则返回false。</returns>
        public bool SaveDeviceSetting()
        {
            try
            {
                // The column order must match the indexes that ReadDeviceSetting reads.
                string firstLine = @"No,Name,SlaveAddress,PortName,BaudRate,DataBits,Parity,StopBits,Enable,CommMode";
                string newLine = "";
                // Must use the same encoding as the reader in ReadDeviceSetting. Enable is written
                // as True/False, which bool.TryParse reads back.
                StreamWriter sw = new StreamWriter(deviceSettingFilePath, false, Encoding.Default);//一定要和读取头的编码格式一致
                sw.WriteLine(firstLine);
                for (int n = 0; n < usedDevices.Count; n++)
                {
                    // Placeholder rows are not saved, which matches the skip in ReadDeviceSetting.
                    if (usedDevices[n].DeviceName == "None" || usedDevices[n].DeviceName == "")
                        continue;
                    newLine = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                            usedDevices[n].DeviceNo, usedDevices[n].DeviceName,
                            usedDevices[n].DeviceSetting.SlaveAddress, usedDevices[n].DeviceSetting.PortName, usedDevices[n].DeviceSetting.BaudRate,
                            usedDevices[n].DeviceSetting.DataBits, usedDevices[n].DeviceSetting.Parity, usedDevices[n].DeviceSetting.StopBits,
                            usedDevices[n].Enable, usedDevices[n].CommMode);
                    sw.WriteLine(newLine);
                }
                sw.Close();
                Log.Information(Localizer.LS(@"ModBus.UI.SaveDeviceSettingOk", @"保存成功."));
                return true;
            }
            catch
            {
                Log.Warning(Localizer.LS(@"ModBus.UI.SaveDeviceSettingFail", @"保存失败！"));
                return false;
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 描述COM参数管理器的DynamicParam（动态参数）对象名称
        /// </summary>
        public string Name { get; set; }

        public bool Load
        {
            set
            {
                if (value)
                {
                    SerializationContext context = SerializationContext.GetContext(this);
                    context.Deserialize(Obledex.Phoenix.Framework.PresistenceService.Load(this));
                    // Writes the loaded state back at once, so the persisted form matches what was
                    // just applied.
                    this.Save = true;
                }
            }
        }

        public bool Save
        {
            set
            {
                if (value)
                {
                    SerializationContext context = SerializationContext.GetContext(this);
                    Obledex.Phoenix.Framework.PresistenceService.Save(this, context.Serialize());
                }
            }
        }

        /// <summary>
        /// 获取静态实例
        /// </summary>
        public static DeviceManager Instance
        {
            get
            {
                if (deviceManager == null)
                    deviceManager = new DeviceManager();
                return deviceManager;
            }
        }

        /// <summary>
        /// 获取或设置Device对象集合。
        /// </summary>
        public ObservableCollection<DeviceViewModel> Devices
        {
            get { return devices; }
            set
            {
                if (devices != value)
                {
                    devices = value;
                    OnPropertyChanged("Devices");
                }
            }
        }

        /// <summary>
        /// 获取或设置Device对象集合。
        /// </summary>
        public ObservableCollection<DeviceViewModel> UsedDevices
        {
            get { return usedDevices; }
            set
            {
                if (usedDevices != value)
                {
                    usedDevices = value;
                    OnPropertyChanged("UsedDevices");
                }
            }
        }

        /// <summary>
        /// 获取或设置当前Device对象实例。
        /// </summary>
        public DeviceViewModel CurDevice
        {
            get { return curDevice; }
            set
            {
                if (curDevice != value)
                {
                    curDevice = value;
                    OnPropertyChanged("CurDevice");
                }
            }
        }

        /// <summary>
        /// 获取当前计算机串口集合。
        /// </summary>
        public List<string> PortNames
        {
            get
            {
                // Re-read from the registry on each get into the same list instance, so a list
                // returned earlier changes as well.
                RegistryKey RegKey = Registry.LocalMachine.OpenSubKey(@"Hardware\DeviceMap\SerialComm");
                portNames.Clear();
                if (RegKey == null)
                    return portNames;
                string[] sSubKeys = RegKey.GetValueNames();
                for (int i = 0; i < sSubKeys.Length; i++)
                {
                    portNames.Add((string)RegKey.GetValue(sSubKeys[i]));
                }
                return portNames;
            }

        }

        private void GetDeviceNames()
        {
            if (Directory.Exists(deviceFilePath))
            {
                // With the trailing separator, GetDirectoryName returns the configuration folder
                // itself.
                DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(deviceFilePath));
                FileInfo[] files = dir.GetFiles();

                deviceNames.Clear();
                DeviceConfigs.Clear();
                foreach (FileInfo file in files)//遍历
                {
                    // Files are named Name.kind.lang.csv. For example, Drive.pmt.en-us.csv sets
                    // ParamFile_Eng for Drive. Drive.ctl.csv splits into three parts and sets
                    // ControlFile, with no language. Every .csv file adds its first part to
                    // deviceNames once.
                    if (Path.GetExtension(file.Name).ToLower().Equals(".csv"))//点
                    {
                        string[] sArray = file.Name.Split('.');
                        string fullPath = Path.Combine(deviceFilePath, file.Name);
                        if (sArray.Length > 1)
                        {
                            if (deviceNames.IndexOf(sArray[0].Trim()) < 0)
                                deviceNames.Add(sArray[0].Trim());
                        }

                        if (sArray.Length > 2)
                        {
                            DeviceConfigViewModel dc = null;
                            if (DeviceConfigs.ContainsKey(sArray[0].Trim()))
                            {
                                dc = DeviceConfigs[sArray[0].Trim()];
                            }
                            else
                            {
                                dc = new DeviceConfigViewModel();
                            }
                            dc.Name = sArray[0].Trim();
                            if (sArray[1].ToLower().Equals("pmt") && sArray[2].ToLower().Equals("zh-cn"))
                            {
                                dc.ParamFile = fullPath;
                            }
                            if (sArray[1].ToLower().Equals("pmt") && sArray[2].ToLower().Equals("en-us"))
                            {
                                dc.ParamFile_Eng = fullPath;
                            }
                            if (sArray[1].ToLower().Equals("alm") && sArray[2].ToLower().Equals("zh-cn"))
                            {
                                dc.AlarmFile = fullPath;
                            }
                            if (sArray[1].ToLower().Equals("alm") && sArray[2].ToLower().Equals("en-us"))
                            {
                                dc.AlarmFile_Eng = fullPath;
                            }
                            if (sArray[1].ToLower().Equals("ctl"))
                            {
                                dc.ControlFile = fullPath;
                            }
                            // Existing entries are reused so that files of several kinds for one
                            // name are merged into a single config.
                            DeviceConfigs[dc.Name] = dc;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取或设置描述Device参数文件名称的字符串的集合
        /// </summary>
        public List<string> DeviceNames
        {
            get { return deviceNames; }
        }

        /// <summary>
        /// 获取设备窗口对话模式。
        /// </summary>
        public bool ShowDeviceViewDialog
        {
            set
            {
                if (value)
                {
                    ModBusView mbView = new ModBusView();
                }
            }
        }

        /// <summary>
        /// 获取或设置当前设备编号。
        /// </summary>
        public int CurDeviceIndex
        {
            get { return curDeviceIndex; }
            set
            {
                // Out-of-range values are ignored and the previous index is kept.
                if (value > -1 && value < this.UsedDevices.Count)
                {
                    curDeviceIndex = value;
                }
            }
        }

        public bool SetCurDevice
        {
            set
            {
                if (value)
                {
                    // Indexes UsedDevices, not Devices. Throws when UsedDevices is empty.
                    CurDevice = this.UsedDevices[curDeviceIndex];
                }
            }
        }

        public bool Is485ControlSpindle
        {
            get
            {
                // Recomputed on each get: true when any used drive is enabled.
                is485ControlSpindle = false;
                foreach (var item in UsedDevices)
                {
                    if (item.Enable)
                    {
                        is485ControlSpindle = true;
                        break;
                    }
                }
                return is485ControlSpindle;
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand Refresh
        {
            get { return refresh; }
        }
        /// <summary>
        /// 导入
        /// </summary>
        public ICommand Import
        {
            get { return import; }
        }
        /// <summary>
        /// 导出
        /// </summary>
        public ICommand Export
        {
            get { return export; }
        }
        /// <summary>
        /// 设置
        /// </summary>
        public ICommand Setting
        {
            get { return setting; }
        }

        /// <summary>
        /// 获取或设置读写数据出错后重复次数
        /// </summary>
        [Obledex.Phoenix.Framework.Param("Control"),
         Attr("Name", "${LS:ModBus.Param.RepeatTimes, 写数据重复次数}"),
         Attr("Desc", "${LS:ModBus.Param.RepeatTimes_Desc, 向变频器写数据失败，重复写数据的次数。}"),
         Attr("Tag", "Manufacturer")]
        public int RepeatTimes
        {
            set
            {
                if (value != repeatTimes)
                {
                    repeatTimes = value;
                }
            }
            get { return repeatTimes; }
        }
        /// <summary>
        /// 获取或设置允许连接最大设备数
        /// </summary>
        [Obledex.Phoenix.Framework.Param("Control"),
         Attr("Name", "${LS:ModBus.Param.MaxDeviceCount, 最大设备数}"),
         Attr("Desc", "${LS:ModBus.Param.MaxDeviceCount_Desc, 允许连接的最大设备数。}"),
         Attr("Tag", "Manufacturer")]
        public int MaxDeviceCount
        {
            set
            {
                if (value != maxDeviceCount)
                {
                    maxDeviceCount = value;
                }
            }
            get { return maxDeviceCount; }
        }
        #endregion

        #region 接口
        /// <summary>
        /// 定义PropertyChanged事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 通知客户？表示属性已新建并可用，并允许客户每当数据模型变更时做出适当的响应。
        /// </summary>
        /// <param name="propertyName">引发事件的属性名。</param>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
