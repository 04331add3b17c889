using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.ParseEngine;
using Obledex.Tocs;
using TestSupport;
using Xunit;

namespace Tocs.Tests
{
    /// <summary>The small-step jog as the runtime makes it from the shipped Bootstrapper.cfg: a motion of channel 0 of
    /// the shipped machine (X, Y, Z and the spindle S on core axes 0-3), started by the runtime (Init).</summary>
    public class JiggleTests : IDisposable
    {
        Runtime runtime;
        Channel ch0;
        Jiggle jiggle;
        readonly List<string> codes = new List<string>();

        public JiggleTests()
        {
            // Starts only channel 0's jog plug-in.
            Start(ProgramRuntime.Start(null, "Channels[0].Jiggle"));
        }

        void Start(Runtime started)
        {
            runtime = started;
            ch0 = (Channel)Phoenix.GetObject("#Ch0");
            jiggle = (Jiggle)Phoenix.GetObject("#Ch0.Jiggle");
            // Every code sent is recorded in order, so codes[n] is the n-th step.
            jiggle.CodeRead += (s, e) => codes.Add(e.Code);
        }

        public void Dispose()
        {
            runtime.Terminate();
        }

        void Machining()
        {
            // A step moves an axis only in Auto mode with the channel Running.
            ch0.Mode = "Auto";
            ch0.State = ChannelState.Running;
        }

        [Fact]
        public void InitialisesOnceFromTheChannelSettings()
        {
            Assert.Same(ch0, jiggle.Channel);
            // the runtime's start step has initialised it
            Assert.False(jiggle.Initialization());
        }

        [Fact]
        public void InitialisationFailsWhenTheChannelMapsAxesTheCoreLacks()
        {
            // a machine whose Z is configured as core axis 5 of its three axes
            const string cncLua = "CNC = { Axes = { [0] = { Name = \"X\", Id = 0, Type = 0 }, [1] = { Name = \"Y\", Id = 1, Type = 0 },\n" +
                "    [2] = { Name = \"Z\", Id = 5, Type = 0 } } }";
            runtime.Terminate();
            Start(ProgramRuntime.Start(cncLua, "Channels[0].Jiggle"));
            // A failed initialisation is logged by the runtime rather than thrown.
            Assert.Equal("Runtime: started Channels[0].Jiggle (Initialization() = False)", Log.RecentItems.Last(i => i.Text.StartsWith("Runtime: started Channels[0].Jiggle")).Text);
            // It stays false on a second call.
            Assert.False(jiggle.Initialization());
        }

        [Fact]
        public void StepMovesTheAxisOnlyWhileMachiningInAuto()
        {
            // Not machining, so the press is ignored and Y stays at 0.
            jiggle[1].P = true;
            Assert.Equal(0, ch0.Axes[1].Position);

            Machining();
            // Three presses at the default 0.5 step: +0.5, +0.5, −0.5 gives 0.5, and the third
            // code is Y-0.5.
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
            Machining();
            jiggle[0].P = true;
            ch0.State = ChannelState.MachiningIdle;
            // MachiningIdle keeps the offset; only Idle zeroes it.
            Assert.Equal(0.5, jiggle[0].TotalDistance, 6);
            ch0.State = ChannelState.Idle;
            Assert.Equal(0, jiggle[0].TotalDistance);
        }

        [Fact]
        public void FeedOverrideAbortAndStopReachTheEngine()
        {
            // 500 is refused and 80 stays, so feed 20 becomes F16 (20 × 80%).
            jiggle.Frp = 80;
            jiggle.Frp = 500;
            Assert.Equal(80, jiggle.Frp);
            Machining();
            jiggle[2].P = true;
            Assert.Equal("G91 G01 Z0.5 F16", codes[0]);
            jiggle.Abort = true;
            jiggle.Stop = true;
            // Engine is non-public, so it is read by reflection.
            var engine = (IncreaseEngine)typeof(Jiggle).GetProperty("Engine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(jiggle, null);
            // The override reaches the engine before the step, and Abort comes before Stop.
            Assert.Equal(new[] { "Frp 80", "G91 G01 Z0.5 F16", "Abort", "Stop" }, engine.History.ToArray());
        }

        [Fact]
        public void DistanceAndVelocityAreKeptAcrossRestarts()
        {
            // Both values are saved and read again on the next start; a step then moves 1.25.
            jiggle.Distance = 1.25;
            jiggle.Velocity = 60;
            // NcStudio restarted in the same install
            var boot = runtime.Setting.BootDir;
            runtime.Terminate();
            var again = Runtime.Reset(boot);
            again.Create();
            again.Initialize();
            again.Launch();
            Start(again);
            Assert.Equal(1.25, jiggle.Distance);
            Assert.Equal(60, jiggle.Velocity);
            Machining();
            jiggle[0].P = true;
            Assert.Equal(1.25, ch0.Axes[0].Position, 6);
        }
    }
}
