using System;
using System.Threading;

namespace Diagnosis.Util
{
    /// <summary>
    /// The one refresh timer of the diagnosis views. Tick is raised on a pool thread every
    /// <see cref="Interval"/> ms while anything listens to it; handlers that touch the UI go
    /// through their Dispatcher.
    /// </summary>
    public class GeneralTimer : IDisposable
    {
        private static readonly GeneralTimer instance = new GeneralTimer();
        private readonly object sync = new object();
        private EventHandler tick;
        private Timer timer;

        public const int Interval = 500;

        public static GeneralTimer Instance
        {
            get { return instance; }
        }

        public event EventHandler Tick
        {
            add
            {
                lock (sync)
                {
                    tick += value;
                    if (timer == null)
                        timer = new Timer(OnTimer, null, Interval, Interval);
                }
            }
            remove
            {
                lock (sync)
                {
                    tick -= value;
                    if (tick == null && timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
            }
        }

        /// <summary>Raises Tick now (the timer calls this each period).</summary>
        public void RaiseTick()
        {
            EventHandler handlers;
            lock (sync)
                handlers = tick;
            handlers?.Invoke(this, EventArgs.Empty);
        }

        private void OnTimer(object state)
        {
            try
            {
                RaiseTick();
            }
            catch (Exception)
            {
                // a failing view must not end the timer thread
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                tick = null;
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
