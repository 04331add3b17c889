using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Xunit;

namespace SystemTime.Tests
{
    /// <summary>The plug-ins joined to the runtime stand-in through Bootstrapper.cfg, as the program configures them.</summary>
    public class SystemTimeTests : IDisposable
    {
        readonly string boot;
        Runtime runtime;

        public SystemTimeTests()
        {
            boot = Path.Combine(Path.GetTempPath(), "080tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(boot);
            // The plug-in assembly as built beside the tests, after the motion-control core (its machine: X, Y, Z).
            var dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTime.dll");
            Directory.CreateDirectory(Path.Combine(boot, "DefaultConfig"));
            File.WriteAllText(Path.Combine(boot, "DefaultConfig", "CNC.lua"), "CNC = { Axes = { [0] = { Name = 'X' }, [1] = { Name = 'Y' }, [2] = { Name = 'Z' } } }");
            // Motion control comes first, and both plug-in types load from the same assembly.
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><Mods>" +
                "<Mod Name=\"MotionControl\" Assembly=\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Obledex.Phoenix.MotionControl.dll") + "\" Type=\"Obledex.Phoenix.MotionControl.MotionCore\" />" +
                "<Mod Name=\"SystemTime\" Assembly=\"" + dll + "\" Type=\"SystemTime.SystemTime\" />" +
                "<Mod Name=\"NcstudioInterface\" Assembly=\"" + dll + "\" Type=\"SystemTime.NcstudioInterface\" />" +
                "</Mods></Bootstrapper>");
            runtime = Start();
        }

        /// <summary>
        /// This is also used to restart after Terminate, which is how saved parameters are read
        /// back.
        /// </summary>
        Runtime Start()
        {
            var r = Runtime.Reset(boot);
            r.Create();
            r.Initialize();
            return r;
        }

        public void Dispose()
        {
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            // A file still held open must not fail the test at its end.
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        [Fact]
        public void ScriptsReadDateAndTimeFromTheTree()
        {
            var before = DateTime.Now;
            Assert.Equal(before.Day, Convert.ToInt32(Phoenix.GetObject("Phoenix.G.SystemTime.Day")));
            var ms = Convert.ToInt64(Phoenix.GetObject("Phoenix.G.SystemTime.TotalMilliseconds"));
            // Ticks are 100 ns, so ticks / 10000 are milliseconds. The value must fall between the
            // reads before and after.
            Assert.InRange(ms, before.Ticks / 10000, DateTime.Now.Ticks / 10000);
            // Date follows the current culture's short date.
            Assert.Equal(before.ToShortDateString(), Phoenix.GetObject("Phoenix.G.SystemTime.Date"));
        }

        [Fact]
        public void PausedStopwatchKeepsTheRunAndResumeAddsOn()
        {
            Phoenix.SetObject("Phoenix.G.SystemTime.ReStart", true);
            // Waiting over 1 s means the run counts at least 1 s; the 2 s bound allows for
            // scheduling.
            Thread.Sleep(1100);
            // Paused without any read while running: the run must still be kept.
            Phoenix.SetObject("Phoenix.G.SystemTime.Start", false);
            var paused = (double)Phoenix.GetObject("Phoenix.G.SystemTime.ResumeElpasedSeconds");
            Assert.InRange(paused, 1, 2);
            Thread.Sleep(1100);
            // A paused stopwatch does not grow.
            Assert.Equal(paused, (double)Phoenix.GetObject("Phoenix.G.SystemTime.ResumeElpasedSeconds"));
            Phoenix.SetObject("Phoenix.G.SystemTime.Start", true);
            Thread.Sleep(1100);
            // Resuming adds the new run onto the paused time.
            Assert.InRange((double)Phoenix.GetObject("Phoenix.G.SystemTime.ResumeElpasedSeconds"), paused + 1, paused + 2);
        }

        [Fact]
        public void RecordedDateIsSavedAndHoursCountFromIt()
        {
            // The date is written in the current culture so the read-back can be compared as text.
            var recorded = DateTime.Now.AddHours(-5).ToString(CultureInfo.CurrentCulture);
            Phoenix.SetObject("Phoenix.G.SystemTime.RecordDateTime", recorded);
            // Terminate writes SystemTime.pmtx, and the restart reads it.
            runtime.Terminate();
            Assert.True(File.Exists(Path.Combine(boot, "ActiveConfig", "Pmts", "SystemTime.pmtx")));

            runtime = Start();
            Assert.Equal(recorded, Phoenix.GetObject("Phoenix.G.SystemTime.RecordDateTime"));
            // The interval is 5 h, within 0.01 h (36 s) either way.
            Assert.InRange((double)Phoenix.GetObject("Phoenix.G.SystemTime.IntervalHours"), 4.99, 5.01);

            Phoenix.SetObject("Phoenix.G.SystemTime.RecordDateTime", "");
            // An empty date gives double.MaxValue hours.
            Assert.Equal(double.MaxValue, (double)Phoenix.GetObject("Phoenix.G.SystemTime.IntervalHours"));
        }

        [Fact]
        public void LoadAndStartRunsTheFileOnlyOnAnIdleChannel()
        {
            // the runtime's own channel 0
            var ch0 = (Channel)Phoenix.GetObject("Phoenix.G.Ch0");
            var auto = (Auto)ch0["Auto"];
            Phoenix.SetObject("Phoenix.G.NcstudioInterface.LoadAndStart_Ch0", "/nc/part1.nc");
            Assert.Equal("/nc/part1.nc", auto.FilePath);
            Assert.Equal("Auto", ch0.Mode);
            Assert.Equal(TaskState.Running, auto.State);

            auto.Abort = true;
            // The channel is forced busy, so the second load is refused and logged, and Auto stays
            // idle on part1.
            ch0.State = ChannelState.Running;
            Phoenix.SetObject("Phoenix.G.NcstudioInterface.LoadAndStart_Ch0", "/nc/part2.nc");
            Assert.Equal("/nc/part1.nc", auto.FilePath);
            Assert.Equal(TaskState.Idle, auto.State);
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("当前为非空闲状态"));
        }
    }
}
