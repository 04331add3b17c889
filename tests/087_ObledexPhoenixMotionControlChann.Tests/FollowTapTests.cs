using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Obledex.MotionControl;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Core.Spindle;
using Xunit;
using Axis = Obledex.Phoenix.MotionControl.Core.Axis;
using DrillTap = Obledex.Phoenix.MotionControl.Channel.DrillTap;

namespace DrillTapTests
{
    /// <summary>The device manager and the tapping cycle made by the runtime as Bootstrapper.cfg configures them; the
    /// device opened as the host opens it: an LD22E-04 on bus 0 of the board stand-in, its controller in AxesCtrls.</summary>
    public class FollowTapTests : IDisposable
    {
        readonly string boot = Path.Combine(Path.GetTempPath(), "087follow_" + Guid.NewGuid().ToString("N"));
        readonly Runtime runtime;
        readonly Obledex.MotionControl.Device device = new Obledex.MotionControl.Device();
        Adapter adapter;
        Obledex.Phoenix.DeviceManager.DeviceManager manager;

        public FollowTapTests()
        {
            Directory.CreateDirectory(Path.Combine(boot, "Machine"));
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><MachineDir>Machine</MachineDir><Mods>" +
                "<Mod Name=\"DeviceManager\" Assembly=\"" + Path.Combine(bin, "Obledex.Phoenix.DeviceManager.dll") + "\" Type=\"Obledex.Phoenix.DeviceManager.DeviceManager\" />" +
                "<Mod Name=\"DrillTap\" Assembly=\"" + Path.Combine(bin, "ObledexPhoenixMotionControlChann.dll") + "\" Type=\"Obledex.Phoenix.MotionControl.Channel.DrillTap\" />" +
                "</Mods></Bootstrapper>");
            runtime = Runtime.Reset(boot);
            Axes.Instance.Clear();
        }

        public void Dispose()
        {
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            Axes.Instance.Clear();
            // the host closes the device: the object tree keeps the manager, not the closed controllers
            manager?.AxesCtrls.Clear();
            adapter?.Dispose();
            device.Dispose();
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        [Fact]
        public void FollowTapParameterReachesTheBoardOfTheFeedAxis()
        {
            var z = new Axis("Z", 0) { ControlIndex = 0, TargetIndex = 2, EncodeDigit = 17, ThreadPitch = 10 };
            var s = new ServoSpindle("S", 1) { ControlIndex = 0, TargetIndex = 3, EncoderPPR = 4096, CommandPPR = 4096 };
            Axes.Instance.Add(z);
            Axes.Instance.Add(s);
            var channel = new Channel("Ch0", 0, z, s);
            runtime.Create();
            var sim = device.AddBus("Device0.Adapter.Bus0", 0, "LD22E-04").Controllers[0];
            adapter = new Adapter(device);
            manager = (Obledex.Phoenix.DeviceManager.DeviceManager)Phoenix.GetObject("Phoenix.G.DeviceManager");
            manager.AxesCtrls.AddRange(new PhoenixBus(adapter, "Device0.Adapter.Bus0").Controllers);
            var tap = (DrillTap)Phoenix.GetObject("Phoenix.G.DrillTap");
            channel.Add(tap, "DrillTap");
            runtime.MainLua.DoString("DrillTap = { Map = { [1] = 0 } }");
            tap.Initialization(runtime.MainLua, "DrillTap");

            tap.IsFollowTap = true;
            tap.PositionLoopDelay = 1;
            tap.S = 600; tap.F = 1200; tap.Dir = -1; tap.R = -5;
            tap.Enable = true;

            // 2 mm per rev, 2^17 counts per 10 mm, 4096 spindle counts: 262144/40960 = 32/5; [6][len][DRILL_TAP u16][param]
            byte[] sent = null;
            var watch = Stopwatch.StartNew();
            while (sent == null && watch.ElapsedMilliseconds < 5000)
            {
                lock (sim.AppPackages) sent = sim.AppPackages.FirstOrDefault(p => BitConverter.ToUInt16(p, 2) == (ushort)CMD_APPINFO.DRILL_TAP);
                Thread.Sleep(2);
            }
            Assert.NotNull(sent);
            Assert.Equal(new[] { 1, 1, 2, 32, 5 }, new[] { sent[4], sent[5], sent[6], BitConverter.ToInt32(sent, 7), BitConverter.ToInt32(sent, 11) });
        }
    }
}
