using System.Linq;
using netCore.ParamHelper;
using netHole;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class DoorHardwareTests
    {
        // Job: three hinges spread evenly along a 600 mm door edge, 50 from each end, each 35
        // long: the free run 600 - 50 - 50 - 35 = 465 gives a pitch of 232.5, so the hinges
        // start at 50, 282.5 and 515, all under one parent.
        [Fact]
        public void DoorHinges_EvenlySpreadAlongTheEdge()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var param = new CDoorHingeParam
            {
                CurMachiningFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Left, CreateType = 1, Amount = 3,
                DistanceXUp = 50, DistanceXDown = 50, Length = 35, Depth = 12,
            };

            var hinges = ParamToDoorHinge.GetDoorHingesFromParam(panel, param);

            Assert.Equal(new[] { 50d, 282.5, 515d }, hinges.Select(h => h.ParamObj.DistanceXUp).ToArray());
            Assert.Single(hinges.Select(h => h.ParentGuIdCode).Distinct());
        }

        // Job: a normal hinge recess milled from the door edge with face A chosen sits like its
        // holes, measured down from face A at the top: 3 from the face plus half the 10 width
        // puts its centre line 8 below the top of an 18 door, at 10.
        [Fact]
        public void DoorHinge_EdgeSlotOnFaceA_IsMeasuredFromTheTop()
        {
            var hinge = ParamToDoorHinge.GetDoorHingesFromParam(HoleFamilyTests.Panel(600, 400, 18), new CDoorHingeParam
            {
                CurMachiningFace = OperatePlaneFlags.Up, CurFace = OperatePlaneFlags.OperateFaceA, Direction = OperatePlaneFlags.OperateFaceC,
                ArrowFace = OperatePlaneFlags.OperateFaceE, CreateType = 1, Amount = 1, DistanceXUp = 100, DistanceXDown = 100,
                Length = 35, Width = 10, SideToDownPanel = 3, Depth = 12,
            }).Single();

            Assert.Equal(10, hinge.HingeSlotOut.StartPoint.Z, 6);
        }

        // Job: four hinge cups (35 mm) along a 2000 mm door, 100 from each end: the run
        // 2000 - 200 splits into 600 steps (100, 700, 1300, 1900), 22.5 in from the edge; each
        // cup has two 3 mm screw holes 24 to either side and 9.5 nearer the edge (y 13).
        [Fact]
        public void DoorGemels_CupsWithScrewHoles()
        {
            var gemels = ParamToDoorGemel.GetDoorGemelsFromParam(HoleFamilyTests.Panel(2000, 500, 18), new CDoorGemelParam
            {
                CurFace = OperatePlaneFlags.Up, ArrowFace = OperatePlaneFlags.Left, Direction = OperatePlaneFlags.Top, CreateType = 1, HolesAmount = 4,
                DistanceXUp = 100, DistanceXDown = 100, DistanceY = 22.5, Diameter = 35, Depth = 12, IsProcess = true,
                CreateScrewHoles = true, DistanceScrewX1 = 24, DistanceScrewX2 = 24, DistanceScrewY = 9.5, ScrewDiameter = 3, DepthScrew = 10,
            });

            Assert.Equal(new[] { 100d, 700d, 1300d, 1900d }, gemels.Select(g => g.GemelHole.CenterPoint.X).ToArray());
            Assert.All(gemels, g => Assert.Equal(22.5, g.GemelHole.CenterPoint.Y));
            Assert.Equal(new[] { new netDxf.Vector3(76, 13, 0), new netDxf.Vector3(124, 13, 0) }, gemels[0].ScrewHoleList.Select(h => h.CenterPoint).ToArray());
        }

        // Job: a heaven-earth pivot plate in the far right corner (0, 0 from the edges): a 3 mm
        // L-shaped pocket 60 x 20 along the far edge and 25 x 50 down the right edge, and an
        // 8 mm pocket 40 x 10 / 12 x 30 inside it, both starting at the corner (600, 400).
        [Fact]
        public void HeavenEarthUp_CornerPockets()
        {
            var pivot = ParamToHeavenEarth.GetHeavenEarthUpFromParam(HoleFamilyTests.Panel(600, 400, 18), new netModel.netHole.CreatingEditingParam.CHeavenEarthUpParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.CPlaneY2, ArrowFace = OperatePlaneFlags.CPlaneX1, IsProcess = true, ToolNum = "5",
                YShallowLength = 60, YShallowWidth = 20, XShallowLength = 50, XShallowWidth = 25, ShallowDepth = 3,
                YDeepLength = 40, YDeepWidth = 10, XDeepLength = 30, XDeepWidth = 12, DeepDepth = 8,
            });

            Assert.Equal(new[] { (600d, 400d), (540d, 400d), (540d, 380d), (575d, 380d), (575d, 350d), (600d, 350d), (600d, 400d) },
                pivot.VerOutMiling.Vertexes.Select(v => (v.Position.X, v.Position.Y)).ToArray());
            Assert.Equal(new[] { (600d, 400d), (560d, 400d), (560d, 390d), (588d, 390d), (588d, 370d), (600d, 370d), (600d, 400d) },
                pivot.VerInMiling.Vertexes.Select(v => (v.Position.X, v.Position.Y)).ToArray());
            Assert.Equal((3d, 8d), (pivot.VerOutMiling.Depth, pivot.VerInMiling.Depth));
        }
    }
}
