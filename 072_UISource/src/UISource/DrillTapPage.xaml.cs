/*
 * Shows a live rigid-tapping check for each spindle and its paired Z axis. It compares the Z
 * position the spindle's rotation implies with the Z position actually fed back. Setting
 * SetMonitorConfig to true runs MonitorConfig, which resets the state, points the shared monitor
 * at every spindle and Z axis, subscribes handlers, starts monitoring and launches CalcTapPoint on
 * a background task. Monitor_DataDispatcher enqueues frames into data, and CalcTapPoint dequeues
 * them to fill the position lists and the per-pair target, actual and error arrays. The test's
 * end, signalled through Auto.TaskEndedEx, stops the monitor and lets the task drain the queue and
 * exit. A major-timer tick refreshes the angle and pulse-count readouts.
 */
using ControllerApp;
using Auto = Obledex.Phoenix.MotionControl.Channel.Motions.Auto;
using DrillTap = Obledex.Phoenix.MotionControl.Channel.DrillTap;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Wood.UI.Controls;
using Spindle=Obledex.Phoenix.MotionControl.Core.Spindle;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.Core;

namespace UISource
{
    /// <summary>
    /// DrillTapPage.xaml 的交互逻辑
    /// </summary>
    public partial class DrillTapPage : UserControl, INotifyPropertyChanged
    {
        #region 定义监控变量
        private MonitorEx monitor;
        /// <summary>
        /// Maps each spindle axis index (key) to its Z axis index (value), ordered by spindle
        /// index, so position k in enumeration order matches slot k of the z* arrays.
        /// </summary>
        private Dictionary<int, int> s2zMap;
        /// <summary>
        /// Monitor frames pass from the monitor's event thread to the calculation task through this
        /// thread-safe queue.
        /// </summary>
        private ConcurrentQueue<int[,]> data;

	    private Dictionary<int, List<Point>> ztPosVec;                  // T轴数据列表                     
	    private Dictionary<int, List<Point>> zaPosVec;                  // Z轴数据列表
	    private Dictionary<int, List<Point>> saPosVec;                  // S轴数据列表
	    private Dictionary<int, bool> isFirst; 		                    // 是否是第一个点
	    /// <summary>
	    /// Pulse counts captured from the first frame after each MonitorConfig, so later frames are
	    /// measured relative to them.
	    /// </summary>
	    private Dictionary<int, int> baseSPulse;
	    private Dictionary<int, int> baseZPulse;
	    /// <summary>
	    /// Starting positions added to those pulse deltas: Z starts at its feedback when monitoring
	    /// is configured, and the spindle starts at 0.
	    /// </summary>
	    private Dictionary<int, double> baseSPos;
	    private Dictionary<int, double> baseZPos;
	    /// <summary>
	    /// Static, so the monitor is initialized against the device manager once for every instance
	    /// of this page, not once per instance.
	    /// </summary>
	    private static bool monitorInit = false;            // 监控是否已完成初始化
	    /// <summary>
	    /// Set in MonitorConfig as f / (s * 360) and used to turn spindle travel into expected Z
	    /// travel.
	    /// </summary>
	    private double ratio;
	    private double f;                                   // 进给速度
	    private double s;                                        // 主轴转速
	    /// <summary>
	    /// Volatile because the UI thread clears it while the calculation task reads it in its loop
	    /// condition.
	    /// </summary>
	    private volatile bool calcTaskFlag;                     // 开启计算任务标志
	    private Task calcTask;                                  // 计算任务
	    private double[] zTargetPos;                            // 各Z轴理论位置
	    private double[] zActualPos;                            // 各Z轴实际位置
	    private double[] zDynamicErr;                           // 各Z轴动态误差
	    private long[] zBasePulse;                              // 各Z轴基准脉冲数
	    private long[] sBasePulse;                              // 各S(主轴)基准脉冲数
        private double[] zMaxErr;                               // 各Z轴最大误差值
	    #endregion
        /// <summary>
        /// Resolved through Phoenix.GetObject on every access, so each use sees whatever object is
        /// registered at that moment, or null.
        /// </summary>
        private Auto Auto
        {
            get { return Phoenix.GetObject("Phoenix.G.Ch0.Auto") as Auto; }
        }

