using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints;
using netCore.ParamHelper;
using netDxf;
using netHole;
using netModel;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class LockFamilyTests
    {
        // Job: a lock pocket on the panel face, 100 from the front edge and 200 from the left,
        // opening to the right: narrow part 30 x 6, wide part 20 x 12, 3 and 6 deep. The outline
        // spans 180..230 x 94..106; the cutter plunges at the centre, runs 20 back at the shallow
        // depth, 30 forward at the deep one, and leaves at the centre.
        [Fact]
        public void Lock_FromParameters_OutlineAndPath()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var param = new CLockParam
            {
                CurFace = OperatePlaneFlags.窄边前面, DirectionFace = OperatePlaneFlags.下边面, ArrowFace = OperatePlaneFlags.左边侧面,
                DistanceForDirectionFace = 100, DistanceForArrowFace = 200, Direction = LockDirection.Right,
                NarrowLength = 30, NarrowWidth = 6, WideLength = 20, WideWidth = 12, ShallowDepth = 3, DeepDepth = 6,
            };
            bool canCreate = false;

            CBaseLock lockObj = ParamToLock.GetLockFromParam(panel, param, null, ref canCreate);

            Assert.True(canCreate);
            Assert.Equal(new Vector3(200, 100, 18), lockObj.CenterPoint);
            Assert.Equal(new[] { 180d, 230d, 94d, 106d, 12d, 18d }, new[] { lockObj.XMin, lockObj.XMax, lockObj.YMin, lockObj.YMax, lockObj.ZMin, lockObj.ZMax });

            var tool = new CTool { Number = "5", ToolType = "MILLING_TOOL", Diameter = 6, SafeDist = 10 };
            var path = LockPos.GetMachiningSpeedPoints(param, new PanelSimpleForRotate(600, 400, 18, 600, 0, 400, 0), tool);

            Assert.Equal(new[]
            {
                new Vector3(200, 100, 28), new Vector3(200, 100, 18), new Vector3(200, 100, 15), new Vector3(180, 100, 15),
                new Vector3(180, 100, 12), new Vector3(230, 100, 12), new Vector3(200, 100, 12), new Vector3(200, 100, 18), new Vector3(200, 100, 28),
            }, path.Select(p => p.Point).ToArray());
        }
    }
}
