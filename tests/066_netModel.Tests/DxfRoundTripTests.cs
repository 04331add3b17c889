using System.IO;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netHole;
using Xunit;

namespace NetModelTests
{
    // A DXF round trip, read the way netCore's DxfEntityHelper reads a file (Load, then the
    // document's AddedObjects.Values filtered to entities) and turned into a netModel milling path.
    public class DxfRoundTripTests
    {
        private const string HandWritten =
"  0\nSECTION\n  2\nHEADER\n  9\n$ACADVER\n  1\nAC1015\n  0\nENDSEC\n" +
"  0\nSECTION\n  2\nENTITIES\n" +
"  0\nLINE\n  8\nCUT\n 10\n0.0\n 20\n0.0\n 30\n0.0\n 11\n100.0\n 21\n50.0\n 31\n0.0\n" +
"  0\nARC\n  8\n0\n 10\n50.0\n 20\n50.0\n 30\n0.0\n 40\n25.0\n 50\n0.0\n 51\n90.0\n" +
"  0\nCIRCLE\n  8\n0\n 10\n200.0\n 20\n100.0\n 30\n0.0\n 40\n12.5\n" +
"  0\nLWPOLYLINE\n  8\nMILL\n 90\n3\n 70\n0\n 10\n0.0\n 20\n0.0\n 42\n1.0\n 10\n20.0\n 20\n0.0\n 10\n20.0\n 20\n30.0\n" +
"  0\nENDSEC\n  0\nEOF\n";

        [Fact]
        public void HandWrittenDxfLoadsAndSavedDxfReadsBackEqual()
        {
            // A fresh folder per run keeps repeated or parallel runs from sharing in.dxf and
            // out.dxf.
            string dir = Path.Combine(Path.GetTempPath(), "netModelDxf_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "in.dxf");
            File.WriteAllText(file, HandWritten);

            var doc = DxfDocument.Load(file);
            // Layers and other table objects in AddedObjects are filtered out, which is why
            // exactly 4 entities remain.
            var entities = doc.AddedObjects.Values.OfType<EntityObject>().ToList();
            Assert.Equal(4, entities.Count);

            var line = (Line)entities[0];
            Assert.Equal(new Vector3(100, 50, 0), line.EndPoint);
            Assert.Equal("CUT", line.Layer.Name);
            var arc = (Arc)entities[1];
            Assert.Equal(new Vector3(50, 50, 0), arc.Center);
            Assert.Equal(25, arc.Radius);
            Assert.Equal(90, arc.EndAngle);
            Assert.Equal(12.5, ((Circle)entities[2]).Radius);
            var poly = (LwPolyline)entities[3];
            Assert.Equal(1.0, poly.Vertexes[0].Bulge);
            Assert.Equal(new Vector2(20, 30), poly.Vertexes[2].Position);

            // the half circle of bulge 1 from (0,0) to (20,0) runs counter-clockwise through (10,-10)
            var outline = poly.PolygonalVertexes(4, MathHelper.Epsilon, MathHelper.Epsilon);
            // The points on the half circle are computed, so the match uses a tolerance of 1e-9.
            // The centre is (10,0) and the radius 10, so the lowest point is (10,-10).
            Assert.Contains(outline, p => Vector2.Equals(p, new Vector2(10, -10), 1e-9));

            // the vertices become a milling path of a panel
            var milling = new CBaseMilling { Depth = 5 };
            milling.Vertexes.AddRange(poly.Vertexes);
            Assert.Equal(20, milling.Vertexes.Max(v => v.Position.X));

            string saved = Path.Combine(dir, "out.dxf");
            Assert.True(doc.Save(saved));
            var again = DxfDocument.Load(saved).AddedObjects.Values.OfType<EntityObject>().ToList();
            // Comparing the type sequence first makes sure the saved file kept the entity order
            // before the casts by index below.
            Assert.Equal(entities.Select(e => e.GetType()), again.Select(e => e.GetType()));
            Assert.Equal(line.StartPoint, ((Line)again[0]).StartPoint);
            Assert.Equal(line.EndPoint, ((Line)again[0]).EndPoint);
            Assert.Equal(arc.StartAngle, ((Arc)again[1]).StartAngle);
            Assert.Equal(arc.Center, ((Arc)again[1]).Center);
            Assert.Equal(((Circle)entities[2]).Center, ((Circle)again[2]).Center);
            var poly2 = (LwPolyline)again[3];
            Assert.Equal(poly.Vertexes.Select(v => v.Position), poly2.Vertexes.Select(v => v.Position));
            Assert.Equal(poly.Vertexes.Select(v => v.Bulge), poly2.Vertexes.Select(v => v.Bulge));
            // This is only reached when every assert passes.
            Directory.Delete(dir, true);
        }
    }
}
