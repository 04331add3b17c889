using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netHole;
using netG;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class SlotPathTests
    {
        private static CBasePanel Panel(double length, double width, double thickness)
        {
            var panel = new CBasePanel { Length = length, Width = width, Thickness = thickness };
            panel.Vertexes = new List<LwPolylineVertex>
            {
                new LwPolylineVertex(0, 0), new LwPolylineVertex(length, 0),
                new LwPolylineVertex(length, width), new LwPolylineVertex(0, width)
            };
            return panel;
        }

        // Job: a straight slot on the top face is built from its parameters (edge margins, offset
        // from the back edge, width, depth) and its tool path is the tool-centre outline inside
        // the slot, at the slot's depth.
        [Fact]
        public void StraightSlot_FromParameters_GivesToolPathInsideTheSlot()
        {
            CBasePanel panel = Panel(600, 400, 18);
            var param = new CSlotParam
            {
                Face = OperatePlaneFlags.U,
                CurFace = OperatePlaneFlags.U,
                Direction = OperatePlaneFlags.B,
                ArrowFace = OperatePlaneFlags.L,
                Offset = 100,
                BuckleLenL = 50,
                BuckleLenR = 50,
                Width = 20,
                Depth = 8,
                IsVertical = false,
            };
            bool canCreate = false;
            CBaseSlot slot = ParamToSlot.GetSlotFromParam(param, null, panel, ref canCreate);

            Assert.True(canCreate);
            Assert.Equal(50, slot.StartPoint.X, 6);
            Assert.Equal(550, slot.EndPoint.X, 6);
            Assert.Equal(100, slot.StartPoint.Y, 6);
            Assert.Equal(100, slot.EndPoint.Y, 6);

            var tool = new CTool { Number = "1", Diameter = 8, OperatePlane = OperatePlaneFlags.U, MachingSpeed = 3000, FeedSpeed = 5000, MachingDepth = 30 };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            List<MachiningSpeedPoint> path = SlotPos.GetMachiningSpeedPoints(slot, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY,
                station, panel.Thickness, tool, CamObjectMachineType.Default);

            Assert.NotEmpty(path);
            // every point of the cut is a tool centre: at least one radius (4) inside the 20-wide slot
            foreach (var p in path.Where(p => p.SpeedType != SpeedType.G00))
            {
                Assert.InRange(p.Point.X, 50 + 4 - 0.01, 550 - 4 + 0.01);
                Assert.InRange(p.Point.Y, 90 + 4 - 0.01, 110 - 4 + 0.01);
            }
        }

        // Job: a straight slot running along Y (vertical, from (580,440) to (580,40), 12 wide) is widened across X, so its
        // tool path with an 8 mm tool runs inside it: 578..582 across, 44..436 along.
        [Fact]
        public void StraightSlotAlongY_GivesToolPathAcrossItsWidth()
        {
            CBasePanel panel = Panel(600, 480, 18);
            var param = new CSlotParam
            {
                Face = OperatePlaneFlags.U,
                CurFace = OperatePlaneFlags.U,
                Direction = OperatePlaneFlags.R,
                ArrowFace = OperatePlaneFlags.F,
                Offset = 20,
                BuckleLenL = 40,
                BuckleLenR = 40,
                Width = 12,
                Depth = 8,
                IsVertical = true,
            };
            bool canCreate = false;
            CBaseSlot slot = ParamToSlot.GetSlotFromParam(param, null, panel, ref canCreate);
            Assert.Equal(new Vector3(580, 440, 18), slot.StartPoint);
            Assert.Equal(new Vector3(580, 40, 18), slot.EndPoint);

            var tool = new CTool { Number = "1", Diameter = 8, OperatePlane = OperatePlaneFlags.U, MachingSpeed = 3000, FeedSpeed = 5000, MachingDepth = 30 };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var cut = SlotPos.GetMachiningSpeedPoints(slot, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY,
                station, panel.Thickness, tool, CamObjectMachineType.Default).Where(p => p.SpeedType != SpeedType.G00).Select(p => p.Point).ToList();

            Assert.NotEmpty(cut);
            Assert.Equal(578, cut.Min(p => p.X), 6);
            Assert.Equal(582, cut.Max(p => p.X), 6);
            Assert.Equal(44, cut.Min(p => p.Y), 6);
            Assert.Equal(436, cut.Max(p => p.Y), 6);
        }

        // Job: a 40 mm slot along Y (x 130..170, y 500..900) on a panel 300 across and 1000 long is
        // cleared with an 8 mm tool by passes along it, 8 apart (x 158, 150, 142, each from y 504
        // to 896), inside the tool-centre contour; not by the contour alone.
        [Fact]
        public void WideSlotAlongY_OnANarrowPanel_IsClearedByPasses()
        {
            CBasePanel panel = Panel(300, 1000, 18);
            var param = new CSlotParam
            {
                Face = OperatePlaneFlags.U, CurFace = OperatePlaneFlags.U, Direction = OperatePlaneFlags.R, ArrowFace = OperatePlaneFlags.F,
                Offset = 150, BuckleLenL = 100, BuckleLenR = 500, Width = 40, Depth = 8, IsVertical = true,
            };
            bool canCreate = false;
            CBaseSlot slot = ParamToSlot.GetSlotFromParam(param, null, panel, ref canCreate);
            var tool = new CTool { Number = "1", Diameter = 8, OperatePlane = OperatePlaneFlags.U, MachingSpeed = 3000, FeedSpeed = 5000, MachingDepth = 30 };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var cut = SlotPos.GetMachiningSpeedPoints(slot, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY,
                station, panel.Thickness, tool, CamObjectMachineType.Default).Select(p => p.Point).ToList();

            foreach (var x in new[] { 158d, 150d, 142d })
                foreach (var y in new[] { 504d, 896d })
                    Assert.Contains(cut, p => System.Math.Abs(p.X - x) < 1e-6 && System.Math.Abs(p.Y - y) < 1e-6);
        }
    }
}
