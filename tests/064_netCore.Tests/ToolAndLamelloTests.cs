using System.Collections.Generic;
using System.Linq;
using netCore.MachinePoints;
using netCore.MapGObj;
using netCore.Model;
using netDxf;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class ToolAndLamelloTests
    {
        // Job: the tools offered for an 8 mm hole 10 deep in the top face are the everyday milling
        // cutters of that face that fit into the hole and reach its depth.
        [Fact]
        public void GetToolsForHole_KeepsMillingCuttersThatFitAndReach()
        {
            var tools = new List<CTool>
            {
                new CTool { Number = "1", ToolType = "MILLING_TOOL", Diameter = 6, MachingDepth = 20, OperatePlane = OperatePlaneFlags.Up, IsDefaultCraftTool = true },
                new CTool { Number = "2", ToolType = "MILLING_TOOL", Diameter = 10, MachingDepth = 20, OperatePlane = OperatePlaneFlags.Up, IsDefaultCraftTool = true },
                new CTool { Number = "3", ToolType = "MILLING_TOOL", Diameter = 6, MachingDepth = 20, OperatePlane = OperatePlaneFlags.Down, IsDefaultCraftTool = true },
                new CTool { Number = "4", ToolType = "MILLING_TOOL", Diameter = 6, MachingDepth = 5, OperatePlane = OperatePlaneFlags.Up, IsDefaultCraftTool = true },
                new CTool { Number = "5", ToolType = "MILLING_TOOL", Diameter = 6, MachingDepth = 20, OperatePlane = OperatePlaneFlags.Up, IsDefaultCraftTool = true, IsForLamello = true },
            };
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());

            var found = ToolsForObj.GetToolsForHole(tools, station, OperatePlaneFlags.Up, 8, 10, 400, 600);

            Assert.Equal(new[] { "1" }, found.Select(t => t.Number).ToArray());
        }

        // Job: a lamello saw slot on the top face plunges to its depth at the centre and swings the
        // blade by the jump distance to either side along Y (a slot running in X), then returns.
        [Fact]
        public void LamelloSawPath_PlungesAndSwingsAlongTheSlot()
        {
            var saw = new CTool { Number = "9", ToolType = "SAW", Diameter = 100 };

            var path = LamelloPos.GetLamelloSawPathPoints(OperatePlaneFlags.Top, 8, 10, new Vector3(300, 0, 18), saw, true);

            Assert.Equal(new[] { new Vector3(300, 0, 10), new Vector3(300, -10, 10), new Vector3(300, 10, 10), new Vector3(300, 0, 10) },
                path.Select(p => p.Point).ToArray());
        }
    }
}