        private Channel Channel
        {
            get { return Phoenix.GetObject("Phoenix.G.Ch0") as Channel; }
        }
        private DrillTap DrillTap
        {
            get { return Phoenix.GetObject("Phoenix.G.Ch0.DrillTap") as DrillTap; }
        }
        public DrillTapPage()
        {
            InitializeComponent();
            InitDrillTapData();
            // Every major-timer tick raises change notifications for the angle and feedback
            // readouts.
            Runtime.Instance.Application.MajorTimer.Tick += MajorTimer_Tick;
        }
        /// <summary>
		/// 初始化钻攻绘图数据
		/// </summary>
		private void InitDrillTapData()
        {
            // Without a DrillTap object the map and arrays stay null, and the properties and
            // MonitorConfig fall back to their defaults.
            if (DrillTap == null)
                return;

            // Sorting by spindle index fixes the order that the S0/Z0 labels and array slots
            // follow.
            s2zMap = DrillTap.Map.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);
            // Every per-pair array has one slot per spindle/Z pair, indexed by that pair's
            // position in s2zMap.
            this.zTargetPos = new double[s2zMap.Count];
            this.zActualPos = new double[s2zMap.Count];
            this.zDynamicErr = new double[s2zMap.Count];
            this.zMaxErr = new double[s2zMap.Count];
            this.zBasePulse = new long[s2zMap.Count];
            this.sBasePulse = new long[s2zMap.Count];
            this.ztPosVec = new Dictionary<int, List<Point>>();
            this.zaPosVec = new Dictionary<int, List<Point>>();
            this.saPosVec = new Dictionary<int, List<Point>>();
            this.data = new ConcurrentQueue<int[,]>();
            this.baseSPulse = new Dictionary<int, int>();
            this.baseZPulse = new Dictionary<int, int>();
            this.baseSPos = new Dictionary<int, double>();
            this.baseZPos = new Dictionary<int, double>();
            this.isFirst = new Dictionary<int, bool>();

            this.monitor = MonitorEx.Instance;

