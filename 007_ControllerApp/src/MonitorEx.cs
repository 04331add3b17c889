using System;
using System.Collections.Generic;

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
    /// 外围监视器: while started it hands each batch of monitor frames to the DataDispatcher subscribers;
    /// Stopped tells why it stopped.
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

        public event EventHandler<DataDispatcherEventArg> DataDispatcher;

        public event Action<ErrorCode> Stopped;

        public ErrorCode Start()
        {
            lock (locker)
                IsBusy = true;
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
            }
            Stopped?.Invoke(reason);
            return ErrorCode.None;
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
            DataDispatcher?.Invoke(this, new DataDispatcherEventArg(frames));
        }
    }
}
