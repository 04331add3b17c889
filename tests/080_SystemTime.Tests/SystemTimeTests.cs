using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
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
            // The plug-in assembly as built beside the tests.
            var dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTime.dll");
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><Mods>" +
                "<Mod Name=\"SystemTime\" Assembly=\"" + dll + "\" Type=\"SystemTime.SystemTime\" />" +
                "<Mod Name=\"NcstudioInterface\" Assembly=\"" + dll + "\" Type=\"SystemTime.NcstudioInterface\" />" +
                "</Mods></Bootstrapper>");
            runtime = Start();
        }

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
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        [Fact]
        public void ScriptsReadDateAndTimeFromTheTree()
        {
            var before = DateTime.Now;
            Assert.Equal(before.Day, Convert.ToInt32(Phoenix.GetObject("Phoenix.G.SystemTime.Day")));
            var ms = Convert.ToInt64(Phoenix.GetObject("Phoenix.G.SystemTime.TotalMilliseconds"));
            Assert.InRange(ms, before.Ticks / 10000, DateTime.Now.Ticks / 10000);
            Assert.Equal(before.ToShortDateString(), Phoenix.GetObject("Phoenix.G.SystemTime.Date"));
        }

        [Fact]
        public void PausedStopwatchKeepsTheRunAndResumeAddsOn()
        {
            Phoenix.SetObject("Phoenix.G.SystemTime.ReStart", true);
            Thread.Sleep(1100);
            // Paused without any read while running: the run must still be kept.
            Phoenix.SetObject("Phoenix.G.SystemTime.Start", false);
            var paused = (double)Phoenix.GetObject("Phoenix.G.SystemTime.ResumeElpasedSeconds");
            Assert.InRange(paused, 1, 2);
            Thread.Sleep(1100);
            Assert.Equal(paused, (double)Phoenix.GetObject("Phoenix.G.SystemTime.ResumeElpasedSeconds"));
            Phoenix.SetObject("Phoenix.G.SystemTime.Start", true);
            Thread.Sleep(1100);
            Assert.InRange((double)Phoenix.GetObject("Phoenix.G.SystemTime.ResumeElpasedSeconds"), paused + 1, paused + 2);
        }

        [Fact]
        public void RecordedDateIsSavedAndHoursCountFromIt()
        {
            var recorded = DateTime.Now.AddHours(-5).ToString(CultureInfo.CurrentCulture);
            Phoenix.SetObject("Phoenix.G.SystemTime.RecordDateTime", recorded);
            runtime.Terminate();
            Assert.True(File.Exists(Path.Combine(boot, "ActiveConfig", "Pmts", "SystemTime.pmtx")));

            runtime = Start();
            Assert.Equal(recorded, Phoenix.GetObject("Phoenix.G.SystemTime.RecordDateTime"));
            Assert.InRange((double)Phoenix.GetObject("Phoenix.G.SystemTime.IntervalHours"), 4.99, 5.01);

            Phoenix.SetObject("Phoenix.G.SystemTime.RecordDateTime", "");
            Assert.Equal(double.MaxValue, (double)Phoenix.GetObject("Phoenix.G.SystemTime.IntervalHours"));
        }

        [Fact]
        public void LoadAndStartRunsTheFileOnlyOnAnIdleChannel()
        {
            var ch0 = new ChannelStandIn { State = 1 };
            G.AddObject("Ch0", ch0);
            Phoenix.SetObject("Phoenix.G.NcstudioInterface.LoadAndStart_Ch0", "/nc/part1.nc");
            Assert.Equal(new[] { "Unload", "Load /nc/part1.nc", "Start" }, ch0.Auto.Calls.ToArray());
            Assert.Equal("Auto", ch0.Mode);

            var busy = new ChannelStandIn { State = 2 };
            G.AddObject("Ch0", busy);
            Phoenix.SetObject("Phoenix.G.NcstudioInterface.LoadAndStart_Ch0", "/nc/part2.nc");
            Assert.Empty(busy.Auto.Calls);
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("当前为非空闲状态"));
        }

        /// <summary>Channel 0 of the controller: its state (1 = idle), mode and Auto motion.</summary>
        public class ChannelStandIn
        {
            public int State { get; set; }
            public string Mode { get; set; } = "Manual";
            public AutoStandIn Auto { get; } = new AutoStandIn();
        }

        public class AutoStandIn
        {
            public System.Collections.Generic.List<string> Calls { get; } = new System.Collections.Generic.List<string>();
            public string FilePath { get; private set; }
            public bool Unload { set { Calls.Add("Unload"); FilePath = null; } }
            public string LoadFile { set { Calls.Add("Load " + value); FilePath = value; } }
            public bool StartOrContinue { set { Calls.Add("Start"); } }
        }
    }
}
