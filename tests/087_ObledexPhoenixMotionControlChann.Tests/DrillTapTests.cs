using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Core.Spindle;
using TestSupport;
using Xunit;
using Auto = Obledex.Phoenix.MotionControl.Channel.Motions.Auto;
using DrillTap = Obledex.Phoenix.MotionControl.Channel.DrillTap;

namespace DrillTapTests
{
    /// <summary>The tapping cycle as the runtime makes it from the shipped Bootstrapper.cfg, in channel 0 of the shipped
    /// machine (X, Y, feed axis Z, servo spindle S), its spindle-to-feed map from the machine's CNC.lua.</summary>
    public class DrillTapTests : IDisposable
    {
        Runtime runtime = ProgramRuntime.Start(null, "Channels[0].DrillTap");

        public void Dispose()
        {
            runtime.Terminate();
        }

        static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>IsTapping as the state file holds it, once the saves posted to the major thread are written.</summary>
        string IsTappingSaved(string path)
        {
            runtime.Application.SendMajor(s => { }, null);
            return (string)XElement.Load(path).Element("Infos")?.Attribute("IsTapping");
        }

        [Fact]
        public void FollowTapSendsTheRatioDetectsABrokenToolAndTapsBack()
        {
            var channel = (Channel)Phoenix.GetObject("#Ch0");
            var tap = (DrillTap)Phoenix.GetObject("#Ch0.DrillTap");
            // the feed axis and the spindle on controller 0, as the machine's axis settings give them
            var z = channel.Axes[2];
            var s = (ServoSpindle)channel.Axes[3];
            z.ControlIndex = 0; z.TargetIndex = 2; z.EncodeDigit = 17; z.ThreadPitch = 10;
            s.ControlIndex = 0; s.TargetIndex = 3; s.EncoderPPR = 10000; s.CommandPPR = 10000;
            // a state file without its Infos element yet
            Directory.CreateDirectory(runtime.Setting.MachineDir);
            var dtp = Path.Combine(runtime.Setting.MachineDir, "DrillTap.dtp");
            File.WriteAllText(dtp, "<DrillTap />");

            tap.IsFollowTap = true;
            tap.PositionLoopDelay = 1;
            tap.S = 1000; tap.F = 1500; tap.Dir = 1; tap.R = -5;
            tap.Enable = true;
            Assert.True(tap.IsTapping);
            Assert.Equal(MotionMode.Speed, s.MotionMode);
            // 1.5 mm per rev, 2^17 counts per 10 mm, 10000 spindle counts: 196608/100000 = 6144/3125
            var sent = ControllerApp.DrillTap.Instance[0].Get();
            Assert.Equal(new[] { 1, 0, 2, 6144, 3125 }, new[] { sent.OnOffSign, sent.Sign, sent.Index, sent.FollowRatioNum, sent.FollowRatioDen });
            Assert.Equal(1.5 / 360, MCC.Instance.DrillTaps[3].Item2, 9);
            Assert.Equal("true", IsTappingSaved(dtp));

            // the feed axis goes below R: broken tool, the channel's interlock is set on the next tick
            z.Position = -6;
            Assert.True(WaitFor(() => tap.IsBreaked && channel.Interlock["OnDrillTap"]));
            tap.TapBack = true;
            Assert.Equal("%%DrillTap.SpindleDrillBack()", ((Auto)channel["Auto"]).StartedCodes[0]);
            Assert.False(tap.IsTapping);
            Assert.False(MCC.Instance.DrillTaps.ContainsKey(3));
            Assert.True(WaitFor(() => !channel.Interlock["OnDrillTap"]));
            Assert.Equal("false", IsTappingSaved(dtp));
        }

        [Fact]
        public void ParametersAreSavedWithTheRuntimeAndLoadedBack()
        {
            var tap = (DrillTap)Phoenix.GetObject("#Ch0.DrillTap");
            tap.IsFollowTap = true;
            tap.MaxStopSpeed = 12.5;
            // NcStudio restarted in the same install
            var boot = runtime.Setting.BootDir;
            runtime.Terminate();
            runtime = Runtime.Reset(boot);
            runtime.Create();
            runtime.Initialize();
            runtime.Launch();

            var again = (DrillTap)Phoenix.GetObject("#Ch0.DrillTap");
            Assert.True(again.IsFollowTap);
            Assert.Equal(12.5, again.MaxStopSpeed);
        }

        [Fact]
        public void SpindleExtensionScalesTheSpeedToTheDriveCommand()
        {
            var spindle = new SpindleAxis("S", 0) { CycleAngles = true, IsCheckLimit = true };
            var ex = new SpindleAxisEx(spindle);
            Assert.False(spindle.CycleAngles || spindle.IsCheckLimit);
            ex.SA = 3000;
            Assert.Equal(1 << 29, spindle.VRef);
            // above the machine's maximum: clamped
            ex.SA = 9000;
            Assert.Equal(1 << 30, spindle.VRef);
            ex.On = true;
            Assert.True(spindle.On);
            Assert.ThrowsAny<Exception>(() => ex.MaxMachineRPM = 7000);
        }
    }
}
