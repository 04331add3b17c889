using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Startup;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Startup.Tests
{
    /// <summary>Records what the runtime hands to the main thread (TestManager's exit code).</summary>
    internal class RecordingApplication : IApplication
    {
        public readonly List<object> Sent = new List<object>();
        public readonly AutoResetEvent SentEvent = new AutoResetEvent(false);

        public void PostMajor(SendOrPostCallback d, object state)
        {
            d(state);
        }

        public void SendMajor(SendOrPostCallback d, object state)
        {
            // The callback shuts the WPF application down with this code; WPF does not load here.
            lock (Sent)
            {
                Sent.Add(state);
            }
            SentEvent.Set();
        }

        public AbstractMajorTimer MajorTimer
        {
            get { return null; }
        }
    }

    public class StartupTests
    {
        private static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "078tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void TestManager_ExitCodeIsTheScriptResult()
        {
            var app = new RecordingApplication();
            RuntimeAdapter.Instance.Build(s => RuntimeAdapter.AddInstance(s, typeof(IApplication), app));
            G.AddObject("TestFlag", true);
            var dir = TempDir();
            var pass = Path.Combine(dir, "pass.lua");
            var fail = Path.Combine(dir, "fail.lua");
            var broken = Path.Combine(dir, "broken.lua");
            // The passing script reads the object tree through the runtime's Lua library.
            File.WriteAllText(pass, "return Phoenix.GetObject(\"Phoenix.G.TestFlag\")");
            File.WriteAllText(fail, "return false");
            File.WriteAllText(broken, "error(\"step failed\")");

            Func<string, int> run = path =>
            {
                lock (app.Sent) app.Sent.Clear();
                app.SentEvent.Reset();
                // The worker reports its completion through the caller's synchronization context (the
                // WPF dispatcher in the program); the test thread, which waits, must not be that context.
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    TestManager.Run(path, null);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                }
                Assert.True(app.SentEvent.WaitOne(10000), "no exit code was sent for " + path);
                Thread.Sleep(200);
                lock (app.Sent) return (int)app.Sent.Last();
            };

            Assert.Equal(0, run(pass));
            Assert.Equal(1, run(fail));
            Assert.Equal(1, run(broken));
        }

        [Fact]
        public void ApplicationInfo_ReadsNameAndVersionFromAppCfg()
        {
            var info = new ApplicationInfo();

            Assert.Equal("2.521.13", info.Version);
            Assert.Equal("NcStudio", info.Name);
            Assert.Equal("Release", info.VersionLevel);
        }

        [Fact]
        public void ManagedException_IsRoutedToTheGlobalHandlerAndLogged()
        {
            var items = new List<LogItem>();
            LogItemHandler handler = item => { lock (items) items.Add(item); };
            Log.LogItemCallBack += handler;
            try
            {
                // Wired as the Bootstrapper constructor does (the constructor itself needs WPF, which
                // does not load here; the unmanaged filter needs kernel32).
                GlobalExceptionHandler.Initialize();
                GlobalExceptionHandler.Attach(new ManagedExceptionHandler());
                GlobalExceptionHandler.SetExceptionMessageBox(new DefaultExceptionMessageBox());
                System.Windows.Forms.Application.OnThreadException(new InvalidOperationException("boom"));
            }
            finally
            {
                Log.LogItemCallBack -= handler;
            }

            LogItem routed;
            lock (items) routed = items.FirstOrDefault(i => i.Text.StartsWith("[AppDomain UnhandledException]"));
            Assert.NotNull(routed);
            Assert.Equal("Error", routed.Flag);
            Assert.Equal(LogType.Exception, routed.Type);
            Assert.Contains("boom", routed.Text);
        }

        [Fact]
        public void Runtime_CreatesConfiguredPluginRegistersAndPersistsIt()
        {
            var dir = TempDir();
            var asm = typeof(CounterPlugin).Assembly;
            new XElement("Bootstrapper",
                new XElement("ActiveConfigDir", "Active"),
                new XElement("Mods", new XElement("Mod",
                    new XAttribute("Name", "Counter"),
                    new XAttribute("Assembly", Path.GetFileName(asm.Location)),
                    new XAttribute("Type", typeof(CounterPlugin).FullName)))).Save(Path.Combine(dir, "Bootstrapper.cfg"));
            var pmts = Path.Combine(dir, "Active", "Pmts");
            Directory.CreateDirectory(pmts);
            new XElement("Parameters", new XElement("Count", "7")).Save(Path.Combine(pmts, "Counter.pmtx"));

            var runtime = Runtime.Reset(dir);
            runtime.Create();
            runtime.Initialize();

            var plugin = Assert.IsType<CounterPlugin>(Phoenix.GetObject("Phoenix.G.Counter"));
            Assert.Equal("Counter", plugin.Name);
            Assert.Equal(7, plugin.Count);
            Assert.Equal(7, Phoenix.GetObject("#Counter.Count"));

            Phoenix.SetObject("Phoenix.G.Counter.Count", "9");
            runtime.Terminate();

            Assert.Equal("9", (string)XElement.Load(Path.Combine(pmts, "Counter.pmtx")).Element("Count"));
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>NcStudio.exe's folder as the build lays it out (078_Startup/bin/Debug), with the plug-ins beside it.</summary>
        static string ProgramDirectory
        {
            get
            {
                // CodeBase: the test runner may run a shadow copy of this assembly.
                var testDir = Path.GetDirectoryName(new Uri(typeof(StartupTests).Assembly.CodeBase).LocalPath);
                return Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "078_Startup", "bin", Path.GetFileName(testDir)));
            }
        }

        /// <summary>One start and exit of the program in a process of its own that executes this test program (as
        /// NcStudio.exe is executed: Eng2Nc finds its PE folder beside the entry program); its exit code and output.</summary>
        static string StartProgram(string dir, string step, out int exitCode)
        {
            var self = Process.GetCurrentProcess().MainModule.FileName;
            var info = new ProcessStartInfo(self, "\"" + typeof(EntryProgram).Assembly.Location + "\" \"" + dir + "\" " + step)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), step + " start did not end");
                exitCode = process.ExitCode;
                return output + error.Result;
            }
        }

        [Fact]
        public void ShippedBootstrapperCfg_EveryPluginIsMadeRegisteredLoadedStartedAndSaved()
        {
            var dir = ProgramDirectory;
            Assert.True(File.Exists(Path.Combine(dir, "NcStudio.exe")), "NcStudio.exe not built in " + dir);
            foreach (var e in XElement.Load(Path.Combine(dir, RuntimeSetting.FileName)).Element("Mods").Elements("Mod"))
                Assert.True(File.Exists(Path.Combine(dir, (string)e.Attribute("Assembly"))), (string)e.Attribute("Assembly") + " is not laid out in " + dir);
            // the settings of earlier runs go: the first start begins without any
            var active = Path.Combine(dir, "..", "ActiveConfig");
            if (Directory.Exists(active))
                Directory.Delete(active, true);

            foreach (var step in new[] { "first", "again" })
            {
                int exitCode;
                var output = StartProgram(dir, step, out exitCode);
                Assert.True(exitCode == 0, step + " start ended with " + exitCode + ": " + output);
            }
        }
    }

    /// <summary>The program that the start test executes: args = NcStudio's folder and the step ("first" sets values,
    /// "again" finds them loaded). A failure is written out and ends it with 1.</summary>
    public static class EntryProgram
    {
        public static int Main(string[] args)
        {
            try
            {
                NcStudioStart.Run(args[0], args[1] == "again");
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 1;
            }
            return 0;
        }
    }

    /// <summary>NcStudio's start as AppBootstrapper runs it (Create, Initialize, Launch, Terminate) over the shipped
    /// Bootstrapper.cfg; the plug-ins are reached through the object tree, as scripts reach them.</summary>
    public static class NcStudioStart
    {
        public static void Run(string dir, bool again)
        {
            var configured = XElement.Load(Path.Combine(dir, RuntimeSetting.FileName)).Element("Mods").Elements("Mod").ToList();
            // The services the Bootstrapper registers, less its WPF dispatcher application and splash screen (WPF
            // does not run here): the runtime's headless application stands in for them.
            RuntimeAdapter.Instance.Build(services =>
            {
                RuntimeAdapter.AddFileType(services, "Obledex.Phoenix.Extensions.dll");
                RuntimeAdapter.AddFileType(services, "Obledex.Phoenix.Framework.dll");
            });
            // The program's WPF App (its window is not shown here): Diagnosis looks for its main window once the
            // runtime has launched.
            new System.Windows.Application();
            var runtime = Runtime.Reset(dir);
            runtime.Create();
            runtime.Initialize();
            runtime.Launch();

            foreach (var e in configured)
            {
                var name = (string)e.Attribute("Name");
                var made = runtime.Mods.Single(m => m.Name == name).Instance;
                Assert.Same(made, Phoenix.GetObject("Phoenix.G." + name));
                var type = (string)e.Attribute("Type");
                if (type != null)
                    Assert.Equal(type.Split('`')[0], made.GetType().FullName.Split('`')[0]);
            }

            // the motion core's machine (..\DefaultConfig\CNC.lua): channel 0 with X, Y, Z and the spindle
            dynamic g = Phoenix.G;
            Assert.Equal(1, (int)g.Channels.Count);
            Assert.Same(g.Channels[0], g.Ch0);
            Assert.Equal("X Y Z S", string.Join(" ", ((IEnumerable<object>)g.Ch0.Axes).Select(a => ((dynamic)a).Name)));
            Assert.Same(g.Axes[3], g.Ch0.Spindle);
            // channel 0's plug-ins are sited in the channel, so its other name reaches them too
            Assert.Same(Phoenix.GetObject("Phoenix.G.Channels[0].DrillTap"), g.Ch0.DrillTap);

            // the start steps ran: Jiggle moves an axis while machining, EngTools and DXNCFileOperation see a file
            // loaded on Ch0's Auto, the tool changer found its device, the tap maps its spindle, Eng2Nc's script
            // commands are there, the coordinate backup has its coordinates
            dynamic ch0 = g.Ch0;
            ch0.Mode = "Auto";
            ch0.State = Enum.Parse(ch0.State.GetType(), "Running");
            g.Ch0.Jiggle[0].P = true;
            Assert.Equal(again ? 1.25 : 0.5, (double)g.Ch0.Axes[0].Position, 6);
            ch0.State = Enum.Parse(ch0.State.GetType(), "Idle");
            int dxncSeen = 0;
            EventHandler seen = (sender, e) => dxncSeen++;
            g.DXNCFileOperation.DXNCFileLoaded += seen;
            g.Ch0.Auto.LoadFile = WriteEng(Path.Combine(dir, "..", "ActiveConfig", again ? "part2.eng" : "part.eng"));
            Assert.Equal("5.50", (string)g.EngTools.Version);
            Assert.Equal(1, dxncSeen);
            Assert.False((bool)g.DiscalToolLibrary.Initialize(runtime.MainLua));
            dynamic tap = g.Ch0.DrillTap;
            tap.S = 1000; tap.F = 1500; tap.Dir = 1; tap.R = -5;
            tap.Enable = true;
            Assert.True((bool)tap.IsTapping, "DrillTap");
            tap.Enable = false;
            // (a file that is not .eng is refused)
            Assert.Equal(false, runtime.MainLua.DoString("return Eng2Nc.StartTranslate('part.nc', '')")[0]);
            Assert.True(((System.Collections.IDictionary)g.CoordinateBackup.Coors).Contains("G54"), "CoordinateBackup");

            // settings: values set by the first start are loaded by the next (and Jiggle's step above is 1.25 then)
            if (!again)
            {
                g.SystemTime.RecordDateTime = "2024-05-06 07:08:09";
                g.Ch0.Jiggle.Distance = 1.25;
                g.EngTools.IsUseToolSel = true;
                g.MultiTask.TaskFileName = "Job.tsk";
            }
            else
            {
                Assert.Equal("2024-05-06 07:08:09", (string)g.SystemTime.RecordDateTime);
                Assert.True((bool)g.EngTools.IsUseToolSel);
                Assert.Equal("Job.tsk", (string)g.MultiTask.TaskFileName);
            }
            runtime.Terminate();

            // each plug-in with settings saved them at exit
            foreach (var mod in runtime.Mods)
            {
                var so = mod.Instance as ISerializableObject;
                if (so != null)
                    Assert.True(File.Exists(PresistenceService.GetFilePath(so)), mod.Name + " was not saved");
            }
            // Eng2Nc's pipeline script, watched: its DeleteAnalyzerPE leaves a mark once it has deleted the pipeline
            var deleted = Path.Combine(dir, "..", "ActiveConfig", "pipeline.deleted");
            File.Delete(deleted);
            var engine = typeof(Eng2Nc.Eng2Nc).GetField("translateEngine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.Eng2Nc);
            var pipelineLua = (LuaNet.CLua)engine.GetType().GetField("lua", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);
            pipelineLua.DoString("local delete = DeleteAnalyzerPE function DeleteAnalyzerPE() delete() io.open([[" + deleted + "]], 'w'):close() end");
            runtime.Dispose();
            Assert.True(File.Exists(deleted), "Eng2Nc's pipeline was not deleted");
        }

        /// <summary>An ENG file of version 5.50 with one tool.</summary>
        static string WriteEng(string path)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(System.Text.Encoding.ASCII.GetBytes("ENG\0"));
                w.Write((ushort)0x0550);
                w.Write((ushort)1);
                w.Write((ushort)10);
                var name = new byte[60];
                System.Text.Encoding.ASCII.GetBytes("Mill6").CopyTo(name, 0);
                w.Write(name);
                w.Write(new byte[24]);
                w.Write(System.Text.Encoding.ASCII.GetBytes("T1\nL 0 0 0\n"));
            }
            return path;
        }
    }

    /// <summary>A plug-in as the runtime loads them: built by name, [Param] members kept in its settings file.</summary>
    public class CounterPlugin : SerializableObjectBase
    {
        public CounterPlugin(string name)
            : base(name)
        {
        }

        [Param("Control")]
        public int Count { get; set; }
    }
}
