using System.Collections.Generic;
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class ParamAndStrategyFaultTests
    {
        // Job: a side R-corner milling created with a given guid links to itself as its parent, so
        // both parent codes carry that guid, as for a pocket milling.
        [Fact]
        public void SideRCornerMilling_WithGuid_ParentCodesMatchTheGuid()
        {
            var panel = new CBasePanel { Length = 600, Width = 400, Thickness = 18 };
            panel.Vertexes = new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(600, 0),
                new LwPolylineVertex(600, 400), new LwPolylineVertex(0, 400)
            };
            var param = new CSideRCornerParam
            {
                Direction = OperatePlaneFlags.Right, Position = new Vector3(600, 400, 18), Radius = 5, Depth = 10,
            };

            CBaseMilling milling = ParamToMilling.GetRCornerMillingFromParam(panel, param, "corner-1");

            Assert.Equal("corner-1", milling.GuIdCode);
            Assert.Equal("corner-1", milling.ParentGuIdCode);
            Assert.Equal("corner-1", milling.ParentMainGuIdCode);
        }

        // Job: a path whose start leaves the left edge at 45 degrees and whose end meets the right
        // edge square is lengthened at both ends in one call; the square end grows by the plain
        // length plus tool diameter (10 + 6), not by the start's slanted length.
        [Fact]
        public void ExtendMillingPath_BothEnds_SquareEndGetsPlainLength()
        {
            var path = new List<Vector3> { new Vector3(0, 100, 0), new Vector3(100, 200, 0), new Vector3(600, 200, 0) };

            DeviceHelper.GetExtendMillingVertexByDistance(path, 10, 6, 600, 0, 400, 0, 0, false, OperatePlaneFlags.None);

            Assert.Equal(-16, path[0].X, 6);
            Assert.Equal(84, path[0].Y, 6);
            Assert.Equal(616, path[path.Count - 1].X, 6);
            Assert.Equal(200, path[path.Count - 1].Y, 6);
        }
    }
}
