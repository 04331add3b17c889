using System;
using System.IO;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.PhoenixWood.MultiZManager;
using Xunit;
using Auto = Obledex.Phoenix.MotionControl.Channel.Motions.Auto;
using Axis = Obledex.Phoenix.MotionControl.Core.Axis;

namespace MultiZManagerTests
{
    /// <summary>The multi-head manager of a channel X1 X2 Z1 Z2 (X heads on one beam), its map a Lua table of the runtime.</summary>
    public class MultiZManagerTests : IDisposable
    {
        readonly string boot = Path.Combine(Path.GetTempPath(), "089tests_" + Guid.NewGuid().ToString("N"));
        readonly Runtime runtime;
        readonly Axis x1 = new Axis("X1", 0) { LowerLimit = 0, UpperLimit = 1000 };
        readonly Axis x2 = new Axis("X2", 1) { LowerLimit = 0, UpperLimit = 1000 };
        readonly Axis z1 = new Axis("Z1", 2);
        readonly Axis z2 = new Axis("Z2", 3);
        readonly Channel channel;
        readonly MultiZManager manager;

        public MultiZManagerTests()
        {
            Directory.CreateDirectory(boot);
            runtime = Runtime.Reset(boot);
            channel = new Channel("Ch0", 0, x1, x2, z1, z2);
            G.AddObject("Ch0", channel);
            var lua = runtime.MainLua;
            lua["x1"] = x1; lua["x2"] = x2; lua["z1"] = z1; lua["z2"] = z2;
            lua.DoString("MultiZ = { [0] = { AxesGroup = 0, Axes = x1 }, [1] = { AxesGroup = 0, Axes = x2 }, [2] = { AxesGroup = 2, Axes = z1 }, [3] = { AxesGroup = 2, Axes = z2 } }");
            manager = new MultiZManager("MultiZManager", lua["MultiZ"], new DeviceManager());
            manager.Initialization(channel);
        }

        public void Dispose()
        {
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        [Fact]
        public void LimitsKeepTheHeadsApartAndAreRestoredWhenAJobStarts()
        {
            x1.Position = 600;
            x2.Position = 200;
            manager.XSafeSpace = 50;
            manager.IsXUseCommonBeam = true;
            // X2's home is 500 mm on the positive side of X1's; changing it recomputes the limits
            manager.Axes[1].HomeOffset = 500;
            Assert.Equal(650, x1.ActiveUpperLimit);   // X2 at 200 + 500 - 50
            Assert.Equal(150, x2.ActiveLowerLimit);   // X1 at 600 - 500 + 50
            Assert.Equal(1000, x2.ActiveUpperLimit);

            var auto = (Auto)channel["Auto"];
            auto.LoadFile = "/jobs/door.nc";
            auto.StartOrContinue = true;
            Assert.Equal(1000, x1.ActiveUpperLimit);
            Assert.Equal(0, x2.ActiveLowerLimit);
        }

        [Fact]
        public void ToolLabelFollowsTheBeamDirection()
        {
            ((ZAxes)manager.Axes[2]).ToolIndex = 3;
            ((ZAxes)manager.Axes[3]).ToolIndex = 5;
            Assert.Equal("Z1:3 Z2:5", manager.ToolIndex);
            manager.IsXUseCommonBeam = true;
            manager.UseCommonDeamDirX = 1;
            Assert.Equal("Z2:5 Z1:3", manager.ToolIndex);
        }
    }
}
