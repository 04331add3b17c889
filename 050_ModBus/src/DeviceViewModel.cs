/*
 * Loads a device's parameter, alarm and control definitions from three comma-separated files,
 * opens a ModBusRtu link for the device and keeps it alive with a one-second timer that starts a
 * background reconnection check. Spindle command properties convert requested speeds into values
 * on shared control entries and append those entries to WriteControls, while monitor properties
 * turn the text values held in Monitors back into numbers. Init must run first, because every
 * member that talks to the bus uses ModbusRtu, which Init creates. The connection flags are shared
 * between the UI thread and the poll thread and are changed under connectLock. Dispose stops the
 * timer, blocks further reconnection and closes the link.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Obledex.Phoenix.Framework;

namespace ModBus
{
    /// <summary>
    /// Only the settings properties near the top (Enable through ParamInfos) raise PropertyChanged.
    /// The state, command and monitor properties further down change silently.
    /// </summary>
    public class DeviceViewModel : IDisposable
    {
        /// <summary>
        /// Init checks this first. While it is false, no file is read, no connection is made and
        /// ModbusRtu stays null.
        /// </summary>
        private bool enable;

        private int deviceNo;

        private string deviceName = string.Empty;

        /// <summary>
        /// Init passes these paths to ReadParam, ReadAlarmInfo and ReadControlInfo. A path that
        /// does not exist makes the matching reader return without touching its list.
        /// </summary>
        private string paramFile = string.Empty;

        private  string alarmFile = string.Empty;

        private string controlFile = string.Empty;

        private DeviceSettingViewModel deviceSetting = new DeviceSettingViewModel();

        /// <summary>
        /// Rows of the parameter file in file order. CurParamIndex selects from this list and
        /// SaveParam writes it back.
        /// </summary>
        private ObservableCollection<ParamViewModel> paramInfos = new ObservableCollection<ParamViewModel>();


        private int curParamIndex = 0;

        private List<AlarmInfoViewModel> alarmInfos = new List<AlarmInfoViewModel>();


        /// <summary>
        /// Filled in control-file row order. Index 0 is used by SpindleCwOn, 1 by SpindleCcwOn, 2
        /// by SpindleOff, and 3 by SpindleS, SpindleSR, SpindleFrequency and SpindleAVC. If a row
        /// is missing, the later entries move down one index.
        /// </summary>
        private List<ParamViewModel> controls = new List<ParamViewModel>();

        private List<ParamViewModel> alarms = new List<ParamViewModel>();

        /// <summary>
        /// Index 0 feeds MonitorCurrent, 1 feeds MonitorSpindleS and MonitorRunningFrequency, and 2
        /// feeds MonitorLoadRate.
        /// </summary>
        private List<ParamViewModel> monitors = new List<ParamViewModel>();

        private List<ParamViewModel> readControls = new List<ParamViewModel>();

        /// <summary>
        /// Spindle commands append the same objects that sit in controls, so one entry can appear
        /// several times. A later speed change also alters the CurValue of an entry appended
        /// earlier.
        /// </summary>
        private List<ParamViewModel> writeControls = new List<ParamViewModel>();

        /// <summary>
        /// Null until Init runs. ReadAllParam, ReadCurParam, WriteCurParam and Connect all call it
        /// directly.
        /// </summary>
        public ModBusRtu ModbusRtu;

        /// <summary>
        /// Holds the most recent poll thread, so a tick can tell whether GetDeviceState is still
        /// running.
        /// </summary>
        Thread stateThread = null;
        /// <summary>
        /// A WPF DispatcherTimer raises Tick on the dispatcher of the thread that created this
        /// instance. Only Init starts it.
        /// </summary>
        System.Windows.Threading.DispatcherTimer stateTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Connect, GetDeviceState and Dispose write this under connectLock. Init writes it before
        /// the timer starts.
        /// </summary>
        private bool isConnected = false;

        // Set while the connection is closed on request, so the poll does not reopen it.
        private bool userDisconnected = false;

        /// <summary>
        /// Serialises connecting and disconnecting between the Connect setter, the poll thread and
        /// Dispose.
        /// </summary>
        private readonly object connectLock = new object();

        /// <summary>
        /// Latch that makes GetDeviceState log one state-in entry per outage and one state-out
        /// entry per recovery.
        /// </summary>
        private bool isShowDeviceState = false;

        private bool alarmOn = false;

        private string alarmInfo = string.Empty;

        public List<string> ActiveAlarms = new List<string>();


        public DeviceViewModel()
        {
        }

        ~DeviceViewModel()
        {
        }


        /// <summary>
        /// 启用
        /// </summary>
        public bool Enable
        {
            get { return enable; }
            set
            {
                // A value is stored and reported only when it differs, so assigning the current
                // value raises no PropertyChanged. The other notifying setters follow the same
                // pattern.
                if (enable != value)
                {
                    enable = value;
                    OnPropertyChanged("Enable");
                }
            }
        }


        /// <summary>
        /// 设备序号
        /// </summary>
        public int DeviceNo
        {
            get { return deviceNo; }
            set
            {
                if (deviceNo != value)
                {
                    deviceNo = value;
                    OnPropertyChanged("DeviceNo");
                }
            }
        }


        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                if (deviceName != value)
                {
                    deviceName = value;
                    OnPropertyChanged("DeviceName");
                }
            }
        }


        /// <summary>
        /// 参数文件
        /// </summary>
        public string ParamFile
        {
            get { return paramFile; }
            set
            {
                if (paramFile != value)
                {
                    paramFile = value;
                    OnPropertyChanged("ParamFile");
                }
            }
        }

        /// <summary>
        /// 报警信息文件
        /// </summary>
        public string AlarmFile
        {
            get { return alarmFile; }
            set
            {
                if (alarmFile != value)
                {
                    alarmFile = value;
                    OnPropertyChanged("AlarmFile");
                }
            }
        }

        /// <summary>
        /// 控制信息文件
        /// </summary>
        public string ControlFile
        {
            get { return controlFile; }
            set
            {
                if (controlFile != value)
                {
                    controlFile = value;
                    OnPropertyChanged("ControlFile");
                }
            }
        }

        /// <summary>
        /// 参数配置
        /// </summary>
        public DeviceSettingViewModel DeviceSetting
        {
            get { return deviceSetting; }
            set
            {
                if (deviceSetting != value)
                {
                    deviceSetting = value;
                    OnPropertyChanged("DeviceSetting");
                }
            }
        }

        /// <summary>
        /// 变频器参数信息
        /// </summary>
        public ObservableCollection<ParamViewModel> ParamInfos
        {
            get { return paramInfos; }
            set
            {
                if (paramInfos != value)
                {
                    paramInfos = value;
                    OnPropertyChanged("ParamInfos");
                }
            }
        }

        /// <summary>
        /// 当前参数
        /// </summary>
        public ParamViewModel CurParam { get; set; }


        /// <summary>
        /// 当前参数索引
        /// </summary>
        public int CurParamIndex
        {
            get { return curParamIndex; }
            set
            {
                // Out-of-range values are ignored and leave both the index and CurParam unchanged.
                // With 5 rows, 5 or -1 does nothing, and any value does nothing while ParamInfos
                // is empty. CurParam stays null until a valid index is assigned.
                if (value > -1 && value < ParamInfos.Count)
                {
                    curParamIndex = value;
                    CurParam = ParamInfos[curParamIndex];
                }
            }
        }


        /// <summary>
        /// 读取所有参数
        /// </summary>
        public bool ReadAllParam
        {
            set
            {
                // Write-only trigger: assigning true reads the parameters over the bus, and false
                // does nothing.
                if (value)
                {
                    ModbusRtu.ReadParamInfo(this);
                }

            }
        }


        /// <summary>
        /// 读取当前参数
        /// </summary>
        public string ReadCurParam
        {
            get
            {
                // Each evaluation of this getter performs a bus read of CurParam's holding
                // register. It returns empty text when no parameter is selected or the read
                // reports failure.
                if (CurParam != null)
                {
                    if (ModbusRtu.ReadData(this, FunctionCodeFlag.ReadHoldingRegisters, CurParam))
                    {
                        return CurParam.CurValue;
                    }
                }
                return string.Empty;
            }
        }


        /// <summary>
        /// 写入当前参数
        /// </summary>
        public string WriteCurParam
        {
            set
            {
                if (CurParam != null)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // CurValue is updated before WriteData is called, so the single-register
                        // write sends the new text. Null or empty input is ignored.
                        CurParam.CurValue = value;
                        ModbusRtu.WriteData(this, FunctionCodeFlag.WriteSingleRegisters, CurParam);
                    }
                }
            }
        }

        /// <summary>
        /// 错误码信息
        /// </summary>
        public List<AlarmInfoViewModel> AlarmInfos
        {
            get { return alarmInfos; }
            set
            {
                // Replaces the list without a change notification. The same applies to Controls,
                // Alarms, Monitors, ReadControls and WriteControls.
                if (alarmInfos != value)
                {
                    alarmInfos = value;
                }
            }
        }


        /// <summary>
        /// 控制信息
        /// </summary>
        public List<ParamViewModel> Controls
        {
            get { return controls; }
            set
            {
                if (controls != value)
                {
                    controls = value;
                }
            }
        }

        /// <summary>
        /// 报警信息
        /// </summary>
        public List<ParamViewModel> Alarms
        {
            get { return alarms; }
            set
            {
                if (alarms != value)
                {
                    alarms = value;
                }
            }
        }


        /// <summary>
        /// 检测参数
        /// </summary>
        public List<ParamViewModel> Monitors
        {
            get { return monitors; }
            set
            {
                if (monitors != value)
                {
                    monitors = value;
                }
            }
        }

        /// <summary>
        /// 读控制参数
        /// </summary>
        public List<ParamViewModel> ReadControls
        {
            get { return readControls; }
            set { readControls = value; }
        }

        /// <summary>
        /// 写控制参数
        /// </summary>
        public List<ParamViewModel> WriteControls
        {
            get { return writeControls; }
            set { writeControls = value; }
        }


        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            // Only records a flag; it neither opens nor closes the link. The Connect property does
            // that.
            set
            {
                if (value != isConnected)
                {
                    isConnected = value;
                }
            }
        }


        /// <summary>
        /// 报警状态
        /// </summary>
        public bool AlarmOn
        {
            get {
                return alarmOn;
            }
            set
            {
                if (value != alarmOn)
                {
                    alarmOn = value;
                }
            }
        }

        /// <summary>
        /// 报警内容
        /// </summary>
        public string AlarmInfo {
            get
            {
                return alarmInfo;
            }
            set
            {
                if (value != alarmInfo)
                {
                    alarmInfo = value;
                }
            }
        }


        /// <summary>
        /// 连接
        /// </summary>
        public bool Connect
        {
            set
            {
                lock (connectLock)
                {
                    // Set before acting in both directions. Passing true clears the flag even if
                    // the connect attempt fails, so the poll keeps retrying. Passing false stops
                    // the poll from reopening the link.
                    userDisconnected = !value;
                    if (value)
                    {
                        if (!isConnected)
                        {
                            isConnected = ModbusRtu.Connect(this);
                        }
                    }
                    else
                    {
                        if (isConnected)
                        {
                            // The link is closed only when it is believed open; a second false
                            // does nothing.
                            ModbusRtu.DisConnect(this);
                            isConnected = false;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Loads the three files, then creates the link and starts polling. Each call creates a new
        /// ModBusRtu and subscribes stateTimer_Tick again.
        /// </summary>
        public void Init()
        {
            //若设备禁用直接退出
            if (!Enable)
            {
                return;
            }
            //读取参数配置文件
            ReadParam(this.ParamFile);
            //读取报警配置文件
            ReadAlarmInfo(this.AlarmFile);
            //读取控制信息
            ReadControlInfo(this.ControlFile);

            ModbusRtu = new ModBusRtu(this);
            // A failed connect is only logged. The timer still starts, so GetDeviceState retries
            // about once a second.
            isConnected = ModbusRtu.Connect(this);
            if (isConnected)
            {
                Obledex.Phoenix.LogService.Log.Information(string.Format(Obledex.Phoenix.Localization.Localizer.LS("ModBus.UI.ConnectOk", "[{0}]{1}:变频器连接成功."),DeviceNo,DeviceName));
            }
            else
            {
                Obledex.Phoenix.LogService.Log.Error(string.Format(Obledex.Phoenix.Localization.Localizer.LS("ModBus.UI.ConnectFail", "[{0}]{1}:变频器连接失败！"),DeviceNo,DeviceName));
            }

            stateTimer.Tick += new EventHandler(stateTimer_Tick);
            stateTimer.Interval = TimeSpan.FromSeconds(1);
            stateTimer.Start();


        }

        private void stateTimer_Tick(object sender, EventArgs e) {
            // A tick is skipped while the previous check is still running. If one connect attempt
            // takes 3 seconds, the two ticks in between start no thread, so threads do not pile
            // up.
            if (stateThread != null && stateThread.IsAlive)
            { 
                return; 
            }

            //如果没在读数据就开启一个线程去读
            stateThread = new Thread(new ThreadStart(GetDeviceState));
            // Each check runs on a new thread so that a slow connect does not block the dispatcher
            // thread.
            stateThread.Start();


        }

        /// <summary>
        /// Runs on the poll thread. It reconnects when needed and logs changes between connected
        /// and disconnected.
        /// </summary>
        public void GetDeviceState() {
            lock (connectLock)
            {
                if (userDisconnected)
                {
                    // After a requested disconnect or Dispose, the check stops here and does not
                    // reopen the link.
                    return;
                }
                if (!IsConnected)
                {
                    // Reconnecting inside the lock prevents it from interleaving with the Connect
                    // setter or Dispose.
                    this.isConnected = this.ModbusRtu.Connect(this);
                }
            }

            string errorContent = string.Format(Obledex.Phoenix.Localization.Localizer.LS("ModBus.UI.ConnectFail", "[{0}]{1}:变频器连接失败！"), this.DeviceNo, this.DeviceName);

            // Trace: the first failing check logs state-in and sets the latch, and further
            // failures log nothing. The first success after that logs state-out and clears the
            // latch.
            if (!isConnected && !isShowDeviceState)
            {
                Obledex.Phoenix.LogService.Log.StateIn("Error", "DeviceState", errorContent);
                isShowDeviceState = true;
            }

            if (isConnected && isShowDeviceState)
            {
                Obledex.Phoenix.LogService.Log.StateOut("Information","DeviceState",string.Format(Obledex.Phoenix.Localization.Localizer.LS("ModBus.UI.ExitDeviceFault", "退出:{0}"),errorContent));
                isShowDeviceState = false;
            }
        
        }


        /// <summary>
        /// Stored only; nothing here reads it except the getter.
        /// </summary>
        private int commMode = 1;

        /// <summary>
        /// Last speed turned into a control value. SpindleS compares against it to skip repeats.
        /// </summary>
        private double spindleS = 0.0;

        /// <summary>
        /// Starts at 1.0 and changes only through SpindleSR.
        /// </summary>
        private double spindleSR = 1.0;

        public int CommMode
        {
            get 
            {
                return commMode;
            }
            set
            {
                if (commMode != value)
                {
                    commMode = value;
                }
            }
        }


        /// <summary>
        /// 主轴正转
        /// </summary>
        public bool SpindleCwOn
        {
            get
            {
                return spindleCwOn;
            }
            set
            {
                // A start needs a connection and control 0. Without them the flag stays false and
                // nothing is appended.
                if (value)
                {
                    if (controls == null || controls.Count < 1 || !IsConnected)
                    {
                        spindleCwOn = false;
                        return;
                    }
                    ParamViewModel controlModel = controls[0];
                    writeControls.Add(controlModel);
                    spindleCwOn = true;
                }
                else
                {
                    // Clearing the flag appends the stop entry through SpindleOff, which needs 3
                    // controls. The flag is cleared even if that stop was not appended.
                    this.SpindleOff = true;
                    spindleCwOn = false;
                }
            }
        }
        private bool spindleCwOn = false;

        public bool SpindleCcwOn
        {
            get
            {
                return spindleCcwOn;
            }
            set
            {
                if (value)
                {
                    // Reverse needs a connection and at least 2 controls. Otherwise it behaves
                    // like a failed forward start.
                    if (controls == null || controls.Count < 2 || !IsConnected)
                    {
                        spindleCcwOn = false;
                        return;
                    }
                    ParamViewModel controlModel = controls[1];
                    writeControls.Add(controlModel);
                    spindleCcwOn = true;
                }
                else
                {
                    this.SpindleOff = true;
                    spindleCcwOn = false;
                }
            }
        }
        private bool spindleCcwOn = false;

        public bool SpindleOff
        {
            get
            {
                return spindleOff;
            }
            set
            {
                // Assigning false does nothing. Starting a direction does not reset this flag, so
                // it can still read true while the spindle has been started.
                if (value)
                {
                    // When the stop cannot be appended (fewer than 3 controls or no connection),
                    // the flag becomes false.
                    if (controls == null || controls.Count < 3 || !IsConnected)
                    {
                        spindleOff = false;
                        return;
                    }
                    ParamViewModel controlModel = controls[2];
                    writeControls.Add(controlModel);
                    spindleOff = true;
                }
                
            }
        }
        private bool spindleOff = true;


        public double SpindleS
        {
            get
            {
                return spindleS;
            }
            set
            {
                // This guard comes before the equality check. A value rejected while disconnected
                // leaves spindleS unchanged, so the same value is accepted once reconnected.
                if (controls == null || controls.Count < 4 || !IsConnected)
                {
                    return;
                }
                if (value == spindleS)
                {
                    return ;
                }
                
                ParamViewModel controlModel = controls[3];

                double curValue = 0;

                if (Phoenix.G.ModBusM.FrequencyControlMode == 0)
                {
                    // Mode 0 converts speed to frequency through pole pairs. For example, 1200 /
                    // 60 × 2 pole pairs × SR 1.0 gives 40.
                    curValue = value / 60 * Phoenix.G.ModBusM.PolePair * Phoenix.G.Ch0.Spindle.SR;
                }
                else
                {
                    if (Phoenix.G.Ch0.Spindle.SMax > 0)
                    {
                        // Other modes scale against the maximum speed. For example, 1500 / 3000 ×
                        // FrequencyRange 50 × SR 1.0 gives 25. When SMax is 0 or less, the value
                        // stays 0 and "0" is written.
                        curValue = value / Phoenix.G.Ch0.Spindle.SMax * Phoenix.G.ModBusM.FrequencyRange * Phoenix.G.Ch0.Spindle.SR;
                    }
                }

                // double.ToString() formats using the current culture.
                controlModel.CurValue = curValue.ToString();
                // The cache is updated only after a value has been computed and queued.
                spindleS = value;
                writeControls.Add(controlModel);
            }
        }



        public double SpindleSR
        {
            get
            {
                return spindleSR;
            }
            set
            {
                if (controls == null || controls.Count < 4 || !IsConnected)
                {
                    return;
                }

                if (value == spindleSR)
                {
                    return;
                }

                ParamViewModel controlModel = controls[3];

                double curValue = 0;

                if (Phoenix.G.ModBusM.FrequencyControlMode == 0)
                {
                    // Same formula as SpindleS, with the roles swapped: value is the ratio and the
                    // global Spindle.S is the speed, not the spindleS field. For example, 0.5 / 60
                    // × 2 × 1200 gives 20.
                    curValue = value / 60 * Phoenix.G.ModBusM.PolePair * Phoenix.G.Ch0.Spindle.S;
                }
                else
                {
                    if (Phoenix.G.Ch0.Spindle.SMax > 0)
                    {
                        curValue = value / Phoenix.G.Ch0.Spindle.SMax * Phoenix.G.ModBusM.FrequencyRange * Phoenix.G.Ch0.Spindle.S;
                    }
                }

                controlModel.CurValue = curValue.ToString();
                spindleSR = value;
                writeControls.Add(controlModel);
            }
        }


        public double SpindleFrequency
        {
            set
            {
                if (controls == null || controls.Count < 4 || !IsConnected)
                {
                    return;
                }
                ParamViewModel controlModel = controls[3];
                
                // The frequency is passed through unscaled. There is no equality check, so every
                // assignment appends the entry again.
                double curValue = value ;
                controlModel.CurValue = curValue.ToString();

                writeControls.Add(controlModel);
            }
        }


        public double SpindleAVC
        {
            set
            {
                if (controls == null || controls.Count < 4 || !IsConnected)
                {
                    return;
                }
                ParamViewModel controlModel = controls[3];
                // Scales speed against SMax onto 0–10. For example, 1500 / 3000 × 10 gives 5.
                double curValue = value / Phoenix.G.Ch0.Spindle.SMax * 10;
                controlModel.CurValue = curValue.ToString();
                
                writeControls.Add(controlModel);
            }
        }

        public double MonitorCurrent {
            get
            {

                if (monitors == null || monitors.Count < 1 || !IsConnected)
                {
                    // Returns 0 when disconnected or when there is no monitor row. Unparsable text
                    // also yields 0, because TryParse leaves curValue at 0.
                    return 0.0;
                }
                else {

                    ParamViewModel monitorModel = monitors[0];
                    double curValue = 0.0;
                    double.TryParse(monitorModel.CurValue, out curValue);
                    return curValue;
                
                }

               


            
            }
        }




        public double MonitorSpindleS {
            get {

                if (monitors == null || monitors.Count < 2 || !IsConnected)
                {
                    return 0.0;
                }
                else
                {

                    ParamViewModel monitorModel = monitors[1];
                    double curValue = 0.0;
                    double.TryParse(monitorModel.CurValue, out curValue);
                    double monitorS = 0;
                    if (Phoenix.G.ModBusM.FrequencyControlMode == 0)
                    {
                        if (Phoenix.G.ModBusM.PolePair != 0)
                        {
                            // Inverse of the SpindleS conversion. For example, 40 × 60 / 2 pole
                            // pairs gives 1200. A pole-pair count of 0 returns 0.
                            monitorS = curValue * 60 / Phoenix.G.ModBusM.PolePair;
                        }
                        
                    }
                    else {
                        // For example, 25 × SMax 3000 / FrequencyRange 50 gives 1500.
                        monitorS = curValue * Phoenix.G.Ch0.Spindle.SMax / Phoenix.G.ModBusM.FrequencyRange;
                    }

                    
                    return monitorS;

                }
            }
        }


        public double MonitorRunningFrequency
        {
            get
            {

                if (monitors == null || monitors.Count < 2 || !IsConnected)
                {
                    return 0.0;
                }
                else {

                    // Reads the same monitor row as MonitorSpindleS, but returns the raw value.
                    ParamViewModel monitorModel = monitors[1];
                    double curValue = 0.0;
                    double.TryParse(monitorModel.CurValue, out curValue);
                    return curValue;
                
                }

               


            
            }
        }





        public double MonitorLoadRate
        {
            get
            {

                if (monitors == null || monitors.Count < 3 || !IsConnected)
                {
                    return 0.0;
                }
                else
                {

                    ParamViewModel monitorModel = monitors[2];
                    double curValue = 0.0;
                    double.TryParse(monitorModel.CurValue, out curValue);
                    return curValue;

                }




            }
        }




        public bool SpindleZeroSpeed
        {
            get
            {
                // Also true while disconnected, because MonitorRunningFrequency then returns 0.
                if (MonitorRunningFrequency <= 0.0)
                {
                    spindleZeroSpeed = true;
                }
                else {
                    spindleZeroSpeed = false;
                }

                
                return spindleZeroSpeed;
            }
        }


        public bool SpindleReachSpeed
        {
            get
            {
                // Compares the measured speed with a percentage of the commanded S × SR. For
                // example, S 1000 × SR 1 × 90 / 100 gives a threshold of 900. With S at 0 the
                // threshold is 0, so this is true even at standstill.
                if (MonitorSpindleS >= (Phoenix.G.Ch0.Spindle.S * Phoenix.G.Ch0.Spindle.SR * (Phoenix.G.ModBusM.ReachSpeedPer / 100)))
                {
                    spindleReachSpeed = true;
                }
                else
                {
                    spindleReachSpeed = false;
                }
                return spindleReachSpeed;
            }
        }

        /// <summary>
        /// Recomputed on every read of its property. The stored value is only the last result.
        /// </summary>
        private bool spindleZeroSpeed = true;

        private bool spindleReachSpeed = false;


        


        public void ReadParam(string paramFilePath)
        {
            if (!File.Exists(paramFilePath))
            {
                return  ;
            }
            try
            {

                // The list is cleared only once the file exists. An exception part way through
                // leaves the rows read so far.
                paramInfos.Clear();
                
                // Read with Encoding.Default, the same encoding SaveParam writes with.
                StreamReader ss = new StreamReader(paramFilePath, Encoding.Default, false);
                
                
                int lineNum = 0;
                int startLineNum = 1;
                

                ss.Peek();
                // Peek returns -1 at end of stream, which ends the loop.
                while (ss.Peek() > 0)
                {
                    lineNum++;
                    
                    string[] record = ss.ReadLine().Trim().Split(',');
                    

                    // The first line is treated as a header and skipped. Rows with fewer than 11
                    // fields are dropped, and blank lines still advance lineNum.
                    if (lineNum >= (startLineNum + 1) && record.Length > 10)
                    {
                        ParamViewModel pModel = new ParamViewModel();
                        pModel.RegAddr = record[0].Trim();
                        pModel.ParamNo = record[1].Trim();
                        // Rows without a register address or parameter number are skipped.
                        if (string.IsNullOrEmpty(pModel.RegAddr) || string.IsNullOrEmpty(pModel.ParamNo))
                        {
                            continue;
                        }
                        pModel.Name = record[2].Trim();
                        pModel.CurValue = record[3].Trim();
                        pModel.DefaultV = record[4].Trim();
                        pModel.MinV = record[5].Trim();
                        pModel.MaxV = record[6].Trim();
                        pModel.Unit = record[7].Trim();
                        pModel.Attri = record[8].Trim();
                        pModel.Multiple = record[9].Trim();
                        pModel.Desc = record[10].Trim();
                        ParamInfos.Add(pModel);
                    }
                }
                ss.Close();

            }
            catch(Exception e)
            {
                Obledex.Phoenix.LogService.Log.Error(e.ToString());
            }

        }

        /// <summary>
        /// Writes a header line, then one row per parameter in the column order ReadParam reads:
        /// RegAddr, ParamNo, Name through Desc. ReadParam skips the header, so its text is never
        /// parsed.
        /// </summary>
        public bool SaveParam(string paramFilePath)
        {
            try
            {

                string headline = "RegAddr,ParamNo,ParamType,Name,CurValue,DefaultV,MinV,MaxV,Unit,Attri,Multiple,Desc";

                string wLine = "";

                // false overwrites any existing file.
                StreamWriter ss = new StreamWriter(paramFilePath, false, Encoding.Default);

                ss.WriteLine(headline);

                for (int i = 0; i < paramInfos.Count; i++)
                {
                    
                    wLine = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
                        paramInfos[i].RegAddr, paramInfos[i].ParamNo, paramInfos[i].Name, 
                        paramInfos[i].CurValue,paramInfos[i].DefaultV,paramInfos[i].MinV, 
                        paramInfos[i].MaxV, paramInfos[i].Unit,paramInfos[i].Attri, 
                        paramInfos[i].Multiple, paramInfos[i].Desc);
                    ss.WriteLine(wLine);
                }
                ss.Close();
                return true;
            }
            catch {
                // Any exception, such as an unwritable path, returns false and logs nothing.
                return false;
            }

            
        }

        public void ReadAlarmInfo(string alarmFilePath)
        {
            if (!File.Exists(alarmFilePath))
            {
                return;
            }
            try
            {

                alarmInfos.Clear();

                StreamReader ss = new StreamReader(alarmFilePath, Encoding.Default, false);


                int lineNum = 0;
                int startLineNum = 1;


                ss.Peek();
                while (ss.Peek() > 0)
                {
                    lineNum++;

                    string[] record = ss.ReadLine().Trim().Split(',');


                    // Header skipped. Rows need at least 3 fields, mapped to FaultCode, CurValue
                    // and FaultType.
                    if (lineNum >= (startLineNum + 1) && record.Length > 2)
                    {
                        AlarmInfoViewModel aModel = new AlarmInfoViewModel();
                        aModel.FaultCode = record[0].Trim();
                        aModel.CurValue = record[1].Trim();
                        aModel.FaultType = record[2].Trim();
                        AlarmInfos.Add(aModel);
                    }
                }
                ss.Close();

            }
            catch (Exception e)
            {
                Obledex.Phoenix.LogService.Log.Error(e.ToString());
            }


        }

        public void ReadControlInfo(string controlFilePath)
        {
            if (!File.Exists(controlFilePath))
            {
                return;
            }
            try
            {
                // All three lists are cleared together, so reloading replaces the controls,
                // monitors and alarms as one set.
                controls.Clear();
                monitors.Clear();
                alarms.Clear();

                StreamReader ss = new StreamReader(controlFilePath, Encoding.Default, false);


                int lineNum = 0;
                int startLineNum = 1;


                ss.Peek();
                while (ss.Peek() > 0)
                {
                    lineNum++;

                    string[] record = ss.ReadLine().Trim().Split(',');


                    // Header skipped. Rows need at least 7 fields.
                    if (lineNum >= (startLineNum + 1) && record.Length > 6)
                    {
                        ParamViewModel pModel = new ParamViewModel();
                        pModel.ParamNo = record[0].Trim();
                        pModel.Desc = record[1].Trim();
                        pModel.RegAddr = record[2].Trim();
                        pModel.CurValue = record[3].Trim();
                        // PreValue starts equal to CurValue.
                        pModel.PreValue = record[3].Trim();
                        pModel.Multiple = record[4].Trim();
                        pModel.BeginBit = record[5].Trim();
                        pModel.EndBit = record[6].Trim();

                        int paramNo = 0;
                        // Non-numeric text parses to 0, so only the string comparisons below can
                        // match it.
                        int.TryParse(pModel.ParamNo, out paramNo);

                        // Rows 1–4 become controls. Matching is exact text, so "01" is not taken
                        // here.
                        if (pModel.ParamNo == "1" || pModel.ParamNo == "2" || pModel.ParamNo == "3" || pModel.ParamNo == "4")
                        {
                            if (!string.IsNullOrEmpty(pModel.RegAddr))
                            {
                                controls.Add(pModel);
                            }
                            
                        }

                        // Rows 5–7 and any number above 8 become monitors. For example, "9" is a
                        // monitor, while "01" (parsed 1) falls into no list.
                        if (pModel.ParamNo == "5" || pModel.ParamNo == "6" || pModel.ParamNo == "7"  || paramNo > 8)
                        {
                            if (!string.IsNullOrEmpty(pModel.RegAddr))
                            {
                                monitors.Add(pModel);
                            }
                        }

                        // Row 8 becomes the alarm entry. In every list, rows with an empty
                        // register address are dropped.
                        if (pModel.ParamNo == "8")
                        {
                            if (!string.IsNullOrEmpty(pModel.RegAddr))
                            {
                                alarms.Add(pModel);
                            }
                        }
                    }
                }
                ss.Close();

            }
            catch (Exception e)
            {
                Obledex.Phoenix.LogService.Log.Error(e.ToString());
            }

        }

        #region INotifyProperyChanged成员
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发事件
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            // No handler attached means nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion



        #region IDisposable Support
        private bool disposedValue = false; // 要检测冗余调用

        /// <summary>
        /// A second call does nothing. A state-exit log entry is written, the timer stops and the bus is closed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The state-out entry is written on the first dispose whatever the connection
                    // state.
                    string errorContent = string.Format(Obledex.Phoenix.Localization.Localizer.LS("ModBus.UI.ConnectFail", "[{0}]{1}:变频器连接失败!"), DeviceNo,DeviceName);
                    Obledex.Phoenix.LogService.Log.StateOut("Information", "DeviceState", string.Format(Obledex.Phoenix.Localization.Localizer.LS("ModBus.UI.ExitDeviceFault", "退出:{0}"), errorContent));
                    // The timer stops before the lock is taken, so no new poll thread starts. A
                    // poll thread already waiting on the lock will then see userDisconnected and
                    // return.
                    stateTimer.Stop();
                    stateTimer.Tick -= stateTimer_Tick;
                    lock (connectLock)
                    {
                        // Blocks the poll from reconnecting after the link is closed.
                        userDisconnected = true;
                        if (ModbusRtu != null && isConnected)
                        {
                            ModbusRtu.DisConnect(this);
                            isConnected = false;
                        }
                    }
                }

                disposedValue = true;
            }
        }

        // 添加此代码以正确实现可处置模式。
        public void Dispose()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
    }
}
