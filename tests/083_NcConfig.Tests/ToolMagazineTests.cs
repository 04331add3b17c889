using System.IO;
using System.Xml.Linq;
using Machine;
using NcConfig;
using Xunit;

namespace NcConfig.Tests
{
    public class ToolMagazineTests : IClassFixture<ComponentTree>
    {
        readonly ComponentTree tree;

        public ToolMagazineTests(ComponentTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void TheToolMagazineCommandLoadsTheCylinderSettingsAndSaveWritesTheEditedModeAndCountToTheActivePmts()
        {
            // The machine maker's magazine: multi-frequency, 4 cylinders.
            tree.Write(tree.Default + "Pmts/ToolCylinders.pmtx", "<?xml version=\"1.0\"?><Pmt Name=\"ToolCylinders\"><CylType>1</CylType><Count>4</Count></Pmt>");

            // As the workbench's /Workspace/Autostart runs it.
            ComponentTree.Run("/Workspace/Autostart/ToolMagazine");

            var magazine = ToolMagazineViewModel.Instance;
            Assert.Contains(magazine, MachineComponentsViewModel.Instance.Addins);
            Assert.True(magazine.IsEnabled);
            Assert.True(magazine.IsMultiFrequency);
            Assert.Equal(4, magazine.CylCount);
            Assert.False(magazine.IsModified);

            // The page's radio and cylinder count, then the workbench's save.
            magazine.IsFourCylinderDoubleFrequency = true;
            magazine.CylCount = 6;
            Assert.False(magazine.IsMultiFrequency);
            Assert.True(magazine.IsModified);
            // Save writes the edit and clears the modified flag.
            Assert.True(magazine.Save());

            Assert.False(magazine.IsModified);
            var saved = XElement.Load(tree.Active + "Pmts/ToolCylinders.pmtx");
            Assert.Equal("2", saved.Element("CylType").Value);
            Assert.Equal("6", saved.Element("Count").Value);
            // The default file keeps the maker's count of 4.
            Assert.Equal("4", XElement.Load(tree.Default + "Pmts/ToolCylinders.pmtx").Element("Count").Value);
        }
    }
}
