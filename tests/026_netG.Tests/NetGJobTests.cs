using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using netDxf;
using netG;
using netMap;
using Obledex.Phoenix.Framework;
using Xunit;

namespace NetGTests
{
    public partial class NetGTests
    {
        /// <summary>
        /// xy holds x,y pairs. The first point takes first, the last takes last, any between get
        /// None; a single pair takes first.
        /// </summary>
        private static List<SSWVector> SPath(WorkInOutFlag first, WorkInOutFlag last, params double[] xy)
        {
            var l = new List<SSWVector>();
            for (int i = 0; i < xy.Length; i += 2)
                l.Add(new SSWVector(new Vector3(xy[i], xy[i + 1], 0), i == 0 ? first : i == xy.Length - 2 ? last : WorkInOutFlag.None));
            return l;
        }

        /// <summary>
        /// Safety distances 5 left and 6 right give the X-5 entries and X106 exits below; the feeds
        /// give F800 on the approach and F3000 on the cut.
        /// </summary>
        private static IxneNia PlaneMap()
        {
            var map = new IxneNia();
            map.AddFeatures(new[] { Line(0, 10, 100, 10) });
            map.ProcessParams["LeftSaftyDis"] = 5.0;
            map.ProcessParams["RightSaftyDis"] = 6.0;
            map.ProcessParams["LeftRightSaftyDis"] = 5.0;
            map.ProcessParams["ToolRadius"] = 2.0;
            map.ProcessParams["AnchorPointU"] = 0.0;
            map.ProcessParams["PlateApproachingSpeed"] = 800;
            map.ProcessParams["G01Speed"] = 3000;
            map.ProcessParams["IsEnableEndFlat"] = false;
            map.ProcessParams["Unline"] = false;
            // Only the XY program writes this tool as D3; the U90 programs write D1.
            map.ProcessParams["CutToolNo"] = 3;
            return map;
        }

        // Two down/up layers: G42 from the In point to G40 after the Out point, then the U axis rises by the next top plus 2.5 radii.
        private static List<List<SSWVector>> Downs(WorkInOutFlag first, WorkInOutFlag last) =>
            new List<List<SSWVector>> { SPath(first, last, 0, 10, 50, 12, 100, 10), SPath(first, last, 0, 30, 50, 32, 100, 30) };
        /// <summary>
        /// The return layers run right to left, topping at Y20 and Y40.
        /// </summary>
        private static List<List<SSWVector>> Ups(WorkInOutFlag first, WorkInOutFlag last) =>
            new List<List<SSWVector>> { SPath(first, last, 100, 10, 50, 20, 0, 10), SPath(first, last, 100, 30, 50, 40, 0, 30) };

        private string[] Run(Func<string, bool> gen)
        {
            var ncPath = System.IO.Path.Combine(dir, "p.nc");
            Assert.True(gen(ncPath));
            return ReadNc(ncPath);
        }

        // Job 1 (U90): compensation runs from the In point to the Out point, the U axis then steps to the next layer.
        [Fact]
        public void U90LayersCompensateFromInToOutAndStepU()
        {
            string msg = null;
            var nc = Run(p => new SolidWoodNc().GenPolylinePointsNcU90(PlaneMap(), Downs(WorkInOutFlag.In, WorkInOutFlag.Out), Ups(WorkInOutFlag.In, WorkInOutFlag.Out), p, ref msg));
            int g42 = Array.FindIndex(nc, l => l.EndsWith("G42 D1"));
            // X-5 = 0 less LeftSaftyDis 5.
            Assert.EndsWith("G90 G01 X-5.0000 Y10.0000", nc[g42 - 1]);
            Assert.EndsWith("G01 X0.0000 Y10.0000 F800", nc[g42 + 1]);
            Assert.EndsWith("G01 X100.0000 Y10.0000", nc[g42 + 3]);
            Assert.EndsWith("G40", nc[g42 + 4]);
            Assert.Contains(nc, l => l.EndsWith("G01 X50.0000 Y20.0000 F3000"));   // the return layer
            int u = Array.FindIndex(nc, l => l.EndsWith("G91 G00 U25.0000"));      // 40 - 20 + 2.5 * 2
            Assert.EndsWith("G90 G01 X-5.0000 Y5.0000", nc[u + 2]);                 // next layer, Y less the U step
        }

