using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints;
using netCore.MachinePoints.SpecialSlot;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class SlotFamilyTests
    {
        // Job: a universal slot measured 100 from the back edge, from 50 to 550 from the left,
        // 10 wide: its outline is the 500 x 10 rectangle around y = 300, and a 10 mm cutter
        // runs its centre line (pulled in by the radius) in two 5 mm passes.
        [Fact]
        public void UniversalSlot_FromParameters_CentreLinePasses()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var param = new CUniversalSlotParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Back, ArrowFace = OperatePlaneFlags.Left,
                StartDistanceD = 100, StartDistanceA = 50, EndDistanceD = 100, EndDistanceA = 550, Width = 10, Depth = 10,
            };

            var slot = ParamToUniversalSlot.GetUniversalSlotFromParam(panel, param);

            Assert.Equal(new Vector3(50, 300, 0), slot.StartPoint);
            Assert.Equal(new Vector3(550, 300, 0), slot.EndPoint);
            Assert.Equal(50, slot.Vertexes.Min(v => v.Position.X), 6);
            Assert.Equal(550, slot.Vertexes.Max(v => v.Position.X), 6);
            Assert.Equal(295, slot.Vertexes.Min(v => v.Position.Y), 6);
            Assert.Equal(305, slot.Vertexes.Max(v => v.Position.Y), 6);

            var tool = new CTool { Number = "2", ToolType = "MILLING_TOOL", Diameter = 10, SingleMaxMachingDepth = 5, SafeDist = 20 };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var path = UniversalSlotPos.GetMachiningSpeedPointsSlot(slot, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY, station, 400, 18, 600, tool);

            Assert.Equal(new[]
            {
                new Vector3(55, 300, 13), new Vector3(545, 300, 13), new Vector3(545, 300, 38),
                new Vector3(55, 300, 38), new Vector3(55, 300, 8), new Vector3(545, 300, 8),
            }, path.Select(p => p.Point).ToArray());
        }

        // Job: a special (normal) slot on the top face, open to the back edge, 200 long from
        // 100 off the left edge and 30 deep into the panel: the outline is 100..300 x 370..400
        // and the contour pass runs once round it at the slot bottom.
        [Fact]
        public void SpecialSlotNormal_OutlineAndContourPath()
        {
            var panelSimple = new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0);
            var param = new SpecialSlotParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.ENM_POSITIVE_Y_AXIS, ArrowFace = OperatePlaneFlags.ENM_NEGATIVE_X_AXIS,
                ArrowDistance = 100, Length = 200, Width = 30, Depth = 8,
            };
            BaseSpecialSlotPos pos = SpecialPosFactory.GetSpecialSlotPos(SpecialSlotEnum.SpecialSlotNormal);
            pos.ParamSource = param;
            pos.panelSimple = panelSimple;

            var outline = pos.GetVertexesFromParam(SpacialSlotViewVertexType.WithClearEdge, OperatePlaneFlags.ENM_POSITIVE_Y_AXIS).Item2;

            Assert.Equal(100, outline.Min(v => v.Position.X), 6);
            Assert.Equal(300, outline.Max(v => v.Position.X), 6);
            Assert.Equal(370, outline.Min(v => v.Position.Y), 6);
            Assert.Equal(400, outline.Max(v => v.Position.Y), 6);

            var tool = new CTool { Number = "4", ToolType = "MILLING_TOOL", Diameter = 10, SingleMaxMachingDepth = 10, SafeDist = 20 };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var path = SpecialSlotPos.GetMachiningSpeedPointsForNormal(param, panelSimple, station, tool, MachineStyleEnum.FZ15, false, null);

            // one contour pass at the slot bottom (18 - 8), running along the slot symmetric about x = 200
            var cut = path.Where(p => p.SpeedType == SpeedType.Milling).ToList();
            Assert.All(cut, p => Assert.Equal(10, p.Point.Z, 6));
            Assert.Equal(400, cut.Min(p => p.Point.X) + cut.Max(p => p.Point.X), 6);
        }
    }
}
