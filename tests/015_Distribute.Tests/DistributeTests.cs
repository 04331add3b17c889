using System.Runtime.InteropServices;
using LuaNet;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Distribute.Tests
{
    public class DistributeTests
    {
        /// <summary>
        /// Adjust returns the array it passed, so the routine has to change the commands in place.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AdjustRoutine(long[] commands, int axisCount);

        /// <summary>The native stand-in's own inspection calls.</summary>
        static class StandIn
        {
            [DllImport("DistributeImp", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int SpeedAdjust_GetParam(int type, double[] values, int max);

            [DllImport("DistributeImp", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SpeedAdjust_GetSetting(int[] settings);
        }

        static long[] Adjust(Distribute d, params long[] commands)
        {
            // The Adjust member is a native function pointer, and it is called through this Cdecl
            // delegate.
            var adjust = (AdjustRoutine)Marshal.GetDelegateForFunctionPointer(((ICmdAdjustEx)d).Adjust, typeof(AdjustRoutine));
            adjust(commands, commands.Length);
            return commands;
        }

        [Fact]
        public void Redistribution_FollowsTheTableSwitchesAndReversals()
        {
            G.AddObject("Mcc", MCC.Instance);
            using (var lua = new CLua())
            {
                // Axis 0 drives axes 2 and 3, axis 4 drives axis 5; the table of axis 1 has a gap after its first entry.
                lua.DoString("Distribute = { [0] = {2, 3}, [1] = {6, nil, 7}, [4] = {5} }");
                var d = new Distribute();
                d.Initialization(lua, "unused");

                Assert.Equal(new[] { 0, 1, 4 }, d.DistributeMap.ConvertAll(g => g.SrcIndex));
                Assert.Equal(new[] { 2, 3 }, d.DistributeMap[0].DestAxes);
                Assert.Equal(new[] { 6 }, d.DistributeMap[1].DestAxes);
                // There are 32 reverse entries, however few groups the table names.
                Assert.Equal(32, d.ReverseDirList.Count);
                // Axis 0's 10 goes to axes 2 and 3, axis 1's 20 to axis 6 and axis 4's 40 to axis
                // 5. The sources keep their own values.
                Assert.Equal(new long[] { 10, 20, 10, 10, 40, 40, 20, 0 }, Adjust(d, 10, 20, 0, 0, 40, 0, 0, 0));

                // Group 2 is axis 4's, so axis 5 keeps its 0. Reversing axis 3 negates its copy to
                // -10.
                d.DistributeMap[2].Switch = false;
                d.ReverseDirList[3].Reverse = true;
                Assert.Equal(new long[] { 10, 20, 10, -10, 40, 0, 20, 0 }, Adjust(d, 10, 20, 0, 0, 40, 0, 0, 0));

                // The master switch stops all copying. The reversal is cleared, so the output
                // equals the input.
                d.Switch = false;
                d.ReverseDirList[3].Reverse = false;
                Assert.Equal(new long[] { 10, 20, 0, 0, 40, 0, 0, 0 }, Adjust(d, 10, 20, 0, 0, 40, 0, 0, 0));
            }
        }

        [Fact]
        public void SpeedPower_MapsReachTheEngineAndResetWhenTheChannelReturns()
        {
            // the machine's channel 0
            ProgramRuntime.Start(null);
            var ch0 = (Channel)Phoenix.GetObject("#Ch0");
            // The addresses are set before Launch, which hands them to the engine as settings[2]
            // and settings[3].
            Phoenix.SetObject("#LaserSpindle.Frequency_PortMapping.Target.Address", 0x80000010u);
            Phoenix.SetObject("#LaserSpindle.DutyCycle_PortMapping.Target.Address", 0x20u);
            using (var lua = new CLua())
            {
                var sp = new SpeedPowerAdjust();
                sp.Initialize(lua.LuaState, "/tmp/job.prj");
                sp.Launch();
                var settings = new int[4];
                StandIn.SpeedAdjust_GetSetting(settings);
                // The top bit is set, so the address arrives as a negative int.
                Assert.Equal(unchecked((int)0x80000010u), settings[2]);
                Assert.Equal(0x20, settings[3]);

                sp.FPMapParam = "1, 2.5, 3";
                sp.LaserParam = "{Power = 1}, 7";
                // A text of only whitespace gives zero values.
                sp.FFMapParam = " ";
                var values = new double[8];
                Assert.Equal(3, StandIn.SpeedAdjust_GetParam((int)SpeedPowerParaType.FPMapStrParam, values, 8));
                Assert.Equal(new[] { 1, 2.5, 3 }, new[] { values[0], values[1], values[2] });
                Assert.Equal(0, StandIn.SpeedAdjust_GetParam((int)SpeedPowerParaType.FFMapStrParam, values, 8));
                // The laser table starts with a table, not a number: nothing of it is taken.
                Assert.Equal(0, StandIn.SpeedAdjust_GetParam((int)SpeedPowerParaType.LaserStrParam, values, 8));

                // settings[0] counts the engine's resets.
                var resets = settings[0];
                ch0.State = ChannelState.Running;
                // The maps stay while the channel runs.
                Assert.Equal(3, StandIn.SpeedAdjust_GetParam((int)SpeedPowerParaType.FPMapStrParam, values, 8));
                // Going back to Normal adds one reset and empties the FP map.
                ch0.State = ChannelState.Normal;
                StandIn.SpeedAdjust_GetSetting(settings);
                Assert.Equal(resets + 1, settings[0]);
                Assert.Equal(0, StandIn.SpeedAdjust_GetParam((int)SpeedPowerParaType.FPMapStrParam, values, 8));
            }
        }
    }
}