        // Job 1 (one direction): the return layer is cut left to right too, so the side flips to G41.
        [Fact]
        public void U90OneDirCutsTheReturnLayerForwardUnderG41()
        {
            string msg = null;
            var nc = Run(p => new SolidWoodNc().GenPolylinePointsNcU90OneDir(PlaneMap(), Downs(WorkInOutFlag.In, WorkInOutFlag.Out), Ups(WorkInOutFlag.In, WorkInOutFlag.Out), p, ref msg));
            int g41 = Array.FindIndex(nc, l => l.EndsWith("G41 D1"));
            Assert.EndsWith("G00 Y2.0000", nc[g41 - 3]);                             // below the layer by 4 radii
            Assert.EndsWith("G00 X-5.0000", nc[g41 - 2]);
            Assert.EndsWith("G01 X0.0000 Y10.0000 F800", nc[g41 + 1]);
            Assert.EndsWith("G01 X50.0000 Y20.0000 F3000", nc[g41 + 2]);
            Assert.EndsWith("G01 X100.0000 Y10.0000", nc[g41 + 3]);
        }

        // Job 1 (single line, one direction): only the down lines are cut; the tool goes back under the part, the up lines only set the U step.
        [Fact]
        public void SingleLineU90OneDirCutsDownLinesOnlyAndReturnsBelow()
        {
            string msg = null;
            var nc = Run(p => new SolidWoodNc().GenPolylinePointsNcSingleLineU90OneDir(PlaneMap(), Downs(WorkInOutFlag.In, WorkInOutFlag.Out), Ups(WorkInOutFlag.In, WorkInOutFlag.Out), p, ref msg));
            // X106 = 100 + RightSaftyDis 6. Unlike U90's U25, this step carries no 2.5-radius
            // addition.
            Assert.Equal(new[] { "N3 M201", "N4 G90 G01 X-5.0000 Y10.0000", "N5 G42 D1", "N6 G01 X0.0000 Y10.0000 F800", "N7 G01 X50.0000 Y12.0000 F3000", "N8 G01 X100.0000 Y10.0000", "N9 G40",
                "N10 G01 X106.0000 Y10.0000", "N11 G00 Y2.0000", "N12 G00 X-5.0000", "N13 G00 Y10.0000", "N14 M202", "N15 G91 G00 U20.0000" }, nc.Skip(3).Take(13));
            Assert.DoesNotContain(nc, l => l.Contains("X50.0000 Y20.0000"));
        }

        // Job 1 (right side): the program starts right of the part and runs leftwards under G41.
        [Fact]
        public void U90RightSideStartsRightUnderG41()
        {
            string msg = null;
            var nc = Run(p => new SolidWoodNc().GenPolylinePointsNcU90RightSide(PlaneMap(), Downs(WorkInOutFlag.Out, WorkInOutFlag.In), Ups(WorkInOutFlag.Out, WorkInOutFlag.In), p, ref msg));
            // Starts at X106 = 100 + RightSaftyDis 6 and moves left onto the part at X100.
            Assert.EndsWith("G90 G01 X106.0000 Y10.0000", nc[4]);
            Assert.EndsWith("G41 D1", nc[5]);
            Assert.EndsWith("G01 X100.0000 Y10.0000 F800", nc[6]);
            Assert.EndsWith("G01 X50.0000 Y12.0000 F3000", nc[7]);
            Assert.DoesNotContain(nc, l => l.Contains("G42"));
        }

        // Job 1 (single line back): odd lines are the way back, run right to left after a Y move.
        [Fact]
        public void SingleLineBackRunsOddLinesBackwards()
        {
            string msg = null;
            // The literal 0 converts to the enum implicitly, so both ends carry the same flag.
            var lines = new List<List<SSWVector>> { SPath(0, 0, 0, 10, 100, 10), SPath(0, 0, 0, 30, 100, 30) };
            var nc = Run(p => new SolidWoodNc().GenPolylinePointsNcSingleLineBack(PlaneMap(), lines, p, ref msg));
            int y = Array.FindIndex(nc, l => l.EndsWith("G01 Y30.0000"));
            // The first line exits at X106, Y moves to 30, and the second line enters at X100 and
            // leaves left at X-5.
            Assert.EndsWith("G01 X106.0000 Y10.0000", nc[y - 1]);
            Assert.EndsWith("G01 X100.0000 Y30.0000 F800", nc[y + 1]);
            Assert.EndsWith("G01 X0.0000 Y30.0000 F3000", nc[y + 2]);
            Assert.EndsWith("G01 X-5.0000 Y30.0000", nc[y + 3]);
        }

        // Job 1 (closed pairs): each pair is cut out under G42 and back, the exits move in X only.
        [Fact]
        public void ClosedPairsAreCutOutAndBack()
        {
            string msg = null;
            var left = new List<CPolyline> { (CPolyline)Line(0, 10, 50, 12, 100, 10).Shape };
            var right = new List<CPolyline> { (CPolyline)Line(100, 10, 50, 30, 0, 10).Shape };
            var nc = Run(p => new SolidWoodNc().GenClosedPolylinePointsNc(PlaneMap(), left, right, p, ref msg));
            Assert.EndsWith("G91 G00 X-5.0000 Y-35.0000", nc[1]);
            int exit = Array.FindIndex(nc, l => l.EndsWith("G01 X106.0000"));
            Assert.EndsWith("G42 D1", nc[exit + 1]);
            Assert.EndsWith("G01 X100.0000 Y10.0000 F800", nc[exit + 2]);
            Assert.Contains(nc, l => l.EndsWith("G01 X-5.0000"));
        }

