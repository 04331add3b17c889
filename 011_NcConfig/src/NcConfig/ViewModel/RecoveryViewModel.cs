/*
 * Lets a user pick a backup package and an installation folder, then copies chosen configuration
 * data from the package's unpacked copy into the installation's configuration directory. Setting
 * FilePath, which the constructor does, runs ReadPackageInfo: it reads the package's Config.cfg
 * from a temp folder and builds a checkable RecoveryDataEntity tree, bound through ItemsSource.
 * Callers must set AppPath and call ParseBootstrapper before Run, because Run's helpers read
 * AppBinPath and ActiveConfigDir, which only ParseBootstrapper fills. Run checks names, directory
 * and MAC address with the user, snapshots leaf nodes into RecoveryDatas and walks the tree
 * copying checked items, recording any copy in IsRecovery.
 */
namespace NcConfig.ViewModel
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using NcConfig.ConfigHelper;
    using NcConfig.Controls;
    using NcConfig.Controls.Wizard;
    using NcConfig.Model;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// 数据还原 View Model
    /// </summary>
    public class RecoveryViewModel : GalaSoft.MvvmLight.ObservableObject
    {
        #region Fields

        /// <summary>
        /// 临时目录
        /// </summary>
        private string recoveryTempDir = string.Empty;

        /// <summary>
        /// 还原目录
        /// </summary>
        private string recoveryDataDir = string.Empty;

        /// <summary>
        /// 是否还原机器项
        /// </summary>
        private bool isRecoveryMachine;

        /// <summary>
        /// 是否还原用户项
        /// </summary>
        private bool isRecoveryUserData = true;

        /// <summary>
        /// 当前软件名
        /// </summary>
        private string currentSoftwareName = string.Empty;

        /// <summary>
        /// 当前配置文件名
        /// </summary>
        private string currentConfigName = string.Empty;

        /// <summary>
        /// 机器数据实体
        /// </summary>
        private RecoveryDataEntity machineDataEntity;

        /// <summary>
        /// 用户数据实体
        /// </summary>
        private RecoveryDataEntity userDataEntity;

        /// <summary>
        /// 可还原数据
        /// </summary>
        private static List<RecoveryDataEntity> recoveryDatas = new List<RecoveryDataEntity>();

        /// <summary>
        /// App的Bin目录
        /// </summary>
        public string AppBinPath;

        /// <summary>
        /// 软件安装目录
        /// </summary>
        private string appPath = string.Empty;

        /// <summary>
        /// 备份包路径
        /// </summary>
        private string filePath = string.Empty;

        /// <summary>
        /// 备份软件名
        /// </summary>
        private string softwareName = string.Empty;

        /// <summary>
        /// 备份软件版本
        /// </summary>
        private string softwareVersion = string.Empty;

        /// <summary>
        /// 备份日期
        /// </summary>
        private string createTime = string.Empty;

        /// <summary>
        /// 备份时配置目录
        /// </summary>
        private string configDirectory;

        /// <summary>
        /// 备份时配置名
        /// </summary>
        private string configName;

        /// <summary>
        /// 备份机器Mac地址
        /// </summary>
        private string macAddress;

        /// <summary>
        /// 备份数据树根节点
        /// </summary>
        private RecoveryDataEntity recoveryDataEntity;

        #endregion Fields

        #region Commands

        /// <summary>
        /// 浏览命令
        /// </summary>
        private ICommand browserCommand;

        #endregion Commands

        #region Properties

        /// <summary>
        /// 获取可还原数据
        /// </summary>
        public static IEnumerable<RecoveryDataEntity> RecoveryDatas => recoveryDatas;

        /// <summary>
        /// 获取或设置软件安装目录
        /// </summary>
        public string AppPath
        {
            get
            {
                return this.appPath;
            }

            set
            {
                // Returning on an unchanged value keeps the wizard's CanFinish flag and the change
                // notifications from being set again.
                if (this.appPath == value)
                {
                    return;
                }

                // The wizard's current page may not exist yet; when it does, Finish is enabled
                // only for a non-blank path, so "   " disables it while C:\App enables it.
                if (Wizard.Instance.CurrentPage != null)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        Wizard.Instance.CurrentPage.CanFinish = false;
                    }
                    else
                    {
                        Wizard.Instance.CurrentPage.CanFinish = true;
                    }
                }

                this.appPath = value;
                this.RaisePropertyChanged(() => this.AppPath);
                this.RaisePropertyChanged(() => this.DetialVisibility);
            }
        }

        /// <summary>
        /// 获取或设置备份包路径
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.filePath;
            }

            set
            {
                if (this.filePath == value)
                {
                    return;
                }

                this.filePath = value;
                // ReadPackageInfo runs before the notification, so bindings that react to FilePath
                // already see the new package's tree and header fields; if it throws, filePath has
                // already been changed.
                this.ReadPackageInfo();

                this.RaisePropertyChanged(() => this.FilePath);
            }
        }

        /// <summary>
        /// 获取备份包详细信息的可见性
        /// </summary>
        public Visibility DetialVisibility
        {
            get
            {
                // Hidden rather than Collapsed keeps the detail area's layout space reserved while
                // no package path is set.
                if (!string.IsNullOrWhiteSpace(this.FilePath))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 获取或设置备份软件名
        /// </summary>
        public string SoftwareName
        {
            get
            {
                return this.softwareName;
            }

            set
            {
                if (this.softwareName == value)
                {
                    return;
                }

                this.softwareName = value;
                this.RaisePropertyChanged(() => this.SoftwareName);
            }
        }

        /// <summary>
        /// 获取或设置备份软件版本
        /// </summary>
        public string SoftwareVersion
        {
            get
            {
                return this.softwareVersion;
            }

            set
            {
                if (this.softwareVersion == value)
                {
                    return;
                }

                this.softwareVersion = value;
                this.RaisePropertyChanged(() => this.SoftwareVersion);
            }
        }

        /// <summary>
        /// 获取或设置备份日期
        /// </summary>
        public string CreateTime
        {
            get
            {
                return this.createTime;
            }

            set
            {
                if (this.createTime == value)
                {
                    return;
                }

                this.createTime = value;
                this.RaisePropertyChanged(() => this.CreateTime);
            }
        }

        /// <summary>
        /// 获取或设置备份时配置目录
        /// </summary>
        public string ConfigDirectory
        {
            get
            {
                return this.configDirectory;
            }

            set
            {
                if (this.configDirectory == value)
                {
                    return;
                }

                this.configDirectory = value;
                this.RaisePropertyChanged(() => this.ConfigDirectory);
            }
        }

        /// <summary>
        /// 获取或设置备份时配置名
        /// </summary>
        public string ConfigName
        {
            get
            {
                return this.configName;
            }

            set
            {
                if (this.configName == value)
                {
                    return;
                }

                this.configName = value;
                this.RaisePropertyChanged(() => this.ConfigName);
            }
        }

        /// <summary>
        /// 获取或设置备份机器Mac地址
        /// </summary>
        public string MacAddress
        {
            get
            {
                return this.macAddress;
            }

            set
            {
                if (this.macAddress == value)
                {
                    return;
                }

                this.macAddress = value;
                this.RaisePropertyChanged(() => this.MacAddress);
            }
        }

        /// <summary>
        /// 获取或设置备份数据树根节点
        /// </summary>
        public RecoveryDataEntity RecoveryDataEntity
        {
            get
            {
                return this.recoveryDataEntity;
            }

            set
            {
                // Reference comparison, so assigning a different tree object with the same content
                // still raises the change.
                if (this.recoveryDataEntity == value)
                {
                    return;
                }

                this.recoveryDataEntity = value;
                this.RaisePropertyChanged(() => this.RecoveryDataEntity);
            }
        }

        /// <summary>
        /// 获取或设置备份数据树集合
        /// </summary>
        public ObservableCollection<RecoveryDataEntity> ItemsSource { get; } = new ObservableCollection<RecoveryDataEntity>();

        /// <summary>
        /// 获取浏览命令
        /// </summary>
        public ICommand BrowserCommand => this.browserCommand ?? (this.browserCommand = new RelayCommand(this.BrowserExecute));

        /// <summary>
        /// 获取默认配置目录
        /// </summary>
        public string DefaultConfigDir { get; private set; }

        /// <summary>
        /// 获取活动配置目录
        /// </summary>
        public string ActiveConfigDir { get; private set; }

        /// <summary>
        /// 获取厂商配置目录
        /// </summary>
        public string OEMConfigDir { get; private set; }

        /// <summary>
        /// 数据是否已还原
        /// </summary>
        internal bool IsRecovery { get; set; } = false;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RecoveryViewModel"/> class.
        /// </summary>
        public RecoveryViewModel()
        {
            // Going through the property rather than the field reads the package at once, so a
            // failure in ReadPackageInfo surfaces from this constructor.
            this.FilePath = DataRecoveryTool.App.BagPath;
        }

        #endregion Constructors

        /// <summary>
        /// 浏览选择文件夹
        /// </summary>
        private void BrowserExecute()
        {
            // The dialog opens at the current AppPath, and AppPath changes only when the user
            // confirms, which also updates the wizard's CanFinish flag through the setter.
            FolderBrowserDialog dialog = new FolderBrowserDialog
            {
                SelectedPath = this.AppPath
            };
            if (FolderBrowserLauncher.ShowFolderBrowser(dialog) == DialogResult.OK)
            {
                this.AppPath = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// 进行数据还原
        /// </summary>
        /// <returns>返回操作是否成功</returns>
        public bool Run()
        {
            // Both readers depend on AppBinPath, so ParseBootstrapper must have run first; a false
            // result stops the restore before any prompt is shown or any file is copied.
            if (!this.GetCurrentSetupName() || !this.GetCurrentConfigName())
            {
                return false;
            }

            // isRecoveryUserData is reassigned only on a mismatch; when both names match it keeps
            // its previous value, true at first, so the user-data branch is skipped later in
            // RecoveryData only after a No here.
            if (!this.currentConfigName.Equals(this.ConfigName, StringComparison.OrdinalIgnoreCase)
                || !this.currentSoftwareName.Equals(this.SoftwareName, StringComparison.OrdinalIgnoreCase))
            {
                if (System.Windows.MessageBox.Show(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_VersionNotMatch, Process.GetCurrentProcess().ProcessName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    this.isRecoveryUserData = true;
                }
                else
                {
                    this.isRecoveryUserData = false;
                }
            }

            // ConfigDirectory is the restore target used by RecoveryData; Yes redirects copies
            // into the installation's active configuration directory, No keeps the directory
            // recorded in the backup.
            if (!this.ConfigDirectory.Equals(this.ActiveConfigDir, StringComparison.OrdinalIgnoreCase))
            {
                if (System.Windows.MessageBox.Show(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_DataDirNotCorrespond, Process.GetCurrentProcess().ProcessName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    this.ConfigDirectory = this.ActiveConfigDir;
                }
            }

            // Machine data is asked about only when its node is checked; otherwise
            // isRecoveryMachine keeps its previous value, and RecoveryData skips the unchecked
            // node on its own anyway.
            if (this.machineDataEntity.IsCheck)
            {
                // The comparison ignores case; a local address that cannot be read comes back as
                // an empty string and leads to the mismatch prompt unless the backup also recorded
                // an empty address.
                if (this.MacAddress.Equals(this.GetMacAddress(), StringComparison.OrdinalIgnoreCase))
                {
                    if (System.Windows.MessageBox.Show(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_ConfirmRestoreMachineData, Process.GetCurrentProcess().ProcessName, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        this.isRecoveryMachine = true;
                    }
                    else
                    {
                        this.isRecoveryMachine = false;
                    }
                }
                else
                {
                    if (System.Windows.MessageBox.Show(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_MachineModelNotMatch, Process.GetCurrentProcess().ProcessName, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        this.isRecoveryMachine = true;
                    }
                    else
                    {
                        this.isRecoveryMachine = false;
                    }
                }
            }

            // The leaf snapshot is rebuilt right before copying, so RecoveryDatas matches the
            // check states of this run.
            this.ReGenerateList();
            this.RecoveryData(this.RecoveryDataEntity);

            // True only means the checks passed and the walk finished; whether anything was
            // actually copied is reported through IsRecovery.
            return true;
        }

        /// <summary>
        /// 重新生成可还原数据集合
        /// </summary>
        private void ReGenerateList()
        {
            // recoveryDatas is static, so clearing it replaces the list seen by every instance and
            // by the static RecoveryDatas property.
            recoveryDatas.Clear();
            this.GetLeafNode(this.RecoveryDataEntity, ref recoveryDatas);
        }

        /// <summary>
        /// 获取所有叶子结点
        /// </summary>
        /// <param name="data">当前数据配置实体</param>
        /// <param name="list">叶子节点或者打开层级的集合</param>
        private void GetLeafNode(RecoveryDataEntity data, ref List<RecoveryDataEntity> list)
        {
            // Categories are never added themselves; recursion enumerates every child and each
            // File or FDir node is added as a deep clone. With no parsed UserDatas the list holds
            // four entries: Pmts, IOMap.cfg, BitPort.cfg and Machine.
            if (data.DataType == DataType.Category)
            {
                foreach (RecoveryDataEntity dataEntity in data)
                {
                    this.GetLeafNode(dataEntity, ref list);
                }
            }
            else
            {
                RecoveryDataEntity dataEntity = data.DeepClone();
                list.Add(dataEntity);
            }
        }

        #region Method

        /// <summary>
        /// 获取当前配置名
        /// </summary>
        /// <returns>是否操作成功</returns>
        private bool GetCurrentSetupName()
        {
            // 判断文件是否存在
            string appFilePath = Path.GetFullPath(Path.Combine(this.AppPath, "App.cfg"));
            // App.cfg is looked for first in AppPath and then in AppBinPath; false is returned
            // only when neither exists.
            if (!File.Exists(appFilePath))
            {
                string appTempPath = Path.Combine(this.AppBinPath, "App.cfg");

                if (File.Exists(appTempPath))
                {
                    appFilePath = appTempPath;
                }
                else
                {
                    return false;
                }
            }

            // Only direct children of the root are inspected and the first SetupName wins; with
            // none present the method still returns true and currentSoftwareName keeps its earlier
            // value, empty at first.
            XElement appXml = XElement.Load(appFilePath);
            IEnumerable<XElement> childElements = appXml.Elements();
            foreach (var element in childElements)
            {
                if (element.Name == "SetupName")
                {
                    this.currentSoftwareName = element.Value.ToString();
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取当前配置名
        /// </summary>
        /// <returns>是否操作成功</returns>
        private bool GetCurrentConfigName()
        {
            // res turns false only when Bootstrapper.cfg is malformed XML; every other path that
            // does not throw returns true, even if no DefaultConfigDir or Name element is found.
            bool res = true;

            // 判断文件是否存在
            string bootstrapperFilePath = Path.GetFullPath(Path.Combine(this.AppBinPath, "Bootstrapper.cfg"));

            try
            {
                // A missing file raises FileNotFoundException, which the XmlException handler
                // below does not catch, so it propagates out of Run to its caller.
                if (!File.Exists(bootstrapperFilePath))
                {
                    throw new FileNotFoundException(string.Format(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_FileNotExist, bootstrapperFilePath));
                }

                XElement bootstrapperXml = XElement.Load(bootstrapperFilePath);
                IEnumerable<XElement> bootstrapperChildElements = bootstrapperXml.Elements();
                foreach (var element in bootstrapperChildElements)
                {
                    // 获取默认配置文件路径
                    if (element.Name == "DefaultConfigDir")
                    {
                        // DefaultConfigDir is resolved against AppBinPath: for example C:\App\Bin
                        // with ..\Config\Default gives C:\App\Config\Default\Config.cfg.
                        string defaultConfigPath = Path.GetFullPath(Path.Combine(this.AppBinPath, element.Value, "Config.cfg"));

                        if (!File.Exists(defaultConfigPath))
                        {
                            throw new FileNotFoundException(string.Format(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_FileNotExist, defaultConfigPath));
                        }

                        try
                        {
                            // 获得配置名
                            XElement appXml = XElement.Load(defaultConfigPath);
                            IEnumerable<XElement> appChildElements = appXml.Elements();
                            foreach (var app in appChildElements)
                            {
                                if (app.Name == "Name")
                                {
                                    this.currentConfigName = app.Value.ToString();
                                    // Returns at the first Name element, so any later
                                    // DefaultConfigDir entries are not read.
                                    return true;
                                }
                            }
                        }
                        catch (XmlException ex)
                        {
                            // A malformed Config.cfg only shows a message; the loop moves on to
                            // further DefaultConfigDir elements and the method can still return
                            // true with the name unchanged.
                            System.Windows.MessageBox.Show(string.Format(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_LoadConfigFileError, defaultConfigPath, ex.Message), Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK);
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                System.Windows.MessageBox.Show(string.Format(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_LoadConfigFileError, bootstrapperFilePath, ex.Message), Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK);
                res = false;
            }

            return res;
        }

        /// <summary>
        /// 获取Mac地址
        /// </summary>
        /// <returns>当前机器的Mac地址</returns>
        private string GetMacAddress()
        {
            string strTempMac = "";
            try
            {
                // The first adapter reporting a non-empty physical address is used, in the order
                // the system lists adapters.
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    string strMac = adapter.GetPhysicalAddress().ToString();
                    if (!string.IsNullOrEmpty(strMac))
                    {
                        // 替换成类似Windows格式的Mac地址
                        strTempMac = strMac;
                        // Inserts a colon after every two hex digits: for 001122AABBCC the
                        // positions 2, 5, 8, 11 and 14 give 00:11:22:AA:BB:CC, each earlier insert
                        // shifting the next pair by one.
                        for (int i = 1; i < 6; i++)
                        {
                            strTempMac = strTempMac.Insert(3 * i - 1, ":");
                        }

                        break;
                    }
                }
            }
            catch
            {
            }

            // Any exception while enumerating adapters is swallowed, and an empty string is
            // returned when no address was found.
            return strTempMac;
        }

        /// <summary>
        /// 读取zip包信息
        /// </summary>
        private void ReadPackageInfo()
        {
            // The bound collection is emptied first so the tree view drops the old package before
            // the new one is read.
            this.ItemsSource.Clear();

            // The package's contents must already be unpacked under the system temp folder in a
            // subfolder named after the package file: D:\bak\pkg1.zip maps to
            // ...\DataRecovery\pkg1, with data in its Config\ActiveConfig subfolder; nothing here
            // extracts it.
            this.recoveryTempDir = Path.Combine(Path.GetTempPath(), "Obledex", "DataRecovery", Path.GetFileNameWithoutExtension(this.FilePath));
            this.recoveryDataDir = Path.Combine(this.recoveryTempDir, "Config", "ActiveConfig");

            string infoFilePath = Path.Combine(this.recoveryTempDir, "Config.cfg");

            // Fixed part of the tree: an unchecked, expanded root holding a checked user-data
            // category (Pmts folder, IOMap.cfg, BitPort.cfg) and an unchecked Machine folder, each
            // given its parent in the constructor; userDataEntity and machineDataEntity keep the
            // references that Run and RecoveryData compare against.
            this.RecoveryDataEntity = new RecoveryDataEntity(null)
            {
                Descriptor = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_AllSetting,
                IsCheck = false,
                IsExpanded = true,
                DataType = DataType.Category
            };
            this.userDataEntity = new RecoveryDataEntity(this.RecoveryDataEntity)
            {
                Descriptor = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_UserData,
                IsCheck = true,
                DataType = DataType.Category
            };
            RecoveryDataEntity userParameter = new RecoveryDataEntity(this.userDataEntity)
            {
                Descriptor = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_UserParameter,
                IsCheck = true,
                DataType = DataType.FDir,
                DataPath = "Pmts"
            };
            RecoveryDataEntity portMapping = new RecoveryDataEntity(this.userDataEntity)
            {
                Descriptor = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_PortMappingInformation,
                IsCheck = true,
                DataType = DataType.File,
                DataPath = "IOMap.cfg"
            };
            RecoveryDataEntity portConfig = new RecoveryDataEntity(this.userDataEntity)
            {
                Descriptor = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_PortConfigInformation,
                IsCheck = true,
                DataType = DataType.File,
                DataPath = "BitPort.cfg"
            };
            this.machineDataEntity = new RecoveryDataEntity(this.RecoveryDataEntity)
            {
                Descriptor = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_MachineData,
                IsCheck = false,
                DataType = DataType.FDir,
                DataPath = "Machine"
            };
            // XElement.Load throws when Config.cfg is missing or malformed, after ItemsSource has
            // already been cleared.
            XElement infoXml = XElement.Load(infoFilePath);
            List<XElement> userDatas = new List<XElement>();
            // Unknown element names are ignored and repeated header elements overwrite earlier
            // values, while every UserDatas element is kept.
            foreach (var info in infoXml.Elements())
            {
                switch (info.Name.LocalName)
                {
                    case "SetupName":
                        this.SoftwareName = info.Value.ToString();
                        break;
                    case "SetupVersion":
                        this.SoftwareVersion = info.Value.ToString();
                        break;
                    case "CreateDate":
                        this.CreateTime = info.Value.ToString();
                        break;
                    case "ConfigName":
                        this.ConfigName = info.Value.ToString();
                        break;
                    case "ConfigDir":
                        this.ConfigDirectory = info.Value.ToString();
                        break;
                    case "Mac":
                        this.MacAddress = info.Value.ToString();
                        break;
                    case "UserDatas":
                        userDatas.Add(info);
                        break;
                }
            }

            // UserDatas sections are parsed after the header fields, each adding its entries
            // directly under the root, beside the fixed user and machine branches.
            foreach (var userData in userDatas)
            {
                this.ParseUserDatas(userData, this.RecoveryDataEntity);
            }

            this.RaisePropertyChanged(() => this.RecoveryDataEntity);
            this.RaisePropertyChanged(() => this.ItemsSource);
            // After a successful read ItemsSource holds exactly one item, the root.
            this.ItemsSource.Add(this.RecoveryDataEntity);
        }

        /// <summary>
        /// 解析Xml
        /// </summary>
        /// <param name="element">XElement元素</param>
        /// <param name="root">数据配置树根节点</param>
        private void ParseUserDatas(XElement element, RecoveryDataEntity root)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            // Elements with any other local name are ignored silently rather than rejected.
            if (!element.Name.LocalName.Equals("UserDatas"))
            {
                return;
            }

            foreach (var node in element.Elements())
            {
                this.ParseEntity(node, root);
            }
        }

        /// <summary>
        /// 解析子节点
        /// </summary>
        /// <param name="node">工作中子节点</param>
        /// <param name="parent">父节点</param>
        private void ParseEntity(XElement node, RecoveryDataEntity parent)
        {
            switch (node.Name.LocalName)
            {
                // Categories must carry a Descriptor and may nest any of the three kinds;
                // IsChecked is optional and, when present, must read true or false in any case, or
                // bool.Parse throws FormatException.
                case "Category":
                    if (node.Attribute("Descriptor") == null)
                    {
                        throw new FormatException(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_NoDescriptor);
                    }

                    var data = new RecoveryDataEntity(parent)
                    {
                        Descriptor = node.Attribute("Descriptor").Value.ToString(),
                        DataType = DataType.Category,
                        IsCheck = node.Attribute("IsChecked") != null && bool.Parse(node.Attribute("IsChecked").Value)
                    };
                    foreach (var subNode in node.Elements())
                    {
                        this.ParseEntity(subNode, data);
                    }

                    break;
                // For File and FDir the element text is the path relative to the configuration
                // directory and also the label when Descriptor is absent: <File
                // IsChecked="true">Tool.cfg</File> gives a checked file labelled and located at
                // Tool.cfg.
                case "File":
                    var file = new RecoveryDataEntity(parent);
                    file.Descriptor = node.Attribute("Descriptor") == null ?
                        node.Value.ToString() :
                        node.Attribute("Descriptor").Value;
                    file.DataType = DataType.File;
                    file.DataPath = node.Value.ToString();
                    file.IsCheck = node.Attribute("IsChecked") != null && bool.Parse(node.Attribute("IsChecked").Value);
                    break;
                // Same shape as File, but the path names a folder whose whole contents are copied.
                case "FDir":
                    var dir = new RecoveryDataEntity(parent);
                    dir.Descriptor = node.Attribute("Descriptor") == null ?
                        node.Value.ToString() :
                        node.Attribute("Descriptor").Value;
                    dir.DataType = DataType.FDir;
                    dir.DataPath = node.Value.ToString();
                    dir.IsCheck = node.Attribute("IsChecked") != null && bool.Parse(node.Attribute("IsChecked").Value);
                    break;
            }
        }

        /// <summary>
        /// 解析Bootstrapper文件
        /// </summary>
        /// <returns>操作是否成功</returns>
        internal bool ParseBootstrapper()
        {
            // Bootstrapper.cfg is looked for in AppPath, then in AppPath\Bin; the folder where it
            // is found becomes AppBinPath, which GetCurrentSetupName and GetCurrentConfigName rely
            // on.
            string path = this.AppPath;

            string bootstrapperFile = Path.Combine(path, "Bootstrapper.cfg");
            if (!File.Exists(bootstrapperFile))
            {
                string temPath = Path.Combine(path, "Bin");
                string temFile = Path.Combine(path, "Bin", "Bootstrapper.cfg");
                if (File.Exists(temFile))
                {
                    bootstrapperFile = temFile;
                    this.AppBinPath = temPath;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                this.AppBinPath = path;
            }

            // Whitespace and comments are skipped before deserializing; a malformed file throws
            // out of this method.
            XmlReaderSettings settings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };
            using (XmlReader reader = XmlReader.Create(bootstrapperFile, settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Bootstrapper));
                Bootstrapper bootstrapper = serializer.Deserialize(reader) as Bootstrapper;
                // Each directory is made absolute: rooted values are only normalized, relative
                // ones are resolved against the Bootstrapper.cfg folder, so C:\App\Bin with
                // ..\Config\Active gives C:\App\Config\Active, the value Run compares with the
                // backup's ConfigDir.
                if (Path.IsPathRooted(bootstrapper.DefaultConfigDir))
                {
                    this.DefaultConfigDir = Path.GetFullPath(bootstrapper.DefaultConfigDir);
                }
                else
                {
                    this.DefaultConfigDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(bootstrapperFile), bootstrapper.DefaultConfigDir));
                }

                if (Path.IsPathRooted(bootstrapper.ActiveConfigDir))
                {
                    this.ActiveConfigDir = Path.GetFullPath(bootstrapper.ActiveConfigDir);
                }
                else
                {
                    this.ActiveConfigDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(bootstrapperFile), bootstrapper.ActiveConfigDir));
                }

                if (Path.IsPathRooted(bootstrapper.OEMConfigDir))
                {
                    this.OEMConfigDir = Path.GetFullPath(bootstrapper.OEMConfigDir);
                }
                else
                {
                    this.OEMConfigDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(bootstrapperFile), bootstrapper.OEMConfigDir));
                }
            }

            return true;
        }

        /// <summary>
        /// 检查安装文件
        /// </summary>
        /// <returns>操作是否成功</returns>
        internal bool CheckFile()
        {
            // Each of the two files may sit in AppPath or in its Bin subfolder independently of
            // the other; the first failing check shows a warning and returns false.
            string path = this.AppPath;
            string binPath = Path.Combine(path, "Bin");

            //文件所在目录不存在
            if (!Directory.Exists(path) && !Directory.Exists(this.appPath))
            {
                System.Windows.MessageBox.Show(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_SoftwarePathInvalidNotFound, DataRecoveryTool.Properties.Resource.NcConfig_DataBR_DataRestore, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            //判断Bootstrapper是否存在
            if (!File.Exists(Path.Combine(path, "Bootstrapper.cfg")) && !File.Exists(Path.Combine(binPath, "Bootstrapper.cfg")))
            {
                System.Windows.MessageBox.Show(string.Format(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_SoftwarePathInvalid, "Bootstrapper.cfg"), DataRecoveryTool.Properties.Resource.NcConfig_DataBR_DataRestore, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            //判断App是否存在
            if (!File.Exists(Path.Combine(path, "App.cfg")) && !File.Exists(Path.Combine(binPath, "App.cfg")))
            {
                System.Windows.MessageBox.Show(string.Format(DataRecoveryTool.Properties.Resource.NcConfig_DataBR_SoftwarePathInvalid, "App.cfg"), DataRecoveryTool.Properties.Resource.NcConfig_DataBR_DataRestore, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 数据还原
        /// </summary>
        /// <param name="dataEntity">需要还原的数据</param>
        private void RecoveryData(RecoveryDataEntity dataEntity)
        {
            // Leaves must be checked, but categories are always walked, so an unchecked category
            // still restores its checked children.
            if (!dataEntity.IsCheck && dataEntity.DataType != DataType.Category)
            {
                return;
            }

            // The user-data and machine branches are recognised as the nodes built in
            // ReadPackageInfo and skipped whole when Run's prompts turned them down.
            if (dataEntity.Equals(this.userDataEntity) && !this.isRecoveryUserData)
            {
                return;
            }

            if (dataEntity.Equals(this.machineDataEntity) && !this.isRecoveryMachine)
            {
                return;
            }

            switch (dataEntity.DataType)
            {
                case DataType.Category:
                    // The loop runs over a snapshot of Items, so changes to the child collection
                    // during recursion do not disturb the enumeration.
                    foreach (RecoveryDataEntity childDataEntity in dataEntity.Items.ToList())
                    {
                        this.RecoveryData(childDataEntity);
                    }

                    break;
                case DataType.FDir:
                    // sourceDir is the destination inside ConfigDirectory and tempDir the unpacked
                    // copy; both must stay inside their base folders, so a DataPath such as ..\x
                    // is refused and the node skipped.
                    string sourceDir = Path.Combine(this.ConfigDirectory, dataEntity.DataPath);
                    string tempDir = Path.Combine(this.recoveryDataDir, dataEntity.DataPath);
                    if (!IsUnderDirectory(this.ConfigDirectory, sourceDir) || !IsUnderDirectory(this.recoveryDataDir, tempDir))
                    {
                        return;
                    }

                    // A folder absent from the package restores nothing and leaves IsRecovery
                    // unchanged.
                    if (!Directory.Exists(tempDir))
                    {
                        return;
                    }

                    // 不再做合并了，直接复制
                    string[] sourceFiles = Directory.GetFiles(tempDir, "*", SearchOption.AllDirectories);
                    foreach (string file in sourceFiles)
                    {
                        // Each unpacked file is mapped by swapping the tempDir text for sourceDir,
                        // keeping subfolders: ...\Pmts\a\b.xml becomes
                        // <ConfigDirectory>\Pmts\a\b.xml; IsRecovery turns true after any
                        // successful copy.
                        if (this.CopyFile(file, file.Replace(tempDir, sourceDir)))
                        {
                            this.IsRecovery = true;
                        }
                    }

                    break;
                case DataType.File:
                    // Same containment rule as FDir, applied to a single file; a missing source
                    // makes CopyFile return false and nothing is written.
                    string sourceFile = Path.Combine(this.recoveryDataDir, dataEntity.DataPath);
                    string targetFile = Path.Combine(this.ConfigDirectory, dataEntity.DataPath);
                    if (!IsUnderDirectory(this.recoveryDataDir, sourceFile) || !IsUnderDirectory(this.ConfigDirectory, targetFile))
                    {
                        return;
                    }

                    if (this.CopyFile(sourceFile, targetFile))
                    {
                        this.IsRecovery = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录内
        /// </summary>
        /// <param name="baseDir">基准目录</param>
        /// <param name="path">待判断路径</param>
        /// <returns>是否位于目录内</returns>
        private static bool IsUnderDirectory(string baseDir, string path)
        {
            // Both paths are normalized and given exactly one trailing separator before the prefix
            // test, so C:\Cfg matches C:\Cfg\Pmts and C:\Cfg itself but not C:\CfgOld, and ..
            // segments are resolved first; empty input stands for the current directory.
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            // Case is ignored, in line with Windows file names.
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="sourcePath">原路径</param>
        /// <param name="targetPath">目标路径</param>
        /// <returns>操作是否成功</returns>
        private bool CopyFile(string sourcePath, string targetPath)
        {
            // A missing source returns false without touching the target side.
            if (!File.Exists(sourcePath))
            {
                return false;
            }

            // Missing parent folders of the target are created first, so nested paths from an FDir
            // copy can be written.
            string targetDirectory = Directory.GetParent(targetPath).FullName;
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            // The open source stream is handed to AtomicFileService.AtomicWriteEx with the target
            // path; exceptions from opening or writing propagate to the caller.
            using (FileStream fs = File.Open(sourcePath, FileMode.Open, FileAccess.ReadWrite))
            {
                AtomicFileService.AtomicWriteEx(targetPath, fs);
            }

            // True means the source existed and the write call returned.
            return true;
        }

        #endregion Method
    }
}