            for (int i = 0; i < s2zMap.Count; ++i)
            {
                zBasePulse[i] = 0;
                sBasePulse[i] = 0;
            }
            // The Z lists and bases are keyed by Z axis index and the spindle ones by spindle
            // index. A Z axis shared by two spindles would make Add throw on the duplicate key.
            foreach (var v in s2zMap)
            {
                ztPosVec.Add(v.Value, new List<Point>());
                zaPosVec.Add(v.Value, new List<Point>());
                saPosVec.Add(v.Key, new List<Point>());
                baseSPulse.Add(v.Key, 0);
                baseZPulse.Add(v.Value, 0);
                baseSPos.Add(v.Key, 0d);
                baseZPos.Add(v.Value, 0d);
                // MonitorConfig sets this back to true, so the first frame after each
                // configuration captures new base pulses.
                isFirst.Add(v.Key, false);
            }
        }
        #region Monitor
        /// <summary>
        /// With one pair this gives a bare value such as "1.250 mm". With several it gives
        /// "[Z0:1.250][Z1:-0.400] mm". With no data it gives "0.000 mm". N3 follows the current
        /// culture, so 1234.5 shows as "1,234.500" where commas group digits.
        /// </summary>
        public string ZTargetPosDec
        {
            get
            {
                string val = "0.000";
                if (this.zTargetPos != null)
                {
                    if (this.zTargetPos.Length == 1)
                    {
                        val = string.Format("{0:N3}", zTargetPos[0]);
                    }
                    else
                    {
                        val = "";
                        for (int i = 0; i < this.zTargetPos.Length; i++)
                        {
                            var temStr = string.Format("[Z{0}:{1:N3}]", i, this.zTargetPos[i]);
                            val += temStr;
                        }
                    }
                }
                val += " mm";
                return val;
            }
        }
        public string ZActualPosDec
        {
            get
            {
                string val = "0.000";
                if (this.zActualPos != null)
                {
                    if (this.zActualPos.Length == 1)
                    {
                        val = string.Format("{0:N3}", zActualPos[0]);
                    }
                    else
                    {
                        val = "";
                        for (int i = 0; i < this.zActualPos.Length; i++)
                        {
                            var temStr = string.Format("[Z{0}:{1:N3}]", i, this.zActualPos[i]);
                            val += temStr;
                        }
                    }
                }
                val += " mm";
                return val;
            }
        }
        public string ZDynamicErrDec
        {
            get
            {
                string val = "0.000";
                if (this.zDynamicErr != null)
                {
                    if (this.zDynamicErr.Length == 1)
                    {
                        val = string.Format("{0:N3}", zDynamicErr[0]);
                    }
                    else
                    {
                        val = "";
                        for (int i = 0; i < this.zDynamicErr.Length; i++)
                        {
                            var temStr = string.Format("[Z{0}:{1:N3}]", i, this.zDynamicErr[i]);
                            val += temStr;
                        }
                    }
                }
                val += " mm";
                return val;
            }
        }
        /// <summary>
        /// Reads PosingResult from each spindle taken as a ServoSpindle, labelled S0, S1 and so on
        /// in map order. Unlike the other readouts it adds no unit.
        /// </summary>
        public string AngleShow
        {
            get
            {
                string val = "0.000";
                if (s2zMap != null)
                {
                    if (s2zMap.Count == 1)
                    {
                        var axis = Channel.Axes[s2zMap.First().Key] as Obledex.Phoenix.MotionControl.Core.Spindle.ServoSpindle;
                        val = string.Format("{0:N3}", axis.PosingResult);
                    }
                    else
                    {
                        val = "";
                        int j = -1;
                        foreach (var v in s2zMap)
                        {
                            j++;
                            var axis = Channel.Axes[v.Key] as Obledex.Phoenix.MotionControl.Core.Spindle.ServoSpindle;
                            var temStr = string.Format("[S{0}:{1:N3}]", j, axis.PosingResult);
                            val += temStr;
                        }
                    }
                }
                return val;
            }
        }
        public string ZFeedBackShow
        {
            get
            {
                string val = "0.000";
                // DrillTap.Enable as a nullable bool. Anything that is not exactly true, including
                // null, counts as not running.
                bool? changing = Phoenix.GetObject("Phoenix.G.Channels[0].DrillTap.Enable") as bool?;
                if (s2zMap != null)
                {
                    if (s2zMap.Count == 1)
                    {
                        var axis = Channel.Axes[s2zMap.First().Value];
                        // While tapping is not enabled, each tick re-takes the current pulse count
                        // as the base, so the readout stays 0. Once enabled, the base freezes at
                        // the last tick's value and the readout counts pulses from there.
                        if (changing != true)
                            this.zBasePulse[0] = axis.FeedBackPulse;
                        val = string.Format("{0}", axis.FeedBackPulse - this.zBasePulse[0]);
                    }
                    else
                    {
                        val = "";
                        int j = -1;
                        foreach (var v in s2zMap)
                        {
                            j++;
                            var axis = Channel.Axes[v.Value];
                            if (changing != true)
                                this.zBasePulse[j] = axis.FeedBackPulse;
                            var temStr = string.Format("[Z{0}:{1}]", j, axis.FeedBackPulse - this.zBasePulse[j]);
                            val += temStr;
                        }
                    }
                }
                return val;
            }
        }
        /// <summary>
        /// Works like ZFeedBackShow but reads each spindle's feedback pulses against sBasePulse,
        /// labelled S0, S1 and so on.
        /// </summary>
        public string SFeedBackShow
        {
            get
            {
                string val = "0.000";
                bool? changing = Phoenix.GetObject("Phoenix.G.Channels[0].DrillTap.Enable") as bool?;
                if (s2zMap != null)
                {
                    if (s2zMap.Count == 1)
                    {
                        var axis = Channel.Axes[s2zMap.First().Key] as Obledex.Phoenix.MotionControl.Core.Spindle.ServoSpindle;
                        if (changing != true)
                            this.sBasePulse[0] = axis.FeedBackPulse;
                        val = string.Format("{0}", axis.FeedBackPulse - this.sBasePulse[0]);
                    }
                    else
                    {
                        val = "";
                        int j = -1;
                        foreach (var v in s2zMap)
                        {
                            j++;
                            var axis = Channel.Axes[v.Key] as Obledex.Phoenix.MotionControl.Core.Spindle.ServoSpindle;
                            if (changing != true)
                                this.sBasePulse[j] = axis.FeedBackPulse;
                            var temStr = string.Format("[S{0}:{1}]", j, axis.FeedBackPulse - this.sBasePulse[j]);
                            val += temStr;
                        }
                    }
                }
                return val;
            }
        }
        /// <summary>
        /// Shows the largest absolute dynamic error seen since the last MonitorConfig, formatted
        /// like ZTargetPosDec.
        /// </summary>
        public string ZMaxErrDec
        {
            get
            {
                string val = "0.000";
                if (this.zMaxErr != null)
                {
                    if (this.zMaxErr.Length == 1)
                    {
                        val = string.Format("{0:N3}", zMaxErr[0]);
                    }
                    else
                    {
                        val = "";
                        for (int i = 0; i < this.zMaxErr.Length; i++)
                        {
                            var temStr = string.Format("[Z{0}:{1:N3}]", i, this.zMaxErr[i]);
                            val += temStr;
                        }
                    }
                }
                val += " mm";
                return val;
            }
        }
        /// <summary>
        /// Notifies only the four arrays CalcTapPoint writes. The angle and pulse readouts are
        /// refreshed by MajorTimer_Tick instead.
        /// </summary>
        private void UpdateUIData()
        {
            RaisePropertyChanged("ZTargetPosDec");
            RaisePropertyChanged("ZActualPosDec");
            RaisePropertyChanged("ZDynamicErrDec");
            RaisePropertyChanged("ZMaxErrDec");
        }

