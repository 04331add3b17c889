using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netMap;
using Xunit;

namespace NetMapTests
{
    public class NetMapTests
    {
        private static CFeature Square(int layerIndex, double x0)
        {
            var pl = new CPolyline { LayerIndex = layerIndex };
            pl.Points.AddRange(new[] { new Vector3(x0, 0, 0), new Vector3(x0 + 10, 0, 0), new Vector3(x0 + 10, 10, 0), new Vector3(x0, 10, 0), new Vector3(x0, 0, 0) });
            return new CFeature { Shape = pl };
        }

        // Job 1: the map's feature/layer store that CSolidWood and the hosts read and write.
        [Fact]
        public void FeaturesLandOnTheirLayersAndAreRemovedByLayerAndMatch()
        {
            var map = new IxneNia();
            var a = Square(0, 0);
            var b = Square(2, 20);
            var c = Square(2, 40);
            c.IsMarkLine = true;
            map.AddFeatures(new[] { a, b, c });

            Assert.Equal(3, map.Layers.Count); // layers 0..2 made for the features
            Assert.Equal(new[] { b, c }, map.GetLayerValueFeatures(2).ToArray());

            map.SelectedFeatures.AddLast(c);
            Assert.Equal(1, map.RemoveFeatures(map.Layers[2], f => f.IsMarkLine));
            Assert.Equal(new[] { a, b }, map.Features.ToArray());
            Assert.Empty(map.SelectedFeatures);

            map.ProcessParams["RouterDebug"] = 1;
            Assert.Equal("1", map.GetDString("RouterDebug"));
            Assert.Equal("", map.GetDString("missing"));
        }

        // Job 5: BindBiasXY moves the DXF entities of the features (polyline vertices and line ends).
        [Fact]
        public void BindBiasXYShiftsPolylineVerticesAndLineEnds()
        {
            var lw = new LwPolyline(new List<LwPolylineVertex> { new LwPolylineVertex(10, 10), new LwPolylineVertex(20, 10) });
            var line = new Line(new Vector3(1, 2, 3), new Vector3(4, 5, 6));
            var list = new List<CFeature> { new CFeature { DxfEntity = lw }, new CFeature { DxfEntity = line }, new CFeature() };

            AdsorptionFeature.BindBiasXY(list, 5, -2);

            Assert.Equal(new Vector2(15, 8), lw.Vertexes[0].Position);
            Assert.Equal(new Vector2(25, 8), lw.Vertexes[1].Position);
            Assert.Equal(new Vector3(6, 0, 0), line.StartPoint);
            Assert.Equal(new Vector3(9, 3, 0), line.EndPoint);
        }
    }
}