        // Job 2: the XY program compensates with the cutting tool's D number.
        [Fact]
        public void XYProgramUsesTheCutToolForCompensation()
        {
            string msg = null;
            var nc = Run(p => new SolidWoodNcXY().GenPolylinePointsNc(PlaneMap(), new List<CFeature> { Line(0, 10, 50, 12, 100, 10) }, new List<CFeature> { Line(100, 10, 50, 30, 0, 10) }, p, ref msg));
            // D3 comes from CutToolNo 3; each direction opens its own G42 D3, two in all.
            Assert.Equal(new[] { "N0 M199", "N1 G91 G00 X-5.0000", "N2 M201", "N3 G90 G01 X-5.0000 Y10.0000", "N4 M200", "N5 G42 D3", "N6 G01 X0.0000 Y10.0000 F800" }, nc.Take(7));
            Assert.Equal(2, nc.Count(l => l.EndsWith("G42 D3")));
            Assert.Contains("N10 G01 X106.0000 Y10.0000", nc);
        }

        // Job 3: each Z1/Z2 pair repeats the pass; the last pair moves Z2 in machine coordinates first.
        [Fact]
        public void DoubleZRepeatsThePassPerZPair()
        {
            var map = PlaneMap();
            map.ProcessParams["Z1CoordinatesString"] = "5,10";
            map.ProcessParams["Z2CoordinatesString"] = "1,2";
            string msg = null;
            var nc = Run(p => new CSolidWoodDoubleZNc().GenPolylinePointsNc(map, new List<CFeature> { Line(0, 10, 50, 12, 100, 10) }, new List<CFeature> { Line(100, 10, 50, 30, 0, 10) },
                new List<Vector3> { new Vector3(0, 10, 0) }, new List<Vector3> { new Vector3(100, 10, 0) }, p, ref msg));
            // Matched exactly, including the double space the generator writes.
            Assert.Equal(new[] { "N1 M199", "N2 G42 D1", "N3 G91 G00  X-5 Y-34" }, nc.Take(3));
            Assert.Contains("N6 G90 G01 Z1=5 Z2=1", nc);
            Assert.Contains("N16 G53 G90 G01 Z2=2", nc);
            Assert.Contains("N17 G90 G01 Z1=10", nc);
            // Z1/Z2 pairs (5,1) and (10,2) each run one pass through the return top at (50,30).
            Assert.Equal(2, nc.Count(l => l.EndsWith("G01 X50 Y30")));
            Assert.Contains("N27 G90 G01 Z1=5", nc);
            Assert.Equal("N29 G40", nc[nc.Length - 2]);
        }

        // Job 3 error path: Z1 and Z2 lists of different length stop the program before any file is written.
        [Fact]
        public void DoubleZRejectsUnpairedZLists()
        {
            var map = PlaneMap();
            map.ProcessParams["Z1CoordinatesString"] = "5,10";
            map.ProcessParams["Z2CoordinatesString"] = "1";
            string msg = null;
            var ncPath = System.IO.Path.Combine(dir, "z.nc");
            Assert.False(new CSolidWoodDoubleZNc().GenPolylinePointsNc(map, new List<CFeature> { Line(0, 10, 100, 10) }, new List<CFeature> { Line(100, 10, 0, 10) },
                new List<Vector3>(), new List<Vector3> { new Vector3(100, 10, 0) }, ncPath, ref msg));
            // Matches a fragment, so other wording in the message may change.
            Assert.Contains("双Z", msg);
            // The check runs before the output file is created.
            Assert.False(File.Exists(ncPath));
        }

        /// <summary>
        /// The generators look these keys up by exact string; keep them as written.
        /// </summary>
        private static Dictionary<string, dynamic> CutParams()
        {
            return new Dictionary<string, dynamic>
            {
                ["LeftToRigth"] = new List<List<Vector3>> { new List<Vector3> { new Vector3(0, 10, 0), new Vector3(50, 12, 0), new Vector3(100, 10, 0) } },
                ["RightToLeft"] = new List<List<Vector3>> { new List<Vector3> { new Vector3(100, 10, 0), new Vector3(50, 30, 0), new Vector3(0, 10, 0) } },
                ["WorkingMode"] = 0,
                ["CutToolNo"] = 2,
                ["LeftCutDirection"] = true,
                ["IsUseW"] = false,
                ["IsUseU"] = false,
                ["ToolRadius"] = 2.0,
                ["LeftSaftyDis"] = 5.0,
                ["RightSaftyDis"] = 6.0,
                ["G01Speed"] = 3000.0,
                ["PlateApproachingSpeed"] = 800.0,
                ["PlateApproachingXSpeed"] = 5000.0,
                ["PlateApproachingYSpeed"] = 4000.0,
                ["IsEnableSlowLayer"] = false,
                ["IsEnableEndFlat"] = false,
                ["SolidWoodLeftX"] = 0.0,
                ["SolidWoodRightX"] = 100.0,
            };
        }

