/*
 * Drives PhoenixWood.Project objects inside the program runtime that UISourceTests' machine
 * starts: wire-cut NC generation, AdvProcessGenerator's copies through its Lua Generate call,
 * ellipse DXF export and the saving of process statistics. Each test gets its own temp folder, and
 * Dispose resets the runtime and clears the static instances of the two singletons, so the next
 * test starts from new objects. The culture test sets both the thread culture and the default
 * thread culture, and the statistics test points the static database path into the temp folder;
 * each test restores the value it changed in finally.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using PhoenixWood.Project;
using ProcessStatistic;
using ProcessStatistic.DataService;
using TestSupport;
using Xunit;

namespace UISource.Tests
{
    /// <summary>PhoenixWood.Project's programs and drawings on the machine of UISourceTests, as the program's runtime joins them.</summary>
    public class PhoenixWoodProjectTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder.
        /// </summary>
        readonly string work = Path.Combine(Path.GetTempPath(), "072project_" + Guid.NewGuid().ToString("N"));

        public PhoenixWoodProjectTests()
        {
            ProgramRuntime.Start(UISourceTests.CncLua, "WireCutGenNc", "Project");     // CNC reads its scripts once for the process
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            // The static "instance" field is set to null, so the next Instance access builds a new
            // object instead of one with ArrayParam or TransFormParam left over from an earlier
            // test.
            foreach (var type in new[] { typeof(AdvProcessGenerator), typeof(LeadLineViewModel) })
                type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Runs the Lua function AdvProcessGenerator.Generate to its end.</summary>
        static void Generate(string input, string output, bool deleteInput)
        {
            // The paths go inside Lua long brackets, where backslashes are taken literally, and
            // the flag is written as the Lua literal true or false.
            Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoString(string.Format("AdvProcessGenerator.Generate([[{0}]], [[{1}]], {2})", input, output, deleteInput ? "true" : "false"));
            var running = typeof(AdvProcessGenerator).GetField("isRunning", BindingFlags.NonPublic | BindingFlags.Instance);
            // isRunning is polled for at most 200 × 100 ms, which is 20 s; after that the test
            // goes on and the assertions decide.
            for (int i = 0; i < 200 && (bool)running.GetValue(AdvProcessGenerator.Instance); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void ProgramsKeepTheirDecimalPointUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            var defaultCulture = CultureInfo.DefaultThreadCurrentCulture;
            // The default thread culture is set as well, so threads created after this point also
            // format numbers under de-DE.
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                var cut = (WireCutGenNc)Phoenix.GetObject("Phoenix.G.WireCutGenNc");
                cut.CutPieces = 2;
                cut.XLen = 100;
                cut.YLen = 20;
                cut.SilkDiameter = 0.5;
                cut.XBDelay = 0.25;
                cut.PartGuideDir = 1;
                var nc = Path.Combine(work, "wirecut.nc");
                // Assigning the output path is what writes the file; it is read on the next line
                // with no other call in between.
                cut.PartGuideGenNc = nc;
                var lines = File.ReadAllLines(nc);
                Assert.Equal("G04 P250", lines[2]);
                // A period in -20.5 and in P250 shows that the program formats these numbers
                // without the comma culture.
                Assert.Contains("G90 G01 Y-20.5 F5", lines);

                // a mirror copy 12.5 mm beside the original
                var input = Path.Combine(work, "in.nc");
                var output = Path.Combine(work, "out.nc");
                File.WriteAllText(input, "G0 X1 Y1\n");
                var gen = AdvProcessGenerator.Instance;
                gen.ArrayParam.Type = 0;
                gen.TransFormParam.Type = 1;
                gen.TransFormParam.IsMirrorCopy = true;
                gen.TransFormParam.MirrorGap = 12.5;
                Generate(input, output, false);
                // The -12.5 shift is MirrorGap written with a period.
                Assert.Contains("%%Parser.MirrorOn{X=0} Parser.ShiftOn{X=-12.5,Y=0,Z=0} ", File.ReadAllLines(output));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentCulture = defaultCulture;
            }
        }

        [Fact]
        public void AProgramThatCannotBeCopiedIsKeptWhenItsDeletionWasAsked()
        {
            var input = Path.Combine(work, "numbered.nc");
            var output = Path.Combine(work, "out.nc");
            File.WriteAllText(input, "O1000\nG0 X1 Y1\nM30\n");      // programs with an O number are not copied
            AdvProcessGenerator.Instance.ArrayParam.Type = 0;
            AdvProcessGenerator.Instance.TransFormParam.Type = 0;
            // Deletion of the input is asked for, yet the input must still exist and no output
            // must be written.
            Generate(input, output, true);
            Assert.True(File.Exists(input));
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void AnEllipseTallerThanWideKeepsItsWidthAndHeight()
        {
            var dxf = Path.Combine(work, "ellipse.dxf");
            // Backslashes are doubled because the path sits in a single-quoted Lua string, where a
            // backslash starts an escape.
            var ok = Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoString(
                "return CLR.CreateEllipseDXF('" + dxf.Replace("\\", "\\\\") + "', 0, 0, 30, 50)");
            // DoString returns the Lua results as an array; the first one is the function's return
            // value.
            Assert.Equal(true, ok[0]);
            var e = netDxf.DxfDocument.Load(dxf).Entities.OfType<netDxf.Entities.Ellipse>().Single();
            // The values are compared to 6 decimal places.
            Assert.Equal(90, e.Rotation, 6);          // the major axis on Y: 50 high, 30 wide
            Assert.Equal(50, e.MajorAxis, 6);
            Assert.Equal(30, e.MinorAxis, 6);
        }

        /// <summary>
        /// Each call opens its own connection to the current DbFilePath, so it has to come after
        /// the path is redirected.
        /// </summary>
        static void Sql(string text)
        {
            using (var connection = new SQLiteConnection("Data Source=" + ProcessDataService.DbFilePath))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = text;
                    command.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void ARunTheStoreRefusedIsInsertedByTheNextWorker()
        {
            var db = ProcessDataService.DbFilePath;
            ProcessDataService.DbFilePath = Path.Combine(work, "ProcessStatistic.db");
            try
            {
                // The constructor has to create the ProcessRecord table, because the trigger on
                // the next line is declared on it.
                new ProcessDataService();
                // The trigger aborts every insert, so the first save fails.
                Sql("CREATE TRIGGER Refuse BEFORE INSERT ON ProcessRecord BEGIN SELECT RAISE(ABORT, 'store unavailable'); END");
                var auto = new Auto { LoadFile = Path.Combine(work, "Door.nc") };
                var statistics = new ProcessStatistics(auto);
                auto.StartOrContinue = true;
                auto.ProgramEnd();
                // Timer_Tick is called through reflection, so the test does not wait for the
                // timer.
                var tick = typeof(ProcessStatistics).GetMethod("Timer_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                tick.Invoke(statistics, new object[] { null, EventArgs.Empty });
                Thread.Sleep(1000);         // the worker's insert is refused and the worker ends
                Sql("DROP TRIGGER Refuse");
                // With the trigger gone, this second tick must store the run that was refused.
                tick.Invoke(statistics, new object[] { null, EventArgs.Empty });
                ProcessPara[] runs = null;
                // The query polls for up to 50 × 100 ms, with empty filters and the whole date
                // range.
                for (int i = 0; i < 50 && (runs = new ProcessDataService().Query("", "", DateTime.MinValue, DateTime.MaxValue)).Length == 0; i++)
                    Thread.Sleep(100);
                // A single run named after LoadFile's file name shows that the refused run was
                // stored once, neither lost nor duplicated.
                Assert.Equal(new[] { "Door.nc" }, runs.Select(p => p.Name));
            }
            finally
            {
                ProcessDataService.DbFilePath = db;
            }
        }
    }
}
