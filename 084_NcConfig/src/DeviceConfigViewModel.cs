/*
 * Keeps the device topology in static state: two bus links, each an ordered list of controllers
 * with nested EXIO children, plus bit-port settings per controller, layered from several files.
 * The static constructor reads add-in flags and the hide list and asks a device assembly for
 * controller types by reflection. Load then fills BusLinks from the connection file and the
 * BitPort files, and the configuration tree is built from it. An instance edits a cloned
 * TempBusLinks through checked add, replace, remove and move. Apply makes that copy current,
 * raises the static events, saves both files and rebuilds the tree, mappings and protection text.
 * ControllerObjectName, from GetControllerNameWithIndex, keys the dictionaries, tree items and
 * saved port entries.
 */
namespace NcConfig {
    using GalaSoft.MvvmLight;
    using ICSharpCode.Core;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.SharpDevelop.Workbench;
    using ConfigHelper;
    using NcConfig.Controls.ConfigTree;
    using NcConfig.OptionPanels;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The static members hold one topology for the whole process. Each instance is an editing
    /// session with its own selection and its own list of pending replace operations, but it works
    /// on the shared static TempBusLinks.
    /// </summary>
    public class DeviceConfigViewModel: ObservableObject
    {
        /// <summary>
        /// 所有的Controller（总线控制器、Panel控制器）集合， Key为ObjectName
        /// </summary>
        public static Dictionary<string, Controller> CurrentControllers { 
        	get
        	{
        		// The shared dictionary is cleared and refilled on every read, so a reference kept
        		// from an earlier read changes under the caller. Only the top-level controllers of
        		// each link are added; EXIO children are not. Add throws on a repeated
        		// ControllerObjectName, so BusLinks must have been named by
        		// GetControllerNameWithIndex before the first read.
        		currentControllers.Clear();
        		foreach (var item in BusLinks.Values.AsEnumerable().Select(link => link.Controllers))
        		{
        			foreach (var ctrl in item)
        			{
        				currentControllers.Add(ctrl.ControllerObjectName, ctrl);	
        			}
        		}
        		return currentControllers;
        	}
        }
        
        /// <summary>
        /// Set by InitExioEnv from the first non-blank add-in item. It remains null when no such
        /// item exists.
        /// </summary>
        public static List<string> ExioOwner
        {
        	get;
        	set;
        }
        
        public static string ExioOwnerController
        {
        	get 
        	{
        		// Joins the owner list with commas, so a list of "A" and "B" gives "A,B".
        		return string.Join(",", ExioOwner);
        	}
        }
        
        public static bool IsControllerModified
        {
        	get;
        	set;
        }
        