        // Job 4: the right-down-origin program cuts out and back and records the line numbers it wrote.
        [Fact]
        public void RightDownOriginCutsOutAndBackAndRecordsLineNumbers()
        {
            var p = CutParams();
            string msg = null;
            var sb = new StringBuilder();
            int no = 0;
            var nc = Run(path => new SolidWoodRightDownOriginNc().GenNc(p, path, ref msg, ref sb, ref no));
            // The "//" line takes no N number: numbering goes N2, then N3. X-5 F5000 and Y10 F4000
            // come from LeftSaftyDis and the X/Y approach speeds; the points themselves are
            // written without decimals.
            Assert.Equal(new[] { "N0 M199", "N1 M200", "N2 T2", "// 1LineNo:1_1", "N3 G90", "N4 G01 X-5.0000 F5000.0000", "N5 G01 Y10.0000 F4000.0000", "N6 M201", "N7 G01 X0 Y10 F800" }, nc.Take(9));
            Assert.Contains("N10 G01 X106.0000 F3000.0000", nc);
            Assert.Contains("N14 G01 X50 Y30 F3000", nc);
            Assert.Equal(new[] { "N19 M207", "N20 M30" }, nc.Skip(nc.Length - 2));
            // GenNc writes LineNoes back into the parameter dictionary, one entry per line.
            Assert.Equal(new List<string> { "1_1", "1_2" }, p["LineNoes"]);
            // The last line written is N20, so no ends at the next free number.
            Assert.Equal(21, no);
        }

        // Job 5: a piece is cut from its lower-left corner, clockwise when AntiClockWise is off.
        [Fact]
        public void SinglePieceIsCutFromItsLowerLeftCorner()
        {
            var p = CutParams();
            // Given from (100,50) leftwards, counter-clockwise; the expected cut still starts at
            // (0,0) and runs up the left side first, clockwise.
            p["WorkpieceAuto"] = new List<CPolyline> { (CPolyline)Line(100, 50, 0, 50, 0, 0, 100, 0, 100, 50).Shape };
            p["PieceLayerHeight"] = 200.0;
            p["PlateLength"] = 1000.0;
            p["AntiClockWise"] = false;
            p["AutoPause"] = false;
            string msg = null;
            var sb = new StringBuilder();
            int no = 0;
            var nc = Run(path => SolidWoodSinglePieceAutoPathNc.GenNc(p, path, ref msg, ref sb, ref no));
            int piece = Array.IndexOf(nc, "// PieceNo:1_1");
            var cut = nc.Skip(piece).Where(l => l.EndsWith(" F3000") && l.Contains("X") && l.Contains("Y")).ToList();
            Assert.Equal(new[] { "X0.0000 Y0.0000", "X0.0000 Y50.0000", "X100.0000 Y50.0000", "X100.0000 Y0.0000", "X0.0000 Y0.0000" },
                cut.Skip(1).Take(5).Select(l => string.Join(" ", l.Split(' ').Skip(2).Take(2))));
            // T2 from CutToolNo 2.
            Assert.Equal("N3 T2", nc[3]);
        }

