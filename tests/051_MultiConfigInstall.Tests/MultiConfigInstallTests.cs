using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace MultiConfigInstall.Tests
{
    public class MultiConfigInstallTests
    {
        [Fact]
        public void OnlyConfigurationsThatDifferFromTheInstalledOneAreInstalled()
        {
            string root = Path.Combine(Path.GetTempPath(), "mci-" + Guid.NewGuid().ToString("N"));
            string nc = Path.Combine(root, "nc") + "/";
            string zipTree = Path.Combine(root, "zip");
            // A has the same Config.cfg as the installed DefaultConfig and must be skipped. B
            // differs and lands in DefaultConfig_1 with its subfolder. The absence of
            // DefaultConfig_2 shows neither A nor Other was installed.
            Write(Path.Combine(nc, "DefaultConfig", "Config.cfg"), "same");
            Write(Path.Combine(zipTree, "DefaultConfigA", "Config.cfg"), "same");
            Write(Path.Combine(zipTree, "DefaultConfigB", "Config.cfg"), "other");
            Write(Path.Combine(zipTree, "DefaultConfigB", "Sub", "f.txt"), "sub");
            Write(Path.Combine(zipTree, "Other", "Config.cfg"), "other");
            Directory.CreateDirectory(Path.Combine(root, "tmp", "Obledex", "Setup", "pkg"));
            ZipFile.CreateFromDirectory(zipTree, Path.Combine(root, "tmp", "Obledex", "Setup", "pkg", "Release.zip"));

            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MultiConfigInstall.exe") + "\"") { UseShellExecute = false };
            // TMPDIR moves the child's temp path, and Release.zip is placed under it at
            // Obledex/Setup/pkg.
            start.EnvironmentVariables["TMPDIR"] = Path.Combine(root, "tmp");
            start.EnvironmentVariables["NCSTUDIO_DIR"] = nc;
            // MONO_IOMAP=all makes Mono map file paths case-insensitively.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(start))
                Assert.True(p.WaitForExit(60000));

            Assert.Equal("other", File.ReadAllText(Path.Combine(nc, "DefaultConfig_1", "Config.cfg")));
            Assert.Equal("sub", File.ReadAllText(Path.Combine(nc, "DefaultConfig_1", "Sub", "f.txt")));
            Assert.False(Directory.Exists(Path.Combine(nc, "DefaultConfig_2")));
            Assert.False(Directory.Exists(Path.Combine(root, "tmp", "Obledex", "Setup", "pkg", "Release")));
        }

        static void Write(string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }
    }
}
