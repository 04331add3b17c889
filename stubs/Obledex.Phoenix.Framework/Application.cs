// Stand-in for the Obledex.Phoenix.Framework application contracts (controller runtime, not available):
// IApplication carries work to the main thread and owns the major timer (fast/normal/idle ticks).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Obledex.Phoenix.Framework
{
    public interface IApplication
    {
        void PostMajor(SendOrPostCallback d, object state);

        void SendMajor(SendOrPostCallback d, object state);

        AbstractMajorTimer MajorTimer { get; }
    }

    public abstract class AbstractMajorTimer : IDisposable
    {
        /// <summary>Period of InnerTick in ms.</summary>
        protected uint InnerInterval { get; set; }

        /// <summary>Period of Tick in ms.</summary>
        protected uint Interval { get; set; }

        /// <summary>Period of IdleTick in ms.</summary>
        protected uint IdleInterval { get; set; }

        public event EventHandler InnerTick;
        public event EventHandler Tick;
        public event EventHandler IdleTick;

        protected void RaiseInnerTick()
        {
            InnerTick?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseIdleTick()
        {
            IdleTick?.Invoke(this, EventArgs.Empty);
        }

        protected void ThrowRequires(bool condition, string message)
        {
            if (!condition)
                throw new ArgumentException(message);
        }

        public abstract void Start();

        public abstract void Stop();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>The application used when the host registers none (headless): work posted (Post) or sent (Send,
    /// which waits for it) runs in order on one major thread, as on the host's UI thread; ticks come from
    /// thread-pool timers.</summary>
    public class ThreadApplication : IApplication, IDisposable
    {
        readonly ThreadMajorTimer timer = new ThreadMajorTimer(50, 150, 200);
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        Thread major;

        public void PostMajor(SendOrPostCallback d, object state)
        {
            Enqueue(() => d(state));
        }

        public void SendMajor(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == major)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Action item = () =>
                {
                    try { d(state); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                };
                // after the application has ended, the work runs on the caller
                if (!Enqueue(item))
                    item();
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Queues work for the major thread (started with the first); false once the application has ended.</summary>
        bool Enqueue(Action item)
        {
            lock (work)
            {
                if (work.IsAddingCompleted)
                    return false;
                if (major == null)
                {
                    major = new Thread(RunMajor) { IsBackground = true, Name = "Major" };
                    major.Start();
                }
                work.Add(item);
                return true;
            }
        }

        void RunMajor()
        {
            foreach (var item in work.GetConsumingEnumerable())
            {
                try
                {
                    item();
                }
                catch (Exception ex)
                {
                    GlobalExceptionHandler.HandleException(new ExceptionInfo(ex, "Major", false));
                }
            }
        }

        public AbstractMajorTimer MajorTimer
        {
            get { return timer; }
        }

        public void Dispose()
        {
            timer.Dispose();
            lock (work)
                work.CompleteAdding();
        }

        public class ThreadMajorTimer : AbstractMajorTimer
        {
            Timer inner, normal, idle;

            public ThreadMajorTimer(uint innerInterval, uint interval, uint idleInterval)
            {
                InnerInterval = innerInterval;
                Interval = interval;
                IdleInterval = idleInterval;
                ThrowRequires(InnerInterval > 0 && Interval > 0 && IdleInterval > 0, "ThreadMajorTimer Interval == 0");
            }

            public override void Start()
            {
                Stop();
                inner = new Timer(s => RaiseInnerTick(), null, InnerInterval, InnerInterval);
                normal = new Timer(s => RaiseTick(), null, Interval, Interval);
                idle = new Timer(s => RaiseIdleTick(), null, IdleInterval, IdleInterval);
            }

            public override void Stop()
            {
                inner?.Dispose();
                normal?.Dispose();
                idle?.Dispose();
                inner = normal = idle = null;
            }

            protected override void Dispose(bool disposing)
            {
                Stop();
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>The fast (1 ms) timer of the runtime.</summary>
    public class MultimediaTimer : IDisposable
    {
        Timer timer;

        public MultimediaTimer(int periodMs)
        {
            Period = periodMs;
        }

        public int Period { get; private set; }

        public event EventHandler Elapsed;

        public bool IsRunning
        {
            get { return timer != null; }
        }

        public void Start()
        {
            if (timer == null)
                timer = new Timer(s => Elapsed?.Invoke(this, EventArgs.Empty), null, Period, Period);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
