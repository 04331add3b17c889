using System.Linq;
using netCore.ParamHelper;
using netDxf;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class CustomDiagramTests
    {
        // Job: a shape drawn point by point in relative coordinates (start 100/100, then +200 in
        // X, +100 in Y, -200 in X) becomes the 200 x 100 outline 100..300 x 100..200 on the top
        // face, and a drawn 8 mm hole at 200/150 becomes a hole of the diagram.
        [Fact]
        public void CustomDiagram_RelativePoints_OutlineAndHole()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var param = new CCustomDiagramParam { CurFace = OperatePlaneFlags.Up, CoordinateMethod = 1, Depth = 5, ToolNo = "7" };
            param.CustomerPosCoors.Add(new CustomPosition { ID = "1", X = 100, Y = 100 });
            param.CustomerPosCoors.Add(new CustomPosition { ID = "2", X = 200, Y = 0 });
            param.CustomerPosCoors.Add(new CustomPosition { ID = "3", X = 0, Y = 100 });
            param.CustomerPosCoors.Add(new CustomPosition { ID = "4", X = -200, Y = 0 });
            param.CustomerHoles.Add(new CustomHole { ID = "h1", CenterPointX = 200, CenterPointY = 150, Diameter = 8, Depth = 10 });

            var diagram = ParamToCustomDiagram.GetCustomDiagramFromParam(panel, param);

            Assert.Equal(new[] { 100d, 300d, 100d, 200d }, new[]
            {
                diagram.Vertexes.Min(v => v.Position.X), diagram.Vertexes.Max(v => v.Position.X),
                diagram.Vertexes.Min(v => v.Position.Y), diagram.Vertexes.Max(v => v.Position.Y),
            });
            Assert.Single(diagram.Holes);
            Assert.Equal(200, diagram.Holes[0].CenterPoint.X, 6);
            Assert.Equal(150, diagram.Holes[0].CenterPoint.Y, 6);
            Assert.Equal(8, diagram.Holes[0].Diameter, 6);
        }
    }
}
