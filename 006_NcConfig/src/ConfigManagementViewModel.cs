/*
 * Keeps a list of machine configuration folders under an assets directory and binds them to a view
 * through an observable collection and a CurrentConfig property. The singleton constructor scans
 * each subfolder, reads its bilingual name from Config.cfg and flags as active every folder whose
 * machine model matches the live one. It then fills each entry's component and tool magazine
 * summaries. If no folder matches, the live OEM and active folders are copied into a fresh
 * numbered folder. Switching runs on a BackgroundWorker that saves the live folders back into the
 * current config's folder, copies the target over them, and then raises a reload. Import unpacks a
 * zip archive into fresh numbered folders, and merge-mode copying combines IOMap, BitPort and
 * key=value files instead of overwriting them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using GalaSoft.MvvmLight;
using ICSharpCode.SharpDevelop;
using System.Collections.Generic;
using Obledex.Phoenix.ExternalLibrary;
using ICSharpCode.Core;
using System.Threading;
using Machine;
using NLua.Exceptions;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using System.Reflection;

namespace NcConfig
{
    public class ConfigManagementViewModel : ViewModelBase
    {
        /// <summary>
        /// Static initializer evaluated once: the grandparent of ConfigManager.BaseDirectory. The
        /// switch worker reads Data\Parameter\ParamView.xml under it when a saved config folder has
        /// no ParamView.xml of its own.
        /// </summary>
        public static string RootDirectory = Directory.GetParent(ConfigManager.BaseDirectory).Parent.FullName;
        /// <summary>
        /// Source of the OEMPath, ActivePath and DefaultPath folders that the copy, switch and
        /// summary code read and write, and of the IsModifiedChanged event; assigned in the
        /// constructor before anything reads AssetsDir.
        /// </summary>
        MachineComponentsViewModel machine;
        /// <summary>
        /// Static lock taken by DeleteDirectory. Deletes run from the UI thread, from the switch
        /// worker and from threads started by DeleteConfig and ConfigImport, so they are serialized
        /// here; Monitor is reentrant, so the recursive calls inside DeleteDirectory do not block
        /// themselves.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Bound list of configs; SerialNumber is a 1-based position, set to Count+1 when an entry
        /// is added and recomputed by UpdateSerialNumber after removals.
        /// </summary>
        public ObservableCollection<ConfigInfo> ConfigCollection { get; set; } = new ObservableCollection<ConfigInfo>();
        private static ConfigManagementViewModel instance;
        /// <summary>
        /// Created on first read. The private constructor scans the assets folder and may copy the
        /// live configuration into it, so the first access carries that disk work.
        /// </summary>
        public static ConfigManagementViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConfigManagementViewModel();
                    return instance;
                }
                else
                {
                    return instance;
                }
            }
            private set { instance = value; }
        }

        /// <summary>
        /// Returns a path under parent named prefix plus a number, choosing the lowest free number
        /// once slot 0 is taken. Examples: no matching folders gives prefix0; folders numbered 0, 1
        /// and 3 give prefix2; folders numbered 0, 1 and 2 give prefix3.
        /// </summary>
        public static string GetUnUsedPath(string parent, string prefix)
        {
            string mFile = Path.Combine(parent, prefix + "0");
            List<string> list = Directory.GetDirectories(parent, prefix + "*").ToList();
            // Replace removes every occurrence of prefix, not only the leading one, so OEMConfig_5
            // leaves 5.
            list = list.ConvertAll(s => new DirectoryInfo(s).Name.Replace(prefix, ""));
            string files = string.Join("\n", list);
            // Every run of digits counts, so a remainder such as 2b7 contributes both 2 and 7. A
            // run too long for int fails TryParse and becomes -1.
            var regex = new Regex(@"\d{1,}", RegexOptions.Multiline);
            var intList = regex.Matches(files).Cast<Match>().Select(m =>
            {
                int value = -1;
                if(!int.TryParse(m.Value, out value))
                {
                    value = -1;
                }
                return value;
            }).ToList();
            // The hole search runs only when some number is 0 or -1. If the lowest number is 1 or
            // more, for example folders 1 and 2, the default prefix0 is returned because slot 0 is
            // free.
            if (intList.Count > 0 && intList.Min() <= 0)
            {
                int earliestHole = 0;
                try
                {
                    // Range covers 0 through Max+1, so whenever it can be built Max+1 is outside
                    // the list and the difference is not empty. For [0,1,3] the range is 0..4, the
                    // difference is {2,4} and the result is 2.
                    earliestHole = Enumerable.Range(0, intList.Max() + 2).Except(intList).ToList().Min();
                }
                catch
                {
                    // Reached when the range cannot be built; Max+1 is then used directly.
                    earliestHole = intList.Max() + 1;
                }
                if (!intList.Contains(earliestHole))
                {
                    mFile = Path.Combine(parent, string.Format("{0}{1}", prefix, earliestHole));
                    if (Directory.Exists(mFile))
                    {
                        // 权限问题导致删除失败处理
                        mFile = Path.Combine(parent, string.Format("{0}{1}", prefix, intList.Max() + 1));
                    }
                }

            }
            return mFile;
        }

        /// <summary>
        /// Reads the machine model and the bilingual display names from path\Config.cfg. A missing
        /// file returns a freshly constructed MachineModel. Malformed XML shows a warning dialog,
        /// and any other error is logged. In both cases, fields read before the failure stay on the
        /// returned model.
        /// </summary>
        static internal MachineModel GetConfigMachineModel(string path)
        {
            var mModel = new MachineModel();
            string configFile = Path.Combine(path, "Config.cfg");
            if (File.Exists(configFile))
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(configFile);
                    // IsMachineModelActive is set only when the MachineModel element exists and
                    // has non-empty text; otherwise the constructor defaults stay.
                    XmlNode node = xdoc.SelectSingleNode("Config/MachineModel");
                    if (node != null && !string.IsNullOrEmpty(node.InnerText))
                    {
                        mModel.IsMachineModelActive = true;
                        mModel.MachineModelValue = node.InnerText;
                    }
                    node = xdoc.SelectSingleNode("Config/Name");
                    if (node != null)
                    {
                        // Name holds entries like zh:A|en:B, which set ChineseName A and
                        // EnglishName B. Unknown language tags and entries with an empty tag or
                        // name are ignored. Splitting on ':' keeps only the text between the first
                        // and second colon, so a name containing a colon is cut there.
                        var names = node.InnerText.Split('|');
                        foreach (var item in names)
                        {
                            var langAndName = item.Split(':');
                            if (langAndName.Length >= 2 && !string.IsNullOrEmpty(langAndName[0])
                                && !string.IsNullOrEmpty(langAndName[1]))
                            {
                                if (langAndName[0] == "zh")
                                {
                                    mModel.ChineseName = langAndName[1];
                                }
                                else if (langAndName[0] == "en")
                                {
                                    mModel.EnglishName = langAndName[1];
                                }
                            }
                        }
                    }
                }
                catch(XmlException)
                {
                    MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.FileLoadFailed"), configFile), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                catch (Exception ex)
                {
                    TaskService.BuildMessageViewCategory.AppendLine("Get machine model " + configFile + " error: " + ex.Message);
                }
            }
            return mModel;
        }

        /// <summary>
        /// Writes the names back in the zh:...|en:... form that GetConfigName and
        /// GetConfigMachineModel read, and does nothing if the folder has no config file. If the
        /// Config or Name element is absent, the indexers yield null. The general handler catches
        /// and logs that error; the element is not created.
        /// </summary>
        public static void SetConfigName(string chnName, string engName, string path)
        {
            string mFile = Path.Combine(path, "config.cfg");
            if (!File.Exists(mFile))
                return;
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(mFile);

                xdoc["Config"]["Name"].InnerText = $"zh:{chnName}|en:{engName}";
                xdoc.Save(mFile);
            }
            catch (XmlException)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.FileLoadFailed"), mFile), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Set config name error: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns {Chinese, English} by position, not by tag: the text after the first colon of
        /// the first and second '|' segments. zh:A|en:B gives {A, B}, while en:B|zh:A would give
        /// {B, A}. A segment without a colon is kept whole because IndexOf returns -1 and Substring
        /// starts at 0.
        /// </summary>
        public static string[] GetConfigName(string path)
        {
            try
            {
                string[] name = new string[2];
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(Path.Combine(path, "Config.cfg"));
                var values = xdoc["Config"]["Name"].InnerText.Split('|');
                name[0] = values[0].Substring(values[0].IndexOf(':') + 1);
                name[1] = values[1].Substring(values[1].IndexOf(':') + 1);
                return name;
            }
            catch (Exception ex)
            {
                // A missing file, a missing Name element or fewer than two segments ends up here
                // and yields two empty strings.
                TaskService.BuildMessageViewCategory.AppendLine("Get config name error:" + ex.Message);
                return new string[] { "", "" };
            }
        }

        /// <summary>
        /// Order matters: machine must be assigned before GetConfigInfo, because AssetsDir and the
        /// active-config check read its paths; the events are hooked only after the initial scan
        /// has filled the collection.
        /// </summary>
        private ConfigManagementViewModel()
        {
            machine = MachineComponentsViewModel.Instance;
            GetConfigInfo();
            RegisterEvent();
        }

        /// <summary>
        /// Both handlers rebuild summaries only for entries flagged IsActive, so edits to the live
        /// machine show on the current config's row. A machine change refreshes both the component
        /// and tool magazine text; a tool magazine change refreshes only the magazine text.
        /// </summary>
        private void RegisterEvent()
        {
            machine.IsModifiedChanged += (e, m) =>
            {
                UpdateComponentInfo();
                UpdateToolMagazineInfo();
            };
            ToolMagazineViewModel.Instance.IsModifiedChanged += (o, e) =>
            {
                UpdateToolMagazineInfo();
            };
        }
        private string assetsDir = "";
        /// <summary>
        /// Computed once from machine.OEMPath and cached: the Assets/OEMConfigs folder under the
        /// OEM folder's grandparent. For an OEM path C:\App\Data\OEM this gives
        /// C:\App\Assets/OEMConfigs/, an absolute path because it is built from FullName.
        /// </summary>
        public string AssetsDir
        {
            get
            {
                if (string.IsNullOrEmpty(assetsDir))
                {
                    string appDir = Directory.GetParent(machine.OEMPath).Parent.FullName;
                    assetsDir = Path.Combine(appDir, "Assets/OEMConfigs/");
                }
                return assetsDir;
            }
        }

        private string defaultToolMagazine = "";
        /// <summary>
        /// The raw text attribute of DefaultToolMagazine in ComponentDesc.xml beside the executing
        /// assembly is cached, while StringParser.Parse runs on every read. A load failure stores
        /// the empty string, so the next read tries the file again.
        /// </summary>
        private string DefaultToolMagazine
        {
            get
            {
                if (string.IsNullOrEmpty(defaultToolMagazine))
                {
                    try
                    {
                        string mConfig = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ComponentDesc.xml";
                        System.Xml.XmlDocument mXDoc = new System.Xml.XmlDocument();
                        mXDoc.Load(mConfig);
                        defaultToolMagazine = mXDoc["Configs"]["DefaultToolMagazine"].Attributes["text"].Value;
                    }
                    catch
                    {
                        defaultToolMagazine = "";
                    }
                }                
                return StringParser.Parse(defaultToolMagazine);
            }
        }
        #region Config页面数据绑定
        /// <summary>
        /// Builds ConfigCollection from each subfolder of AssetsDir, creating that folder if
        /// needed. Any exception, including the one thrown when no default Config.cfg exists, is
        /// logged and ends the scan with whatever entries were already added.
        /// </summary>
        private void GetConfigInfo()
        {
            try
            {
                if (!Directory.Exists(AssetsDir))
                    Directory.CreateDirectory(AssetsDir);
                bool hasActiveConfig = false;
                foreach (string item in Directory.GetDirectories(AssetsDir))
                {
                    // Config.cfg is parsed once per name; a folder whose names cannot be read gets
                    // two empty names.
                    string chName = GetConfigName(item)[0];
                    string engName = GetConfigName(item)[1];
                    ConfigInfo temp = new ConfigInfo(ConfigCollection.Count + 1, chName, engName, item);
                    // IsActive is set before the summaries below are read, because both readers
                    // take files from the live folders for active entries and from the entry's own
                    // folder otherwise. If several folders match, all are flagged active and
                    // CurrentConfig ends on the last one.
                    if (TargetOemIsActiveConfig(item))
                    {
                        temp.IsActive = true;
                        CurrentConfig = temp;
                        hasActiveConfig = true;
                    }
                    GetComponentInfo(temp);
                    GetToolMagazineInfo(temp);
                    ConfigCollection.Add(temp);
                }
                // 保证Assets目录中存在当前激活配置，并且名称判断
                if (!hasActiveConfig)
                {
                    // The live setup is copied into a fresh OEMConfig_N folder: the OEM folder
                    // first, then the active folder merged over it. Top-level IOMap.cfg,
                    // BitPort.cfg and key=value files from both end up combined. Subfolders whose
                    // names contain _DAC, _Diagnostics or Machine are not copied.
                    string targetPath = ConfigManagementViewModel.GetUnUsedPath(AssetsDir, "OEMConfig_");
                    CopyDirectory(machine.OEMPath, targetPath, true);
                    CopyDirectory(machine.ActivePath, targetPath, true);
                    string configCfgFile = Path.Combine(targetPath, "Config.cfg");
                    // A snapshot without Config.cfg takes the one from DefaultPath; without that,
                    // the throw below aborts the scan, no active entry is added and CurrentConfig
                    // is left unset.
                    if (!File.Exists(configCfgFile))
                    {
                        string defaultConfig = Path.Combine(machine.DefaultPath, "Config.cfg");
                        if (File.Exists(defaultConfig))
                        {
                            File.Copy(defaultConfig, configCfgFile);
                        }
                        else
                        {
                            throw new Exception("No Config.cfg in DefaultConfig.");
                        }
                    }
                    var names = GetConfigName(targetPath);
                    var chName = names[0];
                    var engName = names[1];
                    // Each existing entry is compared once, in collection order, and a suffix is
                    // appended while the name equals that entry's. With existing names A and then
                    // A_副本, a new name A becomes A_副本 at the first entry and A_副本_副本 at the
                    // second.
                    foreach (var item in ConfigCollection)
                    {
                        while (item.ChineseName.Equals(chName))
                        {
                            chName += "_副本";
                        }
                        while (item.EnglishName.Equals(engName))
                        {
                            engName += "_copy";
                        }
                    }
                    // The adjusted names are written into the snapshot's Config.cfg so a later
                    // scan reads the same names from disk.
                    SetConfigName(chName, engName, targetPath);
                    ConfigInfo temp = new ConfigInfo(ConfigCollection.Count + 1, chName, engName, targetPath);
                    temp.IsActive = true;
                    CurrentConfig = temp;
                    GetComponentInfo(temp);
                    GetToolMagazineInfo(temp);
                    ConfigCollection.Add(temp);
                }
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Get config info error: " + ex.Message);
            }
        }

        private ConfigInfo currentConfig;

        /// <summary>
        /// Assigned by the scan and also by the switch worker's DoWork; in the latter case the
        /// setter, and so PropertyChanged, runs on the worker thread.
        /// </summary>
        public ConfigInfo CurrentConfig
        {
            get { return currentConfig; }
            set
            {
                currentConfig = value;
                RaisePropertyChanged("CurrentConfig");
            }
        }
        #endregion

        /// <summary>
        /// An empty selection only shows a prompt, and a selection that includes an active config
        /// is refused as a whole. Entries leave the collection and are renumbered before their
        /// folders are deleted on a separate thread. A folder that fails to delete is only logged,
        /// so files may stay on disk after the entry is gone from the list.
        /// </summary>
        public void DeleteConfig(List<ConfigInfo> configList)
        {
            try
            {
                if (configList.Count == 0)
                {
                    MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.ChooseConfigFirst"), ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigDelete"), MessageBoxButton.OK);
                    return;
                }
                string configNames = " ";
                bool hasActiveConfig = false;
                foreach (ConfigInfo item in configList)
                {
                    configNames += item.ConfigName + " ";
                    if (item.IsActive)
                    {
                        hasActiveConfig = true;
                    }
                }
                if (hasActiveConfig == true)
                {
                    MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.DeleteCurConfig"), ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigDelete"), MessageBoxButton.OK);
                    return;
                }
                MessageBoxResult result = MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.MakeSureDelete"), configNames), ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigDelete"), MessageBoxButton.YesNo);
                if(result != MessageBoxResult.Yes)
                    return;
                
                foreach (ConfigInfo iSelect in configList)
                {
                    ConfigCollection.Remove(iSelect);
                }
                UpdateSerialNumber();
                // The thread iterates configList itself, so that list must not be changed until
                // the deletes finish; DeleteDirectory's static lock keeps these deletes from
                // interleaving with others.
                new Thread(()=> {
                    foreach (ConfigInfo iSelect in configList)
                    {
                        DeleteDirectory(iSelect.ConfigPath);
                    }
                }).Start();
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine(ResourceService.GetString("NcConfigAddins.ConfigManagement.DeleteFailed") + ex.Message);
            }
        }

        public void RenameConfig(ConfigInfo config)
        {
            // A null selection shows a prompt; otherwise the rename dialog is shown modally for
            // the chosen entry.
            if (config == null)
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.ChooseRename"));
                return;
            }
            RenameWindow temp = new RenameWindow(config);
            temp.ShowDialog();
        }

        /// <summary>
        /// Each call uses a new BackgroundWorker and passes the target as its argument. DoWork does
        /// the file work off the calling thread; when started from the UI thread,
        /// RunWorkerCompleted is raised back on it and triggers the reload.
        /// </summary>
        public void SwitchConfig(ConfigInfo targetConfig)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
            worker.RunWorkerAsync(targetConfig);
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork, such as the IOException raised when saving the
            // current config fails, arrives as e.Error, is logged, and no reload happens.
            if (e.Error != null)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Switch config error: " + e.Error.Message);
                return;
            }
            // OnReLoading is true only while the synchronous RaiseReloadData call runs.
            machine.OnReLoading = true;
            machine.RaiseReloadData(this, null);
            machine.OnReLoading = false;
        }

        /// <summary>
        /// Save the current Config back to its folder, then copy the target Config's files to the OEM and active folders.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The current config's folder is emptied and rebuilt from the live folders: OEM first,
            // then the active folder merged over it. If either copy reports failure, the
            // IOException stops the worker before the live folders are touched.
            if (!Directory.Exists(AssetsDir))
                Directory.CreateDirectory(AssetsDir);
            DeleteDirectory(CurrentConfig.ConfigPath);
            if (!CopyDirectory(machine.OEMPath, CurrentConfig.ConfigPath, true)
                || !CopyDirectory(machine.ActivePath, CurrentConfig.ConfigPath, true))
            {
                throw new IOException("Save current config to " + CurrentConfig.ConfigPath + " failed.");
            }
            string sourceCfgFile = Path.Combine(CurrentConfig.ConfigPath, "Config.cfg");
            // This branch is reached only when neither live folder had Config.cfg at its top
            // level, so copying the default into ActivePath without overwrite meets no existing
            // file there.
            if (!File.Exists(sourceCfgFile))
            {
                string defaultCfgFile = Path.Combine(machine.DefaultPath, "Config.cfg");
                File.Copy(defaultCfgFile, sourceCfgFile);
                File.Copy(defaultCfgFile, Path.Combine(machine.ActivePath, "Config.cfg"));
            }
            // A saved folder without ParamView.xml gets the copy from RootDirectory's
            // Data\Parameter folder.
            string sourceViewFile = Path.Combine(CurrentConfig.ConfigPath, "ParamView.xml");
            if (!File.Exists(sourceViewFile))
            {
                File.Copy(Path.Combine(RootDirectory, @"Data\Parameter\ParamView.xml"),sourceViewFile);
            }
            // From here the live folders are replaced. The OEM folder is removed entirely; the
            // active folder is emptied except for entries named Machine at any depth, since
            // DeleteDirectory passes the exclusion down to subfolders.
            DeleteDirectory(machine.OEMPath);
            DeleteDirectory(machine.ActivePath, "Machine");
            // The as cast yields null for a worker argument that is not a ConfigInfo.
            ConfigInfo tempConfig = e.Argument as ConfigInfo;
            // The whole target folder is copied over OEMPath in overwrite mode, skipping
            // subfolders whose names contain _DAC, _Diagnostics or Machine; the result of this
            // copy is not checked.
            CopyDirectory(tempConfig.ConfigPath, machine.OEMPath);
            if (!Directory.Exists(machine.ActivePath))
            {
                Directory.CreateDirectory(machine.ActivePath);
            }
            // Only Config.cfg and Lang.cfg are copied into the active folder, overwriting; the
            // other files of the target live only under OEMPath.
            if (File.Exists(Path.Combine(tempConfig.ConfigPath, "Config.cfg")))
            {
                File.Copy(Path.Combine(tempConfig.ConfigPath, "Config.cfg"), machine.ActivePath + @"\Config.cfg", true);
            }
            if (File.Exists(Path.Combine(tempConfig.ConfigPath, "Lang.cfg")))
            {
                File.Copy(Path.Combine(tempConfig.ConfigPath, "Lang.cfg"), machine.ActivePath + @"\Lang.cfg", true);
            }
            // If IsCompatibleParam accepts the new OEM folder's ParamView.xml, the file is kept
            // and IsReloadParam becomes false. Any other ParamView.xml is copied into
            // OEMPath\_ObsoleteFile, overwriting an earlier copy, then deleted, and IsReloadParam
            // becomes true. Without the file, IsReloadParam keeps its previous value.
            string oemParam = Path.Combine(machine.OEMPath, "ParamView.xml");            
            if (File.Exists(oemParam))
            {
                if (IsCompatibleParam(oemParam))
                {
                    machine.IsReloadParam = false;
                }
                else
                {
                    string obsoleteFile = Path.Combine(MachineComponentsViewModel.Instance.OEMPath, "_ObsoleteFile");
                    if (!Directory.Exists(obsoleteFile))
                        Directory.CreateDirectory(obsoleteFile);
                    File.Copy(oemParam,Path.Combine(obsoleteFile, "ParamView.xml"),true);
                    File.Delete(oemParam);
                    machine.IsReloadParam = true;
                }
            }
            // IsActive is cleared on every entry; the entry equal to the target by
            // ConfigInfo.Equals becomes CurrentConfig and active again. This runs on the worker
            // thread, so property notifications from these assignments are raised there.
            foreach (ConfigInfo item in ConfigCollection)
            {
                item.IsActive = false;
                if (item.Equals(tempConfig))
                {
                    CurrentConfig = item;
                    item.ConfigPath = tempConfig.ConfigPath;
                    item.IsActive = true;
                }
            }
        }

        /// <summary>
        /// True only when the file loads as XML and has a Category element directly under a
        /// ParameterView root; any load or parse error returns false, which moves the file to
        /// _ObsoleteFile.
        /// </summary>
        private bool IsCompatibleParam(string param)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(param);
                var xnode = xdoc.SelectSingleNode("/ParameterView/Category");
                if (xnode == null)
                {
                    return false;
                }
                else
                {
                    return true; ;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void CreatConfig()
        {
            CreatConfigWindow temp = new CreatConfigWindow();
            temp.ShowDialog();
        }

        /// <summary>
        /// 配置导入，每次导入名称加副本后缀名
        /// </summary>
        public void ConfigImport()
        {
            // Each top-level folder in the chosen .dat archive, read as a zip, becomes a new
            // OEMConfig_N folder under AssetsDir. The folder is upgraded for compatibility,
            // renamed if needed and added to the collection; files at the archive root are not
            // imported.
            try
            {
                string mFile = "";
                System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog()
                {
                    RestoreDirectory = true,
                    Title = ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigImport"),
                    Filter = "*.dat | *.dat",
                };
                if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                mFile = fileDialog.FileName;
                // Fixed folder under the user's temp path; leftovers from an earlier import are
                // cleared first so they are not imported again.
                string tempFilePath = Path.Combine(Path.GetTempPath(), "Obledex/TempImportConfig/");
                if (Directory.Exists(tempFilePath))
                {
                    DeleteDirectory(tempFilePath);
                }
                FastZip fz = new FastZip();
                fz.ExtractZip(mFile, tempFilePath, "");

                bool hasSameName = false;
                foreach (var item in Directory.GetDirectories(tempFilePath))
                {
                    // GetUnUsedPath already returns a rooted path under AssetsDir, and
                    // Path.Combine returns its second argument when that argument is rooted, so
                    // tempDic is that path. CopyDirectory creates the folder, so the next archive
                    // folder gets a different number.
                    string tempDic = Path.Combine(AssetsDir, GetUnUsedPath(AssetsDir, "OEMConfig_"));
                    CopyDirectory(item, tempDic, false);

                    // Compatibility failures are logged and the import continues with the folder
                    // as copied.
                    try
                    {
                        // 兼容处理
                        CompatibilityUpgrade compatibilitySetter = new CompatibilityUpgrade();
                        string tempViewFile = Path.Combine(tempDic, "ParamView.xml");
                        if (File.Exists(tempViewFile))
                            compatibilitySetter.ParamViewCompatibilityHandling(tempViewFile);
                        compatibilitySetter.TocsCompatibilityHandling(tempDic);
                    }
                    catch (Exception ex)
                    {
                        TaskService.BuildMessageViewCategory.AppendLine(ResourceService.GetString("NcConfigAddins.ConfigManagement.CompatibilityUpgradeFailed") + ex.Message);
                    }
                    string chName = GetConfigName(tempDic)[0];
                    string engName = GetConfigName(tempDic)[1];
                    // Existing names are compared directly, so existing sets may share a name.
                    var items = ConfigCollection.ToList();
                    // The loops re-check the whole snapshot taken above, which includes folders
                    // added earlier in this import, so suffixes stack until the name is unused.
                    // With Mill and Mill_copy present, Mill becomes Mill_copy_copy. A rename in
                    // any folder sets hasSameName for the final message.
                    while (items.Any(p => p.ChineseName == chName))
                    {
                        chName += "_副本";
                        hasSameName = true;
                    }
                    while (items.Any(p => p.EnglishName == engName))
                    {
                        engName += "_copy";
                        hasSameName = true;
                    }
                    // IsActive stays false, so the summaries come from the imported folder or the
                    // defaults; the new names are then written to its Config.cfg so the disk
                    // matches the collection.
                    ConfigInfo temp = new ConfigInfo(ConfigCollection.Count+1, chName, engName, tempDic);
                    GetComponentInfo(temp);
                    GetToolMagazineInfo(temp);
                    ConfigCollection.Add(temp);

                    SetConfigName(chName, engName, tempDic);
                }

                if (hasSameName)
                {
                    MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.ImportHasSameName"), ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigImport"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.ImportSuccess"), ResourceService.GetString("NcConfigAddins.ConfigManagement.ConfigImport"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                // The temp folder is removed on a separate thread once the result dialog is
                // closed.
                new Thread(()=> {
                    DeleteDirectory(tempFilePath);
                }).Start();
            }
            catch (Exception ex)
            {
                // An exception raised part way through the loop leaves the folders and entries
                // already added in place.
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.ConfigManagement.ImportFailed"));
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
            }
        }

        public void ConfigExport()
        {
            ConfigExportWindow temp = new ConfigExportWindow();
            temp.ShowDialog();
        }

        public void UpdateSerialNumber()
        {
            // Renumbers entries 1..Count by current position; DeleteConfig calls it after removing
            // entries.
            for (int i = 0; i < ConfigCollection.Count; i++)
            {
                ConfigCollection[i].SerialNumber = i + 1;
            }
        }

        /// <summary>
        /// 获取轴组件信息
        /// </summary>
        private void GetComponentInfo(ConfigInfo config)
        {
            // Active entries read the live OEM Tocs.lua when present; other entries use their own
            // file, then DefaultPath's. Text is appended to ComponentContent and OtherContent, so
            // a refresh must clear both first, as UpdateComponentInfo does.
            string oemTocLua = Path.Combine(machine.OEMPath, "Tocs.lua");
            string sourceFile = Path.Combine(config.ConfigPath, "Tocs.lua");
            if (config.IsActive && File.Exists(oemTocLua))
            {
                sourceFile = oemTocLua;
            }
            if (!File.Exists(sourceFile))
            {
                sourceFile = Path.Combine(machine.DefaultPath, "Tocs.lua");
            }
            try
            {
                // The file is executed through Phoenix.Instance, and the Tocs.__TocFiles table is
                // read back. Each value in that table is itself a table whose values are cast to
                // strings. A non-string value fails the foreach cast and lands in the general
                // handler. Paths beginning with SpecialDir are left out.
                Phoenix.Instance.DoFile(sourceFile);
                var container = Phoenix.Instance.GetTableItemsByPath("Tocs.__TocFiles");
                List<string> results = new List<string>();
                foreach (var item in container.Values)
                {
                    foreach (string tocPath in ((Dictionary<object, object>)Phoenix.Instance.GetTableItems(item)).Values)
                    {
                        if (!tocPath.StartsWith("SpecialDir"))
                            results.Add(tocPath);
                    }
                }
                // Each path is looked up in the Component and Other sections of ComponentDesc.xml;
                // a path found in both feeds both texts, and a repeated path repeats its
                // description.
                var componentsDic = GetComponentDesc("Component");
                var componentsDicOther = GetComponentDesc("Other");
                foreach (var item in results)
                {
                    if (componentsDic.ContainsKey(item))
                        config.ComponentContent += componentsDic[item] + ", ";
                    if (componentsDicOther.ContainsKey(item))
                        config.OtherContent += componentsDicOther[item] + ", ";
                }
            }
            catch (LuaException)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.FileLoadFailed"), sourceFile), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to open Tocs.lua "+sourceFile+" :"+ex.Message);
                return;
            }
            // Each description was appended with a comma and a space, so the last two characters
            // are dropped: "X, Y, " becomes "X, Y". The error paths return before this, leaving
            // partial text untrimmed.
            if (!string.IsNullOrEmpty(config.ComponentContent))
                config.ComponentContent = config.ComponentContent.Substring(0, config.ComponentContent.Length - 2);
            if (!string.IsNullOrEmpty(config.OtherContent))
                config.OtherContent = config.OtherContent.Substring(0, config.OtherContent.Length - 2);
        }

        private void GetToolMagazineInfo(ConfigInfo config)
        {
            // Both sections are read before any file is chosen. GetComponentDesc catches only load
            // failures, so a section missing from a loaded ComponentDesc.xml throws out of this
            // method to its caller.
            var dictionaryChanger = GetComponentDesc("ToolMagazine");
            var otherDictionary = GetComponentDesc("Cylinder");
            string changeToolFile = Path.Combine(config.ConfigPath, "Pmts/ChangeTool.pmtx");
            // Unlike GetComponentInfo, active entries look in ActivePath first, then OEMPath, then
            // the entry's own folder; all entries fall back to DefaultPath.
            if (config.IsActive)
            {
                string machChangeToolFile = Path.Combine(machine.ActivePath, "Pmts/ChangeTool.pmtx");
                string oemChangeToolFile = Path.Combine(machine.OEMPath, "Pmts/ChangeTool.pmtx");
                if (File.Exists(machChangeToolFile))
                {
                    changeToolFile = machChangeToolFile;
                }
                else if (File.Exists(oemChangeToolFile))
                {
                    changeToolFile = oemChangeToolFile;
                }
            }
            if (!File.Exists(changeToolFile))
            {
                changeToolFile = Path.Combine(machine.DefaultPath, "Pmts/ChangeTool.pmtx");
            }
            // With no ChangeTool.pmtx anywhere, only DefaultToolMagazine is appended; a file that
            // fails to load is logged and the text is left unchanged.
            if (File.Exists(changeToolFile))
            {
                XmlDocument xdoc = new XmlDocument();
                try
                {
                    xdoc.Load(changeToolFile);
                }
                catch
                {
                    TaskService.BuildMessageViewCategory.AppendLine(string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.FileLoadFailed"), changeToolFile));
                    return;
                }
                // A Type listed in the ToolMagazine section adds only its description. Any other
                // Type is described from ToolCylinders.pmtx: its CylType description if listed,
                // then Count formatted with CylCount. A missing Type element adds nothing.
                var node = xdoc.SelectSingleNode("/Pmt/Type");
                string magazineType = "";
                if (node != null)
                {
                    magazineType = node.InnerText;
                    if (dictionaryChanger.ContainsKey(magazineType))
                    {
                        config.ToolMagezineContent += dictionaryChanger[magazineType];
                        return;
                    }
                    else
                    {
                        // ToolCylinders.pmtx is located with the same order as ChangeTool.pmtx:
                        // live active, live OEM, the entry's folder, then DefaultPath.
                        string cylindersFile = Path.Combine(config.ConfigPath, "Pmts/ToolCylinders.pmtx");
                        if (config.IsActive)
                        {
                            string machCylindersFile = Path.Combine(machine.ActivePath, "Pmts/ToolCylinders.pmtx");
                            string oemCylindersFile = Path.Combine(machine.OEMPath, "Pmts/ToolCylinders.pmtx");
                            if (File.Exists(machCylindersFile))
                            {
                                cylindersFile = machCylindersFile;
                            }
                            else if (File.Exists(oemCylindersFile))
                            {
                                cylindersFile = oemCylindersFile;
                            }
                        }
                        if (!File.Exists(cylindersFile))
                        {
                            cylindersFile = Path.Combine(machine.DefaultPath, "Pmts/ToolCylinders.pmtx");
                        }
                        if (File.Exists(cylindersFile))
                        {
                            XmlDocument xdoc2 = new XmlDocument();
                            try
                            {
                                xdoc2.Load(cylindersFile);
                            }
                            catch
                            {
                                TaskService.BuildMessageViewCategory.AppendLine(string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.FileLoadFailed"), cylindersFile));
                                return;
                            }
                            var cylType = xdoc2.SelectSingleNode("/Pmt/CylType");
                            string cylinderType = "";
                            if (cylType != null)
                            {
                                cylinderType = cylType.InnerText;
                                if (otherDictionary.ContainsKey(cylinderType))
                                {
                                    config.ToolMagezineContent += otherDictionary[cylinderType];
                                }
                            }
                            var count = xdoc2.SelectSingleNode("/Pmt/Count");
                            if (count != null)
                            {
                                config.ToolMagezineContent += string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.CylCount"), count.InnerText);
                                return;
                            }
                        }
                        else
                        {
                            // Without any ToolCylinders.pmtx the text is replaced, not appended,
                            // by the DefaultMagazine resource.
                            config.ToolMagezineContent = ResourceService.GetString("NcConfigAddins.ConfigManagement.DefaultMagazine");
                            return;
                        }
                    }
                }
            }
            else
            {
                config.ToolMagezineContent += DefaultToolMagazine;
            }
        }

        /// <summary>
        /// Maps each child's Path attribute to its Desc, expanded with StringParser.Parse, for one
        /// section of ComponentDesc.xml. The file is parsed again on every call. A load failure is
        /// logged and yields an empty map, but a missing section, a duplicate Path or a child
        /// without Path throws to the caller.
        /// </summary>
        private Dictionary<string, string> GetComponentDesc(string nodeName)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            string mConfig = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ComponentDesc.xml";
            System.Xml.XmlDocument mXDoc = new System.Xml.XmlDocument();
            try
            {
                mXDoc.Load(mConfig);
            }
            catch
            {
                TaskService.BuildMessageViewCategory.AppendLine(string.Format(ResourceService.GetString("NcConfigAddins.ConfigManagement.FileLoadFailed"), mConfig));
                return dictionary;
            }
            var node = mXDoc["Configs"][nodeName];
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                var child = node.ChildNodes[i];
                string path = child.Attributes["Path"]?.Value;
                string desc = child.Attributes["Desc"]?.Value;
                dictionary.Add(path, StringParser.Parse(desc));
            }
            return dictionary;
        }

        private void UpdateComponentInfo()
        {
            // Only active entries are cleared and rebuilt, because GetComponentInfo appends to the
            // existing text.
            for (int i = 0; i < ConfigCollection.Count; i++)
            {
                if (ConfigCollection[i].IsActive)
                {
                    ConfigCollection[i].ComponentContent = "";
                    ConfigCollection[i].OtherContent = "";
                    GetComponentInfo(ConfigCollection[i]);
                }
            }
        }

        private void UpdateToolMagazineInfo()
        {
            // Cleared first because GetToolMagazineInfo appends; inactive entries keep their text.
            for (int i = 0; i < ConfigCollection.Count; i++)
            {
                if (ConfigCollection[i].IsActive)
                {
                    ConfigCollection[i].ToolMagezineContent = "";
                    GetToolMagazineInfo(ConfigCollection[i]);
                }
            }
        }
        #region File operation
        /// <summary>
        /// 拷贝目录及目录中的文件
        /// </summary>
        /// <param name="sourceDirName">源目录</param>
        /// <param name="destDirName">目的目录</param>
        /// <returns>成功true，失败false</returns>
        public bool CopyDirectory(string sourceDirName, string destDirName, bool margeFile = false)
        {
            // A missing source copies nothing and returns true; an exception is logged and returns
            // false. Merge mode applies to top-level files only. The recursive calls below use the
            // default overwrite mode, so files in subfolders are replaced.
            try
            {
                // A trailing backslash is ensured because file and child paths below are built by
                // concatenation; an empty path makes Substring throw, which returns false.
                if (sourceDirName.Substring(sourceDirName.Length - 1) != "\\")
                {
                    sourceDirName = sourceDirName + "\\";
                }
                if (destDirName.Substring(destDirName.Length - 1) != "\\")
                {
                    destDirName = destDirName + "\\";
                }
                if (Directory.Exists(sourceDirName))
                {
                    if (!Directory.Exists(destDirName))
                    {
                        Directory.CreateDirectory(destDirName);
                    }
                    string[] files = Directory.GetFiles(sourceDirName);
                    foreach (string file in files)
                    {
                        DirectoryInfo t = new DirectoryInfo(file);                                          
                        string destFile = destDirName + Path.GetFileName(file);
                        // Merge mode skips files whose names contain ncstudio.dyn. It merges an
                        // existing IOMap.cfg, BitPort.cfg, MCodeBindings.ncprog or
                        // StubCommands.zua and overwrites anything else. A failed merge returns
                        // false at once, leaving later files and all subfolders uncopied.
                        if (!margeFile)
                        {
                            File.Copy(file, destFile, true);
                        }
                        else if(!t.Name.Contains("ncstudio.dyn"))
                        {
                            bool mergeOk = true;
                            // The name checks use Contains on the full destination path.
                            if (File.Exists(destFile) && destFile.Contains("IOMap.cfg"))
                            {                                
                                mergeOk = MargeIOMapCfg(file, destFile);
                            }
                            else if (File.Exists(destFile) && destFile.Contains("BitPort.cfg"))
                            {
                                mergeOk = MargeBitPortCfg(file, destFile);
                            }
                            else if (File.Exists(destFile) && IsNcConfigFiles(destFile))
                            {
                                mergeOk = MargeNcConfigFiles(file, destFile);
                            }
                            else
                            {
                                File.Copy(file, destFile, true);
                            }
                            if (!mergeOk)
                            {
                                return false;
                            }
                        }
                    }

                    //copy sub directories
                    string[] dirs = Directory.GetDirectories(sourceDirName);
                    foreach (string sourceChildDir in dirs)
                    {
                        DirectoryInfo childDir = new DirectoryInfo(sourceChildDir);
                        // Subfolder names are tested by substring, so names that merely contain
                        // _DAC, _Diagnostics or Machine are skipped too. The recursive call's
                        // result is ignored, so a failure inside a subfolder still lets this call
                        // return true.
                        if (!childDir.Name.Contains("_DAC") && !childDir.Name.Contains("_Diagnostics") && !childDir.Name.Contains("Machine"))
                        {
                            string destChildDir = destDirName;
                            sourceDirName = sourceChildDir;
                            destChildDir += sourceChildDir.Substring(sourceChildDir.LastIndexOf(@"\") + 1);
                            CopyDirectory(sourceDirName, destChildDir);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("CreatConfig Copy directory failed: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="folderPath">文件路径</param>
        /// <param name="excludeDir">除外文件夹</param>
        public void DeleteDirectory(string folderPath, string excludeDir="")
        {
            // Entries whose name equals excludeDir are skipped at every depth, and the folder
            // itself is removed only if it ends up empty, so a folder holding an excluded entry is
            // kept. An exception is logged and stops the work in the folder where it occurred; a
            // parent call continues with its remaining entries.
            lock (locker)
            {
                try
                {
                    if (!Directory.Exists(folderPath))
                    {
                        return;
                    }
                    DirectoryInfo dir = new DirectoryInfo(folderPath);
                    dir.Attributes = FileAttributes.Normal & FileAttributes.Directory;
                    File.SetAttributes(folderPath, FileAttributes.Normal);
                    if (Directory.Exists(folderPath))
                    {
                        //删除文件夹下的文件
                        foreach (string it in Directory.GetFileSystemEntries(folderPath))
                        {
                            DirectoryInfo di = new DirectoryInfo(it);
                            if (!string.IsNullOrEmpty(excludeDir) && di.Name.Equals(excludeDir))
                                continue;
                            if (File.Exists(it))
                            {
                                File.Delete(it);
                            }
                            else //删除子文件夹
                            {
                                DeleteDirectory(it, excludeDir);
                            }
                        }
                        // The contents are read after the loop, so the shell delete runs only when
                        // nothing, excluded or undeletable, remains.
                        if (dir.GetDirectories().Length == 0 && dir.GetFiles().Length == 0)
                        {
                            ShellFileOperation.Delete(folderPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TaskService.BuildMessageViewCategory.AppendLine("Delete failed: " + ex.Message);
                }
            }

        }
        /// <summary>
        /// 合并IOMap.cfg
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="targetFileName">替换文件</param>
        /// <returns></returns>
        private bool MargeIOMapCfg(string sourceFileName, string targetFileName)
        {
            // IOMap.cfg elements are matched on their L attribute. A matching target element gets
            // only the source's P, keeping its other attributes, and an unmatched source element
            // is appended. Example: source L=1 P=5 over target L=1 P=2 leaves L=1 P=5. An element
            // without L or P throws; since the save comes last, the target is then unchanged and
            // false is returned.
            try
            {
                // If either file is read-only, both files' attributes are reset to Normal, which
                // also clears any other attributes, so the target can be written.
                if (File.GetAttributes(sourceFileName).ToString().IndexOf("ReadOnly") != -1 || File.GetAttributes(targetFileName).ToString().IndexOf("ReadOnly") != -1)
                {
                    File.SetAttributes(sourceFileName, FileAttributes.Normal); //设置为无属性  
                    File.SetAttributes(targetFileName, FileAttributes.Normal); //设置为无属性  
                }

                XElement mCopyXml = XElement.Load(sourceFileName);
                XElement mMergeXml = XElement.Load(targetFileName);

                foreach (XElement item in mCopyXml.Elements())
                {
                    // Only the first target element with a given L is updated; later duplicates
                    // keep their P.
                    List<XElement> tempList = mMergeXml.Elements().Where(p => p.Attribute("L").Value == item.Attribute("L").Value).ToList();
                    if (tempList.Count() > 0)
                    {
                        tempList[0].Attribute("P").Value = item.Attribute("P").Value;
                    }
                    else
                    {
                        mMergeXml.Add(item);
                    }
                }
                mMergeXml.Save(targetFileName);
                return true;
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("IOMap.cfg Marge failed: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 合并BitPort.cfg
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="targetFileName">替换文件</param>
        /// <returns></returns>
        private bool MargeBitPortCfg(string sourceFileName, string targetFileName)
        {
            // Controllers are matched on Name, and a controller missing from the target is
            // appended whole. For a matched controller, only ports whose Name is absent from the
            // first matching target controller are added, so existing target ports keep their
            // settings. This is the opposite precedence to MargeIOMapCfg, where the source's P
            // wins.
            try
            {
                if (File.GetAttributes(sourceFileName).ToString().IndexOf("ReadOnly") != -1 || File.GetAttributes(targetFileName).ToString().IndexOf("ReadOnly") != -1)
                {
                    File.SetAttributes(sourceFileName, FileAttributes.Normal); //设置为无属性  
                    File.SetAttributes(targetFileName, FileAttributes.Normal); //设置为无属性  
                }

                XElement mCopyXml = XElement.Load(sourceFileName);
                XElement mMergeXml = XElement.Load(targetFileName);

                foreach (XElement item in mCopyXml.Elements(XName.Get("Controller")))
                {
                    List<XElement> tempCon = mMergeXml.Elements(XName.Get("Controller")).Where(p => p.Attribute(XName.Get("Name")).Value == item.Attribute(XName.Get("Name")).Value).ToList();
                    if (tempCon.Count() <= 0)
                    {
                        mMergeXml.Add(item);
                        continue;
                    }                   
                    foreach (XElement port in item.Elements())
                    {
                        if (tempCon[0].Elements().Where(p => p.Attribute(XName.Get("Name")).Value == port.Attribute(XName.Get("Name")).Value).ToList().Count() <= 0)
                        {
                            tempCon[0].Add(port);
                        }
                    }
                }
                mMergeXml.Save(targetFileName);
                return true;
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Bitport.cfg Marge failed: " + ex.Message);
                return false;
            }
        }        
        /// <summary>
        /// 合并MCodeBindings.ncprog和StubCommands.zua文件
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="targetFileName">替换文件</param>
        /// <returns></returns>
        private bool MargeNcConfigFiles(string sourceFileName, string targetFileName)
        {
            // Merges line-based key=value files, the key being the text before the first '='. Each
            // keyed source line replaces every target line with the same key, or is appended when
            // none exists. Unkeyed source lines are dropped and unkeyed target lines kept.
            // Example: target NC_M05=a with source NC_M05=b and NC_M99=c gives NC_M05=b, then
            // NC_M99=c.
            try
            {
                bool isM05CfgFile = false;
                if (targetFileName.Contains("MCodeBindings.ncprog"))
                {
                    isM05CfgFile = true;
                }
                // For MCodeBindings.ncprog only lines starting with NC carry a key. Keys compare
                // exactly, so "A =1" and "A=1" have different keys.
                string pattern = isM05CfgFile ? @"^NC[^=]*(?==)" : @"^[^=]*(?==)";
                List<string> desCfgList = File.ReadAllLines(targetFileName).ToList();
                foreach (var item in File.ReadAllLines(sourceFileName))
                {
                    Match macthKey = Regex.Match(item, pattern, RegexOptions.None);
                    if (macthKey.Success)
                    {
                        bool isBindKey = false;
                        string modeKey = macthKey.Value;
                        for (int i = 0; i < desCfgList.Count; i++)
                        {
                            //比较key
                            Match matchValue = Regex.Match(desCfgList[i], pattern, RegexOptions.None);
                            if (matchValue.Success && matchValue.Value.Equals(modeKey))
                            {
                                desCfgList[i] = item;
                                isBindKey = true;
                            }
                        }
                        if (isBindKey == false)
                        {
                            //将没有重复的key追加到末尾
                            desCfgList.Add(item);
                        }
                    }
                }
                File.WriteAllLines(targetFileName, desCfgList);
                return true;
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("MargeMCodeBindings Marge failed: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 判断是否需要合并的Config文件，目前支持MCodeBindings.ncprog和StubCommands.zua
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        private bool IsNcConfigFiles(string fileName)
        {
            // Substring test on the full path, so any path containing either name qualifies.
            if (fileName.Contains("MCodeBindings.ncprog") || fileName.Contains("StubCommands.zua"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Compares this folder's MachineModel with the live one using MachineModel.Equals. The
        /// live model comes from OEMPath if it has Config.cfg, else ActivePath, else DefaultPath. A
        /// folder without Config.cfg contributes a freshly constructed model.
        /// </summary>
        private bool TargetOemIsActiveConfig(string targetPath)
        {
            MachineModel targetModel = GetConfigMachineModel(targetPath);           
            MachineModel sourceModel;
            if (File.Exists(Path.Combine(machine.OEMPath, "Config.cfg")))
            {
                sourceModel = GetConfigMachineModel(machine.OEMPath);
            }
            else if (File.Exists(Path.Combine(machine.ActivePath, "Config.cfg")))
            {
                sourceModel = GetConfigMachineModel(machine.ActivePath);
            }
            else
            {
                sourceModel = GetConfigMachineModel(machine.DefaultPath);
            }
            return targetModel.Equals(sourceModel);
        }

        #endregion
    }
}
