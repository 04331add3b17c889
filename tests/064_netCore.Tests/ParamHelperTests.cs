using System;
using System.Collections.Generic;
using System.Linq;
using netCore.ParamHelper;
using netDxf;
using netHole;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netModel.netUiData;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class ParamHelperTests
    {
        // Job: a hinge whose first hole is switched off and whose second hole has no tool chosen
        // yet is still made; rebuilt from its own stored parameters, its two holes keep their keys.
        [Fact]
        public void DoorHinge_HoleWithoutToolIsMadeAndHoleKeysSurviveARebuild()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var param = new CDoorHingeParam
            {
                CurMachiningFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.OperateFaceC, ArrowFace = OperatePlaneFlags.OperateFaceE,
                CreateType = 1, Amount = 1, DistanceXUp = 100, DistanceXDown = 100, Length = 35, Depth = 12,
            };
            param.Holes.Add(new CDoorHingeHoleParam { CurFace = OperatePlaneFlags.OperateFaceA, UnProcessed = true });
            param.Holes.Add(new CDoorHingeHoleParam { CurFace = OperatePlaneFlags.OperateFaceA, ToolNo = null, DistanceD2 = 0 });
            param.Holes.Add(new CDoorHingeHoleParam { CurFace = OperatePlaneFlags.OperateFaceA, ToolNo = "T1", DistanceD2 = 30 });

            var hinge = ParamToDoorHinge.GetDoorHingesFromParam(panel, param).Single();
            Assert.Equal(2, hinge.SubHoleList.Count);

            var rebuilt = ParamToDoorHinge.GetDoorHingeFromParam(panel, hinge.ParamObj);
            Assert.Equal(hinge.SubHoleList.Select(h => h.GuIdCode), rebuilt.SubHoleList.Select(h => h.GuIdCode));
        }

        // Job: four connector slots spread over a 400 edge, 30 in from each end, are exactly four
        // (30, 143.3, 256.7, 370); a slot on the panel's closing edge (last corner back to the
        // first) is made like one on any other edge.
        [Fact]
        public void Lamello_AmountGivesThatManySlotsAndTheClosingEdgeIsAnEdge()
        {
            var panel = HoleFamilyTests.Panel(400, 300, 18);
            var spread = ParamToLamello.GetParamSubSubParams(panel, new LamelloParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Back, ArrowFace = OperatePlaneFlags.Right,
                CreateType = 0, Amount = 4, XOffset = 30, DistanceXDown = 30,
            });
            Assert.Equal(new[] { 30, 143.333, 256.667, 370 }, spread.Select(p => Math.Round(p.DistanceXUp, 3)).ToArray());

            var param = new LamelloParam
            {
                CurFace = OperatePlaneFlags.Up, IsHypotenuseCustomize = true, DistanceXUp = 100,
                HypotenuseStartEndPoint = Tuple.Create(new Vector2(0, 300), new Vector2(0, 0)),
            };
            param.Custom.Length = 40;
            param.Custom.MaxDepth = 10;
            var onClosingEdge = ParamToLamello.ConvertParamToCLamello(param, panel, "P", param);
            Assert.NotNull(onClosingEdge);
            Assert.Equal((0d, 200d), (onClosingEdge.CenterPoint.X, onClosingEdge.CenterPoint.Y));
        }

        // Job: an edited slot that is an added edge slot is cut through the whole 18 thickness.
        [Fact]
        public void Slot_AddedEdgeSlotIsCutThrough()
        {
            var param = new CSlotParam
            {
                Face = OperatePlaneFlags.U, CurFace = OperatePlaneFlags.U, Direction = OperatePlaneFlags.B, ArrowFace = OperatePlaneFlags.L,
                Offset = 100, BuckleLenL = 50, BuckleLenR = 50, Width = 20, Depth = 8, IsVertical = false,
            };
            bool canCreate = false;
            var slot = ParamToSlot.GetSlotFromParam(param, new CBaseSlot { AddedEdgeSlotType = 1 }, HoleFamilyTests.Panel(600, 400, 18), ref canCreate);

            Assert.Equal(18, slot.Depth);
        }

        // Job: male and female waist dowels both in the front edge, two each 100 from each end of
        // the 600 edge, so the female ones are 400 apart like the male ones; a single male tenon
        // by count sits at the up distance.
        [Fact]
        public void WaistDowel_FemaleSpanAndASingleTenon()
        {
            var param = new CWaistDowelParam { CurFace = OperatePlaneFlags.None, ZDirDatumFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Front, ArrowFace = OperatePlaneFlags.Left, IsEnableForFemale = true };
            param.MaleTenonParam = new CWaistDowelChildParam { CreateType = 1, Amount = 2, DistanceXUp = 100, DistanceXDown = 100, Depth = 10, Length = 30, Width = 8, ToolNo = "5" };
            param.FemaleTenonParam = new CWaistDowelChildParam { CreateType = 1, Amount = 2, DistanceXUp = 100, DistanceXDown = 100, Depth = 10, Length = 30, Width = 8, ToolNo = "5" };
            var both = ParamToWaistDowel.GetWaistDowelFromParam(HoleFamilyTests.Panel(600, 400, 18), param);
            var female = both.CenterPointListForFemale.Select(c => c.X).ToArray();
            Assert.Equal(2, female.Length);
            Assert.Equal(400, female[1] - female[0], 6);

            param.IsEnableForFemale = false;
            param.MaleTenonParam.Amount = 1;
            var single = ParamToWaistDowel.GetWaistDowelFromParam(HoleFamilyTests.Panel(600, 400, 18), param);
            Assert.Equal(new[] { new Vector3(100, 10, 8) }, single.CenterPointListForMale.ToArray());
        }

        // Job: a window blind rebuilt from settings that carry its id keeps that id, and its box
        // spans the slots: 0..5 in from the left edge, 96..326 along it, 5..13 in height.
        [Fact]
        public void WindowBlind_KeepsItsIdAndGetsItsBox()
        {
            var blind = ParamToWindowBlind.GetWindowBlindFromParam(HoleFamilyTests.Panel(600, 400, 18), new CWindowBlindParam
            {
                MachineId = "WB1", CurFace = OperatePlaneFlags.Front, Direction = OperatePlaneFlags.Left, ArrowFace = OperatePlaneFlags.Up, SideToDownPanel = 9,
                CreateType = 1, Amount = 3, DistanceXUp = 100, DistanceXDown = 100, Depth = 5, Length = 30, Width = 8, ToolNo = "5",
            });

            Assert.Equal("WB1", blind.GuIdCode);
            Assert.Equal(new[] { 0d, 96, 5, 5, 326, 13 }, new[] { blind.XMin, blind.YMin, blind.ZMin, blind.XMax, blind.YMax, blind.ZMax });
        }
    }
}
