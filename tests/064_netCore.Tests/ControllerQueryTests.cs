using System.Collections.Generic;
using netCore;
using netCore.Model;
using Obledex.Phoenix.Framework;
using Xunit;

namespace NetCoreTests
{
    public class FakeAxis
    {
        public string Name { get; set; }
        public double UpperLimit { get; set; }
        public double LowerLimit { get; set; }
    }

    public class FakeWorkOffset
    {
        public double[] OffsetEx { get; set; }
    }

    public class FakeWorkCoor
    {
        public FakeWorkOffset G54 { get; set; }
        public FakeWorkOffset G55 { get; set; }
    }

    public class FakeChannel
    {
        public string Name { get; set; }
        public FakeAxis[] Axes { get; set; }
        public FakeWorkCoor WorkCoor { get; set; }
    }

    /// <summary>
    /// Every test in the "Phoenix.G" collection replaces members of the shared Phoenix.G object, so
    /// xUnit runs them one after another rather than in parallel.
    /// </summary>
    [Collection("Phoenix.G")]
    public class ControllerQueryTests
    {
        // Job: the drill-row and beam travel limits are the controller's axis limits of the current
        // channel less the active work offset of each axis.
        [Fact]
        public void GetLimitEntity_ReadsAxisLimitsLessWorkOffsets()
        {
            // The fake channel stands in for the controller's current channel. OffsetEx values
            // follow the Axes order (X, Y, Z, W), and G54 is the only offset with non-zero values.
            Phoenix.G.Ch0 = new FakeChannel
            {
                Name = "Ch0",
                Axes = new[]
                {
                    new FakeAxis { Name = "X", UpperLimit = 2500, LowerLimit = 0 },
                    new FakeAxis { Name = "Y", UpperLimit = 1200, LowerLimit = -10 },
                    new FakeAxis { Name = "Z", UpperLimit = 100, LowerLimit = -50 },
                    new FakeAxis { Name = "W", UpperLimit = 3000, LowerLimit = -200 },
                },
                WorkCoor = new FakeWorkCoor
                {
                    G54 = new FakeWorkOffset { OffsetEx = new double[] { 0, 10, 5, 100 } },
                    G55 = new FakeWorkOffset { OffsetEx = new double[] { 0, 0, 0, 0 } },
                },
            };
            // The three axis ids link the station's drill and beam limits to the channel's axes by
            // name. X is left unmapped.
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            station.paramEntity.YAxisID = "Y";
            station.paramEntity.ZAxisID = "Z";
            station.paramEntity.W1AxisID = "W";

            var limits = PhoenixHelper.GetLimitEntity(station, false);

            // Y: 1200 - 10 = 1190 and -10 - 10 = -20. Z: 100 - 5 = 95 and -50 - 5 = -55. W: 3000 -
            // 100 = 2900 and -200 - 100 = -300. All use the G54 offsets.
            Assert.Equal(1190, limits.UpDrillYPlusLimit);
            Assert.Equal(-20, limits.UpDrillYMinusLimit);
            Assert.Equal(95, limits.UpDrillZPlusLimit);
            Assert.Equal(-55, limits.UpDrillZMinusLimit);
            Assert.Equal(2900, limits.BeamPlusLimit);
            Assert.Equal(-300, limits.BeamMinusLimit);
            // No down-drill Y axis id is set, so that limit stays at 0.
            Assert.Equal(0, limits.DownDrillYPlusLimit);
        }
    }
}