        /// <summary>
        /// 控制器配置界面上中当前选中项
        /// </summary>
        public object SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                // For a boxed KeyValuePair, == compares references, so assigning an equal pair
                // again still counts as a change and raises both notifications.
                if (this.selectedItem == value)
                    return;
                this.selectedItem = value;
                this.RaisePropertyChanged(() => this.SelectedItem);
                // CurrentCtrlInfos filters by the link of the selected item, so the offered
                // controller list must refresh whenever the selection moves.
                this.RaisePropertyChanged(() => this.CurrentCtrlInfos);
            }
        }
        private object selectedItem;
        
        public DeviceConfigViewModel()
        {
            // Each link is cloned so that add, replace, remove and move act on a copy, and
            // BusLinks stays as loaded until Apply. TempBusLinks is static, so a new instance
            // discards the copy held by any earlier session.
            TempBusLinks = new Dictionary<BusLink, Link>();
            foreach (var item in BusLinks)
            {
                TempBusLinks.Add(item.Key, (Link)item.Value.Clone());
            }
            // Gives the cloned controllers fresh object names, so that the names match across
            // links before the first edit.
            GetControllerNameWithIndex(TempBusLinks);
        }
		
		/// <summary>
		/// 显示的控制器信息列表
		/// </summary>
        public Dictionary<string, ControllerInfo> CurrentCtrlInfos
        {
            get
            {
                // Builds a new dictionary on each read, keeping only the entries that
                // IsShowController accepts for the current selection.
                return ControllerInfos.Where(keyValue => IsShowController(keyValue.Value)).ToDictionary(item => item.Key, item => item.Value);
            }
        }
        
        /// <summary>
        /// 根据当前设置，是否显示当前控制器
        /// </summary>
        private bool IsShowController(ControllerInfo controller)
        {
            // Filtering only happens when IsControllerCategory is on. Otherwise every controller
            // type is offered.
            bool isShow = true;
            if (IsControllerCategory)
            {
                // The link comes from the selected controller or from a selected bus pair. With
                // any other selection it stays null, and the type is shown.
                Link currentLink = null;
                var currentCtrl = this.SelectedItem as Controller;
                if (currentCtrl != null)
                {
                    currentLink = currentCtrl.Link;
                }
                else if (this.SelectedItem is KeyValuePair<BusLink, Link>)
                {
                    currentLink = ((KeyValuePair<BusLink, Link>)this.SelectedItem).Value;
                }

                // Types flagged IsConfigHide skip the per-bus filter, so they are shown on both
                // buses.
                if (!controller.IsConfigHide && currentLink != null)
                {
                    switch (currentLink.LinkName)
                    {
                        case BusLink.None:
                            break;
                        case BusLink.Bus0:
                            // On Bus0 all three panel kinds are hidden. For example, a PS2PANEL
                            // type is not offered while a Bus0 item is selected.
                            if (controller.Category == ControllerCategory.PANEL || controller.Category == ControllerCategory.PS2PANEL || controller.Category == ControllerCategory.PANELADAPTOR)
                            {
                                isShow = false;
                            }
                            break;
                        case BusLink.Bus1:
                        {
                        	var c = controller.Category;
                            // On Bus1 the board card, controller, EXIO and standard IO kinds are
                            // hidden, so only panel kinds and other categories remain.
                            if (c == ControllerCategory.BOARDCARD || c == ControllerCategory.CONTROLLER || c == ControllerCategory.EXIO || c == ControllerCategory.STANDARDIO)
                            {
                                isShow = false;
                            }
                            break;
                        }
                        default:
                            break;
                    }
                }
            }

            return isShow;
        }
        
        /// <summary>
        /// Apply raises these events in a fixed order: ControllerConfigChanging after the new links
        /// are in place, ReplaceControllerHandler once per recorded replacement, then
        /// ControllerConfigChanged and ControllerChanged. ControllerConfigSaved follows only after
        /// saving and the rebuilding of the tree, mappings and protection.
        /// </summary>
        public static event Action ControllerConfigChanging;

        public static event Action ControllerConfigChanged;
        
        public static event Action<ControllerChangedArgs> ControllerChanged;

        public static event Action ControllerConfigSaved;

        /// <summary>
        /// Called with the old and new ControllerObjectName of each recorded replacement, so that
        /// subscribers can move data from one name to the other.
        /// </summary>
        internal static event Action<string, string> ReplaceControllerHandler;
        
        /// <summary>
        /// The folder that holds Device.dll, the controller DLLs and the per-type .device port
        /// files. GetControllers may change this path to the boot directory.
        /// </summary>
        private static string DeviceBasePath = Path.Combine(ConfigManager.BaseDirectory, "DriverCH365");
        /// <summary>
        /// The hide list read by InitShowControllerList, kept in the data directory of the
        /// SharpDevelop property service.
        /// </summary>
        private static string ControllerInfosPath = Path.Combine((ICSharpCode.SharpDevelop.SD.PropertyService.DataDirectory as PathName), "NcConfig", "ControllerInfos.cfg");
        
        private const string BITPORT_FILE_NAME = "BitPort.cfg";        
        /// <summary>
        /// The three BitPort paths stay null until GetFilePath runs at the start of Load. They are
        /// read in the order default, OEM, active, so later files override earlier ones.
        /// </summary>
        internal static string DefaultBitPortPath = null;
        internal static string OEMBitPortPath = null;
        internal static string ActiveBitPortPath = null;

        private const string CONNECTION_FILE_NAME = "Connection.cfg";
        /// <summary>
        /// The three connection paths are chosen in Load in the order OEM, default, base. Saving
        /// always writes to the OEM path.
        /// </summary>
        internal static string BaseConnectionPath   = null;       
        internal static string DefaultConnectionPath = null;
        internal static string OEMConnectionPath   = null;

        private const string CONTROLLERINFOS_FILE_NAME = "ControllerInfos.cfg";
        /// <summary>
        /// Holds trimmed names from the hide file, without repeats when compared
        /// case-insensitively.
        /// </summary>
        public static List<string> HideControllerList { get; private set; } = new List<string>(); 

		/// <summary>
		/// 需要在界面创建、显示的所有控制器信息。（包含ud cdd文件获取到的和ControllerInfos文件获取到的）
		/// </summary>
        public static Dictionary<string, ControllerInfo> ControllerInfos { get; set; } = new Dictionary<string, ControllerInfo>();

        /// <summary>
        /// Maps a controller type name to its analog input port names. The list is shared by every
        /// controller of that type, and names are only appended once.
        /// </summary>
        internal static Dictionary<string, List<string>> InputPorts = new Dictionary<string, List<string>>(15);

        internal static Dictionary<string, List<string>> OutputPorts = new Dictionary<string, List<string>>(15);

        /// <summary>
        /// Bit ports parsed from each type's .device file, keyed by type name. Raw_ControllerPorts
        /// keeps a cloned copy taken right after parsing.
        /// </summary>
        public static Dictionary<string, List<BitPort>> ControllerPorts = new Dictionary<string, List<BitPort>>(15);

        public static Dictionary<string, List<BitPort>> Raw_ControllerPorts = new Dictionary<string, List<BitPort>>(15);

        /// <summary>
        /// Keyed by ControllerObjectName: a clone of each controller's ports after the default and
        /// OEM BitPort files are applied, but before the active file. Saving compares ports against
        /// this snapshot to decide which entries to write or drop.
        /// </summary>
        public static Dictionary<string, List<BitPort>> Oem_ControllerPorts { get; } = new Dictionary<string, List<BitPort>>(15);

        #region 缩略词
		/// <summary>
		/// The prefixes are tested with StartsWith. A name starting with LAMBDA_ABBR is treated as
		/// a lead controller by the add, replace, remove and move rules. EX_ABBR marks types that
		/// get no handwheel when the device does not report one.
		/// </summary>
		public const string LAMBDA_ABBR = "LD";
		public const string EX_ABBR = "EX";
		public const string PANEL_ABBR = "WH";
		
		/// <summary>
		/// These exact type names get special handling. Up to two LD5E_08 may lead a link, and the
		/// panel names select the renaming and variant rules in GetControllers.
		/// </summary>
		public const string LD5E_08 = "LD5E-08";
		public const string WH106 = "WH106";
		public const string WH108 = "WH108";
		public const string WH201 = "WH201";
		public const string WH301 = "WH301";
		public const string NK5DB_5 = "NK5DB_5";
		public const string WH301_SS = "WH301_SS";
		public const string EXIO = "EXIO";
		#endregion
		
		/// <summary>
		/// The limit applies to the top-level controllers of one link. It is enforced both when
		/// adding and when reading the connection file. Children under a controller are not
		/// counted.
		/// </summary>
		public const int MAX_CTRL_COUNT = 8;
		
		/// <summary>
		/// Bus elements after the second one in a connection file are ignored.
		/// </summary>
		public const int MAX_BUS_COUNT = 2;
		
		private static readonly Dictionary<string, Controller> currentControllers = new Dictionary<string, Controller>();

        /// <summary>
        /// Caches the Controller elements that SavePortConfigInObject builds when it writes a new
        /// active file. Entries stay for the life of the process and are reused on the next fresh
        /// write.
        /// </summary>
        private static readonly Dictionary<string, XElement> ctrlXmls = new Dictionary<string, XElement>();

        static DeviceConfigViewModel()
        {
            // The three flag readers do not depend on each other. GetDeviceControllerInfos must
            // fill ControllerInfos before Load, because the connection file is resolved against
            // that dictionary.
            GetSystemPortInfo();
            InitShowControllerList();
            InitExioEnv();
            try
            {
                if (!GetDeviceControllerInfos())
                {
                    MessageBox.Show(ResourceService.GetString("NcConfig.Topology.CannotGetControllerInfo"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Error);
                    // On this early return BusLinks stays null, the tree is not built and no
                    // handler below is subscribed.
                    return;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceService.GetString("NcConfig.Topology.CannotGetControllerInfo"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Rebuilds the dictionary sorted by type name with the default string comparer, so
            // later enumerations follow that order.
            ControllerInfos =ControllerInfos
                .OrderBy(item=>item.Key)
                .ToDictionary(i => i.Key, i => i.Value);
            Load();
            CreateTreeItem();
            // These subscriptions are made once, from the static constructor, and last for the
            // whole process. Mapping and protection edits refresh the derived port text on the
            // top-level controllers.
            PortMappingViewModel.Instance.MappingChanged += OnMappingChanged;
            // The port mapping follows an applied topology: the controllers and their ports, then the
            // port use once the mappings have followed.
            ControllerConfigChanged += PortMappingManager.Instance.UpdateController;
            ControllerConfigChanged += PortMappingManager.Instance.UpdatePortsStatus;
            // After Apply has written the files, the port use status is refreshed once more.
            ControllerConfigSaved += PortMappingManager.Instance.UpdatePortsStatus;
            PortProtectionViewModelEx.Instance.ProtectionChanged += OnProtectionChanged;
            // Tree labels come from resource strings and from DisplayName, so a language change or
            // a change of the descriptor setting rebuilds the tree.
            SD.ResourceService.LanguageChanged += OnLanguageChanged;
            TopologyPanel.IsShowDescriptorChanged += OnIsShowDescriptorChanged;
        }
        
        private static readonly List<string> systemPortTag = new List<string>();
        
        /// <summary>
        /// Tags are stored in lower case and split on ';' with empty parts dropped, so "X0;;Y1"
        /// gives "x0" and "y1".
        /// </summary>
        internal static IReadOnlyList<string> SystemPortTag { get { return systemPortTag; } }
        
        public static bool IsHideSystemPort { get; private set; } = false;
        
        const string categoryPropertyName = "TopologyProperties.ControllerCategory";
        static bool? isControllerCategory;
        /// <summary>
        /// Computed once and then cached. The add-in default is decided by the last item: a blank
        /// or unparsable item gives false, so the items "true" then "abc" give false. A saved
        /// property value overrides that default.
        /// </summary>
        public static bool IsControllerCategory
        {
            get 
            {
                if (!isControllerCategory.HasValue) 
                {
                    var defaultCategory = false;
                    var flags = AddInTree.BuildItems<string>("/NcConfig/Workbench/DeviceConfig", "IsControllerCategory", true);
                    foreach (var flag in flags)
                    {
                        if (string.IsNullOrWhiteSpace(flag))
                        {
                            defaultCategory = false;
                        }
                        else
                        {
                            bool flagVal;
                            if (bool.TryParse(flag, out flagVal))
                            {
                                defaultCategory = flagVal;
                            }
                            else
                            {
                                defaultCategory = false;
                            }
                        }
                    }
                    isControllerCategory = PropertyService.Get<bool>(categoryPropertyName, defaultCategory); 
                }
                return isControllerCategory.Value;
            }
            internal set 
            {
                // The bool? is compared with a bool, so on the first set, before any read, the
                // cache is null and the value is always stored.
                if (isControllerCategory == value) 
                {
                    return;
                }
                isControllerCategory = value;
                // Persisting the value means the choice outlives the process and beats the add-in
                // default on the next start.
                PropertyService.Set<bool>(categoryPropertyName, value);
            }
        }
        
        /// <summary>
        /// 真正连接的控制器
        /// </summary>
        public static Dictionary<BusLink, Link> BusLinks { get; set; }
        
        /// <summary>
        /// 检查的临时存储
        /// </summary>
        public static Dictionary<BusLink, Link> TempBusLinks { get; set; }
		
        /// <summary>
        /// 控制器是否可以保存
        /// </summary>
        public static bool CanSave { get; set; }
        
        /// <summary>
        /// 修改端口属性相关的
        /// </summary>
        internal Dictionary<OperatorType, List<OperatorEntity>> OperatorDic { get; set; } = new Dictionary<OperatorType, List<OperatorEntity>>();
        
        #region 临时操作，为了控制器增加，删除，替换做的临时处理
        
        /// <summary>
        /// 初始化显示的控制器实体的集合
        /// </summary>
        private static void InitShowControllerList()
        {
            try
            {                
                // A missing file leaves the list empty. Any load or parse error is written to the
                // build message view and not thrown.
                if (File.Exists(ControllerInfosPath))
                {
                    var xDoc = new XmlDocument();
                    xDoc.Load(ControllerInfosPath);
                    var nodeList = xDoc.SelectNodes("Controllers/HideController");
                    if (nodeList.Count > 0)
                    {
                        foreach (XmlNode node in nodeList)
                        {
                            // Nodes without a value attribute produce an empty string and are
                            // skipped.
                            var attr = node.Attributes["value"];
                            string val = string.Empty;
                            if (attr != null)
                            {
                                val = attr.Value.Trim();
                            }
                            // The hide file holding "A" and then " a " keeps only "A", because the
                            // second is trimmed and matched without case.
                            if (!string.IsNullOrWhiteSpace(val) && !HideControllerList.Contains(val, StringComparer.OrdinalIgnoreCase))
                            {
                                HideControllerList.Add(val);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("InitShowDeviceList failed:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private static void GetSystemPortInfo()
        {
            var portTags = AddInTree.BuildItems<string>("/NcConfig/Workbench/DeviceConfig", "SystemPortTag", true);
            foreach (var item in portTags)
            {
                // A blank item returns from the whole method, so HideSystemPort is not read in
                // that case.
                if (string.IsNullOrWhiteSpace(item))
                {
                    return;
                }
                systemPortTag.AddRange(item.Split(';').Select(o => o.ToLower()).Where(o => !string.IsNullOrWhiteSpace(o)));
            }

            var hideSystemPortItems = AddInTree.BuildItems<string>("/NcConfig/Workbench/DeviceConfig", "HideSystemPort", true);
            foreach (var item in hideSystemPortItems)
            {
                // A blank item stops the loop. Among the items before it, the last one that parses
                // as bool decides IsHideSystemPort.
                if (string.IsNullOrWhiteSpace(item))
                {
                    break;
                }
                bool isHideSystemPort;
                if (bool.TryParse(item, out isHideSystemPort))
                {
                    IsHideSystemPort = isHideSystemPort;
                }
            }
        }

        private static void InitExioEnv()
        {
        	foreach (string item in AddInTree.BuildItems<string>("/NcConfig/Workbench/DeviceConfig", "ExioController", true))
            {
                if(!string.IsNullOrWhiteSpace(item))
                {
                    // Only the first non-blank item is used. It is split on commas without
                    // trimming, so "A, B" gives "A" and " B".
                    ExioOwner = item.Split(',').ToList();
                    break;
                }
            }
        }
        
        /// <summary>
        /// 直接从驱动的ud中获取
        /// </summary>
        /// <returns></returns>
        private static bool GetDeviceControllerInfos()
        {
            // LoadFrom throws when the file is missing. That exception reaches the catch in the
            // static constructor, which shows the same error as a false result.
            var asm = Assembly.LoadFrom(Path.Combine(DeviceBasePath, "Device.dll"));
            if (asm == null)
            {
                return false;
            }
            var type = asm.GetType("Obledex.MotionControl.Device", false);
            if (type == null)
            {
                return false;
            }
            var method = type.GetMethod("GetControllers", new Type[] { typeof(string) });
            if (method == null)
            {
                return false;
            }
            // The static GetControllers(string) is given the device folder. Its result is handled
            // dynamically, so each property below is bound by name at run time.
            dynamic controllers = method.Invoke(null, new object[] { DeviceBasePath });
			foreach (var controller in controllers)
			{
				if (controller != null)
				{
					bool hasHandwheel = true;
					try
					{
						// When HasHandwheel is null, the controller is given a handwheel unless
						// its name starts with EX_ABBR.
						if (controller.HasHandwheel == null)
						{
							hasHandwheel = true;
							
							string controlNum = controller.Name??string.Empty;
							
							if (!string.IsNullOrEmpty(controlNum) && controlNum.StartsWith(EX_ABBR))
							{
								hasHandwheel = false;
							}
						}
						else
						{
							hasHandwheel = controller.HasHandwheel;
						}
					}
					catch
					{
						string controlNum = controller.Name??string.Empty;
						
						if (!string.IsNullOrEmpty(controlNum) && controlNum.StartsWith(EX_ABBR))
						{
							hasHandwheel= false;
						}
					}
					
					var descriptorCH = controller.DescriptorCH ?? string.Empty;
					var descriptorEN = controller.DescriptorEN ?? string.Empty;
					// CType is narrowed to a byte before it becomes a ControllerCategory. A
					// repeated Name makes Add throw, which ends the whole load through the static
					// constructor's catch.
					var hu = new ControllerInfo(controller.Name, controller.Type, controller.Dll, (ControllerCategory)(byte)controller.CType, hasHandwheel, descriptorCH, descriptorEN); 
					ControllerInfos.Add(controller.Name, hu);
				}
			}
            
            // An empty result is treated as a failure, because nothing could be added or loaded
            // without known types.
            if (ControllerInfos.Count == 0)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// 从配置文件中获取，当前不使用
        /// </summary>
        private static void GetControllerInfos()
        {
            foreach (var ctrlAsm in GetControllers())
            {
                if (ctrlAsm != null)
                {
                    ControllerInfos.Add(ctrlAsm.Name, new ControllerInfo(ctrlAsm.Name, ctrlAsm.Type, ctrlAsm.Dll, ctrlAsm.Category, true, "", ""));
                }
            }
        }
        
        private static IEnumerable<ControllerAssembly> GetControllers()
        {
            List<ControllerAssembly> controllers = new List<ControllerAssembly>();
            // The fallback changes the static DeviceBasePath itself, so Load also looks for
            // .device files in the boot directory afterwards.
            if (!Directory.Exists(DeviceBasePath))
            {
                DeviceBasePath = Phoenix.Instance.BootDir;
            }
            var asm = Assembly.LoadFrom(Path.Combine(DeviceBasePath, "Device.dll"));
            if (asm == null)
            {
                return controllers;
            }
            var typeAttribute = asm.GetType("Obledex.MotionControl.TypeAttribute", false);
            if (typeAttribute == null)
            {
                return controllers;
            }
			
            foreach (var dll in Directory.GetFiles(DeviceBasePath, "*.dll"))
            {
                try
                {
                    var dllShowName = Path.GetFileName(dll);
                    var asmL = Assembly.LoadFrom(dll);
                    // GetTypes can throw for a DLL that fails to load. The empty catch below then
                    // skips that DLL as a whole.
                    var types = asmL?.GetTypes().Where(o =>
                    {
                        dynamic attr = o?.GetCustomAttribute(typeAttribute);
                        return attr != null && attr.IsController;
                    });
                    foreach (var type in types)
                    {
                        var showName = type.Name;
                        ControllerCategory category;
                        // The category is chosen by name: WH201 is a PS2 panel, names starting
                        // with LD or EX are controllers, and everything else is a panel.
                        if (showName == WH201)
                        {
                            category = ControllerCategory.PS2PANEL;
                        }
                        else if (showName.StartsWith(LAMBDA_ABBR) || type.Name.StartsWith(EX_ABBR))
                        {
                            category = ControllerCategory.CONTROLLER;
                        }
                        else
                        {
                            category = ControllerCategory.PANEL;
                        }
                        // Underscores become hyphens except in the two names that keep theirs, so
                        // a type named LD5E_08 is shown as LD5E-08.
                        if (showName != NK5DB_5 && showName != WH301_SS && showName.Contains("_"))
                        {
                            showName = showName.Replace("_", "-");
                        }
                        // These three panels each give two entries from one type: WH106 becomes
                        // "WH106A", and replacing "A" with "C" then gives "WH106C".
                        if (showName == WH201 || showName == WH108 || showName == WH106)
                        {
                            showName = showName + "A";
                            controllers.Add(new ControllerAssembly(showName, dllShowName, type.FullName, category));
                            showName = showName.Replace("A", "C");
                            controllers.Add(new ControllerAssembly(showName, dllShowName, type.FullName, category));
                        }
                        else if (showName == WH301)
                        {
                            // WH301 gives "WH301_LK" and then "WH301_SY"; both point at the same
                            // type and DLL.
                            showName = showName + "_LK";
                            controllers.Add(new ControllerAssembly(showName, dllShowName, type.FullName, category));
                            showName = showName.Replace("LK", "SY");
                            controllers.Add(new ControllerAssembly(showName, dllShowName, type.FullName, category));
                        }
                        else
                        {
                            controllers.Add(new ControllerAssembly(showName, dllShowName, type.FullName, category));
                        }
                        
                    }
                }
                catch
                { }
            }
            return controllers;
        }
        #endregion
        
        #region 控制器相关的操作
        /// <summary>
        /// 检查控制器新增
        /// </summary>
        /// <param name="ctrlInfo"></param>
        /// <returns></returns>
        private bool CheckAddController(ControllerInfo ctrlInfo)
        {
            // Returns false whenever the addition must be refused, usually after an information
            // box. With no bus or controller selected it returns false without a message.
            var ctrlName = ctrlInfo.Name;
            Link link = null;
            
            var selectedCtrl = this.SelectedItem as Controller;
            
            if (selectedCtrl != null)
            {
                link = selectedCtrl.Link;                
            }
            else if (this.SelectedItem is KeyValuePair<BusLink, Link>)
            {
                link = ((KeyValuePair<BusLink, Link>) this.SelectedItem).Value;
            }
            else
            {
                return false;
            }
            
            var collection = link.Controllers;
            if (ctrlInfo.Category == ControllerCategory.CONTROLLER || ctrlInfo.Category == ControllerCategory.STANDARDIO)
            {
                var lambdaCount = link.Controllers
                    .Count(c => c.Category == ControllerCategory.CONTROLLER);                
                // A standard IO needs a controller of category CONTROLLER already on the link.
                if (lambdaCount == 0 && ctrlInfo.Category == ControllerCategory.STANDARDIO)
                {
                	MessageBox.Show(ResourceService.GetString("NcConfig.Topology.AddLamdaFirst"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                var ctrl = collection.FirstOrDefault(c => c.Category == ControllerCategory.CONTROLLER);

                if (ctrlInfo.Category == ControllerCategory.CONTROLLER)
                {
                    // A CONTROLLER may be added only to a link with none, or as LD5E_08 when the
                    // first CONTROLLER found is also LD5E_08. So a link holding LD5E_08 accepts a
                    // second LD5E_08 but no other lead controller.
                    if (!ctrlName.Equals(LD5E_08) && lambdaCount > 0 || (ctrlName.Equals(LD5E_08) && lambdaCount > 0 && ctrl != null && !ctrl.ControllerName.Equals(LD5E_08)))
                    {
                        MessageBox.Show(ResourceService.GetString("NcConfig.Topology.AlreadyExistLamda"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    // Refuses a third LD5E_08: with [LD5E_08, LD5E_08] the count is 2 and position
                    // 1 is LD5E_08. The check reads position 1, so it relies on the lead
                    // controllers being first.
                    if (ctrlName.Equals(LD5E_08) && lambdaCount > 1 && collection[1].ControllerName.Equals(LD5E_08))
                    {
                        MessageBox.Show(ResourceService.GetString("NcConfig.Topology.NoMoreThanTwo"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }
            }
            else if (ctrlInfo.Category == ControllerCategory.PANEL || ctrlInfo.Category == ControllerCategory.PS2PANEL || ctrlInfo.Category == ControllerCategory.PANELADAPTOR)
            {
                // A link holding two panel-kind controllers refuses another one without showing a
                // message.
                if (link.Controllers.Count(c => c.Category == ControllerCategory.PS2PANEL || c.Category == ControllerCategory.PANEL || c.Category == ControllerCategory.PANELADAPTOR) >= 2)
                {
                    return false;
                }

                int ps2PanelCount = link.Controllers.Count(c => c.Category == ControllerCategory.PS2PANEL);
                int panelCount = link.Controllers.Count(c => c.Category == ControllerCategory.PANEL || c.Category == ControllerCategory.PANELADAPTOR);
                var newCtrlInfo = ControllerInfos[ctrlName];
                // At most one PS2 panel and one plain panel or adaptor per link. A link with one
                // PANEL accepts a PS2PANEL, since neither the PS2 count nor the new-panel term is
                // set, but refuses a second PANEL.
                bool checkPanel = (ps2PanelCount > 0 && panelCount > 0) || (ps2PanelCount > 0 && newCtrlInfo.Category == ControllerCategory.PS2PANEL) || (panelCount > 0 && (newCtrlInfo.Category == ControllerCategory.PANEL || newCtrlInfo.Category == ControllerCategory.PANELADAPTOR));
                if (checkPanel)
                {
                    MessageBox.Show(ResourceService.GetString("NcConfig.Topology.AlreadyExistPannelController"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }

            // Checked last, so the cap applies to every category, EXIO included.
            if (link.Controllers.Count >= DeviceConfigViewModel.MAX_CTRL_COUNT)
            {
                MessageBox.Show(ResourceService.GetString("NcConfig.Topology.NoMoreThanEightController"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// 增加控制器
        /// </summary>
        /// <param name="controllerName"></param>
        internal void AddController(string controllerName)
        {
            // An unknown name throws KeyNotFoundException here, before any check.
            var ctrlInfo = ControllerInfos[controllerName];
            Link link = null;
            
            var selectedCtrl = this.SelectedItem as Controller;
            
            if (selectedCtrl != null)
            {
                link = selectedCtrl.Link;

                if (!CheckAddController(ctrlInfo))
                {
                    return;
                }
            }
            else if (this.SelectedItem is KeyValuePair<BusLink, Link>)
            {
                link = ((KeyValuePair<BusLink, Link>) this.SelectedItem).Value;

                if (!CheckAddController(ctrlInfo))
                {
                    return;
                }
            }
            else
            {
                return;
            }
            
            // The new controller is inserted at a position chosen by category. Any category not
            // handled below is not inserted at all.
            var newCtrl = new Controller(link, controllerName, ctrlInfo, true);
            int index = link.Controllers.ToList().FindIndex(c => c.Category == ControllerCategory.PANEL || c.Category == ControllerCategory.PS2PANEL || c.Category == ControllerCategory.PANELADAPTOR);
            
            if (ctrlInfo.Category == ControllerCategory.CONTROLLER || ctrlInfo.Category == ControllerCategory.STANDARDIO)
            {
            	if(controllerName.Equals(LD5E_08))
            	{
            		// LD5E_08 goes first on an empty link and otherwise at position 1, directly
            		// after the lead controller. Two LD5E_08 therefore stay at the head.
            		link.Controllers.Insert(link.Controllers.Count == 0 ? 0 : 1,newCtrl);
            	}
                else if (index >= 0)
                {
            		// Other controllers and standard IO go before the first panel-kind entry, so
            		// [L, P] plus S gives [L, S, P]; with no panel they are appended.
            		link.Controllers.Insert(index, newCtrl);
            	}
            	else 
            	{
                	link.Controllers.Add(newCtrl);
            	}
            }
            else if (ctrlInfo.Category == ControllerCategory.PANEL || ctrlInfo.Category == ControllerCategory.PS2PANEL || ctrlInfo.Category == ControllerCategory.PANELADAPTOR)
            {
                // A PS2 panel is placed before any existing panel, so it comes first; other panel
                // kinds and EXIO are appended.
                if (newCtrl.Category == ControllerCategory.PS2PANEL && index >= 0)
                {
                    link.Controllers.Insert(index, newCtrl);
                }
                else
                {
                    link.Controllers.Add(newCtrl);
                }
            }
            else if(ctrlInfo.Category == ControllerCategory.EXIO)
            {
            	link.Controllers.Add(newCtrl);
            }
            
            // Object names are recomputed over both links, because the new entry can shift the
            // numbered suffixes of existing controllers of the same type.
            GetControllerNameWithIndex(TempBusLinks);
            this.RaisePropertyChanged(() => TempBusLinks);
        }

        /// <summary>
        /// 检查控制器替换
        /// </summary>
        /// <param name="oldCtrl"></param>
        /// <param name="newCtrlName"></param>
        /// <returns></returns>
        private bool CheckReplaceController(Controller oldCtrl, string newCtrlName)
        {
            var ctrlCollection = oldCtrl.Link.Controllers;
            int index = ctrlCollection.IndexOf(oldCtrl);
            // The index is taken among the top-level controllers of the link, so it is -1 for a
            // child controller.
            var newCtrlInfo = ControllerInfos[newCtrlName];
            
            if (oldCtrl.Category == ControllerCategory.CONTROLLER || oldCtrl.Category == ControllerCategory.STANDARDIO)
            {
                // When a link already holds more than one LD-prefixed controller, an LD-prefixed
                // replacement is allowed only as LD5E_08 at position 0 or 1.
                if (ctrlCollection.Count(o => o.ControllerName.StartsWith(LAMBDA_ABBR)) > 1 && newCtrlName.StartsWith(LAMBDA_ABBR))
                {
                    if (index <= 1 && !newCtrlName.Equals(LD5E_08) || index > 1)
                    {
                        MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.NotSupportReplace"), newCtrlName), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }
                // Position 0 is reserved for the lead controller, so only an LD-prefixed name may
                // replace it.
                if (index == 0 && !newCtrlName.StartsWith(LAMBDA_ABBR))
                {
                    MessageBox.Show(ResourceService.GetString("NcConfig.Topology.MustBeLambda"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                // An LD-prefixed name may land at position 1 only if it and position 0 are both
                // LD5E_08, and never further down. For [LD5E_08, LD5E_08, S], replacing position 1
                // with LD5E_08 passes all three checks.
                if (newCtrlName.StartsWith(LAMBDA_ABBR) && (index == 1 && (!newCtrlName.Equals(LD5E_08) || !ctrlCollection[0].ControllerName.Equals(LD5E_08)) || index > 1))
                {
                    MessageBox.Show(ResourceService.GetString("NcConfig.Topology.AlreadyExistLamdaOnReplace"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }
            else if (oldCtrl.Category == ControllerCategory.PANEL || oldCtrl.Category == ControllerCategory.PS2PANEL || oldCtrl.Category == ControllerCategory.PANELADAPTOR)
            {
                var ctrl = ControllerInfos[newCtrlName];
                // Panel positions are counted over the whole link. Position 1 takes only a panel
                // or adaptor, and position 0 of a longer list takes only a PS2 panel.
                if (index == 1 && ctrl.Category != ControllerCategory.PANEL && ctrl.Category != ControllerCategory.PANELADAPTOR)
                {
                    MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.OnlySupportReplaceWH106"), "panel"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                else if (ctrlCollection.Count > 1 && index == 0 && ctrl.Category != ControllerCategory.PS2PANEL)
                {
                    MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.OnlySupportReplaceWH201"), "PS2"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }
            else if (oldCtrl.Category == ControllerCategory.EXIO)
            {
            	if(newCtrlInfo.Category != ControllerCategory.EXIO)
            	{
            		MessageBox.Show(ResourceService.GetString("NcConfig.Topology.Controller.OnlyReplaceExio"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
            	}
            }
            
            // An EXIO may replace only an EXIO, and nothing else may become one.
            if (oldCtrl.Category != ControllerCategory.EXIO && newCtrlInfo.Category == ControllerCategory.EXIO)
            {
            	MessageBox.Show(ResourceService.GetString("NcConfig.Topology.Controller.CantReplaceExio"));
            	return false;
            } 
            return true;
        }
        
        /// <summary>
        /// 替换控制器
        /// </summary>
        /// <param name="oldCtrl"></param>
        /// <param name="controllerName"></param>
        internal void ReplaceController(Controller oldCtrl, string controllerName)
        {
            // Picking the same type name does nothing. A failed check has already shown its
            // message.
            if (!oldCtrl.ControllerName.Equals(controllerName) && CheckReplaceController(oldCtrl, controllerName))
            {
                var controllerList = oldCtrl.Link.Controllers;
                Controller son = null;
                if (oldCtrl.Parent != null)
                {
                    // The variable holds the parent controller. When the old controller is not in
                    // the link's top-level list, the parent's Children list is edited instead.
                    son = oldCtrl.Parent;
                }
                int index = oldCtrl.Link.Controllers.IndexOf(oldCtrl);
				if (index < 0 && son != null)
				{
					index = son.Children.IndexOf(oldCtrl);
					controllerList = son.Children;
				}
				
                Controller newCtrl = null;
                if (son != null)
                {
                    // The replacement keeps the slave address and takes the same slot, so the
                    // order and bus addressing stay the same.
                    newCtrl = new Controller(son, controllerName, ControllerInfos[controllerName],true) { SlaveAddr = oldCtrl.SlaveAddr };	
                }
                else
                {
                	newCtrl = new Controller(oldCtrl.Link, controllerName, ControllerInfos[controllerName],true) { SlaveAddr = oldCtrl.SlaveAddr };
                	
                }
                controllerList[index] =  newCtrl;
                GetControllerNameWithIndex(TempBusLinks);
                
                if (!OperatorDic.ContainsKey(OperatorType.Replace))
                {
                    OperatorDic.Add(OperatorType.Replace, new List<OperatorEntity>());
                }
                // Entries are matched by reference to the replaced controller. Replacing the same
                // original again only updates NewController, while replacing a controller that
                // came from an earlier replace adds a second entry.
                var c = OperatorDic[OperatorType.Replace]?.Where(a => (a as OperatorReplaceEntity).Controller == oldCtrl).ToArray();
                
                if (c != null && c.Length > 0)
                {
                    (c[0] as OperatorReplaceEntity).NewController = newCtrl;
                }
                else
                {
                    OperatorDic[OperatorType.Replace].Add(new OperatorReplaceEntity() { Controller = oldCtrl, NewController = newCtrl });
                }
            }
        }

        /// <summary>
        /// 删除控制器
        /// </summary>
        /// <param name="ctrl"></param>
        internal void RemoveController(Controller ctrl)
        {
            string ctrlName = ctrl.ControllerName;
            // Removing a lead controller that has others after it asks to clear the whole link,
            // and Cancel leaves everything as it was. For [LD5E_08, LD5E_08, X], removing the
            // first does not ask, because position 1 is also LD5E_08.
            if (ctrlName.StartsWith(LAMBDA_ABBR) && (!ctrlName.Equals(LD5E_08) && ctrl.Link.Controllers.Count > 1 || ctrlName.Equals(LD5E_08) && ctrl.Link.Controllers.Count > 1 && !ctrl.Link.Controllers[1].ControllerName.Equals(LD5E_08)))
            {
                if (MessageBox.Show(ResourceService.GetString("NcConfig.Topology.DeleteLambdaToo"), ConfigManager.ProcessName, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    ctrl.Link.Controllers.Clear();
                }
            }
            else
            {
                // Only this path renames afterwards; clearing the whole link above leaves no
                // controllers whose names could change.
                ctrl.DeleteCtrlCommand.Execute(null);
                GetControllerNameWithIndex(TempBusLinks);
            }
        }

        /// <summary>
        /// 点击上移或者下移
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="isUp"></param>
        internal void MoveController(Controller ctrl, bool isUp)
        {
            // Lead controllers and all panel kinds keep their position.
            if (ctrl.ControllerName.StartsWith(LAMBDA_ABBR))
            {
                return;
            }

            if (ctrl.Category == ControllerCategory.PANEL || ctrl.Category == ControllerCategory.PS2PANEL || ctrl.Category == ControllerCategory.PANELADAPTOR)
            {
                return;
            }

            if (isUp)
            {
                var index = ctrl.Link.Controllers.IndexOf(ctrl);
                // A standard IO directly below a CONTROLLER stays there, so it cannot move above
                // its lead controller.
                if (ctrl.Category == ControllerCategory.STANDARDIO && ctrl.Link.Controllers[index - 1].Category == ControllerCategory.CONTROLLER)
                {
                	return;
                }
                
                ctrl.MoveUpCommand.Execute(null);
                GetControllerNameWithIndex(TempBusLinks);
            }
            else
            {
                ctrl.MoveDownCommand.Execute(null);
                GetControllerNameWithIndex(TempBusLinks);
            }
            
        }
        
        /// <summary>
        /// 递归将容器中的控制器添加到一个集合中
        /// </summary>
        /// <param name="controllers"></param>
        /// <param name="controller"></param>
        private static void GetAllControllerChildren(List<Controller> controllers, Controller controller)
        {
            // Appends every descendant depth first, parents before children: a parent with
            // children C1 (which holds D) and C2 adds C1, D, C2.
            foreach (Controller child in controller.Children)
            {
                controllers.Add(child);
                GetAllControllerChildren(controllers, child);
            }
        }
        #endregion
        
        /// <summary>
        /// 检查当前是否对控制器进行了操作
        /// </summary>
        /// <returns></returns>
        private OperatorType CheckModifyState()
        {
            // Compares top-level object names of the saved and edited links and returns
            // OperatorType flags combined with '|'. A name that is only in BusLinks sets Remove
            // and a name that is only in TempBusLinks sets Add, so a change of name shows up as
            // both. Apply must call this before it makes TempBusLinks current.
            OperatorType operatorType = OperatorType.Invalid;
            List<KeyValuePair<string, OperatorType>> m = new List<KeyValuePair<string, OperatorType>>();
            //检查是否有删除操作
            foreach (var link in BusLinks.Values)
            {
                foreach (var ctrl in link.Controllers.ToList())
                {
                    var newCtrl = TempBusLinks[link.LinkName].Controllers.FirstOrDefault(c => c.ControllerObjectName == ctrl.ControllerObjectName);
                    if (newCtrl == null)
                    {
                        operatorType = operatorType | OperatorType.Remove;
                        m.Add(new KeyValuePair<string, OperatorType>(ctrl.ControllerObjectName, OperatorType.Remove));
                    }
                }
            }

            //检查新增操作
            foreach (var link in TempBusLinks.Values)
            {
                foreach (var ctrl in link.Controllers.ToList())
                {
                    var newCtrl = BusLinks[link.LinkName].Controllers.FirstOrDefault(c => c.ControllerObjectName == ctrl.ControllerObjectName);
                    if (newCtrl == null)
                    {
                        operatorType = operatorType | OperatorType.Add;
                    }
                }
            }

            return operatorType;
        }

        /// <summary>
        /// 检查控制器的从站地址是否有效、是否重复
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal bool CheckController(out string message)
        {
            // Walks every controller of the edited links, children included. Both checks run, and
            // their messages are joined into one.
            bool isValid = true;
            message = string.Empty;
            var links = TempBusLinks.Values.ToList();
            List<Controller> allControllers = new List<Controller>();
            foreach (var link in links)
            {
                foreach (Controller ctrl in link.Controllers)
                {
                    allControllers.Add(ctrl);
                    GetAllControllerChildren(allControllers, ctrl);
                }
            }

            // EXIO slave addresses must be in 1..255, so 0 and 256 are both reported.
            var invalidCtrls = allControllers.FindAll(c => c.Category == ControllerCategory.EXIO && (c.SlaveAddr <= 0 || c.SlaveAddr > 255));
            if (invalidCtrls != null && invalidCtrls.Count > 0)
            {
                isValid = false;
                string invalidNames = string.Join(",", invalidCtrls.ConvertAll(c => c.ControllerObjectName).ToArray());
                message = string.Format(ResourceService.GetString("NcConfig.Topology.Controller.ExioSlaveAddrInvalid"), invalidNames);
            }

            // Among controllers that need a slave address, the first address used twice is
            // reported, for example two EXIO at 3, and the loop stops there. If the range check
            // found nothing, the message starts with a line break.
            foreach (var group in allControllers.FindAll(c => c.NeedSlaveAddr).GroupBy(c => c.SlaveAddr))
            {
                if (group.Count() > 1)
                {
                    isValid = false;
                    string repeatNames = string.Join(",", group.ToList().ConvertAll(c => c.ControllerObjectName));
                    message = message + Environment.NewLine;
                    message = message + string.Format(ResourceService.GetString("NcConfig.Topology.Controller.ExioSlaveAddrRepeat"), repeatNames);
                    break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// 应用控制器的修改
        /// </summary>
        public void Apply()
        {
            OperatorType operatorType = CheckModifyState();
            // From here on BusLinks and TempBusLinks refer to the same dictionary, so further
            // edits through this instance change the live topology directly.
            BusLinks = TempBusLinks;
            ControllerConfigChanging?.Invoke();
            if (OperatorDic.ContainsKey(OperatorType.Replace))
            {
                foreach (var entity in OperatorDic[OperatorType.Replace])
                {
                    var replaceEntity = entity as OperatorReplaceEntity;
                    // Each recorded replacement is announced by object name before
                    // ControllerConfigChanged, so that subscribers can move their data first.
                    ReplaceControllerHandler?.Invoke(replaceEntity.Controller.ControllerObjectName, replaceEntity.NewController.ControllerObjectName);
                }
            }
            ControllerConfigChanged?.Invoke();
            ControllerChanged?.Invoke(new ControllerChangedArgs(operatorType));
            // The tree, mappings and protection text are rebuilt from BusLinks whatever Save
            // returns.
            Save();
            CreateTreeItem();
            LoadMappingInfos();
            LoadPortProtectionInfos();
            ControllerConfigSaved?.Invoke();
        }

        #region 配置树
        /// <summary>
        /// 在配置树的拓扑节点下创建总线及控制器节点
        /// </summary>
        public static void CreateTreeItem()
        {
            // Without a Topology node in the tree nothing is built.
            var topologyItem = ConfigTreeService.FindTreeItem("Topology");
            if (topologyItem == null)
            {
                return;
            }
            // Old items are dropped with their double-click handlers, and new items are created
            // and hooked each time.
            topologyItem.Items.Clear();
            foreach (var link in BusLinks)
            {
                var linkProperties = new ICSharpCode.Core.Properties();
                // Bus0 is given the id "LD" and any other link the id "PANEL". Controllers are
                // added under these ids, so each ControllerObjectName must be unique across both
                // links.
                linkProperties["id"] = link.Key == BusLink.Bus0 ? LAMBDA_ABBR : "PANEL";
                linkProperties["icon"] = "ConfigTree.Device";
                linkProperties["label"] = link.Key == BusLink.Bus0 ? "${res:NcConfig.Topology.LambdaLink}" : "${res:NcConfig.Topology.PannelLink}";
                ConfigTreeService.AddTreeItem("Topology", new Codon(null, "tp", linkProperties, null));
                foreach (Controller ctrl in link.Value.Controllers)
                {
                    var ctrlProperties = new ICSharpCode.Core.Properties();
                    ctrlProperties["id"] = ctrl.ControllerObjectName;
                    ctrlProperties["icon"] = ctrl.ControllerInfo.IconString;
                    ctrlProperties["label"] = ctrl.DisplayName;
                    var codon = new Codon(null, "tp", ctrlProperties, null);
                    ConfigTreeService.AddTreeItem(linkProperties["id"], codon);
                    var ctrlItem = ConfigTreeService.FindTreeItem(ctrlProperties["id"]);
                    // The Tag carries the controller, so a double-click can hand it to the port
                    // configuration view.
                    ctrlItem.Tag = ctrl;
                    ctrlItem.PreviewMouseDoubleClick += OnTreeItem_PreviewMouseDoubleClick;
                    AddChildren(ctrl);
                }
            }
        }

        private static void OnLanguageChanged(object obj, EventArgs args)
        {
            CreateTreeItem();
        }

        private static void OnIsShowDescriptorChanged(object sender, bool e)
        {
            CreateTreeItem();
        }

        /// <summary>
        /// 递归添加子控制器节点
        /// </summary>
        /// <param name="controller"></param>
        private static void AddChildren(Controller controller)
        {
            string parentId = controller.ControllerObjectName;
            foreach (Controller child in controller.Children)
            {
                var childProperties = new ICSharpCode.Core.Properties();
                childProperties["id"] = child.ControllerObjectName;
                childProperties["icon"] = child.ControllerInfo.IconString;
                childProperties["label"] = child.DisplayName;
                var codon = new Codon(null, "tp", childProperties, null);
                ConfigTreeService.AddTreeItem(parentId, codon);
                var childItem = ConfigTreeService.FindTreeItem(child.ControllerObjectName);
                childItem.Tag = child;
                childItem.PreviewMouseDoubleClick += OnTreeItem_PreviewMouseDoubleClick;
                AddChildren(child);
            }
        }

        /// <summary>
        /// Opens or reuses the device view for the double-clicked controller, after bringing the
        /// port mapping data up to date.
        /// </summary>
        private static void OnTreeItem_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var treeItem = sender as ConfigTreeItem;
            if (treeItem == null)
            {
                return;
            }
            // Reloads the mapping data only when no mapping view is open and the mapping model
            // reports changes, so that an open editor keeps its state.
            if (SD.Workbench.ViewContentCollection.ToArray().FirstOrDefault(o => o is PortMappingViewContent) == null && PortMappingViewModel.Instance.IsModified)
            {
                PortMappingViewModel.Instance.LoadData();
            }
            LoadMappingInfos();
            PortConfigViewModel.Instance.CurrentController = treeItem.Tag as Controller;
            // At most one device view is used: an existing one is renamed and brought to the
            // front, and only if none exists is a new one shown.
            foreach (var viewContent in SD.Workbench.ViewContentCollection.ToArray())
            {
                var deviceView = viewContent as DeviceConfigViewContent;
                if (deviceView != null)
                {
                    deviceView.TitleName = treeItem.Header.ToString();
                    viewContent.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            SD.Workbench.ShowView(new DeviceConfigViewContent() { TitleName = treeItem.Header.ToString() });
        }
        #endregion
        
        /// <summary>
        /// 对容器中的控制器命名
        /// </summary>
        /// <param name="links"></param>
        internal static void GetControllerNameWithIndex(Dictionary<BusLink, Link> links)
        {
            // Numbers controllers of the same type across both links in visiting order, children
            // included. The first keeps the bare type name and later ones get "_1", "_2" and so
            // on: LD5E_08, X, LD5E_08 becomes "LD5E_08", "X", "LD5E_08_1". Any reorder can change
            // names, so every edit calls this.
            Dictionary<string, List<Controller>> dictionary = new Dictionary<string, List<Controller>>();
            List<Controller> list = new List<Controller>(7);
            foreach (var link in links)
            {
                foreach (Controller ctrl in link.Value.Controllers)
                {
                    list.Add(ctrl);
                    GetAllControllerChildren(list, ctrl);
                }
            }
            var n = list.GroupBy(o => o.ControllerName, o => o);
            foreach (var item in n)
            {
                var name = item.Key;
                var ctrls = item.ToList();
                dictionary.Add(name, ctrls);
            }

            foreach (var pair in dictionary)
            {
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    Controller ctrl = pair.Value[i];
                    string objectName;
                    if (i == 0)
                    {
                        objectName = ctrl.ControllerName;
                    }
                    else
                    {
                        objectName = ctrl.ControllerName + "_" + i;
                    }
                    ctrl.ControllerObjectName = objectName;
                }
            }
        }
        #region TopologyProperties 显示的端口映射
        /// <summary>
        /// 根据端口映射信息，设置各控制器端口的映射
        /// </summary>
        internal static void LoadMappingInfos()
        {
            // 参数1（OwnnerController）：ctrlname_1，参数2（PhysicalAddress）：端口的物理地址
            Dictionary<string, IEnumerable<MappingPort>> ownerControllerPath = PortMappingViewModel.Instance.PortMappings.ToList().GroupBy(o => o.OwnnerController)                
                .ToDictionary<IGrouping<string, MappingPort>, string, IEnumerable<MappingPort>>(k => k.Key, v => v
                    .Select(mapping => mapping));

            foreach (var OwnnerController in ownerControllerPath)
            {
                // The mappings of one owner are grouped by physical address, so one port can carry
                // several mapping entries.
                var g = OwnnerController.Value.GroupBy(port => port.PhysicalAddress);
                var portAdress = g.Select(port => port.Key);
                foreach (var ctrl in CurrentControllers.Values.ToList())
                {
                    if (ctrl.ControllerObjectName != OwnnerController.Key)
                    {
                        // A controller that is not the owner has its mappings cleared only if it
                        // owns no mappings at all. When there are no mappings at all the outer
                        // loop does not run and nothing is cleared.
                        if (!ownerControllerPath.ContainsKey(ctrl.ControllerObjectName))
                        {
                            ctrl.Ports.ForEach(p => p.SetMappingPorts(new MappingPort[] { }));
                        }

                        continue;
                    }
					
                    foreach (var port in ctrl.Ports)
                    {
                        port.CtrlName = ctrl.ControllerObjectName;
                        // Addresses are compared with NcConfigExtensions.Equals and its third
                        // argument true. A port without a matching address gets an empty mapping
                        // list.
                        if (!portAdress.Any(p => NcConfigExtensions.Equals(p, port.PortAddress, true)))
                        {
                            port.SetMappingPorts(new MappingPort[] { });
                        }
                        else
                        {
                            var matchPath = g.FirstOrDefault(p => NcConfigExtensions.Equals(p.Key, port.PortAddress, true));
                            port.SetMappingPorts(matchPath.ToArray());
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 重新加载端口保护
        /// </summary>
        private static void LoadPortProtectionInfos()
        {
            var pathConverter = new ProtectionTypeConverter();
            var ps = PortProtectionViewModelEx.Instance.ProtectablePorts.ToList();

            BusLinks.Values.ToList().Select(link => link.Controllers).ForEach(controllers => 
            {
                controllers.ForEach(controller => 
                {
                    // Only output ports are given protection text, and the text is rebuilt from
                    // empty on every call.
                    controller.Ports.Where(port => { return !port.IsIn; }).ForEach(port => 
                    {
                    	port.ProtectionType = string.Empty;
                        // The mapping path is a comma list with spaces removed. Each protectable
                        // port found in it adds its converted type text, separated by ", ", for
                        // example "T1, T2" when two entries match.
                        var path = port.MappingPath.Replace(" ", "").Split(',');
                        foreach (var item in ps)
                        {
                            if (path.Contains(item.Path))
                            {
                            	if(!string.IsNullOrWhiteSpace(port.ProtectionType))
                            	{
                            		port.ProtectionType += ", ";
                            	}
                                port.ProtectionType += pathConverter.Convert(item.Type, typeof(string), null, null)?.ToString();
                            }
                        }
                    });
                });
            });
        }

        private static void OnProtectionChanged(object sender, EventArgs e)
        {
            LoadPortProtectionInfos();
        }

        private static void OnMappingChanged(object sender, MappingEventArgs e)
        {
            LoadMappingInfos();
        }
        #endregion

        #region Connection的写相关操作        
        private static void GetFilePath()
        {
            // Fixes the three BitPort paths and the three Connection paths from the config folders
            // of Phoenix.Instance. Load calls this first, and saving uses the results.
            DefaultBitPortPath = Path.Combine(Phoenix.Instance.DefaultConfigDir, BITPORT_FILE_NAME);
            OEMBitPortPath = Path.Combine(Phoenix.Instance.OEMConfigDir, BITPORT_FILE_NAME);
            ActiveBitPortPath = Path.Combine(Phoenix.Instance.ActiveConfigDir, BITPORT_FILE_NAME);

            BaseConnectionPath = Path.Combine(Phoenix.Instance.BootDir, CONNECTION_FILE_NAME);
            DefaultConnectionPath = Path.Combine(Phoenix.Instance.DefaultConfigDir, CONNECTION_FILE_NAME);
            OEMConnectionPath = Path.Combine(Phoenix.Instance.OEMConfigDir, CONNECTION_FILE_NAME);
        }
        /// <summary>
        /// Reads the port definitions of one controller type from its .device file. It replaces the
        /// bit-port list and both analog lists for that type, and then stores a raw clone.
        /// </summary>
        private static void LoadBitPortFromDevice(string filePath, string ctrlName)
        {
            if (!File.Exists(filePath))
            {
                return;
            }
            try
            {
                var root = XElement.Load(filePath).Element("Ports");
                if (root == null)
                {
                    return;
                }
                
                List<string> inputs = new List<string>();
                List<string> outputs = new List<string>();
                List<BitPort> ctrlList = new List<BitPort>();
                // The new lists are stored before parsing, so a failure part way leaves partly
                // filled lists and no raw clone.
                ControllerPorts[ctrlName] = ctrlList;
                InputPorts[ctrlName] = inputs;
                OutputPorts[ctrlName] = outputs;
                foreach (var item in root.Elements("InputBitPort"))
                {
                    var attr = item.Attribute("Name");
                    if (attr != null)
                    {
                        var portName = attr.Value;
                        // A missing or unparsable attribute gives false, so a port with no
                        // CanSetFilter cannot be filtered.
                        bool.TryParse(item.Attribute("CanSetPolarity")?.Value, out bool canSetPolarity);
                        bool.TryParse(item.Attribute("CanSetFilter")?.Value, out bool canSetFilter);                        
                        bool.TryParse(item.Attribute("Polarity")?.Value, out bool polarity);
                        ctrlList.Add(new BitPort(ctrlName, portName, true, canSetPolarity, canSetFilter, polarity));
                    }
                }

                foreach (var item in root.Elements("OutputBitPort"))
                {
                    var attr = item.Attribute("Name");
                    if (attr != null)
                    {
                        var portName = attr.Value;
                        bool.TryParse(item.Attribute("CanSetPolarity")?.Value, out bool canSetPolarity);
                        bool.TryParse(item.Attribute("Polarity")?.Value, out bool polarity);
                        // Output bit ports are never filterable, whatever the file says.
                        ctrlList.Add(new BitPort(ctrlName, portName, false, canSetPolarity, false, polarity));
                    }
                }

                foreach (var item in root.Elements("InputAnalogPort"))
                {
                    var attr = item.Attribute("Name");
                    if (attr != null)
                    {
                        MergePutList(inputs, attr.Value);
                    }
                }

                foreach (var item in root.Elements("OutputAnalogPort"))
                {
                    var attr = item.Attribute("Name");
                    if (attr != null)
                    {
                        MergePutList(outputs, attr.Value);
                    }
                }
                // The clone keeps the values from the device file apart from later edits to
                // ctrlList.
                Raw_ControllerPorts[ctrlName] = CloneList(ctrlList);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.LoadBitPortException"), filePath, ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        internal static List<T> CloneList<T>(List<T> listToClone) where T : ICloneable
        {
            // Each element must implement ICloneable, and its Clone result is cast back to T.
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }
        private static void LoadBitPortInfos(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return;
            }
            try
            {
                foreach (var ctrlElement in XElement.Load(filePath).Elements("Controller"))
                {
                    // Names in a BitPort file are object names such as "X_1", and only top-level
                    // controllers are matched. A Controller element without Name throws, and the
                    // whole file is then reported as failed.
                    var ctrlName = ctrlElement.Attribute("Name").Value;
                    if (CurrentControllers.ContainsKey(ctrlName))
                    {
                        var crl = CurrentControllers[ctrlName];
                        // Passes the type name so that LoadPort can find the analog lists shared
                        // by that type, while the bit ports come from this particular controller.
                        LoadPort(crl.ControllerName, ctrlElement, crl.Ports);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.LoadBitPortException"), filePath, ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        
        private static void LoadPort(string ctrlName, XElement ctrlElement, List<BitPort> bitPorts)
        {
            List<string> inputPorts = new List<string>();
            List<string> outputPorts = new List<string>();
            // Nothing is applied unless both analog lists exist for the type, which only happens
            // once its .device file has been parsed.
            if (InputPorts.ContainsKey(ctrlName))
            {
                inputPorts = InputPorts[ctrlName];
            }
            else
            {
                return;
            }
            if (OutputPorts.ContainsKey(ctrlName))
            {
                outputPorts = OutputPorts[ctrlName];
            }
            else
            {
                return;
            }
            foreach (var item in ctrlElement.Elements("InputBitPort"))
            {
                var attr = item.Attribute("Name");
                if (attr != null)
                {
                    var portName = attr.Value;
                    bool.TryParse(item.Attribute("IsVisible")?.Value, out bool isVisible);
                    bool.TryParse(item.Attribute("IsFilter")?.Value, out bool isFilter);                                
                    bool.TryParse(item.Attribute("Polarity")?.Value, out bool polarity);
                    // A missing attribute gives false or 0 and overwrites what an earlier file
                    // set, so each file must repeat every value of a port it lists. A
                    // SampleInterval outside 0..65535 also gives 0.
                    ushort.TryParse(item.Attribute("SampleInterval")?.Value, out ushort interval);
                    // A port named in the file but not defined for the controller is ignored.
                    var port = bitPorts.FirstOrDefault(x1 => x1.Name == portName);
                    if (port != null)
                    {
                        port.filterEnable = isFilter;
                        port.polarity = polarity;
                        port.filterInterval = interval;
                    }                
                }
            }
            foreach (var item in ctrlElement.Elements("OutputBitPort"))
            {
                var attr = item.Attribute("Name");
                if (attr != null)
                {
                    string portName = attr.Value;
                    bool.TryParse(item.Attribute("IsVisible")?.Value, out bool isvisible);
                    bool.TryParse(item.Attribute("Polarity")?.Value, out bool polarity);
                    var port = bitPorts.FirstOrDefault(x1 => x1.Name == portName);
                    if (port != null)
                    {
                        port.polarity = polarity;
                    }
                }
            }

            foreach (var item in ctrlElement.Elements("InputAnalogPort"))
            {
                var attr = item.Attribute("Name");
                if (attr != null)
                {
                    MergePutList(inputPorts, attr.Value);
                }
            }
            
            foreach (var item in ctrlElement.Elements("OutputAnalogPort"))
            {
                var attr = item.Attribute("Name");
                if (attr != null)
                {
                    MergePutList(outputPorts, attr.Value);
                }
            }
        }
        
        private static void MergePutList(List<string> ports, string portName)
        {
            // Names are compared exactly, so "AI0" and "ai0" are both kept.
            if (!ports.Any(x => x == portName))
            {
                ports.Add(portName);
            }
        }
        
        private static void GetControllerConfig(string connectionFilePath)
        {
            try
            {
                if (File.Exists(connectionFilePath))
                {
                    XElement root;
                    using (var stream = AtomicFileService.AtomicReadEx(connectionFilePath, false))
                    {
                        root = XElement.Load(stream);
                    }
                    int busNum = 0;
                    string msg = null;
                    // Bus elements map by position to Bus0 and Bus1 through the enum names "Bus0"
                    // and "Bus1", so the order of Bus elements decides the link each list goes to.
                    foreach (var bus in root.Elements("Bus"))
                    {
                        if (busNum >= MAX_BUS_COUNT)
                        {
                            break;
                        }
                        int ctrlNum = 0;
                        var link = BusLinks.FirstOrDefault(x => x.Key == (BusLink)Enum.Parse(typeof(BusLink), "Bus" + busNum)).Value;
                        foreach (var ctrlEle in bus.Elements("Controller"))
                        {
                            // Past the cap the loop keeps scanning but adds nothing. Elements
                            // without Type are skipped and not counted.
                            if (ctrlNum >= DeviceConfigViewModel.MAX_CTRL_COUNT)
                            {
                                continue;
                            }
                            var typeAttr = ctrlEle.Attribute("Type");
                            if (typeAttr != null)
                            {
                                string ctrlTypeName = typeAttr.Value.ToString();
                                if (!ControllerInfos.ContainsKey(ctrlTypeName))
                                {
                                    // Unknown type names are collected into one space-separated
                                    // list, e.g. "Z ", and reported once after all buses have been
                                    // read.
                                    msg = msg + ctrlTypeName + " ";
                                    continue;
                                }

                                var ctrl = new Controller(link, ctrlTypeName, ControllerInfos[ctrlTypeName], false);
                                link.Controllers.Add(ctrl);
                                SetControllerChildren(ctrl, ctrlEle);
                                ctrlNum++;
                            }
                        }

                        busNum++;
                    }
                    // Names are assigned only after every bus is read, so numbering spans both
                    // links.
                    GetControllerNameWithIndex(BusLinks);
                    if (msg != null)
                    {
                        MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.ControllerNotSupport"), msg), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // An error shows a message and is logged, and whatever was read before it remains
                // in BusLinks.
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.GetControllerConfigFailed"), connectionFilePath), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads only EXIO child elements, each of which needs Name and SlaveAddr. An unknown Name
        /// throws, and GetControllerConfig catches it. An unparsable address leaves the
        /// controller's default, and nested EXIO are read recursively.
        /// </summary>
        private static void SetControllerChildren(Controller parent, XElement xe)
        {
            foreach (var item in xe.Elements(EXIO).ToList())
            {
                var ctrlName = item.Attribute("Name").Value;
                var ctrl = new Controller(parent, ctrlName, ControllerInfos[ctrlName], false);
                int addr;
                if (int.TryParse(item.Attribute("SlaveAddr").Value, out addr))
                {
                    ctrl.SlaveAddr = addr;
                }

                parent.Children.Add(ctrl);
                SetControllerChildren(ctrl, item);
            }
        }
        #endregion
        
        #region Connection的读相关操作
        /// <summary>
        /// 获取连接文件中指定的控制器信息
        /// </summary>
        public static void Load()
        {
            try
            {
                // Each load starts from two empty links, so earlier controllers are discarded.
                BusLinks = new Dictionary<BusLink, Link>
                {
                    { BusLink.Bus0, new Link(){LinkName = BusLink.Bus0 } },
                    { BusLink.Bus1, new Link(){LinkName = BusLink.Bus1 } }
                };
                GetFilePath();
                
                foreach (var item in ControllerInfos)
                {
					// Board cards and PS2 panels are given no .device port file.
					if (item.Value.Category == ControllerCategory.BOARDCARD || item.Value.Category == ControllerCategory.PS2PANEL)
					{
						continue;
					}
					
                    string path = Path.Combine(DeviceBasePath, item.Value.Name + ".device");
                    LoadBitPortFromDevice(path, item.Value.Name);
                }
                // Only the first existing connection file is used, in the order OEM, default,
                // base.
                if (File.Exists(OEMConnectionPath))
                {
                    GetControllerConfig(OEMConnectionPath);
                }
                else if (File.Exists(DefaultConnectionPath))
                {
                    GetControllerConfig(DefaultConnectionPath);
                }
                else
                {
                    GetControllerConfig(BaseConnectionPath);                
                }
                
                LoadBitPortInfos(DefaultBitPortPath);
                LoadBitPortInfos(OEMBitPortPath);

                // The snapshot is taken after the default and OEM files but before the active one.
                // It is the baseline for writing and pruning the active file.
                Oem_ControllerPorts.Clear();
                foreach (var item in CurrentControllers.Values.ToList())
                {
                    Oem_ControllerPorts.Add(item.ControllerObjectName, CloneList(item.Ports));
                }
                LoadBitPortInfos(ActiveBitPortPath);

                LoadMappingInfos();
                LoadPortProtectionInfos();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourceService.GetString("NcConfig.Topology.TopologyConfigLoadFailed") + ":" + ex.Message, ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message + ex.StackTrace);
            }
        }
        #endregion
        
        #region Save
        public static bool Save()
        {
            try
            {
                // SavePortConfigInObject handles its own errors, so these catches only see
                // failures of the connection file, and a failed port save still returns true.
                SaveConnectionConfig();
                SavePortConfigInObject();
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.DeviceConfigAccessException"), ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            catch (IOException ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.DeviceConfigSaveException"), ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.DeviceConfigSaveException"), ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
        }
        private static void SaveConnectionConfig()
        {
            XElement element = new XElement("Connection");
            foreach (var link in BusLinks)
            {
                XElement xElement = new XElement("Bus");
                foreach (var ctrl in link.Value.Controllers)
                {
                    // Only the type name is written, not the object name; the numbering is rebuilt
                    // on load from the order of the controllers.
                    XElement xe = new XElement("Controller", new XAttribute("Type", ctrl.ControllerName));
                    xElement.Add(xe);
                    SaveControllerChildren(ctrl, xe);
                }
                element.Add(xElement);
            }

            if (!Directory.Exists(Phoenix.Instance.OEMConfigDir))
            {
                Directory.CreateDirectory(Phoenix.Instance.OEMConfigDir);
            }
            using (var ms = new MemoryStream())
            {
                element.Save(ms);
                // The XML is built in memory first and then handed to AtomicWriteEx as one buffer
                // for the OEM connection path.
                AtomicFileService.AtomicWriteEx(OEMConnectionPath, ms);
            }
        }

        /// <summary>
        /// Writes CONTROLLER children as Controller elements and EXIO children with Name, SlaveAddr
        /// and BusType 1. Children of any other category are not written, and neither are their
        /// descendants.
        /// </summary>
        private static void SaveControllerChildren(Controller controller, XElement parent)
        {                
            foreach (var ctrl in controller.Children) 
            {
                XElement xElement = null;
                switch (ctrl.Category) 
                {
                    case ControllerCategory.CONTROLLER:
                        xElement = new XElement("Controller", new XAttribute("Type", ctrl.ControllerName));
                        break;
                    case ControllerCategory.EXIO:
                        xElement = new XElement(EXIO, new XAttribute("Name", ctrl.ControllerName), new XAttribute("SlaveAddr", ctrl.SlaveAddr), new XAttribute("BusType", 1));
                        break;
	                case ControllerCategory.PANELADAPTOR:
	               	    break;
                    case ControllerCategory.STANDARDIO:
	               	    break;	
                }
                if (xElement != null) 
                {
	                parent.Add(xElement);
	                SaveControllerChildren(ctrl, xElement);
				}
            }
        }
        
        
        /// <summary>
        /// Writes the ports that differ from the OEM snapshot, or that report IsModified, into the
        /// active BitPort file. Board cards and PS2 panels are skipped.
        /// </summary>
        internal static void SavePortConfigInObject()
        {
            try
            {
                // With no active file yet, a new file is built from BusLinks. Every controller
                // gets an element, even one with no changed ports.
                if (!File.Exists(ActiveBitPortPath))
                {
                    XElement root = new XElement("Controllers");
                    foreach (var link in BusLinks)
                    {
                        XElement ctrlXml = null;
                        foreach (var ctrl in link.Value.Controllers)
                        {
                            if (ctrl.Category == ControllerCategory.BOARDCARD || ctrl.Category == ControllerCategory.PS2PANEL)
                            {
                                continue;
                            }
                            if (ctrlXmls.ContainsKey(ctrl.ControllerObjectName))
                            {
                                ctrlXml = ctrlXmls[ctrl.ControllerObjectName];
                            }
                            else
                            {
                                ctrlXml = new XElement("Controller", new XAttribute("Name", ctrl.ControllerObjectName));
                                ctrlXmls.Add(ctrl.ControllerObjectName, ctrlXml);
                            }
                            Oem_ControllerPorts.TryGetValue(ctrl.ControllerObjectName, out var oemPorts);
                            foreach (var port in ctrl.Ports)
                            {
                                var oemPort = oemPorts != null ? oemPorts.FirstOrDefault(p => p.Name == port.Name): null;
                                // A port is written if it is flagged modified or differs from its
                                // OEM copy. Ports without an OEM copy are written only when
                                // modified.
                                if (port.IsModified||  oemPort != null && !oemPort.Equals(port))
                                {
                                    XElement ctrlPort;
                                    if (port.IsIn)
                                    {
                                        ctrlPort = new XElement("InputBitPort", new XAttribute("Name", port.Name));
                                    }
                                    else
                                    {
                                        ctrlPort = new XElement("OutputBitPort", new XAttribute("Name", port.Name));
                                    }
                                    // Polarity is written only if it can be set, and the filter
                                    // values only if filtering is possible, so a port's entry can
                                    // have no value attributes at all.
                                    if (port.CanSetPolarity)
                                    {
                                        ctrlPort.Add(new XAttribute("Polarity", port.Polarity));
                                    }
                                    if (port.CanSetFilter)
                                    {
                                        ctrlPort.Add(new XAttribute("IsFilter", port.FilterEnable));
                                        ctrlPort.Add(new XAttribute("SampleInterval", port.FilterInterval));

                                    }
                                    ctrlXml.Add(ctrlPort);
                                }
                            }
                            root.Add(ctrlXml);
                        }
                    }
                    using (MemoryStream ms = new MemoryStream())
                    {
                        root.Save(ms);
                        AtomicFileService.AtomicWriteEx(ActiveBitPortPath, ms);
                    }
                }
                else
                {
                    // An existing file is merged rather than replaced: entries from earlier saves
                    // stay unless this save changes them or DeletePortData drops them.
                    XElement root;
                    using (var stream = AtomicFileService.AtomicReadEx(ActiveBitPortPath, false))
                    {
                        root = XElement.Load(stream);
                    }    
                    foreach (var ctrl in CurrentControllers.Values.ToList())
                    {
                        if (ctrl.Category == ControllerCategory.BOARDCARD || ctrl.Category == ControllerCategory.PS2PANEL)
                        {
                            continue;
                        }
                        // Controller elements are matched by their object name, and new
                        // controllers get an element appended.
                        XElement ctrlXml = root.Elements("Controller").FirstOrDefault(o => o.Attribute("Name").Value == ctrl.ControllerObjectName);
                        if (ctrlXml == null)
                        {
                            ctrlXml = new XElement("Controller", new XAttribute("Name", ctrl.ControllerObjectName));
                            root.Add(ctrlXml);
                        }
                        
                        Oem_ControllerPorts.TryGetValue(ctrl.ControllerObjectName, out var oemPorts);
                        foreach (var port in ctrl.Ports)
                        {
                            var oemPort = oemPorts != null ? oemPorts.FirstOrDefault(p => p.Name == port.Name) : null;
                            
                            if (port.IsModified || oemPort != null && !oemPort.Equals(port))
                            {
                                XElement ctrlPort;
                                if (port.IsIn)
                                {
                                    ctrlPort = new XElement("InputBitPort", new XAttribute("Name", port.Name));
                                }
                                else
                                {
                                    ctrlPort = new XElement("OutputBitPort", new XAttribute("Name", port.Name));
                                }
                                if (port.CanSetPolarity)
                                {
                                    ctrlPort.Add(new XAttribute("Polarity", port.Polarity));
                                }

                                if (port.CanSetFilter)
                                {
                                    ctrlPort.Add(new XAttribute("IsFilter", port.FilterEnable));
                                    ctrlPort.Add(new XAttribute("SampleInterval", port.FilterInterval));
                                }
                                // Any existing entry with the same port name is removed before the
                                // new one is added, so each port appears once.
                                foreach (var item in ctrlXml.Elements())
                                {
                                    if (item.Attribute("Name").Value == port.Name)
                                    {
                                        item.Remove();
                                    }
                                }
                                ctrlXml.Add(ctrlPort);
                            }
                        }
                    }
                    // Runs after the modified ports are merged: saved entries that equal the OEM
                    // snapshot carry no override and are dropped. Controllers that no longer exist
                    // in the topology are removed entirely.
                    DeletePortData(root);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        root.Save(ms);
                        AtomicFileService.AtomicWriteEx(ActiveBitPortPath, ms);
                    }
                }
                // Runs only after a successful write; an exception skips it, and the ports keep
                // their state.
                foreach (var port in BusLinks.SelectMany(link => link.Value.Controllers.SelectMany(ctrl => ctrl.Ports.Select(port => port))))
                {
                    port.Reset();
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.PortConfigAccessException"), ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (IOException ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.PortConfigSaveException"), ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.PortConfigSaveException"), ex.Message), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Prunes a loaded active file: it drops controllers that are no longer in the topology and
        /// port entries that add nothing over the OEM snapshot.
        /// </summary>
        private static void DeletePortData(XElement element)
        {
            var controllers = element.Elements("Controller").ToList();
            foreach (var controller in controllers)
            {
                bool isCurrent = false;
                // A Controller element without Name compares as null, matches no controller, and
                // so is removed.
                var ctrl = CurrentControllers.Values.FirstOrDefault(c => c.ControllerObjectName.Equals(controller.Attribute("Name")?.Value));

                if (ctrl != null)
                {
                    Oem_ControllerPorts.TryGetValue(ctrl.ControllerObjectName, out var oemPorts);
                    var ports = controller.Elements().ToList();                    
                    foreach (var item in ports)
                    {
                        // Port names are matched without case. A name the controller does not have
                        // skips the checks and is removed below.
                        var port = ctrl.Ports.Find(p => p.Name.Equals(item.Attribute("Name")?.Value, StringComparison.OrdinalIgnoreCase));
                        if (port != null)
                        {
                            // A port entry is kept if there is no OEM snapshot of the port or at
                            // least one saved attribute differs from it. A missing attribute
                            // compares as null, which is not false, so it never keeps the entry by
                            // itself.
                            port = oemPorts?.Find(p => p.Name == port.Name);
                            if (port == null)
                            {
                                continue;
                            }
                            // XAttribute writes a bool as "true", while string.Format gives
                            // "True", so the comparison ignores case. Saved "true" against a True
                            // snapshot counts as equal and lets the checks continue.
                            if (item.Attribute("Polarity")?.Value.Equals(string.Format("{0}", port.Polarity), StringComparison.OrdinalIgnoreCase) == false)
                            {
                                continue;
                            }
                            if (item.Attribute("IsFilter")?.Value.Equals(string.Format("{0}", port.FilterEnable), StringComparison.OrdinalIgnoreCase) == false)
                            {
                                continue;
                            }
                            if (item.Attribute("SampleInterval")?.Value.Equals(string.Format("{0}", port.FilterInterval), StringComparison.OrdinalIgnoreCase) == false)
                            {
                                continue;
                            }
                        }
                        // Reached when every present attribute matches the OEM snapshot, or when
                        // the file names a port the controller no longer has. Either way the entry
                        // carries no override and is removed.
                        item.Remove();
                    }
                    isCurrent = true;
                }
                if (!isCurrent)
                {
                    controller.Remove();
                }
            }
        }
        #endregion

        /// <summary>
        /// The body is empty. Calling it only makes sure the static constructor has run, which
        /// loads the topology and builds the tree.
        /// </summary>
        public static void Initialization()
        {
        }
    }
}
