using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ICSharpCode.Core;
using Xunit;

namespace NcConfig.Tests
{
    public class PackUpPublishTests
    {
        static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string path = "")
        {
            return Path.GetDirectoryName(path);
        }

        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void TheCommandsTakePackUpAndItsArgumentsFromTheAddIn()
        {
            AddInTree.Load(new[] { Path.Combine(SourceDir(), "../../070_NcConfig/src/NcConfig.PackUpPublish.addin") });
            var command = new MultiConfigPackUpCommand();
            Func<string, string> field = name => (string)typeof(MultiConfigPackUpCommand).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(command);

            string boot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..");
            Assert.Equal(Path.Combine(boot, "Bin/PackUp.exe"), field("PackUpPath"));
            Assert.StartsWith(Path.Combine(boot, "Bin\\PackUp.cfg") + " --publish", field("PackUpArgs"));
        }

        [Fact]
        public void TheMultiConfigPackMergesOemAndActiveIntoDefaultConfig()
        {
            string root = Path.Combine(Path.GetTempPath(), "packup-070-" + Guid.NewGuid().ToString("N"));
            string oem = Path.Combine(root, "OemConfig"), active = Path.Combine(root, "ActiveConfig"), target = Path.Combine(root, "DefaultConfig");
            Write(Path.Combine(target, "IOMap.cfg"), "<IO><I L=\"X.Start\" P=\"1\" /><O L=\"Y.Lamp\" P=\"2\" /></IO>");
            Write(Path.Combine(target, "BitPort.cfg"), "<BitPort><Controller Name=\"LD5S\"><Port Name=\"In0\" Value=\"a\" /></Controller></BitPort>");
            Write(Path.Combine(target, "StubCommands.zua"), "StubCommandsBinding.K1 = \"Start\"\nStubCommandsBinding.K2 = nil");
            Write(Path.Combine(oem, "IOMap.cfg"), "<IO><I L=\"X.Start\" P=\"5\" /><I L=\"X.Door\" P=\"6\" /></IO>");
            Write(Path.Combine(oem, "BitPort.cfg"), "<BitPort><Controller Name=\"LD5S\"><Port Name=\"In0\" Value=\"b\" /><Port Name=\"In1\" Value=\"c\" /></Controller><Controller Name=\"EX\" /></BitPort>");
            Write(Path.Combine(oem, "Config.cfg"), "<Config />");
            Write(Path.Combine(oem, "OEM_DAC", "a.dac"), "dac");
            Write(Path.Combine(active, "StubCommands.zua"), "StubCommandsBinding.K2 = \"Pause\"\nStubCommandsBinding.K3 = \"Stop\"");
            Write(Path.Combine(active, "Pmts", "Home.pmtx"), "<Pmt />");

            var command = new MultiConfigPackUpCommand();
            Assert.True(command.CopyDirectory(oem, target));
            Assert.True(command.CopyDirectory(active, target));

            var io = XElement.Load(Path.Combine(target, "IOMap.cfg")).Elements().Select(e => (string)e.Attribute("L") + "=" + (string)e.Attribute("P"));
            Assert.Equal(new[] { "X.Start=5", "Y.Lamp=2", "X.Door=6" }, io);
            var ports = XElement.Load(Path.Combine(target, "BitPort.cfg")).Elements("Controller").Select(c => (string)c.Attribute("Name") + ":" + string.Join(",", c.Elements().Select(p => (string)p.Attribute("Name") + "=" + (string)p.Attribute("Value"))));
            Assert.Equal(new[] { "LD5S:In0=a,In1=c", "EX:" }, ports);
            Assert.Equal(new[] { "StubCommandsBinding.K1 = \"Start\"", "StubCommandsBinding.K2 = \"Pause\"", "StubCommandsBinding.K3 = \"Stop\"" }, File.ReadAllLines(Path.Combine(target, "StubCommands.zua")));
            Assert.False(File.Exists(Path.Combine(target, "Config.cfg")));
            Assert.False(Directory.Exists(Path.Combine(target, "OEM_DAC")));
            Assert.True(File.Exists(Path.Combine(target, "Pmts", "Home.pmtx")));
            Directory.Delete(root, true);
        }
    }
}
