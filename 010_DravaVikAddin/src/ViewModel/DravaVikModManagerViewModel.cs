/*
 * Lets a user edit the custom parameters held in the DravaVik mod file and writes them back
 * together with the files that list them in the parameter view. Loading parses group and path
 * entries out of CustomParamEx.view with a regular expression, merges those groups with
 * DefaultParameterGroup.json, and turns each mod node that has a Param attribute into a grid row.
 * Grid commands add rows, flag rows as deleted and number new ones, while row and property change
 * events set IsModified. CanSaveOverride checks the rows and a merge of them with the mod file;
 * SaveOverride repeats that merge and writes the mod file, ParamView.xml, the string resources,
 * CustomParamEx.view and pmtx removals. The static ModResx dictionary is emptied at the start of
 * each save, because node building and view writing add resource keys to it with Dictionary.Add.
 */
using DravaVik.Addin.Base;
using DravaVik.Addin.Common;
using DravaVik.Addin.Model;
using Machine;
using Newtonsoft.Json;
using NcConfig;
using NcConfig.ConfigHelper;
using NcConfig.ConfigHelper.Toc;
using NLua;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;

namespace DravaVik.Addin.ViewModel
{
    /// <summary>
    /// Hooks into ConfigViewModel through LoadOverride, CanSaveOverride, SaveOverride and Dispose,
    /// and exposes rows, editing state and grid commands for binding.
    /// </summary>
    public class DravaVikModManagerViewModel : ConfigViewModel
    {
        /// <summary>
        /// Built on first read and reused after that. The constructor is public, so an instance
        /// made with new is separate from this one and runs its own LoadOverride.
        /// </summary>
        public static DravaVikModManagerViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DravaVikModManagerViewModel();
                    return instance;
                }
                return instance;
            }
        }

        private static DravaVikModManagerViewModel instance;

        public void DoNothing()
        {
        }
        /// <summary>
        /// Rows bound to the grid. LoadOverride replaces the whole collection, and validation and
        /// saving read every row in it, including rows flagged IsDeleted, which stay in the
        /// collection until the next load.
        /// </summary>
        public ObservableCollection<DravaVikModManagerModel> DravaVikModDataList
        {
            get
            {
                return dravaVikModDataList;
            }
            set
            {
                SetProperty(ref dravaVikModDataList,value,nameof(DravaVikModDataList));
            }
        }
        
        public Visibility VisibilityButton 
        {
            get { return visibilityButton; }
            set { SetProperty(ref visibilityButton, value, nameof(VisibilityButton)); }
        }

        public bool IsEnabledGrid 
        {
            get { return isEnabledGrid; }
            set { SetProperty(ref isEnabledGrid, value, nameof(IsEnabledGrid)); }
        }

        public bool IsReadOnlyDataGrid
        {
            get { return isReadOnlyDataGrid; }
            set { SetProperty(ref isReadOnlyDataGrid, value, nameof(IsReadOnlyDataGrid)); }
        }

        public DravaVikModManagerModel SelectedItem 
        {
            get { return selectedItem; }
            set { SetProperty(ref selectedItem, value, nameof(SelectedItem)); }
        }
        /// <summary>
        /// EditingAttrs is derived from this member, so a change notification for EditingAttrs is
        /// raised only when SetProperty reports that the member really changed.
        /// </summary>
        public DravaVikModManagerModel EditingMember 
        {
            get { return editingMember; }
            set
            {
                if (SetProperty(ref editingMember, value, nameof(EditingMember)))
                {
                    this.OnPropertyChanged(nameof(EditingAttrs));
                }
            }
        }

        /// <summary>
        /// Setting this property to null, or to a property whose IsChanged is true, marks the view
        /// model modified. Assigning the same instance again does nothing, because SetProperty
        /// returns false.
        /// </summary>
        public ModNodeProperty EditingModNodeProperty
        {
            get { return editingModNodeProperty; }
            internal set 
            {
                if (SetProperty(ref editingModNodeProperty, value, nameof(EditingModNodeProperty)))
                {
                    if (value == null || editingModNodeProperty.IsChanged)
                    {
                        IsModified = true;
                    }
                }
            }
        }
        /// <summary>
        /// Null while no row is being edited, so bindings to it show an empty list.
        /// </summary>
        public ObservableCollection<ModNodeProperty> EditingAttrs => EditingMember?.Properties;
        /// <summary>
        /// Each read of a command property builds a new CommandBase, pairing the execute handler
        /// with its can-execute check.
        /// </summary>
        public ICommand AddCommand => new CommandBase
        {
            DoExecute = AddItem,
            DoCanExecute = CanAddItem,
        };
        public ICommand DeleteCommand => new CommandBase
        {
            DoExecute = DeleteItem,
            DoCanExecute = CanDeleteItem,
        };
        public ICommand OnSelectedItemCommand => new CommandBase
        {
            DoExecute = OnSelectedItem,
            DoCanExecute = CanOnSelectedItem,
        };
        public ICommand OnRowEditEndingCommand => new CommandBase
        {
            DoExecute = OnRowEditEndingItem,
            DoCanExecute = CanOnRowEditEndingItem,
        };

        public ICommand CurrentCellChangedCommand => new CommandBase
        {
            DoExecute = OnCurrentCellChanged,
            DoCanExecute = CanOnCurrentCellChanged,
        };
        public ICommand IsSystemParamChangedCommand => new CommandBase
        {
            DoExecute = OnIsSystemParameterChanged,
            DoCanExecute = CanOnIsSystemParameterChanged,
        };

        /// <summary>
        /// Mod file output path under the OEM configuration directory. The mod file is opened from
        /// _defaultDravaVikModPath on both load and save, and only this path is written.
        /// </summary>
        private readonly string _oemDravaVikModPath = Path.Combine(Phoenix.Instance.OEMConfigDir, @"Tocs\DravaVik\DravaVik.mod");
        /// <summary>
        /// CustomParamEx.view is read from this path at load time; SaveCustomParamEx writes its
        /// output under the OEM configuration directory instead.
        /// </summary>
        private readonly string _defaultCustomParamExPath = FileHelper.GetDefaultPath(@"Tocs\DravaVik\CustomParamEx.view");
        private readonly string _defaultDravaVikModPath = FileHelper.GetDefaultPath(@"Tocs\DravaVik\DravaVik.mod");
        /// <summary>
        /// Loaded by SaveParamToOEMXml as the base document; the result is saved to
        /// _oemSystemParamViewPath, not back here.
        /// </summary>
        private readonly string _defaultSystemParamViewPath = FileHelper.GetDefaultPath(@"DefaultConfig\ParamView.xml");
        private readonly string _oemSystemParamViewPath = Path.Combine(Phoenix.Instance.OEMConfigDir, "ParamView.xml");
        /// <summary>
        /// UpdateResxFile reads this resource file and writes it back to the same path.
        /// </summary>
        private readonly string _defaultResxPath = Path.Combine(Phoenix.Instance.BootDir, @"Resources\StringResources.zh-CN.resx");


        /// <summary>
        /// Primary groups with their second-level nodes, set by LoadOverride. New row models
        /// receive this list, and GetCustomParamExInfos uses it to turn plain group names back into
        /// LS expressions.
        /// </summary>
        private List<ParameterGroup> _parameterGroups = new List<ParameterGroup>();
        private IModFileManager _modFileManager = LaserNc.GetService<IModFileManager>();
        private IPmtManager _pmtManager = LaserNc.GetService<IPmtManager>();

        public ObservableCollection<DravaVikModManagerModel> DataList { get; set; } = new ObservableCollection<DravaVikModManagerModel>();


        private ObservableCollection<DravaVikModManagerModel> dravaVikModDataList = new ObservableCollection<DravaVikModManagerModel>();

        public XmlDocument DefaultSystemParam { get; set; } = new XmlDocument();
        public XmlDocument DefaultCustomParam { get; set; } = new XmlDocument();

        /// <summary>
        /// Entries for the parameter view, one per saved system parameter, keyed by Path.
        /// SaveOverride clears this list and refills it before SaveParamToOEMXml writes it out.
        /// </summary>
        public List<ParamEntity> ListCustomParamView { get; set; } = new List<ParamEntity>();
        /// <summary>
        /// Group and path entries from CustomParamEx.view. After load they hold raw LS(...) text;
        /// during save they are rebuilt from the rows with plain group text and converted back by
        /// GetCustomParamExInfos.
        /// </summary>
        public List<CustomParamEx> ListCustomParamEx { get; set; } = new List<CustomParamEx>();
        /// <summary>
        /// Distinct paths from CustomParamEx.view. A row counts as a system parameter when its
        /// GPath equals one of these strings exactly.
        /// </summary>
        public List<string> ListSystemParameter { get; set; } = new List<string>();
        public List<string> BoolComBoxValue { get; set; } = new List<string> { "False", "True" };

        private bool isEnabledGrid = true;
        /// <summary>
        /// Display names for the four data types offered in the grid; ShowModNodeProperties handles
        /// exactly these four and throws for any other value.
        /// </summary>
        public Dictionary<DataType, string> DicComBoxDataType { get; set; } = new Dictionary<DataType, string>
        {
            { DataType.Boolean, Localizer.LS("DravaVik.Addin.Boolean","布尔值")},
            { DataType.Double, Localizer.LS("DravaVik.Addin.Double","实数")},
            { DataType.Int,  Localizer.LS("DravaVik.Addin.Int","整数")},
            { DataType.String, Localizer.LS("DravaVik.Addin.String","字符串")}
        };
        private Visibility visibilityButton;
        private bool isReadOnlyDataGrid;
        private DravaVikModManagerModel selectedItem;
        private DravaVikModManagerModel editingMember;
        private ModNodeProperty editingModNodeProperty;

        public Lua Lua { get; set; } = new Lua();

        public DravaVikModManagerViewModel()
        {
            LoadOverride ();
        }

        /// <summary>
        /// The order matters: _parameterGroups and ListSystemParameter must be filled before rows
        /// are built, because GetDravaVikModManagerModel hands the groups to each model and reads
        /// ListSystemParameter to set IsSystemParameter.
        /// </summary>
        protected override void LoadOverride()
        {
            ListCustomParamEx = GetGetCustomParamExInfos(out var pGroup);

            _parameterGroups = pGroup;

            ListSystemParameter = ListCustomParamEx.Select(x => x.Path).Distinct().ToList();

            DravaVikModDataList = GetDravaVikModDataList(_modFileManager.Open(_defaultDravaVikModPath));
        }

        /// <summary>
        /// Reads CustomParamEx.view with Encoding.Default and collects one entry per PrimaryGroup,
        /// SecondGroup and Path triple that appears in that order. Each group value keeps the whole
        /// LS(...) call; for example PrimaryGroup = LS("K.A", "a"), SecondGroup = LS("K.B", "b"),
        /// Path = "#X.Y" gives PrimaryGroup LS("K.A", "a"), SecondGroup LS("K.B", "b") and Path
        /// #X.Y. The groups built along the way are then merged into those from the JSON file.
        /// </summary>
        private List<CustomParamEx> GetGetCustomParamExInfos(out List<ParameterGroup> parameterGroup)
        {
            var list = new List<CustomParamEx>();
            parameterGroup = new List<ParameterGroup>();


            var text = File.ReadAllText(_defaultCustomParamExPath, Encoding.Default);

            var stringBuilder = new StringBuilder();
            // The three fragments are joined into one pattern, so an entry only matches when its
            // keys follow this order. LS keys may contain only letters, digits, underscores and
            // dots, and Path may also contain #.
            stringBuilder.Append(@"\s*?PrimaryGroup\s*?=\s*?(?<PrimaryGroup>LS\(\s*?\""([_.a-zA-Z0-9]+?)\""\s*?,\s*?\""[\s\S]*?\""\)\s*?)\s*?,");
            stringBuilder.Append(@"\s*?SecondGroup\s*?=\s*?(?<SecondGroup>LS\(\s*?\""([_.a-zA-Z0-9]+?)\""\s*?,\s*?\""[\s\S]*?\""\s*?\))\s*?,");
            stringBuilder.Append(@"\s*?Path\s*?=\s*?\""(?<Path>[#._a-zA-Z0-9]+?)\s*?\"",*?");

            // Text that does not fit the pattern yields no match and is skipped without a message.
            foreach (Match item in Regex.Matches(text, stringBuilder.ToString()))
            {
                if (item.Success)
                {
                    var customParamEx = new CustomParamEx()
                    {
                        PrimaryGroup = item.Groups["PrimaryGroup"].Value,
                        SecondGroup = item.Groups["SecondGroup"].Value,

                        Path = item.Groups["Path"].Value
                    };

                    SetParameterGroups(parameterGroup, customParamEx);
                    list.Add(customParamEx);
                }
            }
            // Default group tree read from the install directory. A missing or malformed file
            // throws here, during construction.
            var pmt = JsonConvert.DeserializeObject<List<ParameterGroup>>(File.ReadAllText(Path.Combine(Phoenix.Instance.InstallDir, @"NcConfig\AddIns\NcConfig\DravaVik\DefaultParameterGroup.json")));

            GetUnion(ref parameterGroup, pmt);
            return list;
        }

        /// <summary>
        /// Merges the groups found in the view file into lstGroup, the JSON defaults, and hands
        /// lstGroup back through the ref parameter. Names are compared as raw strings, not resolved
        /// text. For example, with JSON [A{a1}] and file groups [A{a1,a2}, B{b1}], a2 is appended
        /// under A and B is added at the end, giving [A{a1,a2}, B{b1}].
        /// </summary>
        private static void GetUnion(ref List<ParameterGroup> parameterGroup, List<ParameterGroup> lstGroup)
        {
            foreach (var group in parameterGroup)
            {
                var indexP = lstGroup.FindIndex(x => x.Name.Equals(group.Name));
                if (indexP != -1)
                {
                    foreach (var item in group.Nodes
                                 .Select(groupNode => new { groupNode, indexS = lstGroup[indexP].Nodes.FindIndex(x => x.Name.Equals(groupNode.Name)) })
                                 .Where(d => d.indexS == -1)
                                 .Select(d => d.groupNode))
                    {
                        lstGroup[indexP].Nodes.Add(item);
                    }

                    continue;
                }
                lstGroup.Add(group);
            }
            parameterGroup = lstGroup;
        }

        /// <summary>
        /// Adds one entry's groups to the tree, comparing resolved text. A matching second-level
        /// group takes the entry's LS expression as its new Name, so the last entry seen for a
        /// group decides which expression is kept. An unknown second-level group is appended under
        /// its primary, and an unknown primary is added with this one second-level group.
        /// </summary>
        private void SetParameterGroups(List<ParameterGroup> parameterGroup, CustomParamEx customParamEx)
        {
            var indexP = parameterGroup.FindIndex(x => x.Name.ResolveLS().Equals(customParamEx.PrimaryGroup.ResolveLS()));
            if (indexP != -1)
            {
                var lstSecondGroup = parameterGroup[indexP].Nodes ?? new List<ParameterGroup>();

                var indexS = lstSecondGroup.FindIndex(x => x.Name.ResolveLS().Equals(customParamEx.SecondGroup.ResolveLS()));

                if (indexS != -1)
                {
                    lstSecondGroup[indexS].Name = customParamEx.SecondGroup;
                    return;
                }

                lstSecondGroup.Add(new ParameterGroup { Name = customParamEx.SecondGroup });
                return;
            }
            parameterGroup.Add(new ParameterGroup { Name = customParamEx.PrimaryGroup, Nodes = new List<ParameterGroup> { new ParameterGroup { Name = customParamEx.SecondGroup } } });
        }

        /// <summary>
        /// Only nodes that have a Param attribute become rows, and Index counts just those rows,
        /// starting at 1. Param and ID are marked for saving on every loaded row, so CreateModNode
        /// writes them back even when a row does not show them.
        /// </summary>
        private ObservableCollection<DravaVikModManagerModel> GetDravaVikModDataList(ModFile modDravaVikMod)
        {
            var list = new ObservableCollection<DravaVikModManagerModel>();
            int index = 1;
            foreach (var node in modDravaVikMod.Nodes(TocsName.DravaVik))
            {
                if (node.Value.Attrs.ContainsKey("Param"))
                {
                    var dravaVikModModel = GetDravaVikModManagerModel(node, index);
                    dravaVikModModel.Properties.ForEach(x =>
                    {
                        if (x.PropertyName.Equals("Param"))
                        {
                            x.IsSave = true;
                        }

                        if (x.PropertyName.Equals("ID"))
                        {
                            x.IsSave = true;
                        }
                    });
                    dravaVikModModel.IsInit = false;
                    list.Add(dravaVikModModel);
                    index++;
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a row model from one mod node. Enum.Parse throws when the node's Type is not a
        /// DataType name. isNeedDoShow is false when SetDravaVikModData builds models only for
        /// comparison; the display and check-mode setup is then skipped.
        /// </summary>
        private  DravaVikModManagerModel GetDravaVikModManagerModel(KeyValuePair<string, ModNode> node,int index, bool isNeedDoShow = true)
        {
            var dataType = (DataType)Enum.Parse(typeof(DataType), node.Value.Type);

            // GPath is "#" followed by TocsName.DravaVik, a dot and the node name; LogicalAddress
            // is that path after RemoveGPathPrefix with the leading TocsName.DravaVik plus dot
            // removed.
            var gPath = $"#{TocsName.DravaVik}." + node.Value.Name;

            DravaVikModManagerModel dravaVikIoMapModel = new DravaVikModManagerModel();

            // A node with no attributes keeps the parameterless model and gets no change handler.
            // Removing the handler before adding it keeps a single subscription.
            if (node.Value.Attrs.Count != 0)
            {
                dravaVikIoMapModel = new DravaVikModManagerModel(_parameterGroups);

                dravaVikIoMapModel.EditingItemIsChanged -= OnEditingItemIsChanged;
                dravaVikIoMapModel.EditingItemIsChanged += OnEditingItemIsChanged;
            }

            dravaVikIoMapModel.Index = index;
            dravaVikIoMapModel.Name = node.Value.Attrs.ContainsKey("Name") ? node.Value.Attrs["Name"].ResolveLS().Trim() : string.Empty;
            dravaVikIoMapModel.GPath = gPath;
            dravaVikIoMapModel.LogicalAddress = GPathHelper.RemoveGPathPrefix(gPath).Replace($"{TocsName.DravaVik}.", "");
            dravaVikIoMapModel.DataType = dataType;
            dravaVikIoMapModel.IsSystemParameter = ListSystemParameter.Any(x => x.Equals(gPath));
            dravaVikIoMapModel.IsChanged = false;

            // With no properties there is nothing to show or check, so only the default value is
            // copied.
            if (dravaVikIoMapModel.Properties == null || dravaVikIoMapModel.Properties.Count == 0)
            {
                dravaVikIoMapModel.DefaultValue = node.Value.Value;
                return dravaVikIoMapModel;
            }

            SetParameterGroup(dravaVikIoMapModel);

            foreach (var attr in dravaVikIoMapModel.Properties)
            {
                attr.EditingItemIsChanged -= OnEditingItemIsChanged;
                attr.EditingItemIsChanged += OnEditingItemIsChanged;
                // Attributes missing on the node are not saved, except GUID, which gets a fresh
                // random value. A node stored without a GUID therefore gets a new one on every
                // read, and SetDravaVikModData cannot match it by GUID; it falls back to
                // LogicalAddress.
                if (!node.Value.Attrs.ContainsKey(attr.PropertyName))
                {
                    if (attr.PropertyName.Equals("GUID"))
                    {
                        attr.PropertyDescription = Guid.NewGuid().ToString();
                        continue;
                    }

                    attr.IsSave = false;
                    continue;
                }

                attr.IsSave = true;
                switch (attr.PropertyName)
                {
                    // The file stores the digit count behind "%f"; for example "%f3" becomes "3"
                    // here, and CreateModNode adds the prefix again.
                    case "Format":
                        attr.PropertyDescription = node.Value.Attrs[attr.PropertyName].Replace("%f", "");
                        break;
                    // The raw text is kept for display, but ID only changes when the text parses
                    // as an int; otherwise ID keeps the model's starting value.
                    case "ID":
                        attr.PropertyDescription = node.Value.Attrs[attr.PropertyName];
                        if (int.TryParse(node.Value.Attrs[attr.PropertyName], out int id))
                        {
                            attr.ID = id;
                        }
                        break;
                    default:
                        attr.PropertyDescription = node.Value.Attrs[attr.PropertyName].ResolveLS();
                        break;
                }
                
            }

            if (isNeedDoShow)
            {
                dravaVikIoMapModel.Properties = ShowModNodeProperties(dravaVikIoMapModel);
            }

            // Without a Check attribute the check mode chosen by ShowModNodeProperties stays in
            // place.
            if (!node.Value.Attrs.ContainsKey("Check"))
            {
                dravaVikIoMapModel.DefaultValue = node.Value.Value;
                return dravaVikIoMapModel;
            }

            var dravaVikModManagerModel = GetRangeByAttrCheck(node.Value.Attrs["Check"],dravaVikIoMapModel);
            dravaVikModManagerModel.DefaultValue = node.Value.Value;
            return dravaVikModManagerModel;

        }

        /// <summary>
        /// System parameters show both group properties, filled with the resolved text of the
        /// CustomParamEx entry whose Path equals the row's GPath; when there is no such entry the
        /// text becomes null. Other rows hide both properties and stop saving them.
        /// </summary>
        private void SetParameterGroup(DravaVikModManagerModel model)
        {
            if (model.IsSystemParameter)
            {
                var customParam = ListCustomParamEx.Find(x => x.Path.Equals(model.GPath));

                var propertyFirst = model.Properties.FirstOrDefault(x => x.PropertyName.Equals("PrimaryGroup"));
                if(propertyFirst != null)
                {
                    propertyFirst.IsShow = Visibility.Visible;
                    propertyFirst.PropertyDescription = customParam?.PrimaryGroup.ResolveLS();
                }

                var propertySecond = model.Properties.FirstOrDefault(x => x.PropertyName.Equals("SecondGroup"));
                if(propertySecond != null)
                {
                    propertySecond.IsShow = Visibility.Visible;
                    propertySecond.PropertyDescription = customParam?.SecondGroup.ResolveLS();
                }
            }
            else
            {
                SetPropertyInfo(model.Properties, "PrimaryGroup", false, false);
                SetPropertyInfo(model.Properties, "SecondGroup", false, false);
            }
        }

        /// <summary>
        /// The data type decides which check modes can be chosen and whether Unit and Format are
        /// shown and saved: Boolean and String allow only Function and hide both; Int allows all
        /// three modes and keeps Unit only; Double allows Range and Function and keeps both. The
        /// return value is a new collection holding the same property objects.
        /// </summary>
        private ObservableCollection<ModNodeProperty> ShowModNodeProperties(DravaVikModManagerModel model)
        {
            switch (model.DataType)
            {
                case DataType.Boolean:
                    model.CheckMode = CheckMode.Function;
                    model.IsEnabledCheckModeRange = false;
                    model.IsEnabledCheckModeEnum = false;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit", false, false);
                    SetPropertyInfo(model.Properties, "Format", false, false);
                    break;

                case DataType.String:
                    model.CheckMode = CheckMode.Function;
                    model.IsEnabledCheckModeRange = false;
                    model.IsEnabledCheckModeEnum = false;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit", false, false);
                    SetPropertyInfo(model.Properties, "Format", false, false);
                    break;

                case DataType.Int:
                    model.CheckMode = CheckMode.Range;
                    model.IsEnabledCheckModeRange = true;
                    model.IsEnabledCheckModeEnum = true;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit", true, true);
                    SetPropertyInfo(model.Properties, "Format", false, false);
                    break;

                case DataType.Double:
                    model.CheckMode = CheckMode.Range;
                    model.IsEnabledCheckModeRange = true;
                    model.IsEnabledCheckModeEnum = false;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit", true, true);
                    SetPropertyInfo(model.Properties, "Format", true, true);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(model.DataType), model.DataType, null);
            }

            return new ObservableCollection<ModNodeProperty>(model.Properties);
        }

        /// <summary>
        /// Changes only the first property with the given name; nothing happens when the list is
        /// null or has no such property.
        /// </summary>
        private void SetPropertyInfo(ObservableCollection<ModNodeProperty> properties, string propertyName, bool isShow, bool isSave)
        {
            if (properties == null)
            {
                return;
            }

            var indexChecked = properties.ToList().FindIndex(x => x.PropertyName.Equals(propertyName));

            if (indexChecked == -1)
            {
                return;
            }

            properties[indexChecked].IsShow = isShow ? Visibility.Visible : Visibility.Collapsed;
            properties[indexChecked].IsSave = isSave;
        }

        /// <summary>
        /// Reads a node's Check attribute into the LE, GE, Func or Avail property and returns the
        /// same model it was given. Range is tried first, then function, then the value list. For
        /// example "{LE = 10,GE = 0}" sets LE to "10" and GE to "0" with Range mode, and "{-1,0,1}"
        /// sets Avail to "-1,0,1" with Enum mode.
        /// </summary>
        private DravaVikModManagerModel GetRangeByAttrCheck(string input,DravaVikModManagerModel model)
        {
            // An empty or whitespace Check is shown as an empty function with Function mode, if
            // the model has a Func property.
            if (string.IsNullOrWhiteSpace(input))
            {
                var modNodeProperty = model.Properties.FirstOrDefault(x => x.PropertyName == "Func");
                if(modNodeProperty != null)
                {
                    modNodeProperty.PropertyDescription = input;
                    modNodeProperty.IsShow = Visibility.Visible;
                    model.CheckMode = CheckMode.Function;
                }

                return model;
            }

            var regexRange = new Regex(@"\s*?LE\s*?=\s*?(?<LE>-?[.0-9]+?)\s*?,\s*?GE\s*?=\s*?(?<GE>-?[.0-9]+)\s*?");
            var regexEnum = new Regex(@"(?<Avail>^(\s*?-?[-0-9]\s*?,?)+)");
            var regexFunc= new Regex(@"(?<Func>^\s*?function[\w.\s\S]+end\s*$)");

            var rangeMatch = regexRange.Match(input);
            // The braces are stripped first, because CreateModNode writes the value list as
            // "{...}".
            var matchEnum = regexEnum.Match(input.TrimStart('{').TrimEnd('}'));
            var matchFunc = regexFunc.Match(input);
            // When no pattern matches, the Check text is not shown and the mode set by
            // ShowModNodeProperties stays.
            if (!rangeMatch.Success && !matchEnum.Success && !matchFunc.Success)
            {
                return model;
            }

            if (rangeMatch.Success)
            {
                var le = model.Properties.FirstOrDefault(x => x.PropertyName == "LE");
                if (le != null)
                {
                    le.PropertyDescription = rangeMatch.Groups["LE"].Value.Trim();
                    le.IsShow = Visibility.Visible;
                    model.CheckMode = CheckMode.Range;
                }
                var ge = model.Properties.FirstOrDefault(x => x.PropertyName == "GE");
                if (ge != null)
                {
                    ge.PropertyDescription = rangeMatch.Groups["GE"].Value.Trim();
                    ge.IsShow = Visibility.Visible;
                    model.CheckMode = CheckMode.Range;

                }
            }
            else if (matchFunc.Success)
            {
                var func = model.Properties.FirstOrDefault(x => x.PropertyName == "Func");
                if (func != null)
                {
                    func.PropertyDescription = matchFunc.Groups["Func"].Value.Trim();
                    func.IsShow = Visibility.Visible;
                    model.CheckMode = CheckMode.Function;
                }
            }
            else if (matchEnum.Success)
            {
                var avail = model.Properties.FirstOrDefault(x => x.PropertyName == "Avail");
                if (avail != null)
                {
                    avail.PropertyDescription = matchEnum.Groups["Avail"].Value.Trim();
                    avail.IsShow = Visibility.Visible;
                    model.CheckMode = CheckMode.Enum;
                }
            }

            return model;
        }

        private bool CanAddItem(object arg)
        {
            return true;
        }

        /// <summary>
        /// New rows start with Index -1 and the name NewParam; OnCurrentCellChanged or a later
        /// AddItem gives them a real Index once they have an address. Each row keeps its own GUID
        /// for matching against the file on save.
        /// </summary>
        private void AddItem(object obj)
        {
            // Before adding, a pending new row that already has an address or is deleted gets its
            // next free Index, unless it still has the default name.
            var initModel = DravaVikModDataList.ToList().FindIndex(x => x.Index == -1 && (!string.IsNullOrWhiteSpace(x.LogicalAddress) || x.IsDeleted));

            if (initModel != -1 && DravaVikModDataList[initModel].LogicalAddress != "NewParam")
            {
                DravaVikModDataList[initModel].Index = DravaVikModDataList.Max(x => x.Index) + 1;
            }

            // String is the default type, so ShowModNodeProperties below sets Function mode and
            // hides Unit and Format.
            var model = new DravaVikModManagerModel(_parameterGroups)
            {
                IsChanged = false,
                Index = -1,
                IsDeleted = false,
                IsShow = Visibility.Visible,
                Name = "NewParam",
                GPath = "",
                LogicalAddress = "NewParam",
                DataType = DataType.String,
                DefaultValue = "",
                IsSystemParameter = false,
            };

            foreach (var attr in model.Properties)
            {
                attr.EditingItemIsChanged -= OnEditingItemIsChanged;
                attr.EditingItemIsChanged += OnEditingItemIsChanged;

                if (attr.PropertyName.Equals("GUID"))
                {
                    attr.PropertyDescription = Guid.NewGuid().ToString();
                }

                // Every new row gets Param set to "Control" and saved, so GetDravaVikModDataList
                // lists it again on the next load.
                if (attr.PropertyName.Equals("Param"))
                {
                    attr.PropertyDescription = "Control";
                    attr.IsSave = true;
                }

                if (attr.PropertyName.Equals("ID"))
                {
                    // The search starts at 91000 and steps up until no row, deleted ones included,
                    // has that ID at position 2 of its Properties. For example, with IDs 91000 and
                    // 91001 already taken, the new row gets 91002. Each row must have at least
                    // three properties, since Properties[2] is read.
                    var initValue = 91000;

                    while (DravaVikModDataList.Any(x => x.Properties[2].ID == initValue))
                    {
                        if (++initValue > 99999)
                        {
                            MessageBox.Show(LS("DravaVik.Addin.ExhaustedParamID", "无可用参数ID！"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            // Returning here leaves the model out of DravaVikModDataList, so a
                            // new row is only added when a free ID exists in 91000..99999.
                            return;
                        }
                    }

                    attr.ID = initValue;
                    attr.PropertyDescription = initValue.ToString();
                    attr.IsSave = true;
                }
            }

            // Done after the loop, so the String type rules also apply to the properties that were
            // just filled in.
            model.Properties = ShowModNodeProperties(model);
            model.EditingItemIsChanged -= OnEditingItemIsChanged;
            model.EditingItemIsChanged += OnEditingItemIsChanged;
            model.IsInit = false;
            DravaVikModDataList.Add(model);
        }

        /// <summary>
        /// Enabled by SelectedItem, while DeleteItem acts on the command parameter.
        /// </summary>
        private bool CanDeleteItem(object arg)
        {
            if (SelectedItem != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deleting only sets IsDeleted, so the row stays in the list; saving then leaves it out of
        /// the mod file and drops its view and pmtx entries. The edit panel is cleared.
        /// </summary>
        private void DeleteItem(object obj)
        {
            if (!(obj is DravaVikModManagerModel model))
            {
                return;
            }

            var index = DravaVikModDataList.ToList().FindIndex(x => ReferenceEquals(x, model));
            if (index != -1)
            {
                DravaVikModDataList[index].IsDeleted = true;
                EditingMember = null;
                return;
            }

            // When the model is not in the list, it is only given the next free Index and is
            // not flagged.
            model.Index = DravaVikModDataList.Max(x => x.Index) + 1;
        }

        private bool CanOnSelectedItem(object arg)
        {
            return true;
        }

        /// <summary>
        /// Any parameter that is not a row clears the edit panel.
        /// </summary>
        private void OnSelectedItem(object obj)
        {
            if (obj is DravaVikModManagerModel dravaVikModManagerModel)
            {
                EditingMember = dravaVikModManagerModel;
            }
            else
            {
                EditingMember = null;
            }
        }

        private bool CanOnRowEditEndingItem(object arg)
        {
            return true;
        }

        private void OnRowEditEndingItem(object obj)
        {
        }

        private bool CanOnCurrentCellChanged(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gives a pending row the next Index once its address is filled in; for example, with a
        /// highest Index of 7 the row gets 8. Rows that already have an Index are left alone.
        /// </summary>
        private void OnCurrentCellChanged(object obj)
        {
            if (!(obj is DravaVikModManagerModel dravaVikModManagerModel))
            {
                return;
            }

            if (dravaVikModManagerModel.Index == -1 && !string.IsNullOrWhiteSpace(dravaVikModManagerModel.LogicalAddress))
            {
                dravaVikModManagerModel.Index = DravaVikModDataList.Max(x => x.Index) + 1;
            }
        }

        private bool CanOnIsSystemParameterChanged(object arg)
        {
            return true;
        }

        /// <summary>
        /// The row comes from the radio button's DataContext; the cast throws if that context is
        /// not a row model. Only the visibility of PrimaryGroup, SecondGroup and ID changes here;
        /// their IsSave flags stay as they are.
        /// </summary>
        private void OnIsSystemParameterChanged(object obj)
        {
            if (!(obj is RadioButton radioButton))
            {
                return;
            }

            var dravaVikModManagerModel = (DravaVikModManagerModel)radioButton.DataContext;

            if (dravaVikModManagerModel.IsSystemParameter)
            {
                dravaVikModManagerModel.Properties.Where(x =>
                        x.PropertyName.Equals("PrimaryGroup") ||
                        x.PropertyName.Equals("SecondGroup") ||
                        x.PropertyName.Equals("ID"))
                    .ForEach(x => x.IsShow = Visibility.Visible);

                return;

            }

            dravaVikModManagerModel.Properties.Where(x =>
                    x.PropertyName.Equals("PrimaryGroup") ||
                    x.PropertyName.Equals("SecondGroup") ||
                    x.PropertyName.Equals("ID"))
                .ForEach(x => x.IsShow = Visibility.Collapsed);
        }

        /// <summary>
        /// The checks run in this order: row rules, non-empty groups, then checks on the rows
        /// merged with the nodes already in the mod file, and last the base class. Building the
        /// merged data also writes each row's ID text and IsDefaultValueUnStandard flag, so this
        /// check changes row state.
        /// </summary>
        protected override bool CanSaveOverride()
        {
            if (!CheckCustomModData())
            {
                return false;
            }

            if (!CheckGroupEmpty())
            {
                return false;
            }

            var modDravaVikMod = _modFileManager.Open(_defaultDravaVikModPath);

            var data = SetDravaVikModData(modDravaVikMod, out _);
            if (data == null)
            {
                return true;
            }

            // Lists every failing parameter's GPath in one message, joined with "、" and with the
            // trailing separator trimmed.
            if (data.Any(x => x.IsDefaultValueUnStandard && !x.IsDeleted))
            {
                var paramsGPath = new StringBuilder();
                foreach (var item in data.Where(x => x.IsDefaultValueUnStandard && !x.IsDeleted))
                {
                    paramsGPath.Append($"{GPathHelper.Format(item.GPath, "#")}、");
                }
                MessageBox.Show($"{string.Format(LS("DravaVik.Addin.ParamSettingUnStandard", "({0})默认值不符合规范！请注意对应的数据类型，以及校验范围"), paramsGPath.ToString().TrimEnd('、'))}", "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // Repeats the duplicate-address check on the merged data, which also holds file nodes
            // without a Param attribute; those never appear in the grid but can still clash with a
            // row.
            if (data.Where(x => !x.IsDeleted).GroupBy(x => x.LogicalAddress).Any(gx => gx.Count() > 1))
            {
                MessageBox.Show(LS("DravaVik.Addin.ExistsSameGPathInDravaVikModFile", "参数扩展与端口扩展中存在相同的寻址！"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // IDs must be unique only among system parameters that are not deleted; other rows may
            // share an ID.
            if (data.Where(x => x.IsSystemParameter && !x.IsDeleted).GroupBy(x => x.Properties[2].ID).Any(gx => gx.Count() > 1))
            {
                MessageBox.Show(LS("DravaVik.Addin.ExistsSameIDInDravaVikModFile", "参数扩展中存在相同的ID！"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            if (!base.CanSaveOverride())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks rows that are not deleted: address not empty, addresses unique, name and address
        /// flags clear, then Format, LE, GE and Avail rules. It stops at the first failure with a
        /// message. Format text that is not an integer passes; an integer must lie in 0..15. Empty
        /// LE or GE text fails double.TryParse and stops the save.
        /// </summary>
        private bool CheckCustomModData()
        {
            if (DravaVikModDataList.Any(x => !x.IsDeleted && string.IsNullOrWhiteSpace(x.LogicalAddress)))
            {
                MessageBox.Show(LS("DravaVik.Addin.GPathCanNotBeEmpty", "寻址不能为空！"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            if (DravaVikModDataList.Where(x => !x.IsDeleted).GroupBy(x => x.LogicalAddress).Any(gx => gx.Count() > 1))
            {
                MessageBox.Show(LS("DravaVik.Addin.ExistsSameGPath", "存在相同的寻址！"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            if (DravaVikModDataList.Any(x => !x.IsDeleted && x.IsNameUnStandard))
            {
                var dravaVikIoMapUnStandardModels = DravaVikModDataList.Where(x =>  x.IsNameUnStandard);
                var msg = LS("DravaVik.Addin.NameCannotBeEmpty", "名称不能为空");
                ShowMessage(dravaVikIoMapUnStandardModels, msg);
                return false;
            }

            if (DravaVikModDataList.Any(x => !x.IsDeleted && x.IsLogicalAddressUnStandard))
            {
                var dravaVikIoMapUnStandardModels = DravaVikModDataList.Where(x => x.IsLogicalAddressUnStandard);
                var msg = Localizer.LS("DravaVik.Addin.LogicalAddressOutOfSpecification", "寻址仅能包含数字、字母、下划线，且必须以字母开头");
                ShowMessage(dravaVikIoMapUnStandardModels, msg);
                return false;
            }

            foreach (var item in DravaVikModDataList.Where(x => !x.IsDeleted))
            {
                foreach (var attr in item.Properties)
                {
                    switch (attr.PropertyName)
                    {
                        case "Format":
                            if (string.IsNullOrWhiteSpace(attr.PropertyDescription))
                            {
                                break;
                            }

                            if (int.TryParse(attr.PropertyDescription, out int formatValue))
                            {
                                if (formatValue > 15 || formatValue < 0)
                                {
                                    var msg = Localizer.LS("DravaVik.Addin.FormatOutRange", "小数位必须在 0 和 15 之间。");
                                    MessageBox.Show("(" + item.GPath + ")" + msg, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    return false;
                                }
                            }
                            break;

                        case "LE":
                        case "GE":
                            if (!double.TryParse(attr.PropertyDescription, out _))
                            {
                                var msg = Localizer.LS("DravaVik.Addin.CheckValueNotDouble", "参数区间范围输入只能为双精度浮点数。");
                                MessageBox.Show("(" + item.GPath + ")" + msg, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return false;
                            }
                            break;
                        case "Avail":
                            // Accepts digits separated by single commas, each optionally negative,
                            // with space allowed only at the ends; "-1,0,1,5" passes, while "1, 2"
                            // and an empty text fail.
                            var regexEnum = new Regex(@"(?<Avail>^(\s*?-?[0-9](,?-?[0-9])*?\s*?)$)");
                            var matchEnum = regexEnum.Match(attr.PropertyDescription);
                            if (!matchEnum.Success)
                            {
                                var msg = Localizer.LS("DravaVik.Addin.AvailableValuesIsUnStandard", "可用值不合规范，可参考格式 -1,0,1,5 ");
                                MessageBox.Show("(" + item.GPath + ")" + msg, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return false;
                            }
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shows one message naming each model's GPath formatted with "#", joined with "、".
        /// </summary>
        private void ShowMessage(IEnumerable<DravaVikModModel> models,string msg)
        {
            var paramsGPath = new StringBuilder();
            foreach (var item in models)
            {
                paramsGPath.Append($"{GPathHelper.Format(item.GPath, "#")}、");
            }
            MessageBox.Show("(" + paramsGPath.ToString().TrimEnd('、') + ")" + msg, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Looks at every row, deleted or not and whether or not it is a system parameter. Any
        /// PrimaryGroup or SecondGroup property with null or empty text blocks the save.
        /// </summary>
        private bool CheckGroupEmpty()
        {
            if (!DravaVikModDataList.Any(x => x.Properties.Any(q => (q.PropertyName.Equals("PrimaryGroup") || q.PropertyName.Equals("SecondGroup")) && string.IsNullOrEmpty(q.PropertyDescription))))
            {
                return true;
            }
            var msgGroup = Localizer.LS("DravaVik.Addin.Group", "分组");
            MessageBox.Show(string.Format(Localizer.LS("DravaVik.Addin.ValueCanNotBeEmpty","{0}不能为空！"), msgGroup), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return false;
        }

        /// <summary>
        /// Rebuilds the mod file from scratch out of the merged data: rows with no address are
        /// skipped, deleted rows are left out, and only system parameters keep view and
        /// CustomParamEx entries. The write steps run in a fixed order, and an exception in any of
        /// them shows a message while earlier writes stay on disk.
        /// </summary>
        protected override void SaveOverride()
        {
            try
            {
                // Emptied first because CreateModNode and SaveParamToOEMXml add keys with
                // Dictionary.Add, which throws on a key left over from an earlier save.
                ModResx = new Dictionary<string, string>();

                var modDravaVikMod = _modFileManager.Open(_defaultDravaVikModPath);

                var model = SetDravaVikModData(modDravaVikMod, out var pmtDelList);

                var modDravaVikIoNew = new ModFile();

                modDravaVikIoNew.AddMod(TocsName.DravaVik, new List<ModNode>());
                // Both lists are cleared and refilled in the loop below, so only the system
                // parameters saved now end up in the view and CustomParamEx files.
                ListCustomParamView.Clear();
                ListCustomParamEx.Clear();

                foreach (var item in model)
                {
                    if (string.IsNullOrWhiteSpace(item.LogicalAddress))
                    {
                        continue;
                    }

                    if (item.IsDeleted)
                    {
                        RemoveCustomParamEx(item);
                        RemoveCustomParamView(item);
                        continue;
                    }

                    var modNode = CreateModNode(item);

                    // Nodes are keyed by name under the DravaVik section, so a later item with the
                    // same name replaces an earlier one.
                    modDravaVikIoNew[$"/{TocsName.DravaVik}/{modNode.Name}"] = modNode;

                    if (!item.IsSystemParameter)
                    {
                        RemoveCustomParamEx(item);
                        RemoveCustomParamView(item);
                        continue;
                    }

                    AddCustomParamEx(item);
                    AddCustomParamView(item);
                }

                // Must run after the loop, which fills ListCustomParamView and adds resource keys
                // that UpdateResxFile writes next.
                SaveParamToOEMXml();

                UpdateResxFile(ModResx);

                SaveCustomParamEx();
                DeleteDravaVikPmt(pmtDelList);
                modDravaVikIoNew.SaveChanges(_oemDravaVikModPath);

                new NcConfig.Controls.ClearDacFilesWithTipsCommand().Run();
                // Directory.Delete without the recursive flag removes only an empty directory;
                // otherwise it throws and the catch below reports it.
                var dacPath = Path.Combine(Phoenix.Instance.ActiveConfigDir, $@"{"_DAC"}\__Need_Delete_Dac__");
                if (Directory.Exists(dacPath))
                {
                    Directory.Delete(dacPath);
                }
                TocService.Instance.RefreshTocsLuaFile();
            }
            catch (Exception e)
            {
                MessageBox.Show(Localizer.LS("DravaVik.Addin.DravaVikModSaveFailed", "客户插件参数扩展保存失败。") + e.Message, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Starts from the document at _defaultSystemParamViewPath, appends one CategoryOne (MainNo
        /// 9) holding one CategoryTwo (MainNo 9.1), and puts an Item for each view entry into it.
        /// The default document must have a ParameterView/Category element; otherwise categoryNode
        /// is null and InsertAfter throws. When the reference child passed to InsertAfter is null,
        /// XmlNode inserts at the start, so appending to an empty element works.
        /// </summary>
        private void SaveParamToOEMXml()
        {
            var xmlDocument = new XmlDocument();

            xmlDocument.Load(_defaultSystemParamViewPath);

            var categoryNode = xmlDocument["ParameterView"]?["Category"];

            XmlElement categoryOneElement = xmlDocument.CreateElement("CategoryOne");
            categoryOneElement.SetAttribute("Name", "${res:NcTune.Parameter.DravaVikParameters}");
            categoryOneElement.SetAttribute("MainNo", "9");

            categoryNode.InsertAfter(categoryOneElement, categoryNode.LastChild);
            ModResx.Add("NcTune.Parameter.DravaVikParameters", "客户插件参数");

            XmlElement categoryTwoElement = xmlDocument.CreateElement("CategoryTwo");

            categoryTwoElement.SetAttribute("Name", "${res:NcTune.Parameter.CustomFuncParameters}");
            categoryTwoElement.SetAttribute("MainNo", "9.1");
            categoryOneElement.InsertAfter(categoryTwoElement, categoryOneElement.LastChild);
            ModResx.Add("NcTune.Parameter.CustomFuncParameters", "功能参数设置");

            // Only entries with a MainNo are written, and ID is added only when Number is not 0.
            foreach (var item in ListCustomParamView.Where(x=>x.MainNo != null))
            {
                XmlElement xe2 = xmlDocument.CreateElement("Item");
                if (item.Number != 0)
                {
                    xe2.SetAttribute("ID", item.Number.ToString());
                }
                xe2.SetAttribute("Path", item.Path);
                categoryTwoElement.InsertAfter(xe2, categoryTwoElement.LastChild);
            }
            xmlDocument.Save(_oemSystemParamViewPath);
        }
        /// <summary>
        /// Loads every entry of the resource file into a table, overwrites or adds the given keys
        /// and writes the whole table back to the same path. Keys are never removed, so labels of
        /// deleted parameters remain in the file.
        /// </summary>
        private void UpdateResxFile(Dictionary<string, string> keyValuePairs)
        {
            Hashtable hashtable = new Hashtable();
            using (ResXResourceReader resXResourceReader = new ResXResourceReader(_defaultResxPath))
            {
                foreach (DictionaryEntry entry in resXResourceReader)
                {
                    hashtable.Add(entry.Key, entry.Value);
                }
            }
            foreach (var item in keyValuePairs)
            {
                if (hashtable.ContainsKey(item.Key))
                {
                    hashtable[item.Key] = item.Value;
                    continue;
                }
                hashtable.Add(item.Key, item.Value);
            }
            using (ResXResourceWriter resXResourceWriter = new ResXResourceWriter(_defaultResxPath))
            {
                foreach (DictionaryEntry item in hashtable)
                {
                    resXResourceWriter.AddResource(item.Key.ToString(), item.Value);
                }
                resXResourceWriter.Generate();
            }
        }

        /// <summary>
        /// Removes each listed GPath from the DravaVik pmtx file inside one session and saves it;
        /// with an empty list nothing is removed or saved.
        /// </summary>
        private void DeleteDravaVikPmt(List<string> pmtDelList)
        {
            var pmtSession = _pmtManager.Begin();

            if (pmtDelList.Count <= 0)
            {
                return ;
            }
            foreach (var item in pmtDelList)
            {
                pmtSession.Remove(item, $"{TocsName.DravaVik}.pmtx");
            }

            pmtSession.Save();
        }

        /// <summary>
        /// Merges the grid rows into models built from every node of the mod file. A row is matched
        /// first by GUID, then by LogicalAddress; rows without a GUID are left out. An unmatched
        /// row is appended, and a deleted row that matches only by address does not replace the
        /// file's model. On a GUID match the row always replaces the file model, and the file's
        /// GPath is queued for pmtx removal when the row is deleted or its type changed.
        /// </summary>
        private IEnumerable<DravaVikModManagerModel> SetDravaVikModData(ModFile modDravaVikMod,out List<string> pmtDelList)
        {
            pmtDelList = new List<string>();
            var list = new List<DravaVikModManagerModel>();
            int index = 1;
            foreach (var node in  modDravaVikMod.Nodes(TocsName.DravaVik))
            {
                var dravaVikIoMapModel = GetDravaVikModManagerModel(node, index, false);
                list.Add(dravaVikIoMapModel);
                index++;
            }

            foreach (var dravaVikIoMapModel in DravaVikModDataList)
            {
                // The ID at position 2 is copied into its text and marked for saving, so
                // CreateModNode writes an ID for every row.
                dravaVikIoMapModel.Properties[2].PropertyDescription = dravaVikIoMapModel.Properties[2].ID.ToString();
                dravaVikIoMapModel.Properties[2].IsSave = true;
                dravaVikIoMapModel.IsDefaultValueUnStandard = dravaVikIoMapModel.CheckValue(dravaVikIoMapModel.DefaultValue, false);

                var guid = dravaVikIoMapModel.Properties.FirstOrDefault(x => x.PropertyName.Equals("GUID"))?.PropertyDescription;
                if (string.IsNullOrWhiteSpace(guid))
                {
                    continue;
                }

                var index1 = list.ToList().FindIndex(q => q.Properties != null && q.Properties.Any(s => s.PropertyName.Equals("GUID") && s.PropertyDescription.Equals(guid)));

                if (index1 == -1)
                {
                    var index2 = list.ToList().FindIndex(q => q.LogicalAddress.Equals(dravaVikIoMapModel.LogicalAddress));
                    if (index2 != -1)
                    {
                        if (!dravaVikIoMapModel.IsDeleted)
                        {
                            list[index2] = dravaVikIoMapModel;
                        }
                    }
                    else
                    {
                        list.Add(dravaVikIoMapModel);
                    }

                    continue;
                }

                // For example, a file node stored as Int whose row, found by GUID, is now Double
                // has its old GPath queued, so its stored value in the pmtx file is removed.
                if (dravaVikIoMapModel.IsDeleted)
                {
                    pmtDelList.Add(list[index1].GPath);
                } else if (!list[index1].DataType.Equals(dravaVikIoMapModel.DataType))
                {
                    pmtDelList.Add(list[index1].GPath);
                }

                list[index1] = dravaVikIoMapModel;
            }

            return list;
        }

        /// <summary>
        /// Stores the group text as shown in the grid; GetCustomParamExInfos turns it back into LS
        /// expressions when the file is written. An existing entry with the same Path is replaced.
        /// </summary>
        private void AddCustomParamEx(DravaVikModManagerModel model)
        {
            var strPrimaryGroup = GetPropertyDescription(model, "PrimaryGroup");
            var strSecondGroup = GetPropertyDescription(model, "SecondGroup");

            var customParamEx = new CustomParamEx
            {
                PrimaryGroup = strPrimaryGroup,
                SecondGroup = strSecondGroup,
                Path = model.GPath,
            };

            var index = ListCustomParamEx.FindIndex(x => x.Path == model.GPath);
            if (index != -1)
            {
                ListCustomParamEx[index] = customParamEx;
                return;
            }

            ListCustomParamEx.Add(customParamEx);
        }

        /// <summary>
        /// Number comes from the ID at position 2 of the row's properties. MainNo 9.1 matches the
        /// CategoryTwo that SaveParamToOEMXml creates, and entries without a MainNo are not written
        /// there.
        /// </summary>
        private void AddCustomParamView(DravaVikModManagerModel model)
        {
            GetPropertyDescription(model, "ID");

            var paramEntity = new ParamEntity
            {
                MainNo = "9.1",
                Number = model.Properties[2].ID,
                Path = model.GPath,
            };

            var index = ListCustomParamView.FindIndex(x => x.Path == model.GPath);

            if (index != -1)
            {
                ListCustomParamView[index] = paramEntity;
                return;
            }

            ListCustomParamView.Add(paramEntity);
        }

        /// <summary>
        /// Returns the text of the first property with the given name, or an empty string when the
        /// model, its properties or the name are missing; a property whose text is null returns
        /// null.
        /// </summary>
        private string GetPropertyDescription(DravaVikModManagerModel model,string propertyName)
        {
            var strDescription = string.Empty;

            if (model?.Properties == null)
            {
                return strDescription;
            }

            var properties = model.Properties;

            var propertyIndex = properties.ToList().FindIndex(x => x.PropertyName.Equals(propertyName));

            if (propertyIndex != -1)
            {
                strDescription = properties[propertyIndex].PropertyDescription;
            }

            return strDescription;
        }

        private string GetLsString(string name, List<ParameterGroup> groups)
        {
            string lsString = string.Empty;
            foreach (var gourp in groups)
            {
                if (gourp.Name.ResolveLS().Equals(name))
                {
                    lsString = gourp.Name;
                    break;
                }
                if (gourp.Nodes != null)
                {
                    GetLsString(name, gourp.Nodes);
                }
            }
            return lsString;
        }
        /// <summary>
        /// Removes only the first entry whose Path equals the row's GPath.
        /// </summary>
        private void RemoveCustomParamEx(DravaVikModManagerModel model)
        {
            var index = ListCustomParamEx.FindIndex(x => x.Path == model.GPath);

            if (index != -1)
            {
                ListCustomParamEx.RemoveAt(index);
            }
        }

        private void RemoveCustomParamView(DravaVikModManagerModel model)
        {
            var index = ListCustomParamView.FindIndex(x => x.Path == model.GPath);
            if (index != -1)
            {
                ListCustomParamView.RemoveAt(index);
            }
        }

        /// <summary>
        /// Writes the entries as a Lua assignment "CustomParamEx = {...}" encoded as GBK, creating
        /// the folder and an empty file first when they are missing, then replaces the file through
        /// AtomicWriteEx. Any exception is caught and reported only by returning false.
        /// </summary>
        private bool SaveCustomParamEx()
        {
            var sb = new StringBuilder();
            sb.Append("CustomParamEx = ");
            var customParamExInfos = GetCustomParamExInfos();
            sb.AppendLine(LuaTableHelper.TableToString(customParamExInfos));
            try
            {
                using (var stream = new MemoryStream(Encoding.GetEncoding("GBK").GetBytes(sb.ToString())))
                {
                    var path = Path.Combine(Phoenix.Instance.OEMConfigDir, @"Tocs\DravaVik\CustomParamEx.view");
                    if (!File.Exists(path))
                    {
                        var folderPath = Path.GetDirectoryName(path);
                        if (!Directory.Exists(folderPath) && folderPath != null)
                        {
                            Directory.CreateDirectory(folderPath);
                        }
                        File.Create(path).Dispose();
                    }
                    AtomicFileService.AtomicWriteEx(path, stream);

                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the plain group names typed in the grid back into LS(...) expressions. Known
        /// groups reuse their existing expression; unknown ones get a key built from the parameter
        /// path, for example a path "#DravaVik.Speed" with an unknown primary group gives a key of
        /// "DravaVik.Primary_" followed by the path with its prefix removed.
        /// </summary>
        private List<CustomParamEx> GetCustomParamExInfos()
        {
            return ListCustomParamEx.Select(s =>
            {
                // Group names are matched by resolved text, so a plain name typed in the grid
                // finds its existing LS expression.
                var indexP = _parameterGroups.FindIndex(x => x.Name.ResolveLS().Equals(s.PrimaryGroup));
                if (indexP != -1)
                {
                    s.PrimaryGroup = _parameterGroups[indexP].Name;
                    // Second-level groups from all primaries are searched together, so a matching
                    // name under another primary also reuses that expression.
                    var listSecondGroups = _parameterGroups.SelectMany(p => p.Nodes).ToList();
                    var indexS = listSecondGroups.FindIndex(x => x.Name.ResolveLS().Equals(s.SecondGroup));

                    if (indexS != -1)
                    {
                        s.SecondGroup = listSecondGroups[indexS].Name;
                    }
                    else
                    {
                        s.SecondGroup = $"LS(\"DravaVik.Second_{GPathHelper.RemoveGPathPrefix(s.Path)}\", \"{s.SecondGroup}\")";
                    }

                    return s;
                }

                s.PrimaryGroup = $"LS(\"DravaVik.Primary_{GPathHelper.RemoveGPathPrefix(s.Path)}\", \"{s.PrimaryGroup}\")";
                s.SecondGroup = $"LS(\"DravaVik.Second_{GPathHelper.RemoveGPathPrefix(s.Path)}\", \"{s.SecondGroup}\")";

                return s;

            }).ToList();
        }

        /// <summary>
        /// Builds one node for the parameter file. The label key is "DravaVik." plus the node
        /// name, so ModResx.Add throws if two saved rows share a name.
        /// </summary>
        private static ModNode CreateModNode(DravaVikModManagerModel model)
        {
            // The node name is GPath without "#", TocsName.DravaVik and the dot.
            var str = model.GPath.Replace($"#{TocsName.DravaVik}.", "");
            var modNode = new ModNode()
            {
                Type = model.DataType.ToString(),
                Name = str,
                Value = model.DefaultValue,
            };

            // The label key is added even when the name is empty.
            ModResx.Add($"{TocsName.DravaVik}." + modNode.Name, model.Name);

            if (!string.IsNullOrWhiteSpace(model.Name))
            {
                modNode.Attrs.Add("Name", "${LS:DravaVik." + str + "," + model.Name + "}");
            }

            if (model.Properties == null || model.Properties.Count == 0)
            {
                return modNode;
            }

            var le = string.Empty;
            var ge = string.Empty;
            // Only properties marked IsSave are written. LE and GE are collected here and combined
            // after the loop into one Check value, for example LE "10" and GE "0" become "{LE =
            // 10,GE = 0}", which the range pattern in GetRangeByAttrCheck reads back.
            foreach (var nodeProperty in model.Properties)
            {
                if (!nodeProperty.IsSave)
                {
                    continue;
                }

                switch (nodeProperty.PropertyName)
                {
                    case "LE":
                        le = nodeProperty.PropertyDescription;
                        break;
                    case "GE":
                        ge = nodeProperty.PropertyDescription;
                        break;
                    case "ID":
                        nodeProperty.PropertyDescription = nodeProperty.ID.ToString();
                        modNode.Attrs.Add(nodeProperty.PropertyName, nodeProperty.PropertyDescription);
                        break;
                    case "Func":
                        modNode.Attrs.Add("Check", nodeProperty.PropertyDescription??"");
                        break;
                    // An empty description falls back to the row name, and either text is also
                    // stored in ModResx under "DravaVik.Desc_" plus the node name.
                    case "Desc":
                        modNode.Attrs.Add(nodeProperty.PropertyName, string.IsNullOrWhiteSpace(nodeProperty.PropertyDescription) ? "${LS:DravaVik.Desc_" + modNode.Name + "," + model.Name + "}" : "${LS:DravaVik.Desc_" + modNode.Name + "," + nodeProperty.PropertyDescription + "}");
                        ModResx.Add("DravaVik.Desc_" + modNode.Name, !string.IsNullOrWhiteSpace(nodeProperty.PropertyDescription) ? nodeProperty.PropertyDescription : model.Name);
                        break;
                    case "Format":
                        // An empty or whitespace Format is written as it is, without the "%f"
                        // prefix.
                        if (string.IsNullOrWhiteSpace(nodeProperty.PropertyDescription))
                        {
                            modNode.Attrs.Add(nodeProperty.PropertyName, nodeProperty.PropertyDescription);
                            break;
                        }
                        // The Format attribute is stored as "%f" plus the digit count, for example
                        // 3 is written as "%f3"; GetDravaVikModManagerModel strips "%f" again on
                        // load.
                        modNode.Attrs.Add(nodeProperty.PropertyName, "%f" + nodeProperty.PropertyDescription);
                        break;
                    // The value list goes into Check wrapped in braces, which GetRangeByAttrCheck
                    // strips on load.
                    case "Avail":
                        modNode.Attrs.Add("Check","{"+nodeProperty.PropertyDescription+"}");
                        break;
                    default:
                        if (!string.IsNullOrWhiteSpace(nodeProperty.PropertyDescription))
                        {
                            modNode.Attrs.Add(nodeProperty.PropertyName, nodeProperty.PropertyDescription);
                        }
                        break;
                }
            }

            if (!string.IsNullOrWhiteSpace(le) || !string.IsNullOrWhiteSpace(ge))
            {
                modNode.Attrs.Add("Check", "{LE = " + le + ",GE = " + ge + "}");
            }

            return modNode;
        }
        /// <summary>
        /// Any change reported by a row or one of its properties marks the view model modified.
        /// </summary>
        private void OnEditingItemIsChanged(object sender, EventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Removes the handlers added while building rows and properties, then lets the base class
        /// clean up.
        /// </summary>
        public override void Dispose()
        {
            foreach (var dravaVikIoMapModel in DravaVikModDataList)
            {
                foreach (var attr in dravaVikIoMapModel.properties)
                {
                    attr.EditingItemIsChanged -= OnEditingItemIsChanged;
                }
                dravaVikIoMapModel.EditingItemIsChanged -= OnEditingItemIsChanged;
            }
            base.Dispose();
        }
        /// <summary>
        /// Static, so it is shared by every instance and by the static CreateModNode. It collects
        /// resource keys and texts during a save and is passed to UpdateResxFile afterwards.
        /// </summary>
        static Dictionary<string, string> ModResx = new Dictionary<string, string>();
    }
}
