using System;
using System.IO;
using System.Reflection;
using System.Threading;
using ICSharpCode.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NcConfig.Tests
{
    /// <summary>
    /// The two menu commands' Run on a machine program folder made here (Bin, DefaultConfig_A, OEM and active config).
    /// PackUp.exe is a stand-in script that records its arguments and what DefaultConfig_A holds while it runs, then
    /// becomes a sleep (the process stays, no longer named PackUp: the publish command's watcher, which scans the
    /// process list, sees PackUp end without a process leaving the list under its scan). The folders the add-in gives are set on the commands as their constructors set them.
    /// </summary>
    public class PackUpRunTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "packup-run-070-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        void Write(string path, string text)
        {
            path = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        string Read(string path)
        {
            return File.ReadAllText(Path.Combine(root, path));
        }

        void Point(object command)
        {
            Write("Bin/PackUp.exe", "#!/bin/sh\n{ echo \"$@\"; ls \"" + root + "/DefaultConfig_A\"; } > \"" + root + "/packup.log\"\nexec sleep 1\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(root, "Bin/PackUp.exe") + "\"").WaitForExit();
            Write("DefaultConfig_A/Config.cfg", "<Config><Name>A</Name></Config>");
            foreach (var field in new[] { "BootDirPath", "PackUpPath", "PackUpArgs" })
            {
                var value = field == "BootDirPath" ? root : field == "PackUpPath" ? Path.Combine(root, "Bin/PackUp.exe") : Path.Combine(root, "Bin/PackUp.cfg") + (command is MultiConfigPackUpCommand ? " --publish" : "");
                command.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, value);
            }
        }

        static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void PublishHidesTheSetSummariesWhilePackUpRuns()
        {
            WpfTestSupport.WpfStandIn.Answer("Yes");
            // Where the constructor logs when the add-in gives no folder (before the add-in is loaded).
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("NCSTUDIO_PACKUP_LOG", Path.Combine(root, "ncconfig-packup.log"));
            var command = new PublishCommand();
            Point(command);

            command.Run();

            Assert.True(WaitFor(() => File.Exists(Path.Combine(root, "packup.log")) && Read("packup.log").Contains("Config.cfg")));
            var log = Read("packup.log");
            Assert.StartsWith(Path.Combine(root, "Bin/PackUp.cfg") + "\n", log);
            // While PackUp ran the set's summary was hidden; the command's watcher thread renames it back once no PackUp
            // process is left (the folder must stay until then: the watcher reads it).
            Assert.Contains("Config.cfg.org", log);
            for (int i = 0; i < 300 && !File.Exists(Path.Combine(root, "DefaultConfig_A/Config.cfg")); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(root, "DefaultConfig_A/Config.cfg")));
        }

        [Fact]
        public void PublishWithoutPackUpLeavesTheSetSummariesInPlace()
        {
            WpfTestSupport.WpfStandIn.Answer("Yes");
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("NCSTUDIO_PACKUP_LOG", Path.Combine(root, "ncconfig-packup.log"));
            var command = new PublishCommand();
            Point(command);
            File.Delete(Path.Combine(root, "Bin/PackUp.exe"));

            command.Run();

            Assert.Equal("<Config><Name>A</Name></Config>", Read("DefaultConfig_A/Config.cfg"));
        }

        [Fact]
        public void MultiConfigPackMergesIntoDefaultConfigAndStartsPackUpToPublish()
        {
            Write("OemConfig/Oem.cfg", "oem");
            Write("ActiveConfig/Pmts/Home.pmtx", "<Pmt />");
            Environment.SetEnvironmentVariable("NCSTUDIO_OEMCONFIG_DIR", Path.Combine(root, "OemConfig/"));
            Environment.SetEnvironmentVariable("NCSTUDIO_ACTIVECONFIG_DIR", Path.Combine(root, "ActiveConfig/"));
            var command = new MultiConfigPackUpCommand();
            Point(command);

            command.Run();

            Assert.Equal("oem", Read("DefaultConfig/Oem.cfg"));
            Assert.Equal("<Pmt />", Read("DefaultConfig/Pmts/Home.pmtx"));
            Assert.True(WaitFor(() => File.Exists(Path.Combine(root, "packup.log")) && Read("packup.log").Contains("\n")));
            Assert.StartsWith(Path.Combine(root, "Bin/PackUp.cfg") + " --publish\n", Read("packup.log"));
        }
    }
}