        /// <summary>
		/// 初始化数据监控
		/// </summary>
		private void MonitorConfig()
        {
            // Resets the display, clears old frames, ensures the monitor is initialized and idle,
            // stops any earlier calculation task, then reconfigures and restarts monitoring and
            // calculation in that order.
            if (s2zMap == null)
                return;
            // 置零
            for (int i = 0; i < s2zMap.Count; ++i)
            {
                zTargetPos[i] = 0;
                zActualPos[i] = 0;
                zDynamicErr[i] = 0;
                zMaxErr[i] = 0;
            }
            UpdateUIData();

            // 清空数据
            if (!data.IsEmpty)
            {
                int[,] frame = null;
                // Frames left over from an earlier run are dropped so they are not read against
                // the new bases.
                while (data.Count > 0)
                {
                    data.TryDequeue(out frame);
                }
            }

            // device is null ?
            if (!monitorInit)
            {
                // If no device manager is registered yet, configuration stops here and monitorInit
                // stays false, so the next call tries again.
                var dev = (Obledex.Phoenix.DeviceManager.DeviceManager)Phoenix.GetObject("Phoenix.G.DeviceManager");
                if (dev != null)
                {
                    monitorInit = true;
                    this.monitor.Initialization(dev);
                }
                else
                {
                    return;
                }
            }

            if (this.monitor.IsBusy)
            {
                this.monitor.Stop();
                Thread.Sleep(100);  // 停止监测后需要等待100ms才能开始监测
            }

            // Let the previous calculation task finish before its lists are cleared.
            calcTaskFlag = false;
            // Waiting here guarantees the old task no longer touches the lists and isFirst before
            // they are reset below. An exception from that task is swallowed so configuration can
            // continue.
            if (calcTask != null)
            {
                try { calcTask.Wait(); }
                catch (AggregateException) { }
            }

            foreach (var v in s2zMap)
            {
                isFirst[v.Key] = true;
                ztPosVec[v.Value].Clear();
                zaPosVec[v.Value].Clear();
                saPosVec[v.Key].Clear();
                // Z positions are plotted from the axis's feedback at this moment, while the
                // spindle starts from 0.
                baseZPos[v.Value] = (double)Channel.Axes[v.Value].Feedback;
                baseSPos[v.Key] = 0;
                // Both the spindle and its Z axis get position, minimum echo position and velocity
                // in slot S1. CalcTapPoint reads column 0 of each axis's row in a frame.
                this.monitor.SetOption(Channel.Axes[v.Key], MonitorSlot.S1, MonitorOption.Position | MonitorOption.EchoPositionMinimum | MonitorOption.Velocity);
                this.monitor.SetOption(Channel.Axes[v.Value], MonitorSlot.S1, MonitorOption.Position | MonitorOption.EchoPositionMinimum | MonitorOption.Velocity);
            }

            // 设置委托函数
            monitor.DataDispatcher -= new EventHandler<DataDispatcherEventArg>(Monitor_DataDispatcher);
            // Removing before adding keeps at most one subscription from this page, however many
            // times MonitorConfig runs.
            monitor.DataDispatcher += new EventHandler<DataDispatcherEventArg>(Monitor_DataDispatcher);
            monitor.Stopped -= new Action<ErrorCode>(Monitor_Stopped);
            monitor.Stopped += new Action<ErrorCode>(Monitor_Stopped);

            // If start fails, the error code is logged as an integer and both handlers are
            // removed, leaving no calculation task running.
            ErrorCode ec = monitor.Start();
            if (ec != ErrorCode.Success)
            {
                Log.Information(string.Format(Localizer.LS("UIView.Log_MonitorFailed", "数据监控：启动失败！({0})"), (int)ec));
                monitor.DataDispatcher -= new EventHandler<DataDispatcherEventArg>(Monitor_DataDispatcher);
                monitor.Stopped -= new Action<ErrorCode>(Monitor_Stopped);
                return;
            }

            // 启动计算
            Thread.Sleep(100);
            // Both values are unboxed as int, so the registered objects must be boxed ints or the
            // cast throws.
            f = (int)Phoenix.GetObject("Phoenix.G.Channels[" + Channel.Index + "].DrillTapDebug.FeedRate");
            s = (int)Phoenix.GetObject("Phoenix.G.Channels[" + Channel.Index + "].DrillTapDebug.RevRate");
            // Example: f = 1200 and s = 600 give ratio = 1200 / 216000 ≈ 0.005556, the feed per
            // spindle revolution split over 360.
            ratio = f / (s * 360);
            // Removed and added again so the test-finished handler is subscribed only once.
            Auto.TaskEndedEx -= new Action<Obledex.Phoenix.MotionControl.Channel.Motions.AutoType>(DrillTapDebugTestFinished);
            Auto.TaskEndedEx += new Action<Obledex.Phoenix.MotionControl.Channel.Motions.AutoType>(DrillTapDebugTestFinished);
            // Raised before the task starts, so a restart that clears it and waits never meets a
            // task that sets it again afterwards.
            calcTaskFlag = true;
            // The calculation runs on a thread-pool task, so UpdateUIData is raised from that
            // thread, not the UI thread.
            calcTask = Task.Factory.StartNew(() =>
            {
                CalcTapPoint();
            });
        }
        /// <summary>
        /// 计算刚性攻丝点
        /// </summary>
        private void CalcTapPoint()
        {
            // Keeps running until the flag is cleared and the queue is empty, so frames queued
            // before a stop are still processed. While the queue is empty but the flag is set, it
            // loops without waiting.
            while (calcTaskFlag || !data.IsEmpty)
            {
                int[,] frame = null;
                if (data.TryDequeue(out frame))
                {
                    int k = -1;
                    foreach (var s2z in s2zMap)
                    {
                        k++;
                        // The row index is the axis's Index within the channel, and column 0 holds
                        // the pulse count for that axis.
                        int zPulse = frame[Channel.Axes[s2z.Value].Index, 0];
                        int sPulse = frame[Channel.Axes[s2z.Key].Index, 0];

                        // 是否是第一个点
                        if (isFirst[s2z.Key])
                        {
                            // The first frame after configuration sets the bases, so that frame's
                            // deltas are zero.
                            isFirst[s2z.Key] = false;
                            baseZPulse[s2z.Value] = zPulse;
                            baseSPulse[s2z.Key] = sPulse;
                        }

                        // 获取位置坐标
                        double posX, posY;

                        // 获取z轴实际位置
                        int detZP = zPulse - baseZPulse[s2z.Value];
                        // Example: base position 10.0, base pulse 1000, current pulse 1400, 0.001
                        // per pulse and direction 1 give 10.0 + 400 × 0.001 = 10.4.
                        posY = baseZPos[s2z.Value] + detZP * Channel.Axes[s2z.Value].FeedBackPerPulse * (int)Channel.Axes[s2z.Value].EncoderDirection;
                        // X is the 1-based sample number in that axis's list, and Y is the
                        // position.
                        var baPoint = new Point(zaPosVec[s2z.Value].Count + 1, posY);
                        zaPosVec[s2z.Value].Add(baPoint);

                        // 获取主轴实际位置
                        int detSP = sPulse - baseSPulse[s2z.Key];
                        posY = baseSPos[s2z.Key] + detSP * Channel.Axes[s2z.Key].FeedBackPerPulse * (int)Channel.Axes[s2z.Key].EncoderDirection;
                        var bsPoint = new Point(saPosVec[s2z.Key].Count + 1, posY);
                        saPosVec[s2z.Key].Add(bsPoint);

                        // 获取z对应轴的目标位置
                        // -1：Z轴和S轴的运行方向是反向的，故值为反向方向
                        double detTZ = -1 * (int)Channel.Axes[s2z.Value].EncoderDirection * (int)Channel.Axes[s2z.Key].EncoderDirection * ratio * (sPulse - baseSPulse[s2z.Key]) * Channel.Axes[s2z.Key].FeedBackPerPulse;
                        // Example: ratio 0.005, a spindle delta of 3600 pulses, 0.1 per spindle
                        // pulse and both directions 1 give detTZ = -1 × 0.005 × 3600 × 0.1 = -1.8.
                        // From a Z base of 10.0 the target is 8.2.
                        posY = baseZPos[s2z.Value] + detTZ;
                        var btPoint = new Point(ztPosVec[s2z.Value].Count + 1, posY);
                        ztPosVec[s2z.Value].Add(btPoint);

                        // 计算动态误差，记录最大误差
                        zTargetPos[k] = btPoint.Y;
                        zActualPos[k] = baPoint.Y;
                        zDynamicErr[k] = zActualPos[k] - zTargetPos[k];
                        // Compares the stored maximum with the new absolute error, so zMaxErr only
                        // grows until MonitorConfig resets it and is never negative. With actual
                        // 10.4 and target 8.2, the error is 2.2.
                        zMaxErr[k] = Math.Max(Math.Abs(zMaxErr[k]), Math.Abs(zDynamicErr[k]));
                    }

                    // Raised once per frame after every pair is updated, not once per pair.
                    UpdateUIData();
                }
            }
        }
        /// <summary>
        /// 数据发送中转站：接收原线程数据
        /// </summary>
        private void Monitor_DataDispatcher(object sender, DataDispatcherEventArg e)
        {
            // Runs on the monitor's thread and only enqueues each frame. All calculation is left
            // to CalcTapPoint.
            foreach (var v in e.Data)
            {
                data.Enqueue(v);
            }
        }
        /// <summary>
        /// 刚性攻丝测试运行结束
        /// </summary>
        private void DrillTapDebugTestFinished(Obledex.Phoenix.MotionControl.Channel.Motions.AutoType autoType)
        {
            // Unsubscribes first, so one configured run ends at most once, whatever AutoType is
            // reported.
            Auto.TaskEndedEx -= new Action<Obledex.Phoenix.MotionControl.Channel.Motions.AutoType>(DrillTapDebugTestFinished);
            monitor.Stop();

            // 关闭监控
            monitor.DataDispatcher -= new EventHandler<DataDispatcherEventArg>(Monitor_DataDispatcher);
            monitor.Stopped -= new Action<ErrorCode>(Monitor_Stopped);

            // 关闭计算线程
            calcTaskFlag = false;

           // Clearing the flag lets CalcTapPoint drain what is queued and exit. RestartMonitor
           // then hands over to the Radios object.
           RestartMonitor();
        }

