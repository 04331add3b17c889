using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Obledex.MotionControl;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using TestSupport;
using Xunit;
using DrillTap = Obledex.Phoenix.MotionControl.Channel.DrillTap;

namespace DrillTapTests
{
    /// <summary>The device manager and the tapping cycle made by the runtime from the shipped Bootstrapper.cfg, on the
    /// shipped machine; the device manager opened the board of the shipped Connection.cfg: an LD22E-04 on bus 0 of the
    /// board stand-in, its controller in AxesCtrls.</summary>
    public class FollowTapTests : IDisposable
    {
        readonly Runtime runtime = ProgramRuntime.Start(null, "DeviceManager", "Channels[0].DrillTap");

        public void Dispose()
        {
            runtime.Terminate();
        }

        [Fact]
        public void FollowTapParameterReachesTheBoardOfTheFeedAxis()
        {
            // the feed axis Z and the spindle S on controller 0, as the machine's axis settings give them
            var channel = (Channel)Phoenix.GetObject("#Ch0");
            var z = channel.Axes[2];
            var s = channel.Axes[3];
            z.ControlIndex = 0; z.TargetIndex = 2; z.EncodeDigit = 17; z.ThreadPitch = 10;
            s.ControlIndex = 0; s.TargetIndex = 3; s.EncoderPPR = 4096; s.CommandPPR = 4096;
            var ctrl = ((Obledex.Phoenix.DeviceManager.DeviceManager)Phoenix.GetObject("Phoenix.G.DeviceManager")).AxesCtrls.Single();
            var sim = ctrl.Owner.Owner.Owner.GetController(ctrl.FnapName);
            var tap = (DrillTap)Phoenix.GetObject("#Ch0.DrillTap");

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
