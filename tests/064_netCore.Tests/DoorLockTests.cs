using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class DoorLockTests
    {
        // Job: a key hole 300 from the left and 60 from the front: a 12 mm round hole with a
        // 6 mm slot 20 long above it, capped by a semicircle: outline 294..306 x 54..83.
        [Fact]
        public void KeyHole_RoundHoleWithSlot()
        {
            var keyHole = ParamToDoorKeyHole.GetDoorKeyHoleFromParam(HoleFamilyTests.Panel(600, 400, 18), new CDoorKeyHoleParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Down, ArrowFace = OperatePlaneFlags.Right,
                DistanceX = 300, DistanceY = 60, CircleGreatDiameter = 12, CircleSmallDiameter = 6, DistanceBetweenCircles = 20, Depth = 18, ToolNo = "5",
            });

            var outline = keyHole.DoorKeyHoleM.Vertexes.Select(v => v.Position).ToList();
            Assert.Equal(new[] { 294d, 306d, 54d, 83d }, new[] { outline.Min(p => p.X), outline.Max(p => p.X), outline.Min(p => p.Y), outline.Max(p => p.Y) });
            Assert.Equal(18, keyHole.DoorKeyHoleM.Depth);
        }

        // Job: a door lock in the right edge, 100 from the front: outer slot 150 long, 20 deep,
        // inner slot 100 long, 40 deep, centred in it (125..225); both 4 + 10/2 = 9 up.
        [Fact]
        public void DoorLock_OuterAndInnerEdgeSlots()
        {
            var locks = ParamToDoorLock.GetDoorLockFromParam(HoleFamilyTests.Panel(600, 400, 18), new CDoorLockParam
            {
                CurFace = OperatePlaneFlags.PositiveZ, Direction = OperatePlaneFlags.PositiveX, ArrowFace = OperatePlaneFlags.NegativeY, DistanceOutXDown = 100,
                OutLength = 150, OutWidth = 10, OutDepth = 20, OutDownDistanceZ = 4, InsideLength = 100, InsideWidth = 6, InsideDepth = 40, ToolNo = "5", IsProcess = true,
            });

            var doorLock = Assert.Single(locks);
            Assert.Equal(new[] { new Vector3(600, 100, 9), new Vector3(600, 250, 9) }, new[] { doorLock.LockOutSlot.StartPoint, doorLock.LockOutSlot.EndPoint });
            Assert.Equal(new[] { new Vector3(600, 125, 9), new Vector3(600, 225, 9) }, new[] { doorLock.LockInsideSlot.StartPoint, doorLock.LockInsideSlot.EndPoint });
            Assert.Equal(new[] { 20d, 40d }, new[] { doorLock.LockOutSlot.Depth, doorLock.LockInsideSlot.Depth });
        }

        // Job: the lock's label hole becomes a special slot: an ellipse 20 x 10 on the edge,
        // centred 100 + 10 from the front and 4 + 5 up (so 100..120 x 4..14); its path comes from
        // the ellipse position class (LOCK_LABEL_HOLE), the 4 mm cutter keeping 2 inside the rim.
        [Fact]
        public void LockLabelHole_EllipseSlotAndPath()
        {
            var slot = ParamToSpecialSlot.GetSpecialSlotFromLockParamForLabel(new CDoorLockParam
            {
                CurFace = OperatePlaneFlags.上表面, Direction = OperatePlaneFlags.右表面, ArrowFace = OperatePlaneFlags.前表面, LabelHoleEnable = true,
                LabelHoleLength = 20, LabelHoleWidth = 10, LabelHoleDepth = 3, LabelHoleDistanceXDown = 100, LabelHoleOutDownDistanceZ = 4, LabelHoleToolNumber = "5", IsProcess = true,
            }, HoleFamilyTests.Panel(600, 400, 18));

            var outline = slot.Vertexes.Select(v => v.Position).ToList();
            Assert.Equal(new[] { 100d, 120d, 4d, 14d }, new[] { outline.Min(p => p.X), outline.Max(p => p.X), outline.Min(p => p.Y), outline.Max(p => p.Y) }.Select(d => System.Math.Round(d, 6)));

            // the ellipse class maps its path back for the side faces named SeveraryCut/Spindle
            slot.ParamObj.Direction = OperatePlaneFlags.SeveraryCut;
            var tool = new CTool { Number = "5", ToolType = "MILLING_TOOL", Diameter = 4, SafeDist = 10, SingleMaxMachingDepth = 20 };
            var path = SpecialSlotPos.GetMachiningSpeedPoints(slot, new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0),
                new GlobalProcessParamUtil(1, new Dictionary<string, object>()), tool, MachineStyleEnum.SPECIALHOLE_LOCK_LABEL, false, null);

            var ring = path.Where(p => p.Point.X == 3).ToList();
            Assert.Equal(102, ring.Min(p => p.Point.Y), 1);
            Assert.Equal(118, ring.Max(p => p.Point.Y), 1);
            Assert.Equal(6, ring.Min(p => p.Point.Z), 2);
            Assert.Equal(12, ring.Max(p => p.Point.Z), 2);
        }
    }
}
