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
    }
}