        /// <summary>
        /// These values persist in the store across tests, so every drill/slot test calls this
        /// first.
        /// </summary>
        private static void Controller(int crcMode)
        {
            Phoenix.SetObject("ChangeTool.Type", 0);
            Phoenix.SetObject("Ch0.Tools", new List<Tool> { new Tool { ID = 0 }, new Tool { ID = 1 }, new Tool { ID = 2 }, new Tool { ID = 3 } });
            // Indexed by tool number: tool 2 has diameter 6 (radius 3), tool 3 diameter 10 (radius
            // 5).
            Phoenix.SetObject("Ch0.CutterCompensations", new CompTable { Compensations = new List<Comp> { new Comp(), new Comp { Diameter = 8 }, new Comp { Diameter = 6 }, new Comp { Diameter = 10 } } });
            Phoenix.SetObject("Ch0.WorkCoor.CurrentCoor.OffsetEx", new double[] { 0, 0, 0 });
            Phoenix.SetObject("Ch0.WorkCoor.PublicOffsetEx", new double[] { 0, 0, 0 });
            Phoenix.SetObject("Ch0.Axes", new List<AxisLimit> { new AxisLimit(), new AxisLimit { ActiveUpperLimit = 2000 } });
            var s = new Dictionary<string, object>
            {
                ["MaterialThickness"] = 18.0, ["WorkingMode"] = 0, ["DrillTolerance"] = 0.5, ["DrillOrder"] = 0, ["DrillHeight"] = 5.0,
                ["DrillOvercutDepth"] = 1.0, ["DrillRHeight"] = 2.0, ["DrillSpeed"] = 10.0, ["DrillSingleMaxDepth"] = 6.0, ["DrillWorkingDepth"] = 10.0,
                ["DrillGroupHeight"] = 100.0, ["SlotGroupHeight"] = 100.0, ["SlotProcessMethod"] = 0,
                ["SlotSafeHeight"] = 10.0, ["SlotSpeedZ"] = 5.0, ["SlotSpeed"] = 50.0, ["SlotSingleMaxDepth"] = 5.0, ["SlotWorkingStartPoint"] = 0,
                ["SlotWorkingDirection"] = true, ["SlotCrcMode"] = crcMode, ["SlotCutMethod"] = 0, ["SlotCutDiagonalDistance"] = 5.0, ["SlotToolNo"] = 2,
                ["SlotMaxWorkingDepthZ3"] = 0.0, ["SinkSlotWorkingDepth"] = 4.0, ["SinkSlotWorkingOverlapDistance"] = 1.0, ["SinkSlotToolNo"] = 3, ["SinkSlotProcessingMethod"] = 0,
            };
            foreach (var kv in s) Phoenix.SetObject("SolidW." + kv.Key, kv.Value);
            var layer = new LayerParam();
            // Every LayerParam property needs a key in s, or the lookup throws
            // KeyNotFoundException; ChangeType turns, say, the int 0 into a double.
            foreach (var pi in typeof(LayerParam).GetProperties()) pi.SetValue(layer, Convert.ChangeType(s[pi.Name], pi.PropertyType));
            Phoenix.SetObject("LayerParams", new List<LayerParam> { layer });
            Phoenix.SetObject("MatrixLayer.LayerParams", new List<LayerParam> { layer });
        }

        private IxneNia DrillSlotMap(params CFeature[] slots)
        {
            var map = new IxneNia();
            var hole = new CFeature { Shape = new CCircle { Center = new Vector3(30, 40, 0), Radius = 4 } };
            var sink = Line(300, 100, 330, 100, 330, 130, 300, 130, 300, 100);
            map.AddFeatures(new[] { hole, sink }.Concat(slots));
            foreach (var kv in CutParams()) map.ProcessParams[kv.Key] = kv.Value;
            map.ProcessParams["Drill"] = new List<CFeature> { hole };
            map.ProcessParams["Slot"] = slots.ToList();
            map.ProcessParams["SinkSlot"] = new List<CFeature> { sink };
            map.ProcessParams["D73"] = 0.0;
            map.CurFileName = System.IO.Path.Combine(dir, "ds.nc");
            return map;
        }

        private string[] DrillSlot(Func<IxneNia, SolidWoodNcGenerator> make, params CFeature[] slots)
        {
            var map = DrillSlotMap(slots);
            string msg = null;
            Assert.True(make(map).GenDrillSlotNc(map, ref msg), msg);
            return ReadNc(map.CurFileName);
        }

        // Job 7 (base machine): hole by G83, the sink slot cleared ring by ring, the through slot in depth passes, then the cutting program.
        [Fact]
        public void DrillSlotProgramDrillsClearsAndCutsThrough()
        {
            Controller(0);
            var nc = DrillSlot(m => new SolidWoodNcGenerator(m), Line(100, 100, 200, 100, 200, 150, 100, 150, 100, 100));
            // R20 = thickness 18 + DrillRHeight 2; F600 is 60 times DrillSpeed 10.
            Assert.Contains("N11 G83 X30 Y40 Z17 R20 Q6 F600 K1", nc);
            int sink = Array.IndexOf(nc, "// SinkSlot_T3_1_1");
            // Z28 = 18 + SlotSafeHeight 10, Z14 = 18 − SinkSlotWorkingDepth 4; X305 Y105 is the
            // corner (300,100) inset by radius 5; F300 and F3000 are 60 times SlotSpeedZ 5 and
            // SlotSpeed 50.
            Assert.Equal(new[] { "G00 Z28", "G00 X305 Y105", "G01 Z14 F300", "G01 X325 Y105 F3000" }, nc.Skip(sink + 1).Take(4).Select(l => l.Substring(l.IndexOf(' ') + 1)));
            // 314 = 305 + (diameter 10 − overlap 1).
            Assert.Contains(nc, l => l.EndsWith("G01 X314 Y114 F3000"));          // second ring, one diameter less the overlap further in
            int slot = Array.IndexOf(nc, "// Slot_T2_1");
            // 103 = 100 + radius 3 of tool 2.
            Assert.EndsWith("G00 X103 Y103", nc[slot + 2]);                        // compensation mode 0: inside, by the tool radius
            // From thickness 18 down by SlotSingleMaxDepth 5 per pass: 13, 8, 3, then the last
            // pass stops at 0.
            Assert.Equal(new[] { "Z13", "Z8", "Z3", "Z0" }, nc.Skip(slot).Where(l => l.Contains(" G01 Z")).Select(l => l.Split(' ')[2]));
            Assert.Contains(nc, l => l.EndsWith("M209"));
            Assert.Equal(new[] { "M207", "M30" }, nc.Skip(nc.Length - 2).Select(l => l.Split(' ')[1]));
        }

