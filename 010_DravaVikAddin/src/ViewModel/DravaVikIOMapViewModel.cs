/*
 * Backs a WPF grid that edits the port entries of the DravaVik mod file and ties each entry to a
 * physical address in the machine IO map. Loading opens the default mod file and turns every node
 * that has a Port attribute into a DravaVikIOMapModel row. Each row's physical address, port type
 * and port mapping come from the IO map service and PortMappingViewModel. Grid commands add,
 * soft-delete and retype rows and raise IsModified, while attach info per physical address
 * collects in the base class's AttachInfoDic until saved. CanSaveOverride validates first;
 * SaveOverride then merges the rows with the file by GUID, writes a rebuilt mod file to the OEM
 * directory, pushes the static PrivatePortList that CreateModNode fills into the port mappings,
 * writes IOMap.cfg and the IO map service, and reloads the rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DravaVik.Addin.Base;
using DravaVik.Addin.Model;
using ICSharpCode.Core;
using Machine;
using NcConfig;
using NLua;
using Obledex.Laser.NcConfig.Controls;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using MappingPort = NcConfig.MappingPort;

namespace DravaVik.Addin.ViewModel
{
	/// <summary>
	/// 客户插件-端口配置视图数据模型
	/// </summary>
	public class DravaVikIOMapViewModel : ConfigViewModel
	{

		private static DravaVikIOMapViewModel instance;

		/// <summary>
		/// Creates the shared view model on first read and returns the same object afterwards;
		/// because the constructor calls LoadOverride, that first read is what opens the mod file
		/// and builds the rows.
		/// </summary>
		public static DravaVikIOMapViewModel Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DravaVikIOMapViewModel();
					return instance;
				}

				return instance;
			}
		}
		
		public void DoNothing() { }

		/// <summary>
		/// Replaced as a whole by LoadOverride; SetProperty raises the change notification so a
		/// bound grid picks up the new collection.
		/// </summary>
		public ObservableCollection<DravaVikIOMapModel> DravaVikIOMapDataList
		{
			get { return dravaVikIOMapDataList; }
			set
			{
				SetProperty(ref dravaVikIOMapDataList, value, "DravaVikIOMapDataList");
			}
		}

		/// <summary>
		/// KeyValue{PortType字典编码,PortType文本描述}
		/// </summary>
		public Dictionary<PortTypes, string> DicComboBoxPortType { get; set; } = new Dictionary<PortTypes, string>()
		{
			{ PortTypes.InPort, Localizer.LS("DravaVik.Addin.SwitchInput", "输入") },
			{ PortTypes.OutPort, Localizer.LS("DravaVik.Addin.SwitchOutput", "输出") },
		};

		private Visibility visibilityButton;

		public Visibility VisibilityButton
		{
			get { return visibilityButton; }
			set
			{
				SetProperty(ref visibilityButton, value, "VisibilityButton");
			}
		}

		private bool isEnabledGrid = true;
		public bool IsEnabledGrid
		{
			get { return isEnabledGrid; }
			set
			{
				SetProperty(ref isEnabledGrid, value, "IsEnabledGrid");
			}
		}

		private bool isReadOnlyDataGrid;

		public bool IsReadOnlyDataGrid
		{
			get { return isReadOnlyDataGrid; }
			set
			{
				SetProperty(ref isReadOnlyDataGrid, value, "IsReadOnlyDataGrid");
			}
		}
		
		/// <summary>
		/// DataGrid选中项
		/// </summary>
		private object selectedItem;

		public object SelectedItem
		{
			get { return selectedItem; }
			set
			{
				SetProperty(ref selectedItem, value, "SelectedItem");
			}
		}
		/// <summary>
		/// DataGrid当前项
		/// </summary>
		private DravaVikIOMapModel editingMember;

		/// <summary>
		/// Set from the grid's selection handlers; only when the value actually changes is
		/// EditingAttrs also announced, so the property panel re-reads the new row's Properties.
		/// </summary>
		public DravaVikIOMapModel EditingMember
		{
			get { return editingMember; }
			set
			{
				if (SetProperty(ref editingMember, value, "EditingMember"))
					OnPropertyChanged("EditingAttrs");
			}
		}

		private ModNodeProperty editingModNodeProperty;

		/// <summary>
		/// The setter is internal and marks the page modified only on a real change, and then only
		/// when the new value is null or already reports IsChanged.
		/// </summary>
		public ModNodeProperty EditingModNodeProperty
		{
			get { return editingModNodeProperty; }
			internal set
			{
				if (SetProperty(ref editingModNodeProperty, value, "EditingModNodeProperty"))
				{
					if (value == null || editingModNodeProperty.IsChanged)
						IsModified = true;
				}
			}
		}

		/// <summary>
		/// Null when no row is being edited, otherwise the Properties collection of that row itself
		/// rather than a copy.
		/// </summary>
		public ObservableCollection<ModNodeProperty> EditingAttrs => EditingMember  == null ? null : EditingMember.Properties;

		
		/// <summary>
		/// Each read builds a new CommandBase around the paired handlers; every command property
		/// below follows the same pattern, and most of their CanExecute handlers simply return
		/// true.
		/// </summary>
		public ICommand AddCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = AddItem,
					DoCanExecute = CanAddItem
				};
			}
		}

		public ICommand DeleteCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = DeleteItem,
					DoCanExecute = CanDeleteItem
				};
			}
		}

		public ICommand OnSelectedItemCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = OnSelectedItem,
					DoCanExecute = CanOnSelectedItem
				};
			}
		}

		public ICommand OnRowEditEndingCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = OnRowEditEndingItem,
					DoCanExecute = CanOnRowEditEndingItem
				};
			}
		}

		public ICommand PortTypeSelectionChangedCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = OnPortTypeSelectionChanged,
					DoCanExecute = CanOnPortTypeSelectionChanged
				};
			}
		}
		
		public ICommand CurrentCellChangedCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = OnCurrentCellChanged,
					DoCanExecute = CanOnCurrentCellChanged
				};
			}
		}

		public ICommand CtrlCollectionViewSelectionChangedCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = CtrlCollectionSelectionChanged,
					DoCanExecute = CanCtrlCollectionSelectionChanged
				};
			}
		}

		public ICommand CurrentPortsSelectionChangedCommand
		{
			get
			{
				return new CommandBase
				{
					DoExecute = CurrentPortsSelectionChanged,
					DoCanExecute = CanCurrentPortsSelectionChanged
				};
			}
		}
		/// <summary>
		/// NLua的Lua解释器
		/// </summary>
		public Lua Lua { get; set; } = new Lua();
		
		/// <summary>
		/// Target of SaveOverride; loading and the save-time merge read the default-path file on
		/// the next line, not this OEM copy.
		/// </summary>
		private readonly string _oemDravaVikModPath = Path.Combine(Phoenix.Instance.OEMConfigDir, "Tocs\\DravaVik\\DravaVik.mod");

		private readonly string _defaultDravaVikModPath = FileHelper.GetDefaultPath(@"Tocs\DravaVik\DravaVik.mod");

		private readonly string _defaultDravaVikIOMapcfgPath = FileHelper.GetDefaultPath(@"Tocs\DravaVik\DravaVikIOMap.cfg");

		/// <summary>
		/// 配置文件中客户插件端口文件
		/// </summary>
		private readonly string _oemIOMapPath = Path.Combine(Phoenix.Instance.ActiveConfigDir, "IOMap.cfg");

		/// <summary>
		/// Same service type as _laserIOMapFileService; this one serves GetDravaVikIoMapModel and
		/// SaveOverride with Load(false), while RefreshDataItem uses the other with Load(true).
		/// </summary>
		private ILaserIOMapInfoService _ioMapManager = LaserNc.GetService<ILaserIOMapInfoService>();

		private IModFileManager _modFileManager = LaserNc.GetService<IModFileManager>();

		private ObservableCollection<DravaVikIOMapModel> dravaVikIOMapDataList = new ObservableCollection<DravaVikIOMapModel>();

		private readonly ILaserIOMapInfoService _laserIOMapFileService;

		/// <summary>
		/// Rows whose physical address changed since InitDataItemStatue last cleared the list;
		/// RefreshDataItem(false) uses it to put those unsaved addresses back after reloading.
		/// </summary>
		private List<DravaVikIOMapModel> _currentChangeDravaVikIOMapItems = new List<DravaVikIOMapModel>();

		/// <summary>
		/// Static, so every instance shares it; SaveOverride clears it, CreateModNode fills it with
		/// one mapping per port-enabled row, and UpdateToCompletePortMappings_DravaVik then pushes
		/// it into PortMappingViewModel, which is why that call must follow the node-building loop.
		/// </summary>
		public static List<MappingPort> PrivatePortList = new List<MappingPort>();

		public DravaVikIOMapViewModel()
		{
			// Construction fails when the IO map service is missing; LoadOverride runs here, so
			// constructing the view model reads the mod file.
			_laserIOMapFileService = LaserNc.GetService<ILaserIOMapInfoService>() ?? throw new NullReferenceException("_laserIOMapFileService");
			LoadOverride();
		}

		private ObservableCollection<DravaVikIOMapModel> GetDravaVikIoMapDataList(ModFile modDravaVikMod)
		{
			//客户插件端口合格数据集合
			var dravaVikIoMapDataList = new ObservableCollection<DravaVikIOMapModel>();
			// Counts only the nodes that become rows, starting at 1: for nodes A, B, C where only
			// A and C have a Port attribute, A gets Index 1 and C gets Index 2.
			var index = 1;
			foreach (var node in modDravaVikMod.Nodes("DravaVik"))
			{
				if (node.Value.Attrs.ContainsKey("Port"))
				{
					var model = GetDravaVikIoMapModel(node, index);
					// Marking Port as saved makes CreateModNode write it back and treat the row as
					// port-enabled.
					model.Properties.ForEach(x =>
					{
						if (x.PropertyName.Equals("Port"))
						{
							x.IsSave = true;
						}
					});
					model.IsInit = false;
					// GetDravaVikIoMapModel already subscribes EditingItemIsChanged on rows with
					// attributes; removing each handler once before adding it leaves exactly one
					// subscription of each.
					model.EditingItemIsChanged -= OnEditingItemIsChanged;
					model.EditingItemIsChanged += OnEditingItemIsChanged;
					model.AttachInfoChanged -= LaserIoMapItem_AttachInfoChanged;
					model.AttachInfoChanged += LaserIoMapItem_AttachInfoChanged;
					// A mapping already registered in PortMappingViewModel under this GPath is
					// shared with the row; otherwise a new one is made whose direction is Input
					// for InPort and Output for every other port type.
					var portMapping = PortMappingViewModel.Instance.PortMappings
						.FirstOrDefault(x => x.LogicAddress == model.GPath);
					//在.mod中，存在port行
					if (portMapping != null)
						model.PortMapping = portMapping;
					else
						model.PortMapping = new MappingPort(model.GPath, model.PhysicalAddress,
							model.PortType == PortTypes.InPort ? NcConfig.PortType.Input : NcConfig.PortType.Output);
					dravaVikIoMapDataList.Add(model);
					index++;
				}
			}

			return dravaVikIoMapDataList;
		}

		private DravaVikIOMapModel GetDravaVikIoMapModel(
			KeyValuePair<string, ModNode> node, 
			int index)
		{
			// Enum.Parse throws when the node's type text is not a DataType name, and the
			// exception propagates out of the load. A node named Lamp gets the GPath
			// #DravaVik.Lamp.
			var dataType = (DataType) Enum.Parse(typeof(DataType),node.Value.Type);

			var gPath = "#DravaVik." + node.Value.Name;

			//IOMapping整理获取机台端口配置
			var laserIOMapList = _ioMapManager.Load(false).ToList();
			var physicalAddress = "";
			var portType = PortTypes.InPort;
			// The IO map is loaded again for every node, and its entry is found by comparing both
			// logical paths after Format("#").
			var laserIoMapItemIndex = laserIOMapList.FindIndex(x =>
				x.LogicalGPath.Format("#").Equals(gPath.Format("#")));
			if (laserIoMapItemIndex != -1)
			{
				physicalAddress = laserIOMapList.ToList()[laserIoMapItemIndex].PhysicalGPath;
				// Digital and plain types collapse to InPort or OutPort and analog types to
				// InArgument or OutArgument; any other value keeps the InPort default. Without an
				// IO map entry, the Port attribute and data type decide instead through
				// GetPortType.
				switch (laserIOMapList[laserIoMapItemIndex].PortType)
				{
					case PortTypes.DigitalInput:
					case PortTypes.InPort:
						portType = PortTypes.InPort;
						break;
					case PortTypes.DigitalOutput:
					case PortTypes.OutPort:
						portType = PortTypes.OutPort;
						break;
					case PortTypes.AnalogInput:
					case PortTypes.InArgument:
						portType = PortTypes.InArgument;
						break;
					case PortTypes.AnalogOutput:
					case PortTypes.OutArgument:
						portType = PortTypes.OutArgument;
						break;
				}
			}
			else if(node.Value.Attrs.ContainsKey("Port"))
			{
				portType = GetPortType(dataType, node.Value.Attrs["Port"].ResolveLS());
			}

			//转化成Model
			var model = new DravaVikIOMapModel(gPath, false);
			// Nodes with no attributes build the model with the false flag; the null check on
			// Properties below then returns early with only the default value set.
			if(node.Value.Attrs.Count != 0)
			{
				model = new DravaVikIOMapModel(gPath, true);
				model.EditingItemIsChanged += OnEditingItemIsChanged;
			}
			model.Index = index;
			model.Name = node.Value.Attrs.ContainsKey("Name") ? node.Value.Attrs["Name"].ResolveLS().Trim() : string.Empty;
			model.PortType = portType;
			model.GPath = gPath;
			model.LogicalAddress = gPath.RemoveGPathPrefix().Replace("DravaVik.", "");
			model.PhysicalAddress = physicalAddress;
			model.DataType = dataType;
			model.IsChanged = false;
			if (model.Properties == null)
			{
				model.DefaultValue = node.Value.Value;
				return model;
			} 
			// Attributes present in the node are marked saved and copied into the property text;
			// absent ones are marked unsaved, except GUID, which gets a fresh value, so a node
			// stored without a GUID gets a different one on every load. Format loses its %f prefix
			// here ("%f0.3" becomes "0.3"), and CreateModNode adds it back.
			model.Properties.ForEach(x =>
			{
				x.EditingItemIsChanged += OnEditingItemIsChanged;
				if (!node.Value.Attrs.ContainsKey(x.PropertyName))
				{
					if (x.PropertyName.Equals("GUID"))
					{
						x.PropertyDescription = Guid.NewGuid().ToString();
					}
					else
					{
						x.IsSave = false;
					}
				}
				else
				{
					x.IsSave = true;
					if (x.PropertyName.Equals("Format"))
						x.PropertyDescription = node.Value.Attrs[x.PropertyName].Replace("%f", "");
					else
						x.PropertyDescription = node.Value.Attrs[x.PropertyName].ResolveLS();
				}
			});
			// A Check attribute fills the LE and GE properties through GetRangeByAttrCheck; every
			// exit path sets DefaultValue from the node's value.
			if (!node.Value.Attrs.ContainsKey("Check"))
			{
				model.DefaultValue = node.Value.Value;
				return model;
			} 
			var checkModel = GetRangeByAttrCheck(node.Value.Attrs["Check"], model);
			checkModel.DefaultValue = node.Value.Value;
			return checkModel;
		}

		/// <summary>
		/// 获取数据类型
		/// </summary>
		/// <param name="dataType"></param>
		/// <param name="portTypeStr"></param>
		/// <returns></returns>
		private static PortTypes GetPortType(DataType dataType, string portTypeStr)
		{
			// The comparison with "In" is exact and case-sensitive, and any other text means the
			// output direction. String and Int keep InPort whatever the text; Boolean yields
			// InPort or OutPort, Double yields InArgument or OutArgument, so Double with "Out"
			// gives OutArgument. Other DataType values throw.
			var portType = PortTypes.InPort;
			switch (dataType)
			{
				case DataType.String:
					break;
				case DataType.Boolean:
					portType = portTypeStr == @"In" ? PortTypes.InPort : PortTypes.OutPort;
					break;
				case DataType.Int:
					break;
				case DataType.Double:
					portType = portTypeStr == @"In" ? PortTypes.InArgument : PortTypes.OutArgument;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return portType;
		}

		/// <summary>
		/// 通过 check属性 处理取值范围
		/// </summary>
		/// <param name="check"></param>
		/// <param name="model"></param>
		/// <returns></returns>
		private DravaVikIOMapModel GetRangeByAttrCheck(string check, DravaVikIOMapModel model)
		{
			// LE must come before GE, each value is an optional minus followed by one or more
			// digits or dots, and spaces around the signs are allowed; "{LE = 100,GE = -5}" yields
			// LE "100" and GE "-5", the layout CreateModNode writes. Text that does not match
			// leaves the model unchanged.
			var modelpattern1 = @"\s*?LE\s*?=\s*?(?<LE>-?[.0-9]+?)\s*?,\s*?GE\s*?=\s*?(?<GE>-?[.0-9]+)\s*?";
			var regex1 = new Regex(modelpattern1);
			var match = regex1.Match(check);
			if (!match.Success) {
				return model;
			}
			// A matched bound is shown and marked saved so CreateModNode writes it back into
			// Check; a model lacking one of the two properties keeps only the other.
			var modelProLE =  model.Properties.FirstOrDefault(x => x.PropertyName == "LE");
			if (modelProLE != null)
			{
				modelProLE.PropertyDescription = match.Groups["LE"].Value;
				modelProLE.IsShow = Visibility.Visible;
				modelProLE.IsSave = true;
			}
			var modelProGE = model.Properties.FirstOrDefault(x => x.PropertyName == "GE");
			if (modelProGE != null)
			{
				modelProGE.PropertyDescription = match.Groups["GE"].Value;
				modelProGE.IsShow = Visibility.Visible;
				modelProGE.IsSave = true;
			}
			return model;
		}

		/// <summary>
		/// 添加行
		/// </summary>
		/// <param name="arg"></param>
		private bool CanAddItem(object arg)
		{
			return true;
		}
		
		private void AddItem(object obj)
		{
			//索引为-1的已删除集合
			var indexModels =  DravaVikIOMapDataList.ToList().FindIndex(x => x.Index == -1 && (!string.IsNullOrWhiteSpace(x.LogicalAddress) || (x.IsDeleted)));
			// Before adding, the first pending new row (Index -1) that has an address or is
			// deleted gets the next number once its address is no longer the placeholder NewPort;
			// with indices 1 to 3 in use it becomes 4.
			if (indexModels != -1)
			{
				if (DravaVikIOMapDataList[indexModels].LogicalAddress != "NewPort")
				{
					DravaVikIOMapDataList[indexModels].Index = DravaVikIOMapDataList.Max(x => x.Index) + 1;
				}
			}
			// A new row starts unnumbered as a Boolean input with the placeholder address NewPort
			// and an empty GPath; OnCurrentCellChanged or the next AddItem numbers it later.
			var newRow = new DravaVikIOMapModel(string.Empty, true)
			{
				IsChanged = false,
				IsDeleted = false,
				IsShow = Visibility.Visible,
				Index = -1,
				Name = "NewPort",
                    GPath = "",
                    LogicalAddress = "NewPort",
                    DataType = DataType.Boolean,
                    DefaultValue = "False",
                    PortType = PortTypes.InPort,
                    PhysicalAddress = ""

			};

			// Every property reports edits to the page; GUID gets a fresh value that
			// SetDravaVikModData uses to find this row at save, and Port is set to In and marked
			// saved so the row is written as a port.
			newRow.Properties.ForEach(x =>
			{
				x.EditingItemIsChanged += OnEditingItemIsChanged;
				if (x.PropertyName.Equals("GUID"))
				{
					x.PropertyDescription = Guid.NewGuid().ToString();
				}

				if (x.PropertyName.Equals("Port"))
				{
					x.PropertyDescription = @"In";
					x.IsSave = true;
				}

			});
			// Reuses the port mapping of an existing row with the same GUID; otherwise the new
			// mapping has empty logical and physical addresses and the Input direction, and
			// CreateModNode later gives it the row's GPath as logic address.
			var modelGuid = DravaVikIOMapDataList.FirstOrDefault(x => x.Properties != null &&
			                                                           x.Properties.FirstOrDefault(q => q.PropertyName.Equals("GUID"))
				                                                           .PropertyDescription ==
			                                                           newRow.Properties.FirstOrDefault(q =>
				                                                                           q.PropertyName.Equals("GUID"))
				                                                                       .PropertyDescription);
			if (modelGuid != null)
				newRow.PortMapping = modelGuid.PortMapping;
			else
				newRow.PortMapping = new MappingPort(newRow.GPath, newRow.PhysicalAddress,
					newRow.PortType == PortTypes.InPort ? NcConfig.PortType.Input : NcConfig.PortType.Output);
			newRow.PortMapping.Desc = newRow.Name;
			newRow.EditingItemIsChanged += OnEditingItemIsChanged;
			newRow.AttachInfoChanged += LaserIoMapItem_AttachInfoChanged;
			newRow.IsInit = false;
			// Attach info starts from AttachInfoManager for the still-empty physical address.
			newRow.PortAttachInfo = AttachInfoManager.GetAttachInfo(newRow.PhysicalAddress.Format("#"),
				newRow.PortType);
			DravaVikIOMapDataList.Add(newRow);
		}
		
		
		/// <summary>
		/// 删除行
		/// </summary>
		/// <param name="arg"></param>
		private bool CanDeleteItem(object arg)
		{
			if (SelectedItem is DravaVikIOMapModel)
			{
				return true;
			}

			return false;
		}

		private void DeleteItem(object obj)
		{
			var item = obj as DravaVikIOMapModel;
			// Deletion is soft: the row stays in the list with IsDeleted set, so validation skips
			// it and SaveOverride can clear its physical path in the IO map and leave it out of
			// the mod file.
			if (item == null) return;
			var indexModels =  DravaVikIOMapDataList.ToList().FindIndex(x => ReferenceEquals(x, item));
			if (indexModels != -1)
			{
				DravaVikIOMapDataList[indexModels].IsDeleted = true;
			}
			else
			{
				// A row not found in the list gets an index one past the largest, so it no longer
				// collides with others.
				item.Index = DravaVikIOMapDataList.Max(x => x.Index) + 1;
			}

			// The port mapping registered under the logic address of the row's mapping is removed
			// from PortMappingViewModel, and that view model is saved at once, before this page
			// itself is saved.
			var portMappingViewModel = PortMappingViewModel.Instance;
			var portMappings = portMappingViewModel.PortMappings.ToDictionary(p => p.LogicAddress, p => p);
			if (portMappings.ContainsKey(item.PortMapping.LogicAddress))
			{
				portMappingViewModel.RemovePortMapping(portMappings[item.PortMapping.LogicAddress]);
				MachineComponentsViewModel.Instance.UnModifyCompletePortMappingViewModel();
				portMappingViewModel.Save();
			}
		}


		/// <summary>
	    /// DataGrid选中行变化
	    /// </summary>
	    /// <param name="arg"></param>
	    private bool CanOnSelectedItem(object arg)
		{
		    return true;
		}
		
	    private void OnSelectedItem(object obj)
	    {
		    // Anything other than a row, including null, clears the edited row.
		    if (obj is DravaVikIOMapModel currEditingMember)
		    {
			    EditingMember = currEditingMember;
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
			// Ending any row edit marks the page modified, without checking whether a value
			// changed.
			IsModified = true;
		}

		private bool CanOnPortTypeSelectionChanged(object arg)
		{
			return true;
		}
		/// <summary>
		/// 端口类型变化
		/// </summary>
		/// <param name="obj"></param>
		public void OnPortTypeSelectionChanged(object obj)
		{
			if (!(obj is DravaVikIOMapModel item))
			{
				return;
			}
			
			// A physical address chosen for the old port type is dropped from both the row and its
			// mapping, and attach info is fetched again for the empty address and the new type.
			item.PortMapping.PhysicalAddress = "";
			item.PhysicalAddress = "";
			item.PortAttachInfo = AttachInfoManager.GetAttachInfo(item.PhysicalAddress.Format("#"), item.PortType);
			// Each type fixes data type, Port text and mapping direction: OutArgument gives
			// Double, "Out" and Output, and the switch below then sets the default value to "0".
			// The row must have a Port property, since the FirstOrDefault result is dereferenced;
			// a PortTypes value outside these four throws.
			switch (item.PortType)
			{
				case PortTypes.InPort:
					item.DataType = DataType.Boolean;
					item.Properties.FirstOrDefault(x => x.PropertyName.Equals("Port")).PropertyDescription = "In";
					item.PortMapping.PortType = NcConfig.PortType.Input;
					break;
				case PortTypes.OutPort:
					item.DataType = DataType.Boolean;
					item.Properties.FirstOrDefault(x => x.PropertyName.Equals("Port")).PropertyDescription = "Out";
					item.PortMapping.PortType = NcConfig.PortType.Output;
					break;
				case PortTypes.InArgument:
					item.DataType = DataType.Double;
					item.Properties.FirstOrDefault(x => x.PropertyName.Equals("Port")).PropertyDescription = "In";
					item.PortMapping.PortType = NcConfig.PortType.Input;
					break;
				case PortTypes.OutArgument:
					item.DataType = DataType.Double;
					item.Properties.FirstOrDefault(x => x.PropertyName.Equals("Port")).PropertyDescription = "Out";
					item.PortMapping.PortType = NcConfig.PortType.Output;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			var currentPorts = item.PortMapping.CurrentPorts;

			switch (item.DataType)
			{
				case DataType.String:
					item.DefaultValue = "";
					break;
				case DataType.Int:
					item.DefaultValue = "0";
					break;
				case DataType.Double:
					item.DefaultValue = "0";
					break;
				case DataType.Boolean:
					item.DefaultValue = "False";
					break;
				default:
					item.DefaultValue = null;
					break;
			}
		}

		private bool CanOnCurrentCellChanged(object arg)
		{
			return true;
		}
		/// <summary>
		/// 单元格选中行为
		/// </summary>
		/// <param name="obj"></param>
		private void OnCurrentCellChanged(object obj)
		{
			if (!(obj is DravaVikIOMapModel item))
			{
				return;
			}

			// A new row gets its number once it has a non-blank address, one past the current
			// maximum: with indices 1 to 5 in use it becomes 6. Rows already numbered keep their
			// index.
			if (item.Index == -1 && !string.IsNullOrWhiteSpace(item.LogicalAddress))
			{
				item.Index = DravaVikIOMapDataList.Max(x => x.Index) + 1;
			}
		}

		private bool CanCtrlCollectionSelectionChanged(object arg)
		{
			return true;
		}
		private void CtrlCollectionSelectionChanged(object obj)
		{
			if (!(obj is DravaVikIOMapModel item))
			{
				return;
			}

			// Only a mapping that reports IsOwnnerContrllerLost marks the page modified here.
			if (item.PortMapping.IsOwnnerContrllerLost)
			{
				IsModified = true;
			}
		}

		private bool CanCurrentPortsSelectionChanged(object arg)
		{
			return true;
		}
		private void CurrentPortsSelectionChanged(object obj)
		{
			if (!(obj is DravaVikIOMapModel item))
			{
				return;
			}

			// Only a mapping that reports IsPhysicalAddressModified marks the page modified here.
			if (item.PortMapping.IsPhysicalAddressModified)
			{
				IsModified = true;
			}
		}
		#region 重写方法
		protected override void LoadOverride()
		{
			// Reads the default-path mod file, not the OEM copy written by SaveOverride, then
			// hooks the physical-address handler and clears the change flags on the new rows.
			var modDravaVikMod = _modFileManager.Open(_defaultDravaVikModPath);
			DravaVikIOMapDataList = GetDravaVikIoMapDataList(modDravaVikMod);
			InitDataItemStatue();
		}

		internal void RefreshDataItem(bool refresh = false)
		{
			// Reloads the IO map with Load(true). Without refresh, physical addresses of rows
			// changed since the last InitDataItemStatue are saved first, keyed by formatted GPath,
			// and written back after the reload so unsaved choices survive; with refresh, as after
			// a save, pending attach info is discarded instead.
			List<LaserIOMapItem> laserIOMapItems = _laserIOMapFileService.Load(true).ToList();
			var cacheChangedDic = new Dictionary<string, string>();
			if (!refresh)
			{
				_currentChangeDravaVikIOMapItems.ForEach(x =>
				{
					cacheChangedDic.Add(x.GPath.Format("#"), x.PhysicalAddress.Format("#"));
				});
			}
			else
			{
				AttachInfoDic.Clear();
			}
			// Each row's physical address comes from the IO map entry with the same formatted
			// logical path, or is empty; attach info is fetched again unless AttachInfoDic holds a
			// pending entry for that address, and the change flag is reset.
			foreach (var item in DravaVikIOMapDataList)
			{
				var laserIoMapItem =
					laserIOMapItems.FindIndex(x => x.LogicalGPath.Format("#").Equals(item.GPath.Format("#")));
				item.PhysicalAddress = laserIoMapItem != -1
					? laserIOMapItems[laserIoMapItem].PhysicalGPath.Format("#")
					: "";
				if (string.IsNullOrEmpty(item.PhysicalAddress) || !AttachInfoDic.ContainsKey(item.PhysicalAddress))
				{
					item.PortAttachInfo =
						AttachInfoManager.GetAttachInfo(item.PhysicalAddress.Format("#"), item.PortType);
				}

				item.IsChanged = false;
			}

			// The page stays modified exactly while pending attach info exists.
			IsModified = AttachInfoDic.Any();
			if (!refresh)
			{
				foreach (var item in cacheChangedDic)
				{
					var dravaVikIoMapModel =
						DravaVikIOMapDataList.FirstOrDefault(x => x.GPath.Format("#") == item.Key);
					if (dravaVikIoMapModel != null)
						dravaVikIoMapModel.PhysicalAddress = item.Value;
				}
			}
		}

		private void InitDataItemStatue()
		{
			_currentChangeDravaVikIOMapItems.Clear();
			// Removing the handler before adding it keeps one subscription per row when this runs
			// again on the same rows.
			DravaVikIOMapDataList.ForEach(x =>
			{
				x.PhysicalAddressChanged -= ActiveMapItem_PhysicalAddressChanged;
				x.PhysicalAddressChanged += ActiveMapItem_PhysicalAddressChanged;
			});
			DravaVikIOMapDataList.ForEach(x =>
			{
				x.IsChanged = false;
			});
		}
		private void LaserIoMapItem_AttachInfoChanged(object sender, EventArgs e)
		{
			// Rows without a physical address keep their attach info out of AttachInfoDic. The
			// stored copy is keyed by formatted physical address, and every other row mapped to
			// the same address gets its own DeepClone of it, so all rows on one physical port show
			// the same attach info.
			if (!(sender is DravaVikIOMapModel laserIoMapItem) || string.IsNullOrEmpty(laserIoMapItem.PhysicalAddress))
			{
				return;
			}

			base.AttachInfoDic[laserIoMapItem.PhysicalAddress.Format("#")] = laserIoMapItem.PortAttachInfo.DeepClone();
			//点击了同一组别，需联动修改 eg:CustomPort[7]
			DravaVikIOMapDataList.Where(x => 
				    x.GPath.Format("#") != laserIoMapItem.GPath.Format("#") &&
				    x.PhysicalAddress.Format("#") ==  laserIoMapItem.PhysicalAddress.Format("#"))
			    .ForEach(x => 
				    x.PortAttachInfo = laserIoMapItem.PortAttachInfo.DeepClone());
        }

		private void ActiveMapItem_PhysicalAddressChanged(object sender, PhysicalAddressChangedEventArgs e)
		{
			// A row enters the change list once, however often its address changes. Its attach
			// info comes from a pending AttachInfoDic entry for the new address when one exists,
			// else from AttachInfoManager for that address and the row's port type.
			var item = e.Source;
			if (item == null)
			{
				return;
			}
			if (!_currentChangeDravaVikIOMapItems.Contains(item))
			{
				_currentChangeDravaVikIOMapItems.Add(item);
			}
			var newPhysicalGPath = e.NewValue.Format("#");
			
			item.PortAttachInfo = AttachInfoDic.Keys.Any(x => x == newPhysicalGPath)
				? AttachInfoDic[newPhysicalGPath].DeepClone()
				: AttachInfoManager.GetAttachInfo(newPhysicalGPath, item.PortType);
		}
		/// <summary>
		/// 保存前验证
		/// </summary>
		/// <returns></returns>
		protected override bool CanSaveOverride()
		{
			// Checks run in order, and the first failure shows a message and returns false: a
			// blank address, an address used twice, a nonstandard name, a nonstandard address, an
			// address clash after merging with the file, then the base checks. The tests here skip
			// deleted rows, and grouping compares addresses as exact strings.
			if (DravaVikIOMapDataList.Any(x => !x.IsDeleted && string.IsNullOrWhiteSpace(x.LogicalAddress)))
			{
				MessageBox.Show(LS("DravaVik.Addin.GPathCanNotBeEmpty", "寻址不能为空！"),
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}

			//客户插件列表（任何端口与映射条件下 寻址均不可相同）
			var dravaVikIoMapDataList =
				DravaVikIOMapDataList.Where(x => !x.IsDeleted).GroupBy(x => x.LogicalAddress);
			if(dravaVikIoMapDataList.Any(gx => gx.Count() > 1))
			{
				MessageBox.Show(LS("DravaVik.Addin.ExistsSameGPath", "存在相同的寻址！"), "NcConfig",
					MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}
			if (DravaVikIOMapDataList.Any(x => !x.IsDeleted && x.IsNameUnStandard))
			{
				var outDravaVikIoMapDataList =
					DravaVikIOMapDataList.Where(x => x.IsNameUnStandard);
				var messageContent = LS("DravaVik.Addin.NameCannotBeEmpty", "名称不能为空");
				ShowMessage(outDravaVikIoMapDataList, messageContent);
				return false;
			}

			//寻址字符应符合规定
			if (DravaVikIOMapDataList.Any(x => !x.IsDeleted && x.IsLogicalAddressUnStandard))
			{
				var outDravaVikIoMapDataList =
					DravaVikIOMapDataList.Where(x => x.IsLogicalAddressUnStandard);
				var messageContent = Localizer.LS("DravaVik.Addin.LogicalAddressOutOfSpecification", "寻址仅能包含数字、字母、下划线，且必须以字母开头");
				ShowMessage(outDravaVikIoMapDataList, messageContent);
				return false;
			}
			
			// The merge takes in every node of the default file, including those without a Port
			// attribute that the grid never shows, so a row matched to its node by GUID and given
			// another node's address shows up here as a duplicate.
			var modDravaVikMod = _modFileManager.Open(_defaultDravaVikModPath);
			//相同的寻址应给提醒
			if (SetDravaVikModData(modDravaVikMod)
				.Where(x => !x.IsDeleted)
				.GroupBy(x => x.LogicalAddress).Any(gx => gx.Count() > 1))
			{
				MessageBox.Show(LS("DravaVik.Addin.ExistsSameGPathInDravaVikModFile", "参数扩展与端口扩展中存在相同的寻址！"), "NcConfig",
					MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}

			if (!base.CanSaveOverride())
			{
				return false;
			}
			return true;
		}
		private  void ShowMessage(IEnumerable<DravaVikModModel> models, string msg)
		{
			// Lists the formatted GPaths of the given rows in parentheses before the message,
			// joined by "、" with the trailing separator trimmed; two rows give "(first、second)"
			// followed by the text.
			var sb = new StringBuilder();
			foreach (var dravaVikIoMapModel in models)
			{
				sb.Append(dravaVikIoMapModel.GPath.Format("#") + "、");
			}
			MessageBox.Show("(" + sb.ToString().TrimEnd('、') + ")" + msg, "NcConfig",
				MessageBoxButton.OK, MessageBoxImage.Asterisk);
		}
		protected override void SaveOverride()
		{
			// The steps run in a fixed order inside one try: pending attach info goes to
			// AttachInfoManager, the rows are merged with the default file, a new mod file is
			// built, and then the mod file, port mappings, IOMap.cfg and IO map service are
			// written one after another. An exception stops the remaining steps and only shows a
			// message, so earlier writes stay done.
			try
			{
				//0.添加客户插件-附加属性
				AttachInfoDic.ForEach(x => AttachInfoManager.AddPhysicalGPathAttachInfoPair(x.Key, x.Value));
				// PrivatePortList must be empty before CreateModNode refills it in the loop below.
				PrivatePortList.Clear();

				//1. 生成IOMapping集合
				var iomappingCollection = _ioMapManager.Load(false).ToList();
				
				//2. 修改cfg数据集合
				var modDravaVikMod = _modFileManager.Open(_defaultDravaVikModPath);
                var newDravaVikModModels =  SetDravaVikModData(modDravaVikMod);
				
				//--------------------------------------写cfg-----------------------------------
				//客户端口配置文件模版
				var modFileNew = new ModFile();
				// The DravaVik section is rebuilt from scratch, so any node absent from the merged
				// list is dropped from the written file; models with a blank address are skipped.
				modFileNew.AddMod("DravaVik", new List<ModNode>());
				foreach (var model in newDravaVikModModels.Where(
					         model => !string.IsNullOrWhiteSpace(model.LogicalAddress)))
				{
					//删除状态
					if (model.IsDeleted)
					{
						// A deleted row is left out of the mod file; its IO map entry stays but
						// loses its physical path.
						var iomappingItem = iomappingCollection.FirstOrDefault(x =>
							x.LogicalGPath.Format("#").Equals(model.GPath.Format("#")));
						if (iomappingItem != null)
							iomappingItem.PhysicalGPath = "";
						continue;
					}
					//修改和新增状态
					//创建DravaVik.mod的node
					var modNodeDravaVik =  CreateModNode(model);
					// Nodes are stored under their name, so a later model with the same name
					// replaces an earlier one.
					modFileNew[$"/DravaVik/{modNodeDravaVik.Name}"] = modNodeDravaVik;
					//创建IOMap
					if (model.Properties == null)
						continue;
					// Only rows whose Port property has text get an IO map entry through
					// SetIoMaps.
					if (model.Properties.Any(x => x.PropertyName.Equals("Port") && !string.IsNullOrWhiteSpace(x.PropertyDescription)))
                   {
						SetIoMaps(ref iomappingCollection,  model);
					}
				}
				//IOMapping,需处理PrivatePortList 各模块端口都存在的情况
				base.AttachInfoDic.Clear();
				//写DravaVik.mod文件
				modFileNew.SaveChanges(_oemDravaVikModPath);
				// The empty collection and the default IsEnabled of true select the branch that
				// adds or replaces the mappings collected in PrivatePortList, after which the port
				// mappings are saved.
				UpdateToCompletePortMappings_DravaVik( new ObservableCollection<MappingPort>());
				//写IOMap.cfg文件
				SaveDravaVik(iomappingCollection, _oemIOMapPath);
				
				//写IOMap.cfw文件 
				_ioMapManager.Save(iomappingCollection);
				// Reloads addresses from the saved IO map and drops pending attach info;
				// ClearDacFilesWithTipsCommand runs last, so it runs only when no earlier step
				// threw.
				RefreshDataItem(true);
				new NcConfig.Controls.ClearDacFilesWithTipsCommand().Run();
			}
			catch (Exception ex)
			{
				MessageBox.Show(LS("DravaVik.Addin.IOMapSaveFailed", "客户插件端口设置保存失败！") + ex, "NcConfig",
					MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// 将配置保存到文件
		/// </summary>
		public void SaveDravaVik( IEnumerable<LaserIOMapItem> items, string filepath)
		{
			try
			{
				// Null items leave the file untouched. An existing file is loaded and edited in
				// place; otherwise a document with a bare IO root is started.
				if (items == null) return;
				var doc = new System.Xml.XmlDocument();
				if (File.Exists(filepath))
					doc.Load(filepath);
				else
				{
					var node = doc.CreateElement("IO");
					doc.AppendChild(node);
				}

				var root = (doc["IO"]);
				var mapping = doc["IO"];
				// Items with an outer-port or blank physical path are set to ItemLevel.Current,
				// and only Current items are kept; CustomPort logical paths come first, then types
				// with the lowest bit set before the rest.
				var list = items.Select(x =>
				{
					if (x.PhysicalGPath.IsOuterPortPath() || string.IsNullOrWhiteSpace(x.PhysicalGPath))
						x.ItemLevel = ItemLevel.Current;
					return x;
				}).Where(x => x.ItemLevel == ItemLevel.Current).OrderBy(item => item.LogicalGPath.Contains("CustomPort") ? 0 : 1)
					.ThenBy(item => ((int)item.PortType & 1) == 1 ? 0 : 1).ToList();
				foreach (var laserIoMapItem in list)
				{
					if (!(laserIoMapItem.PhysicalGPath.CheckOutsidePort() || string.IsNullOrEmpty(laserIoMapItem.PhysicalGPath) || laserIoMapItem.ItemLevel != 0)) continue;
					if (!DravaVikIOMapDataList.Any(x => x.GPath == laserIoMapItem.LogicalGPath)) continue;
					var key = laserIoMapItem.PortType.HasFlag(PortTypes.DigitalInput) ? "I" : "O";
					var node = doc.CreateElement(key);
					node.SetAttribute("L", laserIoMapItem.LogicalGPath);
					node.SetAttribute("P", laserIoMapItem.PhysicalGPath ?? string.Empty);
					var childnodes = mapping.ChildNodes;
					if (childnodes.Count > 0)
					{
						// The children are copied to a list first so removing them does not
						// disturb the loop. An element with the same L is removed so each logical
						// path appears once, with its new element at the end; an element whose L
						// is in the written list but belongs to no row of this grid is removed
						// too, while elements outside the list stay.
						foreach (System.Xml.XmlNode oriNodeItem in childnodes.Cast<System.Xml.XmlNode>().ToList())
						{
							if (oriNodeItem.Attributes["L"].Value == node.Attributes["L"].Value)
							{
								mapping.RemoveChild(oriNodeItem);
							}
							//防止iomap与allshared文件不同，定存储不弃
							if (DravaVikIOMapDataList.Any(x => x.GPath == oriNodeItem.Attributes["L"].Value) || !list.Any(x => x.LogicalGPath == oriNodeItem.Attributes["L"].Value)) continue;
							mapping.RemoveChild(oriNodeItem);
						}
					}
					mapping.InsertAfter(node,mapping.LastChild);
				}

				doc.Save(filepath);
			}
			catch (Exception ex)
			{
				// Failures show a localized message and are not rethrown, so SaveOverride goes on
				// to save the IO map service.
				MessageBox.Show(ResourceService.GetString("LaserNcConfigPlus.Addin.IOMapFileSaveFailed") + ex.Message,
					"NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// 更新映射表
		/// </summary>
		/// <param name="mappingPorts"></param>
		/// <param name="needSave"></param>
		/// <param name="IsEnabled"></param>
		private void UpdateToCompletePortMappings_DravaVik(ObservableCollection<MappingPort> mappingPorts,
			bool needSave = true, bool IsEnabled = true)
		{
			// With IsEnabled, each PrivatePortList mapping missing from PortMappingViewModel is
			// added, flagged IsLogicAddressModified and its Desc queued for GenericDescFile, and a
			// registered mapping that differs (by !=) is replaced; only additions mark that view
			// model modified. Without IsEnabled, the ComponentMappingPort entries lose their
			// physical address instead.
			var portMappingViewModel = PortMappingViewModel.Instance;
			var mapPortsPhysical = portMappingViewModel.PortMappings; // iomap.cfg
			var mapPorts = portMappingViewModel.PortMappings.ToDictionary(p => p.LogicAddress, p => p);
			var reqDictionary = new Dictionary<string, string>();
			var isChanged = false;
			if (!IsEnabled)
			{
				foreach (var privatePort in PrivatePortList)
				{
					if (privatePort == null) continue;
					if (!(privatePort is ComponentMappingPort port)) continue;
					port.PhysicalAddress = "";
					// A registered port at default and OEM map keeps its table address only when
					// mappingPorts also holds its logic address; an unregistered one is added back
					// to the table. Other ports are removed from the table when registered.
					if (port.IsAtDefaultAndOemMap)
					{
						//在copymap中找处理
						if (mapPorts.ContainsKey(port.LogicAddress))
						{
							//判断当前模块端口数据是否被修改，需考虑端口复用情况
							var _mapPorts = mappingPorts.ToDictionary(p => p.LogicAddress, p => p);
							if (!_mapPorts.ContainsKey(port.LogicAddress))
							{
								mapPorts[port.LogicAddress].PhysicalAddress = "";
							}
						}
						//找不到逻辑寻址
						else
						{
							mapPortsPhysical.Add(port);
							isChanged = true;
						}
					}
					else
					{
						if (mapPorts.ContainsKey(port.LogicAddress))
						{
							portMappingViewModel.RemovePortMapping(port);
						}
					}
				}
			}
			else
			{
				foreach (var mappingPort in PrivatePortList)
				{
					if (mappingPort == null) continue;
					if (!mapPorts.ContainsKey(mappingPort.LogicAddress))
					{
						mappingPort.IsLogicAddressModified = true;
						reqDictionary.Add(mappingPort.LogicAddress, mappingPort.Desc);
						portMappingViewModel.AddPortMapping(mappingPort);
						isChanged = true;
					}
					else if (mapPorts[mappingPort.LogicAddress] != mappingPort)
					{
						portMappingViewModel.RemovePortMapping(mapPorts[mappingPort.LogicAddress]);
						portMappingViewModel.AddPortMapping(mappingPort);
					}
				}
			}
			
			//CopyMap也排除端口重复，如果更新了CopyMap则其ViewModel为已修改状态
			if (isChanged)
				portMappingViewModel.IsModified = true;

			//修改添加映射表描述
			MachineComponentsViewModel.Instance.UnModifyCompletePortMappingViewModel();
			// Descriptions for newly added mappings are written through GenericDescFile, and the
			// table is saved unless needSave is false.
			MachineComponentsViewModel.Instance.GenericDescFile(reqDictionary);
			if (needSave)
				portMappingViewModel.Save();
		}

		private IEnumerable<DravaVikIOMapModel> SetDravaVikModData(ModFile modDravaVikMod)
		{
			// Starts from every node of the default file, including those without a Port
			// attribute, numbered from 1, then overlays the grid rows; a grid row with no GUID is
			// skipped. Because GetDravaVikIoMapModel gives a node without a GUID a fresh one, such
			// nodes can only be matched by logical address: file nodes A (GUID g1) and B (no GUID)
			// with grid rows A, B and a new C give A's row via g1, B's row via its address, and C
			// appended.
			var result = new List<DravaVikIOMapModel>();
			//初始化*.mod
			var index = 1;
			foreach (var node in modDravaVikMod.Nodes("DravaVik"))
			{
				var model = GetDravaVikIoMapModel(node, index);
				result.Add(model);
				index++;
			}
			//筛选出最终*.mod
			foreach (var dravaVikIoMapModel in DravaVikIOMapDataList)
			{
				var guid = dravaVikIoMapModel.Properties?.FirstOrDefault(x => x.PropertyName.Equals("GUID"))?.PropertyDescription;
				if (string.IsNullOrWhiteSpace(guid))
					continue;
				//以GUID为唯一判断值
				var indexModel = result.ToList().FindIndex(q =>
					q.Properties != null && q.Properties.Any(s =>
						s.PropertyName.Equals("GUID") && s.PropertyDescription.Equals(guid)));
				// No GUID match: a file row with the same address is replaced unless the grid row
				// is deleted, in which case the file row stays; with no address match either, the
				// grid row is appended, deleted or not.
				if (indexModel == -1)
				{
					//判断cfg文件是否已有的删除特殊情况
					var logicalAddressModel = result.ToList().FindIndex(q =>
						q.LogicalAddress.Equals(dravaVikIoMapModel.LogicalAddress));
					if (logicalAddressModel != -1)
					{
						if (!dravaVikIoMapModel.IsDeleted)
							result[logicalAddressModel] = dravaVikIoMapModel;
					}
					else
					{
						result.Add(dravaVikIoMapModel);
					}
				}
				else if (result[indexModel].IsDeleted)
				{
					// A GUID match whose file row is marked deleted is dropped from the result.
					base.AttachInfoDic.ToList().RemoveAll(x =>
						x.Key.Format("#").Equals(result[indexModel].PhysicalAddress.Format("#")));
					result.RemoveAt(indexModel);
				}
				else
				{
					// Otherwise the grid row replaces the file row it matched by GUID, carrying
					// the user's edits into the save.
					result[indexModel] = dravaVikIoMapModel;
				}
			}

			return result;
		}

		/// <summary>
		/// 创建DravaVik的ModNode
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
        private static ModNode CreateModNode(DravaVikIOMapModel model)
		{
			//从GPath去掉前缀
			var gPath = model.GPath.Replace("#DravaVik.", "");
			// Builds one mod node named after the GPath without its #DravaVik. prefix, typed by
			// DataType and valued by DefaultValue. A display name becomes a localizable Name
			// attribute: node Lamp named Work lamp gets "${LS:DravaVik.Lamp,Work lamp}".
			var modNode = new ModNode
			{
				Type = model.DataType.ToString(),
				Name = gPath,
				Value = model.DefaultValue
			};
			if (!string.IsNullOrWhiteSpace(model.Name))
			{
				//创建Name属性
				modNode.Attrs.Add("Name", "${LS:DravaVik." + gPath + "," + model.Name + "}");
			}
			//无属性
			if (model.Properties == null || model.Properties.Count == 0)
			{
				return modNode;
			}
			// A row counts as port-enabled when its Port property is marked saved; that decides
			// how Desc is written and whether its mapping goes into PrivatePortList.
			var isPortEnabled = model.Properties.ToList().Any(x=>x.PropertyName.Equals("Port") && x.IsSave == true);
			//创建DravaVik其他属性
			var strCheckValueLE = string.Empty;
			var strCheckValueGE = string.Empty;


			foreach (var property in model.Properties)
			{
				// A display name forces Desc to be saved. Port-enabled rows always take Desc text
				// from the name; other rows use the Desc text and fall back to the name when it is
				// blank. Format gets its %f prefix back, LE and GE are held for Check, and any
				// other saved property with text, such as Port, is written as it stands.
				if (property.PropertyName.Equals("Desc") && !string.IsNullOrWhiteSpace(model.Name))
				{
					property.IsSave = true;
				}
				//属性存在，生成Node属性
                if(property.IsSave)
				switch (property.PropertyName)
				{
					case "LE":
						strCheckValueLE = property.PropertyDescription;
						break;
					case "GE":
						strCheckValueGE = property.PropertyDescription;
						break;
					case "Format":
						modNode.Attrs.Add(property.PropertyName, "%f" + property.PropertyDescription);
						break;
					case "Desc":
						if (isPortEnabled)
						{
							modNode.Attrs.Add(property.PropertyName,
								"${LS:DravaVik.Desc_" + modNode.Name + "," + model.Name + "}");
						}
						else
						{
							modNode.Attrs.Add(property.PropertyName,
								!string.IsNullOrWhiteSpace(property.PropertyDescription)
									? "${LS:DravaVik.Desc_" + modNode.Name + "," + property.PropertyDescription + "}"
									: "${LS:DravaVik.Desc_" + modNode.Name + "," + model.Name + "}");
						}

						break;
					default:
					{
						if (!string.IsNullOrWhiteSpace(property.PropertyDescription))
						{
							modNode.Attrs.Add(property.PropertyName, property.PropertyDescription);
						}

						break;
					}
				}
			}

			if (isPortEnabled && model.PortMapping != null)
			{
				// The mapping takes the row's current GPath as its logic address, and
				// PrivatePortList keeps one mapping per logic address, replacing an earlier one.
				model.PortMapping.LogicAddress = model.GPath;
				//针对指定端口的初始端口
				var indexMapping = PrivatePortList.ToList().FindIndex(x => x.LogicAddress == model.GPath);
				if (indexMapping != -1)
					PrivatePortList[indexMapping] = model.PortMapping;
				else
					PrivatePortList.Add(model.PortMapping);
			}
			if (!string.IsNullOrWhiteSpace(strCheckValueLE) ||
			    !string.IsNullOrWhiteSpace(strCheckValueGE))
			{
				// Written in the layout GetRangeByAttrCheck reads; with LE 100 and a blank GE the
				// text is "{LE = 100,GE = }".
				modNode.Attrs.Add("Check", "{LE = " + strCheckValueLE + ",GE = " + strCheckValueGE + "}");
			}
			return modNode;
		}
		/// <summary>
		/// 设置IOMap
		/// </summary>
		/// <param name="ioMapCollection"></param>
		/// <param name="item"></param>
		private static void SetIoMaps(ref List<LaserIOMapItem> ioMapCollection,
			DravaVikIOMapModel item)
		{
			//移除原DravaVikIOMapModel逻辑寻址行；
			if (item.GPath.Format("#") != item.UnmodifiedGPath.Format("#"))
			{
				// When the row's GPath was renamed, the IO map entry under the old path is removed
				// so the old logical path leaves the map.
				var currenceDravaVikIoMapModelIndex = ioMapCollection.FindIndex(x => x.LogicalGPath.Format("#").Equals( item.UnmodifiedGPath.Format("#")));
				if (currenceDravaVikIoMapModelIndex != -1)
				{
					var laserIoMapItem = ioMapCollection[currenceDravaVikIoMapModelIndex];
					ioMapCollection.Remove(laserIoMapItem);
				}
			}
			//IOMapping存在（物理不为空）
			if (ioMapCollection.Any(x => x.LogicalGPath.Format("#").Equals( item.GPath.Format("#"))))
			{
				// An existing entry for the current path takes the mapping's physical address and
				// the row's port type; without a mapping it is left as is.
				var laserIoMapItem = ioMapCollection.FirstOrDefault(x =>
					x.LogicalGPath.Format("#").Equals( item.GPath.Format("#")));
				if (laserIoMapItem != null && item.PortMapping != null)
				{
					laserIoMapItem.PhysicalGPath = item.PortMapping.PhysicalAddress;
					laserIoMapItem.PortType = item.PortType;
					// Edited on this page, so saved into the edited layer (the IO map service writes only that layer).
					laserIoMapItem.ItemLevel = ItemLevel.Current;
				}
				return;
			}
			//不存在，添加新行
			if (item.PortMapping != null)
			{
				// A new entry is added only when the row has a mapping, using the formatted GPath
				// as logical path.
				var laserIo = new LaserIOMapItem
				{
					LogicalGPath = item.GPath.Format("#"),
					PhysicalGPath = item.PortMapping.PhysicalAddress,
					PortType = item.PortType,
					ItemLevel = ItemLevel.Current
				};
				ioMapCollection.Add(laserIo);
			}
		}

		public void OnSelectedItemChanged(object sender, SelectionChangedEventArgs e)
        {
	        // Handler for a DataGrid event: sender must be a DataGrid, its CurrentItem rather than
	        // the selection decides the edited row, and any non-row clears it.
	        var selectedItem = (sender as DataGrid).CurrentItem as DravaVikIOMapModel;
	        if (selectedItem != null)
	        {
		        EditingMember = selectedItem;
	        }
	        else
	        {
		        EditingMember = null;  
	        }
        }
        private void OnEditingItemIsChanged(object sender, EventArgs e)
		{
			// Shared sink for edit notifications from rows and their properties; any such edit
			// marks the page modified.
			IsModified = true;
		}

		/// <summary>
		/// 关闭
		/// </summary>
		public override void Dispose()
		{
			foreach (var item in DravaVikIOMapDataList)
			{
				// Detaches the handlers added in GetDravaVikIoMapModel and AddItem so the rows no
				// longer keep this view model alive.
				foreach (var modNodeProperty in item.properties)
				{
					modNodeProperty.EditingItemIsChanged -= OnEditingItemIsChanged;
				}
				item.EditingItemIsChanged -= OnEditingItemIsChanged;
			}
			base.Dispose();
		}
        #endregion 重写方法
    }
}
