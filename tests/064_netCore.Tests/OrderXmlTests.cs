using System;
using System.IO;
using netCore;
using Xunit;

namespace NetCoreTests
{
    public class OrderXmlTests
    {
        // Job: a panel ID is looked up in an order XML file (Root OBLEDEX > Cabinets > Cabinet >
        // Panels > Panel Id); IDs with regex characters match literally, others are not found.
        [Fact]
        public void ObledexXmlExistsPanel_FindsPanelByIdInOrderFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "order-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Root Name=\"OBLEDEX\"><Cabinets><Cabinet Name=\"C1\"><Panels>" +
                "<Panel Id=\"A(1).2\" Length=\"600\" Width=\"400\"/><Panel Id=\"P02\" Length=\"300\" Width=\"200\"/>" +
                "</Panels></Cabinet></Cabinets></Root>");

            Assert.True(XmlHelper.ObledexXmlExistsPanel(file, "A(1).2"));
            Assert.True(XmlHelper.ObledexXmlExistsPanel(file, "P02"));
            Assert.False(XmlHelper.ObledexXmlExistsPanel(file, "A(1)x2"));
            Assert.False(XmlHelper.ObledexXmlExistsPanel(file + ".missing", "P02"));
            File.Delete(file);
        }
    }
}
