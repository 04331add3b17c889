using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ControllerApp
{
    /// <summary>
    /// 监视数据分发参数: a batch of monitor frames; a frame is int[axis index, monitor slot] (four slots per axis).
    /// </summary>
    public class DataDispatcherEventArg : EventArgs
    {
        public DataDispatcherEventArg(IEnumerable<int[,]> data)
        {
            Data = data;
        }

        public IEnumerable<int[,]> Data { get; private set; }
    }

    /// <summary>
    /// 外围监视器: while started it takes a frame of what the device's controllers report every control period
    /// (MCC.T) and hands it to the DataDispatcher subscribers; Stopped tells why it stopped.
    /// </summary>
    public class MonitorEx
    {
        static readonly MonitorEx instance = new MonitorEx();
        readonly object locker = new object();

        public static MonitorEx Instance
        {
            get { return instance; }
        }

        public bool IsBusy { get; private set; }

        readonly Dictionary<KeyValuePair<int, int>, Obledex.Phoenix.MotionControl.Core.MonitorOption> options =
            new Dictionary<KeyValuePair<int, int>, Obledex.Phoenix.MotionControl.Core.MonitorOption>();
        readonly Dictionary<int, Obledex.Phoenix.MotionControl.Core.Axis> axes = new Dictionary<int, Obledex.Phoenix.MotionControl.Core.Axis>();
        int[,] lastFrame;
        Timer sampler;

        /// <summary>The device manager whose controllers are monitored.</summary>
        public Obledex.Phoenix.DeviceManager.DeviceManager Device { get; private set; }

        /// <summary>Binds the monitor to the device manager; a missing one is an invalid controller.</summary>
        public ErrorCode Initialization(Obledex.Phoenix.DeviceManager.DeviceManager deviceManager)
        {
            if (deviceManager == null)
                return ErrorCode.InvalidController;
            Device = deviceManager;
            return ErrorCode.None;
        }

        /// <summary>Chooses what a slot of an axis records; refused while the monitor runs.</summary>
        public ErrorCode SetOption(Obledex.Phoenix.MotionControl.Core.Axis axis, Obledex.Phoenix.MotionControl.Core.MonitorSlot slot, Obledex.Phoenix.MotionControl.Core.MonitorOption option)
        {
            if (axis == null)
                return ErrorCode.InvalidArgument;
            if ((int)slot < 0 || (int)slot > 3)
                return ErrorCode.InvalidSlot;
            if (option == Obledex.Phoenix.MotionControl.Core.MonitorOption.MON_INVALID)
                return ErrorCode.InvalidOption;
            lock (locker)
            {
                if (IsBusy)
                    return ErrorCode.Busy;
                options[new KeyValuePair<int, int>(axis.Index, (int)slot)] = option;
                axes[axis.Index] = axis;
            }
            return ErrorCode.None;
        }

        /// <summary>The latest value of a slot of an axis (from the last frame dispatched; null before any).</summary>
        public ErrorCode GetSnapshot(Obledex.Phoenix.MotionControl.Core.Axis axis, Obledex.Phoenix.MotionControl.Core.MonitorSlot slot, out int? value)
        {
            value = null;
            if (axis == null)
                return ErrorCode.InvalidArgument;
            lock (locker)
            {
                if (!IsBusy)
                    return ErrorCode.OperationFailed;
                if (!options.ContainsKey(new KeyValuePair<int, int>(axis.Index, (int)slot)))
                    return ErrorCode.NoOption;
                if (lastFrame != null && axis.Index < lastFrame.GetLength(0))
                    value = lastFrame[axis.Index, (int)slot];
            }
            return ErrorCode.None;
        }

        public event EventHandler<DataDispatcherEventArg> DataDispatcher;

        public event Action<ErrorCode> Stopped;

        public ErrorCode Start()
        {
            lock (locker)
            {
                if (!IsBusy)
                {
                    var period = Math.Max(1, (int)(Obledex.Phoenix.MotionControl.Core.MotionControlCore.MCC.T * 1000));
                    sampler = new Timer(state => Sample(), null, period, period);
                }
                IsBusy = true;
            }
            return ErrorCode.None;
        }

        /// <summary>Stops the monitor; the subscribers learn it through Stopped.</summary>
        public ErrorCode Stop()
        {
            return Stop(ErrorCode.None);
        }

        ErrorCode Stop(ErrorCode reason)
        {
            lock (locker)
            {
                if (!IsBusy)
                    return ErrorCode.None;
                IsBusy = false;
                sampler.Dispose();
            }
            Stopped?.Invoke(reason);
            return ErrorCode.None;
        }

        /// <summary>
        /// One frame: each set slot of an axis holds the last value that the ServoMonitor of the axis's controller
        /// (the device's controller whose CtrlNo is the axis's ControlIndex) has for the axis's target and slot.
        /// A monitored axis without its controller stops the monitor.
        /// </summary>
        void Sample()
        {
            var device = Device;
            if (!IsBusy || device == null)
                return;
            int[,] frame;
            lock (locker)
            {
                frame = new int[Math.Max(Obledex.Phoenix.MotionControl.Core.Axes.Instance.Length, axes.Keys.DefaultIfEmpty(-1).Max() + 1), 4];
                foreach (var key in options.Keys)
                {
                    var axis = axes[key.Key];
                    var ctrl = device.AxesCtrls.FirstOrDefault(c => c.CtrlNo == axis.ControlIndex);
                    if (ctrl == null || ctrl.ServoMonitor == null)
                    {
                        frame = null;
                        break;
                    }
                    frame[key.Key, key.Value] = ctrl.ServoMonitor.GetLastData(axis.TargetIndex, (Obledex.MotionControl.MONITOR_SLOT)key.Value);
                }
            }
            if (frame == null)
                Stop(ErrorCode.InvalidController);
            else
                Dispatch(new[] { frame });
        }

        /// <summary>
        /// One batch of frames read from the controller's monitor. A frame that is not [axes, 4] is a data
        /// error and stops the monitor.
        /// </summary>
        public void Dispatch(IList<int[,]> frames)
        {
            if (!IsBusy || frames == null)
                return;
            foreach (var frame in frames)
            {
                if (frame == null || frame.GetLength(1) != 4)
                {
                    Stop(ErrorCode.DataError);
                    return;
                }
            }
            lock (locker)
                lastFrame = frames.Count > 0 ? frames[frames.Count - 1] : lastFrame;
            DataDispatcher?.Invoke(this, new DataDispatcherEventArg(frames));
        }
    }
}
