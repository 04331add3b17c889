using System.Linq;
using netCore.MachinePoints;
using netCore.ParamHelper;
using netDxf;
using netModel;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class JoineryTests
    {
        static readonly PanelSimpleForRotate Box = new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0);
        static readonly CTool Cutter6 = new CTool { Number = "5", ToolType = "MILLING_TOOL", Diameter = 6, SafeDist = 10, SingleMaxMachingDepth = 20 };

        // Job: a tenon-joint rebate 10 wide and 6 deep along the right edge of a 600 x 400 x 18
        // panel: centre (595, 200, 15), outline 590..600 x 0..400; cut in 5 mm steps, so the
        // 6 mm cutter runs at x = 600 + 3 - 5 = 598, then 593 (its edge reaching 590).
        [Fact]
        public void TenonJointKnife_RebateAlongTheEdge()
        {
            var knife = ParamToTenonJointKnife.GetTenonJointKnifeFromParam(HoleFamilyTests.Panel(600, 400, 18), new TenonJointKnifeParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Right, Width = 10, Depth = 6, SingleFeedRate = 5, MachiningSpeed = 3000, ToolNo = "5",
            });

            Assert.Equal(new Vector3(595, 200, 15), knife.CenterPoint);
            Assert.Equal(new[] { new Vector2(600, 0), new Vector2(600, 400), new Vector2(590, 400), new Vector2(590, 0), new Vector2(600, 0) }, knife.Vertexes.Select(v => v.Position).ToArray());
            var path = TenonJointKnifePos.GetMachiningSpeedPoints(knife, Box, Cutter6);
            Assert.Equal(new[] { 598d, 593d }, path.Select(p => p.Point.X).Distinct().ToArray());
            Assert.Equal(new[] { 406d, -6d }, path.Select(p => p.Point.Y).Distinct().ToArray());
        }

        // Job: three blind slots 30 x 8 in the left edge, 5 deep, evenly between 100 from each
        // end of the 400 edge (at 100, 200, 300), 9 up from the lower face; the 6 mm cutter
        // circles radius (8 - 6) / 2 = 1 around the 22 long centre line.
        [Fact]
        public void WindowBlind_EvenlySpreadSideSlots()
        {
            var blind = ParamToWindowBlind.GetWindowBlindFromParam(HoleFamilyTests.Panel(600, 400, 18), new CWindowBlindParam
            {
                CurFace = OperatePlaneFlags.Front, Direction = OperatePlaneFlags.Left, ArrowFace = OperatePlaneFlags.Up, SideToDownPanel = 9,
                CreateType = 1, Amount = 3, DistanceXUp = 100, DistanceXDown = 100, Depth = 5, Length = 30, Width = 8, ToolNo = "5",
            });

            Assert.Equal(new[] { new Vector3(5, 100, 9), new Vector3(5, 200, 9), new Vector3(5, 300, 9) }, blind.CenterPointList.Select(c => c.Item1).ToArray());
            Assert.Equal(new[] { new Vector3(5, 122, 9), new Vector3(5, 222, 9), new Vector3(5, 322, 9) }, blind.CenterPointList.Select(c => c.Item2).ToArray());
            var cut = WindowBlindPos.GetMachiningSpeedPoints(blind, Box, Cutter6).Where(p => p.Point.X == 5).ToList();
            Assert.Equal(8, cut.Min(p => p.Point.Z), 6);
            Assert.Equal(10, cut.Max(p => p.Point.Z), 6);
        }

        // Job: female dovetails 40 long, 10 deep at 45° on the front edge, from the right end
        // at 100 and then every 200 while they fit (100, 300, 500 → x = 500, 300, 100); each
        // mouth is 40 - 2·10 = 20 wide at the edge.
        [Fact]
        public void Dovetail_FemaleSocketsAlongTheEdge()
        {
            var dovetail = ParamToDoorDovetail.GetDoorDovetailFromParam(HoleFamilyTests.Panel(600, 400, 18), new DoorDovetailParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.FaceSide1, ArrowFace = OperatePlaneFlags.FaceSide4, IsMale = false, StraightDowelType = 1,
                Angle = 45, Depth = 10, Width = 20, Length = 40, Distance = 100, IntervalDistance = 200, ToolNo = "5",
            });

            Assert.Equal(new[] { 500d, 300d, 100d }, dovetail.CenterPointList.Select(c => c.X).ToArray());
            var mouth = dovetail.Vertexes[0].Where(v => v.Position.Y == 0).Select(v => v.Position.X).ToArray();
            Assert.Equal(20, mouth.Max() - mouth.Min(), 6);
        }

        // Job: two male waist dowels in the front edge, 100 from each end of the 600 edge,
        // 10 deep, 10 below the upper face: centres (100, 10, 8) and (500, 10, 8).
        [Fact]
        public void WaistDowel_MaleTenonsAlongTheEdge()
        {
            var param = new CWaistDowelParam { CurFace = OperatePlaneFlags.None, ZDirDatumFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Front, ArrowFace = OperatePlaneFlags.Left, IsEnableForFemale = false };
            param.MaleTenonParam = new CWaistDowelChildParam { CreateType = 1, Amount = 2, DistanceXUp = 100, DistanceXDown = 100, Depth = 10, Length = 30, Width = 8, ToolNo = "5" };

            var dowel = ParamToWaistDowel.GetWaistDowelFromParam(HoleFamilyTests.Panel(600, 400, 18), param);

            Assert.Equal(new[] { new Vector3(100, 10, 8), new Vector3(500, 10, 8) }, dowel.CenterPointListForMale.ToArray());
        }
    }
}
