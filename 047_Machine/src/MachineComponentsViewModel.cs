using NcConfig;
using NcConfig.ConfigHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows.Controls;

using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using NcConfig.Controls.ConfigTree;
using NcConfig.Controls;
using NLua.Exceptions;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight;
using System.Windows.Threading;
using AvalonDock;

namespace Machine
{
	/// <summary>
	/// Reached only through Instance; the private constructor does all the file loading, so the
	/// first access to Instance reads several files from disk and may show a message box.
	/// </summary>
	public class MachineComponentsViewModel : ViewModel
	{
		/// <summary>
		/// Lua source that SaveTocFun runs before it loads Tocs.lua and calls Edit. AddToc inserts
		/// a name into Tocs.__TocFiles at position getlength(t)-3 unless an entry already matches,
		/// using the OEM Tocs path when a matching .toc file opens there and a tocsDir path
		/// otherwise; DeleteToc removes matching entries. Edit applies a list of {name, enabled}
		/// pairs and then rewrites the file at path, choosing binDir, defaultDir, oemDir or tocsDir
		/// for each entry by which of those directory strings occurs in its stored path, checked in
		/// that order so the first match wins.
		/// </summary>
		const string FUNCTIONCODE = @"
 local AddToc = function(name)
	local t = Tocs.__TocFiles
	for k, v in ipairs(t) do
		if v[0] == name then
			return
		end
	end

    local file ,err = io.open(#Setting.OEMConfigDir.. 'Tocs/' .. name .. '/' .. name .. '.toc')
    if file ~= nil then
        table.insert(t, getlength(t)-3, {name, #Setting.OEMConfigDir ..' .. Tocs/ '..name..'/ '})
    else
        table.insert(t, getlength(t)-3, {name, 'tocsDir / '..name..'/ '})
    end
end

local DeleteToc = function(name)
    local t = Tocs.__TocFiles
    for k, v in ipairs(t) do
        if v[0] == name then
            table.remove(t, k)
        end
    end
end

-- param:{ 
--          { 'Drill', true},
--          { 'LoadMaterial', false},
--       }
Edit = function(t, path)
       for k, v in ipairs(t) do
        if v[1] then
            AddToc(v[0])
		else
			DeleteToc(v[0])
        end
    end

    local tocsDir = Phoenix.G.Setting.TocsDir
    local binDir = Phoenix.G.Setting.BootDir
    local oemDir = #Setting.OEMConfigDir
    local defaultDir = #Setting.DefaultConfigDir

    local out = assert(io.open(path, 'w'))
	out:write([[
local tocsDir = Phoenix.G.Setting.TocsDir
local binDir = Phoenix.G.Setting.BootDir
local oemDir = #Setting.OEMConfigDir
local defaultDir = #Setting.DefaultConfigDir

Tocs = { }
Tocs.__TocFiles = {
]])

    for k, v in ipairs(Tocs.__TocFiles) do
        if string.find(v[1], binDir, 1, true) ~= nil then
        	out:write('\t{\""'..v[0]..'\"", binDir};\n')
        elseif string.find(v[1], defaultDir, 1, true) ~= nil then
        	out:write('\t{\""'..v[0]..'\"", defaultDir .. ""Tocs/"" .. \""'..v[0]..'/\""};\n')
        elseif string.find(v[1], oemDir, 1, true) ~= nil then
        	out:write('\t{\""'..v[0]..'\"", oemDir .. ""Tocs/"" .. \""'..v[0]..'/\""};\n')
        else
			out:write('\t{\""'..v[0]..'\"", tocsDir .. \""'..v[0]..'/\""};\n')
        end
    end
    out:write('}')
    assert(out:close())
end

";
		private MachineComponentsViewModel()
        {
            // Bootstrapper.cfg in the base directory is the only source of the four directory
            // paths that every other method in this class builds on.
            string filePath = Path.Combine(ConfigManager.BaseDirectory, "Bootstrapper.cfg");
	    	XElement root;
            using (Stream sr = AtomicFileService.AtomicReadEx(filePath, false))
            {
                try
                {
                    root = XElement.Load(sr);
                }
                catch (XmlException)
                {
                    // When the XML is malformed, construction stops here after the message, so no
                    // paths, event subscriptions or component flags are set up for this instance.
                    MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.DamagedImportantFiles"), filePath), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            // Runs before the paths are resolved because it relies only on the port mapping, axis
            // enable and CNC singletons, not on any configuration directory.
            InitAxisPortMappings();

            // An explicit ActiveConfigDir or DefaultConfigDir wins over ConfigDir regardless of
            // element order: ConfigDir fills those two only while they are still blank, and a
            // later explicit entry overwrites it. For example, ConfigDir=A followed by
            // DefaultConfigDir=B gives Active=A and Default=B.
            foreach (var item in root.Elements())
            {
                if (item.Name == "ActiveConfigDir")
                {
                    ActivePath = item.Value;
                }
                else if (item.Name == "DefaultConfigDir")
                {
                    DefaultPath = item.Value;
                }
                else if (item.Name == "OEMConfigDir")
                {
                    OEMPath = item.Value;
                }
                else if (item.Name == "ConfigDir")
                {
                    if (string.IsNullOrWhiteSpace(ActivePath))
                    {
                        ActivePath = item.Value;
                    }
                    if (string.IsNullOrWhiteSpace(DefaultPath))
                    {
                        DefaultPath = item.Value;
                    }
                }
                else if (item.Name == "UIDir")
                {
                    UIPath = item.Value;
                }
            }
            // The paths are anchored to the base directory. Path.Combine returns the second part
            // unchanged when it is already rooted, so absolute entries pass through.
            ActivePath = Path.Combine(ConfigManager.BaseDirectory, ActivePath);
            OEMPath = Path.Combine(ConfigManager.BaseDirectory, OEMPath);
            DefaultPath = Path.Combine(ConfigManager.BaseDirectory, DefaultPath);
            // Later code joins these values by plain string concatenation, for example ActivePath
            // + "Pmts\", and Path.Combine adds no trailing separator, so the configured
            // directories are expected to end with one.
            UIPath = Path.Combine(ConfigManager.BaseDirectory, UIPath);

            // Reads Tocs.lua into TocList and sets each component flag from it; the method clears
            // IsModified afterwards, because every flag setter marks the model dirty.
            GetAddinsEffective();
            // Only attaches Loaded handlers to the tree pads, so their titles change when those
            // pads load rather than immediately.
            ShowConfigName();
            // A controller change takes effect on disk straight away, independent of Save: the
            // encoder type of every axis is rewritten into its .pmtx file, the axis ports are
            // refreshed and the panel link is saved.
            DeviceConfigViewModel.ControllerChanged += _ =>
            {
                ModifyEncodeType();
                AxisEnableSevice.UpdateAxisPort();
                PanelLink.Instance.SavePanelLink();
            };
            // Each language change runs ShowConfigName again, which adds further Loaded handlers;
            // a pad shows the config name in the new language the next time it loads.
            SD.ResourceService.LanguageChanged += (sender, e) => ShowConfigName();
            // Loads the axis data and hooks OnCNCPropertyHandler onto every rotary and servo axis,
            // so that editing an axis marks this model modified.
            ReloadCNC();

            // RaiseReloadData is the public trigger for a full reload of axes, components and port
            // mappings.
            ReloadData += (sender, e) =>
            {
                OnReloadAddins();
            };
            // Makes a freshly constructed instance start clean, whatever the initialization steps
            // above set.
            IsModified = false;
        }

        /// <summary>
        /// AxisPortList holds per-axis templates whose logical address contains "{Axis}". For each
        /// axis the placeholder is replaced by the axis ID, so a template address with {Axis}
        /// becomes the same address with 2 for axis ID 2. When an existing mapping has that
        /// address, it is swapped for a new ComponentMappingPort that carries the template's
        /// description, the mapping's port type and physical address, and the axis ID.
        /// </summary>
        private void InitAxisPortMappings()
        {
            // ToDictionary throws if two port mappings share a LogicAddress, since keys must be
            // unique.
            var dicMapPort = PortMappingViewModel.Instance.PortMappings.ToDictionary(p => p.LogicAddress, p => p);
            var axisPortList = AxisEnableSevice.AxisPortList;
            foreach (var axis in CNC.Instance.AxisList)
            {
                var axisId = axis.ID;
                foreach (ComponentMappingPort port in axisPortList)
                {
                    string address = port.LogicAddress.Replace("{Axis}", axisId.ToString());
                    if (!dicMapPort.ContainsKey(address)) continue;
                    var mapPort = dicMapPort[address];
                    var mPort = new ComponentMappingPort(mapPort.LogicAddress, port.Desc, mapPort.PortType,
                        mapPort.PhysicalAddress, axisId);
                    // The old entry's physical address is cleared before it is removed. If removal
                    // fails, the replacement also loses its address and is not added, so the old
                    // entry stays without a physical address.
                    mapPort.PhysicalAddress = "";
                    if (!PortMappingViewModel.Instance.RemovePortMapping(mapPort))
                    {
                        mPort.PhysicalAddress = "";
                        continue;
                    }
                    PortMappingViewModel.Instance.AddPortMapping(mPort);
                }
            }
			// These internal rewrites should not show up as user edits, so the mapping view
			// model's dirty flag is reset, though only when no mapping editor is open.
			UnModifyCompletePortMappingViewModel();
        }

        /// <summary>
        /// Clears PortMappingViewModel.IsModified only when no PortMappingViewContent is open in
        /// the workbench, so unsaved edits in an open mapping editor keep their dirty state.
        /// </summary>
        public void UnModifyCompletePortMappingViewModel()
        {
            var existView = false;
            foreach (var viewContent in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (viewContent is PortMappingViewContent)
                {
                    existView = true;
                }
            }
            if (!existView)
            {
                PortMappingViewModel.Instance.IsModified = false;
            }
        }

        /// <summary>
        /// Creates the instance lazily on first access, which runs all of the constructor's file
        /// reads and event subscriptions at that moment.
        /// </summary>
        public static MachineComponentsViewModel Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MachineComponentsViewModel();
				}
				return instance;
			}
		}

        /// <summary>
        /// Filled by UpdateTocList from Tocs.__TocFiles, skipping strings that start with
        /// SpecialDir. GetAddinsEffective checks exact names in it, and SaveStub uses it to accept
        /// add-in bindings; the whole list is replaced on each refresh.
        /// </summary>
        public List<string> TocList = new List<string>();

        public bool IsToolMagazineEnabled { get; set; } = true;

        private MagazineType magazineType = MagazineType.Liner;

        public List<BasicAddin> Addins { get; } = new List<BasicAddin>();

        public bool IsReloadParam { get; set; } = true;

        public string DefaultPath
		{
			get;
			private set;
		}

		public string ActivePath
		{
			get;
			private set;
		}

        public string OEMPath
        {
            get;
            private set;
        }

        public string UIPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Its setter changes only the backing field, raising neither a change notification nor
        /// IsModified; the Is*Magazine wrappers below do both.
        /// </summary>
        public MagazineType ToolMagazineType
		{
			get { return magazineType; }
			set
			{
				if (value == magazineType)
					return;

				magazineType = value;
			}

		}

		/// <summary>
		/// One of a group of radio-style options. Setting true disables the magazine and sets the
		/// type to None, which makes every other option's getter read false. Setting false changes
		/// nothing except the notification, because the newly selected sibling's setter does the
		/// switch.
		/// </summary>
		public bool IsNoMagazine
		{
			get { return !IsToolMagazineEnabled; }
			set
			{
				if (value)
				{
					IsToolMagazineEnabled = !value;
					IsModified = true;
					ToolMagazineType = MagazineType.None;
				}
				// Raised even when the value is false, so a bound control re-reads the real state
				// after it is unchecked.
				RaisePropertyChanged(() => IsNoMagazine);
			}
		}

		/// <summary>
		/// Setting true enables the magazine and selects Liner; the disk, servo and cylinder
		/// options below follow the same pattern. Only the property that was set sends a
		/// notification; OnReloadAddins refreshes all five together.
		/// </summary>
		public bool IsLinerMagazine
		{
			get { return IsToolMagazineEnabled && ToolMagazineType == MagazineType.Liner; }
			set
			{
				if (value)
				{
					IsToolMagazineEnabled = value;
					ToolMagazineType = MagazineType.Liner;
					IsModified = true;
				}
				RaisePropertyChanged(() => IsLinerMagazine);
			}
		}

		public bool IsDiskMagazine
		{
			get { return IsToolMagazineEnabled && ToolMagazineType == MagazineType.Disk; }
			set
			{
				if (value)
				{
					IsToolMagazineEnabled = value;
					ToolMagazineType = MagazineType.Disk;
					IsModified = true;
				}
				RaisePropertyChanged(() => IsDiskMagazine);
			}
		}

		public bool IsServoMagazine
		{
			get { return IsToolMagazineEnabled && ToolMagazineType == MagazineType.Servo; }
			set
			{
				if (value)
				{
					IsToolMagazineEnabled = value;
					ToolMagazineType = MagazineType.Servo;
					IsModified = true;
				}
				RaisePropertyChanged(() => IsServoMagazine);
			}
		}

		public bool IsCylinder
		{
			get { return IsToolMagazineEnabled && ToolMagazineType == MagazineType.Cylinder; }
			set
			{
				if (value)
				{
					IsToolMagazineEnabled = value;
					ToolMagazineType = MagazineType.Cylinder;
					IsModified = true;
				}
				RaisePropertyChanged(() => IsCylinder);
			}
		}

		/// <summary>
		/// This and the component flags below are loaded from TocList in GetAddinsEffective and
		/// written back through SaveToc. Assigning the current value returns early, so it neither
		/// marks the model dirty nor notifies.
		/// </summary>
		public bool IsSawEnabled
        {
            get { return isSawEnabled; }
            set
            {
                if (value == isSawEnabled)
                    return;

                isSawEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsSawEnabled);
            }
        }

        public bool IsDrillEnabled
        {
            get { return isDrillEnabled; }
            set
            {
                if (value == isDrillEnabled)
                    return;

                isDrillEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsDrillEnabled);
            }
        }
		/// <summary>
		/// Still loaded from the "CamConnect" entry in TocList, so it tracks the TOC list like the
		/// other component flags.
		/// </summary>
		[Obsolete]
        public bool IsCamEnable
        {
            get { return isCamEnable; }
            set
            {
                if (value == isCamEnable)
                    return;

                isCamEnable = value;
                IsModified = true;
                RaisePropertyChanged(() => IsCamEnable);
            }
        }

        public bool IsLoadMaterialEnabled
        {
            get { return isLoadMaterialEnabled; }
            set
            {
                if (value == isLoadMaterialEnabled)
                    return;

                isLoadMaterialEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsLoadMaterialEnabled);
            }
        }

