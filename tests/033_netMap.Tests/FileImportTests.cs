using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using netDxf;
using netHole;
using netMap;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetMapTests
{
    public class FileImportTests
    {
        // An MPR file as the reader takes it: [001 variables, a 103 panel block (LA/BR/DI, a value may name a variable)
        // and two 102 drilling blocks (XA/YA/ZA/TI/DU); the one on the panel's left edge is a side hole.
        private const string Mpr =
            "[H\r\nVERSION=\"4.0\"\r\n[001\r\nL=\"600\"\r\n" +
            "<103 \\Panel\\\r\nLA=\"L\"\r\nBR=\"400\"\r\nDI=\"18\"\r\n" +
            "<102 \\Drill\\\r\nXA=\"50\"\r\nYA=\"60\"\r\nTI=\"12\"\r\nDU=\"5\"\r\n" +
            "<102 \\Drill\\\r\nXA=\"0\"\r\nYA=\"100\"\r\nZA=\"9\"\r\nTI=\"30\"\r\nDU=\"8\"\r\n!\r\n";

        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "netmap-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Job 10: an MPR file loads into a panel with its holes, and the panel outline and holes become map features.
        [Fact]
        public void OpenMprs_LoadsPanelAndHolesIntoMapFeatures()
        {
            string dir = TempDir();
            try
            {
                File.WriteAllText(Path.Combine(dir, "side.mpr"), Mpr);
                var map = new IxneNia();

                List<CBasePanel> panels = new CMprParser().OpenMprs(dir, map);

                CBasePanel panel = Assert.Single(panels);
                Assert.Equal(new[] { 600d, 400, 18 }, new[] { panel.Length, panel.Width, panel.Thickness });
                CBaseHole top = panel.Holes.Single(h => h.OperatePlane == OperatePlaneFlags.Up);
                Assert.Equal(new Vector3(50, 60, 18), top.CenterPoint);
                Assert.Equal(5, top.Diameter);
                CBaseHole side = panel.Holes.Single(h => h.OperatePlane == OperatePlaneFlags.Left);
                Assert.Equal(new Vector3(0, 100, 9), side.CenterPoint);

                Assert.Equal(3, map.Features.Count);
                var outline = (CLwPolyLine)map.Features[0].Shape;
                Assert.Equal(new[] { new Vector2(0, 0), new Vector2(600, 0), new Vector2(600, 400), new Vector2(0, 400) }, outline.LwVertex.Select(v => v.Position));
                var circle = map.Features.Select(f => f.Shape).OfType<CCircle>().Single();
                Assert.Equal(new Vector3(50, 60, 18), circle.Center);
                Assert.Equal(2.5, circle.Radius);
                var sideRect = (CLwPolyLine)map.Features[2].Shape;
                Assert.Equal(new Vector2(0, 96), sideRect.LwVertex[0].Position);  // 30 deep from the left edge, 8 wide
                Assert.Equal(new Vector2(30, 104), sideRect.LwVertex[2].Position);
                Assert.Equal(new[] { 0, 1, 2 }, map.Features.Select(f => f.ID));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Job 10: for a scan, the back file's face hole lands on the front panel's bottom face, mirrored in X.
        [Fact]
        public void OpenMprForScan_BackFileHolesGoToTheBottomFace()
        {
            string dir = TempDir();
            try
            {
                string front = Path.Combine(dir, "a.mpr"), back = Path.Combine(dir, "b.mpr");
                File.WriteAllText(front, Mpr);
                File.WriteAllText(back, "<103 \\Panel\\\nLA=\"600\"\nBR=\"400\"\nDI=\"18\"\n<102 \\Drill\\\nXA=\"100\"\nYA=\"60\"\nTI=\"10\"\nDU=\"8\"\n!\n");

                CBasePanel panel = new CMprParser().OpenMprForScan(front, back, new IxneNia());

                CBaseHole down = panel.Holes.Single(h => h.OperatePlane == OperatePlaneFlags.Down);
                Assert.Equal(new Vector3(500, 60, 0), down.CenterPoint);
                Assert.Equal(3, panel.Holes.Count);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Job 10, error path: an empty MPR file gives no panel and leaves the map empty.
        [Fact]
        public void OpenMprForScan_EmptyFileGivesNoPanel()
        {
            string dir = TempDir();
            try
            {
                string file = Path.Combine(dir, "empty.mpr");
                File.WriteAllText(file, "");
                var map = new IxneNia();

                Assert.Null(new CMprParser().OpenMprForScan(file, null, map));
                Assert.Empty(map.Features);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Job 10: an NC program becomes map features: rapid and feed lines, an arc by I/J and one by R, then an
        // incremental move.
        [Fact]
        public void OpenNc_TurnsMovesIntoLinesAndArcs()
        {
            string dir = TempDir();
            try
            {
                string file = Path.Combine(dir, "part.nc");
                File.WriteAllText(file, "%\nG90 G00 X10 Y10 (rapid)\nG01 X110 Y10\nG03 X110 Y110 I0 J50\nG02 X160 Y160 R50 ; quarter\nG91 G01 Y-100\nM30\n");
                var map = new IxneNia();
                var reader = Activator.CreateInstance(typeof(IxneNia).Assembly.GetType("netMap.CNcReader"), true);
                reader.GetType().GetMethod("OpenNc").Invoke(reader, new object[] { map, file });

                Assert.Equal(5, map.Features.Count);
                Assert.True(map.Features[0].IsDashedLine);
                Assert.Equal(new[] { new Vector3(10, 10, 0), new Vector3(110, 10, 0) }, ((CPolyline)map.Features[1].Shape).Points);
                Assert.False(map.Features[1].IsDashedLine);
                var ccw = (CArc)map.Features[2].Shape;
                Assert.Equal(new[] { 110d, 60, 50, 270, 90 }, new[] { ccw.Center.X, ccw.Center.Y, ccw.Radius, ccw.StartAngle, ccw.EndAngle });
                var cw = (CArc)map.Features[3].Shape;
                Assert.Equal(new[] { 160d, 110, 50, 90, 180 }, new[] { cw.Center.X, cw.Center.Y, cw.Radius, cw.StartAngle, cw.EndAngle }.Select(v => Math.Round(v, 6)));
                Assert.Equal(new Vector3(160, 60, 0), ((CPolyline)map.Features[4].Shape).Points[1]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Job 10, BAN: an empty path list gives no panels (it used to throw reading result[0]).
        [Fact]
        public void GetBans_NoPathsGivesNoPanels()
        {
            Assert.Empty(new CBanParser().GetBans(new List<string>(), new IxneNia()));
        }
    }
}
