using System.IO;
using System.Xml.Linq;
using Machine;
using Machine.Tests;
using Xunit;

namespace NcConfig.Tests
{
    [Collection("MachineTree")]
    public class CamTests
    {
        readonly ConfigTree tree;

        public CamTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void TheAutostartCommandRegistersCamConnectAndSavingWritesTheCamFlag()
        {
            // The workbench creates the /Workspace/Autostart class by its name (NcConfig.Cam.addin) and runs it at start.
            var command = (System.Windows.Input.ICommand)System.Activator.CreateInstance(typeof(CamViewModel).Assembly.GetType("NcConfig.CamCommand", true));
            command.Execute(null);
            var cam = CamViewModel.Instance;
            Assert.Contains(cam, MachineComponentsViewModel.Instance.Addins);
            Assert.False(cam.IsEnabled);

            // The components page's CAM switch is mirrored by the component.
#pragma warning disable 612
            MachineComponentsViewModel.Instance.IsCamEnable = true;
#pragma warning restore 612
            Assert.True(cam.IsEnabled);
            // The components page's save saves the component with it.
            Assert.True(MachineComponentsViewModel.Instance.Save());

            Assert.Equal("1", XElement.Load(tree.Active + "Pmts/Cam.pmtx").Element("CanCAMEnable").Value);
            double flag = 0;
            Assert.True(MachineComponentsViewModel.Instance.ReadParam("Cam", "CanCAMEnable", ref flag));
            Assert.Equal(1, flag);
        }
    }
}
