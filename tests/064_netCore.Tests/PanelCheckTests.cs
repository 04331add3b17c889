using System.Collections.Generic;
using System.Linq;
using netCore.Model;
using netDxf;
using netHole;
using netModel.netHole;
using netToolLib;
using Obledex.Phoenix.Framework;
using Xunit;

namespace NetCoreTests
{
    public class FakeToolMagazine
    {
        public bool ToolMagazineEnable { get; set; }
    }

    [Collection("Phoenix.G")]
    public class PanelCheckTests
    {
        static GlobalProcessParamUtil Station(params (string, object)[] values)
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            GlobalProcessParamUtil.SetPropertyValue(station, values.ToDictionary(v => v.Item1, v => v.Item2));
            return station;
        }

        // Job: before machining, a panel is checked against the board limits (length 200..2800,
        // width 50..1200, thickness 5..60): 600 x 400 x 18 passes, 3000 long or 150 long fail
        // with the reason and the length. (Single-point movable locating skips the locating check.)
        [Fact]
        public void CheckPanelCanMaching_BoardLimits()
        {
            Phoenix.G.ToolMagazine = new FakeToolMagazine { ToolMagazineEnable = false };
            var station = Station(("IsMovableLocationSinglePoint", 1), ("MinBoardLength", 200.0), ("MaxBoardLength", 2800.0), ("MinBoardWidth", 50.0),
                ("MaxBoardWidth", 1200.0), ("MinBoardHeight", 5.0), ("MaxBoardHeight", 60.0));

            string msg = "";
            Assert.True(CPanelUtil.CheckPanelCanMaching(HoleFamilyTests.Panel(600, 400, 18), station, ref msg));
            Assert.False(CPanelUtil.CheckPanelCanMaching(HoleFamilyTests.Panel(3000, 400, 18), station, ref msg));
            Assert.Equal("板材过长，不能加工！3000", msg);
            msg = "";
            Assert.False(CPanelUtil.CheckPanelCanMaching(HoleFamilyTests.Panel(150, 400, 18), station, ref msg));
            Assert.Equal("板长过小，不能加工！150", msg);
        }

        // Job: a 5 mm hole sitting inside a 35 mm hole cup on the same face is dropped before
        // machining; a 5 mm hole elsewhere stays.
        [Fact]
        public void ConstructPanelPreByFilterObj_DropsHoleInsideHole()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            panel.Holes.Add(new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(100, 50, 18), Diameter = 35, Depth = 12 });
            panel.Holes.Add(new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(100, 50, 18), Diameter = 5, Depth = 10 });
            panel.Holes.Add(new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(300, 50, 18), Diameter = 5, Depth = 10 });

            CPanelUtil.ConstructPanelPreByFilterObj(panel, Station());

            Assert.Equal(new[] { (100d, 35d), (300d, 5d) }, panel.Holes.Select(h => (h.CenterPoint.X, h.Diameter)).ToArray());
        }

        // Job: the rotation score of a panel with an unmachined slot on the top face and none on
        // the bottom drops by 6,000,000 per step of PanelRotateSoltUp (here 2).
        [Fact]
        public void GetMachineScores_TopSlotPriority()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var slot = new CBaseSlot { OperatePlane = OperatePlaneFlags.Up, ProcessStatus = netHoleModel.ProcessFlags.NotProcessed, StartPoint = new Vector3(100, 200, 18), EndPoint = new Vector3(500, 200, 18), Width = 8, Depth = 5 };
            slot.Points.AddRange(new[] { new Vector3(100, 196, 18), new Vector3(500, 196, 18), new Vector3(500, 204, 18), new Vector3(100, 204, 18) });
            panel.Slots.Add(slot);
            var axes = new Dictionary<string, object> { { "DisableAxisID", "" }, { "IsOutputVerHoles", 1 }, { "IsOutputVerHolesBack", 1 }, { "IsOutputHorHoles", 1 }, { "CoorQuadrant", 1 } };
            foreach (var axis in new[] { "Y", "Y2", "Y3", "Y4", "Z", "Z2", "Z3", "Z4" }) axes.Add(axis + "AxisID", axis);
            var station = new GlobalProcessParamUtil(1, axes);

            double before = CPanelUtil.GetMachineScores(OperatePlaneFlags.Left, panel, 10, 10, 10, 0, 0, 100, station);
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object> { { "PanelRotateSoltUp", 2 } });
            double after = CPanelUtil.GetMachineScores(OperatePlaneFlags.Left, panel, 10, 10, 10, 0, 0, 100, station);

            Assert.Equal(-12000000, after - before);
        }

        // Job: the fixed-location check reads the panel edge on x = 0; for the plain 600 x 400
        // outline, which starts at the origin, that edge runs from the last vertex back to the
        // first and spans y 0..400.
        [Fact]
        public void GetXZeroYRange_EdgeThroughTheFirstVertex()
        {
            Assert.Equal(new[] { System.Tuple.Create(0d, 400d) }, CPanelUtil.GetXZeroYRange(HoleFamilyTests.Panel(600, 400, 18).Vertexes));
        }
    }
}
