using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.PhoenixWood.MultiZManager;
using TestSupport;
using Xunit;
using Auto = Obledex.Phoenix.MotionControl.Channel.Motions.Auto;
using Axis = Obledex.Phoenix.MotionControl.Core.Axis;

namespace MultiZManagerTests
{
    /// <summary>The multi-head manager of the channel of a machine X1 X2 Z1 Z2 (X heads on one beam), its map a Lua table of the runtime.</summary>
    public class MultiZManagerTests
    {
        // the machine: two heads on one beam, each an X and a Z axis, in channel 0
        const string Machine = @"CNC = {
    Axes = {
        [0] = { Name = ""X1"", Id = 0, Type = 0 },
        [1] = { Name = ""X2"", Id = 1, Type = 0 },
        [2] = { Name = ""Z1"", Id = 2, Type = 0 },
        [3] = { Name = ""Z2"", Id = 3, Type = 0 },
    },
}";
        readonly Axis x1, x2;
        readonly Channel channel;
        readonly MultiZManager manager;

        public MultiZManagerTests()
        {
            var runtime = ProgramRuntime.Start(Machine, "DeviceManager");
            channel = (Channel)Phoenix.GetObject("#Ch0");
            x1 = channel.Axes[0];
            x2 = channel.Axes[1];
            x1.UpperLimit = x2.UpperLimit = 1000;
            var lua = runtime.MainLua;
            lua.DoString("local a = Phoenix.GetObject('#Ch0.Axes') MultiZ = { [0] = { AxesGroup = 0, Axes = a[0] }, [1] = { AxesGroup = 0, Axes = a[1] }, [2] = { AxesGroup = 2, Axes = a[2] }, [3] = { AxesGroup = 2, Axes = a[3] } }");
            manager = new MultiZManager("MultiZManager", lua["MultiZ"], (DeviceManager)Phoenix.GetObject("#DeviceManager"));
            manager.Initialization(channel);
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
