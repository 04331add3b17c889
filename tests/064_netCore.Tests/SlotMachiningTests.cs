using System;
using System.Collections.Generic;
using System.Linq;
using netCore;
using netCore.MachinePoints;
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
    public class SlotMachiningTests
    {
        // Job: a recess inside a top-face slot, cut at depth 5 and then 8 on an 18 panel, runs its
        // contour at both depths (Z 13 and 10) and its plunge to the second depth at cutting feed.
        [Fact]
        public void RectInnerSlot_ContoursAndSecondPlungeAtCuttingFeed()
        {
            bool canCreate = false;
            CBaseSlot slot = ParamToSlot.GetSlotFromParam(new CSlotParam
            {
                Face = OperatePlaneFlags.U, CurFace = OperatePlaneFlags.U, Direction = OperatePlaneFlags.B, ArrowFace = OperatePlaneFlags.L,
                Offset = 100, BuckleLenL = 50, BuckleLenR = 50, Width = 20, Depth = 8, IsVertical = false,
            }, null, HoleFamilyTests.Panel(600, 400, 18), ref canCreate);
            slot.ParamObj.InnerHeightStart = 5;
            slot.ParamObj.InnerHeightEnd = 8;
            var tool = new CTool { Number = "1", Diameter = 8, SafeDist = 10 };

            var path = SlotPos.GetMachiningPosForRectInnerSlotIn(slot, 600, 0, 400, 0, new GlobalProcessParamUtil(1, new Dictionary<string, object>()), 400, 18, 600, tool);

            var centre = new Vector2(path[0].Point.X, path[0].Point.Y);
            var contour = path.Where(p => p.Point.Z < 18 && Vector2.Distance(new Vector2(p.Point.X, p.Point.Y), centre) > 1e-6).ToList();
            Assert.Equal(new[] { 10d, 13d }, contour.Select(p => Math.Round(p.Point.Z, 6)).Distinct().OrderBy(z => z));
            Assert.All(contour, p => Assert.Equal(SpeedType.MS_Cut, p.SpeedType));
            Assert.Equal(SpeedType.MS_Cut, path.First(p => Math.Abs(p.Point.Z - 10) < 1e-6).SpeedType);
        }

        // Job: a side slot on the front face running out of the left edge has its edge break-out
        // milled at the broken-skin feed 3000; the front-face height correction of 2 lifts every
        // point by 2 and keeps each point's feed.
        [Fact]
        public void SideSlotHeightCorrection_KeepsTheBreakOutFeed()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object> { { "InBrokenSkinSlotSpeed", 3000d }, { "SideSlotZCompDiff", "0_0_0_2" } });
            var tool = new CTool { Number = "1", ToolType = "MILLING_TOOL", Diameter = 6, MachingDepth = 30, SafeDist = 10, OperatePlane = OperatePlaneFlags.Front };
            var path = SlotPos.GetMachiningSpeedPointsSlotSide(new Vector3(0, 0, 9), new Vector3(100, 0, 9), 6, 10, station,
                new Vector3(0, 1, 0), tool, 600, 0, 400, 0);
            Assert.Contains(path, p => p.MillingSpeed == 3000);

            var corrected = SlotPos.ChangePointsZCompForSideSlot(path, OperatePlaneFlags.Front, station);

            Assert.Equal(path.Select(p => p.Point.Z + 2), corrected.Select(p => p.Point.Z));
            Assert.Equal(path.Select(p => p.MillingSpeed), corrected.Select(p => p.MillingSpeed));
        }

        // Job: a 30 x 10 door hole on the left edge, 100 from the front and 9 up, gets a tool path
        // whose every point, the exit and retract included, has real coordinates.
        [Fact]
        public void DoorHoleOnSideFace_PathHasNoNaNPoints()
        {
            var param = new CDoorHoleParam
            {
                CurFace = OperatePlaneFlags.Left, Direction = OperatePlaneFlags.Front, ArrowFace = OperatePlaneFlags.Top,
                DistanceToDirection = 100, DistanceToArrowFace = 9, Length = 30, Width = 10, Radius = 5, Depth = 10,
            };
            var tool = new CTool { Number = "4", ToolType = "MILLING_TOOL", Diameter = 6, SingleMaxMachingDepth = 10, SafeDist = 20 };

            var path = SpecialSlotPos.GetMachiningSpeedPointsForCommon(param, new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0),
                new GlobalProcessParamUtil(1, new Dictionary<string, object>()), tool, MachineStyleEnum.FZ15, SpecialSlotEnum.SpecialSlotDoorHole);

            Assert.NotEmpty(path);
            Assert.All(path, p => Assert.False(Vector3.IsNaN(p.Point)));
        }

        // Job: an FZ14 special slot 30 wide, open to the back edge, is cleared with a 10 mm tool
        // by offset contours at the slot bottom; those contours are cut at the tool's milling
        // speed, not driven through the wood as rapid moves.
        [Fact]
        public void SpecialSlotNormal_FZ14ContoursCutAtMillingSpeed()
        {
            var param = new SpecialSlotParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.ENM_POSITIVE_Y_AXIS, ArrowFace = OperatePlaneFlags.ENM_NEGATIVE_X_AXIS,
                ArrowDistance = 100, Length = 200, Width = 30, Depth = 8,
            };
            var tool = new CTool { Number = "4", ToolType = "MILLING_TOOL", Diameter = 10, SingleMaxMachingDepth = 10, SafeDist = 20, MachingSpeed = 3000 };

            var path = SpecialSlotPos.GetMachiningSpeedPointsForNormal(param, new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0),
                new GlobalProcessParamUtil(1, new Dictionary<string, object>()), tool, MachineStyleEnum.FZ14, false, null);

            Assert.DoesNotContain(path, p => p.SpeedType == SpeedType.RapidMove);
            Assert.Contains(path, p => p.SpeedType == SpeedType.Milling && p.MillingSpeed == 3000);
        }

        // Job: with five-axis saw tilting on, a 30° angled slot cut by a 200 mm blade is moved by
        // the blade's centre offset: R·sin 30° = 50 across the slot and R·cos 30° up.
        [Fact]
        public void ObliqueSawTilted_PathShiftedByBladeCentreOffset()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var param = new CObliqueSlotParam { CurFace = OperatePlaneFlags.Top, Angle = 30 };
            var saw = new CTool { Number = "9", Diameter = 200, SawThickness = 4, SafeDist = 10 };
            Func<List<MachiningSpeedPoint>> cut = () => ObliqueSlotPos.GetMachiningSpeedForSawInHypotenuse(param, saw, station, 10, 18,
                new Vector2(100, 100), new Vector2(400, 100), new Vector2(0, 1), 10, 300);

            var plain = cut()[1].Point;
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object> { { "AxisABOnlyRotateTool", 1 } });
            var tilted = cut()[1].Point;

            Assert.Equal(plain.X, tilted.X, 6);
            Assert.Equal(50, tilted.Y - plain.Y, 6);
            Assert.Equal(100 * Math.Cos(Math.PI / 6), tilted.Z - plain.Z, 6);
        }
    }
}