        // Job 7 per machine: each writes its own axis words for the hole.
        [Theory]
        [InlineData("MelraNex14Axis", "G00 X30 Y40 W40 ")]
        [InlineData("MelraNex13Axis", "G00 X30 Y40 ")]
        [InlineData("MelraNexDrillSlot", "G00 X1=30 Y40 W40 ")]
        [InlineData("ObleDex", "G83 X30 Y40 V40 Z-1 R20 Q6 F600 K1")]
        [InlineData("X1X2YZ_MultiLayer", "G83 X30 Y40 Z7 R20 Q6 F600 K1")]
        public void DrillSlotPerMachine(string machine, string holeLine)
        {
            Controller(0);
            // The type is found by name; a renamed class gives null here and CreateInstance
            // throws.
            Func<IxneNia, SolidWoodNcGenerator> make = m => (SolidWoodNcGenerator)Activator.CreateInstance(typeof(NcCode).Assembly.GetType("netG.SolidWoodNc" + machine), m);
            var nc = DrillSlot(make, Line(100, 100, 200, 100, 200, 150, 100, 150, 100, 100));
            // Compared whole after the N word, trailing space included.
            Assert.Contains(nc, l => l.Substring(l.IndexOf(' ') + 1) == holeLine);
            Assert.Equal("M30", nc.Last().Split(' ')[1]);
        }

        // Compensation follows 028 (0 left, 1 right, taken on the counter-clockwise contour): mode 2 cuts an outline outside and a contour nested in it inside.
        [Fact]
        public void SlotCompensationMode2CutsOutlineOutsideAndNestedContourInside()
        {
            Controller(2);
            var nc = DrillSlot(m => new SolidWoodNcGenerator(m),
                Line(100, 100, 200, 100, 200, 150, 100, 150, 100, 100), Line(120, 110, 140, 110, 140, 130, 120, 130, 120, 110));
            // 97 = 100 − radius 3 (outside); 123 = 120 + 3 (inside).
            Assert.Contains(nc, l => l.EndsWith("G00 X97 Y97"));
            Assert.Contains(nc, l => l.EndsWith("G00 X123 Y113"));
            Controller(1);
            nc = DrillSlot(m => new SolidWoodNcGenerator(m), Line(100, 100, 200, 100, 200, 150, 100, 150, 100, 100), Line(120, 110, 140, 110, 140, 130, 120, 130, 120, 110));
            Assert.Contains(nc, l => l.EndsWith("G00 X97 Y97"));
            // Mode 1 puts the nested contour outside as well: 117 = 120 − 3.
            Assert.Contains(nc, l => l.EndsWith("G00 X117 Y107"));
        }

        // Job 8: the line helpers format to four places, the file helper writes <name>.nc beside the given path.
        [Fact]
        public void LineHelpersAndNcFileWriter()
        {
            var sb = new StringBuilder();
            NcCode.LinearMoveXUFeed(12.34567, 5, 150, 7, ref sb);
            NcCode.RapidMoveX(-3, 8, ref sb);
            string msg = null;
            Assert.True(NcFileHelper.WriteNcFile(System.IO.Path.Combine(dir, "prog.txt"), sb, ref msg), msg);
            // The .txt extension is replaced by .nc; 12.34567 rounds to 12.3457, and each call
            // writes the N number it is given.
            Assert.Equal(new[] { "N7 G01 X12.3457 U5.0000 F150.0000", "N8 G00 X-3.0000" }, File.ReadAllLines(System.IO.Path.Combine(dir, "prog.nc")));
            Assert.EndsWith("prog.nc", msg);
        }

