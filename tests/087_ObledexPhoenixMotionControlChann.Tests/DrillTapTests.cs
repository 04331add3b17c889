using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Core.Spindle;
using Xunit;
using Auto = Obledex.Phoenix.MotionControl.Channel.Motions.Auto;
using Axis = Obledex.Phoenix.MotionControl.Core.Axis;
using DrillTap = Obledex.Phoenix.MotionControl.Channel.DrillTap;

namespace DrillTapTests
{
    /// <summary>The tapping cycle joined to the runtime stand-in as Bootstrapper.cfg configures it, sited in a channel
    /// (X, feed axis Z, servo spindle S) whose spindle-to-feed map comes from the runtime's Lua.</summary>
    public class DrillTapTests : IDisposable
    {
        readonly string boot = Path.Combine(Path.GetTempPath(), "087tests_" + Guid.NewGuid().ToString("N"));
        readonly Runtime runtime;

        public DrillTapTests()
        {
            Directory.CreateDirectory(Path.Combine(boot, "Machine"));
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><MachineDir>Machine</MachineDir><Mods>" +
                "<Mod Name=\"DrillTap\" Assembly=\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObledexPhoenixMotionControlChann.dll") + "\" Type=\"Obledex.Phoenix.MotionControl.Channel.DrillTap\" />" +
                "</Mods></Bootstrapper>");
            runtime = Runtime.Reset(boot);
            Axes.Instance.Clear();
        }

        public void Dispose()
        {
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            Axes.Instance.Clear();
            try { Directory.Delete(boot, true); } catch (IOException) { }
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
            var x = new Axis("X", 0);
            var z = new Axis("Z", 1) { ControlIndex = 0, TargetIndex = 2, EncodeDigit = 17, ThreadPitch = 10 };
            var s = new ServoSpindle("S", 2) { ControlIndex = 0, TargetIndex = 3, EncoderPPR = 10000, CommandPPR = 10000 };
            foreach (var a in new Axis[] { x, z, s }) Axes.Instance.Add(a);
            var channel = new Channel("Ch0", 0, x, z, s);
            // a state file without its Infos element yet
            var dtp = Path.Combine(boot, "Machine", "DrillTap.dtp");
            File.WriteAllText(dtp, "<DrillTap />");

            runtime.Create();
            var tap = (DrillTap)Phoenix.GetObject("Phoenix.G.DrillTap");
            channel.Add(tap, "DrillTap");
            runtime.MainLua.DoString("DrillTap = { Map = { [2] = 1 } }");
            tap.Initialization(runtime.MainLua, "DrillTap");
            runtime.Initialize();
            runtime.Launch();

            tap.IsFollowTap = true;
            tap.PositionLoopDelay = 1;
            tap.S = 1000; tap.F = 1500; tap.Dir = 1; tap.R = -5;
            tap.Enable = true;
            Assert.True(tap.IsTapping);
            Assert.Equal(MotionMode.Speed, s.MotionMode);
            // 1.5 mm per rev, 2^17 counts per 10 mm, 10000 spindle counts: 196608/100000 = 6144/3125
            var sent = ControllerApp.DrillTap.Instance[0].Get();
            Assert.Equal(new[] { 1, 0, 2, 6144, 3125 }, new[] { sent.OnOffSign, sent.Sign, sent.Index, sent.FollowRatioNum, sent.FollowRatioDen });
            Assert.Equal(1.5 / 360, MCC.Instance.DrillTaps[2].Item2, 9);
            Assert.Equal("true", IsTappingSaved(dtp));

            // the feed axis goes below R: broken tool, the channel's interlock is set on the next tick
            z.Position = -6;
            Assert.True(WaitFor(() => tap.IsBreaked && channel.Interlock["OnDrillTap"]));
            tap.TapBack = true;
            Assert.Equal("%%DrillTap.SpindleDrillBack()", ((Auto)channel["Auto"]).StartedCodes[0]);
            Assert.False(tap.IsTapping);
            Assert.False(MCC.Instance.DrillTaps.ContainsKey(2));
            Assert.True(WaitFor(() => !channel.Interlock["OnDrillTap"]));
            Assert.Equal("false", IsTappingSaved(dtp));
        }

        [Fact]
        public void ParametersAreSavedWithTheRuntimeAndLoadedBack()
        {
            runtime.Create();
            var tap = (DrillTap)Phoenix.GetObject("Phoenix.G.DrillTap");
            tap.IsFollowTap = true;
            tap.MaxStopSpeed = 12.5;
            runtime.Terminate();

            var again = new DrillTap("DrillTap");
            again.Load = true;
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
