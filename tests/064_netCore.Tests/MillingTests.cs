using System.Collections.Generic;
using System.Linq;
using netCore.Model;
using netCore.netMap;
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class MillingTests
    {
        // Job: a pocket 80 x 40 placed 100/50 from the front-left corner is outlined around that
        // centre, and its milling path keeps the 10 mm cutter's centre one radius inside the outline,
        // running the full finishing ring (65..135 x 35..65).
        [Fact]
        public void PocketMilling_FromParameters_OutlineAndToolPath()
        {
            var panel = new CBasePanel { Length = 600, Width = 400, Thickness = 18 };
            panel.Vertexes = new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(600, 0),
                new LwPolylineVertex(600, 400), new LwPolylineVertex(0, 400)
            };
            // The pocket centre is (100, 50), with Length 80 along X and Width 40 along Y.
            var param = new CPocketMillingParam
            {
                XCoor = 100, YCoor = 50, Length = 80, Width = 40, Depth = 6, CurFace = OperatePlaneFlags.Up,
                Direction = OperatePlaneFlags.Front, ArrowFace = OperatePlaneFlags.Left, PocketMillingType = 0,
            };

            CBaseMilling milling = ParamToMilling.GetPocketMillingFromParam(panel, param, "pocket-1");

            // X is 100 ± 40, giving 60..140. Y is 50 ± 20, giving 30..70.
            Assert.Equal(60, milling.Vertexes.Min(v => v.Position.X), 6);
            Assert.Equal(140, milling.Vertexes.Max(v => v.Position.X), 6);
            Assert.Equal(30, milling.Vertexes.Min(v => v.Position.Y), 6);
            Assert.Equal(70, milling.Vertexes.Max(v => v.Position.Y), 6);

            var tool = new CTool { Number = "1", ToolType = "MILLING_TOOL", Diameter = 10, MachingDepth = 30, OperatePlane = OperatePlaneFlags.Up };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var outline = GeoMapHelper.LwPolylineToPolyline(milling.Vertexes, true, true);
            var path = DeviceHelper.GetMillingMachiningPoints(outline, milling.ToolOffset, true, milling.Depth, false, false,
                panel.MaxX, panel.MinX, panel.MaxY, panel.MinY, station, false, true, panel.Thickness, false, tool,
                netModel.netG.CamObjectType.Milling, milling);

            Assert.NotEmpty(path);
            // The 10 mm cutter puts its centre 5 inside the outline: X 60 + 5 = 65 to 140 - 5 =
            // 135, and Y 30 + 5 = 35 to 70 - 5 = 65. The 1e-6 allows for floating-point rounding.
            Assert.All(path, p => Assert.InRange(p.Point.X, 65 - 1e-6, 135 + 1e-6));
            Assert.All(path, p => Assert.InRange(p.Point.Y, 35 - 1e-6, 65 + 1e-6));
            // These checks use exact equality, so the ring's opposite corners must land exactly on
            // (65, 35) and (135, 65).
            Assert.Contains(path, p => p.Point.X == 65 && p.Point.Y == 35);
            Assert.Contains(path, p => p.Point.X == 135 && p.Point.Y == 65);
        }
    }
}
