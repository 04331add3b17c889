/*
 * Collects live per-axis monitor data (command pulses, feedback pulses, position error and load)
 * from the shared MonitorEx instance and publishes it into InnerDiagnosisFactorMonitor entries for
 * display. The constructor subscribes to MonitorEx.Stopped, starts a 20 ms timer, initializes the
 * monitor and builds one entry per qualifying axis. Start configures the monitor slots for each
 * axis and starts sampling, while Stop or the Stopped event ends it. The timer callback copies
 * snapshots into the entries only while OpenMonitorSucessed is true, and every loop matches
 * entries to axes by walking AxisValueMap.MapIndex with the same filter.
 */
using ControllerApp;
using PhoenixWood.Project;
using System;
using System.Collections.Generic;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Core;
using System.Threading;
namespace UISource
{
    public class MonitoringDiagnosisViewMode: NotifyPropertyChangedIMPL
    {
        private MonitorEx monitorEx;
        /// <summary>
        /// Torque snapshots whose absolute value is at or above this limit are dropped in
        /// OnInnerTick, so CurrentTRQ keeps its previous value.
        /// </summary>
        public const int TORQUEABNORMALVALUE = 10000;
        /// <summary>
        /// Holds one entry per axis that is non-null, activated and has CommMode not 0, in MapIndex
        /// order; the other loops reach an entry through a counter that advances only for such
        /// axes, so the list and the filter must stay in step.
        /// </summary>
        internal List<InnerDiagnosisFactorMonitor> innerList;
        private DeviceManager deviceManager;
        private Timer timer;
        /// <summary>
        /// Backing field for OpenMonitorSucessed; the timer thread reads it directly to decide
        /// whether to sample.
        /// </summary>
        private bool openMonitorSucessed;
        public MonitoringDiagnosisViewMode()
        {
            innerList = new List<InnerDiagnosisFactorMonitor>();
            monitorEx = MonitorEx.Instance;
            deviceManager = Phoenix.G.DeviceManager;
            // The event is handled by the private Stop(ErrorCode) overload, which also clears each
            // entry's buffer.
            monitorEx.Stopped += Stop;
            // A due time of Infinite keeps the timer idle until Change on the next line; after
            // that it fires every 20 ms on a thread-pool thread. Ticks that arrive before
            // innerList is filled do nothing, because the flag is still false.
            timer = new Timer((o) => OnInnerTick(), null, Timeout.Infinite, 20);
            timer.Change(0, 20);
            SetMonitoringDiagnosisDate();
        }

