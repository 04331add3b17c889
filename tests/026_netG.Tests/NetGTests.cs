using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netG;
using netMap;
using Xunit;

namespace NetGTests
{
    public partial class NetGTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own temporary
        /// directory.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "netg-" + Guid.NewGuid().ToString("N"));

        public NetGTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Recursive delete, because the tests leave generated .nc and .dxf files in the
            // directory.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Reads the arguments as x, y pairs with z = 0. An odd count makes xy[i + 1] run past the
        /// end.
        /// </summary>
        private static CFeature Line(params double[] xy)
        {
            var pl = new CPolyline();
            for (int i = 0; i < xy.Length; i += 2)
                pl.Points.Add(new Vector3(xy[i], xy[i + 1], 0));
            return new CFeature { Shape = pl };
        }

        private static string[] ReadNc(string ncPath)
        {
            // The program is read from the sibling file with the .nc extension. Passing top.dxf
            // reads top.nc from the same directory.
            return File.ReadAllLines(Path.Combine(Path.GetDirectoryName(ncPath), Path.GetFileNameWithoutExtension(ncPath) + ".nc"));
        }

        // Job 1: a left-to-right cut and its right-to-left return become one program with right-side compensation.
        [Fact]
        public void PolylinePairBecomesProgramWithApproachCompensationAndReturn()
        {
            var map = new IxneNia();
            var down = Line(0, 10, 50, 12, 100, 10);
            var up = Line(100, 10, 50, 30, 0, 10);
            map.AddFeatures(new[] { down, up });
            map.ProcessParams["LeftSaftyDis"] = 5.0;
            map.ProcessParams["RightSaftyDis"] = 6.0;
            map.ProcessParams["ToolRadius"] = 2.0;
            map.ProcessParams["AnchorPointU"] = 0.0;
            map.ProcessParams["PlateApproachingSpeed"] = 800;
            map.ProcessParams["G01Speed"] = 3000;
            map.ProcessParams["IsEnableEndFlat"] = false;
            var ncPath = Path.Combine(dir, "piece.nc");

            string msg;
            bool ok = new SolidWoodNc().GenPolylinePointsNc(map, new List<CFeature> { down }, new List<CFeature> { up }, ncPath, out msg);

            Assert.True(ok, msg);
            var nc = ReadNc(ncPath);
            Assert.Equal("N0 M199", nc[0]);
            // Approach X = start X 0 minus LeftSaftyDis 5 = -5, at the start's Y 10.
            Assert.Contains(nc, l => l.EndsWith("G90 G01 X-5.0000 Y10.0000"));   // approach left of the start
            int g42 = Array.FindIndex(nc, l => l.EndsWith("G42 D1"));
            // The first move after G42 reaches the start at PlateApproachingSpeed 800. The cut
            // itself then runs at G01Speed 3000.
            Assert.EndsWith("G01 X0.0000 Y10.0000 F800", nc[g42 + 1]);
            Assert.EndsWith("G01 X50.0000 Y12.0000 F3000", nc[g42 + 2]);
            // Clearing X = end X 100 plus RightSaftyDis 6 = 106.
            Assert.Contains(nc, l => l.EndsWith("G01 X106.0000 Y10.0000"));      // clears the right end before the return
            Assert.Contains(nc, l => l.EndsWith("G01 X50.0000 Y30.0000 F3000"));
            Assert.EndsWith("M30", nc.Last());
        }

        // Job 6: a countertop contour read from a DXF file is cut one way, approaching from the left.
        [Fact]
        public void CountertopContourFromDxfIsCutOneWay()
        {
            var dxfPath = Path.Combine(dir, "top.dxf");
            var doc = new DxfDocument();
            doc.Entities.Add(new LwPolyline(new List<LwPolylineVertex> { new LwPolylineVertex(0, 0), new LwPolylineVertex(600, 0), new LwPolylineVertex(600, 40) }));
            // The contour is saved and loaded back, so the generator's input comes through a real
            // DXF round trip.
            Assert.True(doc.Save(dxfPath));
            var contour = DxfDocument.Load(dxfPath).Entities.OfType<LwPolyline>().Single()
                .Vertexes.Select(v => new Vector3(v.Position.X, v.Position.Y, 0)).ToList();

            var p = new Dictionary<string, dynamic>
            {
                ["LeftToRigth"] = new List<List<Vector3>> { contour },
                ["RightToLeft"] = new List<List<Vector3>>(),
                ["WorkingMode"] = WorkingMode.OpenedOneWay,
                ["LeftCutDirection"] = true,
                ["ToolRadius"] = 3.0,
                ["LeftSaftyDis"] = 10.0,
                ["RightSaftyDis"] = 20.0,
                ["G01Speed"] = 3000.0,
                ["PlateApproachingSpeed"] = 1000.0,
                ["PlateApproachingXSpeed"] = 5000.0,
                ["PlateApproachingYSpeed"] = 4000.0,
                ["SlowLayerSpeed"] = 500.0,
                ["IsEnableSlowLayer"] = false,
                ["IsEnableEndFlat"] = false,
            };
            string msg = null;

            Assert.True(SingleCountertopNcGenerator.GenNc(p, dxfPath, ref msg), msg);
            var nc = ReadNc(dxfPath);
            Assert.StartsWith("N0 M203", nc[0]);
            // -10 = start X 0 minus LeftSaftyDis 10.
            Assert.Contains(nc, l => l.Contains("X-10"));   // approach left of the start by the left safety distance
            // Vertex (600, 0) keeps the start's Y 0, so that move is expected to carry X only.
            Assert.Contains(nc, l => l.Contains("X600") && !l.Contains("Y"));
            Assert.Contains(nc, l => l.Contains("Y40"));
            Assert.StartsWith("N", nc.Last());
            Assert.Contains("M205", nc.Last());
        }
    }
}
