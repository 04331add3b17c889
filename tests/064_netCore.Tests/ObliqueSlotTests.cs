using System.Linq;
using netCore.ParamHelper;
using netDxf;
using netHole;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class ObliqueSlotTests
    {
        // Job: a 45° oblique slot along the right edge of an 18 mm panel leaving 8: depth 10,
        // width tan 45°·10 = 10, trimmed 50 at one end and 30 at the other: 320 long from y 50
        // to 370, centre (595, 210, 8 + 5).
        [Fact]
        public void ObliqueSlot_FromParameters()
        {
            bool canCreate = false;
            var slot = ParamToObliqueSlot.GetObliqueSlotFromParam(HoleFamilyTests.Panel(600, 400, 18), new CObliqueSlotParam
            {
                CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Right, ArrowFace = OperatePlaneFlags.BackWard,
                DepthLeave = 8, Angle = 45, BuckleLenUp = 50, BuckleLenDown = 30, ToolNo = "5",
            }, ref canCreate, null);

            Assert.True(canCreate);
            Assert.Equal(new[] { 595d, 210d, 13d, 320d, 10d, 10d }, new[] { slot.XCoor, slot.YCoor, slot.ZCoor, slot.Length, slot.Width, slot.Depth }.Select(d => System.Math.Round(d, 6)));
            Assert.Equal(new[] { new Vector2(600, 50), new Vector2(600, 370), new Vector2(590, 370), new Vector2(590, 50), new Vector2(600, 50) },
                slot.Vertexes.Select(v => new Vector2(System.Math.Round(v.Position.X, 6), System.Math.Round(v.Position.Y, 6))).ToArray());
        }
    }
}
