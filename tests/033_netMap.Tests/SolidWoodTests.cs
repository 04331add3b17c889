using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using netDxf;
using netHole;
using netMap;
using netMapModel;
using Xunit;

namespace NetMapTests
{
    public class SolidWoodTests
    {
        private static CFeature Poly(int layer, int id, params double[] xy)
        {
            var pl = new CPolyline { LayerIndex = layer, GenID = id };
            for (int i = 0; i < xy.Length; i += 2)
                pl.Points.Add(new Vector3(xy[i], xy[i + 1], 0));
            return new CFeature { Shape = pl };
        }

        private static CFeature Rect(int layer, int id, double x0, double y0, double x1, double y1)
            => Poly(layer, id, x0, y0, x1, y0, x1, y1, x0, y1, x0, y0);

        private static IxneNia Map(params string[] layerNames)
        {
            var map = new IxneNia();
            for (int i = 0; i < layerNames.Length; i++)
                map.EnsureLayer(i).Name = layerNames[i];
            return map;
        }

        private static void AssertPoints(IEnumerable<Vector3> actual, params double[] xy)
        {
            var pts = actual.ToList();
            Assert.Equal(xy.Length / 2, pts.Count);
            for (int i = 0; i < pts.Count; i++)
            {
                Assert.Equal(xy[2 * i], pts[i].X, 6);
                Assert.Equal(xy[2 * i + 1], pts[i].Y, 6);
            }
        }

        // Job 3: a closed rectangle and an open polyline on a tool path layer become cut paths with lead lines.
        [Fact]
        public void TransferGeoTurnsContoursIntoPathsWithLeadLines()
        {
            var map = Map("0", "ToolPath&LeftToRight", "Edit", "Region");
            map.DefaultEditLayerIndex = 2;
            map.RegionLayerIndex = 3;
            map.SolidWoodParam["FeedLength"] = 5.0;
            map.SolidWoodParam["RetreatLength"] = 8.0;
            map.AddFeature(Rect(1, 1, 0, 0, 100, 50));
            map.AddFeature(Poly(1, 2, 0, 80, 100, 80, 100, 120));
            map.AddFeature(Poly(2, 3, 0, 0, 1, 1));

            Assert.True(CSolidWood.TransferGeo(map, out var msg));

            Assert.Empty(map.GetLayerValueFeatures(1));   // the source contours are consumed
            Assert.Empty(map.GetLayerValueFeatures(2));   // the edit layer is cleared
            var paths = map.GetLayerValueFeatures(3).OrderBy(f => f.ID).ToList();
            Assert.Equal(2, paths.Count);
            Assert.All(paths, p => Assert.Equal("ToolPath&LeftToRightPathGeneration", p.Name));
            // rectangle: lead-in 5 back along the first edge, once round, lead-out 8 on along the last edge
            AssertPoints(paths[0].Points, -5, 0, 0, 0, 100, 0, 100, 50, 0, 50, 0, 0, 0, -8);
            // open polyline: both ends extended along the end segments
            AssertPoints(paths[1].Points, -5, 80, 0, 80, 100, 80, 100, 120, 100, 128);
        }

        // Job 3, failure branch: without a tool path layer nothing is done.
        [Fact]
        public void TransferGeoWithoutToolPathLayerFails()
        {
            var map = Map("0", "Other");
            map.AddFeature(Rect(1, 1, 0, 0, 10, 10));

            Assert.False(CSolidWood.TransferGeo(map, out _));
            Assert.Single(map.Features);
        }

        // Job 4: every closed contour of the tool path layer gets a lead-in and lead-out of the lengths the map sets, bottom up.
        [Fact]
        public void AutoAddLeadLineToFeaturesCutsBottomUp()
        {
            var map = Map("0", "ToolPath&A");
            map.SolidWoodParam["FeedLength"] = 8.0;
            map.SolidWoodParam["RetreatLength"] = 6.0;
            var low = Rect(1, 1, 0, 0, 100, 50);
            var high = Rect(1, 2, 20, 100, 60, 140);
            map.AddFeature(high);
            map.AddFeature(low);

            CSolidWood.AutoAddLeadLineToFeatures(map, 10, out var sorted, out var maxRect);

            Assert.Equal(0, maxRect.Left, 6);
            Assert.Equal(100, maxRect.Right, 6);
            Assert.Equal(0, maxRect.Bottom, 6);
            Assert.Equal(140, maxRect.Top, 6);
            var layer = Assert.Single(sorted);
            Assert.Equal(2, layer.Count);
            Assert.Same(low, layer[0].Polyline);
            AssertPoints(layer[0].InLines, -8, 0, 0, 0);
            AssertPoints(layer[0].OutLines, 0, 0, 0, -6);
            Assert.Same(high, layer[1].Polyline);
            AssertPoints(layer[1].InLines, 12, 100, 20, 100);
            Assert.Equal(FeatureStatus.Cutoff, layer[1].status);
        }

