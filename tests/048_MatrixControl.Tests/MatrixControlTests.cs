using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using MatrixControl;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netMap;
using Obledex.Phoenix.Framework;
using Xunit;

namespace MatrixControlTests
{
    // The control (MatrixBoxSolidWood) is a WPF UserControl: its constructor builds the WPF tree, which can't be made under
    // Mono. The tests make it without the constructor, give it what the constructor and OnInitialized give (the map, the
    // field initialisers' values), and then set its properties as the host does; WPF types load from the run-time stand-in.
    public class MatrixControlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "matrix-" + Guid.NewGuid().ToString("N")) + "/";

        public MatrixControlTests()
        {
            Directory.CreateDirectory(dir);
            var solidW = new Dictionary<string, object>
            {
                ["MachiningType"] = MachiningType.SolidWoodSeg, ["WorkingMode"] = 0, ["SWGenNcAlgoType"] = 0,
                ["OriginalXPosDir"] = 0, ["Polyline2Circle"] = false, ["PlateCurUPos"] = 0.0, ["PlateSignUPos"] = 0.0,
                ["CutToolNo"] = 2, ["LeftCutDirection"] = true, ["IsUseW"] = false, ["IsUseU"] = false, ["ToolRadius"] = 2.0,
                ["LeftSaftyDis"] = 5.0, ["RightSaftyDis"] = 6.0, ["G01Speed"] = 3000.0, ["PlateApproachingSpeed"] = 800.0,
                ["PlateApproachingXSpeed"] = 5000.0, ["PlateApproachingYSpeed"] = 4000.0, ["SlowLayerSpeed"] = 500.0,
                ["IsEnableSlowLayer"] = false, ["IsEnableEndFlat"] = false, ["ActiveUpperLimitY"] = 1000.0,
                ["SolidWoodLeftX"] = 0.0, ["SolidWoodRightX"] = 1000.0, ["LeftRightSaftyDis"] = 5.0, ["AnchorPointU"] = 0.0,
                ["Z1CoordinatesString"] = "40,30", ["Z2CoordinatesString"] = "-10,-20",
            };
            foreach (var kv in solidW)
                Phoenix.SetObject("SolidW." + kv.Key, kv.Value);
            Phoenix.SetObject("LineNoDropDown.LineNoStres", null);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static MatrixBoxSolidWood NewControl(string filesPath, string customer)
        {
            var control = (MatrixBoxSolidWood)FormatterServices.GetUninitializedObject(typeof(MatrixBoxSolidWood));
            Set(control, "pelviToCtrl", new IxneNia());
            Set(control, "defaultTskName", "Default.tsk");
            Set(control, "saveNcMsg", string.Empty);
            Set(control, "HistoryUPos", new List<double>());
            control.FilesPath = filesPath;
            control.CustomerName = customer;
            return control;
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        // A 300 x 100 board drawn 40 right of and 20 above the origin, as a closed light-weight polyline on layer 0.
        private string WriteBoardDxf()
        {
            var doc = new DxfDocument();
            doc.Entities.Add(new LwPolyline(new List<LwPolylineVertex>
            {
                new LwPolylineVertex(40, 20), new LwPolylineVertex(340, 20), new LwPolylineVertex(340, 120), new LwPolylineVertex(40, 120)
            }, true));
            string path = dir + "board.dxf";
            Assert.True(doc.Save(path));
            return path;
        }

        // Jobs 2, 3 and 8: the DXF imported through the control is the drawing SaveNc turns into an NC program (a lower pass
        // from the left end to the right end, the return pass over the top), and its name is kept in the task file.
        [Fact]
        public void ImportedDxfBecomesNcProgram()
        {
            var control = NewControl(dir, "WelleTia");
            string dxf = WriteBoardDxf();
            control.ImportDxfFullFileName = dxf;

            var map = Get<IxneNia>(control, "pelviToCtrl");
            Assert.Single(map.Features);
            Assert.Equal(100.0, (double)map.ProcessParams["PlateLength"], 6);
            Assert.Equal(300.0, (double)map.ProcessParams["PlateWidth"], 6);
            string tsk = "", msg = "";
            Assert.True(new CSWTaskHelper().ReadTsk(dir + "Default.tsk", ref tsk, ref msg), msg);
            Assert.Equal(dxf, tsk);

            control.SaveNc = true;
            Assert.True(control.SaveNcSuccess, control.SaveNcMsg);
            Assert.Equal(dir + "board.nc", control.SaveNcFileName);
            var lines = File.ReadAllLines(control.SaveNcFileName);
            Assert.Equal(new[] { "1_1", "1_2" }, (List<string>)map.ProcessParams["LineNoes"]);
            // the lower pass: to the left safe position (5 left of the board), M201, in at the approach speed, along the bottom
            int pass1 = Array.IndexOf(lines, "// 1LineNo:1_1");
            Assert.True(pass1 > 0, string.Join("\n", lines));
            Assert.EndsWith(" G01 X35.0000 F5000.0000", lines[pass1 + 2]);
            Assert.EndsWith(" M201", lines[pass1 + 4]);
            Assert.EndsWith(" G01 X40 Y20 F800", lines[pass1 + 5]);
            Assert.EndsWith(" G01 X340 Y20 F3000", lines[pass1 + 6]);
            // the return pass from the right end over the top back to the start, then the end of the program
            int pass2 = Array.IndexOf(lines, "// 1LineNo:1_2");
            Assert.Equal(new[] { "M201", "G01 X340 Y20 F800", "G01 X340 Y120 F3000", "G01 X40 Y120", "G01 X40 Y20" },
                lines.Skip(pass2 + 1).Take(5).Select(l => l.Substring(l.IndexOf(' ') + 1)));
            Assert.EndsWith(" M202", lines[lines.Length - 3]);
            Assert.EndsWith(" M30", lines[lines.Length - 1]);
        }

        // Job 3: with a raw-features layer (99) in the drawing, the layer-0 lines that carry sort number 0 are grouped first
        // (lead-in, board, lead-out in shape order make one entry, each turned into a polyline), then the program is written.
        [Fact]
        public void SortedLinesAreGroupedBeforeTheNcProgram()
        {
            var control = NewControl(dir, "WelleTia");
            control.ImportDxfFullFileName = WriteBoardDxf();
            var map = Get<IxneNia>(control, "pelviToCtrl");
            var board = (CLwPolyLine)map.Features[0].Shape;
            board.GenID = 2;
            board.LineSortNo = "0";
            map.AddFeature(Line(1, "0", 0, 0, 20, 40, 20));
            map.AddFeature(Line(3, "0", 0, 340, 20, 380, 20));
            map.AddFeature(Line(4, null, CSolidWood.RawFeaturesLayerIndex, 40, 20, 340, 20));

            control.SaveNc = true;
            Assert.True(control.SaveNcSuccess, control.SaveNcMsg);
            Assert.True(File.Exists(control.SaveNcFileName));
            var entry = Assert.Single(Assert.Single((List<List<AutoLineFeatrue>>)map.ProcessParams["MachingSortFeature"]));
            Assert.Equal(2, entry.Polyline.ShapeIndex);
            Assert.Equal(new Vector3(40, 20, 0), entry.InLines.Last());
            Assert.Equal(new Vector3(380, 20, 0), entry.OutLines.Last());
        }

        // Job 3: a sort number held by a single line makes an empty group, and a circle on layer 0 (no sort number) is left
        // out of the sorted region; the grouping and the line matching after it go through.
        [Fact]
        public void ALoneSortedLineAndACircleDoNotStopTheGrouping()
        {
            var control = NewControl(dir, "WelleTia");
            control.ImportDxfFullFileName = WriteBoardDxf();
            var map = Get<IxneNia>(control, "pelviToCtrl");
            var board = (CLwPolyLine)map.Features[0].Shape;
            board.GenID = 2;
            board.LineSortNo = "0";
            map.AddFeature(Line(1, "0", 0, 0, 20, 40, 20));
            map.AddFeature(Line(3, "0", 0, 340, 20, 380, 20));
            map.AddFeature(Line(5, "1", 0, 100, 20, 100, 120));
            map.AddFeature(new CFeature { Shape = new CCircle { GenID = 6, LayerIndex = 0, Center = new Vector3(500, 300, 0), Radius = 10, Normal = Vector3.UnitZ } });
            map.AddFeature(Line(4, null, CSolidWood.RawFeaturesLayerIndex, 40, 20, 340, 20));

            control.SaveNc = true;
            var groups = (List<List<AutoLineFeatrue>>)map.ProcessParams["MachingSortFeature"];
            Assert.Equal(2, groups.Count);
            Assert.Equal(2, Assert.Single(groups[0]).Polyline.ShapeIndex);
            Assert.Empty(groups[1]);
            Assert.True(control.SaveNcSuccess, control.SaveNcMsg);
        }

        // Job 3 for the double-Z (RalriRex), default (RenteRel) and XY (GenTwoAxes) customers: a 500 x 80 board on a tool path
        // layer with a cutting line across it goes through the solid-wood transfer, and each generator cuts the lower side left
        // to right and comes back over the top (double Z: once for each Z1/Z2 pair).
        [Theory]
        [InlineData("RenteRel", "G42 D1|G01 X0.0000 Y0.0000 F800|G01 X500.0000 Y0.0000 F3000|G40|G01 X506.0000 Y0.0000|G42 D1|G01 X500.0000 Y0.0000 F800|G01 X500.0000 Y80.0000 F3000|G01 X0.0000 Y80.0000|G01 X0.0000 Y0.0000|G40")]
        [InlineData("GenTwoAxes", "G42 D2|G01 X0.0000 Y0.0000 F800|G01 X500.0000 Y0.0000 F3000|G40|G01 X506.0000 Y0.0000|G42 D2|G01 X500.0000 Y0.0000 F800|G01 X500.0000 Y80.0000 F3000|G01 X0.0000 Y80.0000|G01 X0.0000 Y0.0000|G40")]
        [InlineData("RalriRex", "G90 G01 Z1=40 Z2=-10|G90 G01 X-5 Y0|G01 X0 Y0|G01 X500 Y0|G01 X495 Y0|G01 X500 Y0|G01 X500 Y80|G01 X0 Y80|G01 X0 Y0|G01 X-5 Y0|G53 G90 G01 Z2=-20|G90 G01 Z1=30|G90 G01 X-5 Y0|G01 X0 Y0")]
        public void TransferredBoardBecomesNcProgramForEveryCustomer(string customer, string cut)
        {
            var doc = new DxfDocument();
            doc.Entities.Add(new LwPolyline(new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(500, 0), new LwPolylineVertex(500, 80), new LwPolylineVertex(0, 80)
            }, true) { Layer = new netDxf.Tables.Layer("ToolPath&LeftToRight") });
            doc.Entities.Add(new Line(new Vector3(-20, 40, 0), new Vector3(520, 40, 0)) { Layer = new netDxf.Tables.Layer("SWCuttingLine") });
            Assert.True(doc.Save(dir + "board.dxf"));
            var control = NewControl(dir, customer);
            control.ImportDxfFullFileName = dir + "board.dxf";

            control.SaveNc = true;
            Assert.True(control.SaveNcSuccess, control.SaveNcMsg);
            Assert.Equal(dir + "board.nc", control.SaveNcFileName);
            var lines = File.ReadAllLines(control.SaveNcFileName).Select(l => l.Substring(l.IndexOf(' ') + 1)).ToList();
            Assert.Contains(cut, string.Join("|", lines));
            Assert.Equal("M30", lines.Last());
        }

        private static CFeature Line(int id, string sortNo, int layer, double x0, double y0, double x1, double y1)
        {
            return new CFeature { Shape = new CLwPolyLine { GenID = id, LineSortNo = sortNo, LayerIndex = layer, Points = new List<Vector3> { new Vector3(x0, y0, 0), new Vector3(x1, y1, 0) },
                LwVertex = new List<LwPolylineVertex> { new LwPolylineVertex(x0, y0), new LwPolylineVertex(x1, y1) } } };
        }

        // Job 2: the drawing exports as DXF into a folder made for it, each outline with its vertices.
        [Fact]
        public void ExportWritesTheDrawing()
        {
            var control = NewControl(dir, "WelleTia");
            control.ImportDxfFullFileName = WriteBoardDxf();
            control.ExportDxfFullFileName = dir + "out/copy.dxf";

            var outline = Assert.IsType<LwPolyline>(Assert.Single(DxfDocument.Load(dir + "out/copy.dxf").Entities));
            Assert.True(outline.IsClosed);
            Assert.Equal(new[] { "40,20", "340,20", "340,120", "40,120" }, outline.Vertexes.Select(v => v.Position.X + "," + v.Position.Y));
        }

        // Job 6: the control's map commands reach the map: a view by name (a bad name falls back to the top view), and undo
        // and redo of a mirror made on the map.
        [Fact]
        public void MapCommandsReachTheMap()
        {
            var control = NewControl(dir, "WelleTia");
            control.ImportDxfFullFileName = WriteBoardDxf();
            var map = Get<IxneNia>(control, "pelviToCtrl");
            control.CurViewMode = "vmFRONT";
            Assert.Equal(netMapModel.ViewModeFlags.vmFRONT, map.CurViewMode);
            control.CurViewMode = "nonsense";
            Assert.Equal(netMapModel.ViewModeFlags.vmTOP, map.CurViewMode);

            Func<double> firstY = () => map.Features[0].Shape.GetPoints().First().Y;
            map.MirrorFeatures(MirrorPlane.ZOX);
            Assert.Equal(120, firstY(), 6);
            control.Undo = true;
            Assert.Equal(20, firstY(), 6);
            control.Redo = true;
            Assert.Equal(120, firstY(), 6);
        }

        // Job 4: restarting from a line inside the return pass starts at that pass's line-number mark, at its X.
        [Fact]
        public void RestartFindsThePassOfTheLine()
        {
            var control = NewControl(dir, "WelleTia");
            control.ImportDxfFullFileName = WriteBoardDxf();
            control.SaveNc = true;
            Assert.True(control.SaveNcSuccess, control.SaveNcMsg);
            var lines = File.ReadAllLines(control.SaveNcFileName);
            int pass2 = Array.IndexOf(lines, "// 1LineNo:1_2");

            // the chosen line is the cut up the right end (N14 G01 X340 Y120)
            control.OpenNcFileName = control.SaveNcFileName;
            control.FindReStartNcNoByNcNo = pass2 + 3;
            Assert.Equal(pass2 + 1, control.ReStartNcNo);
            Assert.Equal(340.0, control.ReStartX);
        }

        // Jobs 1 and 8: Initial puts the files under the host's folder, reopens the drawing its task file names (zeroed), takes the
        // quadrant from the X origin direction and the lead-in/lead-out lengths from XML\SolidWoodParam.xml beside the host.
        [Fact]
        public void InitialSetsUpTheWorkspace()
        {
            Phoenix.SetObject("SolidW.OriginalXPosDir", 1);
            Phoenix.SetObject("Ch0", new Obledex.Phoenix.MotionControl.Channel.Channel("Ch0", 0));
            var control = NewControl("", "GenTwoAxes");
            foreach (var field in new[] { "tgbOSnap", "tgbOrtho", "tgbAutoTrack", "tgbDynamicAssist" })
                Set(control, field, new System.Windows.Controls.Primitives.ToggleButton());
            foreach (var field in new[] { "EndPoint", "MidPoint", "CentrePoint", "QuadrantPoint", "IntersectPoint", "FootPoint", "CutOffPoint", "ClosestPoint", "GravityPoint" })
                Set(control, "menuItem" + field, new System.Windows.Controls.MenuItem());
            string files = netCore.FileHelper.CurBaseParentPath() + "\\MatrixControl\\SolidWood\\";
            string filesRoot = Path.GetDirectoryName(Path.GetDirectoryName(files));
            bool hadFiles = Directory.Exists(filesRoot);
            // where Initial looks (under the test host on Mono the base folder has no trailing separator, so not always
            // the file shipped beside the host)
            string xml = AppDomain.CurrentDomain.BaseDirectory + @"XML\SolidWoodParam.xml";
            string xmlDir = Path.GetDirectoryName(xml);
            bool hadDir = Directory.Exists(xmlDir);
            string shipped = File.Exists(xml) ? File.ReadAllText(xml) : null;
            new CSolidWoodParamHelper().WriteSolidWoodParamXML(xml, new Dictionary<string, dynamic> { ["FeedingLen"] = 4f, ["RetreatingLen"] = 4f, ["MaxToolRadius"] = 6f });
            try
            {
                // the drawing of the last session, named in the workspace's task file, comes back
                string dxf = WriteBoardDxf(), msg = "";
                Directory.CreateDirectory(files);
                Assert.True(new CSWTaskHelper().WriteTsk(files + "Default.tsk", dxf, ref msg), msg);

                control.Initial = true;
                var map = Get<IxneNia>(control, "pelviToCtrl");
                Assert.Equal(dxf, map.CurFileName);
                Assert.Single(map.Features);
                // the import (X origin direction 1) moved the board so that its lower-right corner is on the origin
                Assert.Equal(new[] { new Vector3(-300, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 100, 0) }, map.Features[0].Points.Take(3));
                Assert.Equal(files, control.FilesPath);
                Assert.True(Directory.Exists(files));
                Assert.Equal(Quadrant.Second, map.CurQuadrant);
                Assert.Equal(6f, (float)map.ProcessParams["MaxToolRadius"]);
                Assert.Equal(1000.0, (double)map.ProcessParams["SolidWoodWidth"]);
            }
            finally
            {
                if (shipped != null)
                    File.WriteAllText(xml, shipped);
                else if (hadDir)
                    File.Delete(xml);
                else
                    Directory.Delete(xmlDir, true);
                Get<System.Windows.Threading.DispatcherTimer>(control, "timer")?.Stop();
                Phoenix.SetObject("SolidW.OriginalXPosDir", 0);
                if (!hadFiles && Directory.Exists(filesRoot))
                    Directory.Delete(filesRoot, true);
            }
        }

        // Job 5: each timer tick hands the channel's work position, the U coordinate and the U push to the map's track.
        [Fact]
        public void TimerTracksTheWorkPosition()
        {
            var ch0 = new Obledex.Phoenix.MotionControl.Channel.Channel("Ch0", 0,
                new[] { "X", "Y", "Z", "U" }.Select((name, i) => new Obledex.Phoenix.MotionControl.Core.Axis(name, i)).ToArray()) { Mode = "Auto" };
            double[] position = { 12.5, 30.0, -2.0, 7.0 };
            for (int i = 0; i < position.Length; i++)
                ch0.WorkCoor.Current.WorkCoor[i] = position[i];
            Phoenix.SetObject("Ch0", ch0);
            Phoenix.SetObject("SolidW.OnlyAutoTrace", true);
            var control = NewControl(dir, "WelleTia");
            control.ClearPushDis = true;
            control.UPushDis = 3;

            typeof(MatrixBoxSolidWood).GetMethod("Timer_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { null, EventArgs.Empty });
            var map = Get<IxneNia>(control, "pelviToCtrl");
            Assert.Equal(new Vector3(12.5, 30, -2), map.TrackCurPtV);
            Assert.Equal(7.0, map.TrackCurU);
            Assert.Equal(3.0, map.PushUDis);
        }

        // Job 7: "生成" in the double-Z dialog splits a 50 thick board in 5 layers between the two spindles, OK writes them.
        [Fact]
        public void DoubleZLayerDepths()
        {
            var dialog = (SWDoubleZSetting)FormatterServices.GetUninitializedObject(typeof(SWDoubleZSetting));
            // the named elements that the XAML builds, then the constructor
            Set(dialog, "stackPanelParam", new System.Windows.Controls.StackPanel());
            Set(dialog, "dataGridDoubleZPosition", new System.Windows.Controls.DataGrid());
            typeof(SWDoubleZSetting).GetConstructors()[0].Invoke(dialog, new object[] { 50.0, 5, "", "" });
            bool changed = false;
            dialog.SolidWoodDoubleZParamChanged += () => changed = true;

            Click(dialog, "BtnGenerateParam_Click");
            Assert.Equal(new[] { "40,-10", "30,-20", "15,-1" }, dialog.ZCoordinateDatas.Select(z => z.Z1Position + "," + z.Z2Position));
            Click(dialog, "BtnOK_Click");
            Assert.True(changed);
            Assert.Equal("40,30,15", dialog.Z1CoordinatesString);
            Assert.Equal("-10,-20,-1", dialog.Z2CoordinatesString);
        }

        // Job 7, one layer: Z1 cuts through while Z2 stays at its lift position (a machine coordinate), so OK takes the row.
        [Fact]
        public void DoubleZSingleLayerIsAccepted()
        {
            var dialog = (SWDoubleZSetting)FormatterServices.GetUninitializedObject(typeof(SWDoubleZSetting));
            Set(dialog, "stackPanelParam", new System.Windows.Controls.StackPanel());
            Set(dialog, "dataGridDoubleZPosition", new System.Windows.Controls.DataGrid());
            typeof(SWDoubleZSetting).GetConstructors()[0].Invoke(dialog, new object[] { 50.0, 1, "", "" });

            Click(dialog, "BtnGenerateParam_Click");
            Click(dialog, "BtnOK_Click");
            Assert.Equal("-5", dialog.Z1CoordinatesString);
            Assert.Equal("-1", dialog.Z2CoordinatesString);
        }

        private static void Click(object window, string handler)
        {
            window.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { null, null });
        }

        // Job 7: the layer count must be a single odd digit.
        [Fact]
        public void LayerCountMustBeOdd()
        {
            var rule = new ProcessLayerValidationRule();
            Assert.True(rule.Validate("5", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.Validate("4", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.Validate("11", CultureInfo.InvariantCulture).IsValid);
        }

        // Job 8: a task file holding anything but a string is refused, and the name comes back empty.
        [Fact]
        public void TaskFileWithAnotherTypeIsRefused()
        {
            var tsk = Path.Combine(dir, "Default.tsk");
            using (var fs = new FileStream(tsk, FileMode.Create))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(fs, new List<int> { 1 });

            string name = "old", msg = "";
            Assert.False(new CSWTaskHelper().ReadTsk(tsk, ref name, ref msg));
            Assert.Equal("", name);
            Assert.Contains("Unexpected type", msg);
        }

        // Job 9: the lead-in/lead-out parameters written from the process parameters are what Initial reads back.
        [Fact]
        public void SolidWoodParamFileRoundTrips()
        {
            var xml = Path.Combine(dir, "XML", "SolidWoodParam.xml");
            var processParams = new Dictionary<string, dynamic> { ["FeedingLen"] = 6.12345f, ["RetreatingLen"] = 3f, ["MaxToolRadius"] = 5.5f, ["Other"] = 1 };
            Assert.True(new CSolidWoodParamHelper().WriteSolidWoodParamXML(xml, processParams));

            float feed = 4, retreat = 4, radius = 4.5f;
            Assert.True(new CSolidWoodParamHelper().ReadSolidWoodParamXML(xml, ref feed, ref retreat, ref radius));
            Assert.Equal(6.123f, feed, 3);
            Assert.Equal(3f, retreat);
            Assert.Equal(5.5f, radius);
        }

        // Job 9: without the file, Initial keeps its defaults (4, 4, 4.5).
        [Fact]
        public void MissingSolidWoodParamFileKeepsDefaults()
        {
            float feed = 4, retreat = 4, radius = 4.5f;
            Assert.False(new CSolidWoodParamHelper().ReadSolidWoodParamXML(Path.Combine(dir, "none.xml"), ref feed, ref retreat, ref radius));
            Assert.Equal(new[] { 4f, 4f, 4.5f }, new[] { feed, retreat, radius });
        }
    }
}
