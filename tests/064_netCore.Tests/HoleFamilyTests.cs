using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class HoleFamilyTests
    {
        internal static CBasePanel Panel(double length, double width, double thickness)
        {
            var panel = new CBasePanel { Length = length, Width = width, Thickness = thickness };
            panel.Vertexes = new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(length, 0),
                new LwPolylineVertex(length, width), new LwPolylineVertex(0, width)
            };
            return panel;
        }

        // Job: the six-side drill checks that every vertical hole has a drill of its diameter on
        // its face: a 5 mm hole with a 5 mm top drill passes, a 7 mm hole without one fails.
        [Fact]
        public void CanMaching_NeedsADrillOfTheHoleDiameter()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>
            {
                { "IsOutputVerHoles", 1 }, { "IsOutputVerHolesBack", 1 }, { "IsOutputHorHoles", 1 }, { "CoorQuadrant", 1 },
            });
            var tools = new List<CTool> { new CTool { Number = "11", ToolType = "DRILL", Diameter = 5, OperatePlane = OperatePlaneFlags.ThroughTop } };
            var panel = Panel(600, 400, 18);
            var hole5 = new CBaseHole { OperatePlane = OperatePlaneFlags.ThroughTop, CenterPoint = new Vector3(100, 50, 18), Diameter = 5, Depth = 10 };
            var hole7 = new CBaseHole { OperatePlane = OperatePlaneFlags.ThroughTop, CenterPoint = new Vector3(200, 50, 18), Diameter = 7, Depth = 10 };

            Assert.True(CHoleUtil.CanMaching(new List<CBaseHole> { hole5 }, station, tools, panel));
            Assert.False(CHoleUtil.CanMaching(new List<CBaseHole> { hole5, hole7 }, station, tools, panel));
        }

        // Job: two oblique holes on the top face, 32 apart along X from the front-left corner
        // (50, 30), tilting toward the right face; each is cut as widening rings along its axis,
        // and no ring leaves the 20 mm hole (tool centre within 10 - 4 of the axis).
        [Fact]
        public void ObliqueHole_FromParameters_AndRingPath()
        {
            var panel = Panel(600, 400, 18);
            var param = new CObliqueHoleParam
            {
                CurFace = OperatePlaneFlags.VerticalTop, ReferencePoint = 1, Count = 2, IntervalSpace = 32,
                XOffset = 50, YOffset = 30, IsCreateHorizontal = true, Diameter = 20, Depth = 10, ObliqueBottomFace = OperatePlaneFlags.Left,
            };

            var holes = ParamToObliqueHole.GetObliqueHoleFromParam(panel, param, null);

            Assert.Equal(2, holes.Count);
            Assert.Equal(new Vector3(50, 30, 0), holes[0].CenterPoint);
            Assert.Equal(new Vector3(82, 30, 0), holes[1].CenterPoint);
            Assert.Equal(OperatePlaneFlags.Right, holes[0].ObliqueFace);

            var tool = new CTool { Number = "3", ToolType = "MILLING_TOOL", Diameter = 8, SingleMaxMachingDepth = 5 };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var top = new Vector3(100, 50, 18);
            var bottom = new Vector3(100, 50, 8);
            var path = ObliqueHolePos.GetMachingPosints(station, 20, tool, 10, bottom, OperatePlaneFlags.Op5, OperatePlaneFlags.Op6, top, false);

            Assert.Equal(top, path.First().Point);
            Assert.Equal(top, path.Last().Point);
            Assert.Equal(8, path.Min(p => p.Point.Z), 6);
            // the outer ring's corners sit on radius 6, its chords just inside
            Assert.InRange(path.Max(p => new Vector2(p.Point.X - 100, p.Point.Y - 50).Modulus()), 5.9, 6 + 1e-6);
        }
    }
}
