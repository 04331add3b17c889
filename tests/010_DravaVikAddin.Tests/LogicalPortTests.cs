using System.IO;
using System.Linq;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using Xunit;

namespace DravaVik.Addin.Tests
{
    /// <summary>The DravaVik logical ports that other pages pick from, through 045's manager and the add-in tree.</summary>
    public class LogicalPortTests
    {
        public LogicalPortTests()
        {
            Assert.NotNull(ConfigTree.Root);
        }

        [Fact]
        public void ThePortsOfTheModFileComeBackAsTheCustomerAddInGroup()
        {
            ConfigTree.Write(Path.Combine(ConfigTree.OEMConfig, "Tocs", "DravaVik", "DravaVik.mod"),
                "<Mods><DravaVik>" +
                "<Member Type=\"Boolean\" Name=\"StartButton\" Value=\"False\"><Attrs><GUID>g-1</GUID><Port>In</Port><Desc>${LS:DravaVik.Desc_StartButton,Start button}</Desc></Attrs></Member>" +
                "<Member Type=\"Int\" Name=\"Count\" Value=\"3\"><Attrs><GUID>g-2</GUID><Param>Control</Param></Attrs></Member>" +
                "</DravaVik></Mods>");

            var groups = LaserNc.GetService<ILogicalPortDefinitionManager>().GetLogicalPortDefinitions();

            // Count has no Port element, so it yields no port. Only StartButton forms this group.
            var group = groups.Single(g => g.Name == "客户插件");
            var port = group.PortDefinitions.Single();
            // The GPath is "Phoenix.G.DravaVik." plus the member Name. Desc is the fallback text
            // from the ${LS:key,text} form, and the port is configurable.
            Assert.Equal(("Phoenix.G.DravaVik.StartButton", PortTypes.In, "Start button", true), (port.GPath, port.Type, port.Desc, port.Configurable));
        }
    }
}
