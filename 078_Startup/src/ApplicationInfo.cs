/*
 * Loads application settings from an App.cfg file in the base directory and this machine's network
 * details when constructed, and serves process facts that are looked up once and cached.
 * Write-only boolean properties act as commands: setting one to true starts a restart, close,
 * reboot, shutdown or show-desktop action, and setting it to false does nothing. Each restart,
 * close, reboot and shutdown action first asks the task manager singleton whether work is in
 * progress, and refuses if it is. Reboot and shutdown do not call the OS here. They end the
 * application with exit codes 1103 and 1102, which Bootstrapper.HaltRuntime turns into
 * shutdown.exe calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace Startup
{
    public class ApplicationInfo
    {
        /// <summary>
        /// Filled on the first read of ProcessName. Null means the process has not been queried
        /// yet.
        /// </summary>
        private string processName;
        private string exeFilePath;
        private string name;
        private string version;
        /// <summary>
        /// True when the process was launched with "-n", which Bootstrapper.PreArgs sets through
        /// IsSystemShell. DoDirectRestart passes the flag on to the new instance.
        /// </summary>
        private bool isSystemShell = false;
        public ApplicationInfo()
        {
            // Config is read first. A missing App.cfg, or a missing Name, SetupName, VersionLevel,
            // Version or TransformItems element, throws out of the constructor. LoadPCInformation
            // catches its own errors.
            LoadAppConfig();
            LoadPCInformation();
        }
        public string ProcessName
        {
            get
            {
                if (processName == null)
                {
                    processName = Process.GetCurrentProcess().ProcessName;
                }
                return processName;
            }
        }
        public string ExeFilePath
        {
            get
            {
                if (exeFilePath == null)
                {
                    exeFilePath = Process.GetCurrentProcess().MainModule.FileName;
                }
                return exeFilePath;
            }
        }
        public string Name
        {
            get
            {
                // An empty Name element in App.cfg falls back to the process name, so readers
                // never get an empty name.
                if (string.IsNullOrEmpty(this.name))
                {
                    this.name = this.ProcessName;
                }
                return this.name;
            }
            private set
            {
                this.name = value;
            }
        }
        public string Version
        {
            get
            {
                // Same fallback for Version: an empty config value reads as "1.0". That is also
                // the value Bootstrapper hands to the splash screen.
                if (string.IsNullOrEmpty(this.version))
                {
                    this.version = "1.0";
                }
                return this.version;
            }
            private set
            {
                this.version = value;
            }
        }
        public string VersionLevel
        {
            get;
            private set;
        }
        public string SetupName
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds one dynamic object per child element of TransformItems, built by LoadAppConfig.
        /// </summary>
        public List<ExpandoObject> TransformItems
        {
            get;
            private set;
        }
        private void LoadAppConfig()
        {
            // The file is resolved against the application base directory, not the current
            // directory. Bootstrapper only moves the current directory after this object exists.
            XElement xEle = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App.cfg"));
            this.Name = xEle.Element("Name").Value;
            this.SetupName = xEle.Element("SetupName").Value;
            this.VersionLevel = xEle.Element("VersionLevel").Value;
            this.Version = xEle.Element("Version").Value;

            // Example: <TransformItems><Axis Key="X" Scale="2"/></TransformItems> gives one item
            // with Type = "Axis", Key = "X", Scale = "2". Every attribute value stays a string.
            var items = xEle.Element("TransformItems").Elements();
            this.TransformItems = new List<ExpandoObject>();
            foreach (var ele in items)
            {
                ExpandoObject t = new ExpandoObject();
                IDictionary<string, object> dict = t;
                // Type is written before the attributes, so an attribute that is itself named Type
                // replaces the element name.
                dict["Type"] = ele.Name.LocalName;
                foreach (var att in ele.Attributes())
                {
                    if (att != null)
                    {
                        dict[att.Name.LocalName] = att.Value;
                    }
                }
                TransformItems.Add(t);
            }
        }

        /// <summary>
        /// Setting this to true shows a confirmation dialog and restarts on the UI thread.
        /// Dispatcher.Invoke blocks the setting thread until the dialog is answered.
        /// </summary>
        public bool Restart
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoRestart(); }));
            }
        }

        /// <summary>
        /// Unlike the other command properties, this runs on the calling thread and not through the
        /// dispatcher. It also does not check whether tasks are busy.
        /// </summary>
        public bool RunNcCloudAdapter
        {
            set
            {
                if (!value)
                {
                    return;
                }
                DoRunNcCloudAdapter();
            }
        }

        private void DoRunNcCloudAdapter()
        {
            try
            {
                string exeName = "NcAdapter";
                string processName = "NcCloudAdapterUI.exe";

                // The first place looked is a subfolder of the application base directory.
                string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName, processName);
                if (!File.Exists(exePath))
                {
                    string InstallLocation = "InstallLocation";
                    string softwareSubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{A12F97E0-5776-45D8-86BC-182B73B5DC37}_is1\";
                    // The fallback reads InstallLocation from a machine-wide uninstall registry
                    // entry. If the key or the value is missing, the path collapses to the bare
                    // file name, and the next File.Exists resolves that against the current
                    // directory.
                    exePath = Path.Combine(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(softwareSubKey)?.GetValue(InstallLocation)?.ToString() ?? string.Empty, processName);
                }
                if (File.Exists(exePath))
                {
                    Process.Start(exePath);
                }
                else
                {
                    // If no file is found, only a localized warning is logged and nothing is
                    // thrown. Registry or start failures are also turned into warnings by the
                    // catch below.
                    string message = Localizer.LS("Startup.ncCloudAdapterNotInstall", "云适配器未安装！");
                    Log.Warning(message);
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Restarts at once with no dialog, though DoDirectRestart still refuses while tasks are
        /// busy.
        /// </summary>
        public bool DirectRestart
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoDirectRestart(); }));
            }
        }

        /// <summary>
        /// Shows a confirmation dialog, then ends the application with the default exit code, so
        /// HaltRuntime takes no extra action.
        /// </summary>
        public bool Close
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoClose(); }));
            }
        }

        /// <summary>
        /// Ends the application without a dialog; it is skipped only when tasks are busy.
        /// </summary>
        public bool DirectClose
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoDirectClose(); }));
            }
        }

        /// <summary>
        /// Asks for confirmation, then ends the application with the reboot exit code.
        /// </summary>
        public bool Reboot
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoReboot(); }));
            }
        }

        public bool DirectReboot
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoDirectReboot(); }));
            }
        }

        public bool Shutdown
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoShutdown(); }));
            }
        }

        /// <summary>
        /// The busy check runs twice: here on the caller's thread, and again inside
        /// DoDirectShutdown on the UI thread.
        /// </summary>
        public bool DirectShutdown
        {
            set
            {
                if (!value)
                {
                    return;
                }
                if (CheckIsBusy())
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoDirectShutdown(); }));
            }
        }

        /// <summary>
        /// The busy check comes before the dialog so the user is not prompted while work is
        /// running. DoDirectRestart checks again, because task state can change while the dialog is
        /// open.
        /// </summary>
        private void DoRestart()
        {
            if (CheckIsBusy())
            {
                return;
            }
            if (MessageBoxResult.OK == CustomMessageBox.ShowOKCancel(Localizer.LS("Startup.SureToRestart", "确定要重启软件？"), this.ProcessName, Localizer.LS("Startup.OK", "确定"), Localizer.LS("Startup.Cancel", "取消"), MessageBoxImage.Question))
            {
                DoDirectRestart();
            }
        }
        private void DoDirectRestart()
        {
            if (CheckIsBusy())
            {
                return;
            }
            // The new instance is started before this one shuts down. Its Startup waits on the
            // single-instance mutex, up to six one-second tries, for this process to release it in
            // Bootstrapper.Exit.
            Process p = new Process();
            p.StartInfo.FileName = Process.GetCurrentProcess().MainModule.FileName;
            if (this.isSystemShell)
            {
                // Passes shell mode on, so the relaunched instance also runs with IsSystemShell
                // set.
                p.StartInfo.Arguments = "-n";
            }
            p.Start();
            Application.Current.Shutdown();
        }

        private void DoClose()
        {
            if (CheckIsBusy())
            {
                return;
            }
            if (MessageBoxResult.OK == CustomMessageBox.ShowOKCancel(Localizer.LS("Startup.SureToClose", "确定要关闭软件？"), this.ProcessName, Localizer.LS("Startup.OK", "确定"), Localizer.LS("Startup.Cancel", "取消"), MessageBoxImage.Question))
            {
                Application.Current.Shutdown();
            }
        }
        private void DoDirectClose()
        {
            if (CheckIsBusy())
            {
                return;
            }
            Application.Current.Shutdown();
        }

        private void DoReboot()
        {
            if (CheckIsBusy())
            {
                return;
            }
            if (MessageBoxResult.OK == CustomMessageBox.ShowOKCancel(Localizer.LS("Startup.SureToReboot", "确定要重启系统？"), this.ProcessName, Localizer.LS("Startup.OK", "确定"), Localizer.LS("Startup.Cancel", "取消"), MessageBoxImage.Question))
            {
                DoDirectReboot();
            }
        }
        private void DoDirectReboot()
        {
            if (CheckIsBusy())
            {
                return;
            }
            // 1103 equals Bootstrapper.RESTART_COMPUTER_CODE. Exit passes it to HaltRuntime, which
            // runs "shutdown.exe -r -t 0" after terminating the runtime.
            Application.Current.Shutdown(1103);
        }

        private void DoShutdown()
        {
            if (CheckIsBusy())
            {
                return;
            }
            if (MessageBoxResult.OK == CustomMessageBox.ShowOKCancel(Localizer.LS("Startup.SureToShutdown", "确定要关闭系统？"), this.ProcessName, Localizer.LS("Startup.OK", "确定"), Localizer.LS("Startup.Cancel", "取消"), MessageBoxImage.Question))
            {
                DoDirectShutdown();
            }
        }
        private void DoDirectShutdown()
        {
            if (CheckIsBusy())
            {
                return;
            }
            // 1102 equals Bootstrapper.SHUTDOWN_COMPUTER_CODE, which HaltRuntime turns into
            // "shutdown.exe -s -t 0".
            Application.Current.Shutdown(1102);
        }

        /// <summary>
        /// The manager-level IsWorking flag alone decides the result. The loop only finds the first
        /// working task to name in the log warning, so this returns true even if no single task
        /// reports working.
        /// </summary>
        private bool CheckIsBusy()
        {
            SystemTaskManager taskManager = SystemTaskManager.Instance;
            if (taskManager.IsWorking)
            {
                foreach (SystemTaskInfo info in taskManager)
                {
                    if (info.IsWorking)
                    {
                        string message = string.Format(Localizer.LS("Startup.IsBusy", "[{0}]非空闲状态，不能执行此操作。"), info.Name);
                        Log.Warning(message);
                        break;
                    } 
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setting this to true starts explorer if needed, minimizes the main window and toggles
        /// the desktop on the UI thread.
        /// </summary>
        public bool ShowDeskTop
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { this.DoShowDeskTop(); }));
            }
        }
        [Obsolete("过期，没必要封装属性")]
        public string CurYear
        {
            get
            {
                return DateTime.Now.Year.ToString();
            }
        }
        /// <summary>
        /// Runs on the UI dispatcher. For each window other than the main one, it reads
        /// IsThreadModal on that window's dispatcher and stops at the first true. With only the
        /// main window open, the result is false.
        /// </summary>
        public bool HasModal
        {
            get
            {
                bool hasModal = false;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var item in Application.Current.Windows)
                    {
                        var window = item as Window;
                        if (item != Application.Current.MainWindow)
                        {
                            window.Dispatcher.Invoke(() =>
                            {
                                hasModal = ComponentDispatcher.IsThreadModal;
                            });

                            if (hasModal)
                                return;
                        }
                    }
                });
                return hasModal;
            }
        }
        private void DoShowDeskTop()
        {
            // Explorer is started only when no process of that name exists. If the windir variable
            // is empty, a fixed Windows directory is used as the working directory.
            Process[] processList = Process.GetProcessesByName("explorer");
            if (processList.Length == 0)
            {
                ProcessStartInfo info = new ProcessStartInfo();
                string sysDir = Environment.GetEnvironmentVariable("windir");
                if (string.IsNullOrEmpty(sysDir))
                {
                    sysDir = @"c:\windows\";
                }
                info.WorkingDirectory = sysDir;
                info.FileName = "explorer.exe";
                Process.Start(info);
                System.Threading.Thread.Sleep(100);
            }
            // The short sleeps give the new explorer and the window-state change time to take
            // effect before the desktop toggle.
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
            System.Threading.Thread.Sleep(100);

            // Late-bound COM: the Shell.Application ProgID is resolved at run time and
            // ToggleDesktop is invoked by reflection, so no interop assembly is referenced.
            Type objshellType = Type.GetTypeFromProgID("Shell.Application");
            object objShell;
            objShell = Activator.CreateInstance(objshellType);
            objshellType.InvokeMember("ToggleDesktop", System.Reflection.BindingFlags.InvokeMethod, null, objShell, null);
        }
        /// <summary>
        /// Written by Bootstrapper.PreArgs when "-n" is on the command line, and read by
        /// DoDirectRestart.
        /// </summary>
        public bool IsSystemShell
        {
            get
            {
                return this.isSystemShell;
            }
            set
            {
                this.isSystemShell = value;
            }
        }
        public string PCName
        {
            get;
            private set;
        }
        public string Workgroup
        {
            get;
            private set;
        }
        public string IPAddress
        {
            get;
            private set;
        }
        public string IPv4Mask
        {
            get;
            private set;
        }
        public string DefaultGateWay
        {
            get;
            private set;
        }
        /// <summary>
        /// Workgroup is left as "OBLEDEX" when the PC is joined to a domain or the query fails.
        /// Any exception is only written to the console, so later properties may stay null.
        /// </summary>
        private void LoadPCInformation()
        {
            try
            {
                PCName = System.Net.Dns.GetHostName();

                int success = 0;
                IntPtr pBuffer;
                NetJoinStatus joinstatus = NetJoinStatus.NetSetupWorkgroupName;

                // NetGetJoinInformation returns 0 on success. The buffer is read as a name only
                // when the join status reports a workgroup name, not a domain or an unjoined
                // state.
                if (NativeMethods.NetGetJoinInformation(null, out pBuffer, out joinstatus) == success && joinstatus == NetJoinStatus.NetSetupWorkgroupName)
                {
                    Workgroup = Marshal.PtrToStringAuto(pBuffer);
                }
                else
                {
                    Workgroup = "OBLEDEX";
                }

                // Takes the first Ethernet adapter that has both an address and a gateway. The
                // first IPv4 unicast entry is used when present, whatever order the OS returns them in.
                foreach (NetworkInterface cur in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (cur.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        IPInterfaceProperties prop = cur.GetIPProperties();
                        if (prop.UnicastAddresses.Count > 0 && prop.GatewayAddresses.Count > 0)
                        {
                            UnicastIPAddressInformation unicast = prop.UnicastAddresses[0];
                            foreach (UnicastIPAddressInformation addr in prop.UnicastAddresses)
                            {
                                if (addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    unicast = addr;
                                    break;
                                }
                            }
                            IPAddress = unicast.Address.ToString();
                            IPv4Mask = unicast.IPv4Mask.ToString();
                            DefaultGateWay = prop.GatewayAddresses[0].Address.ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