        // Job 8: a move crossing the active upper limit is split at the limit, with M218 between and W carrying Y beyond it.
        [Fact]
        public void MoveAcrossTheUpperLimitIsSplitWithM218()
        {
            var sb = new StringBuilder();
            int no = 1;
            double x = 0, y = 0;
            SolidWoodRightDownOriginNc.NcCodeXYWithW("G01", 100, 100, 200, "F600", "X", "W", ref sb, ref no, ref x, ref y);
            Assert.Equal(new[] { "N1 G01 X50 Y99.9999 W99.9999 F600", "N2 M218", "N3 G01 X100 W200 F600" }, sb.ToString().Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
            // Three lines were written from N1, so no ends at 4.
            Assert.Equal(4, no);
        }
        // Job 4: a slow range replaces the whole feed word, even when the approach feed's digits begin the cutting feed's.
        [Fact]
        public void SlowLayerReplacesTheWholeFeedWord()
        {
            var p = CutParams();
            p["G01Speed"] = 8000.0;
            p["SlowLayerSpeed"] = 500.0;
            p["IsEnableSlowLayer"] = true;
            p["SlowLayerPoints"] = new List<List<Vector3>> { new List<Vector3> { new Vector3(0, 10, 0), new Vector3(50, 12, 0) } };
            string msg = null;
            var sb = new StringBuilder();
            int no = 0;
            var nc = Run(path => new SolidWoodRightDownOriginNc().GenNc(p, path, ref msg, ref sb, ref no));
            // F8000 begins with the approach feed's digits 800; the slow points (0,10) to (50,12)
            // must get F500, not F5000.
            Assert.Contains("N8 G01 X50 Y12 F500", nc);
            Assert.Contains("N9 G01 X100 Y10 F8000", nc);
        }

        // Jobs 5 and 6: a piece at the bottom taller than the layer height gets a layer instead of hanging the layering loop.
        [Fact]
        public void TallPieceAtTheBottomDoesNotHangTheLayering()
        {
            foreach (bool countertop in new[] { false, true })
            {
                var p = CutParams();
                // 300 high, over the PieceLayerHeight of 200.
                var tall = (CPolyline)Line(100, 300, 0, 300, 0, 0, 100, 0, 100, 300).Shape;
                var small = (CPolyline)Line(300, 50, 200, 50, 200, 10, 300, 10, 300, 50).Shape;
                small.GenID = 1;
                p["WorkpieceAuto"] = new List<CPolyline> { tall, small };
                p["PieceLayerHeight"] = 200.0;
                p["PlateLength"] = 1000.0;
                p["AntiClockWise"] = false;
                p["AutoPause"] = false;
                p["SlowLayerSpeed"] = 500.0;
                string msg = null;
                var sb = new StringBuilder();
                int no = 0;
                // Run on a task with a 10 s wait, so a hang fails the test instead of stalling the
                // run.
                var gen = System.Threading.Tasks.Task.Run(() => Run(path => countertop ? SingleCountertopNcGenerator.GenSinglePieceNc(p, path, ref msg)
                    : SolidWoodSinglePieceAutoPathNc.GenNc(p, path, ref msg, ref sb, ref no)));
                Assert.True(gen.Wait(10000), "layering hangs");
                Assert.Equal(new[] { "// PieceNo:1_1", "// PieceNo:1_2" }, gen.Result.Where(l => l.StartsWith("// PieceNo:")));
            }
        }

        // Job 7 (MelraNex 14 axis): when the depth to drill equals one pass, the hole still gets that pass.
        [Fact]
        public void MelraNex14AxisDrillsAHoleOfExactlyOnePass()
        {
            Controller(0);
            Phoenix.SetObject("SolidW.DrillRHeight", 8.0);                      // R 26 down to 8 is 18, one pass of the 18 thickness
            var nc = DrillSlot(m => new SolidWoodNcMelraNex14Axis(m), Line(100, 100, 200, 100, 200, 150, 100, 150, 100, 100));
            int r = Array.FindIndex(nc, l => l.EndsWith("G00 Z1=26 Z2=-8"));
            // R26 down to Z1=8 is exactly one 18 pass.
            Assert.EndsWith("G01 Z1=8 Z2=-10 F600", nc[r + 1]);
        }
        // Jobs 2, 3 and 8 on a comma-decimal culture: coordinates and feeds are still written with a period.
        [Fact]
        public void NcKeepsThePeriodOnACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma. The culture belongs to the thread, so it is
            // restored in finally.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var sb = new StringBuilder();
                NcCode.LinearMoveXUFeed(12.5, 5, 150, 7, ref sb);
                Assert.Equal("N7 G01 X12.5000 U5.0000 F150.0000", sb.ToString().TrimEnd());
                var map = PlaneMap();
                // A fractional feed, so the decimal separator shows up in the output.
                map.ProcessParams["PlateApproachingSpeed"] = 800.5;
                map.ProcessParams["Z1CoordinatesString"] = "5";
                map.ProcessParams["Z2CoordinatesString"] = "1";
                string msg = null;
                var xy = Run(p => new SolidWoodNcXY().GenPolylinePointsNc(map, new List<CFeature> { Line(0, 10.5, 100, 10.5) }, new List<CFeature> { Line(100, 10.5, 0, 10.5) }, p, ref msg));
                Assert.Contains("N6 G01 X0.0000 Y10.5000 F800.5", xy);
                var dz = Run(p => new CSolidWoodDoubleZNc().GenPolylinePointsNc(map, new List<CFeature> { Line(0, 10.5, 100, 10.5) }, new List<CFeature> { Line(100, 10.5, 0, 10.5) },
                    new List<Vector3> { new Vector3(0, 10.5, 0) }, new List<Vector3> { new Vector3(100, 10.5, 0) }, p, ref msg));
                Assert.DoesNotContain(xy.Concat(dz), l => l.Contains(","));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
        // Job 1 with end flat: after a closed last layer the flat runs past the layer's right end.
        [Fact]
        public void EndFlatAfterAClosedLayerRunsPastItsRightEnd()
        {
            var map = PlaneMap();
            map.ProcessParams["IsEnableEndFlat"] = true;
            // A closed layer that returns to its start at (0,10).
            var downs = new List<List<SSWVector>> { SPath(0, 0, 0, 10, 50, 12, 100, 10, 50, 5, 0, 10) };
            var ups = new List<List<SSWVector>> { SPath(0, 0, 100, 10, 50, 20, 0, 10) };
            string msg = null;
            var u90 = Run(p => new SolidWoodNc().GenPolylinePointsNcU90(map, downs, ups, p, ref msg));
            // X106 = right end 100 + RightSaftyDis 6, on the line before the last.
            Assert.EndsWith("G01 X106.0000 F3000", u90[u90.Length - 2]);
            var single = Run(p => new SolidWoodNc().GenPolylinePointsNcSingleLineU90OneDir(map, downs, ups, p, ref msg));
            Assert.EndsWith("G01 X106.0000 F3000", single[single.Length - 2]);
        }
        // Job 7: a first hole on a hidden layer is skipped; the holes on visible layers are still drilled.
        [Fact]
        public void HoleOnAHiddenLayerIsSkippedAndTheOthersDrilled()
        {
            Controller(0);
            var map = DrillSlotMap(Line(100, 100, 200, 100, 200, 150, 100, 150, 100, 100));
            map.EnsureLayer(1).IsVisible = false;
            ((List<CFeature>)map.ProcessParams["Drill"]).Insert(0, new CFeature { Shape = new CCircle { Center = new Vector3(60, 40, 0), Radius = 3, LayerIndex = 1 } });
            string msg = null;
            Assert.True(new SolidWoodNcGenerator(map).GenDrillSlotNc(map, ref msg), msg);
            var nc = ReadNc(map.CurFileName);
            Assert.Contains(nc, l => l.EndsWith(" G83 X30 Y40 Z17 R20 Q6 F600 K1"));
            Assert.DoesNotContain(nc, l => l.Contains("X60 Y40"));
        }
        // Job 7: a slot no wider than its tool gives no path; it is skipped and the rest of the program is still written.
        [Fact]
        public void SlotWithNoPathIsSkipped()
        {
            Controller(0);
            // The slot is 6 high, the same as tool 2's diameter.
            var nc = DrillSlot(m => new SolidWoodNcGenerator(m), Line(100, 100, 200, 100, 200, 106, 100, 106, 100, 100));
            Assert.Contains(nc, l => l.EndsWith(" G83 X30 Y40 Z17 R20 Q6 F600 K1"));
            Assert.DoesNotContain(nc, l => l.StartsWith("// Slot_"));
            Assert.Equal("M30", nc.Last().Split(' ')[1]);
        }
    }

