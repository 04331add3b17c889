using netCore.RTCP;
using netDxf;
using Obledex.Phoenix.Framework;
using Xunit;

namespace NetCoreTests
{
    public class RtcpAxis
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public bool Activated { get; set; }
        public double UpperLimit { get; set; }
        public double LowerLimit { get; set; }
        public bool IsCheckLimit { get; set; }
    }

    public class RtcpAutoOption { public int MajorRotName { get; set; } public int MinorRotName { get; set; } }
    public class RtcpChannel { public RtcpAutoOption AutoOption { get; set; } public RtcpAxis[] Axes { get; set; } }
    public class RtcpAxisParams { public int ToolType { get; set; } }
    public class RtcpPmts { public RtcpAxisParams Axis_Ch0 { get; set; } }

    [Collection("Phoenix.G")]
    public class RtcpTests
    {
        // Job: the A-axis swivel head (pivot 200 above the tip) is set up from the controller's
        // axes; a cutting point at (100, 50, 0) with A = 90 degrees needs the control point
        // (100, -150, -200): the 200 mm arm swings from -Z to +Y about X.
        [Fact]
        public void CreateABRtcp_AxisA_TurnsCutPointIntoControlPoint()
        {
            var a = new RtcpAxis { Name = "A", Index = 3, Activated = true, UpperLimit = 120, LowerLimit = -120, IsCheckLimit = true };
            Phoenix.G.Ch0 = new RtcpChannel { AutoOption = new RtcpAutoOption { MajorRotName = 1 }, Axes = new[] { new RtcpAxis { Name = "X", Index = 0 }, new RtcpAxis(), new RtcpAxis(), a } };
            Phoenix.G.Axes = new[] { new RtcpAxis(), new RtcpAxis(), new RtcpAxis(), a };
            Phoenix.G.Pmts = new RtcpPmts { Axis_Ch0 = new RtcpAxisParams { ToolType = 0 } };

            RTCPUtils.CreateABRtcp(1);
            Vector3 ctrl = RTCPUtils.CutPoint2CtrlPoint(new Vector3(100, 50, 0), 90, 0, 0);

            Assert.Equal(100, ctrl.X, 6);
            Assert.Equal(-150, ctrl.Y, 6);
            Assert.Equal(-200, ctrl.Z, 6);
        }
    }
}
