/*
 * Runs the process lifecycle of a WPF host. The constructor installs global exception handlers,
 * registers framework services, loads ApplicationInfo and rewrites the process PATH and assembly
 * probing path. Startup then reads command-line flags, enforces a single instance with a named
 * mutex, launches the runtime, sets the icon and runs optional data-collection or test modes. Exit
 * halts the runtime and acts on the application exit code: codes 1101 to 1104 start reboot.exe,
 * the tuning executable or shutdown.exe once the runtime has been terminated. The runtime, its
 * init flag and the mutex are static, so the runtime is created at most once per process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.Extensions.Service;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace Startup
{
    public abstract class Bootstrapper
    {
        /// <summary>
        /// Exit codes compared against ExitEventArgs.ApplicationExitCode in HaltRuntime.
        /// ApplicationInfo ends the application with 1102 and 1103.
        /// </summary>
        public const int RESTART_SOFT_CODE = 1101;
        public const int SHUTDOWN_COMPUTER_CODE = 1102;
        public const int RESTART_COMPUTER_CODE = 1103;
		public const int RESTART_NCTUNE_CODE = 1104;
        protected static Runtime runtime = null;
        /// <summary>
        /// Set by InitRuntime so it runs only once. HaltRuntime reads it to skip termination when
        /// the runtime never started.
        /// </summary>
        protected static bool isRuntimeInited = false;
        protected Uri iconUri = null;
        /// <summary>
        /// Held from Startup until Exit releases it. It is set to null when another instance keeps
        /// it, so Exit does not release a mutex it never owned.
        /// </summary>
        private static Mutex mutex = null;
        private const string NCTUNE = "NcTune";
        /// <summary>
        /// Created inside the service-build callback and disposed in Exit.
        /// </summary>
        private WPFApplication wpf = null;
        private readonly ApplicationInfo appInfo = null;
        private readonly SystemOperImpl sysOper = null;
        protected Bootstrapper()
        {
            // Any failure here goes to the global handler and construction still finishes, so
            // appInfo or sysOper can be null. That is why later code uses ?. on them.
            try
            {
                // Handlers are attached first, so failures during service registration below are
                // already reported through them.
                GlobalExceptionHandler.Initialize();
                GlobalExceptionHandler.Attach(new ManagedExceptionHandler());
                GlobalExceptionHandler.Attach(new UnmanagedExceptionHandler());
                GlobalExceptionHandler.Attach(new WPFExceptionHandler());
                GlobalExceptionHandler.SetExceptionMessageBox(new DefaultExceptionMessageBox());

                // The callback registers the extensions assembly, the framework assembly limited
                // to the listed interfaces, and two fixed instances, including the WPF application
                // object kept in wpf.
                RuntimeAdapter.Instance.Build(services =>
                {
                    RuntimeAdapter.AddFileType(services, "Obledex.Phoenix.Extensions.dll");
                    RuntimeAdapter.AddFileType(services, "Obledex.Phoenix.Framework.dll",
                           new Type[]{
                        typeof(IRunTimeEnv),typeof(IPhoenix),typeof(IGService),typeof(IExtendSettings),typeof(ILocService),
			            typeof(ILogService),typeof(IAlarmService), typeof(IConfigService),typeof(ITargetService),typeof(IStringParserService)
                               });
                    RuntimeAdapter.AddInstance(services, typeof(IStartupProcessExtension), new StartUpProcessImpl());
                    this.wpf = new WPFApplication();
                    RuntimeAdapter.AddInstance(services, typeof(IApplication), wpf);
                });

                // ApplicationInfo reads App.cfg and the network details here.
                // SetProcessEnvironment runs after it.
                appInfo = new ApplicationInfo();

                SplashScreen.SplashScreenHandler.Version = appInfo.Version;
                G.AddObject("AppInfo", this.appInfo);
                Bootstrapper.runtime = Runtime.Instance;
                SetProcessEnvironment();
                this.sysOper = new SystemOperImpl();
                // Render capability is set before sleep prevention. HaltRuntime later resets the
                // sleep timer.
                this.sysOper?.SetRenderCapability();
                this.sysOper?.PreventSleep(true);
            }
            catch (Exception ex)
            {
                GlobalExceptionHandler.HandleException(new ExceptionInfo(ex, "Bootstrapper Exception", true));
            }
        }

        [Obsolete("此接口在语义上不准确，已经修改为Startup")]
        public virtual void Run(StartupEventArgs e)
        {
            Startup(e);
        }

        /// <summary>
        /// Steps run in order: PreArgs can refuse the start, then the single-instance mutex,
        /// runtime launch, icon and PostArgs. The finally block makes sure a main window exists
        /// even after an exception or an early return.
        /// </summary>
        public virtual void Startup(StartupEventArgs e)
        {
            try
            {
                var handler = RuntimeAdapter.Instance;
                if (e != null)
                {
                    // When PreArgs returns false, the application ends with -1 and the runtime is
                    // never launched.
                    bool mtxOK = this.PreArgs(e.Args);
                    if (!mtxOK)
                    {
                        Application.Current.Shutdown(-1);
                        return;
                    }
                }

                bool createdNew;
                mutex = new Mutex(true, "SingletonPhoenixAppMutex", out createdNew);
                if (!createdNew)
                {
                    // The loop allows six one-second waits, for times 0 through 5. If every wait
                    // times out, times ends at 6 and the start is refused. An
                    // AbandonedMutexException means ownership passed to this thread, so it counts
                    // as acquired.
                    int times = 0;
                    for (; times <= 5; times++)
                    {
                        try
                        {
                            if (mutex.WaitOne(1000))
                            {
                                break;
                            }
                        }
                        catch (AbandonedMutexException)
                        {
                            break;
                        }
                    }
                    if (times > 5)
                    {
                        CustomMessageBox.ShowOK(Localizer.LS("Startup.AnotherSameAppIsRunning", "另一个应用程序实例正在运行！"), appInfo?.ProcessName, Localizer.LS("Startup.OK", "确定"), MessageBoxImage.Warning);
                        mutex = null;
                        Application.Current.Shutdown(-1);
                        return;
                    }
                }

                this.InitRuntime();

                this.InitIcon();

                if (e != null)
                {
                    this.PostArgs(e.Args);
                }
            }
            catch (Exception ex)
            {
                GlobalExceptionHandler.HandleException(new ExceptionInfo(ex, "Start Exception", true));
            }
            finally
            {
                // CheckCurrentWindow guarantees MainWindow is non-null before these two lines use
                // it. The window is activated without taking activation when it is first shown.
                CheckCurrentWindow();
                Application.Current.MainWindow.ShowActivated = false;
                Application.Current.MainWindow.Activate();
            }
        }
        /// <summary>
        /// HaltRuntime runs first because it also performs the exit-code action. The mutex is
        /// released last, so a waiting instance continues only after cleanup.
        /// </summary>
        public void Exit(ExitEventArgs e)
        {
            HaltRuntime(e.ApplicationExitCode);
            wpf?.Dispose();
            Log.Close();
            mutex?.ReleaseMutex();
        }

        /// <summary>
        /// The runtime is created, initialized and launched in that order, and the static flag
        /// makes repeated calls do nothing.
        /// </summary>
        protected virtual void InitRuntime()
        {
            if (isRuntimeInited)
            {
                return;
            }
            Log.Write("Information", string.Format(Localizer.LS("Startup.StartNcStudio", "{0}启动"), appInfo?.ProcessName));
            Bootstrapper.runtime.Create();
            Bootstrapper.runtime.Initialize();
            Bootstrapper.runtime.Launch();
            isRuntimeInited = true;
        }
        /// <summary>
        /// The sleep timer is reset even if the runtime never started. The finally block performs
        /// the exit-code action even when termination throws.
        /// </summary>
        protected virtual void HaltRuntime(int exitCode)
        {
            try
            {
                var handler = RuntimeAdapter.Instance;
                this.sysOper?.ResetSleepTimer(false);
                if (!isRuntimeInited)
                {
                    return;
                }
                Runtime.Instance.Terminate();
                Runtime.Instance.Dispose();
            }
            catch (Exception ex)
            {
                GlobalExceptionHandler.HandleException(new ExceptionInfo(ex, "Exit Exception", true));
            }
            finally
            {
                if (exitCode == RESTART_SOFT_CODE)
                {
                    this.RestartSoft(appInfo?.ProcessName, this.appInfo.ExeFilePath);
                }
				else if (exitCode == RESTART_NCTUNE_CODE)
                {
                    // The tuning executable is expected next to this application and is relaunched
                    // through the same reboot.exe path.
                    var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"NcTune.exe");
					this.RestartSoft(NCTUNE, path);
                }
                else if (exitCode == SHUTDOWN_COMPUTER_CODE)
                {
                    this.ShutDownComputer();
                }
                else if (exitCode == RESTART_COMPUTER_CODE)
                {
                    this.RestartComputer();
                }
            }
        }
        /// <summary>
        /// Example: ("App", @"C:\App\App.exe") gives the arguments "App" "C:\App\App.exe", each
        /// quoted so spaces survive. If reboot.exe cannot be started, the process exits at once
        /// with -1.
        /// </summary>
        private void RestartSoft(string processName, string exeFilePath)
        {
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "reboot.exe";
                    p.StartInfo.Arguments = "\"" + processName + "\" \"" + exeFilePath + "\"";
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.Start();
                }
            }
            catch
            {
                Environment.Exit(-1);
            }
        }
        private void ShutDownComputer()
        {
            try
            {
                // "-s -t 0" asks for an immediate shutdown. A failure to start shutdown.exe exits
                // the process with -1.
                Process.Start("shutdown.exe", "-s -t 0");
            }
            catch
            {
                Environment.Exit(-1);
            }
        }
        private void RestartComputer()
        {
            try
            {
                Process.Start("shutdown.exe", "-r -t 0");
            }
            catch
            {
                Environment.Exit(-1);
            }
        }
        /// <summary>
        /// The icon is set only when a main window already exists and the icon file is in the base
        /// directory. Errors are logged as warnings, not rethrown.
        /// </summary>
        protected void InitIcon()
        {
            try
            {
                if (Application.Current.MainWindow != null)
                {
                    string icoPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NcStudio.ico");
                    if (File.Exists(icoPath))
                    {
                        iconUri = new Uri(icoPath, UriKind.RelativeOrAbsolute);
                        Application.Current.MainWindow.Icon = BitmapFrame.Create(iconUri);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex.GetMessage());
            }
        }
        protected static void CheckCurrentWindow()
        {
            if (Application.Current.MainWindow == null)
            {
                // WPF makes the first window created on the thread the MainWindow, so showing this
                // placeholder gives Startup's finally block a window to activate.
                Default dummy = new Default();
                dummy.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                dummy.Show();
            }
        }

        protected static void SetProcessEnvironment()
        {
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory;
                Directory.SetCurrentDirectory(path);

                // The first run saves the original PATH as pathCache. Processes started from here
                // inherit it, so a relaunched instance rebuilds from the original PATH instead of
                // appending the subdirectories a second time.
                string resPath = Environment.GetEnvironmentVariable("pathCache");
                if (resPath == null)
                {
                    resPath = Environment.GetEnvironmentVariable("path");
                    Environment.SetEnvironmentVariable("pathCache", resPath);
                }
                if (string.IsNullOrEmpty(resPath))
                {
                    resPath = "";
                }
                else
                {
                    resPath = resPath + ";";
                }

                string privatePath = string.Empty;
                // subIndex + 1 equals path.Length, so Substring gives each directory relative to
                // the base. For example, base C:\App\ and C:\App\Plugins\Io become "Plugins\Io;"
                // in privatePath and "C:\App\Plugins\Io\;" in PATH.
                int subIndex = path.Length - 1;
                string[] dirs = Directory.GetDirectories(path, ".", SearchOption.AllDirectories);
                if (dirs != null)
                {
                    dirs.ToList().ForEach(item =>
                    {
                        resPath = resPath + item + @"\;";
                        privatePath = privatePath + item.Substring(subIndex + 1) + ";";
                    });
                }

                Environment.SetEnvironmentVariable("path", resPath);

                // The new private bin path is stored on the domain and then pushed through
                // non-public AppDomainSetup and AppDomain members into the loader context. This
                // lets assemblies in those subdirectories be resolved. Any failure goes to the
                // global handler.
                AppDomain.CurrentDomain.SetData("PRIVATE_BINPATH", privatePath);
                MethodInfo info1 = typeof(AppDomainSetup).GetMethod("UpdateContextProperty", BindingFlags.NonPublic | BindingFlags.Static);
                MethodInfo info2 = typeof(AppDomain).GetMethod("GetFusionContext", BindingFlags.NonPublic | BindingFlags.Instance);
                info1.Invoke(null, new object[] { info2.Invoke(AppDomain.CurrentDomain, null), "PRIVATE_BINPATH", privatePath });
            }
            catch (Exception ex)
            {
                GlobalExceptionHandler.HandleException(new ExceptionInfo(ex, "SetProcessEnvironment Exception", true));
            }
        }

        // 前置参数
        protected bool PreArgs(string[] args)
        {
            // "-n" is handled before authentication is initialized from the active config
            // directory. Returns false when the "-prompt" password dialog fails or the earlier
            // process has not exited.
            if (args.Contains("-n"))
            {
                this.appInfo.IsSystemShell = true;
                AppDomain.CurrentDomain.SetData("IsSystemShell", true);
            }
            var env = RuntimeAdapter.Instance.GetRequiredService<IRunTimeEnv>();
            var cfg = RuntimeAdapter.Instance.GetRequiredService<IConfigService>();
            Obledex.Phoenix.Framework.Authentication.Instance.Initialize(env.ActiveConfigDir);

            if (args.Contains("-prompt"))
            {
                if (!UserRightHelper.ShowPasswordDialog())
                {
                    return false;
                }
            }
            if (args.Contains("-p"))
            {
                AppDomain.CurrentDomain.SetData("PmtTemplate", true);
            }
            if (args.Contains("-z"))
            {
                AppDomain.CurrentDomain.SetData("ZuaDebugMode", true);
                AppDomain.CurrentDomain.SetData("ZuaDebugString", "require(\"LuaDebug\") Debugger.Start(\"{0}\")");
            }
            foreach (string arg in args)
            {
                string prefix = "-e:";
                // Example: "-e:MODE=sim" sets MODE to "sim" for this process. "-e:A=B=C" splits
                // into three parts and is ignored.
                if (arg.Length >= prefix.Length && arg.Substring(0, prefix.Length).Equals(prefix))
                {
                    var vars = arg.Substring(prefix.Length).Split(new char[] { '=' });
                    if (vars.Length == 2)
                    {
                        Environment.SetEnvironmentVariable(vars[0], vars[1]);
                    }
                }
            }
            if (!DealLastProcess(args))
            {
                return false;
            }
            return true;
        }

        // 处理上一个进程
        protected bool DealLastProcess(string[] args)
        {
            // If several "id:" arguments are given, the last one decides. With no process found
            // for the id, the start continues.
            if (args.Length == 0)
            {
                return true;
            }

            int intProcessID = -1;
            Process wtProcess;
            //遍历所有参数
            for (int index = 0; index < args.Length; index++)
            {
                string argItem = args[index];
                if (argItem.StartsWith("id:"))
                {
                    int.TryParse(argItem.Substring(3), out intProcessID);
                }
            }

            if (intProcessID == -1)
            {
                return true;
            }
            wtProcess = null;
            try
            {
                wtProcess = Process.GetProcessById(intProcessID);
            }
            catch
            {
            }
            if (wtProcess == null)
            {
                return true;
            }
            // Waits up to three seconds for the earlier process. If it is still running, a warning
            // is shown and the start is refused.
            wtProcess.WaitForExit(3000);
            if (!wtProcess.HasExited)
            {
                CustomMessageBox.ShowOK(Localizer.LS("Startup.QuondamApplicationNotExitted", "原应用程序实例未完全退出！"), appInfo.ProcessName, Localizer.LS("Startup.OK", "确定"), MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        // 后置参数
        protected void PostArgs(string[] args)
        {
            // Data collection is checked before the automatic test arguments.
            if (args == null || args.Length == 0)
            {
                return;
            }

            this.CollectData(args);
            this.RunTest(args);
        }

        protected void CollectData(string[] args)
        {
            try
            {
                // Only the first argument is checked, ignoring case. "-d" calls a static Collect
                // method on a framework type found by reflection, if that type exists, and then
                // ends the application.
                if (args[0].Equals("-d", StringComparison.CurrentCultureIgnoreCase))
                {
                    Type type = Runtime.Instance.GetType().Assembly.GetType("Obledex.Phoenix.Framework.GCollection");
                    if (type != null)
                    {
                        type.GetMethod("Collect").Invoke(null, null);
                    }
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CollectData Exception:" + ex.Message);
            }
        }

        protected void RunTest(string[] args)
        {
            string testRoot = null;
            string testArgs = null;
            // Arguments need more than three characters. The first two select the option,
            // case-insensitively, and the value starts after the separator. For example,
            // "-t:D:\cases" sets testRoot to "D:\cases", and "-c:fast" sets testArgs to "fast".
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i].Trim();
                if (arg.Length > 3)
                {
                    string prefix = arg.Substring(0, 2);
                    if (prefix.Equals("-t", StringComparison.OrdinalIgnoreCase))
                    {
                        testRoot = arg.Substring(3);
                    }
                    else if (prefix.Equals("-c", StringComparison.OrdinalIgnoreCase))
                    {
                        testArgs = arg.Substring(3);
                    }
                }
            }
            if (testRoot == null)
            {
                return;
            }
            try
            {
                TestManager.Run(testRoot, testArgs);
            }
            catch (Exception ex)
            {
                Console.WriteLine("AutoTest Exception:" + ex.Message);
                // A test run that throws writes the message to the console and ends the
                // application with exit code 1.
                Application.Current.Shutdown(1);
            }
        }
    }
}
