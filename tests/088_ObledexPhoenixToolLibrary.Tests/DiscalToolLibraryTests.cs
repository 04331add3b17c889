using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.ToolLibrary;
using TestSupport;
using Xunit;

namespace ToolLibrary.Tests
{
    /// <summary>The disc tool changer plug-in as NcStudio's runtime makes and starts it (shipped Bootstrapper.cfg and
    /// CNC.lua), driving a stand-in disc through the device manager's port checker.</summary>
    public class DiscalToolLibraryTests : IDisposable
    {
        readonly string boot;
        Runtime runtime;
        DiscStandIn disc;
        DiscalToolLibrary lib;

        public DiscalToolLibraryTests()
        {
            runtime = ProgramRuntime.Start(null, "DeviceManager", "DiscalToolLibrary");
            boot = runtime.Setting.BootDir;
            Wire();
        }

        /// <summary>The PLC's changer ports and their IO mapping to the disc (not held by the runtime stand-in).</summary>
        void Wire()
        {
            disc = new DiscStandIn(8);
            G.AddObject("Changer", disc);
            G.AddObject("PLC.ToolCW", false);
            G.AddObject("PLC.ToolCCW", false);
            G.AddObject("IOMapping", new Dictionary<string, string>
            {
                { "Phoenix.G.PLC.ToolCW", "#Changer.CW" },
                { "Phoenix.G.PLC.ToolCCW", "#Changer.CCW" },
            });
            lib = (DiscalToolLibrary)Phoenix.GetObject("Phoenix.G.DiscalToolLibrary");
            lib.LogicCWPort = "Phoenix.G.PLC.ToolCW";
            lib.LogicCCWPort = "Phoenix.G.PLC.ToolCCW";
            lib.CountToolPort = "#Changer.Count";
            lib.OriginPort = "Phoenix.G.Changer.Origin";
            lib.OriginOverTime = 3000;
        }

        public void Dispose()
        {
            disc.Dispose();
            Runtime.Instance.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(Path.Combine(boot, ".."), true); } catch (IOException) { }
        }

        [Fact]
        public void RelativeChangeOnTheDeviceAsOpenedDrivesNoPortWhenItIsNotPhysical()
        {
            lib.ToolNo = 3;
            Phoenix.SetObject("#DiscalToolLibrary.M815", 2);
            Assert.True(lib.IsSuccessed);
            // the tool number is changed directly, around the disc of 8
            Assert.Equal(5, lib.ToolNo);
            Phoenix.SetObject("#DiscalToolLibrary.M815", -6);
            Assert.Equal(7, lib.ToolNo);
            Assert.Equal(0, disc.CwPulses);
            Assert.Equal(0, disc.CcwPulses);
            // #Device0: the device the device manager opened, the stand-in's, which is not physical
            Assert.Equal(false, Phoenix.GetObject("#Device0.IsPhysicalDevice"));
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
            Assert.False(lib.IsCWing);
        }

        [Fact]
        public void AnAsyncRequestThatFailsLeavesTheChangerFreeForTheNext()
        {
            lib.ToolNo = 5;
            disc.Position = 5;
            lib.LogicCWPort = "Phoenix.G.PLC.Unmapped";   // not in the IO mapping: the relocation throws
            lib.M816Async = 1;
            Thread.Sleep(300);
            for (int i = 0; i < 300 && lib.IsWorking; i++)
                Thread.Sleep(10);
            lib.LogicCWPort = "Phoenix.G.PLC.ToolCW";
            lib.M816Async = 1;
            for (int i = 0; i < 300 && lib.ToolNo != 1; i++)
                Thread.Sleep(10);
            Assert.Equal(1, lib.ToolNo);
            Assert.Equal(0, disc.Position);
        }

        [Fact]
        public void InitializeNeedsTheLuaTableAndRunsOnce()
        {
            Assert.False(lib.Initialize(runtime.MainLua));
            // a machine configured without the changer's table: the plug-in's start step fails
            Assert.Throws<Exception>(() => ProgramRuntime.Start("CNC = { Axes = { [0] = { Name = 'X', Id = 0, Type = 0 }, [1] = { Name = 'Y', Id = 1, Type = 0 }, [2] = { Name = 'Z', Id = 2, Type = 0 } } }", "DeviceManager", "DiscalToolLibrary"));
        }

        [Fact]
        public void ParametersAreSavedAndLoaded()
        {
            lib.Capacity = 12;
            lib.CWDelay = 40;
            lib.ExpectedCountToolPortValue = false;
            runtime.Terminate();
            disc.Dispose();
            // NcStudio started again in the same install
            runtime = Runtime.Reset(boot);
            runtime.Create();
            runtime.Initialize();
            runtime.Launch();
            Wire();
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
