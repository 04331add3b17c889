using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Obledex.Phoenix.LogService;

namespace Obledex.MotionControl
{
    /// <summary>
    /// The adapter of a device: it owns the buses and the application thread on which the controllers' apps run.
    /// </summary>
    public class Adapter : IDisposable
    {
        readonly List<PhoenixBus> buses = new List<PhoenixBus>();

        public Device Owner { get; private set; }

        public AppThread appThread { get; private set; }

        public Adapter(Device owner)
        {
            Owner = owner;
            owner.Adapter = this;
            appThread = new AppThread(this);
        }

        public PhoenixBus[] Buses
        {
            get { lock (buses) return buses.ToArray(); }
        }

        /// <summary>The buses as the diagnosis reads them (#Device0.Adapter.AddressBuses): the same as <see cref="Buses"/>.</summary>
        public PhoenixBus[] AddressBuses
        {
            get { return Buses; }
        }

        /// <summary>The adapter's own bus: bus 0, whose first controller is the main board (null while it has none).</summary>
        public PhoenixBus AddressAdapterBus
        {
            get { return Array.Find(Buses, b => b.BusNo == 0); }
        }

        /// <summary>The diagnosis's switch of the dynamic information view (#Device0.Adapter.DynInfoSwitch).</summary>
        public bool DynInfoSwitch { get; set; }

        internal void Join(PhoenixBus bus)
        {
            lock (buses) buses.Add(bus);
        }

        public void Dispose()
        {
            appThread.Dispose();
        }
    }

    /// <summary>
    /// The application thread: it runs what is sent or posted to <see cref="appSynchronizationContext"/> and,
    /// every period, updates every controller of the adapter's buses.
    /// </summary>
    public class AppThread : IDisposable
    {
        readonly Adapter owner;
        readonly Thread thread;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        volatile bool running = true;

        public SynchronizationContext appSynchronizationContext { get; private set; }

        public int PeriodMilliseconds { get; set; } = 1;

        internal AppThread(Adapter owner)
        {
            this.owner = owner;
            appSynchronizationContext = new AppSynchronizationContext(this);
            thread = new Thread(Run) { IsBackground = true, Name = "Adapter app thread" };
            thread.Start();
        }

        internal bool IsCurrent { get { return Thread.CurrentThread == thread; } }

        internal void Enqueue(Action action)
        {
            queue.Add(action);
        }

        void Run()
        {
            SynchronizationContext.SetSynchronizationContext(appSynchronizationContext);
            var next = DateTime.UtcNow;
            while (running)
            {
                Action action;
                var wait = (int)Math.Max(0, (next - DateTime.UtcNow).TotalMilliseconds);
                if (queue.TryTake(out action, wait))
                {
                    action();
                    continue;
                }
                next = DateTime.UtcNow.AddMilliseconds(PeriodMilliseconds);
                foreach (var bus in owner.Buses)
                    foreach (var controller in bus.Controllers ?? new Controller[0])
                    {
                        try
                        {
                            controller.Update();
                        }
                        catch (Exception e)
                        {
                            Log.Warning(string.Format("Controller {0} update failed: {1}", controller.FnapName, e.Message));
                        }
                    }
            }
        }

        public void Dispose()
        {
            running = false;
            queue.Add(() => { });
            if (!IsCurrent) thread.Join();
        }

        class AppSynchronizationContext : SynchronizationContext
        {
            readonly AppThread owner;

            public AppSynchronizationContext(AppThread owner)
            {
                this.owner = owner;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                owner.Enqueue(() => d(state));
            }

            /// <summary>Runs the callback on the application thread and waits for it; inline when already there.</summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                if (owner.IsCurrent)
                {
                    d(state);
                    return;
                }
                Exception error = null;
                using (var done = new ManualResetEventSlim())
                {
                    owner.Enqueue(() =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = e; }
                        finally { done.Set(); }
                    });
                    done.Wait();
                }
                if (error != null)
                    throw new InvalidOperationException(error.Message, error);
            }
        }
    }
}
