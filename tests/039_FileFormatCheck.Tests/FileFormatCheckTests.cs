using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Diagnosis;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using NcConfig;
using Xunit;

namespace FileFormatCheck.Tests
{
    // The scanners read the configuration folders once per process (CheckService's static constructor), so one test
    // lays out the whole tree and runs both scanners through the health analysis' menu entry and scanner list (FileFormatCheck.addin).
    public class FileFormatCheckTests
    {
        [Fact]
        public void TheScannerListReportsTheBrokenXmlTheLuaGrammarErrorAndTheNonAnsiScript()
        {
            // A fresh root per run, so runs never share a tree.
            var root = Path.Combine(Path.GetTempPath(), "fileformat-039-" + Guid.NewGuid().ToString("N"));
            var oem = Path.Combine(root, "OEMConfig");
            // Bin becomes the base directory. OEMConfig beside it is what the scanners read.
            Directory.CreateDirectory(Path.Combine(root, "Bin"));
            Directory.CreateDirectory(Path.Combine(oem, "Tocs", "A"));
            File.WriteAllText(Path.Combine(oem, "Good.cfg"), "<Config><Item Name=\"a\" /></Config>");
            File.WriteAllText(Path.Combine(oem, "Broken.xml"), "<Config><Item></Config>");
            // A valid ASCII script. It must produce no detail line.
            File.WriteAllText(Path.Combine(oem, "Tocs", "A", "A.toc"), "#A = {1, 2}\nfunction #A.Run(x) return x + 1 end\n", Encoding.ASCII);
            File.WriteAllText(Path.Combine(oem, "Tocs", "A", "Broken.lua"), "local x = \nfunction f( end\n", Encoding.ASCII);
            // UTF-8 without a BOM holding a non-ANSI character, which raises the encoding error
            // rather than a grammar error.
            File.WriteAllText(Path.Combine(oem, "Tocs", "A", "Text.lua"), "Title = \"轴\"\n", new UTF8Encoding(false));
            ConfigManager.BaseDirectory = Path.Combine(root, "Bin");
            // Reload after the base directory changes, so the new tree is seen.
            Phoenix.Reload();
            // Guarded because the list outlives this test, and repeat adds would duplicate the
            // entry.
            if (!AddInTree.AssemblyDirectories.Contains(AppDomain.CurrentDomain.BaseDirectory))
                AddInTree.AssemblyDirectories.Add(AppDomain.CurrentDomain.BaseDirectory);
            AddInTree.Load(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileFormatCheck.addin") });
            try
            {
                ((ICommand)((MenuItemDescriptor)AddInTree.BuildItem("/NcConfig/MainMenu/HealthAnalyze", null)).Command).Execute(null);
                var results = SD.Workbench.ViewContentCollection.OfType<HealthAnalyzeViewContent>().Single().Results;

                // Results follow the scanner list's order: XML first, then Lua.
                Assert.Equal(new[] { "NcConfig.HealthAnalyze.CheckXmlFormat", "NcConfig.HealthAnalyze.CheckLuaFormat" }, results.Select(r => r.Title).ToArray());
                var xml = results[0].Details.Single();
                Assert.Equal("NcConfig.HealthAnalyze.XmlFile " + Path.Combine(oem, "Broken.xml"), xml.Item);
                Assert.Equal("NcConfig.HealthAnalyze.XmlFileTextError", xml.Supplementary);
                var scripts = results[1].Details.ToDictionary(d => d.Item);
                Assert.Equal(new[] { "NcConfig.HealthAnalyze.LuaFile Broken.lua", "NcConfig.HealthAnalyze.LuaFile Text.lua" }, scripts.Keys.OrderBy(k => k).ToArray());
                Assert.Equal("NcConfig.HealthAnalyze.LuaFileTextError", scripts["NcConfig.HealthAnalyze.LuaFile Broken.lua"].Supplementary);
                Assert.Contains("Broken.lua:2:", scripts["NcConfig.HealthAnalyze.LuaFile Broken.lua"].Detail);
                Assert.Equal("NcConfig.HealthAnalyze.LuaFileEncodingError", scripts["NcConfig.HealthAnalyze.LuaFile Text.lua"].Supplementary);
                Assert.Contains("include character:轴", scripts["NcConfig.HealthAnalyze.LuaFile Text.lua"].Detail);
            }
            finally
            {
                // Reset the base directory and reload, so later tests do not read the deleted
                // tree.
                Phoenix.Reload();
                ConfigManager.BaseDirectory = null;
                Directory.Delete(root, true);
            }
        }
    }
}
