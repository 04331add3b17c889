using System.Collections.Generic;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class MirrorTests
    {
        // Job: mirroring a 600 x 400 panel left-to-right (x' = 600 - x) carries its holes along: a
        // top hole at x 100 goes to x 500, a hole drilled into the left edge becomes one drilled
        // into the right edge at the same y and z.
        [Fact]
        public void MirrorPanel_LeftToRight_MovesHolesAndSwapsSideFaces()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            panel.Holes.Add(new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(100, 50, 18), Diameter = 8, Depth = 10 });
            panel.Holes.Add(new CBaseHole { OperatePlane = OperatePlaneFlags.Left, CenterPoint = new Vector3(0, 200, 9), Diameter = 8, Depth = 30 });

            CHoleMath.MirrorPanel(panel, Quadrant.Quadrant4, MirrorPlane.XAxis);

            Assert.Equal(new Vector3(500, 50, 18), panel.Holes[0].CenterPoint);
            Assert.Equal(OperatePlaneFlags.Up, panel.Holes[0].OperatePlane);
            Assert.Equal(new Vector3(600, 200, 9), panel.Holes[1].CenterPoint);
            Assert.Equal(OperatePlaneFlags.Right, panel.Holes[1].OperatePlane);
        }
    }
}
