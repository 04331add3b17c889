using System;
using System.IO;
using System.Linq;
using System.Threading;
using Obledex.Phoenix.UI.Interactions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eng2Nc.Tests
{
    /// <summary>The program that the translation test executes in its own AppDomain: args = the .eng file.</summary>
    public static class EntryProgram
    {
        /// <summary>
        /// Results go back through src + ".log" because ExecuteAssembly returns only the exit code.
        /// args[1], when given, is the wait for Translated in seconds; otherwise it is 10.
        /// </summary>
        public static int Main(string[] args)
        {
            var src = args[0];
            using (var eng = new Eng2Nc("Eng2Nc", "Ch0"))
            {
                var log = new System.Text.StringBuilder();
                log.AppendLine("progress " + eng.Progress);
                var translated = new ManualResetEvent(false);
                bool raised = false;
                // raised holds the event's success flag, and the event also releases the wait.
                eng.Translated += (s, ok) => { raised = ok; translated.Set(); };
                log.AppendLine("init " + eng.Initialization());
                // Registered for scripts: a file that is not .eng is refused.
                log.AppendLine("script " + Scripts.Lua.DoString("return Eng2Nc.StartTranslate('" + Path.ChangeExtension(src, ".nc").Replace('\\', '/') + "', '')")[0]);
                log.AppendLine("start " + eng.StartTranslate(src, ""));
                log.AppendLine("translated " + translated.WaitOne(TimeSpan.FromSeconds(args.Length > 1 ? int.Parse(args[1]) : 10)) + " " + raised);
                log.AppendLine("progress " + eng.Progress);
                log.AppendLine("ok " + eng.Result["NcSave.IsOk", 'B']);
                // ResetProgress brings Progress back to 0, as the last log line checks.
                eng.ResetProgress();
                log.AppendLine("progress " + eng.Progress);
                File.WriteAllText(src + ".log", log.ToString());
            }
            return 0;
        }
    }

    public class Eng2NcTests
    {
        // Writes the .eng file into a new folder and runs the entry program on it in an AppDomain of its own.
        static string Translate(string name, string text, params string[] more)
        {
            var dir = Path.Combine(Path.GetTempPath(), "020tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var src = Path.Combine(dir, name);
            File.WriteAllText(src, text);
            // Each translation gets a fresh AppDomain with the same setup, so static state does
            // not carry over between tests. The domain is unloaded even when the run fails.
            var domain = AppDomain.CreateDomain("Eng2Nc", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                Assert.Equal(0, domain.ExecuteAssembly(typeof(EntryProgram).Assembly.Location, new[] { src }.Concat(more).ToArray()));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            return src;
        }

        [Fact]
        public void Translation_WritesTheNcFileAndRaisesTranslated()
        {
            // The upper-case .ENG extension is accepted.
            var src = Translate("Part.ENG", "# door panel\nT 3\nS 18000\nM 0 0 5\nF 2400\nL 10 0 -1.5\nL 10 20 -1.5\n");
            var dir = Path.GetDirectoryName(src);
            Assert.Equal(new[] { "progress 0", "init True", "script False", "start True", "translated True True",
                "progress 100", "ok True", "progress 0" }, File.ReadAllLines(src + ".log"));
            // The header names the instance, the channel and the source. F is written on every
            // G01, and M30 ends the program.
            Assert.Equal(new[] { "(Eng2Nc Ch0: " + src + ")", "G90", "T3 M06", "S18000 M03", "G00 X0.000 Y0.000 Z5.000",
                "G01 X10.000 Y0.000 Z-1.500 F2400", "G01 X10.000 Y20.000 Z-1.500 F2400", "M30" },
                File.ReadAllLines(Path.Combine(dir, "Part.nc")));
        }

        [Fact]
        public void Translation_OfAFileWithABadLineRaisesNoTranslated()
        {
            // Translated is not expected here, so the wait is cut to 2 s.
            var src = Translate("Bad.eng", "T 3\nQ 1 2\n", "2");
            var log = File.ReadAllLines(src + ".log");
            Assert.Contains("translated False False", log);
            Assert.Contains("ok False", log);
        }

        [Fact]
        public void IsValidPath_RefusesEmptyAndMalformedPaths()
        {
            string msg;
            Assert.True(Eng2Nc.IsValidPath("/tmp/out/part.nc", out msg));
            Assert.Null(msg);
            // Whitespace only counts as empty.
            Assert.False(Eng2Nc.IsValidPath("  ", out msg));
            Assert.Equal("路径不能为空！", msg);
            // A NUL character is illegal in a path.
            Assert.False(Eng2Nc.IsValidPath("/tmp/a\0b.nc", out msg));
            Assert.StartsWith("路径包含非法字符:", msg);
        }
    }
}