        // Two tool path layers: the one taken second (names run descending) lies below the first one's last cut,
        // and its contour still gets its lead lines.
        [Fact]
        public void AutoAddLeadLineToFeaturesSearchesEachLayerFromItsOwnBottom()
        {
            var map = Map("0", "ToolPath&A", "ToolPath&B");
            map.SolidWoodParam["FeedLength"] = 8.0;
            map.SolidWoodParam["RetreatLength"] = 6.0;
            var low = Rect(1, 1, 0, 0, 100, 50);
            var high = Rect(2, 2, 20, 100, 60, 140);
            map.AddFeature(low);
            map.AddFeature(high);

            List<List<AutoLineFeatrue>> sorted = null;
            // A failed search shows a modal box, so the run is bounded instead of waiting on it.
            Assert.True(Task.Run(() => CSolidWood.AutoAddLeadLineToFeatures(map, 10, out sorted, out _)).Wait(10000), "the search did not end");

            Assert.Equal(2, sorted.Count);
            Assert.Same(high, Assert.Single(sorted[0]).Polyline);
            var cut = Assert.Single(sorted[1]);
            Assert.Same(low, cut.Polyline);
            AssertPoints(cut.InLines, -8, 0, 0, 0);
            Assert.Equal(FeatureStatus.Cutoff, cut.status);
        }

        private static T CallPrivate<T>(string name, params object[] args)
            => (T)typeof(CSolidWood).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        private static CSolidWoodGeoLeftRightPoint Span(int id, double left, double right, double y)
            => new CSolidWoodGeoLeftRightPoint { GenId = id, LeftPoint = new Vector3(left, y, 0), RightPoint = new Vector3(right, y, 0), Center = new Vector3((left + right) / 2, y, 0) };

        // Cut orders for avoid-seam sawing from the top (direction 3): the center cut at the configured center
        // comes first, then the avoid-seam order of what is left.
        [Fact]
        public void GeoOrdersKeepsCenterCutBeforeAvoidSeamOrders()
        {
            var param = new Dictionary<string, object>
            {
                [CSolidWoodKeys.GeoDirectionKey] = "3",
                [CSolidWoodKeys.GeoStartXPatternKey] = "1000",
                [CSolidWoodKeys.DefCenterLayerKey] = "5",
                [CSolidWoodKeys.CenterCoordinates] = new Vector3(0, 0, 0),
                [CSolidWoodKeys.MinorKey] = CSolidWoodVerticalRouterParam.SolidWoodCutType.SawingOfAvoidingTheSeam,
            };
            var points = new List<CSolidWoodGeoLeftRightPoint> { Span(1, -10, 10, 0), Span(2, 10, 30, 50) };

            var orders = CallPrivate<List<List<int>>>("GeoOrders", points, param);

            Assert.Equal(new[] { new[] { 1 }, new[] { 2 } }, orders.Select(o => o.ToArray()));
        }

        // The two split lines of an inner rectangle are its right edge and its left edge, each top to bottom.
        [Fact]
        public void PlaneSplitLinesAreTheRightAndLeftEdges()
        {
            var lines = CallPrivate<List<CPolyline>>("GeneratePlaneLeftRightSplitLine", new IxneNia(), new CRectangle(100, 0, 50, 0));

            Assert.Equal(2, lines.Count);
            AssertPoints(lines[0].Points, 100, 50, 100, 0);
            AssertPoints(lines[1].Points, 0, 50, 0, 0);
        }

