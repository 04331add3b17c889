/*
 * Tests for the order readers and writers in COrderHelper and CycReaderHelper. Each test builds an
 * order either in memory or in a uniquely named temp file, passes it through one reader, and
 * checks the panels, machinings or label holes it yields field by field against numbers worked out
 * from the input. The writer test loads the written file into an XmlDocument and hands that to the
 * matching reader, so writer and reader must agree on the format. Tests that need a station build
 * a fresh one. The two CYC tests also register the global App object before reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Web.Script.Serialization;
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netHole;
using netHole.OrderHelper;
using netHoleModel;
using netModel.netBmp;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetHoleOrderHelperTests
{
    public partial class OrderFileTests
    {
        /// <summary>
        /// A fresh station with an empty settings dictionary on every call, so a reader sees
        /// default process parameters and nothing set in another test.
        /// </summary>
        static GlobalProcessParamUtil Station()
        {
            return new GlobalProcessParamUtil(1, new Dictionary<string, object>());
        }

        /// <summary>
        /// The Guid in N format (32 hex digits, no hyphens) keeps parallel tests off each other's
        /// files; ext sets the extension, .xml, .cyc or .anc here.
        /// </summary>
        static string TempFile(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "order-" + Guid.NewGuid().ToString("N") + ext);
        }

        // Jobs 3 and 1: a panel written by WriteObledexXml reads back through the ObleDex reader
        // with the same holes and slot (type, face, position, size).
        [Fact]
        public void WriteObledexXml_ReadsBackWithSameHolesAndSlot()
        {
            // Grain H is set so the round trip can show the grain survives the write.
            var panel = new CBasePanel { PID = "P01", Name = "Side", Length = 600, Width = 400, Thickness = 18, Grain = GrainTypeFlags.H };
            panel.Vertexes.Add(new LwPolylineVertex(0, 0));
            panel.Vertexes.Add(new LwPolylineVertex(600, 0));
            panel.Vertexes.Add(new LwPolylineVertex(600, 400));
            panel.Vertexes.Add(new LwPolylineVertex(0, 400));
            // A top hole sits at Z 18, the top surface; the Left hole below it lies at X 0 and
            // mid-thickness Z 9, drilled 30 into the edge.
            panel.Holes.Add(new CBaseHole { CenterPoint = new Vector3(50, 60, 18), Diameter = 5, Depth = 12, OperatePlane = OperatePlaneFlags.Up });
            panel.Holes.Add(new CBaseHole { CenterPoint = new Vector3(0, 100, 9), Diameter = 8, Depth = 30, OperatePlane = OperatePlaneFlags.Left });
            panel.Slots.Add(new CBaseSlot { StartPoint = new Vector3(20, 380, 18), EndPoint = new Vector3(580, 380, 18), Width = 6, Depth = 8, OperatePlane = OperatePlaneFlags.Up });

            string file = TempFile(".xml");
            // The writer reports success with true; the test needs the file on disk to go on.
            Assert.True(COrderHelper.WriteObledexXml(file, new List<CBasePanel> { panel }, Station()));
            var xml = new XmlDocument();
            xml.Load(file);
            // Deleting right after Load is fine because the reader only receives the in-memory
            // XmlDocument, never the path.
            File.Delete(file);

            List<CPanel> panels = COrderHelper.GetPanelsFromObleDexXml(xml, Station());
            CPanel read = Assert.Single(panels);
            Assert.Equal("P01", read.PID);
            Assert.Equal(600, read.Length);
            Assert.Equal(400, read.Width);
            Assert.Equal(18, read.Thickness);
            Assert.Equal(GrainTypeFlags.H, read.Grain);
            // Two holes plus one slot make three; the lookups below pick holes by their distinct
            // diameters and the slot by Type 4, so their order in the file does not matter.
            Assert.Equal(3, read.Machines.Count);

            CMachining top = read.Machines.Single(m => m.Diameter == 5);
            Assert.Equal((ushort)OperatePlaneFlags.Up, top.Face);
            Assert.Equal(50, top.X); Assert.Equal(60, top.Y); Assert.Equal(12, top.Depth);
            CMachining side = read.Machines.Single(m => m.Diameter == 8);
            Assert.Equal((ushort)OperatePlaneFlags.Left, side.Face);
            Assert.Equal(0, side.X); Assert.Equal(100, side.Y); Assert.Equal(9, side.Z); Assert.Equal(30, side.Depth);
            CMachining slot = read.Machines.Single(m => m.Type == 4);
            Assert.Equal((ushort)OperatePlaneFlags.Up, slot.Face);
            // Start, end, width and depth of the slot are packed into one array so a single
            // assertion compares all six.
            Assert.Equal(new[] { 20d, 380, 580, 380, 6, 8 }, new[] { slot.X, slot.Y, slot.EndX, slot.EndY, slot.Width, slot.Depth });
        }
    
        // Job 1 (a vendor format): a WeiLun order file gives panels with outline, edge banding and
        // machinings; a drilling without Z on face 5 takes the panel thickness.
        [Fact]
        public void GetPanelsFromWeiLunXml_ReadsOutlineEdgesAndMachinings()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<Root><Project><Panels><Panel ID=\"W1\" Name=\"Door\" Width=\"400\" Length=\"700\" Thickness=\"18\" Material=\"MDF\">" +
                "<Outline><Point X=\"0\" Y=\"0\"/><Point X=\"700\" Y=\"0\"/><Point X=\"700\" Y=\"400\"/><Point X=\"0\" Y=\"400\"/></Outline>" +
                "<EdgeGroup><Edge Face=\"1\" Thickness=\"1\"/><Edge Face=\"2\" Thickness=\"2\"/><Edge Face=\"3\" Thickness=\"0.5\"/><Edge Face=\"4\" Thickness=\"0.8\"/></EdgeGroup>" +
                "<Machines><Machining ID=\"h1\" Type=\"2\" IsGenCode=\"2\" Face=\"5\" X=\"35\" Y=\"100\" Depth=\"12\" Diameter=\"35\"/>" +
                "<Machining ID=\"s1\" Type=\"1\" IsGenCode=\"0\" Face=\"3\" X=\"0\" Y=\"200\" Z=\"9\" Depth=\"30\" Diameter=\"8\"/></Machines>" +
                "</Panel></Panels></Project></Root>");
            // The settings carry a ToolMatchInfoes key with a null value rather than leaving the
            // key out.
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object> { { "ToolMatchInfoes", null } });

            CPanel panel = Assert.Single(COrderHelper.GetPanelsFromWeiLunXml(xml, station));
            Assert.Equal("W1", panel.PID);
            Assert.Equal(new[] { 700d, 400, 18 }, new[] { panel.Length, panel.Width, panel.Thickness });
            // Four outline points must come back as five vertexes, so the outline is expected
            // closed.
            Assert.Equal(5, panel.Vertexes.Count);
            // Edge thicknesses are expected in the order of faces 1 to 4, joined by commas.
            Assert.Equal("1,2,0.5,0.8", panel.EdgeFBLR);
            Assert.Equal(2, panel.Machines.Count);
            CMachining hinge = panel.Machines[0];
            // This machining has IsGenCode 2 and is expected enabled; the side drilling with
            // IsGenCode 0 is expected disabled.
            Assert.True(hinge.IsEnable);
            // The face-5 machining has no Z attribute, so Z must come from the panel thickness,
            // 18.
            Assert.Equal(18, hinge.Z);
            Assert.Equal(new[] { 35d, 100, 12, 35 }, new[] { hinge.X, hinge.Y, hinge.Depth, hinge.Diameter });
            CMachining side = panel.Machines[1];
            Assert.False(side.IsEnable);
            Assert.Equal(9, side.Z);
        }

        // A WeiLun file whose second panel has a malformed Width fails the import instead of
        // returning the first panel as if it were the whole file.
        [Fact]
        public void GetPanelsFromWeiLunXml_BadWidthFailsInsteadOfTruncating()
        {
            var xml = new XmlDocument();
            // The second Width is "4OO" with letter O's, which cannot parse as a number.
            xml.LoadXml("<Root><Project><Panels><Panel ID=\"W1\" Width=\"400\" Length=\"700\" Thickness=\"18\"/>" +
                "<Panel ID=\"W2\" Width=\"4OO\" Length=\"700\" Thickness=\"18\"/></Panels></Project></Root>");
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object> { { "ToolMatchInfoes", null } });

            // The whole call must throw; a list holding only W1 would fail this test.
            Assert.Throws<FormatException>(() => COrderHelper.GetPanelsFromWeiLunXml(xml, station));
        }

        // Job 1 (EVLADOR, formerly KDT): panel parameters stand in the coordinates as expressions,
        // and the "B" panel drills its type-1 holes from the back.
        [Fact]
        public void GetPanelFromEVLADORXml_EvaluatesParameterExpressions()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<EVLADORPanelFormat><PANEL><PanelLength>800</PanelLength><PanelWidth>500</PanelWidth><PanelThickness>18</PanelThickness>" +
                "<PanelName>Shelf</PanelName><Params><Param Key=\"L\" Value=\"800\"/><Param Key=\"W\" Value=\"500\"/></Params>" +
                "<PanelOutline><Vertex><X1>0</X1><Y1>0</Y1></Vertex><Vertex><X1>L</X1><Y1>0</Y1></Vertex><Vertex><X1>L</X1><Y1>W</Y1></Vertex><Vertex><X1>0</X1><Y1>W</Y1></Vertex></PanelOutline>" +
                "</PANEL><CAD><TypeNo>1</TypeNo><X1>L-32</X1><Y1>W/2</Y1><Depth>13</Depth><Diameter>5</Diameter></CAD></EVLADORPanelFormat>");

            // The panel name passed in ends in B, which selects back-side drilling for type-1
            // holes.
            CPanel panel = COrderHelper.GetPanelFromEVLADORXml(xml, "E1B");
            Assert.Equal("Shelf", panel.Name);
            Assert.Equal(800, panel.Vertexes[1].Position.X);
            Assert.Equal(500, panel.Vertexes[2].Position.Y);
            CMachining hole = Assert.Single(panel.Machines);
            // L-32 with L = 800 gives 768 and W/2 with W = 500 gives 250; a back-side hole is
            // expected at Z 0.
            Assert.Equal(new[] { 768d, 250, 0, 13, 5 }, new[] { hole.X, hole.Y, hole.Z, hole.Depth, hole.Diameter });
            Assert.Equal((ushort)CMachining.EMachFace.BACK, hole.Face);
        }

        // Job 1 (EVLADOR): an arc slot on its long arc (Direction 3) keeps its radius: a chord of 100 on radius 100 is a
        // 60° short arc, so the long arc sweeps 300° and its bulge is tan(300°/4).
        [Fact]
        public void GetPanelFromEVLADORXml_LongArcSlotKeepsItsRadius()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<EVLADORPanelFormat><PANEL><PanelLength>800</PanelLength><PanelWidth>500</PanelWidth><PanelThickness>18</PanelThickness>" +
                "<PanelName>Door</PanelName><PanelOutline><Vertex><X1>0</X1><Y1>0</Y1></Vertex><Vertex><X1>800</X1><Y1>0</Y1></Vertex><Vertex><X1>800</X1><Y1>500</Y1></Vertex><Vertex><X1>0</X1><Y1>500</Y1></Vertex></PanelOutline>" +
                "</PANEL><CAD><TypeNo>4</TypeNo><StartX>100</StartX><StartY>100</StartY><EndX>200</EndX><EndY>100</EndY><Radius>100</Radius>" +
                "<Depth>5</Depth><Width>8</Width><Direction>3</Direction></CAD></EVLADORPanelFormat>");

            CMachining slot = Assert.Single(COrderHelper.GetPanelFromEVLADORXml(xml, "E1").Machines);
            // tan(300°/4) = tan(75°) ≈ 3.732; a reader that took the 60° short arc would give
            // tan(15°) ≈ 0.268 and fail. Only the first vertex bulge is checked.
            Assert.Equal(Math.Tan(300 * Math.PI / 180 / 4), slot.Vertexes[0].Bulge, 6);
        }

        // Job 1 (ObviRia): both YXJ slots of a plate are read. The file's Y is mirrored about the width (400); a slot drilled
        // along +X is anchored aLength before its larger-X end, one drilled along -X aLength after its smaller-X end.
        [Fact]
        public void GetPanelFromObviRiaXml_ReadsYXJSlotsAtTheirAnchor()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<Plate barCode=\"R1\" depth=\"600\" width=\"400\" height=\"18\" plateNickName=\"Door\"><YXJSlottings>" +
                "<YXJSlotting slottingStartX=\"100\" slottingStartY=\"50\" slottingStartZ=\"10\" slottingEndX=\"300\" slottingEndY=\"50\" slottingEndZ=\"5\"" +
                " positionSide=\"1\" aLength=\"20\" aWidth=\"6\" bWidth=\"12\" slottingDepth=\"10\" drillDirection=\"(1,0,0)\"/>" +
                "<YXJSlotting slottingStartX=\"500\" slottingStartY=\"120\" slottingStartZ=\"8\" slottingEndX=\"350\" slottingEndY=\"120\" slottingEndZ=\"4\"" +
                " positionSide=\"0\" aLength=\"15\" aWidth=\"6\" bWidth=\"12\" slottingDepth=\"8\" drillDirection=\"(-1,0,0)\" isCuted=\"1\"/>" +
                "</YXJSlottings></Plate>");

            // Station() is passed so the reader sees default settings for this plate.
            CPanel panel = COrderHelper.GetPanelFromObviRiaXml(xml, Station());
            Assert.Equal(2, panel.Machines.Count);
            CMachining plusX = panel.Machines[0], minusX = panel.Machines[1];
            // Drilled along +X, the larger-X end is 300, so X = 300 - 20 = 280; Y = 400 - 50 =
            // 350. Z 18 goes with positionSide 1, and ShallowDepth 5 equals slottingEndZ.
            Assert.Equal(new[] { 280d, 350, 18, 5 }, new[] { plusX.X, plusX.Y, plusX.Z, plusX.ShallowDepth });
            // Each LockDirection is compared as the enum member's name.
            Assert.Equal(LockDirection.下.ToString(), plusX.LockDirection);
            Assert.True(plusX.IsEnable);
            // Drilled along -X, the smaller-X end is 350, so X = 350 + 15 = 365; Y = 400 - 120 =
            // 280. Z 0 goes with positionSide 0, and ShallowDepth 4 equals slottingEndZ.
            Assert.Equal(new[] { 365d, 280, 0, 4 }, new[] { minusX.X, minusX.Y, minusX.Z, minusX.ShallowDepth });
            Assert.Equal(LockDirection.上.ToString(), minusX.LockDirection);
            // Only this slot carries isCuted="1", and it is the one expected disabled.
            Assert.False(minusX.IsEnable);
        }

        // Job 2: ObvoVik cloud JSON (as JavaScriptSerializer gives it) becomes planks; hole
        // positions are moved from the panel centre to its corner.
        [Fact]
        public void GetPanelsFromObvoVikJson_ReadsPlanksWithHoles()
        {
            string json = "{\"d\":{\"result\":[{\"code\":\"K1\",\"name\":\"Back\",\"texture\":\"竖纹\",\"finishedWidth\":600.0,\"finishedHeight\":300.0," +
                "\"thickness\":18.0,\"cuttingWidth\":602.0,\"cuttingHeight\":302.0,\"edgeBanding\":[1,0.5,1,2]," +
                "\"holes\":[{\"depth\":12.0,\"diameter\":5.0,\"plankFaceId\":\"0\",\"start\":{\"x\":-268.0,\"y\":-118.0,\"z\":9.0}}]}]}}";
            // JavaScriptSerializer turns the JSON into nested dictionaries and arrays; the reader
            // receives the top-level dictionary, with the planks under d.result.
            var data = new JavaScriptSerializer().Deserialize<Dictionary<string, dynamic>>(json);

            var plank = Assert.Single(COrderHelper.GetPanelsFromObvoVikJson(data));
            Assert.Equal("K1", plank.PID);
            Assert.Equal(GrainTypeFlags.V, plank.Grain);
            // finishedWidth and finishedHeight become Length and Width; the cutting sizes 602 and
            // 302 must not replace them.
            Assert.Equal(new[] { 600d, 300, 18 }, new[] { plank.Length, plank.Width, plank.Thickness });
            // The banding array [1,0.5,1,2] is expected reordered to "0.5,2,1,1".
            Assert.Equal("0.5,2,1,1", plank.EdgeFBLR);
            CMachining hole = Assert.Single(plank.Machines);
            Assert.Equal(5, hole.Face);
            Assert.Equal(2, hole.Type);
            // X = 600/2 - 268 = 32 and Y = 300/2 - 118 = 32. Z is expected as the thickness 18,
            // not the start z of 9.
            Assert.Equal(new[] { 32d, 32, 18 }, new[] { hole.X, hole.Y, hole.Z });
        }

        // Job 6: a CYC file's cycles become label holes; points read in the third quadrant are
        // moved into the first.
        [Fact]
        public void CycTranslateToHoleList_AddsHolesInDestinationQuadrant()
        {
            string file = TempFile(".cyc");
            // The first cycle carries a rotation R; the second has none.
            File.WriteAllText(file, "<Cycles><Cycle><Field Name=\"LabelName\" Value=\"L1\"/><Field Name=\"X\" Value=\"-500\"/><Field Name=\"Y\" Value=\"-300\"/><Field Name=\"R\" Value=\"90\"/></Cycle>" +
                "<Cycle><Field Name=\"LabelName\" Value=\"L2\"/><Field Name=\"X\" Value=\"-100\"/><Field Name=\"Y\" Value=\"-50\"/></Cycle></Cycles>");
            var panel = new CBasePanel { Length = 600, Width = 400, Thickness = 18 };
            // the host's global App object (the controller runtime registers it at start)
            Obledex.Phoenix.Framework.G.AddObject("App", new Obledex.Phoenix.Framework.GNode("Phoenix.G.App"));

            // The reader returns true for an existing file and false for a path that does not
            // exist.
            Assert.True(CycReaderHelper.CycTranslateToHoleList(file, panel, Quadrant.First));
            Assert.False(CycReaderHelper.CycTranslateToHoleList(file + ".missing", panel, Quadrant.First));
            File.Delete(file);
            Assert.Equal(2, panel.Holes.Count);
            Assert.Equal("L1", panel.Holes[0].LabelName);
            // (-500, -300) shifted by the panel size (600, 400) gives (100, 100). Z takes the
            // thickness 18 and RAngle comes from R.
            Assert.Equal(new[] { 100d, 100, 18, 90 }, new[] { panel.Holes[0].CenterPoint.X, panel.Holes[0].CenterPoint.Y, panel.Holes[0].CenterPoint.Z, panel.Holes[0].RAngle });
            // (-100, -50) shifted the same way gives (500, 350).
            Assert.Equal(new[] { 500d, 350 }, new[] { panel.Holes[1].CenterPoint.X, panel.Holes[1].CenterPoint.Y });
            // The second cycle is expected to get LabelIndex 2.
            Assert.Equal(2, panel.Holes[1].LabelIndex);
        }

        // Job 6 (.anc text): a label's X/Y may stand on its MSG line or the next, single digits included, and a line
        // between labels loses none of the later ones.
        [Fact]
        public void CycTranslateToHoleList_ReadsEveryAncLabel()
        {
            string file = TempFile(".anc");
            // A has its X/Y on the following line, a ';' line stands before B, B has a decimal X
            // on its own MSG line, and C's next line adds R90.
            File.WriteAllText(file, "MSG\"A\"\nX5 Y10\n; next label\nMSG\"B\" X100.25 Y20\nMSG\"C\"\nX30 Y40 R90\n");
            var panel = new CBasePanel { Length = 600, Width = 400, Thickness = 18 };
            // The App object is registered here too, so this test does not depend on the other CYC
            // test having run first.
            Obledex.Phoenix.Framework.G.AddObject("App", new Obledex.Phoenix.Framework.GNode("Phoenix.G.App"));

            Assert.True(CycReaderHelper.CycTranslateToHoleList(file, panel, Quadrant.First));
            File.Delete(file);
            Assert.Equal(new[] { "A", "B", "C" }, panel.Holes.Select(h => h.LabelName));
            // All coordinates are positive, so with Quadrant.First they are expected back exactly
            // as written.
            Assert.Equal(new[] { 5d, 10, 100.25, 20, 30, 40 }, panel.Holes.SelectMany(h => new[] { h.CenterPoint.X, h.CenterPoint.Y }));
            // R90 stands on C's coordinate line, not on its MSG line.
            Assert.Equal(90, panel.Holes[2].RAngle);
        }
    }
}
