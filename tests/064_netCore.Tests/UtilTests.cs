using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using netCore;
using netCore.Model;
using netCore.RotatePanel;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class UtilTests
    {
        // Job: DXF entities are cut into points on the entity itself: an ellipse 20 long and 10 wide
        // (full axis lengths) turned 90 degrees stands 10 x 20 about its centre, and its quarter from
        // 0 to 90 degrees runs from the end of the major axis to the end of the minor one; a ray and
        // a construction line pass through their own origin; a spline bends toward, not through,
        // its middle control point.
        [Fact]
        public void DiscretizeEntity_PointsLieOnTheEntity()
        {
            var ellipse = DxfEntityHelper.DiscretizeEntity(new Ellipse(new Vector3(100, 50, 0), 20, 10) { Rotation = 90 });
            Assert.Equal(95, ellipse.Min(p => p.X), 1);
            Assert.Equal(105, ellipse.Max(p => p.X), 1);
            Assert.Equal(40, ellipse.Min(p => p.Y), 1);
            Assert.Equal(60, ellipse.Max(p => p.Y), 1);

            var quarter = DxfEntityHelper.DiscretizeEntity(new Ellipse(Vector3.Zero, 20, 10) { StartAngle = 0, EndAngle = 90 });
            Assert.Equal(10, quarter.First().X, 6);
            Assert.Equal(5, quarter.Last().Y, 6);
            Assert.All(quarter, p => Assert.True(p.X > -1e-6 && p.Y > -1e-6));

            var ray = DxfEntityHelper.DiscretizeEntity(new Ray(new Vector3(10, 20, 0), new Vector3(1, 0, 0)));
            Assert.Equal(new Vector3(10, 20, 0), ray.First());
            Assert.All(ray, p => Assert.True(p.X >= 10 && p.Y == 20));
            var xline = DxfEntityHelper.DiscretizeEntity(new XLine(new Vector3(10, 20, 0), new Vector3(0, 1, 0)));
            Assert.All(xline, p => Assert.Equal(10, p.X, 9));

            var spline = DxfEntityHelper.DiscretizeEntity(new Spline(new List<SplineVertex>
            {
                new SplineVertex(new Vector3(0, 0, 0)), new SplineVertex(new Vector3(10, 10, 0)), new SplineVertex(new Vector3(20, 0, 0))
            }));
            Assert.Equal(new Vector3(0, 0, 0), spline.First());
            Assert.Equal(new Vector3(20, 0, 0), spline.Last());
            Assert.Equal(5, spline.Max(p => p.Y), 1);
        }

        // Job: automatic lead lines on a 40 x 20 pocket leave a gap of 60 along the contour,
        // centred on the first long edge: half-gaps of 30 run 20 to each corner and 10 on up the
        // short sides, so the gap path is (0,10), (0,0), (40,0), (40,10).
        [Fact]
        public void AutoLineVector_GapLongerThanTheEdge_WalksOnAlongTheContour()
        {
            var contour = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(40, 0, 0), new Vector3(40, 20, 0), new Vector3(0, 20, 0) };
            var inLine = new List<Vector3>(); var outLine = new List<Vector3>(); var inBack = new List<Vector3>(); var gap = new List<Vector3>();
            string msg = "";

            Assert.True(CMathHelper.GetAutoLineVector(contour, 60, 90, 3, 90, 3, inLine, outLine, inBack, gap, ref msg), msg);
            Assert.Equal(new[] { (0d, 10d), (0d, 0d), (40d, 0d), (40d, 10d) }, gap.Select(v => (Math.Round(v.X, 6), Math.Round(v.Y, 6))).ToArray());
        }

        // Job: a parameter formula with a negative factor, an inverse sine or a decimal point
        // evaluates as written: 2*-3 = -6, 6/-(1+2) = -2, arcsin(1) = 90 degrees, and 1.5*2 = 3 also
        // where the decimal separator of the culture is a comma.
        [Fact]
        public void Calculation_NegativeFactorInverseSineAndDecimalPoint()
        {
            Assert.Equal(-6d, StringCalculator.Calculation("2*-3"), 9);
            Assert.Equal(-2d, StringCalculator.Calculation("6/-(1+2)"), 9);
            Assert.Equal(90d, StringCalculator.Calculation("arcsin(1)"), 9);
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(3d, StringCalculator.Calculation("1.5*2"), 9);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Job: a machine setting that names the same tool twice (safe distance to the paws, per-tool
        // minimum Z) is read, one entry per tool, instead of throwing on every read.
        [Fact]
        public void ToolSettings_ToolListedTwice_AreRead()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object>
            {
                { "ToolsSafeDistanceToPaw", "T1_5_6;T1_7_8" }, { "MinZForTools", "T2_3;T2_4" },
            });

            Assert.Equal(new[] { "T1" }, station.ToolsSafeDistanceToPawDic.Keys);
            Assert.Equal(new[] { "T2" }, station.MinZForToolsDic.Keys);
        }

        // Job: the tools offered for machining leave out the bag whose axis is disabled (here Z,
        // the down drill bag's Z axis).
        [Fact]
        public void GetAvailableTools_LeavesOutTheBagOfADisabledAxis()
        {
            var saved = CTool.Tools;
            try
            {
                CTool.Tools = new List<CTool>
                {
                    new CTool { Number = "1", DrillBagName = DrillTypeEnum.DOWN_DRILL.ToString() },
                    new CTool { Number = "2", DrillBagName = DrillTypeEnum.UP_DRILL.ToString() },
                };
                var axes = new Dictionary<string, object> { { "DisableAxisID", "Z" } };
                foreach (var axis in new[] { "X", "X2", "X3", "X4", "Y", "Y2", "Y3", "Y4", "Z", "Z2", "Z3", "Z4", "V", "V2" }) axes.Add(axis + "AxisID", axis);
                var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
                GlobalProcessParamUtil.SetPropertyValue(station, axes);

                Assert.Equal(new[] { "2" }, DeviceHelper.GetAvailableTools(false, station).Select(t => t.Number));
            }
            finally
            {
                CTool.Tools = saved;
            }
        }

        // Job: a spiral cut by a tool from below (depth counted upward from the bottom face, Z 0)
        // descends into the panel, 2 per lap, and never leaves it.
        [Fact]
        public void SpiralCut_FromBelow_StaysInThePanel()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object> { { "MillingSpiralCutDistance", 2d } });
            var tool = new CTool { Number = "1", ToolType = "MILLING_TOOL", Diameter = 6, OperatePlane = OperatePlaneFlags.Down };
            var square = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(40, 0, 0), new Vector3(40, 40, 0), new Vector3(0, 40, 0), new Vector3(0, 0, 0) };

            var path = DeviceHelper.GetMillingSpiralCutMachiningPoints(square, ToolOffset.Polyline, 5, station, tool, 18,
                netModel.netG.CamObjectType.Milling, new Vector2(0, 0));

            Assert.NotEmpty(path);
            Assert.All(path, p => Assert.InRange(p.Point.Z, 0, 5 + station.AdditionalDepth + 1e-9));
            Assert.Equal(5 + station.AdditionalDepth, path.Max(p => p.Point.Z), 9);
        }

        // Job: rounding the first corner of a closed clockwise outline 100 x 50 (its last vertex a
        // copy of the first) by 10 puts the fillet from (10,0) to (0,10) at the start and closes
        // the outline again on (10,0).
        [Fact]
        public void MprLoadCorner_FirstVertexOfClosedOutline_IsRounded()
        {
            var outline = new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(0, 50), new LwPolylineVertex(100, 50),
                new LwPolylineVertex(100, 0), new LwPolylineVertex(0, 0)
            };

            netCore.netMap.GeoMapHelper.InsertRCornerForMprLoad(outline, outline[0], 10);

            Assert.Equal(new[] { new Vector2(10, 0), new Vector2(0, 10), new Vector2(0, 50), new Vector2(100, 50), new Vector2(100, 0), new Vector2(10, 0) },
                outline.Select(v => new Vector2(Math.Round(v.Position.X, 6), Math.Round(v.Position.Y, 6))).ToArray());
            Assert.Equal(-Math.Tan(Math.PI / 8), outline[0].Bulge, 9);
        }

        // Job: a missing order file gives no panel nodes instead of an exception.
        [Fact]
        public void OrderXml_MissingFile_GivesNoNodes()
        {
            string missing = Path.Combine(Path.GetTempPath(), "no-order-" + Guid.NewGuid().ToString("N") + ".xml");
            Assert.Empty(XmlHelper.GetXmlNodeList(missing));
            Assert.Empty(XmlHelper.FindXmlNodes(missing, "Panel"));
        }

        // Job: a press outline typed as documented, "[x,y],[dx,dy],..." (later points relative to
        // the one before), is accepted and closed: (0,0), (50,0), (50,50) and back to (0,0).
        [Fact]
        public void PressOutline_BracketedPoints_AreAccepted()
        {
            var press = new CPressInfo { Length = 200, Width = 200, HeterotypicPointsStr = "[0,0],[50,0],[0,50]" };

            Assert.Equal(string.Empty, press.CheckHeterotypicPointsStr());
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(50, 0), new Vector2(50, 50), new Vector2(0, 0) }, press.HeterotypicPoints);
        }

        // Job: a five-face split gives the top part only the top work; an oblique hole and a door
        // hinge on the bottom go to the bottom part alone.
        [Fact]
        public void FiveFaceSplit_BottomObliqueHoleAndHingeOnlyInTheBottomPart()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            panel.Holes.Add(new CBaseHole { OperatePlane = OperatePlaneFlags.TOP, CenterPoint = new Vector3(100, 50, 18), Diameter = 5, Depth = 10 });
            panel.ObliqueHoles.Add(new CBaseObliqueHole { OperatePlane = OperatePlaneFlags.BOTTOM });
            panel.DoorHinges.Add(new CBaseDoorHinge { OperatePlane = OperatePlaneFlags.BOTTOM });

            SixDrillPanelAutoRotateUtil.CreateUpAndDownPartPanel(panel, new GlobalProcessParamUtil(1, new Dictionary<string, object>()));

            Assert.Empty(panel.UpPartPanel.ObliqueHoles);
            Assert.Empty(panel.UpPartPanel.DoorHinges);
            Assert.Single(panel.DownPartPanel.ObliqueHoles);
            Assert.Single(panel.DownPartPanel.DoorHinges);
        }
    }
}
