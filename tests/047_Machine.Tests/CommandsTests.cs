using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Startup;
using NcConfig;
using NcConfig.Controls.ConfigTree;
using WpfTestSupport;
using Xunit;

namespace Machine.Tests
{
    /// <summary>
    /// The Machine menu's commands as the workbench runs them. CustomIconCommand is not here: its Run opens a WinForms
    /// file dialog first and has no seam taking the chosen file.
    /// </summary>
    [Collection("MachineTree")]
    public class CommandsTests
    {
        readonly ConfigTree tree;

        public CommandsTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void UpdateParameterArchivesAnOldOemParamViewAndRegeneratesIt()
        {
            var old = "<ParamView><Item Path=\"#Phoenix.G.CNC.Speed\" /></ParamView>";
            File.WriteAllText(tree.Oem + "ParamView.xml", old);
            // The view is regenerated from the components loaded: at least one (here Grab, not in Tocs.lua, so off).
            new FolderAddin("Grab", tree.Dir("Components", "Grab"));
            WpfStandIn.ClearMessages();

            new UpdateParameterCommand().Run();

            Assert.Equal(old, File.ReadAllText(tree.Oem + "_ObsoleteFile/ParamView.xml"));
            var cates = XElement.Load(tree.Oem + "ParamView.xml").Element("Category").Descendants("Cate");
            Assert.Equal("#Phoenix.G.CNC.Speed", (string)cates.Single(c => (string)c.Attribute("MainNo") == "Base").Element("Item").Attribute("Path"));
            Assert.Equal(new[] { "NcConfigAddins.Machine.UpdateSuccessed" }, WpfStandIn.MessageTexts());
        }

        [Fact]
        public void RunSimulatorWritesABatchThatClosesThenStartsTheSimulatorOfEachControllerInConnectionCfg()
        {
            // Run() writes NcStudio.Simulators.bat and then starts it through cmd (Windows only): only the writing is run here.
            var command = new RunSimulatorCommand();
            typeof(RunSimulatorCommand).GetMethod("SaveNcStudioSimulatorsBatFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, null);

            var bat = File.ReadAllText(Path.Combine(ConfigManager.BaseDirectory, "NcStudio.Simulators.bat"), Encoding.Default);
            var close = bat.IndexOf("taskkill /IM LambdaSimulator.exe");
            var start = bat.IndexOf("start \"Lambda\" \"%~dp0\\DriverCH365\\LambdaSimulator.exe\" \"LD5E\"");
            Assert.True(close > 0 && start > close, bat);
        }

        [Fact]
        public void TheAutostartCommandBindsTheMachinePartNodeToTheComponentsPageAndTheOlderOneRebindsIt()
        {
            var node = ConfigTreeService.FindTreeItem("MachinePart");

            SDBootstrapper.RunAutostart();
            Assert.IsType<MachineComponentsViewCommand>(node.Command);
            node.Command.Execute(node);
            node.Command.Execute(node);
            var page = Assert.Single(SD.Workbench.ViewContentCollection.OfType<MachineComponentsContent>());

            new MachineComponentsAutoCommand().Run();
            Assert.IsType<MachineComponentsCommand>(node.Command);
            node.Command.Execute(node);
            var older = Assert.Single(SD.Workbench.ViewContentCollection.OfType<MachineComponentsView>());
            SD.Workbench.CloseView(page, true);
            SD.Workbench.CloseView(older, true);
        }
    }
}
