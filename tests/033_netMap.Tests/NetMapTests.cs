using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using netDxf;
using netDxf.Entities;
using netCore.Model;
using netHole;
using netMap;
using netMapModel;
using netModel.netHole;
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

        // Job 7: dimension marks for a door panel with two holes (face A, measured along Y from the bottom edge).
        [Fact]
        public void DoorPanelHolesGetDimensionMarksBesideFaceA()
        {
            var panel = new CBasePanel { Length = 2000, Width = 800 };
            var holes = new List<CBaseHole>
            {
                new CBaseHole { CenterPoint = new Vector3(300, 100, 0), Diameter = 8 },
                new CBaseHole { CenterPoint = new Vector3(1500, 700, 0), Diameter = 8 },
            };
            var marks = new List<CMarkInfo>();
            DrillDimension.GetMarkHolesFromHoles(holes, ref marks);
            Assert.Equal(new Vector3(1500, 700, 0), marks[1].CenterPoint);

            var ps = new GlobalProcessParamUtil(1, new Dictionary<string, object>()) { PanelWidth = 800, PanelHigh = 2000, DoorPlateThickness = 40, MarkPosA = 30, XMinMovePosA = 100 };
            var features = DrillDimension.ConvertMarkHolesToCFeatures(ps, panel, ViewModeFlags.Model2D, marks, false);

            // outline, then per hole: extension line, dimension line, value
            Assert.Equal(7, features.Count);
            Assert.Equal(new[] { new Vector3(100, 0, 0), new Vector3(2100, 0, 0), new Vector3(2100, 800, 0), new Vector3(100, 800, 0), new Vector3(100, 0, 0) }, ((CPolyline)features[0].Shape).Points);
            // the holes lie right of the panel centre's X, so both dimensions stand right of the face
            Assert.Equal(new[] { new Vector3(2130, 0, 0), new Vector3(2130, 100, 0) }, ((CPolyline)features[2].Shape).Points);
            Assert.Equal("100", ((CAnnonation)features[3].Shape).Text);
            Assert.Equal(new[] { new Vector3(1600, 700, 0), new Vector3(2130, 700, 0) }, ((CPolyline)features[4].Shape).Points);
            Assert.Equal("700", ((CAnnonation)features[6].Shape).Text);
            Assert.True(features[5].IsMarkLine);
        }

        // Job 6 with a cut that touches the panel's bottom edge at one end: the line path is built from the
        // panel file's one cutter path, read back onto the panel layer.
        private static List<Vector3[]> JoinLinePathOfOneCut(Vector3 from, Vector3 to)
        {
            string dir = Path.Combine(Path.GetTempPath(), "netmap-join-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var map = new IxneNia();
                var cut = new CPolyline { LayerIndex = FeatureType.CUTTERPATH, GenID = 1 };
                cut.Points.AddRange(new[] { from, to });
                map.AddFeature(new CFeature { Shape = cut });
                map.SolidWoodList.Add(new CSolidWoodPanel { InsPt = Vector3.Zero, EndPt = new Vector3(600, 300, 0) });
                map.CalculateBoundingBox();
                foreach (var kv in new Dictionary<string, object> { { "CutterDiameter", 6 }, { "Feed", "" }, { "Retreat", "" }, { "FeedLength", 0 }, { "RetreatLength", 0 }, { "file_path", dir } })
                    map.SolidWoodParam[kv.Key] = kv.Value;

                var run = Task.Run(() => CSWSingleJoinLinePath.TransferGeo(map, out string msg));
                Assert.True(run.Wait(10000), "the line path search did not end");
                Assert.True(run.Result);
                return map.Features.Skip(1).Select(f => f.getPoints()).ToList();
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The cut found at the current point is looked up in the feature list its index was taken from; a cut
        // ending on the bottom edge gives the path from that edge point along the cut.
        [Fact]
        public void JoinLinePath_CutEndingOnThePanelBottomGivesItsPath()
        {
            var paths = JoinLinePathOfOneCut(new Vector3(600, 100, 0), new Vector3(0, 0, 0));

            Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(600, 100, 0), new Vector3(600, 100, 0) }, paths[0]);
        }

        // A cut starting on the bottom edge: its point before the current point is the current point itself,
        // which is not put back as a new start, so the search ends.
        [Fact]
        public void JoinLinePath_CutStartingOnThePanelBottomEnds()
        {
            var paths = JoinLinePathOfOneCut(new Vector3(0, 0, 0), new Vector3(600, 100, 0));

            Assert.Equal(new Vector3(0, 0, 0), paths[0][0]);
        }

        private static object CallSolidWood(string name, params object[] args)
        {
            return typeof(CSolidWood).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        private static AutoLineFeatrue LeadFeature(double y, Vector3 leadPoint)
        {
            return new AutoLineFeatrue { YPosition = y, specotorPoints = new List<Vector3> { new Vector3(0, y, 0), leadPoint }, operationLayer = new OperationLayer { Layer = 1 } };
        }

        // Cutter lines are made for every feature of the line path, not only the first.
        [Fact]
        public void ReturnCutterLines_GivesALineForEveryFeature()
        {
            var a = new CPolyline();
            a.Points.AddRange(new[] { new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(100, 50, 0) });
            var b = new CPolyline();
            b.Points.AddRange(new[] { new Vector3(0, 100, 0), new Vector3(100, 100, 0), new Vector3(100, 150, 0) });

            var lines = (List<CCutterCompensationLine>)CallSolidWood("ReturnCutterLines", new List<CFeature> { new CFeature { Shape = a }, new CFeature { Shape = b } }, Color.Red);

            Assert.Equal(2, lines.Count);
            Assert.Equal(new Vector3(0, 100, 0), lines[1].Points[0]);
        }

        // The lowest feature whose lead point is not that of an excluded feature is returned.
        [Fact]
        public void GetFirstFeature_PassesOverExcludedFeatures()
        {
            var low = LeadFeature(10, new Vector3(20, 10, 0));
            var high = LeadFeature(40, new Vector3(20, 40, 0));
            var excluded = LeadFeature(10, new Vector3(20, 10, 0));

            var first = CallSolidWood("GetFirstFeature", new List<AutoLineFeatrue> { high, low }, new List<AutoLineFeatrue> { excluded });

            Assert.Same(high, first);
        }

        // A feature whose first two left points do not stand one above the other takes its in-line point from
        // the intro points given.
        [Fact]
        public void GetReviseInLinePoint_SlantedLeftSideTakesTheIntroPoint()
        {
            var feature = new AutoLineFeatrue { featurePoints = new List<Vector3> { new Vector3(10, 0, 0), new Vector3(100, 0, 0), new Vector3(50, 80, 0), new Vector3(10, 0, 0) } };
            feature.FixPointsOrder();
            var args = new object[] { feature, null, new List<Vector3> { new Vector3(0, 40, 0), new Vector3(30, 40, 0) } };

            Assert.True((bool)CallSolidWood("GetReviseInLinePoint", args));
            Assert.Equal(new Vector3(30, 40, 0), args[1]);
        }
    }
}