        private void Monitor_Stopped(ErrorCode error)
        {
            // Only DataError is logged. Other stop codes are ignored here.
            if (error == ErrorCode.DataError)
            {
                Log.Information(Localizer.LS("UIView.Log_MonitorDataError", "数据监控：数据错误！"));
            }
        }

        private void RestartMonitor()
        {
            // Bound dynamically, so RestartMonitor is looked up at run time and a missing method
            // throws a runtime binder exception, not a compile error.
            dynamic radios = Phoenix.G.Radios;
            if (radios != null)
            {
                radios.RestartMonitor();
            }
        }
        #endregion Monitor
        #region 属性变更通知
        /// <summary>
        /// A write-only trigger, typically set from binding. Writing true reconfigures and restarts
        /// monitoring, and writing false does nothing.
        /// </summary>
        public bool SetMonitorConfig { set { if (value) { this.MonitorConfig(); } } }
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string p)
        {
            if (PropertyChanged != null)
            {
                // Bindings re-read the named property's getter when this event fires.
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }
        #endregion 属性变更通知
        private void MajorTimer_Tick(object sender, EventArgs e)
        {
            // AngleShow, ZFeedBackShow and SFeedBackShow read live axis state on each call, so
            // each tick makes them re-read it.
            RaisePropertyChanged("AngleShow");
            RaisePropertyChanged("ZFeedBackShow");
            RaisePropertyChanged("SFeedBackShow");
            RaisePropertyChanged("SFeedBackShow");
        }
    }
}