        // Job 5: the feature queries 048/026 use: by layer name, largest plane, region, circle to polyline.
        [Fact]
        public void FeatureQueriesFindLayersPlanesAndPolylines()
        {
            var map = Map("0", "ToolPath", "钻孔");
            var small = Rect(1, 1, 0, 0, 10, 10);
            var big = Rect(1, 2, 20, 0, 60, 30);
            map.AddFeatures(new[] { small, big });
            map.AddFeature(new CFeature { Shape = new CCircle { Center = new Vector3(5, 5, 0), Radius = 3, LayerIndex = 2, GenID = 7 } });

            var tool = CSolidWood.FindFeatures(map, "ToolPath", "missing");
            Assert.Equal(new[] { small, big }, tool);
            Assert.Equal(1, CSolidWood.FindMaxPlane(tool));
            var region = CSolidWood.FindFeatureRegion(tool, 1);
            Assert.Equal(20, region.Left, 6);
            Assert.Equal(30, region.Top, 6);

            var drills = CSolidWood.FindDrillGeos(map, "钻孔");
            var polylines = CSolidWood.FeatureToPolyline(drills, 0.02);
            var pl = Assert.Single(polylines);
            Assert.Equal(7, pl.ShapeIndex);
            Assert.True(pl.Points.Count > 20);
            Assert.All(pl.Points, p => Assert.Equal(3, Vector3.Distance(p, new Vector3(5, 5, 0)), 6));
            // a light-weight polyline comes back as one polyline with its index, its bulge (a half circle, counter-clockwise) split
            var lw = new CFeature { Shape = new CLwPolyLine { GenID = 9, LwVertex = new List<netDxf.Entities.LwPolylineVertex> { new netDxf.Entities.LwPolylineVertex(0, 0, 1), new netDxf.Entities.LwPolylineVertex(10, 0) } } };
            pl = Assert.Single(CSolidWood.FeatureToPolyline(new[] { lw }, 0.02));
            Assert.Equal(9, pl.ShapeIndex);
            Assert.True(pl.Points.Count > 15);
            Assert.All(pl.Points, p => Assert.Equal(5, Vector3.Distance(p, new Vector3(5, 0, 0)), 6));
            Assert.Equal(-5, pl.Points.Min(p => p.Y), 6);

            Assert.True(CSolidWood.GetSpilitPoint(new List<Vector3> { new Vector3(0, 1, 0), new Vector3(2, 1, 0) }, 0.5, out var split));
            AssertPoints(split, 0, 1, 0.5, 1, 1, 1, 1.5, 1);
        }
            // 048's other path: CSWClosedGeoOrderAuto cuts the closed contours bottom row first, each with lead lines.
        [Fact]
        public void ClosedGeoOrderAutoMakesPathsBottomRowFirst()
        {
            var map = Map("0", "ToolPath", "Region");
            map.RegionLayerIndex = 2;
            map.AddFeature(Rect(1, 1, 0, 100, 10, 110));
            map.AddFeature(Rect(1, 2, 50, 0, 60, 10));
            map.AddFeature(Poly(1, 3, 0, 50, 10, 50));

            Assert.True(CSWClosedGeoOrderAuto.TransferGeoAuto(map, out var msg));

            var paths = map.GetLayerValueFeatures(2).ToList();
            Assert.Equal(new[] { 2, 1 }, paths.Select(p => p.ID));
            AssertPoints(paths[0].Points, 40, 0, 50, 0, 60, 0, 60, 10, 50, 10, 50, 0, 50, -10);
        }

        // FeatureToPolyline by layer name: the circle is converted and taken off its layer, the polyline beside it stays.
        [Fact]
        public void FeatureToPolylineByLayerKeepsUnconvertedPolylines()
        {
            var map = Map("0", "切割");
            var line = Poly(1, 1, 0, 0, 10, 0);
            var circle = new CFeature { Shape = new CCircle { Center = new Vector3(5, 5, 0), Radius = 3, LayerIndex = 1, GenID = 2 } };
            map.AddFeatures(new[] { line, circle });

            Assert.Single(CSolidWood.FeatureToPolyline(map, "切割"));

            Assert.Equal(new[] { line }, map.GetLayerValueFeatures(1));
            Assert.Empty(CSolidWood.FeatureToPolyline(map, "切割"));   // nothing left to convert
            Assert.Empty(CSolidWood.FeatureToPolyline(new List<CFeature>(), 0.02, true));
        }

        // Translate2Circle (048's Polyline2Circle setting): a fine closed polygon becomes its circle, a rectangle stays.
        [Fact]
        public void Translate2CircleReplacesRoundPolygonsOnly()
        {
            var map = Map("0", "ToolPath");
            var xy = Enumerable.Range(0, 37).SelectMany(i => new[] { 10 + 5 * System.Math.Cos(i * System.Math.PI / 18), 20 + 5 * System.Math.Sin(i * System.Math.PI / 18) }).ToArray();
            var round = Poly(1, 1, xy);
            var rect = Rect(1, 2, 0, 0, 10, 10);
            map.AddFeatures(new[] { round, rect });

            CSolidWood.Translate2Circle(map, map.Features, 0.1, 0.005);

            var circle = Assert.IsType<CCircle>(round.Shape);
            Assert.Equal(5, circle.Radius, 6);
            Assert.Equal(10, circle.Center.X, 6);
            Assert.Equal(20, circle.Center.Y, 6);
            Assert.IsType<CPolyline>(rect.Shape);
        }
    }
}
