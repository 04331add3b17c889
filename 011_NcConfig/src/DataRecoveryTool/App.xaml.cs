/*
 * Starts a single-instance WPF tool that reads a package path from the "-p" argument and checks
 * that the file exists and ends in ".userpkg". It then extracts the package into a per-package
 * temp folder and confirms the folder holds Config.cfg and a Config directory. Once that passes,
 * it applies the package's default language and opens the wizard window. Each failed check shows a
 * bilingual warning, and any exception is logged; both paths exit with code -1. Assemblies that
 * cannot be found are loaded from embedded resources, and exiting cancels the extraction token.
 */
namespace DataRecoveryTool
{
    using DataRecoveryTool.Properties;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using ICSharpCode.SharpDevelop;
    using NcConfig;

    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Created with initial ownership and kept in a field so the object stays reachable while
        /// the app runs, which makes a second launch see createdNew as false.
        /// </summary>
        private Mutex toolMutex;

        /// <summary>
        /// Extraction target folder; OnStartup assigns it only while it is still empty.
        /// </summary>
        internal static string DataBackupDataDirPath { get; private set; }

        internal static string BagPath { get; private set; }

        internal static string BagName { get; private set; }

        private static readonly string Msg_RestoreWarning = "警告 (Warning)";
        private static readonly string Err_HasStartedOne = "当前有程序正在恢复数据，无法继续操作。" + Environment.NewLine + "Cannot continue the operation because the other application is being restored.";
        private static readonly string Err_NotSpecifyPackage = "未指定数据包！" + Environment.NewLine + "Do not specify the data package.";
        private static readonly string Err_FileNotExist = "{0} 文件不存在！" + Environment.NewLine + "{0} file does not exist!";
        private static readonly string Err_UnrecognizedPackage = "无法识别的数据包！" + Environment.NewLine + "Unable to identify the data package.";

        static App()
        {
            // Runs in the static constructor, so it happens before any instance code, including
            // OnStartup.
            AssemblyLocator.Init();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Registered first, so dependencies loaded during the rest of startup can be served
            // from embedded resources.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            try
            {
                bool createdNew;
                toolMutex = new Mutex(true, "NcConfig.DataRecoveryTool.exe", out createdNew);
                if (!createdNew)
                {
                    // there is already another instance running!
                    MessageBox.Show(Err_HasStartedOne, Msg_RestoreWarning);
                    this.Shutdown(-1);
                    return;
                }

                var parms = e.Args;
                var packageFile = string.Empty;
                // The loop stops one short of the end so "-p" always has a following value:
                // {"-x","-p","a.userpkg"} yields "a.userpkg", while a trailing "-p" leaves
                // packageFile empty. Only the first "-p" is used.
                for (int i = 0; i < parms.Length - 1; i++)
                {
                    if (parms[i].Equals("-p", StringComparison.CurrentCultureIgnoreCase))
                    {
                        packageFile = parms[++i];
                        break;
                    }
                }
                if (string.IsNullOrWhiteSpace(packageFile))
                {
                    MessageBox.Show(Err_NotSpecifyPackage, Msg_RestoreWarning);
                    this.Shutdown(-1);
                    return;
                }
                if (!File.Exists(packageFile))
                {
                    MessageBox.Show(string.Format(Err_FileNotExist, packageFile), Msg_RestoreWarning);
                    this.Shutdown(-1);
                    return;
                }
                BagPath = Path.GetFullPath(packageFile);
                BagName = Path.GetFileNameWithoutExtension(BagPath);

                // 验证是不是本程序可以识别的包
                if (!Path.GetExtension(packageFile).Equals(".userpkg", StringComparison.CurrentCultureIgnoreCase))
                {
                    MessageBox.Show(Err_UnrecognizedPackage, Msg_RestoreWarning);
                    this.Shutdown(-1);
                    return;
                }

                // 从文件中还原数据包
                if (string.IsNullOrWhiteSpace(DataBackupDataDirPath))
                {
                    // Any leftover folder with the same package name is deleted, so extraction
                    // starts empty; two packages with the same file name share one folder.
                    DataBackupDataDirPath = Path.Combine(Path.GetTempPath(), @"Obledex\DataRecovery", BagName);
                    if (Directory.Exists(DataBackupDataDirPath))
                    {
                        Directory.Delete(DataBackupDataDirPath, true);
                    }
                    if (!Directory.Exists(DataBackupDataDirPath))
                    {
                        Directory.CreateDirectory(DataBackupDataDirPath);
                    }
                }

                // Extraction may continue in the background; CheckPackage waits on WaitZipExtract
                // before inspecting the folder.
                NcConfig.ExtractBag.ExtractDataZip(BagPath, DataBackupDataDirPath);
                if (!CheckPackage())
                {
                    MessageBox.Show(Err_UnrecognizedPackage, Msg_RestoreWarning);
                    this.Shutdown(-1);
                    return;
                }
                // The culture is set before the window is created, so its localized resources load
                // in that language.
                SetLocal(ExtractBag.DefaultLanguage);
                this.MainWindow = new NcConfig.WizardWindow();
                MainWindow.Show();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; no message box is shown for them.
                SD.Log.Error(ex);
                this.Shutdown(-1);
            }
        }

        private bool CheckPackage()
        {
            // Blocks until extraction signals the handle; when the handle is null, the check runs
            // immediately.
            ExtractBag.WaitZipExtract?.WaitOne();
            // Builds the same folder path used for extraction at startup.
            string dataDir = Path.Combine(Path.GetTempPath(), @"Obledex\DataRecovery", BagName);
            string cfgFile = Path.Combine(dataDir, "Config.cfg");
            string cfgDir = Path.Combine(dataDir, "Config");
            if (!File.Exists(cfgFile))
            {
                return false;
            }
            if (!Directory.Exists(cfgDir))
            {
                return false;
            }
            return true;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            // Cancels the token so any extraction still pending stops after the app exits.
            ExtractBag.AsynCancellationToken.Cancel();
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var exeAssembly = Assembly.GetExecutingAssembly();
            var exeAssemblyName = exeAssembly.GetName();
            var resourcesName = exeAssemblyName.Name + ".resources";
            var requestAssemblyName = new AssemblyName(args.Name);
            string resPath = string.Empty;

            // Requests for this executable's own satellite ".resources" assembly get null, so no
            // embedded load is tried for them.
            if (resourcesName == requestAssemblyName.Name)
            {
                resPath = exeAssemblyName.Name + ".g.resources";
                return null;
            }
            else
            {
                // Example: this executable requesting "Foo" looks up the manifest resource
                // "DataRecoveryTool.lib.Foo.dll".
                resPath = exeAssemblyName.Name + ".lib." + requestAssemblyName.Name + ".dll";
            }

            using (var stream = exeAssembly.GetManifestResourceStream(resPath))
            {
                if (stream == null)
                {
                    return null;
                }

                // The whole resource is read into memory and the assembly is loaded from those
                // bytes.
                byte[] assemblyData = new byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);

                return Assembly.Load(assemblyData);
            }
        }

        private void SetLocal(string lang)
        {
            try
            {
                // An unknown language name throws here; the empty catch then leaves the previous
                // culture in place. The default thread cultures are also set, so threads started
                // later use the same language.
                CultureInfo ci = new CultureInfo(lang);
                Thread.CurrentThread.CurrentUICulture = ci;
                Thread.CurrentThread.CurrentCulture = ci;
                Resource.Culture = ci;
                CultureInfo.DefaultThreadCurrentCulture = ci;
                CultureInfo.DefaultThreadCurrentUICulture = ci;
            }
            catch
            {

            }
        }
    }
}