        public bool IsTasksEnabled
        {
            get { return isTasksEnabled; }
            set
            {
                if (value == isTasksEnabled)
                    return;

                isTasksEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsTasksEnabled);
            }
        }

        public bool IsDoubleAreaEnabled
        {
            get { return isDoubleAreaEnabled; }
            set
            {
                if (value == isDoubleAreaEnabled)
                    return;

                isDoubleAreaEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsDoubleAreaEnabled);
            }
        }

        public bool IsGrab
        {
            get { return isGrab; }
            set
            {
                if (value == isGrab)
                    return;

                isGrab = value;
                IsModified = true;
                RaisePropertyChanged(() => IsGrab);
            }
        }
        
        public bool IsPressWheelEnabled
        {
            get { return isPressWheelEnabled; }
            set
            {
                if (value == isPressWheelEnabled)
                    return;

                isPressWheelEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsPressWheelEnabled);
            }
        }

        public bool IsServoCoverEnabled
        {
            get { return isServoCoverEnabled; }
            set
            {
                if (value == isServoCoverEnabled)
                    return;

                isServoCoverEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsServoCoverEnabled);
            }
        }


        public bool IsPrintLabelEnabled
        {
            get { return isPrintLabelEnabled; }
            set
            {
                if (value == isPrintLabelEnabled)
                    return;

                isPrintLabelEnabled = value;
                IsModified = true;
                RaisePropertyChanged(() => IsPrintLabelEnabled);
            }
        }

        /// <summary>
        /// True unless ComponentsValidity.xml lists RotaryAxisName with Valid set to false; a
        /// missing or unreadable file counts as valid.
        /// </summary>
        public bool CanRotaryAxisNameModify { get { return IsComponentsValid("RotaryAxisName"); } }

        /// <summary>
        /// Takes Config.cfg from the first of the active, OEM and default directories where it
        /// exists. The Name text is split on '|' and part 0 is used for Chinese, part 1 otherwise,
        /// with the text up to the colon position found in part 0 cut away. For example, with Name
        /// "zh:A|en:B" English selects "en:B", and cutting after index 2 gives "B".
        /// </summary>
        string ConfigName
        {
            get
            {
                var name = "";
                try
                {
                    string configPath = Path.Combine(ActivePath, @"Config.cfg");
                    if (!File.Exists(configPath))
                    {
                        configPath = Path.Combine(OEMPath, @"Config.cfg");
                        if (!File.Exists(configPath))
                        {
                            configPath = Path.Combine(DefaultPath, @"Config.cfg");
                            if (!File.Exists(configPath))
                            {
                                return "";
                            }
                        }
                    }
                    var doc = new XmlDocument();
                    doc.Load(configPath);
                    var names = doc["Config"]["Name"].InnerText.Split('|');
                    int key = SD.ResourceService.Language.Equals("zh") ? 0 : 1;// 选择显示(中/英文)配置名称
                    name = names[key].Substring(names[0].IndexOf(':') + 1);
                }
                catch (Exception ex)
                {
                    // A missing element, a Name with fewer parts than needed, or an unreadable
                    // file is logged, and the empty string is returned.
                    TaskService.BuildMessageViewCategory.AppendLine("Get config name error: " + ex.Message);
                }
                return name;
            }
        }

        /// <summary>
        /// Invoked last in Save, after all built-in writes; Save does not use its return value.
        /// </summary>
        public event Func<bool> SaveEvent;
        /// <summary>
        /// Returns false without writing anything when nothing is modified or when two enabled
        /// rotary axes share a name. SaveToc goes first because it refreshes TocList, which
        /// SaveStub relies on. The DoubleArea flag is also stored as a parameter, next to its TOC
        /// entry and the Lua settings that SaveToc writes.
        /// </summary>
        public override bool Save()
		{
			if (!IsModified)
				return false;
            if (!CheckRotaryAxisName())
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.Machine.SameRotaryName"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            SaveToc();
            SavePort();
            SaveParamView();
            SaveStub();
            SaveEnableAxis();
            SaveAxis();
            WriteParam("DoubleArea", "IsEnable", IsDoubleAreaEnabled);
            SaveEvent?.Invoke();

            IsModified = false;
            return true;
        }

        /// <summary>
        /// Each add-in registers its plugin axes first, so that AxisEnableSevice.Save persists them
        /// together with the others.
        /// </summary>
        private void SaveEnableAxis()
        {
            foreach (var addin in Addins)
            {
                addin.AddPluginAxis();
            }
            AxisEnableSevice.Save();
        }

        /// <summary>
        /// Encoder type 1 is written when the first controller has a bus type, and 0 when it has
        /// none. If there is no controller, the index 0 lookup throws, which is logged like any
        /// other failure, and no axis is changed.
        /// </summary>
        private void ModifyEncodeType()
        {
            try
            {
                int encoderType = PortMappingManager.Instance.ControllerConfigs[0].BusType != BusType.None ? 1 : 0;
                foreach (var axis in CNC.Instance.AxisList)
                {
                    WriteParam(axis.Name, "EncoderType", encoderType);
                }
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Modify encode type error: " + ex.Message);
            }
        }

        /// <summary>
        /// 设置配置树及程序列表的标题
        /// </summary>
        /// <param name="configName"></param>
        public void SetTitle(string configName)
        {
            // Retitles the config tree and TOC tree pads immediately as "title(configName)",
            // matching pads by their class name string. Pads whose control is not a
            // FrameworkElement placed directly in a DockableContent are skipped.
            foreach (var padDescriptor in SD.Workbench.PadContentCollection.ToArray())
            {
                if (padDescriptor.Class.Equals("NcConfig.Controls.ConfigTree.ConfigTreePad") ||
				    padDescriptor.Class.Equals("Toc.Project.AddIn.TocTreePad"))
                {
                    var fe = (padDescriptor.PadContent.Control as FrameworkElement);
                    if (fe != null)
                    {
                        var content = (fe.Parent as DockableContent);
                        if (content != null)
                        {
                            string str = StringParser.Parse(padDescriptor.Title) + "(" + configName + ")";
                            content.Title = str;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Unlike SetTitle, this defers the work to each pad's Loaded event, so pads not yet in the
        /// visual tree also get a title, and ConfigName is read fresh at load time.
        /// </summary>
        private void ShowConfigName()
        {
            try
            {
                var tasks = SD.Workbench.PadContentCollection.ToArray();
                for (int i = 0; i < tasks.Length; i++)
                {
                    var pad = tasks[i];
                    if (pad.Class.Equals("NcConfig.Controls.ConfigTree.ConfigTreePad") ||
                        pad.Class.Equals("Toc.Project.AddIn.TocTreePad"))
                    {
                        var control = pad.PadContent.Control;
                        var fe = (control as FrameworkElement);
                        if (fe != null)
                        {
                            fe.Loaded += delegate
                            {
                                var content = (fe.Parent as DockableContent);
                                if (content != null)
                                {
                                    string str = StringParser.Parse(pad.Title) + "(" + ConfigName + ")";
                                    content.Title = string.Format(str);
                                }
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to get config name: " + ex.Message);
            }
        }

        /// <summary>
        /// Looks for the module's .pmtx file in the active, then OEM, then default directory, and
        /// reads the first one found; a lower-priority file is not used when the first one simply
        /// lacks the parameter. paramName forms an XPath step under /Pmt. The result is parsed with
        /// the current culture, and on any false return the ref value is left unchanged.
        /// </summary>
        public bool ReadParam(string modName, string paramName, ref double result)
        {
            string path = ActivePath + @"Pmts\" + modName + @".pmtx";
            if (!File.Exists(path))
            {
                path = OEMPath + @"Pmts\" + modName + @".pmtx";
                if (!File.Exists(path))
                {
                    path = DefaultPath + @"Pmts\" + modName + @".pmtx";
                    if (!File.Exists(path))
                    {
                        return false;
                    }
                }
            }
            try
            {
                var doc = new XmlDocument();
                doc.Load(path);
                var pmt = doc.SelectSingleNode(@"/Pmt/" + paramName);
                if (pmt != null)
                {
                    result = double.Parse(pmt.InnerText);
                    return true;
                }
                return false;
            }
            catch (XmlException)
            {
                // Only malformed XML gets a message box; parse errors and other failures are
                // logged silently in the next catch.
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), path), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
			catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to read param " + paramName + " in " + path + ": " + ex.Message);
                return false;
            }
        }

		/// <summary>
		/// Same lookup as the double overload; bool.Parse accepts "True" or "false" in any letter
		/// case, which matches how WriteParam stores bool.ToString().
		/// </summary>
		public bool ReadParam(string modName, string paramName, ref bool result)
		{
			string path = ActivePath + @"Pmts\" + modName + @".pmtx";
			if (!File.Exists(path))
			{
                path = OEMPath + @"Pmts\" + modName + @".pmtx";
                if (!File.Exists(path))
                {
                    path = DefaultPath + @"Pmts\" + modName + @".pmtx";
                    if (!File.Exists(path))
                    {
                        return false;
                    }
                }
			}
			try
			{
				var doc = new XmlDocument();
				doc.Load(path);
				var pmt = doc.SelectSingleNode(@"/Pmt/" + paramName);
				if (pmt != null)
				{
					result = bool.Parse(pmt.InnerText);
					return true;
				}
				return false;
			}
			catch (XmlException)
			{
				MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), path), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}
			catch (Exception ex)
			{
				TaskService.BuildMessageViewCategory.AppendLine("Failed to read param " + paramName + " in " + path + ": " + ex.Message);
				return false;
			}
		}

        /// <summary>
        /// Same lookup as the other overloads, returning the element's inner text without
        /// conversion.
        /// </summary>
        public bool ReadParam(string modName, string paramName, ref string result)
        {
            string path = ActivePath + @"Pmts\" + modName + @".pmtx";
            if (!File.Exists(path))
            {
                path = OEMPath + @"Pmts\" + modName + @".pmtx";
                if (!File.Exists(path))
                {
                    path = DefaultPath + @"Pmts\" + modName + @".pmtx";
                    if (!File.Exists(path))
                    {
                        return false;
                    }
                }
            }
            try
            {
                var doc = new XmlDocument();
                doc.Load(path);
                var pmt = doc.SelectSingleNode(@"/Pmt/" + paramName);
                if (pmt != null)
                {
                    result = pmt.InnerText;
                    return true;
                }
                return false;
            }
            catch (XmlException)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), path), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to read param " + paramName + " in " + path + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// All three overloads store value.ToString(), so a bool becomes "True" or "False" and a
        /// double is formatted with the current culture.
        /// </summary>
        public void WriteParam(string modName, string paramName, string value)
        {
            InnerWriteParam(modName, paramName, value);
        }

        public void WriteParam(string modName, string paramName, double value)
        {
            InnerWriteParam(modName, paramName, value);
        }

        public void WriteParam(string modName, string paramName, bool value)
        {
            InnerWriteParam(modName, paramName, value);
        }

        /// <summary>
        /// Returns at once, because the merge runs on a thread-pool task. Entries in IODesc.cfg
        /// under the user data directory are matched on their L attribute: matching items get a new
        /// Desc, and unmatched keys are appended as new Item elements.
        /// </summary>
        public void GenericDescFile(Dictionary<string, string> descs)
        {
            var path = Path.Combine(SD.PropertyService.DataDirectory, "NcConfig", "IODesc.cfg");
            // descs is read on the background task, so changes the caller makes after this returns
            // may be seen by the merge.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    XElement root;
                    if (File.Exists(path))
                    {
                        root = XElement.Load(path);
                    }
                    else
                    {
                        root = new XElement("IODesc");
                    }
                    foreach (var desc in descs)
                    {
                        // An existing element without an L attribute makes this lookup throw, and
                        // the catch below logs it, so the file is left unwritten.
                        var item = root.Elements().FirstOrDefault(o => o.Attribute("L").Value == desc.Key);
                        if (item != null)
                        {
                            item.SetAttributeValue("Desc", desc.Value);
                        }
                        else
                        {
                            root.Add(new XElement("Item",
                                new XAttribute("L", desc.Key),
                                new XAttribute("Desc", desc.Value)));
                        }
                    }
                    using (var ms = new MemoryStream())
                    {
                        root.Save(ms);
                        AtomicFileService.AtomicWriteEx(path, ms);
                    }
                }
                catch (Exception ex)
                {
                    TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
                }

            });
        }

        /// <summary>
        /// Always writes into ActivePath\Pmts\mod.pmtx, creating the directory and a &lt;Pmt
        /// Name=mod&gt; document when needed. When the OEM directory has the same module file, the
        /// active elements are merged over the OEM document and that merged result is saved as the
        /// active file. For example, OEM A=1,B=2 with active B=5, writing C=7, gives an active file
        /// with A=1,B=5,C=7.
        /// </summary>
        private void InnerWriteParam(string modName, string paramName, object value)
        {
            var doc = new XmlDocument();
            string path = Path.Combine(ActivePath, "Pmts");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string paramSrcFile = Path.Combine(path, modName + ".pmtx");
            try
            {
                if (!File.Exists(paramSrcFile))
                {
                    var pmt = doc.CreateElement("Pmt");
                    pmt.SetAttribute("Name", modName);
                    doc.AppendChild(pmt);

                    var decl = doc.CreateXmlDeclaration("1.0", null, null);
                    doc.InsertBefore(decl, doc.DocumentElement);
                }
                else
                {
                    doc.Load(paramSrcFile);
                }
                var root = doc.SelectSingleNode(@"Pmt");
                // The indexer returns the first child element with that name, so an empty element
                // is added only when the parameter is absent, giving the assignment below a
                // target.
                if (root[paramName] == null)
                {
                    root.AppendChild(doc.CreateElement(paramName));
                }
                var oemParam = Path.Combine(OEMPath, "Pmts", modName + ".pmtx");
                if (File.Exists(oemParam))
                {
                    XmlDocument oemDoc = new XmlDocument();
                    oemDoc.Load(oemParam);
                    var oemRoot = oemDoc.SelectSingleNode(@"Pmt");
                    // Imported nodes belong to oemDoc; a parameter missing from the OEM file is
                    // appended, and an existing one is merged recursively so that OEM-only
                    // sub-elements survive.
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            XmlNode imNode = oemDoc.ImportNode(node, true);
                            if (oemRoot[imNode.Name] == null)
                            {
                                oemRoot.AppendChild(imNode);
                            }
                            else
                            {
                                ReplaceXmlNode(oemRoot[imNode.Name], imNode);
                            }
                        }
                    }
                    // Set after the merge so that the new value overrides both the OEM value and
                    // the previous active value.
                    oemRoot[paramName].InnerText = value.ToString();
                    oemDoc.Save(paramSrcFile);
                }
                else
                {
                    root[paramName].InnerText = value.ToString();
                    doc.Save(paramSrcFile);
                }
            }
            catch (XmlException)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), paramSrcFile), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to write param " + paramName + " to " + paramSrcFile + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Recursively overlays actNode onto oemNode, element by element and matched by name. The
        /// children are copied into a list first because AppendChild moves a node out of actNode,
        /// which would shift the live ChildNodes list mid-loop. A text child replaces oemNode's
        /// whole content with actNode's text.
        /// </summary>
        void ReplaceXmlNode(XmlNode oemNode, XmlNode actNode)
        {
            foreach (XmlNode xn in actNode.ChildNodes.Cast<XmlNode>().ToList())
            {
                if (xn.NodeType == XmlNodeType.Element)
                {
                    if (oemNode[xn.Name] == null)
                    {
                        oemNode.AppendChild(xn);
                    }
                    else
                    {
                        ReplaceXmlNode(oemNode[xn.Name], xn);
                    }
                }
                else
                {
                    oemNode.InnerText = actNode.InnerText;
                }
            }
        }

        /// <summary>
        /// Does nothing here; there is no undo of unsaved edits at this level.
        /// </summary>
        public override void Repeal()
		{
			
		}

		/// <summary>
		/// Clearing the flag cascades to every add-in's IsModified, while setting it does not.
		/// IsModifiedChanged fires only on a real change, with null event args.
		/// </summary>
		public override bool IsModified
		{
			get { return isModified; }
			set
			{
				if (value == isModified)
					return;

				isModified = value;
                if (!isModified)
                {
                    foreach (var item in Addins)
                    {
                        item.IsModified = false;
                    }
                }
                if (IsModifiedChanged != null)
				{
					IsModifiedChanged(this, null);
				}
			}
		}

		/// <summary>
		/// A public delegate field rather than an event; subscribers add themselves with +=, and it
		/// is called from the IsModified setter.
		/// </summary>
		public EventHandler IsModifiedChanged;
		public event EventHandler ReloadData;
		public void RaiseReloadData(object sender,EventArgs e)
		{
			if(ReloadData!=null)
			{
				ReloadData(sender, e);
			}
		}
        
        /// <summary>
        /// 选择配置项时，类别下面的组件
        /// </summary>
        public Dictionary<string, List<BasicAddin>> Category_Addins
		{
            get
            {
				// Builds a new dictionary on every get, holding add-ins with no group, an empty
				// group or the NoSave group, keyed by Category; a null Category would make
				// ToDictionary throw.
				return Addins.Where(p=>p.GroupName==null||p.GroupName==""|| p.GroupName == "NoSave").GroupBy(p=>p.Category).ToDictionary(item=>item.Key,item=>item.ToList());
			}
        }

        /// <summary>
        /// 选择配置项时，组件组下面的组件
        /// </summary>
        public Dictionary<string, List<BasicAddin>> Group_Addins
        {
            get
            {
                // Same grouping as Category_Addins, restricted to add-ins whose GroupName is
                // exactly "1".
                return Addins.Where(p => p.GroupName == "1").GroupBy(p => p.Category).ToDictionary(item => item.Key, item => item.ToList());
            }
        }

        public List<string> RotaryAxisNameList
        {
            get
            {
                return CNC.Instance.RotaryAxisNameList;
            }
        }

        public List<string> ServoAxisNameList
        {
            get
            {
                return CNC.Instance.ServoAxisNameList;
            }
        }

        public Dictionary<string, Axis> RotaryAxisDic
        {
            get
            {
                return CNC.Instance.RotaryAxisDic;
            }
        }
        public Dictionary<string, Axis> ServoAxisDic
        {
            get
            {
                return CNC.Instance.ServoAxisDic;
            }
        }

        /// <summary>
        /// True while the servo axis dictionary holds no more entries than there are servo axis
        /// names.
        /// </summary>
        public bool ServoAxisDicIsEnabled { get => ServoAxisDic.Count <= ServoAxisNameList.Count; }

        public List<Axis> RotaryAxisList
        {
            get { return CNC.Instance.RotaryAxisList; }
        }

        public int RotaryAxisUsedCount
        {
            // Counts only enabled rotary axes; a change notification for it is raised in ReloadCNC
            // only.
            get { return CNC.Instance.RotaryAxisList.Where(p => p.IsAxisEnable).Count(); }
        }

        /// <summary>
        /// Any axis property change marks the model modified. Name changes also set
        /// isAxisNameChanged, so that SaveAxis persists the rotary names, and refresh the port
        /// mapping view.
        /// </summary>
        protected void OnCNCPropertyHandler(Object sender, PropertyChangedEventArgs e)
        {

            IsModified = true;
            if (e is AxisNamePropertyChangedEventArgs)
            {
                isAxisNameChanged = true;
                CNC.Instance.RaiseRotaryAxisNameChanged();
                PortMappingViewModel.Instance.PortMappingsView.Refresh();
            }
        }

        private bool CheckRotaryAxisName()
        {
            // True when no two enabled rotary axes share a Name; disabled axes are ignored. For
            // example, enabled A, enabled A and disabled B gives false, while enabled A, disabled
            // A gives true.
            return RotaryAxisList.Where(l => l.IsAxisEnable).GroupBy(l => l.Name).Where(g => g.Count() > 1).Count() == 0;
        }

        private void SaveAxis()
        {
            // Rotary names are written only after a name edit, and the flag is reset so the next
            // save skips them; the pre-axis list is saved every time.
            if (isAxisNameChanged)
            {
                CNC.Instance.SaveRotaryAxisName();
                isAxisNameChanged = false;
            }
            CNC.Instance.SavePreAxisList();
        }

        /// <summary>
        /// Add-ins marked IsSelfSaveToc write their own entry, NoSave add-ins are left out, and the
        /// rest go to SaveTocFun as name to enabled. Two add-ins with the same Name make
        /// ToDictionary throw, and that exception propagates out of Save.
        /// </summary>
        private void SaveToc()
        {
            //先保存组件插件
            var baaddin = new List<BasicAddin>();
            foreach (var item in Addins)
            {
                if (item.IsSelfSaveToc)
                {
                    item.OnSavingToc();
                    continue;
                }
                if (item.GroupName != null && item.GroupName == "NoSave")
                    continue;
                baaddin.Add(item);
            }
            SaveTocFun(baaddin.ToDictionary(item => item.Name, item => item.IsEnabled));
            //修改DoubleArea，TwoPage为假的时候，对应LUA文件要存储为真
            string luaPath = DefaultPath + @"\..\Bin\MultiTaskManageConfig.lua";
            List<string> luaLines = new List<string>();
            // Encoding.Default is used for both reading and writing, so the file keeps the system
            // code page it was read with.
            foreach (var line in File.ReadLines(luaPath, Encoding.Default))
            {
                var newLine = line;
                if (line.Contains("WorkCoorColumnVisibility"))
                {
                    // Any line containing one of the keys is replaced as a whole. Concatenating a
                    // bool yields "True" or "False", and WorkCoorColumnVisibility receives the
                    // inverse of the double-area flag.
                    newLine = "\t\tWorkCoorColumnVisibility = \"" + !IsDoubleAreaEnabled + "\";";
                }
                if (line.Contains("IsAreaNumberVisibility"))
                {
                    newLine = "\t\tIsAreaNumberVisibility = \"" + IsDoubleAreaEnabled + "\";";
                }
                if (line.Contains("IsDoublePageEnabled"))
                {
                    newLine = "\t\tIsDoublePageEnabled = \"" + IsDoubleAreaEnabled + "\";";
                }
                luaLines.Add(newLine);
            }

            // ReadLines is enumerated to the end before this write, so the file is no longer open
            // for reading when it is overwritten.
            File.WriteAllLines(luaPath, luaLines, Encoding.Default);

            // TocList is re-read from the Tocs.lua just written, because SaveStub, which runs next
            // in Save, filters bindings against it.
            UpdateTocList();
        }

        /// <summary>
        /// Edits only the one add-in's TOC entry. The MultiTaskManageConfig.lua update and the
        /// TocList refresh that the full SaveToc does are not performed.
        /// </summary>
        public void SaveToc(BasicAddin basicAddin)
        {
            var baaddin = new List<BasicAddin>() { basicAddin };
            SaveTocFun(baaddin.ToDictionary(item => item.Name, item => item.IsEnabled));
        }

        /// <summary>
        /// The OEM Tocs.lua is the one edited; when it is absent, the default copy is copied there
        /// first. For example, Drill=true and Saw=false with OEMPath C:\Cfg\OEM\ produce the call
        /// Edit({{'Drill', true}, {'Saw', false}, }, 'C:/Cfg/OEM/Tocs.lua'); Lua accepts the
        /// trailing comma.
        /// </summary>
        public void SaveTocFun(Dictionary<string, bool> saveTocAddins)
        {
            // 先保存组件插件
            string tocPath = OEMPath + "Tocs.lua";
            try
            {
                if (!File.Exists(tocPath))
                {
                    if (File.Exists(DefaultPath + "Tocs.lua"))
                    {
                        if (!Directory.Exists(OEMPath))
                        {
                            Directory.CreateDirectory(OEMPath);
                        }
                        // Path.Combine with a single argument returns it unchanged, so these are
                        // plain concatenated paths.
                        File.Copy(Path.Combine(DefaultPath + "Tocs.lua"), Path.Combine(OEMPath + "Tocs.lua"));
                    }
                    else
                    {
                        // This exception only carries the message to the general catch below,
                        // which logs it; the DAC cleanup after the try still runs.
                        throw new NullReferenceException(tocPath + ", file does not exist.");
                    }
                }
                // The helper chunk defines Edit in the shared Phoenix Lua state, and DoFile then
                // defines Tocs, which Edit reads and rewrites.
                Phoenix.Instance.DoString(FUNCTIONCODE);
                Phoenix.Instance.DoFile(tocPath);
                String callStr = "Edit({";
                foreach (var saveTocAddin in saveTocAddins)
                {
                    callStr += "{'" + EscapeLuaString(saveTocAddin.Key) + "', " + saveTocAddin.Value.ToString().ToLower() + "}, ";
                }
                callStr += "}, '" + EscapeLuaString(tocPath.Replace("\\", "/")) + "')";
                Phoenix.Instance.DoString(callStr);
            }
            catch (LuaException)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), tocPath), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception eror)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to save Tocs.lua:" + eror.Message);
            }

            // The _DAC\Mods.dll and NcStudio.plc.dll files under ActivePath are deleted after
            // every TOC edit. File.Delete does not throw for a missing file, only for a missing
            // directory, and that case is ignored.
            var oldDAC = ActivePath + @"_DAC\Mods.dll";
            var oldDACPLC = ActivePath + @"_DAC\NcStudio.plc.dll";
            try
            {
                File.Delete(oldDAC);
                File.Delete(oldDACPLC);
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                //不会创建ActivePath下的_DAC文件夹
            }
            catch (Exception eror)
            {
                MessageBox.Show($"{oldDAC}\n{oldDACPLC}文件删除失败\n{eror.Message}", "NcConfig", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Escapes text for a single-quoted Lua literal. Backslashes are doubled first, so the
        /// escapes added afterwards are not doubled again; for example a'b becomes a\'b.
        /// </summary>
        private static string EscapeLuaString(string value)
        {
            if (value == null)
                return null;
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Add-ins marked IsSelfSavePort save their own ports. The others push their ports into the
        /// complete mapping list first, since PortMappingViewModel.Save must see those updates
        /// before the port statuses are recomputed.
        /// </summary>
        private void SavePort()
        {
            //先保存组件插件
            var baaddin = new List<BasicAddin>();
            foreach (var item in Addins)
            {
                if (item.IsSelfSavePort)
                {
                    item.OnSavingPort();
                    continue;
                }
                baaddin.Add(item);
            }
            foreach (var item in baaddin)
            {
                item.UpdateToCompletePortMappings(false);
            }
            PortMappingViewModel.Instance.Save();
            //更新状态(通道正在使用中)
            PortMappingManager.Instance.UpdatePortsStatus();
        }

		/// <summary>
		/// Self-saving add-ins write their own view. Every other add-in goes through
		/// UpdateParamViewXml, which loads and saves ParamView.xml once per add-in, adding its
		/// parameters when it is enabled and removing them otherwise.
		/// </summary>
		private void SaveParamView()
		{
            //先保存组件插件
            foreach (var item in Addins)
            {
                if (item.IsSelfSaveParamView)
                {
                    item.OnSavingParamView();
                    continue;
                }
                UpdateParamViewXml(item);
            }          

        }

        public void UpdateParamView()
        {
            SaveParamView();
        }

        /// <summary>
        /// Reads the OEM Tocs.lua, or the default one when the OEM file is absent, into the shared
        /// Lua state, which replaces the global Tocs table. Every string value of each entry, names
        /// and directory strings alike, goes into TocList unless it starts with SpecialDir.
        /// </summary>
        private void UpdateTocList()
        {
            string file = OEMPath + "Tocs.lua";
            if (!File.Exists(file))
            {
                file = DefaultPath + "Tocs.lua";
            }
            if (!File.Exists(file))
            {
                return;
            }
            try
            {
                Phoenix.Instance.DoFile(file);
                var str = Phoenix.Instance.GetTableItemsByPath("Tocs.__TocFiles").Values;
                // The list is replaced before it is filled, so a failure partway leaves it partly
                // filled; a non-string value fails the cast and leads to the message below.
                TocList = new List<string>();
                foreach (var item in str)
                {
                    var tocStrs = ((Dictionary<object, object>)Phoenix.Instance.GetTableItems(item)).Values;
                    foreach (string tocStr in tocStrs)
                    {
                        if (!tocStr.StartsWith("SpecialDir"))
                            TocList.Add(tocStr);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.DamagedImportantFiles"), file), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void GetAddinsEffective()
        {
            UpdateTocList();
            IsCamEnable = TocList.Contains("CamConnect");
            IsDrillEnabled = TocList.Contains("Drill");
            IsSawEnabled = TocList.Contains("Saw");
            IsLoadMaterialEnabled = TocList.Contains("LoadMaterial");
            IsTasksEnabled = TocList.Contains("Tasks");
            IsPressWheelEnabled = TocList.Contains("PressWheel");
            IsPrintLabelEnabled= TocList.Contains("PrintEngine");
            IsDoubleAreaEnabled=TocList.Contains("DoubleArea");
            IsGrab = TocList.Contains("Grab");

            bool IsEnableServoCover = false;
            // Servo cover is taken from the FollowMovement parameters rather than the TOC list,
            // and stays false when the file or the parameter is absent.
            ReadParam("FollowMovement", "IsEnableServoCover", ref IsEnableServoCover);
            IsServoCoverEnabled = IsEnableServoCover;

            //读取所有修改的LUA值后，将是否修改设置为false
            this.IsModified = false;
        }

        /// <summary>
        /// 从一个组件中更新参数清单
        /// </summary>
        /// <param name="basicAddin"></param>
        public void UpdateParamViewXml(BasicAddin basicAddin)
        {
            // An enabled add-in's ParamView list is added and a disabled one's is removed; either
            // way the entries are first cleared by path, so repeated saves do not duplicate them.
            if (basicAddin.IsEnabled)
            {
                UpdateParamViewXml(basicAddin.ParamView, new List<ParamEntity>());
                return;
            }

            UpdateParamViewXml(new List<ParamEntity>(), basicAddin.ParamView);
        }

        /// <summary>
        /// 根据增加和删除两个参数清单更新参数清单
        /// </summary>
        /// <param name="paramToAdd"></param>
        /// <param name="paramToDel"></param>
        public void UpdateParamViewXml(List<ParamEntity> paramToAdd, List<ParamEntity> paramToDel)
        {
            // Works on the OEM ParamView.xml, which is first seeded from
            // ../Data/Parameter/ParamView.xml relative to the base directory when it does not
            // exist yet.
            string path = Path.Combine(OEMPath, "ParamView.xml");
            if (!File.Exists(path))
            {
                string file = Path.Combine(ConfigManager.BaseDirectory, "../Data/Parameter/ParamView.xml");
                if (!File.Exists(file))
                {
                    MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileIsNotExist"), file), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (!Directory.Exists(OEMPath)) { Directory.CreateDirectory(OEMPath); }
                File.Copy(file, path);
            }

            // CommonPara.cfg is optional: when the file is missing, common stays null and common
            // entries are skipped; when it is malformed, the whole update is abandoned.
            var commonPath = Path.Combine(ConfigManager.BaseDirectory, @"../UI/Pages/CommonPara.cfg");
            XElement common = null;
            if (File.Exists(commonPath))
            {
                try
                {
                    common = XElement.Load(commonPath);
                }
                catch (XmlException)
                {
                    MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), commonPath), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            try
            {
                var doc = XElement.Load(path);
                var category = doc.Element("Category");
                if (category == null)
                {
                    MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.ExpiredParameterFile"), path), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // The removal pass runs again for every category, so paths added to the common
                // file during this call are recorded here. Otherwise a later category's removal
                // pass would delete an entry that an earlier category had just added.
                var commonAdded = new HashSet<string>();
                foreach (var cate1 in category.Elements("CategoryOne"))
                {
                    foreach (var cate in cate1.Elements())
                    {
                        var mainNo = cate.Attribute("MainNo")?.Value;
                        // Every parameter in either list is first removed by normalized path, so
                        // adding one replaces it rather than duplicating it. Paths are compared
                        // after stripping leading '#' and "Phoenix.G.", so "#Phoenix.G.X.Y" and
                        // "X.Y" count as equal.
                        foreach (var item in paramToDel.Union(paramToAdd))
                        {
                            var tmpPath = item.Path.TrimStart('#').Replace("Phoenix.G.", "");
                            var readitems = from p in cate.Elements()
                                            where p.Attribute("Path").Value.TrimStart('#').Replace("Phoenix.G.", "") == tmpPath
                                            select p;
                            if (readitems.Count() > 0)
                            {
                                // Remove on a sequence of elements takes a snapshot before
                                // detaching, so removing while the query is live does not break
                                // enumeration.
                                readitems.Remove();
                            }
                            if (common != null && !commonAdded.Contains(tmpPath))
                            {
                                readitems = from p in common.Elements()
                                            where p.Attribute("Path").Value.TrimStart('#').Replace("Phoenix.G.", "") == tmpPath
                                            select p;
                                if (readitems.Count() > 0)
                                {
                                    readitems.Remove();
                                }
                            }
                        }
                        foreach (var item in paramToAdd)
                        {
                            // A parameter is added only to categories whose MainNo attribute
                            // equals its own MainNo. A parameter with no MainNo is logged, once
                            // for each category visited.
                            if (mainNo == item.MainNo && item.MainNo != null)
                            {
                                var tmpPath = item.Path.TrimStart('#').Replace("Phoenix.G.", "");
                                var readitems = from p in cate.Elements()
                                                where p.Attribute("Path").Value.TrimStart('#').Replace("Phoenix.G.", "") == tmpPath
                                                select p;
                                var NewEle = new XElement("Item");
                                if (item.Number != 0)
                                {
                                    NewEle.SetAttributeValue("ID", item.Number);
                                }
                                NewEle.SetAttributeValue("Path", item.Path);
                                if (item.ControllerType != null)
                                {
                                    NewEle.SetAttributeValue("Bus", item.ControllerType);
                                }
                                // The query is evaluated lazily, after the removal pass, so it
                                // finds an element only when an earlier parameter in this call
                                // added the same path; the first one wins.
                                if (readitems.Count() < 1)
                                {
                                    cate.Add(NewEle);
                                }
                                if (item.IsCommon && common != null)
                                {
                                    if ((from p in common.Elements()
                                         where p.Attribute("Path").Value.TrimStart('#').Replace("Phoenix.G.", "") == tmpPath
                                         select p).Count() < 1)
                                    {
                                        // The same NewEle may already sit in the category. LINQ to
                                        // XML clones an element that already has a parent when it
                                        // is added elsewhere, so the category and the common file
                                        // each hold their own copy.
                                        common.Add(NewEle);
                                        commonAdded.Add(tmpPath);
                                    }
                                }
                            }
                            else if (item.MainNo == null)
                            {
                                TaskService.BuildMessageViewCategory.AppendLine(@"ParamMainNumberError");
                            }
                        }
                        // Items are sorted by numeric ID, with a missing or non-numeric ID
                        // counting as 0 and sorting first, and OrderBy keeps ties in their
                        // existing order. The sort runs over a copy of cate because cate's
                        // children are removed before the lazy OrderBy is enumerated.
                        var orderlistEle = new XElement(cate).Elements().OrderBy(x =>
                        {
                            int id = 0;
                            int.TryParse(x.Attribute("ID")?.Value, out id);
                            return id;
                        });
                        cate.Elements().Remove();
                        cate.Add(orderlistEle);

                    }
                }
                doc.Save(path);
                if (common != null)
                {
                    common.Save(commonPath);
                }
            }
            catch (XmlException)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), path), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// 标志指令到组件的反向映射
        /// </summary>
        private Dictionary<string, string> DicStubToAddin
        {
            // Built once, on the first get that sees at least one add-in, and cached even if the
            // add-in list changes later. Each binding string from the add-ins' target and ncprog
            // maps (keys and values) is mapped to the first StubTag it contains, in add-in order;
            // Union removes duplicates, so Add never sees a repeated key.
            get
            {
                if (dicStubToAddin == null)
                {
                    if (Addins.Count == 0)
                        return null;
                    var baseStubTags = new List<string>();
                    var baseStubBindings = new List<string>();
                    foreach (var addin in Addins)
                    {
                        baseStubTags.Add(addin.StubTag);
                        baseStubBindings = baseStubBindings.Union(addin.TargetStubBindings.Keys).ToList();
                        baseStubBindings = baseStubBindings.Union(addin.TargetStubBindings.Values).ToList();
                        baseStubBindings = baseStubBindings.Union(addin.NcprogStubBindings.Keys).ToList();
                        baseStubBindings = baseStubBindings.Union(addin.NcprogStubBindings.Values).ToList();
                    }
                    dicStubToAddin = new Dictionary<string, string>();
                    foreach (var baseStubBinding in baseStubBindings)
                    {
                        foreach (var baseStubTag in baseStubTags)
                        {
                            if (baseStubBinding.Contains(baseStubTag))
                            {
                                dicStubToAddin.Add(baseStubBinding, baseStubTag);
                                break;
                            }
                        }
                    }
                }
                return dicStubToAddin;
            }
        }

        /// <summary>
        /// Default Stub.ncprog and Stub.target lines are parsed into key to value maps, and entries
        /// from the OEM copies override them. Bindings that touch a disabled add-in are then
        /// dropped, and enabled add-ins' own bindings are applied when both sides contain a TOC
        /// name. The results replace the OEM files.
        /// </summary>
        private void SaveStub()
        {
            try
            {
                //组件是否可用
                var dicAddinState = new Dictionary<string, bool>();
                //所有可用组件
                var baseStubTags = new List<string>();
                foreach (var addin in Addins)
                {
                    baseStubTags.Add(addin.StubTag);
                    // Two add-ins with the same StubTag make Add throw, and then the whole stub
                    // save is skipped and only logged.
                    dicAddinState.Add(addin.StubTag, addin.IsEnabled);
                }

                #region Stub.ncprog
                string ncprogSrcPath = DefaultPath + "Stub.ncprog";
                string ncprogDesPath = OEMPath + "Stub.ncprog";

                //取出来Stub.ncprog里面的文件
                var ncprogSrcLines = File.ReadAllLines(ncprogSrcPath).ToList();
                var dicNcprogBindingDefault = new Dictionary<string, string>();
                foreach (var line in ncprogSrcLines)
                {
                    // Captures the first non-space token before '=' and the first after it. A
                    // trailing non-word character such as ';' falls outside the match because of
                    // the final \b, so "A.B = C.D;" gives key A.B and value C.D. A key repeated in
                    // the default file makes Add throw.
                    var match = Regex.Match(line, @"\b(\S+)\s*=\s*(\S+)\b");
                    if (match.Success)
                    {
                        var key = match.Groups[1].Captures[0].Value;
                        var value = match.Groups[2].Captures[0].Value;
                        dicNcprogBindingDefault.Add(key, value);
                    }
                }

                if (File.Exists(ncprogDesPath))
                {
                    var ncprogDesLines = File.ReadAllLines(ncprogDesPath).ToList();
                    foreach (var line in ncprogDesLines)
                    {
                        var match = Regex.Match(line, @"\b(\S+)\s*=\s*(\S+)\b");
                        if (match.Success)
                        {
                            var key = match.Groups[1].Captures[0].Value;
                            var value = match.Groups[2].Captures[0].Value;
                            if (dicNcprogBindingDefault.ContainsKey(key))
                            {
                                dicNcprogBindingDefault[key] = value;
                            }
                            else
                                dicNcprogBindingDefault.Add(key, value);
                        }
                    }
                }
                #endregion

                #region Stub.target
                string targetSrcPath = DefaultPath + "Stub.target";
                string targetDesPath = OEMPath + "Stub.target";

                var targetSrcLines = File.ReadAllLines(targetSrcPath).ToList();
                var dicTargetBindingDefault = new Dictionary<string, string>();
                foreach (var line in targetSrcLines)
                {
                    var match = Regex.Match(line, @"\b(\S+)\s*=\s*(\S+)\b");
                    if (match.Success)
                    {
                        var key = match.Groups[1].Captures[0].Value;
                        var value = match.Groups[2].Captures[0].Value;
                        dicTargetBindingDefault.Add(key, value);
                    }
                }

                if (File.Exists(targetDesPath))
                {
                    var ncprogDesLines = File.ReadAllLines(targetDesPath).ToList();
                    foreach (var line in ncprogDesLines)
                    {
                        var match = Regex.Match(line, @"\b(\S+)\s*=\s*(\S+)\b");
                        if (match.Success)
                        {
                            var key = match.Groups[1].Captures[0].Value;
                            var value = match.Groups[2].Captures[0].Value;
                            if (dicTargetBindingDefault.ContainsKey(key))
                            {
                                dicTargetBindingDefault[key] = value;
                            }
                            else
                                dicTargetBindingDefault.Add(key, value);
                        }
                    }
                }
                #endregion

                var subDic = new Dictionary<string, string>();
                var remobeddList = new List<string>();
                //所有映射
                var baseStubBindings = new List<string>();
                baseStubBindings = baseStubBindings.Union(dicNcprogBindingDefault.Keys).ToList();
                baseStubBindings = baseStubBindings.Union(dicNcprogBindingDefault.Values).ToList();
                baseStubBindings = baseStubBindings.Union(dicTargetBindingDefault.Keys).ToList();
                baseStubBindings = baseStubBindings.Union(dicTargetBindingDefault.Values).ToList();

                foreach (var baseStubBinding in baseStubBindings)
                {
                    // The part before the first dot is matched exactly against the stub tags,
                    // falling back to the first tag contained anywhere in the string. A binding
                    // with no dot makes IndexOf return -1, so Substring throws and the save is
                    // logged and skipped.
                    var saveed = baseStubBinding.Substring(0, baseStubBinding.IndexOf("."));
                    var addin = baseStubTags.Where(it => it == saveed).FirstOrDefault();
                    if (addin != null)
                    {
                        subDic.Add(baseStubBinding, addin);
                    }
                    else
                    {
                        foreach (var baseStubTag in baseStubTags)
                        {
                            if (baseStubBinding.Contains(baseStubTag))
                            {
                                subDic.Add(baseStubBinding, baseStubTag);
                                break;
                            }
                        }
                    }
                }

                foreach (var ncStub in dicNcprogBindingDefault)
                {
                    // A binding is dropped when either its key or its value belongs to a disabled
                    // add-in; keys are collected first because a dictionary cannot be changed
                    // while it is being enumerated.
                    if ((subDic.ContainsKey(ncStub.Key) && !dicAddinState[subDic[ncStub.Key]]) || (subDic.ContainsKey(ncStub.Value) && !dicAddinState[subDic[ncStub.Value]]))
                    {
                        remobeddList.Add(ncStub.Key);
                    }

                }
                foreach (var item in remobeddList)
                {
                    dicNcprogBindingDefault.Remove(item);
                }
                remobeddList.Clear();

                foreach (var ncStub in dicTargetBindingDefault)
                {
                    if ((subDic.ContainsKey(ncStub.Key) && !dicAddinState[subDic[ncStub.Key]]) || (subDic.ContainsKey(ncStub.Value) && !dicAddinState[subDic[ncStub.Value]]))
                    {
                        remobeddList.Add(ncStub.Key);
                    }

                }
                foreach (var item in remobeddList)
                {
                    dicTargetBindingDefault.Remove(item);
                }

                foreach (var addin in Addins)
                {
                    if (!addin.IsEnabled)
                        continue;
                    foreach (var bindingNcprog in addin.NcprogStubBindings)
                    {
                        if (DicStubToAddin.ContainsKey(bindingNcprog.Key) && !dicAddinState[DicStubToAddin[bindingNcprog.Key]])
                            continue;
                        if (DicStubToAddin.ContainsKey(bindingNcprog.Value) && !dicAddinState[DicStubToAddin[bindingNcprog.Value]])
                            continue;
                        // An add-in binding is applied only when both its key and its value
                        // contain some TOC list entry, and it overwrites any default or OEM value
                        // for that key.
                        if (TocList.Any(item => bindingNcprog.Key.Contains(item)) && TocList.Any(item => bindingNcprog.Value.Contains(item)))
                        {
                            dicNcprogBindingDefault[bindingNcprog.Key] = bindingNcprog.Value;
                        }
                    }

                    foreach (var bindingTarget in addin.TargetStubBindings)
                    {
                        if (DicStubToAddin.ContainsKey(bindingTarget.Key) && !dicAddinState[DicStubToAddin[bindingTarget.Key]])
                            continue;
                        if (DicStubToAddin.ContainsKey(bindingTarget.Value) && !dicAddinState[DicStubToAddin[bindingTarget.Value]])
                            continue;
                        if (TocList.Any(item => bindingTarget.Key.Contains(item)) && TocList.Any(item => bindingTarget.Value.Contains(item)))
                        {
                            dicTargetBindingDefault[bindingTarget.Key] = bindingTarget.Value;
                        }
                    }
                }
                // Written as "key = value" lines that replace the whole OEM file, so comments and
                // lines the pattern does not match in either source are not carried over.
                var ncprogLines = new string[dicNcprogBindingDefault.Count()];
                int i = 0;
                foreach (var item in dicNcprogBindingDefault)
                {
                    ncprogLines[i] = item.Key + " = " + item.Value;
                    i += 1;
                }
                File.WriteAllLines(ncprogDesPath, ncprogLines);

                i = 0;
                var targetLines = new string[dicTargetBindingDefault.Count()];
                foreach (var item in dicTargetBindingDefault)
                {
                    targetLines[i] = item.Key + " = " + item.Value;
                    i += 1;
                }
                File.WriteAllLines(targetDesPath, targetLines);
            }
            catch (Exception eror)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Save stub failed: " + eror.Message);
            }
        }

        public bool OnReLoading { get; set; }
        /// <summary>
        /// Rebuilds everything from disk in dependency order: axes first, then component flags and
        /// titles, device configuration, the solution, and controller port mappings, and only then
        /// the add-ins, which read those mappings.
        /// </summary>
        private void OnReloadAddins()
        {
            ReloadCNC();
            var vm = PortMappingViewModel.Instance;
            GetAddinsEffective();
            SetTitle(ConfigName);
            DeviceConfigViewModel.Load();
            DeviceConfigViewModel.CreateTreeItem();
            SD.GetService<NcConfig.ISolutionService>().GeneralSolution();
            PortMappingManager.Instance.UpdateController();
            vm.PortMappings.Clear();
            foreach (var item in PortMappingManager.Instance.GetMappingConfig())
            {
                vm.PortMappings.Add(item);
            }
            PortMappingManager.Instance.UpdatePortsStatus();
            // Queued on the dispatcher, so listeners of MappingLoaded run after this reload has
            // finished rather than in the middle of it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                PortMappingViewModel.Instance.RaiseMappingLoaded(null, null);
            }));

            // Each add-in reloads its data and private mappings, then either saves its ports
            // itself or pushes them into the complete mapping list (true argument), and finally
            // has its dirty flag cleared.
            foreach (var addin in Addins)
            {
                addin.OnLoadData();
                
                addin.UpdatePrivatePortMappings();
                if (addin.IsSelfSavePort)
                {
                    addin.OnSavingPort();
                }
                else
                {
                    addin.UpdateToCompletePortMappings(true);
                }
                
                addin.IsModified = false;
            }
            IsModified = false;
            // IsReloadParam gates whether a reload also rewrites ParamView.xml from the add-ins'
            // current state.
            if (IsReloadParam)
            {
                SaveParamView();
            }
            // The magazine type may have changed on disk, so all five radio options are re-read by
            // their bindings.
            RaisePropertyChanged(() => IsNoMagazine);
            RaisePropertyChanged(() => IsLinerMagazine);
            RaisePropertyChanged(() => IsDiskMagazine);
            RaisePropertyChanged(() => IsServoMagazine);
            RaisePropertyChanged(() => IsCylinder);
            RaisePropertyChanged("PortMappings");
        }

        /// <summary>
        /// Handlers are detached from the current axis objects before LoadData and attached to the
        /// loaded ones afterwards, so an axis object that survives the reload ends up with exactly
        /// one handler. Removing with a new delegate instance works because delegates compare equal
        /// by target and method.
        /// </summary>
        private void ReloadCNC()
        {
            foreach (var keyValuePair in RotaryAxisDic)
            {
                keyValuePair.Value.PropertyChanged -= new PropertyChangedEventHandler(OnCNCPropertyHandler);
            }
            foreach (var keyValuePair in ServoAxisDic)
            {
                keyValuePair.Value.PropertyChanged -= new PropertyChangedEventHandler(OnCNCPropertyHandler);
            }

            CNC.Instance.LoadData();
            RaisePropertyChanged(() => RotaryAxisUsedCount);
            foreach (var keyValuePair in RotaryAxisDic)
            {
                keyValuePair.Value.PropertyChanged += new PropertyChangedEventHandler(OnCNCPropertyHandler);
            }
            foreach (var keyValuePair in ServoAxisDic)
            {
                keyValuePair.Value.PropertyChanged += new PropertyChangedEventHandler(OnCNCPropertyHandler);
            }
        }

        #region 组件有效性部分
        /// <summary>
        /// 组件有效性部分
        /// </summary>
        Dictionary<string, bool> ComponentsValidityDic
        {
            // Loaded once from ComponentsValidity.xml next to this assembly and then cached, even
            // if empty. Only Item elements with a ComponentName and a parseable Valid value are
            // kept. Any failure, including a duplicate name, is swallowed and leaves whatever was
            // read up to that point.
            get
            {
                if (componentsValidityDic != null)
                    return componentsValidityDic;
                componentsValidityDic = new Dictionary<string, bool>();
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\ComponentsValidity.xml";
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    var root = doc["Components"];
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        var item = root.ChildNodes[i];
                        if (item.Name == "Item")
                        {
                            var name = item.Attributes["ComponentName"]?.Value;
                            var valid = item.Attributes["Valid"]?.Value;
                            bool b;
                            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(valid) && bool.TryParse(valid, out b))
                            {
                                componentsValidityDic.Add(name, b);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                return componentsValidityDic;
            }
        }
        /// <summary>
        /// 组件是否有效
        /// </summary>
        /// <param name="addin"></param>
        /// <returns></returns>
        public bool IsComponentsValid(string addin)
        {
            // A component counts as valid unless it is listed with Valid=false; unlisted names and
            // a missing file both return true.
            if (ComponentsValidityDic.ContainsKey(addin) && ComponentsValidityDic[addin] == false)
            {
                return false;
            }
            return true;
        }
        #endregion

        static MachineComponentsViewModel instance;
        bool isSawEnabled;
        bool isDrillEnabled;
        bool isCamEnable;
        bool isLoadMaterialEnabled;
        bool isTasksEnabled;
        bool isDoubleAreaEnabled;
        bool isGrab;
        bool isPressWheelEnabled;
        bool isServoCoverEnabled;
        bool isPrintLabelEnabled;
        bool isModified;
		bool isAxisNameChanged;
        Dictionary<string, string> dicStubToAddin;
        Dictionary<string, bool> componentsValidityDic;
    }
}
