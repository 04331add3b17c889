using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace CompatibleInstall.Tests
{
    /// <summary>Runs CompatibleInstall.exe once, as the installer does, on a config tree made here.</summary>
    public class MigrationRun : IDisposable
    {
        /// <summary>
        /// A fresh folder per fixture, so parallel or leftover runs never share files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ci-" + Guid.NewGuid().ToString("N"));
        public string Ob => Path.Combine(Root, "ob");
        public string Log;

        public MigrationRun()
        {
            // The previous defaults go under TMPDIR, which the process start below points at
            // Root/tmp; log.txt is read back from the same folder.
            string old = Path.Combine(Root, "tmp", "Obledex", "CompatibleInstall");
            string nc = Path.Combine(Root, "nc");
            Write(old, "Stub.ncprog", "Speed = 100\nFeed = 20\nOld = 1\n");
            Write(nc, "DefaultConfig/Stub.ncprog", "Speed = 100\nFeed = 20\nOld = 1\nNewKey = 5\n");
            // Customer edits: Speed raised to 150, Mine added, Feed written twice, Old removed.
            Write(Ob, "OEMConfig/Stub.ncprog", "Speed = 150\nFeed = 20\nMine = 7\nFeed = 20\n");
            Write(old, "Tocs.lua", Tocs("{\"ToolA\", defaultDir .. \"A.toc\"};", "{\"ToolB\", defaultDir .. \"B.toc\"};"));
            Write(nc, "DefaultConfig/Tocs.lua", Tocs("{\"ToolA\", defaultDir .. \"A.toc\"};", "{\"ToolB\", defaultDir .. \"B.toc\"};", "{\"ToolC\", defaultDir .. \"C.toc\"};") + "Tocs.Extra = {\n}\n");
            // "Tool" is a prefix of "ToolA", so the migration has to match whole names.
            Write(Ob, "OEMConfig/Tocs.lua", Tocs("{\"ToolA\", oemDir .. \"A.toc\"};", "{\"ToolX\", oemDir .. \"X.toc\"};", "{\"Tool\", oemDir .. \"T.toc\"};"));
            string view = "<ParamView><Category><CategoryOne Name=\"Axis\"><CategoryTwo Name=\"X\" MainNo=\"100\">{0}</CategoryTwo></CategoryOne></Category></ParamView>";
            Write(old, "ParamView.xml", string.Format(view, "<Item Path=\"X.Pitch\"/><Item Path=\"X.Old\"/>"));
            Write(nc, "Data/Parameter/ParamView.xml", string.Format(view, "<Item Path=\"X.Pitch\"/><Item Path=\"X.Old\"/><Item Path=\"X.New\"/>"));
            // The inserted items close category X and open a category Y that only the customer
            // has.
            Write(Ob, "OEMConfig/ParamView.xml", string.Format(view, "<Item Path=\"X.Pitch\"/><Item Path=\"X.Custom\"/></CategoryTwo><CategoryTwo Name=\"Y\" MainNo=\"200\"><Item Path=\"Y.Gain\" Unit=\"mm\"/>"));
            Write(Ob, "ActiveConfig/Pmts/HomeX.pmtx", "<Pmt Name=\"Home\"><OriginOffsetPos>12.5</OriginOffsetPos><IsInitFinished>True</IsInitFinished><Speed>3</Speed></Pmt>");
            Directory.CreateDirectory(Path.Combine(Ob, "Assets", "OEMConfigs"));

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CompatibleInstall.exe");
            var start = new ProcessStartInfo("mono", $"\"{exe}\" \"{nc}\" \"{Ob}\"") { UseShellExecute = false };
            start.EnvironmentVariables["TMPDIR"] = Path.Combine(Root, "tmp");
            // MONO_IOMAP=all lets Mono ignore case and separator differences in the paths the exe
            // uses.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(start))
                p.WaitForExit(60000);
            Log = File.ReadAllText(Path.Combine(old, "log.txt"));
        }

        /// <summary>
        /// Each generated table ends with the CNCPort entry and a closing "}" line.
        /// </summary>
        static string Tocs(params string[] entries) =>
            "local oemDir = Phoenix.G.Setting.OEMConfigDir\nlocal defaultDir = Phoenix.G.Setting.DefaultConfigDir\nTocs = Tocs or {}\nTocs.__TocFiles = {\n\t"
            + string.Join("\n\t", entries) + "\n\t{\"CNCPort\", defaultDir .. \"CNCPort.toc\"};\n}\n";

        static void Write(string dir, string name, string text)
        {
            string file = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        public string Read(string name) => File.ReadAllText(Path.Combine(Ob, name));

        public void Dispose() => Directory.Delete(Root, true);
    }

    /// <summary>
    /// One migration run is shared by every test in the class, so the tests only read its results.
    /// </summary>
    public class CompatibleInstallTests : IClassFixture<MigrationRun>
    {
        readonly MigrationRun run;

        public CompatibleInstallTests(MigrationRun run) => this.run = run;

        [Fact]
        public void CustomerTocAndStubEditsAreCarriedOntoTheNewDefaults()
        {
            // Speed 150 and Mine 7 are kept, the second Feed is dropped, and NewKey comes from the
            // new default.
            Assert.Equal(new[] { "Speed = 150", "Feed = 20", "Mine = 7", "NewKey = 5" }, File.ReadAllLines(Path.Combine(run.Ob, "OEMConfig/Stub.ncprog")));
            string tocs = run.Read("OEMConfig/Tocs.lua");
            Assert.Contains("{\"ToolA\", oemDir .. \"A.toc\"};", tocs);
            Assert.Contains("{\"ToolC\", defaultDir .. \"C.toc\"};", tocs);
            Assert.Contains("{\"ToolX\", oemDir .. \"X.toc\"};", tocs);
            // ToolB is missing from the customer file, so the migration keeps it out of the merged
            // file.
            Assert.DoesNotContain("ToolB", tocs);
        }

        [Fact]
        public void AnAddedNameInsideAnotherAndRepeatedLinesLeaveTheRestWhole()
        {
            // The customer's Stub has Feed twice (the test above expects it migrated all the same), the customer
            // added a Toc "Tool" whose name is part of "ToolA", and the new default closes two tables with "}".
            string[] tocs = File.ReadAllLines(Path.Combine(run.Ob, "OEMConfig/Tocs.lua"));
            Assert.Contains("\t{\"ToolA\", oemDir .. \"A.toc\"};", tocs);
            Assert.Contains("\t{\"Tool\", oemDir .. \"T.toc\"};", tocs);
            // Two "}" lines: one closes __TocFiles and one closes Tocs.Extra from the new default.
            Assert.Equal(2, tocs.Count(l => l == "}"));
        }

        [Fact]
        public void ParamViewKeepsCustomerItemsAndNewDefaults()
        {
            string view = run.Read("OEMConfig/ParamView.xml");
            Assert.Contains("X.Custom", view);
            Assert.Contains("X.New", view);
            Assert.DoesNotContain("X.Old", view);
        }

        [Fact]
        public void ACategoryOnlyTheCustomerHasKeepsItsItemsAttributes()
        {
            var item = System.Xml.Linq.XElement.Load(Path.Combine(run.Ob, "OEMConfig/ParamView.xml")).Descendants("Item").Single(i => (string)i.Attribute("Path") == "Y.Gain");
            Assert.Equal("mm", (string)item.Attribute("Unit"));
        }

        [Fact]
        public void HomeParametersMoveIntoTheMachineFile()
        {
            string machine = run.Read("ActiveConfig/Machine/HomeX.pmtx");
            Assert.Contains("<OriginOffsetPos>12.5</OriginOffsetPos>", machine);
            Assert.Contains("<IsInitFinished>True</IsInitFinished>", machine);
            // Only the home fields move; Speed stays in the Pmts file.
            string source = run.Read("ActiveConfig/Pmts/HomeX.pmtx");
            Assert.DoesNotContain("OriginOffsetPos", source);
            Assert.Contains("<Speed>3</Speed>", source);
        }
    }
}
