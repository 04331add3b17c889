using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class PanelRotationTests
    {
        // Job: turning a panel a quarter turn about Z (and shifting it back into the first
        // quadrant) swaps length and width and carries its holes along: (x, y) -> (400 - y, x).
        [Fact]
        public void RotatePanel_QuarterTurn_SwapsSizeAndMovesHoles()
        {
            var panel = new CBasePanel { Length = 600, Width = 400, Thickness = 18 };
            panel.Vertexes = new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(600, 0),
                new LwPolylineVertex(600, 400), new LwPolylineVertex(0, 400)
            };
            panel.Holes.Add(new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(100, 50, 18), Diameter = 8, Depth = 10 });

            CHoleMath.RotatePanel(panel, Math.PI / 2, Vector3.UnitZ, 0, new Vector3(400, 0, 0));

            Assert.Equal(400, panel.Length);
            Assert.Equal(600, panel.Width);
            Assert.Single(panel.Holes);
            Assert.Equal(350, panel.Holes[0].CenterPoint.X, 6);
            Assert.Equal(100, panel.Holes[0].CenterPoint.Y, 6);
            Assert.Equal(400, panel.MaxX, 6);
            Assert.Equal(600, panel.MaxY, 6);
        }
    }
}
