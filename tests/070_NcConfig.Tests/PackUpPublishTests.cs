using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.Core;
using Xunit;

namespace NcConfig.Tests
{
    public class PackUpPublishTests
    {
        /// <summary>
        /// CallerFilePath gives this source file's compile-time path, so repository paths resolve
        /// no matter where the tests run from.
        /// </summary>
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
        public void TheMultiConfigPackRunsPackUpWithTheConfigTheAddInNames()
        {
            // The machine program's folder where the add-in puts it (BootDirPath "..": above the test output), its Bin as
            // the build lays it out above NcConfig.exe (PackUp.exe, its library and the PackUp.cfg it ships with).
            string boot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            string bin = Path.Combine(boot, "Bin"), oem = Path.Combine(boot, "OemConfig"), set = Path.Combine(boot, "DefaultConfig_A");
            var made = new[] { bin, oem, set, Path.Combine(boot, "DefaultConfig") };
            try
            {
                Directory.CreateDirectory(bin);
                // The built Bin of NcConfig is copied in, with PackUp.exe, its library and
                // PackUp.cfg.
                foreach (var file in Directory.GetFiles(Path.Combine(SourceDir(), "../../055_NcConfig/bin/Bin")))
                    File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
                Write(Path.Combine(set, "Config.cfg"), "<Config />");
                Write(Path.Combine(oem, "Oem.cfg"), "oem");
                // The folders are passed with a trailing separator.
                Environment.SetEnvironmentVariable("NCSTUDIO_OEMCONFIG_DIR", oem + "/");
                Environment.SetEnvironmentVariable("NCSTUDIO_ACTIVECONFIG_DIR", Path.Combine(boot, "ActiveConfig") + "/");
                // PackUp logs to PackUp.log in the temp folder.
                string log = Path.Combine(Path.GetTempPath(), "PackUp.log");
                // The log is shared across runs. Reading starts at its length before this run, so
                // only new lines count.
                long start = File.Exists(log) ? new FileInfo(log).Length : 0;
                AddInTree.Load(new[] { Path.Combine(SourceDir(), "../../070_NcConfig/src/NcConfig.PackUpPublish.addin") });

                // The OEM copy is checked right after Run, but PackUp writes its log on its own,
                // so the log is polled below.
                new MultiConfigPackUpCommand().Run();

                Assert.Equal("oem", File.ReadAllText(Path.Combine(boot, "DefaultConfig", "Oem.cfg")));
                // PackUp read the configuration the add-in names and packs to publish
                string expected = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."), "Bin/PackUp.cfg") + " --publish";
                string text = "";
                // At most 300 tries of 100 ms, about 30 s.
                for (int i = 0; i < 300 && !text.Contains(expected); i++)
                {
                    System.Threading.Thread.Sleep(100);
                    if (!File.Exists(log))
                        continue;
                    // FileShare.ReadWrite lets the open succeed while PackUp still holds the log
                    // for writing.
                    using (var stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        stream.Position = start;
                        text = new StreamReader(stream).ReadToEnd();
                    }
                }
                Assert.Contains(expected, text);
            }
            finally
            {
                foreach (var dir in made.Where(Directory.Exists))
                    Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TheMultiConfigPackMergesOemAndActiveIntoDefaultConfig()
        {
            string root = Path.Combine(Path.GetTempPath(), "packup-070-" + Guid.NewGuid().ToString("N"));
            string oem = Path.Combine(root, "OemConfig"), active = Path.Combine(root, "ActiveConfig"), target = Path.Combine(root, "DefaultConfig");
            // IOMap items match by L: OEM's P replaces the existing one (X.Start 1 → 5), unmatched
            // items stay (Y.Lamp) and new ones are appended (X.Door).
            Write(Path.Combine(target, "IOMap.cfg"), "<IO><I L=\"X.Start\" P=\"1\" /><O L=\"Y.Lamp\" P=\"2\" /></IO>");
            Write(Path.Combine(target, "BitPort.cfg"), "<BitPort><Controller Name=\"LD5S\"><Port Name=\"In0\" Value=\"a\" /></Controller></BitPort>");
            Write(Path.Combine(target, "StubCommands.zua"), "StubCommandsBinding.K1 = \"Start\"\nStubCommandsBinding.K2 = nil");
            Write(Path.Combine(oem, "IOMap.cfg"), "<IO><I L=\"X.Start\" P=\"5\" /><I L=\"X.Door\" P=\"6\" /></IO>");
            // The existing port value stays (In0 keeps a), a missing port is added (In1=c) and a
            // missing controller is added (EX).
            Write(Path.Combine(oem, "BitPort.cfg"), "<BitPort><Controller Name=\"LD5S\"><Port Name=\"In0\" Value=\"b\" /><Port Name=\"In1\" Value=\"c\" /></Controller><Controller Name=\"EX\" /></BitPort>");
            Write(Path.Combine(oem, "Config.cfg"), "<Config />");
            Write(Path.Combine(oem, "OEM_DAC", "a.dac"), "dac");
            // StubCommands.zua merges per key: K1 stays, K2's nil becomes "Pause" and K3 is
            // appended.
            Write(Path.Combine(active, "StubCommands.zua"), "StubCommandsBinding.K2 = \"Pause\"\nStubCommandsBinding.K3 = \"Stop\"");
            Write(Path.Combine(active, "Pmts", "Home.pmtx"), "<Pmt />");

            var command = new MultiConfigPackUpCommand();
            // OEM is merged first and active second, the same layering the expected results
            // assume.
            Assert.True(command.CopyDirectory(oem, target));
            Assert.True(command.CopyDirectory(active, target));

            var io = XElement.Load(Path.Combine(target, "IOMap.cfg")).Elements().Select(e => (string)e.Attribute("L") + "=" + (string)e.Attribute("P"));
            Assert.Equal(new[] { "X.Start=5", "Y.Lamp=2", "X.Door=6" }, io);
            var ports = XElement.Load(Path.Combine(target, "BitPort.cfg")).Elements("Controller").Select(c => (string)c.Attribute("Name") + ":" + string.Join(",", c.Elements().Select(p => (string)p.Attribute("Name") + "=" + (string)p.Attribute("Value"))));
            Assert.Equal(new[] { "LD5S:In0=a,In1=c", "EX:" }, ports);
            Assert.Equal(new[] { "StubCommandsBinding.K1 = \"Start\"", "StubCommandsBinding.K2 = \"Pause\"", "StubCommandsBinding.K3 = \"Stop\"" }, File.ReadAllLines(Path.Combine(target, "StubCommands.zua")));
            // Config.cfg and OEM_DAC from the OEM folder are not copied, while Pmts from the
            // active folder is.
            Assert.False(File.Exists(Path.Combine(target, "Config.cfg")));
            Assert.False(Directory.Exists(Path.Combine(target, "OEM_DAC")));
            Assert.True(File.Exists(Path.Combine(target, "Pmts", "Home.pmtx")));
            Directory.Delete(root, true);
        }
    }
}
