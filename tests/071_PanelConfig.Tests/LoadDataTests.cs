using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.Core;
using NcConfig;
using Xunit;

namespace PanelConfig.Tests
{
    /// <summary>
    /// PanelViewModel.Instance (its constructor runs LoadData) on a machine program made here: Bin\Bootstrapper.cfg, the
    /// board driver stand-in in Bin\DriverCH365 with placeholder tree images, CNC.lua, the bus topology, 084's .addin in the add-in tree, a user M-code
    /// in OEMConfig\Tocs\User\MCode.list and the default/active StubCommands.zua. WPF at run time is the stand-in.
    /// </summary>
    public class LoadDataTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "panel-071-load-" + Guid.NewGuid().ToString("N"));

        string Dir(params string[] parts)
        {
            // The trailing separator lets callers append file names with +.
            return Path.Combine(new[] { root }.Concat(parts).ToArray()) + Path.DirectorySeparatorChar;
        }

        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public void Dispose()
        {
            // An IOException is ignored so that a file still held open does not fail the test.
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        [Fact]
        public void LoadDataBindsTheKeysOfTheLayeredStubCommandsToKnownCommands()
        {
            string bin = Dir("Bin"), oem = Dir("OEMConfig"), active = Dir("ActiveConfig"), def = Dir("DefaultConfig");
            var output = Path.GetDirectoryName(typeof(LoadDataTests).Assembly.Location);
            Directory.CreateDirectory(bin + "DriverCH365");
            foreach (var file in Directory.GetFiles(Path.Combine(output, "DriverCH365")))
                File.Copy(file, Path.Combine(bin, "DriverCH365", Path.GetFileName(file)));
            // Bootstrapper.cfg points every config folder into this temp tree.
            Write(bin + "Bootstrapper.cfg", new XElement("Bootstrapper", new XElement("ActiveConfigDir", active), new XElement("OEMConfigDir", oem),
                new XElement("DefaultConfigDir", def), new XElement("TocsDir", Dir("Bin", "Tocs")), new XElement("UIDir", Dir("UI")), new XElement("AppName", "NcStudio")).ToString());
            Write(def + "CNC.lua", "CNC = { InitAxesCount = 3; AxesCount = 3; ActualAxesCount = 3; IsMulitZ = false; NumZ = 1; IsLD3S = false; SlaveIndex = -1;\n" +
                "  Axes = { { Name = 'X', Id = 0, Type = 0, AxisNameType = 0, IsAxisEnable = true, IsParallel = false } };\n" +
                "  ServoAxis = { IsEnableServo = false, ServoIndex = -1 }; DblAxis = { IsEnableDbl = false, Master = 1 }; ServoSpindle = { IsServoSpindle = false, Index = { } } }\n");
            Write(oem + "Tocs.lua", "Tocs = { }\nTocs.__TocFiles = { }\n");
            Write(oem + "Connection.cfg", "<Connection><Bus><Controller Type=\"LD5E\" /></Bus><Bus /></Connection>");
            Write(oem + "PortProtection.xml", "<Config />");
            Write(active + "IOMap.cfg", "<IO />");
            // ControllerType.cfg is taken from the source tree four levels above the test output.
            Write(Dir("data", "NcConfig") + "ControllerType.cfg", File.ReadAllText(Path.Combine(output, "../../../../055_NcConfig/data/NcConfig/ControllerType.cfg")));
            // This makes "UsersMCode.M100" a known command.
            Write(oem + "Tocs/User/MCode.list", "M100,Clamp,UsersMCode.M100,User/M100.lua\n");
            Write(def + "StubCommands.zua", "StubCommandsBinding = {}\nMCodeCommandsBinding = {}\nStubCommandsBinding.K1 = \"UsersMCode.M100\"\n");
            // The active file clears K1, binds K2, and binds K3 to an unknown command. The
            // expected keys are "", M100, "" because an unknown command is not bound.
            Write(active + "StubCommands.zua", "StubCommandsBinding.K1 = nil\nStubCommandsBinding.K2 = \"UsersMCode.M100\"\nStubCommandsBinding.K3 = \"NoSuchCommand\"\n");
            PropertyService.InitializeService(Dir("config"), Dir("data"), "NcConfig");
            AddInTree.Load(new[] { Path.Combine(output, "NcConfig.Device.addin") });
            // These must be set before Instance is first read, since its constructor runs LoadData
            // against them.
            ConfigManager.BaseDirectory = bin;
            Phoenix.Reload();

            var vm = PanelViewModel.Instance;

            Assert.Contains(vm.CommandList, c => c.OwnCommand.RealName == "UsersMCode.M100");
            Assert.Equal(new[] { "", "UsersMCode.M100", "" }, vm.PanelButtons.Take(3).Select(b => b.RealName).ToArray());
            // Loading alone must not mark the panel modified.
            Assert.False(vm.IsModified);
        }
    }
}
