using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.ToolLibrary;
using Xunit;

namespace ToolLibrary.Tests
{
    /// <summary>The disc tool changer plug-in joined to the runtime stand-in as Bootstrapper.cfg configures it,
    /// driving a stand-in disc through the device manager's port checker.</summary>
    public class DiscalToolLibraryTests : IDisposable
    {
        readonly string boot;
        Runtime runtime;
        DiscStandIn disc;
        DiscalToolLibrary lib;

        public DiscalToolLibraryTests()
        {
            boot = Path.Combine(Path.GetTempPath(), "088tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(boot);
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><Mods>" +
                "<Mod Name=\"DeviceManager\" Assembly=\"" + Path.Combine(bin, "Obledex.Phoenix.DeviceManager.dll") + "\" Type=\"Obledex.Phoenix.DeviceManager.DeviceManager\" />" +
                "<Mod Name=\"DiscalToolLibrary\" Assembly=\"" + Path.Combine(bin, "Obledex.Phoenix.ToolLibrary.dll") + "\" Type=\"Obledex.Phoenix.ToolLibrary.DiscalToolLibrary\" />" +
                "</Mods></Bootstrapper>");
            Start();
        }

        void Start()
        {
            runtime = Runtime.Reset(boot);
            disc = new DiscStandIn(8);
            G.AddObject("Device0", new Dictionary<string, object> { { "IsPhysicalDevice", true } });
            G.AddObject("Changer", disc);
            G.AddObject("PLC.ToolCW", false);
            G.AddObject("PLC.ToolCCW", false);
            G.AddObject("IOMapping", new Dictionary<string, string>
            {
                { "Phoenix.G.PLC.ToolCW", "#Changer.CW" },
                { "Phoenix.G.PLC.ToolCCW", "#Changer.CCW" },
            });
            runtime.Create();
            runtime.Initialize();
            lib = (DiscalToolLibrary)Phoenix.GetObject("Phoenix.G.DiscalToolLibrary");
            runtime.MainLua.DoString("DiscalToolLibrary = { DeviceAdapterPath = 'Phoenix.G.DeviceManager' }");
            Assert.True(lib.Initialize(runtime.MainLua));
            lib.LogicCWPort = "Phoenix.G.PLC.ToolCW";
            lib.LogicCCWPort = "Phoenix.G.PLC.ToolCCW";
            lib.CountToolPort = "#Changer.Count";
            lib.OriginPort = "Phoenix.G.Changer.Origin";
            lib.OriginOverTime = 3000;
        }

        public void Dispose()
        {
            disc.Dispose();
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        [Fact]
        public void AbsoluteChangeTurnsTheShorterWay()
        {
            lib.ToolNo = 2;
            disc.Position = 1;
            lib.M814 = 7;   // 5 forward or 3 back on an 8-tool disc
            Assert.True(lib.IsSuccessed);
            Assert.Equal(7, lib.ToolNo);
            Assert.Equal(0, disc.CwPulses);
            Assert.Equal(3, disc.CcwPulses);
            Assert.False(disc.CCW);
            Assert.False((bool)Phoenix.GetObject("Phoenix.G.PLC.ToolCCW"));
        }

        [Fact]
        public void RelativeChangeCountsPulsesAndWraps()
        {
            lib.ToolNo = 7;
            lib.M815Async = 3;
            Assert.True(SpinWait.SpinUntil(() => lib.ToolNo != 7 && !lib.IsWorking, 5000));
            Assert.Equal(2, lib.ToolNo);
            Assert.Equal(3, disc.CwPulses);
            Assert.False(disc.CW);
        }

        [Fact]
        public void RelocateTurnsToTheOriginAndSetsTheToolThere()
        {
            lib.ToolNo = 5;
            disc.Position = 5;
            lib.M816 = 1;
            Assert.True(lib.IsSuccessed);
            Assert.Equal(1, lib.ToolNo);
            Assert.Equal(0, disc.Position);
            Assert.False(disc.CW);
        }

        [Fact]
        public void InitializeNeedsTheLuaTableAndRunsOnce()
        {
            Assert.False(lib.Initialize(runtime.MainLua));
            var fresh = new DiscalToolLibrary(2);
            using (var lua = new LuaNet.NLua())
                Assert.Throws<Exception>(() => fresh.Initialize(lua));
        }

        [Fact]
        public void ParametersAreSavedAndLoaded()
        {
            lib.Capacity = 12;
            lib.CWDelay = 40;
            lib.ExpectedCountToolPortValue = false;
            runtime.Terminate();
            disc.Dispose();
            Start();
            Assert.Equal(12, lib.Capacity);
            Assert.Equal(40, lib.CWDelay);
            Assert.False(lib.ExpectedCountToolPortValue);
        }

        /// <summary>The disc of the changer: while CW or CCW is on it turns, one tool every 25 ms, and each tool
        /// passing gives a pulse on Count; Origin is on while tool slot 0 is at the spindle.</summary>
        public class DiscStandIn : IDisposable
        {
            readonly int capacity;
            readonly Thread thread;
            volatile bool stop;

            public DiscStandIn(int capacity)
            {
                this.capacity = capacity;
                thread = new Thread(Turn) { IsBackground = true };
                thread.Start();
            }

            public bool CW { get; set; }
            public bool CCW { get; set; }
            public bool Count { get; private set; }
            public bool Origin { get { return Position == 0; } }
            public int Position { get; set; }
            public int CwPulses { get; private set; }
            public int CcwPulses { get; private set; }

            void Turn()
            {
                int ms = 0;
                while (!stop)
                {
                    Thread.Sleep(5);
                    if (CW == CCW)
                    {
                        ms = 0;
                        continue;
                    }
                    ms += 5;
                    if (ms == 20)
                    {
                        Position = (Position + (CW ? 1 : capacity - 1)) % capacity;
                        if (CW) CwPulses++; else CcwPulses++;
                        Count = true;
                    }
                    else if (ms >= 25)
                    {
                        Count = false;
                        ms = 0;
                    }
                }
            }

            public void Dispose()
            {
                stop = true;
                thread.Join();
            }
        }
    }
}
