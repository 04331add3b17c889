using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        [Fact]
        public void Runtime_MakesAndRegistersEveryPluginOfTheShippedBootstrapperCfg()
        {
            var dir = ProgramDirectory;
            Assert.True(File.Exists(Path.Combine(dir, "NcStudio.exe")), "NcStudio.exe not built in " + dir);
            var configured = XElement.Load(Path.Combine(dir, RuntimeSetting.FileName)).Element("Mods").Elements("Mod").ToList();
            Assert.NotEmpty(configured);
            foreach (var e in configured)
                Assert.True(File.Exists(Path.Combine(dir, (string)e.Attribute("Assembly"))), (string)e.Attribute("Assembly") + " is not laid out in " + dir);

            // The services the Bootstrapper registers; the WPF dispatcher application and splash screen are
            // replaced by the runtime's headless application (WPF does not run here).
            RuntimeAdapter.Instance.Reset();
            RuntimeAdapter.Instance.Build(services =>
            {
                RuntimeAdapter.AddFileType(services, "Obledex.Phoenix.Extensions.dll");
                RuntimeAdapter.AddFileType(services, "Obledex.Phoenix.Framework.dll");
                RuntimeAdapter.AddInstance(services, typeof(IApplication), new ThreadApplication());
            });
            // The machine's default configuration that PhoenixWood.UI's CNC reads (a machine ships it beside Bin).
            var machineConfig = Path.Combine(dir, "..", "DefaultConfig");
            Directory.CreateDirectory(machineConfig);
            File.WriteAllText(Path.Combine(machineConfig, "CNC.lua"), "CNC = { Axes = { [0] = { AxisNameType = 0 }, [1] = { AxisNameType = 1 }, [2] = { AxisNameType = 2 } } }\n");
            File.WriteAllText(Path.Combine(machineConfig, "CNC_Append.lua"), "CNC_Append = { Version = 1 }\n");
            var runtime = Runtime.Reset(dir);
            // The motion-control core's channel set (the runtime stand-in makes no channels): channel 0 is
            // reached both as Channels[0] and as Ch0.
            var ch0 = new Obledex.Phoenix.MotionControl.Channel.Channel("Ch0", 0);
            G.AddObject("Channels", new Obledex.Phoenix.MotionControl.Channel.Channels { ch0 });
            G.AddObject("Ch0", ch0);
            try
            {
                string wpfOnly = null;
                try
                {
                    runtime.Create();
                }
                catch (TypeLoadException ex)
                {
                    // Under Mono a plug-in holding WPF-typed fields is found but can't be made; the runtime
                    // stops at it, so the configuration keeps such a plug-in (Diagnosis) last.
                    Assert.Equal(configured.Count - 1, runtime.Mods.Count);
                    var mod = configured.Last();
                    wpfOnly = (string)mod.Attribute("Name");
                    var asm = System.Reflection.Assembly.LoadFrom(Path.Combine(dir, (string)mod.Attribute("Assembly")));
                    Assert.Contains(asm.GetReferencedAssemblies(), a => a.Name == "PresentationFramework");
                    Assert.Contains(asm.GetName().Name + ".", ex.Message);
                }
                runtime.Initialize();

                foreach (var e in configured)
                {
                    var name = (string)e.Attribute("Name");
                    if (name == wpfOnly)
                        continue;
                    var made = runtime.Mods.Single(m => m.Name == name).Instance;
                    Assert.Same(made, Phoenix.GetObject("Phoenix.G." + name));
                    var type = (string)e.Attribute("Type");
                    if (type != null)
                        Assert.Equal(type, made.GetType().FullName);
                }
                // channel 0's plug-ins are sited in the channel, so its other name reaches them too
                Assert.Same(Phoenix.GetObject("Phoenix.G.Channels[0].DrillTap"), Phoenix.GetObject("Phoenix.G.Ch0.DrillTap"));
            }
            finally
            {
                G.RemoveObject("Ch0");
                G.RemoveObject("Channels");
                RuntimeAdapter.Instance.Reset();
                Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            }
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
