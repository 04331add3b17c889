using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.ParseEngine;
using Obledex.Tocs;
using Xunit;

namespace Tocs.Tests
{
    /// <summary>The small-step jog joined to the runtime stand-in through Bootstrapper.cfg as a motion of channel 0
    /// (three axes X, Y, Z on core axes 0-2), initialised by the host.</summary>
    public class JiggleTests : IDisposable
    {
        readonly string boot;
        Runtime runtime;
        Channel ch0;
        Jiggle jiggle;
        readonly List<string> codes = new List<string>();

        public JiggleTests()
        {
            boot = Path.Combine(Path.GetTempPath(), "042tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(boot);
            var dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObledexTocs.dll");
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><Mods>" +
                "<Mod Name=\"Channels[0].Jiggle\" Assembly=\"" + dll + "\" Type=\"Obledex.Tocs.Jiggle\" Args=\"Jiggle\" />" +
                "</Mods></Bootstrapper>");
            Start(true);
        }

        void Start(bool withAxes)
        {
            runtime = Runtime.Reset(boot);
            var axes = new[] { new Axis("X", 0), new Axis("Y", 1), new Axis("Z", 2) };
            Axes.Instance.Clear();
            if (withAxes)
                foreach (var a in axes)
                    Axes.Instance.Add(a);
            ch0 = new Channel("Ch0", 0, axes);
            G.AddObject("Channels", new Channels { ch0 });
            runtime.Create();
            runtime.Initialize();
            jiggle = (Jiggle)ch0["Jiggle"];
            jiggle.CodeRead += (s, e) => codes.Add(e.Code);
        }

        public void Dispose()
        {
            runtime.Terminate();
            Axes.Instance.Clear();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        void Machining()
        {
            ch0.Mode = "Auto";
            ch0.State = ChannelState.Running;
        }

        [Fact]
        public void InitialisesOnceFromTheChannelSettings()
        {
            Assert.Same(ch0, jiggle.Channel);
            Assert.True(jiggle.Initialization());
            Assert.False(jiggle.Initialization());
        }

        [Fact]
        public void InitialisationFailsWhenTheChannelMapsAxesTheCoreLacks()
        {
            runtime.Terminate();
            Start(false);
            Assert.False(jiggle.Initialization());
        }

        [Fact]
        public void StepMovesTheAxisOnlyWhileMachiningInAuto()
        {
            jiggle.Initialization();
            jiggle[1].P = true;
            Assert.Equal(0, ch0.Axes[1].Position);

            Machining();
            jiggle[1].P = true;
            jiggle[1].P = true;
            jiggle[1].N = true;
            Assert.Equal(0.5, ch0.Axes[1].Position, 6);
            Assert.Equal(0.5, jiggle[1].TotalDistance, 6);
            Assert.Equal("G91 G01 Y-0.5 F20", codes[2]);
        }

        [Fact]
        public void OffsetsAreZeroedWhenTheChannelGoesIdle()
        {
            jiggle.Initialization();
            Machining();
            jiggle[0].P = true;
            ch0.State = ChannelState.MachiningIdle;
            Assert.Equal(0.5, jiggle[0].TotalDistance, 6);
            ch0.State = ChannelState.Idle;
            Assert.Equal(0, jiggle[0].TotalDistance);
        }

        [Fact]
        public void FeedOverrideAbortAndStopReachTheEngine()
        {
            jiggle.Initialization();
            jiggle.Frp = 80;
            jiggle.Frp = 500;
            Assert.Equal(80, jiggle.Frp);
            Machining();
            jiggle[2].P = true;
            Assert.Equal("G91 G01 Z0.5 F16", codes[0]);
            jiggle.Abort = true;
            jiggle.Stop = true;
            var engine = (IncreaseEngine)typeof(Jiggle).GetProperty("Engine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(jiggle, null);
            Assert.Equal(new[] { "Frp 80", "G91 G01 Z0.5 F16", "Abort", "Stop" }, engine.History.ToArray());
        }

        [Fact]
        public void DistanceAndVelocityAreKeptAcrossRestarts()
        {
            jiggle.Distance = 1.25;
            jiggle.Velocity = 60;
            runtime.Terminate();
            Start(true);
            Assert.Equal(1.25, jiggle.Distance);
            Assert.Equal(60, jiggle.Velocity);
            jiggle.Initialization();
            Machining();
            jiggle[0].P = true;
            Assert.Equal(1.25, ch0.Axes[0].Position, 6);
        }
    }
}
