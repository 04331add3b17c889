using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using Xunit;

namespace NetCoreTests
{
    public class DxfTests
    {
        // Job: a drawn outline is read back from a DXF file (the first LWPOLYLINE, here the
        // 300 x 200 rectangle after a line), and a quarter arc of radius 50 is cut into
        // ceil(pi/2 * 10) + 1 = 17 points from (50, 0) to (0, 50).
        [Fact]
        public void LwPolylineFromFile_AndArcDiscretized()
        {
            string file = Path.Combine(Path.GetTempPath(), "outline-" + Guid.NewGuid().ToString("N") + ".dxf");
            var doc = new DxfDocument();
            doc.Entities.Add(new Line(new Vector3(0, 0, 0), new Vector3(10, 0, 0)));
            doc.Entities.Add(new LwPolyline(new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(300, 0), new LwPolylineVertex(300, 200), new LwPolylineVertex(0, 200)
            }, true));
            Assert.True(doc.Save(file));

            var outline = DxfEntityHelper.GetLwPolyLineFirstFromFile(file);
            File.Delete(file);

            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(300, 0), new Vector2(300, 200), new Vector2(0, 200) }, outline.Select(v => v.Position).ToArray());

            var arc = DxfEntityHelper.DiscretizeEntity(new Arc(Vector3.Zero, 50, 0, 90));
            Assert.Equal(17, arc.Count);
            Assert.Equal(50, arc[0].X, 9);
            Assert.Equal(50, arc[16].Y, 9);
            Assert.All(arc, p => Assert.Equal(50, Math.Sqrt(p.X * p.X + p.Y * p.Y), 9));
        }
    }
}
