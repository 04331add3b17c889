using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints.DoorHandle;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class DoorHandleTests
    {
        static Vector2[] Outline(CDoorHandleParam param) =>
            ParamToDoorHandle.GetDoorHandleFromParam(HoleFamilyTests.Panel(600, 400, 18), param).Vertexes.Select(v => v.Position).ToArray();

        // Job: a moon handle of radius 20, 100 from the left edge and 50 in from the far edge,
        // seen from the back side: the square 80..120 x 330..370 gets its four corners rounded
        // by quarter arcs (bulge tan 22.5°), which leaves the circle through its four edge
        // midpoints. (Before GetTheta measured clockwise, the fillet ends fell outside the square.)
        [Fact]
        public void CircleMoon_IsACircleOfTheRadius()
        {
            var outline = ParamToDoorHandle.GetDoorHandleFromParam(HoleFamilyTests.Panel(600, 400, 18), new CDoorHandleParam(DoorHandlesType.CircleMoon)
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.铣刀平面底面, ArrowFace = OperatePlaneFlags.LEFT, DistanceX = 100, DistanceY = 50, Radius = 20, Depth = 10,
            }).Vertexes;

            Assert.Equal(new[] { new Vector2(100, 330), new Vector2(120, 350), new Vector2(100, 370), new Vector2(80, 350), new Vector2(100, 330) },
                outline.Select(v => v.Position).ToArray());
            Assert.All(outline.Take(4), v => Assert.Equal(System.Math.Tan(System.Math.PI / 8), v.Bulge, 9));
        }

        // Job: a triangle handle (code 17) 100 long, 100 from the left, with a 10 mm short side
        // and both slopes at 45°: the apex lies (100 - 10)·1·1/2 + 10 = 55 deep, 55 in from the
        // far end, so the outline runs (200,400) → (145,345) → (100,390) → (100,400).
        [Fact]
        public void TriAngle_ReachesItsPositionClass()
        {
            var outline = Outline(new CDoorHandleParam(DoorHandlesType.TriAngle)
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.铣刀平面底面, ArrowFace = OperatePlaneFlags.FacePosY,
                DistanceX = 100, DistanceY = 10, Length = 100, SideAngle = 45, SideDownAngle = 45, Depth = 10,
            });

            Assert.Equal(new[] { new Vector2(200, 400), new Vector2(145, 345), new Vector2(100, 390), new Vector2(100, 400) },
                outline.Select(p => new Vector2(System.Math.Round(p.X, 6), System.Math.Round(p.Y, 6))).ToArray());
        }

        // Job: an inner-rectangle handle on the bottom face of a butt-joint door has its side slot
        // 6 above that face (InnerSlotZCoor 6, 3 high, panel 18): a 4 mm saw blade cuts it in one
        // pass at Z 6, the height the milling cutter uses, not mirrored to 12.
        [Fact]
        public void InnerRectangle_BottomFace_SawCutsTheSideSlotAtItsHeight()
        {
            foreach (var toolType in new[] { "MILLING_TOOL", "SAW_TOOL" })
            {
                var param = new CDoorHandleParam(DoorHandlesType.InnerRectangle)
                {
                    CurFace = OperatePlaneFlags.Bottom, Direction = OperatePlaneFlags.铣刀平面底面, ArrowFace = OperatePlaneFlags.Left,
                    DistanceX = 100, Length = 100, Width = 20, Depth = 10, InnerSlotZCoor = 6, InnerSlotHeight = 3, InnerSlotWidth = 10, InnerSlotLengthen = 5,
                };
                var tool = new CTool { Number = "1", ToolType = toolType, Diameter = 100, SawThickness = 4, SafeDist = 10, MachingSpeed = 3000 };
                var points = HandlePosFactory.GetHandlePos(DoorHandlesType.InnerRectangle, new GlobalProcessParamUtil(1, new Dictionary<string, object>()),
                    new CBaseDoorHandle { HandleInnerSlot = new CBaseSlot() }, param, tool, new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0), MachineStyleEnum.Butt).GetMachingPoints();

                Assert.NotEmpty(points);
                Assert.All(points, p => Assert.Equal(6, p.Point.Z, 6));
            }
        }

        // Job: a full-depth (18) inner-buckle pocket worked from the AR face with a 6 mm side tool
        // and edge clearing: the edge is cleared at both faces, Z 0 and Z 18, and the slot levels
        // at Z 6 and 12 (the second run backwards) are cut at the machining speed 3000.
        [Fact]
        public void InnerBuckle_SideTool_ClearsBothFacesAndCutsEveryLevel()
        {
            var param = new CDoorHandleParam(DoorHandlesType.InnerBuckle)
            {
                CurFace = OperatePlaneFlags.AR, Direction = OperatePlaneFlags.铣刀平面底面, ArrowFace = OperatePlaneFlags.Left,
                DistanceX = 100, Length = 100, Width = 20, Depth = 18, NeedClearEdge = 1, ClearEdgeThickness = 10, ClearEdgeSpeed = 2000,
            };
            var tool = new CTool { Number = "1", ToolType = "MILLING_TOOL", OperatePlane = OperatePlaneFlags.Left, Diameter = 6, SafeDist = 10, MachingSpeed = 3000, FeedSpeed = 5000, MachingDepth = 30 };
            var points = HandlePosFactory.GetHandlePos(DoorHandlesType.InnerBuckle, new GlobalProcessParamUtil(1, new Dictionary<string, object>()),
                new CBaseDoorHandle(), param, tool, new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0), MachineStyleEnum.Butt).GetMachingPoints();

            Assert.Equal(new[] { 0d, 18d }, points.Where(p => p.SpeedType == SpeedType.清边加工).Select(p => p.Point.Z).Distinct().OrderBy(z => z).ToArray());
            var levels = points.Where(p => p.Point.Z == 6 || p.Point.Z == 12).ToList();
            Assert.Equal(4, levels.Count);
            Assert.All(levels, p => Assert.Equal(3000, p.MillingSpeed));
        }
    }
}
