using System.Collections.Generic;
using System.Linq;
using netCore.Holes;
using netCore.MachinePoints;
using netCore.MapGObj;
using netCore.Model;
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class NetCoreUtilFaultTests
    {
        // Job: a straight 500 mm edge profile with an 18 mm edge band grown to the left-closing
        // side: the outer outline is the same line moved 18 up, two vertices and 500 long, not
        // the original line with the moved copy appended.
        [Fact]
        public void EdgeProfile_TwoVertexLine_OuterOutlineIsTheShiftedLine()
        {
            var line = new List<LwPolylineVertex> { new LwPolylineVertex(0, 0), new LwPolylineVertex(500, 0) };

            var side = PanelUtil3D.GetDXFLineVertex(line, 1, 18, 1, 1);

            Assert.Equal(2, side.DxfLwPolylineInner.Count);
            Assert.Equal(2, side.DxfLwPolylineOut.Count);
            Assert.All(side.DxfLwPolylineOut, v => Assert.Equal(18, v.Position.Y, 6));
            Assert.Equal(500, side.DxfVectorInfoList.Last().PreAllLength, 6);
        }

        // Job: a flat point path mapped onto a straight edge profile with vertices at X 0, 10, 20
        // and 30, centred at X 5: a point 15 from the centre lands exactly on the vertex at 20.
        // The mapping stops there and emits the passed vertices 10 and 20, rather than spinning.
        [Fact]
        public void EdgeProfileMapping_PointExactlyOnAFartherVertex_Finishes()
        {
            var profile = new List<VectorExpandForDxf3D>();
            for (int i = 0; i < 4; i++)
            {
                profile.Add(new VectorExpandForDxf3D
                {
                    Index = i, VectorPoint = new Vector2(10 * i, 0), PreLength = i == 0 ? 0 : 10, NextLength = i == 3 ? 0 : 10,
                    VectorPointNormalPre = new Vector2(0, 1), VectorPointNormalNext = new Vector2(0, 1),
                });
            }
            var points = new List<Vector3> { new Vector3(100, 0, 0), new Vector3(85, 0, 0) };

            var mapping = System.Threading.Tasks.Task.Run(() => PanelUtil3D.GetArcPointFromXOY(points, profile, new Vector3(100, 0, 0), new Vector3(5, 0, 0), 1));

            Assert.True(mapping.Wait(System.TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { 5d, 10d, 20d }, mapping.Result.Select(p => p.Item1.X).ToArray());
        }

        // Job: a recess cut in from the left edge, entering at Y 100 and leaving at Y 200, with
        // broken-edge passes at both ends: after a path that ended near one of the two ends, the
        // broken-edge cutting starts at that end. Without a previous path the leave end goes first.
        [Fact]
        public void BrokenEdgePasses_StartAtTheEndNearerThePreviousPath()
        {
            var param = new CDoorHandleParam(DoorHandlesType.InnerRectangle) { NeedBrokenSide = 1, BrokenSkinSpeed = 1000 };
            var tool = new CTool { Number = "1", ToolType = "MILLING_TOOL", Diameter = 10, MachingSpeed = 3000 };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var recess = new List<Vector3> { new Vector3(-20, 100, 0), new Vector3(50, 100, 0), new Vector3(50, 200, 0), new Vector3(-20, 200, 0) };
            var nearEntry = new Vector3(-30, 90, 0);
            var nearLeave = new Vector3(-30, 210, 0);

            var fromEntry = HandlesCommonUtil.GetBrokenInPoints(station, param, recess, tool, 600, 0, 400, 0, 1, 0, new List<Vector3> { nearEntry });
            var fromLeave = HandlesCommonUtil.GetBrokenInPoints(station, param, recess, tool, 600, 0, 400, 0, 1, 0, new List<Vector3> { nearLeave });
            var noPrevious = HandlesCommonUtil.GetBrokenInPoints(station, param, recess, tool, 600, 0, 400, 0, 1, 0, null);

            Assert.NotEmpty(fromEntry.Item1);
            Assert.NotEmpty(fromEntry.Item2);
            Assert.True(Vector3.Distance(nearEntry, fromEntry.Item1[0].Point) < Vector3.Distance(nearEntry, fromEntry.Item2[0].Point));
            Assert.True(Vector3.Distance(nearLeave, fromLeave.Item1[0].Point) < Vector3.Distance(nearLeave, fromLeave.Item2[0].Point));
            Assert.True(noPrevious.Item1[0].Point.Y > 150);
        }

        // Job: a door milling whose outline gives no radius limit (maxRadius 0) on the top face:
        // the 6 mm top milling cutter is offered, as it is for any positive limit it fits.
        [Fact]
        public void DoorMillingTools_ZeroMaxRadius_KeepsTheSameFaceCutter()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var tools = new List<CTool>
            {
                new CTool { Number = "1", ToolType = "MILLING_TOOL", Diameter = 6, MachingDepth = 30, OperatePlane = OperatePlaneFlags.ZTopBigger },
            };

            var withLimit = ToolsForObj.GetDoorToolsForMilling(tools, station, OperatePlaneFlags.ZTopBigger, 0, 50, 10, false, 400, 600, false);
            var noLimit = ToolsForObj.GetDoorToolsForMilling(tools, station, OperatePlaneFlags.ZTopBigger, 0, 0, 10, false, 400, 600, false);

            Assert.Equal(new[] { "1" }, withLimit.Select(t => t.Number).ToArray());
            Assert.Equal(new[] { "1" }, noLimit.Select(t => t.Number).ToArray());
        }

        // Job: a broken-skin outer milling that crosses a 600 x 400 panel along Y 100, then runs
        // outside it up to Y 300 and on to X 700: the split falls on the first segment, and the
        // working part still runs to the path's last point (700, 300).
        [Fact]
        public void BrokenSkinOuterMilling_SplitOnAnEarlierSegment_KeepsThePathEnd()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            var path = new List<Vector3> { new Vector3(-20, 100, 0), new Vector3(650, 100, 0), new Vector3(650, 300, 0), new Vector3(700, 300, 0) };
            var points = new List<MachiningSpeedPoint>();

            DeviceHelper.AddBrokenSkinStyle1Or2MachingPoints(path, new Vector3(0, 0, 5), new Vector3(0, 0, 20), points,
                600, 0, 400, 0, 600, 400, new Vector3(300, 200, 9), station, 6, MillingMachingType.BrokenSkin1PCX);

            Assert.Equal(new Vector3(700, 300, 5), points.Last().Point);
        }

        // Job: rebuilding a key hole from parameters saved with its machine ID: the key hole, its
        // parent links and its milling's parent link all carry that ID.
        [Fact]
        public void KeyHole_FromStoredMachineId_ParentLinksUseThatId()
        {
            var keyHole = ParamToDoorKeyHole.GetDoorKeyHoleFromParam(HoleFamilyTests.Panel(600, 400, 18), new CDoorKeyHoleParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Down, ArrowFace = OperatePlaneFlags.Right,
                DistanceX = 300, DistanceY = 60, CircleGreatDiameter = 12, CircleSmallDiameter = 6, DistanceBetweenCircles = 20, Depth = 18, ToolNo = "5",
                MachineId = "keyhole-1",
            });

            Assert.Equal("keyhole-1", keyHole.GuIdCode);
            Assert.Equal("keyhole-1", keyHole.ParentGuIdCode);
            Assert.Equal("keyhole-1", keyHole.ParentMainGuIdCode);
            Assert.Equal("keyhole-1", keyHole.DoorKeyHoleM.ParentGuIdCode);
            Assert.Equal("keyhole-1", keyHole.DoorKeyHoleM.ParentMainGuIdCode);
        }
    }
}