        private void SetMonitoringDiagnosisDate()
        {
            // A failed initialization is only logged, and the entry list is still built
            // afterwards.
            ErrorCode errorCode = monitorEx.Initialization(deviceManager);
            if (errorCode != ErrorCode.None)
                Log.Warning(String.Format(Localizer.LS("MonitoringDiagnosis.InitializationError", "{0}数据采集初始化失败"), ErrorCodeTranslate(errorCode)));
            for (int i = 0; i < AxisValueMap.MapIndex.Length; i++)
            {
                int index = AxisValueMap.MapIndex[i];
                // This filter must match the one in Start, OnInnerTick and ResetMonitor, or list
                // positions would point at the wrong axis.
                if (Axes.Instance[index] != null && Axes.Instance[index].Activated && Axes.Instance[index].CommMode != 0)
                    this.innerList.Add(new InnerDiagnosisFactorMonitor(Axes.Instance[index].Name));
            }
        }
        /// <summary>
        /// Any running session is stopped first, with a 100 ms pause before the slots are
        /// reconfigured; this call blocks its caller. Slot0 takes FEED and Slot1 takes SEND; Slot2
        /// PERR and Slot3 TRQ are added only when ControllerType is 1.
        /// </summary>
        internal void Start()
        {
            monitorEx.Stop();
            System.Threading.Thread.Sleep(100);
            for (int i = 0; i < AxisValueMap.MapIndex.Length; i++)
            {
                int index = AxisValueMap.MapIndex[i];
                if (Axes.Instance[index] != null && Axes.Instance[index].Activated && Axes.Instance[index].CommMode != 0)
                {
                    Axis axis = Axes.Instance[index];
                    // A failed SetOption is only logged, and the remaining slots and the start are
                    // still attempted.
                    ErrorCode errorCode = monitorEx.SetOption(axis, MonitorSlot.Slot1, MonitorOption.SEND);
                    if (errorCode != ErrorCode.None)
                        Log.Warning(String.Format(Localizer.LS("MonitoringDiagnosis.SetSENDError", "{0}命令脉冲采集设置失败"), ErrorCodeTranslate(errorCode)));
                    errorCode = monitorEx.SetOption(axis, MonitorSlot.Slot0, MonitorOption.FEED);
                    if (errorCode != ErrorCode.None)
                        Log.Warning(String.Format(Localizer.LS("MonitoringDiagnosis.SetFEEDError", "{0}反馈脉冲采集设置失败"), ErrorCodeTranslate(errorCode)));
                    if (Phoenix.G.Setting.ControllerType == 1)
                    {
                        errorCode = monitorEx.SetOption(axis, MonitorSlot.Slot2, MonitorOption.PERR);
                        if (errorCode != ErrorCode.None)
                            Log.Warning(String.Format(Localizer.LS("MonitoringDiagnosis.SetPERRError", "{0}位置误差采集设置失败"), ErrorCodeTranslate(errorCode)));
                        errorCode = monitorEx.SetOption(axis, MonitorSlot.Slot3, MonitorOption.TRQ);
                        if (errorCode != ErrorCode.None)
                            Log.Warning(String.Format(Localizer.LS("MonitoringDiagnosis.SetTRQError", "{0}负载率采集设置失败"), ErrorCodeTranslate(errorCode)));
                    }
                }
            }
            // Only the result of this call decides OpenMonitorSucessed; failures of the earlier
            // slot settings do not affect it.
            ErrorCode errorCode1 = monitorEx.Start();
            if (errorCode1 == ErrorCode.None)
            {
                this.OpenMonitorSucessed = true;
            }
            else
            {
                Log.Warning(String.Format(Localizer.LS("MonitoringDiagnosis.StartError", "{0}数据采集开启失败"), ErrorCodeTranslate(errorCode1)));
                this.OpenMonitorSucessed = false;
            }

            System.Threading.Thread.Sleep(100);
        }
        /// <summary>
        /// Both branches clear the flag; the setter then zeros the values and greys the colours,
        /// and only a failure is logged.
        /// </summary>
        internal void Stop()
        {
            ErrorCode errorCode = monitorEx.Stop();
            if (errorCode == ErrorCode.None)
            {
                OpenMonitorSucessed = false;
            }
            else
            {
                OpenMonitorSucessed = false;
                Log.Warning(String.Format(Localizer.LS("MonitoringDiagnosis.StopError", "{0}数据采集关闭失败"), ErrorCodeTranslate(errorCode)));
            }
        }
        /// <summary>
        /// ErrorCode类型转换
        /// </summary>
        private string ErrorCodeTranslate(ErrorCode errorCode)
        {
            // Any code that is not listed falls through to the "unknown error" text.
            switch (errorCode)
            {
                case ErrorCode.None:
                    return Localizer.LS("MonitoringDiagnosis.None", "操作成功!");
                case ErrorCode.Busy:
                    return Localizer.LS("MonitoringDiagnosis.Busy", "监视器正忙!");
                case ErrorCode.DataError:
                    return Localizer.LS("MonitoringDiagnosis.DataError", "当前环境不支持数据监控,请排查!");
                case ErrorCode.InvalidArgument:
                    return Localizer.LS("MonitoringDiagnosis.InvalidArgument", "无效的参数!");
                case ErrorCode.InvalidController:
                    return Localizer.LS("MonitoringDiagnosis.InvalidController", "轴所在控制器不支持数据监视!");
                case ErrorCode.InvalidOption:
                    return Localizer.LS("MonitoringDiagnosis.InvalidOption", "无效的监视项!");
                case ErrorCode.InvalidSlot:
                    return Localizer.LS("MonitoringDiagnosis.InvalidSlot", "无效的监视槽!");
                case ErrorCode.OperationFailed:
                    return Localizer.LS("MonitoringDiagnosis.OperationFailed", "操作失败!");
                case ErrorCode.NoOption:
                    return Localizer.LS("MonitoringDiagnosis.NoOption", "无选择!");
                default:
                    return Localizer.LS("MonitoringDiagnosis.Unknown", "未知错误!");
            }
        }
        /// <summary>
        /// Timer callback, called every 20 ms on a thread-pool thread; it does nothing while
        /// monitoring is not open.
        /// </summary>
        private void OnInnerTick()
        {
            if (this.openMonitorSucessed)
            {
                // Counts only qualifying axes, so it indexes innerList in the order
                // SetMonitoringDiagnosisDate built it.
                int innerIndex = 0;
                for (int i = 0; i < AxisValueMap.MapIndex.Length; i++)
                {
                    int index = AxisValueMap.MapIndex[i];
                    if (Axes.Instance[index] != null && Axes.Instance[index].Activated && Axes.Instance[index].CommMode != 0)
                    {
                        Axis axis = Axes.Instance[index];
                        int? sendSnapshot;
                        if (monitorEx.GetSnapshot(axis, MonitorSlot.Slot1, out sendSnapshot) == ErrorCode.None)
                        {

                            // A null snapshot counts as 0.
                            int recall = sendSnapshot == null ? 0 : (int)sendSnapshot;
                            double feedbackPerPulse = axis.FeedBackPerPulse;
                            long fp = axis.FeedBackPulse;
                            int _fp32 = (int)((fp & 0xffffffff));
                            // The 32-bit snapshot replaces the low 32 bits of the 64-bit
                            // FeedBackPulse, and BaseFeedbackPulse is then subtracted. For
                            // example, with fp = 4294967312 (low 32 bits = 16) and a snapshot of
                            // 20, the result is 4294967316 minus the base.
                            long currentSEND = fp + (recall - (_fp32)) - axis.BaseFeedbackPulse;
                            int encoderDirection = (int)axis.EncoderDirection;
                            // The pulse count is scaled by the encoder direction, cast to int, and
                            // by FeedBackPerPulse.
                            innerList[innerIndex].CurrentSEND = currentSEND * encoderDirection * feedbackPerPulse;
                        }
                        int? feedSnapshot;
                        if (monitorEx.GetSnapshot(axis, MonitorSlot.Slot0, out feedSnapshot) == ErrorCode.None)
                        {
                            int valueSnapshot = feedSnapshot == null ? 0 : (int)feedSnapshot;
                            double feedbackPerPulse = axis.FeedBackPerPulse;
                            long fp = axis.FeedBackPulse;

                            int _fp32 = (int)((fp & 0xffffffff));

                            // Uses the same low-32-bit splice against FeedBackPulse and
                            // BaseFeedbackPulse as the SEND value above.
                            long currentSend = fp + (valueSnapshot - (_fp32)) - axis.BaseFeedbackPulse;

                            int encoderDirection = (int)axis.EncoderDirection;
                            innerList[innerIndex].CurrentFEED = currentSend * encoderDirection * feedbackPerPulse;
                        }
                        if (Phoenix.G.Setting.ControllerType == 1)
                        {
                            int? perrSnapshot;
                            if (this.monitorEx.GetSnapshot(axis, MonitorSlot.Slot2, out perrSnapshot) == ErrorCode.None)
                                this.innerList[innerIndex].CurrentPERR = perrSnapshot == null ? 0 : (int)perrSnapshot;

                            int? trqSnapshot;
                            if (this.monitorEx.GetSnapshot(axis, MonitorSlot.Slot3, out trqSnapshot) == ErrorCode.None)
                            {
                                // A null or out-of-range reading is skipped, for example 12000.
                                // With an accepted 250 and a TRQCalUnit of 0.1, CurrentTRQ becomes
                                // 25.
                                if (trqSnapshot != null&&Math.Abs((int)trqSnapshot) < TORQUEABNORMALVALUE)
                                {
                                    // The unit is read from the global object store on every
                                    // accepted sample and must unbox as a double.
                                    double trqCalUnit = (double)Phoenix.GetObject("Phoenix.G.MonitorinDiagnosisAddress.TRQCalUnit");
                                    this.innerList[innerIndex].CurrentTRQ = (int)trqSnapshot * trqCalUnit;

                                }
                            }
                        }
                        //最大值显示使用高级配置中设置的最大值
                        innerList[innerIndex].MaxTRQ = (int)Phoenix.GetObject("Phoenix.G.MonitorinDiagnosisAddress.MaxTRQ");
                        // Advances only inside the qualifying branch, keeping list positions
                        // aligned with the axes.
                        innerIndex++;
                    }
                }
            }
        }
        /// <summary>
        /// Handler for MonitorEx.Stopped. It clears the flag in either case, logs only a failure
        /// code, and then resets the buffer of every entry.
        /// </summary>
        private void Stop(ErrorCode errorCode)
        {
            if (errorCode == ErrorCode.None)
            {
                OpenMonitorSucessed = false;
            }
            else
            {
                OpenMonitorSucessed = false;
                Log.Warning(ErrorCodeTranslate(errorCode));
            }
            if (this.innerList != null && this.innerList.Count > 0)
            {
                for (int i = 0; i < this.innerList.Count; i++)
                    this.innerList[i].ResetBuffer();
            }
        }

