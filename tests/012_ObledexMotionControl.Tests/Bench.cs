using System;
using System.Diagnostics;
using System.Threading;
using Obledex.MotionControl;

namespace Obledex.MotionControl.Tests
{
    /// <summary>A stand-in device with one bus, its adapter and the PhoenixBus the host creates on it.</summary>
    sealed class Bench : IDisposable
    {
        public readonly Device Device;
        public readonly Adapter Adapter;
        public readonly SimBus SimBus;
        public readonly PhoenixBus Bus;

        public Bench(params string[] controllerTypes) : this(false, "Device0.Adapter.Bus0", null, controllerTypes) { }

        public Bench(bool physical, string busName, Action<Device> setup, params string[] controllerTypes)
        {
            Device = new Device(physical);
            // Setup runs before AddBus, so anything it writes to the device, such as controller
            // info, is in place when the bus and its controllers are made.
            setup?.Invoke(Device);
            SimBus = Device.AddBus(busName, 0, controllerTypes);
            Adapter = new Adapter(Device);
            Bus = new PhoenixBus(Adapter, busName);
        }

        public SimController Sim(int i) { return SimBus.Controllers[i]; }

        /// <summary>
        /// Polls every 2 ms. It returns false once more than the given milliseconds have passed,
        /// and returns true at once, without sleeping, if the condition already holds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 3000)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > milliseconds) return false;
                Thread.Sleep(2);
            }
            return true;
        }

        public void Dispose()
        {
            // The adapter goes before the device it was created on.
            Adapter.Dispose();
            Device.Dispose();
        }
    }
}