    public class Tool { public int ID { get; set; } public double[] Offset { get; set; } = new double[3]; }
    public class Comp { public double Diameter { get; set; } }
    public class CompTable { public List<Comp> Compensations { get; set; } public int Count => Compensations.Count; }
    public class AxisLimit { public double ActiveUpperLimit { get; set; } }

    /// <summary>
    /// Property names must match keys in Controller's dictionary, since they are filled by name.
    /// </summary>
    public class LayerParam
    {
        public double DrillTolerance { get; set; } public int DrillOrder { get; set; } public double DrillHeight { get; set; } public double DrillSpeed { get; set; }
        public double DrillOvercutDepth { get; set; } public double DrillRHeight { get; set; } public double DrillSingleMaxDepth { get; set; } public double DrillWorkingDepth { get; set; }
        public double SlotSafeHeight { get; set; } public double SlotSpeedZ { get; set; } public double SlotSpeed { get; set; } public double SlotSingleMaxDepth { get; set; }
        public int SlotWorkingStartPoint { get; set; } public bool SlotWorkingDirection { get; set; } public int SlotToolNo { get; set; }
        public double SinkSlotWorkingDepth { get; set; } public double SinkSlotWorkingOverlapDistance { get; set; } public int SinkSlotToolNo { get; set; }
    }
}
