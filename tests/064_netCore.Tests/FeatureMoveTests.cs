using System.Collections.Generic;
using netCore.Strategy;
using netDxf;
using netHole;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class FeatureMoveTests
    {
        // Job: the move edit shifts the chosen features by the move-craft distances; a hole on the
        // top face moves in X and Y only, a hole in the left face in Y and Z only.
        [Fact]
        public void Move_ShiftsHolesByTheMoveCraftDistances()
        {
            CHoleVar.MoveCraftParam.XPlusMoveDistance = 10;
            CHoleVar.MoveCraftParam.YPlusMoveDistance = -5;
            CHoleVar.MoveCraftParam.ZPlusMoveDistance = 2;
            var top = new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(100, 50, 18) };
            var side = new CBaseHole { OperatePlane = OperatePlaneFlags.Left, CenterPoint = new Vector3(0, 50, 9) };
            var panel = new CBasePanel { Length = 600, Width = 400, Thickness = 18 };

            new StrategyContext().Move(new List<BaseCamObject> { top, side }, panel);

            Assert.Equal(new Vector3(110, 45, 18), top.CenterPoint);
            Assert.Equal(new Vector3(0, 45, 11), side.CenterPoint);
        }
    }
}
