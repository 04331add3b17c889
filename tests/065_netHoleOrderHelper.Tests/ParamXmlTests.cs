/*
 * Checks that hole-machining parameters survive a save and a read through COrderHelper and
 * CProcessElementOrderHelper, both as whole files and as single XML elements, and that an outline
 * is moved into the first quadrant. The file tests set values on the shared static CHoleVar, write
 * them, overwrite them in memory, read them back and compare. The element tests build an element
 * from a parameter object and parse it straight back. The last test switches
 * CultureInfo.CurrentCulture between the write and the read, and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using netDxf;
using netDxf.Entities;
using netHole;
using netHole.OrderHelper;
using netModel.Attachment;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using Xunit;

namespace NetHoleOrderHelperTests
{
    // Same class as the order-file tests: both use the static CHoleVar and the host's global objects.
    public partial class OrderFileTests
    {
        // Job 4: the global hole-parameter defaults are saved and loaded through WHCAM_XML, from the
        // first section (side holes) to the last ones (tenon-joint knife); and the processing
        // element priority file keeps its entries.
        [Fact]
        public void HoleParams_WriteThenRead_RestoresDefaults()
        {
            // Three fields from different sections get non-default values, so the write has to
            // cover the file from its first section to its last.
            string file = TempFile(".xml");
            CHoleVar.SideHoleParam.Depth = 27;
            CHoleVar.SlotParam.Width = 7.5;
            CHoleVar.TenonJointKnifeParam.ProcessingMethod = TenonJointKnifeProcessingMethodEnum.TWO_END_FEED;
            Assert.True(new COrderHelper().WriteHoleParams(file));
            // The values are overwritten before the read, so the assertions below can only pass if
            // ReadHoleParams restored them from the file.
            CHoleVar.SideHoleParam.Depth = 1;
            CHoleVar.SlotParam.Width = 1;
            CHoleVar.TenonJointKnifeParam.ProcessingMethod = TenonJointKnifeProcessingMethodEnum.NOT_SET;

            new COrderHelper().ReadHoleParams(file);
            Assert.Equal(27, CHoleVar.SideHoleParam.Depth);
            Assert.Equal(7.5, CHoleVar.SlotParam.Width);
            Assert.Equal(TenonJointKnifeProcessingMethodEnum.TWO_END_FEED, CHoleVar.TenonJointKnifeParam.ProcessingMethod);

            // The list is cleared before the write and again before the read, so Assert.Single
            // proves that exactly the one written entry came back.
            CHoleVar.ProcessElementOrderesPriority.Clear();
            CHoleVar.ProcessElementOrderesPriority.Add(new ProcessingElementSelectionFeature { CamObjTypeIndex = "2", FaceType = 5, Width = 8, Depth = 10, IsEnable = false });
            Assert.True(CProcessElementOrderHelper.WriteHoleParams(file));
            CHoleVar.ProcessElementOrderesPriority.Clear();
            CProcessElementOrderHelper.ReadHoleParams(file);
            // The file is deleted before the assertions, so a failing assertion does not leave it
            // in the temp folder.
            File.Delete(file);
            var item = Assert.Single(CHoleVar.ProcessElementOrderesPriority);
            Assert.Equal("2", item.CamObjTypeIndex);
            // Both arrays are double[], so FaceType 5 is compared as 5.0 together with Width and
            // Depth.
            Assert.Equal(new[] { 5d, 8, 10 }, new[] { item.FaceType, item.Width, item.Depth });
            Assert.False(item.IsEnable);
        }

        // Job 5: one machining's parameters (a slot) go to its XML element and come back.
        [Fact]
        public void SlotParam_XmlElementRoundTrip()
        {
            // The document only creates the element; the element is never appended to it.
            var doc = new XmlDocument();
            // Each of the four plane properties gets a different flag, so swapping any two of them
            // in the write or the read makes the test fail.
            var param = new CSlotParam { Face = OperatePlaneFlags.Left, CurFace = OperatePlaneFlags.Down, Direction = OperatePlaneFlags.Front, ArrowFace = OperatePlaneFlags.Right, Width = 6, Depth = 9 };
            XmlElement element = COrderHelper.GetSlotParamXmlElementFromParam(doc, param);

            CSlotParam read = COrderHelper.GetSlotParamFromXml(element, false);
            Assert.Equal(OperatePlaneFlags.Left, read.Face);
            Assert.Equal(OperatePlaneFlags.Down, read.CurFace);
            Assert.Equal(OperatePlaneFlags.Front, read.Direction);
            Assert.Equal(OperatePlaneFlags.Right, read.ArrowFace);
            Assert.Equal(new[] { 6d, 9 }, new[] { read.Width, read.Depth });
        }

        // Job 5: a custom diagram keeps its rectangles' outline points when saved and read back.
        [Fact]
        public void CustomDiagramParam_XmlElementRoundTrip_KeepsRectanglePoints()
        {
            var doc = new XmlDocument();
            var param = new CCustomDiagramParam { MachineId = "", MachineIdClearEdge = "" };
            var rect = new CustomRectangle { ID = "1", MachineId = "", MachineIdClearEdge = "", XLength = 40, YLength = 20, CenterPointX = 100, CenterPointY = 50, Depth = 5 };
            // These are the corners of the 40 by 20 rectangle centred at (100, 50): 100 ± 20 gives
            // 80 and 120, and 50 ± 10 gives 40 and 60.
            rect.Points.AddRange(new[] { new Vector2(80, 40), new Vector2(120, 40), new Vector2(120, 60), new Vector2(80, 60) });
            param.CustomerRectangles.Add(rect);

            CCustomDiagramParam read = COrderHelper.GetCustomDiagramFromXmlElement(COrderHelper.GetCustomDiagramParamXmlElementFromParam(doc, param, Vector3.Zero), false);
            // Equal compares the two point lists element by element, so the order of the corners
            // must also be kept.
            Assert.Equal(rect.Points, Assert.Single(read.CustomerRectangles).Points);
        }

        // Job 7: a closed outline centred on the origin is moved into the first quadrant, and stays a rectangle.
        [Fact]
        public void UpdateToFirstQuadrantByOutline_MovesCentredOutline()
        {
            // This is a 600 by 400 outline centred on the origin, closed by repeating the first
            // vertex at the end.
            var vertexes = new List<LwPolylineVertex>
            {
                new LwPolylineVertex(-300, -200), new LwPolylineVertex(300, -200),
                new LwPolylineVertex(300, 200), new LwPolylineVertex(-300, 200), new LwPolylineVertex(-300, -200),
            };
            // The returned offset (300, 200) is the negated lowest corner. The list is changed in
            // place, so (-300, -200) moves to (0, 0) and (300, 200) moves to (600, 400).
            Vector2 offset = COrderHelper.UpdateToFirstQuadrantByOutline(vertexes);
            Assert.Equal(new Vector2(300, 200), offset);
            Assert.Equal(new Vector2(0, 0), vertexes[0].Position);
            Assert.Equal(new Vector2(600, 400), vertexes[2].Position);
            Assert.True(COrderHelper.IsRectangleFromVertexes(vertexes));
        }

        // Job 8: advance settings and the ids of already machined objects are written and read back.
        [Fact]
        public void AdvanceSettingsAndMachinedIds_RoundTrip()
        {
            var doc = new XmlDocument();
            // Every numeric field has a distinct value, so a field that is written under one name
            // and read under another shows up in the array comparison.
            var settings = new List<AdvanceSettingEntity>
            {
                new AdvanceSettingEntity { ShowName = "rough", MachineStyle = MachineStyleEnum.Slot, Sort = 1, ToolNo = "T3", SettingGuIdCode = "g1",
                    FirstMachingDepth = 2, FeedSpeed = 3000, SpindleSpeed = 18000, SingleMaxMachingDepth = 5, MachingSpeed = 4000 },
            };
            List<AdvanceSettingEntity> read = COrderHelper.GetAdvanceSettingFromXml(COrderHelper.GetElementForAdvanceSetting(doc, settings));
            var s = Assert.Single(read);
            Assert.Equal("rough", s.ShowName);
            Assert.Equal(MachineStyleEnum.Slot, s.MachineStyle);
            Assert.Equal("T3", s.ToolNo);
            Assert.Equal(new[] { 2d, 3000, 18000, 5, 4000 }, new[] { s.FirstMachingDepth, s.FeedSpeed, s.SpindleSpeed, s.SingleMaxMachingDepth, s.MachingSpeed });

            var panel = new CBasePanel();
            panel.HasMachinedObjectGuIds.AddRange(new[] { "a1", "b2" });
            // The two ids must come back in the order in which they were added.
            Assert.Equal(new[] { "a1", "b2" }, COrderHelper.GetMachinedObjIdList(COrderHelper.GetHasMachinedIdsXml(doc, panel)));
        }
        // A door lock saved where the decimal separator is a comma reads back with the same sizes
        // where it is a period, and the other way round; this covers the
        // lock's own sizes, a child hole, the label hole and the advance settings.
        [Theory]
        [InlineData("de-DE", "en-US")]
        [InlineData("en-US", "de-DE")]
        public void DoorLockParam_SavedUnderOneDecimalSeparator_ReadsBackUnderTheOther(string savedUnder, string readUnder)
        {
            // Most sizes have fractional parts (.5, .25), so a decimal separator read the wrong
            // way would change their value.
            var param = new CDoorLockParam { OutLength = 100.5, InsideLength = 80.25, OutWidth = 10.5, LabelHoleEnable = true, LabelHoleLength = 20.5, AdvanceSettingEnable = true };
            param.Holes.Add(new CDoorLockHoleParam { DistanceD1 = 9.5, DistanceD2 = 8, Diameter = 6.5, ToolNo = "T1" });
            param.AdvanceSettings.Add(new AdvanceSettingEntity { ShowName = "rough", ToolNo = "T3", SettingGuIdCode = "g1", Sort = 1, FirstMachingDepth = 2.5, FeedSpeed = 3000 });
            // CurrentCulture belongs to the test thread, so the original is kept here and put back
            // in finally for the tests that run after this one.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo(savedUnder);
                XmlElement element = COrderHelper.GetDoorLockParamXmlElementFromParam(new XmlDocument(), param);
                // Only the culture changes between the write and the read; the element is passed
                // on unchanged.
                CultureInfo.CurrentCulture = new CultureInfo(readUnder);
                CDoorLockParam read = COrderHelper.GetDoorLockParamFromXmlElement(element, false);

                Assert.Equal(new[] { 100.5, 80.25, 10.5, 20.5 }, new[] { read.OutLength, read.InsideLength, read.OutWidth, read.LabelHoleLength });
                CDoorLockHoleParam hole = Assert.Single(read.Holes);
                Assert.Equal(new[] { 9.5, 8, 6.5 }, new[] { hole.DistanceD1, hole.DistanceD2, hole.Diameter });
                AdvanceSettingEntity setting = Assert.Single(read.AdvanceSettings);
                Assert.Equal(new[] { 2.5, 3000 }, new[] { setting.FirstMachingDepth, setting.FeedSpeed });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