        /// <summary>
        /// The setter runs its side effects even when the value does not change. Setting it to
        /// false zeros the readings, then the colours are refreshed and listeners are notified.
        /// </summary>
        public bool OpenMonitorSucessed
        {
            get
            {
                return openMonitorSucessed;
            }

            set
            {
                openMonitorSucessed = value;
                if (!value)
                {
                    ResetMonitor();//若未开启监控，需要重置数据，否则会停留在某个特定值
                }
                UpdateStatus();
                this.NotifyChanged(() => this.OpenMonitorSucessed);
            }
        }

        /// <summary>
        /// Walks the axes with the same filter as OnInnerTick, so each zeroed entry is the one that
        /// axis fills.
        /// </summary>
        private void ResetMonitor()
        {
            int innerIndex = 0;
            for (int i = 0; i < AxisValueMap.MapIndex.Length; i++)
            {
                int index = AxisValueMap.MapIndex[i];
                if (Axes.Instance[index] != null && Axes.Instance[index].Activated && Axes.Instance[index].CommMode != 0)
                {
                    innerList[innerIndex].CurrentPERR = 0;
                    innerList[innerIndex].CurrentFEED = 0.00;
                    innerList[innerIndex].CurrentSEND = 0.00;
                    innerList[innerIndex].CurrentTRQ = 0.00;
                    innerIndex++;
                }
            }
        }
        /// <summary>
        /// Shows Black while monitoring is open and Gray otherwise. The PERR and TRQ colour changes
        /// only for ControllerType 1, the only case where those slots are collected.
        /// </summary>
        private void UpdateStatus()
        {
            for (int i = 0; i < innerList.Count; i++)
            {
                innerList[i].MonitorFEEDFGColor = openMonitorSucessed ? "Black" : "Gray";
                if (Phoenix.G.Setting.ControllerType == 1)
                {
                    innerList[i].MonitorOtherFGColor = openMonitorSucessed ? "Black" : "Gray";
                }
            }
        }
    }
}
