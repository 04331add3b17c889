/*
 * Base for machine component add-ins. On first access it loads per-add-in settings from XML files
 * in AssemblyLocation: stub bindings, displayed parameters, panel commands, M functions and IO
 * ports. Most of these are cached in a backing field, or left empty if parsing throws. The
 * add-in's own port list is reconciled with the shared PortMappingViewModel.Instance collection.
 * Enabling adds or replaces its logic addresses there; disabling clears or removes them, unless
 * another active add-in on a shared axis still uses the address. The constructor registers the
 * instance with MachineComponentsViewModel.Instance, subscribes to port and machine changes, and
 * sets IsEnabled from the TOC list, which pushes ports into the shared map. Loadnccfg fills the
 * same properties from an .nccfg file through the Get* helpers instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using NcConfig;
using NcConfig.Controls;
using ICSharpCode.Core;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections.ObjectModel;
using System.Resources;
using System.Windows;


namespace Machine
{
	public abstract class BasicAddin : ViewModel
	{
		#region 外部调用

		/// <summary>
		/// Prefix matched with StartsWith against PMC bus controller names in
		/// BuildComponentMappingPort; the first match's ControllerObjectName replaces the {LD}
		/// placeholder in physical addresses.
		/// </summary>
		public const string LDFLAG = "LD";
		/// <summary>
		/// 生成ini文件时需要的资源文件
		/// </summary>
		public List<string> NeedBuildResourceList { get; set; } = new List<string>();

		/// <summary>
		/// toc类别
		/// </summary>
		public string Category { get; set; } = "Component";

		/// <summary>
		/// 归属轴
		/// </summary>
		public List<int> OwnerAxes { get; set; } = new List<int>();

		/// <summary>
		/// 轴使能配置文件
		/// </summary>
		public virtual string AxisEnableNccfg
		{
			get
			{
				return Path.Combine(AssemblyLocation, "AxisEnable.nccfg");
			}
		}

		#region Stub

		/// <summary>
		/// Null means not yet loaded; the getter fills it on first read, and assigning null through
		/// the setter makes the next read parse the file again.
		/// </summary>
		Dictionary<string, string> ncprogStubBindings;
		/// <summary>
		/// Ncprog替换的的Stub
		/// </summary>
		public Dictionary<string, string> NcprogStubBindings
		{
			get
			{
				if (ncprogStubBindings == null)
				{
					Dictionary<string, string> tempDic = new Dictionary<string, string>();
					string xmlPath = AssemblyLocation + "\\NcprogStub.xml";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(xmlPath);
						XmlNode xn = xmlDoc["NcprogStub"];
						// A child becomes a Stub to Value pair only when both attributes are
						// non-empty; a repeated Stub makes Add throw, which empties the whole
						// dictionary in the catch below.
						for (int i = 0; i < xn.ChildNodes.Count; i++)
						{
							XmlNode xn_t = xn.ChildNodes[i];
							string stub = xn_t.Attributes["Stub"]?.Value;
							string value = xn_t.Attributes["Value"]?.Value;
							if (!string.IsNullOrEmpty(stub) && !string.IsNullOrEmpty(value))
							{
								tempDic.Add(stub, value);
							}
						}
					}
					catch (Exception)
					{
						// A missing file, a root element that is not NcprogStub, or a duplicate
						// Stub all end here; the empty dictionary is still cached, so the file is
						// not reread until the setter resets the field.
						tempDic.Clear();
					}
					ncprogStubBindings = tempDic;
				}
				return ncprogStubBindings;
			}
			set
			{
				ncprogStubBindings = value;
			}
		}


		Dictionary<string, string> targetStubBindings;
		/// <summary>
		/// Target替换的的Stub
		/// </summary>
		public Dictionary<string, string> TargetStubBindings
		{
			get
			{
				// Same loading scheme as NcprogStubBindings, reading TargetStub.xml with a
				// TargetStub root.
				if (targetStubBindings == null)
				{
					Dictionary<string, string> tempDic = new Dictionary<string, string>();
					string xmlPath = AssemblyLocation + "\\TargetStub.xml";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(xmlPath);
						XmlNode xn = xmlDoc["TargetStub"];
						for (int i = 0; i < xn.ChildNodes.Count; i++)
						{
							XmlNode xn_t = xn.ChildNodes[i];
							string stub = xn_t.Attributes["Stub"]?.Value;
							string value = xn_t.Attributes["Value"]?.Value;
							if (!string.IsNullOrEmpty(stub) && !string.IsNullOrEmpty(value))
							{
								tempDic.Add(stub, value);
							}
						}
					}
					catch (Exception)
					{
						tempDic.Clear();
					}
					targetStubBindings = tempDic;
				}
				return targetStubBindings;
			}
			set
			{
				targetStubBindings = value;
			}
		}
		#endregion

		#region 显示参数
		List<ParamEntity> paramView;
		/// <summary>
		/// 显示参数
		/// </summary>
		public List<ParamEntity> ParamView
		{
			get
			{
				if (paramView == null)
				{
					List<ParamEntity> tempParamView = new List<ParamEntity>();
					string xmlPath = AssemblyLocation + "\\ParamView.xml";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(xmlPath);
						XmlNode xn = xmlDoc["ParamView"];
						// The root MainNo is the default for every child; a child's own MainNo
						// overrides it, so with root MainNo="5" a child without MainNo gets "5".
						string mainNo = xn.Attributes["MainNo"]?.Value;
						for (int i = 0; i < xn.ChildNodes.Count; i++)
						{
							XmlNode xn_t = xn.ChildNodes[i];
							ParamEntity param = new ParamEntity();
							// A child without a Path is still added, with neither Path nor MainNo
							// set.
							if (xn_t.Attributes["Path"] != null)
							{
								param.Path = xn_t.Attributes["Path"].Value;
								param.MainNo = xn_t.Attributes["MainNo"] == null ? mainNo : xn_t.Attributes["MainNo"].Value;
							}
							// Bus is optional; a missing or non-numeric value leaves
							// ControllerType at its default.
							if (int.TryParse(xn_t.Attributes["Bus"]?.Value, out int bus))
							{
								param.ControllerType = bus;
							}
							tempParamView.Add(param);
						}
					}
					catch (Exception)
					{ tempParamView.Clear(); }
					paramView = tempParamView;
				}
				return paramView;
			}
			protected set
			{
				paramView = value;
			}
		}
		Order paramOrder;
		/// <summary>
		/// 显示参数位置
		/// </summary>
		public Order ParamOrder
		{
			get
			{
				if (paramOrder == null)
				{
					// Reads the same ParamView.xml, looking only at Before and After children. If
					// either value is missing or empty, or loading throws, paramOrder stays null
					// and every later read parses the file again.
					string xmlPath = AssemblyLocation + "\\ParamView.xml";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(xmlPath);
						XmlNode xn = xmlDoc["ParamView"];
						string before = null, after = null;
						for (int i = 0; i < xn.ChildNodes.Count; i++)
						{
							XmlNode xn_t = xn.ChildNodes[i];
							if (xn_t.Name == "Before")
							{
								before = xn_t.Attributes["Value"]?.Value;
							}
							else if (xn_t.Name == "After")
							{
								after = xn_t.Attributes["Value"]?.Value;
							}
						}
						if (!string.IsNullOrEmpty(before) && !string.IsNullOrEmpty(after))
						{
							paramOrder = new Order(before, after);
						}
					}
					catch (Exception)
					{ }
				}
				return paramOrder;
			}
		}
		#endregion

		#region 操作面板
		ObservableCollection<Command> commands;
		/// <summary>
		/// 操作面板按钮
		/// </summary>
		public virtual ObservableCollection<Command> Commands
		{
			get
			{
				if (commands == null)
				{
					// The collection is assigned before parsing, so on failure the cleared
					// collection is kept and returned rather than retried.
					commands = new ObservableCollection<Command>();
					string xmlPath = AssemblyLocation + "\\PanelButton.xml";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(xmlPath);
						XmlNode xn = xmlDoc["PanelButton"];
						for (int i = 0; i < xn.ChildNodes.Count; i++)
						{
							XmlNode xn_t = xn.ChildNodes[i];
							// The null-conditional on Attributes skips nodes such as comments,
							// whose Attributes is null, instead of throwing.
							string showName = xn_t.Attributes?["ShowName"]?.Value;
							string realName = xn_t.Attributes?["RealName"]?.Value;
							if (!string.IsNullOrEmpty(showName) && !string.IsNullOrEmpty(realName))
							{
								commands.Add(new Command(showName, realName));
							}
						}
					}
					catch (Exception)
					{
						commands.Clear();
					}
				}
				return commands;
			}
			protected set
			{
				commands = value;
			}
		}

		#endregion

		#region 调用函数
		/// <summary>
		/// 添加调用函数
		/// </summary>
		List<MFunction> functions;
		public List<MFunction> Functions
		{
			get
			{
				if (functions == null)
				{
					functions = new List<MFunction>();
					string xmlPath = AssemblyLocation + "\\MFunctions.xml";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(xmlPath);
						XmlNode xn = xmlDoc["Functions"];
						// An Action node gives one MFunction, with ShowAsPort set only for the
						// exact text "True". A Port node gives two entries for the same path,
						// first PortOpen and then PortClose. Nodes with other names or without a
						// Path are ignored.
						foreach (var item in xn.ChildNodes)
						{
							XmlNode xn_t = item as XmlNode;
							string fPath = xn_t.Attributes?["Path"]?.Value;
							if (!string.IsNullOrEmpty(fPath))
							{
								if (xn_t.Name == "Action")
								{
									MFunction fun = MFunction.New(MFunction.FType.Action, fPath);
									string showAsPort = xn_t.Attributes?["ShowAsPort"]?.Value;
									if (!string.IsNullOrEmpty(showAsPort) && showAsPort == "True")
									{
										fun.ShowAsPort = true;
									}
									functions.Add(fun);
								}
								else if (xn_t.Name == "Port")
								{
									functions.Add(MFunction.New(MFunction.FType.PortOpen, fPath));
									functions.Add(MFunction.New(MFunction.FType.PortClose, fPath));
								}
							}
						}
					}
					catch (Exception)
					{
						functions.Clear();
					}
				}
				return functions;
			}
			protected set
			{
				functions = value;
			}
		}
		#endregion

		#region 端口
		ObservableCollection<MappingPort> privatePortMappings;
		//addin初始化时预先读取端口
		public virtual ObservableCollection<MappingPort> PrivatePortMappings
		{
			get
			{
				if (privatePortMappings == null)
				{
					// ToDictionary needs distinct LogicAddress values in the shared collection;
					// this call runs outside the try block below.
					ObservableCollection<MappingPort> reservedPortMappings = PortMappingViewModel.Instance.PortMappings;
					Dictionary<string, MappingPort> reservedMap = reservedPortMappings.ToDictionary(p => p.LogicAddress, p => p);

					privatePortMappings = new ObservableCollection<MappingPort>();
					string xmlPath = AssemblyLocation + "\\Port.xml";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(xmlPath);
						XmlNode xn = xmlDoc["IO"];
						for (int i = 0; i < xn.ChildNodes.Count; i++)
						{
							XmlNode xn_t = xn.ChildNodes[i];
							if (xn_t.NodeType != XmlNodeType.Element)
							{
								continue;
							}
							PortType pType;
							if (string.Compare(xn_t.Name, "I") == 0)
							{
								pType = PortType.PortInput;
							}
							else if (string.Compare(xn_t.Name, "O") == 0)
							{
								pType = PortType.PortOutput;
							}
							else
							{
								break;
							}
							string lAddr = xn_t.Attributes["L"]?.Value ?? "";
							string desc = xn_t.Attributes["D"]?.Value ?? "";
							if (!string.IsNullOrEmpty(lAddr))
							{
								// Stores the raw template address before axis substitution, so the
								// disable logic can substitute other axis numbers into it later.
								if (lAddr.Replace(" ", "").Contains("{Axis}") && !AxisPort.Contains(lAddr))
								{
									AxisPort.Add(lAddr);
								}
								// A component without owner axes keeps its addresses as written; with
								// axes 2 and 5 only 2 is substituted, so "X{Axis}" becomes "X2".
								if (OwnerAxes.Count > 0)
								{
									lAddr = Regex.Replace(lAddr, @"{ *Axis *}", OwnerAxes[0].ToString());
									desc = Regex.Replace(desc, @"{ *Axis *}", OwnerAxes[0].ToString());
								}
								ComponentMappingPort port = null;
								// When the shared map already has this logic address, the new port
								// takes over its physical address and replaces that entry in
								// place, so both collections then hold the same object. Otherwise
								// the port starts with an empty physical address and the shared
								// collection is left unchanged.
								if (reservedMap.ContainsKey(lAddr))
								{
									port = new ComponentMappingPort(lAddr, desc, pType, reservedMap[lAddr].PhysicalAddress, null);//使用PortMapping.Xml中的物理地址
									for (int j = 0; j < reservedPortMappings.Count; j++)
									{
										if (reservedPortMappings[j].LogicAddress.Equals(lAddr))
										{
											reservedPortMappings[j] = port;
											break;
										}
									}
								}
								else
								{
									port = new ComponentMappingPort(lAddr, desc, pType, "");
								}
								privatePortMappings.Add(port);
							}
						}
					}
					catch (Exception)
					{
						// Only the private list is emptied; entries already replaced in the shared
						// collection stay replaced.
						privatePortMappings.Clear();
					}
				}
				return privatePortMappings;
			}
			set
			{
				privatePortMappings = value;
			}
		}

		#region 需要更新的物理端口necessaryPortMappings
		bool isModified;
		public override bool IsModified
		{
			get
			{
				return isModified;
			}
			set
			{
				// IsModifiedChanged fires only on a real change, and with null event args.
				if (value == isModified) return;

				isModified = value;
				IsModifiedChanged?.Invoke(this, null);
			}
		}

		/// <summary>
		/// TargetStub匹配的端口
		/// 生成Map时myStub参数等于Value的值
		/// </summary>
		protected List<string> AxisPort { get; } = new List<string>();

		/// <summary>
		/// addin启用与否属性更新后，
		/// 若属性显示启用，则将私有端口映射添加到端口映射中
		/// 若属性显示禁用，则将私有端口映射从端口映射中移除
		/// 最终在注册端口映射后调用Save保存，并且生成matral文件：c_xml
		/// </summary>
		public virtual void UpdatePrivatePortMappings()
		{
			// 取消订阅
			foreach (var item in PrivatePortMappings)
			{
				// Reading PrivatePortMappings here can itself trigger a load. Handlers are removed
				// first so the discarded port objects no longer mark this add-in modified.
				item.PropertyChanged -= MappingPortChagngedHandler;
			}
			// 清除并置空
			privatePortMappings.Clear();
			// Nulling the field makes the next read parse Port.xml again, using the current
			// OwnerAxes for the {Axis} substitution.
			privatePortMappings = null;
			// 重新订阅
			foreach (var item in PrivatePortMappings)
			{
				item.PropertyChanged += MappingPortChagngedHandler;
			}
			RaisePropertyChanged("PrivatePortMappings");
		}

		/// <summary>
		/// Passes an empty exclusion set, so disabling clears the physical address of every
		/// matching shared entry.
		/// </summary>
		public void UpdateToCompletePortMappings(bool needSave = true)
		{
			UpdateToCompletePortMappings_Basic(new ObservableCollection<MappingPort>(), needSave);
		}

		/// <summary>
		/// The collection is used only when disabling: shared entries whose logic address appears
		/// in it keep their physical address.
		/// </summary>
		public void UpdateToCompletePortMappings(ObservableCollection<MappingPort> mappingPorts, bool needSave = true)
		{
			UpdateToCompletePortMappings_Basic(mappingPorts, needSave);
		}

		private void UpdateToCompletePortMappings_Basic(ObservableCollection<MappingPort> mappingPorts, bool needSave = true)
		{
			PortMappingViewModel reservedPMVM = PortMappingViewModel.Instance;
			ObservableCollection<MappingPort> reservedPortMappings = reservedPMVM.PortMappings;
			// Snapshot taken before any changes; later lookups in this method see the shared map
			// as it was on entry.
			Dictionary<string, MappingPort> reservedMap = reservedPortMappings.ToDictionary(p => p.LogicAddress, p => p);

			//临时储存新增加的端口描述
			Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
			// Set only when entries are added to the shared collection, so reservedPMVM.IsModified
			// is raised at most once per call.
			bool isReservedMapChange = false;

			//TOC被禁用
			if (IsEnabled == false)
			{
				foreach (MappingPort item in PrivatePortMappings)
				{
					ComponentMappingPort mpItem = item as ComponentMappingPort;
					//在TOC被禁用后，若是从属合并端口，会发生两种情况：1、合并显示；2、不显示；
					//对不显示的端口做下列处理
					if (IsAxisRelatedAddin)
					{
						// Searches every other registered add-in that shares one of this add-in's
						// owner axes for a reason to keep the port's physical address.
						bool IsNeedKeepPhyAddr = false;
						foreach (BasicAddin ay in MachineComponentsViewModel.Instance.Addins)
						{
							if (ay.Equals(this)) continue;
							//若修改的端口是合并端口，则共享合并端口的addin被禁用时，不做处理
							foreach (int axis in ay.OwnerAxes)
							{
								if (!OwnerAxes.Contains(axis)) continue;
								//TOC不要求禁用(扩展端口或其他轴端口)
								if (ay.Name == "ToolMagazine" ? !IsServoToolMagazine() : !ay.IsEnabled) continue;
								//此轴也存在共享合并的addin，且启用时产生共用端口；则在此addin被禁用时，不更改物理地址值；
								if (AxisPort.Any(p => Regex.Replace(p, @"{ *Axis *}", axis.ToString()) == item.LogicAddress))
								{
									IsNeedKeepPhyAddr = true;
								}
							}
						}
						if (IsNeedKeepPhyAddr) continue;
					}
					// The physical address is cleared on the private port object itself.
					mpItem.PhysicalAddress = "";
					if (mpItem.IsAtDefaultAndOemMap) //1、addin禁用之前的物理地址为空 或 2、addin禁用之前的物理地址为UnUsed
					{
						if (reservedMap.ContainsKey(mpItem.LogicAddress))
						{
							// A shared entry named in mappingPorts keeps its physical address; the
							// dictionary is rebuilt for each port, so a duplicate LogicAddress in
							// mappingPorts throws here.
							if (!mappingPorts.ToDictionary(p => p.LogicAddress, p => p).ContainsKey(mpItem.LogicAddress))
							{
								reservedMap[mpItem.LogicAddress].PhysicalAddress = "";
							}
						}
						else
						{
							// A disabled add-in's port not yet in the shared map is added directly
							// to the shared collection, not through AddPortMapping.
							reservedPortMappings.Add(mpItem);
							isReservedMapChange = true;
						}
					}
					else //addin禁用之前的物理地址不为空
					{
						if (reservedMap.ContainsKey(mpItem.LogicAddress))
						{
							reservedPMVM.RemovePortMapping(mpItem);
						}
					}
				}
			}

			//addin启用
			else
			{
				// When enabled, addresses missing from the shared map are added, and their
				// descriptions are collected for GenericDescFile.
				foreach (MappingPort item in PrivatePortMappings)
				{
					if (!reservedMap.ContainsKey(item.LogicAddress))
					{
						//描述处理
						item.IsLogicAddressModified = true;
						// Add throws if two private ports share a logic address, so
						// PrivatePortMappings must hold distinct addresses.
						keyValuePairs.Add(item.LogicAddress, item.Desc);

						reservedPMVM.AddPortMapping(item);
						isReservedMapChange = true;
					}
					//addin禁用再启用时,这个addin再次操作时会存在这种情况
					else if (reservedMap[item.LogicAddress] != item)
					{
						reservedPMVM.RemovePortMapping(reservedMap[item.LogicAddress]);
						reservedPMVM.AddPortMapping(item);
					}
				}
			}
			//这样处理不会有多次提示问题
			if (isReservedMapChange)
			{
				reservedPMVM.IsModified = true;
			}
			// These two calls run in both the enabled and the disabled branch.
			MachineComponentsViewModel.Instance.UnModifyCompletePortMappingViewModel();
			MachineComponentsViewModel.Instance.GenericDescFile(keyValuePairs);
			// The IsEnabled setter passes false, so toggling reconciles in memory only; Save
			// passes true and writes the shared mappings.
			if (needSave)
			{
				reservedPMVM.Save();
			}
		}
		private bool IsServoToolMagazine()
		{
			MachineComponentsViewModel mCVM = MachineComponentsViewModel.Instance;
			double val = 0;
			// True only when ReadParam succeeds and the value, truncated to int, equals 3; a
			// failed read returns false whatever val holds.
			return mCVM.ReadParam("ChangeTool", "Type", ref val) && (int)val == 3;
		}
		#endregion

		public EventHandler IsModifiedChanged;
		#endregion

		/// <summary>
		/// Reconciles and saves the shared port mappings, then reports success whatever happened
		/// inside.
		/// </summary>
		public override bool Save()
		{
			UpdateToCompletePortMappings(true);
			return true;
		}

		public void DoNothing()
		{
		}

		#endregion

		#region 内部逻辑
		protected bool IsAxisRelatedAddin { get; set; }
		protected abstract void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e);
		/// <summary>
		/// Any property change on a subscribed port marks this add-in modified, which raises
		/// IsModifiedChanged once.
		/// </summary>
		protected virtual void MappingPortChagngedHandler(object sender, PropertyChangedEventArgs e)
		{
			IsModified = true;
		}
		protected abstract string AssemblyLocation { get; }
		/// <summary>
		/// The base constructor reads PrivatePortMappings, which calls the abstract
		/// AssemblyLocation override before the derived constructor body has run. The override
		/// therefore must not depend on state set there.
		/// </summary>
		public BasicAddin(string addinName, string stubTag, string paramTag)
		{
			Name = addinName;
			StubTag = stubTag;
			ParamTag = paramTag;

			// Registration comes before the port load and the IsEnabled assignment, so the
			// shared-axis search in the disable logic already includes this instance.
			MachineComponentsViewModel.Instance.Addins.Add(this);

			RelatedNcTunes = AddInTree.BuildItems<string>(string.Format("/{0}/NcTune", addinName), "RelatedNcTune", false);
			//订阅端口属性更改事件
			foreach (MappingPort item in PrivatePortMappings)
			{
				item.PropertyChanged += MappingPortChagngedHandler;
			}
			MachineComponentsViewModel.Instance.PropertyChanged += MachinePropertyChangedHandler;
			// "Distribute" and "ServoSpindle" keep the initial true. Other add-ins take their TOC
			// membership, and a false value goes through the setter, which reconciles ports.
			if (addinName != "Distribute" && addinName != "ServoSpindle")
			{
				IsEnabled = MachineComponentsViewModel.Instance.TocList.Contains(addinName);
			}
			// Resets the flag that the IsEnabled setter may have raised, so construction alone
			// does not count as a user change.
			MachineComponentsViewModel.Instance.IsModified = false;
		}

		/// <summary>
		/// Uses the same name for the add-in, the stub tag and the parameter tag.
		/// </summary>
		public BasicAddin(string name) : this(name, name, name) { }
		public string Name { get; set; }

		public string StubTag { get; set; }

		public string ParamTag { get; set; }

		public string GroupName { get; set; }

		public List<string> RelatedNcTunes { get; set; }

		private bool isEnabled = true;
		public virtual bool CanModify
		{
			get
			{
				return MachineComponentsViewModel.Instance.IsComponentsValid(Name);
			}
		}
		public virtual bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				// Order matters: modified flags first, then the event, then port reconciliation,
				// and the property change last, as the existing note requires.
				if (value == isEnabled) return;

				isEnabled = value;
				IsModified = true;
				MachineComponentsViewModel.Instance.IsModified = true;
				IsEnabledChanged?.Invoke(this, new EventArgs());

				//这要放在下面两语句之前，不然会出现连带更改的bug。
				UpdateToCompletePortMappings(false);

				RaisePropertyChanged("IsEnabled");
			}
		}

		/// <summary>
		/// 不参与Toc的保存，但执行自己文件的保存
		/// </summary>
		public bool IsSelfSaveToc { get; set; }

		/// <summary>
		/// 不参与ParamView的保存，但执行自己文件的保存
		/// </summary>
		public bool IsSelfSaveParamView { get; set; }

		/// <summary>
		/// 不参与Port.plc的保存，但执行自己文件的保存
		/// </summary>
		public bool IsSelfSavePort { get; set; }

		/// <summary>
		/// 该组件enble的状态改变时产生该事件
		/// </summary>
		public event EventHandler IsEnabledChanged;
		public virtual void OnSavingToc() { }
		public virtual void OnSavingParamView() { }
		public virtual void OnSavingPort() { }

		/// <summary>
		/// nc文件加载时对组件中的参数重新赋值
		/// </summary>
		public virtual void OnLoadData() { }

		/// <summary>
		/// 更新NcTune功能
		/// </summary>
		public virtual void UpdateNcTune()
		{
			// Plain concatenation, so DefaultPath needs a trailing separator for the AddIns folder
			// to resolve correctly.
			string addInsDir = MachineComponentsViewModel.Instance.DefaultPath + "..\\AddIns\\";
			foreach (var title in RelatedNcTunes)
			{
				if (IsEnabled)
				{
					// Only the first match is renamed. Enabling turns "title.addin.org" into
					// "title.addin", and disabling renames "title.addin" back to
					// "title.addin.org"; MoveTo throws if the target already exists.
					string[] files = Directory.GetFiles(addInsDir, title + ".addin.org", SearchOption.AllDirectories);
					if (files.Length != 0)
					{
						FileInfo fi = new FileInfo(files[0]);
						string tempFile = files[0].Replace(".org", "");
						fi.MoveTo(tempFile);
					}
				}
				else
				{
					string[] files = Directory.GetFiles(addInsDir, title + ".addin", SearchOption.AllDirectories);
					if (files.Length != 0)
					{
						FileInfo fi = new FileInfo(files[0]);
						fi.MoveTo(files[0] + ".org");
					}
				}
			}
		}

		/// <summary>
		/// 添加轴无效代码
		/// </summary>
		public virtual void AddPluginAxis()
		{
			// Add-ins without owner axes register nothing.
			if (OwnerAxes.Count() <= 0) return;
			AxisEnableSevice.AddEnableAxis(OwnerAxes, IsEnabled);
		}
		#endregion

		#region Used by Save, OnLoadData
		/// <summary>
		/// 从xml文件中读取端口信息
		/// </summary>
		/// <param name="xElement"></param>
		/// <returns></returns>
		protected virtual ObservableCollection<MappingPort> GetPortMappings(XElement xElement)
		{
			try
			{
				// A missing element gives null rather than an empty collection; any exception from
				// the builders also yields null.
				if (xElement == null) return null;
				ObservableCollection<MappingPort> pCol = new ObservableCollection<MappingPort>();
				foreach (var v in xElement.Elements("I"))
				{
					BuildComponentMappingPort(pCol, v, PortType.PortInput);
				}
				foreach (var v in xElement.Elements("O"))
				{
					BuildComponentMappingPort(pCol, v, PortType.PortOutput);
				}

				// Runs after the ports are built, so resource keys that failed lookup during
				// BuildComponentMappingPort are written out.
				BuildResource();
				return pCol;
			}
			catch (Exception)
			{
				return null;
			}
		}
		protected virtual void BuildComponentMappingPort(ObservableCollection<MappingPort> pCol, XElement v, PortType pt)
		{
			// L is required; without it Value throws, and GetPortMappings returns null.
			string lAddr = v.Attribute("L").Value;
			string pAddr = v.Attribute("P")?.Value;
			string desc = v.Attribute("D")?.Value;
			
			if (pAddr != null) 
			{
				// Uses the first PMC bus controller whose name starts with LDFLAG; if there is
				// none, indexing [0] throws and GetPortMappings returns null.
				string ldValue = DeviceConfigViewModel.BusLinks[BusLink.PMCBus].Controllers.Where(item => item.ControllerName.StartsWith(BasicAddin.LDFLAG)).ToList()[0].ControllerObjectName;
				pAddr = Regex.Replace(pAddr, @"{ *LD *}", ldValue);
			}
			// 逻辑地址需要处理轴
			if (lAddr.Replace(" ", "").Contains("{Axis}") && !AxisPort.Contains(lAddr))
			{
				AxisPort.Add(lAddr);
			}
			if (OwnerAxes.Count > 0)
			{
				// Only the first owner axis is substituted, and unlike the Port.xml path the
				// description is not.
				lAddr = Regex.Replace(lAddr, @"{ *Axis *}", OwnerAxes[0].ToString());
			}
            // The default resource key is the fixed prefix plus the logic address with the given
            // namespace text removed; a D attribute replaces it as the key.
            var res = "NcConfigAddins.Port." + lAddr.Replace("Phoenix.G.", "");
            //配置了desc属性时使用desc作为资源键
            if (desc != null)
            { res = desc; }
			var desc_out = string.Empty;
			desc_out = GetDescByResource(res);
			ComponentMappingPort port = new ComponentMappingPort(lAddr, desc_out, pt, pAddr);
			AddMappingPort(pCol, port);
		}
		protected void AddMappingPort(ObservableCollection<MappingPort> pCol, ComponentMappingPort port)
		{
			if (port == null) return;
			string lAddr = port.LogicAddress;
			string desc = port.Desc;
			PortType pt = port.PortType;
			var ports = PortMappingViewModel.Instance.PortMappings.Where(item => item.LogicAddress == lAddr).ToArray();
			if (ports.Count() > 0)
			{
                // A non-blank physical address on the existing shared entry wins over the P
                // attribute read from the file.
                if (ports[0].PhysicalAddress != null && !string.IsNullOrWhiteSpace(ports[0].PhysicalAddress))
				{//公共端口是否有物理地址
					port = new ComponentMappingPort(lAddr, desc, pt, ports[0].PhysicalAddress);
				}

				// Only an enabled add-in swaps the first matching shared entry for its own port; a
				// disabled one just copies the physical address.
				if (this.IsEnabled == true)
				{
					PortMappingViewModel.Instance.RemovePortMapping(ports[0]);
					PortMappingViewModel.Instance.AddPortMapping(port);
				}
				MachineComponentsViewModel.Instance.UnModifyCompletePortMappingViewModel();
			}
			// Subscribed here because ports set through Loadnccfg are not subscribed by the
			// constructor loop.
			port.PropertyChanged += MappingPortChagngedHandler;
			pCol.Add(port);
		}
		/// <summary>
		/// 用于翻译功能
		/// _BasicAddin_GetPortMapping进程中添加
		/// _AddPortMapping进程中使用
		/// 根据资源文件打包生成
		/// </summary>
		protected virtual void BuildResource()
		{
			// Overwrites "<Name>.zh.resx" in AssemblyLocation, writing every collected key with an
			// empty value; nothing is written when no key failed.
			if (NeedBuildResourceList.Count <= 0) return;
			using (ResXResourceWriter resourceWriter = new ResXResourceWriter(Path.Combine(AssemblyLocation, Name + ".zh.resx")))
			{
				foreach (string res in NeedBuildResourceList)
				{
					resourceWriter.AddResource(res, string.Empty);
				}
			}
		}
		/// <summary>
		/// 根据资源的Key获取对应的资源内容
		/// FindResource(string res)
		/// </summary>
		/// <param name="res"></param>
		/// <returns></returns>
		protected string GetDescByResource(string res)
		{
			// Falls back to the key itself when the lookup throws, and records the key for
			// BuildResource.
			string desc = res;
			try
			{
                desc = ResourceService.GetString(res);// 翻译使用MarkupExtension
			}
			catch (Exception)
			{
				this.NeedBuildResourceList.Add(res);
			}
			return desc;
		}
		/// <summary>
		/// 从xml文件（位于local/toc文件夹下）中读取Params信息
		/// 每个Element有MainNo、Id、IdStep，GroupName可不定义组名称
		/// </summary>
		/// <param name="xElement"></param>
		/// <param name="mainNo">主编号，为空时从xElement读取</param>
		/// <returns></returns>
		protected virtual List<ParamEntity> GetParams(XElement xElement, string mainNo = null)
		{
			try
			{
				if (xElement == null) return null;
				List<ParamEntity> pCol = new List<ParamEntity>();

				#region 针对不同轴添加参数
				string mainNo1 = mainNo;
				// An explicit mainNo argument takes priority over the element's MainNo attribute.
				if (mainNo == null) mainNo1 = xElement.Attribute("MainNo")?.Value;
				//读取主编号
				string mainNo2 = mainNo1;
				//读取通用(有些参数为非常用参数，则放到高级设置窗口)
				string commonlyUsed = xElement.Attribute("CommonlyUsed")?.Value;
				// Defaults to "false"; bool.Parse accepts only true or false text, and anything
				// else ends in the message box and a null return.
				commonlyUsed = commonlyUsed == null ? "false" : commonlyUsed;

				foreach (var v in xElement.Elements("Item"))
				{
					ParamEntity pe = new ParamEntity();
					pe.Path = v.Attribute("Path").Value;
					pe.MainNo = v.Attribute("MainNo") == null ? mainNo2 : v.Attribute("MainNo").Value;
					pe.IsCommon = v.Attribute("CommonlyUsed") == null ? bool.Parse(commonlyUsed) : bool.Parse(v.Attribute("CommonlyUsed").Value);
					if (int.TryParse(v.Attribute("Bus")?.Value, out int bus)) pe.ControllerType = bus;
					if (int.TryParse(v.Attribute("ID")?.Value, out int n)) pe.Number = n;
					if (int.TryParse(v.Attribute("StartID")?.Value, out int startID))
					{
						pe.StartNumber = startID;
					}
					if (int.TryParse(v.Attribute("IdStep")?.Value, out int idStep))
					{
						pe.StartNumberStep = idStep;
					}
					pCol.Add(pe);
				}
				#region 针对不同轴添加
				// Repeats each Axes Item for axis indexes 0 to DefaultAxesCount-1, formatting {0}
				// in Path with the index. With Path "Axis{0}.Speed", StartID 100 and IdStep 2,
				// this gives Axis0.Speed 100 and Axis1.Speed 102.
				XElement xe1 = xElement.Element("Axes");
				if (xe1 != null)
				{
					for (int i = 0; i < CNC.Instance.DefaultAxesCount; i++)
					{
						foreach (var v in xe1.Elements("Item"))
						{
							string pathValue = string.Format(v.Attribute("Path").Value, i);
							ParamEntity element = pCol.Where(it => it.Path == pathValue).FirstOrDefault();
							if (element != null)
							{
								// break, not continue: once a formatted path already exists, the
								// remaining Axes items for that index are skipped too.
								break;
							}
							string mainNoAx = v.Attribute("MainNo") == null ? mainNo2 : v.Attribute("MainNo").Value;
							bool isCommonlyUsed = v.Attribute("CommonlyUsed") == null ? bool.Parse(commonlyUsed) : bool.Parse(v.Attribute("CommonlyUsed").Value);
							int? bus = null;
							if (int.TryParse(v.Attribute("Bus")?.Value, out int value1))
							{
								bus = value1;
							}
							int idStepValue;
							int.TryParse(v.Attribute("IdStep")?.Value, out idStepValue);
							// A missing, non-numeric or zero IdStep becomes 1.
							if (idStepValue == 0)
							{
								idStepValue = 1;
							}
							// Without StartID every axis entry gets 0 instead of a stepped number.
							int stratIDStart = 0;
							if (int.TryParse(v.Attribute("StartID")?.Value, out int satrtID))
							{
								stratIDStart = satrtID + i * idStepValue;
							}
							pCol.Add(new ParamEntity(pathValue, mainNoAx, isCommonlyUsed, bus, stratIDStart));
						}
					}
				}

				#endregion
				#endregion

				return pCol;
			}
			catch (Exception e)
			{
				// Errors are shown in a message box, logged, and turned into a null result.
				System.Windows.MessageBox.Show("读取" + Name + ".nccfg中Params失败！" + "\n" + e.Message + "\n" + e.StackTrace, "NcConfig", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
				ICSharpCode.SharpDevelop.TaskService.BuildMessageViewCategory.AppendLine("read "+Name +".nccfg Params: "+  e.Message);
				return null;
			}
		}
		/// <summary>
		/// 从xml文件（位于local/toc文件夹下）中读取MFunctions信息
		/// 每个Element 有Type、Command、Port属性
		/// </summary>
		/// <param name="xElement"></param>
		/// <returns></returns>
		protected virtual List<MFunction> GetMFunctions(XElement xElement)
		{
			List<MFunction> func = new List<MFunction>();
			try
			{
				// A missing element returns null. Parse errors show a message and return an empty
				// list, unlike the silent Functions getter.
				if (xElement == null) return null;
				foreach (var v in xElement.Elements())
				{
					string path = v.Attribute("Path")?.Value;
					if (!string.IsNullOrEmpty(path))
					{
						if (v.Name == "Action")
						{
							MFunction fun = MFunction.New(MFunction.FType.Action, path);
							string showAsPort = v.Attribute("ShowAsPort")?.Value;
							if (!string.IsNullOrEmpty(showAsPort) && showAsPort == "True")
							{
								fun.ShowAsPort = true;
							}
							func.Add(fun);
						}
						else if (v.Name == "Port")
						{
							func.Add(MFunction.New(MFunction.FType.PortOpen, path));
							func.Add(MFunction.New(MFunction.FType.PortClose, path));
						}
					}
				}
			}
			catch (Exception e)
			{
				func.Clear();
				System.Windows.MessageBox.Show("读取" + Name + ".nccfg中MFunctions失败！" + "\n" + e.Message + "\n" + e.StackTrace, "NcConfig", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
				ICSharpCode.SharpDevelop.TaskService.BuildMessageViewCategory.AppendLine("read " + Name + ".nccfg MFunctions: " + e.Message);
			}
			return func;
		}

		/// <summary>
		/// 从nccfg文件中（位于cnctool/../tocs文件夹下）中读取信息
		/// </summary>
		/// <param name="conName"></param>
		protected virtual void Loadnccfg(string conName)
		{
			// Searches recursively under BaseDirectory\..\..\Tocs\<conName> and takes the first
			// match. The GetFiles call is outside the try block, so a missing folder throws to the
			// caller.
			string[] fileName = Directory.GetFiles(Path.Combine(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..")), "Tocs\\", conName), conName + ".nccfg", SearchOption.AllDirectories);
			if (fileName.Length == 0)
			{
				return;
			}
			try
			{
				XElement xElement = XElement.Load(fileName[0]);
				
				// Category and Name are required attributes. A failure here or later is logged,
				// and properties already assigned keep their new values.
				this.Category = xElement.Attribute("Category").Value;
				this.Name = xElement.Attribute("Name").Value;
				this.GroupName = xElement.Attribute("Group")?.Value;

				// Assigned before the port load so GetPortMappings substitutes {Axis} with the new
				// owner axes.
				this.OwnerAxes = GetOwnerAxes(xElement.Element("OwnerAxes"));
				this.ParamView = GetParams(xElement.Element("ParamView"));
				this.Functions = GetMFunctions(xElement.Element("Functions"));
				this.PrivatePortMappings = GetPortMappings(xElement.Element("IO"));
			}
			catch (System.Xml.XmlException)
			{
				MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), fileName[0]), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			catch (Exception e)
			{
				ICSharpCode.SharpDevelop.TaskService.BuildMessageViewCategory.AppendLine("Failed to load nccfg file " + fileName[0] + ": " + e.Message);
			}
		}

		/// <summary>
		/// 获取轴序号，用于添加插件（CommonAddIn.AddPluginAxis），默认映射端口合并，所以不再调用。
		/// 让界面操作时(勾选addin)能及时更新PrivatePortMappings，此时OwnerAxes未修改（修改是在Save的时候），故采用Element.Attribute("PYIndex").Value。
		/// </summary>
		/// <param name="xElement"></param>
		/// <returns></returns>
		protected virtual List<int> GetOwnerAxes(XElement xElement)
		{
			if (xElement == null) return new List<int>();

			List<int> axes = new List<int>();
			foreach (var v in xElement.Elements())
			{
				XAttribute attribute = v.Attribute("PYIndex");
				if (attribute != null && !string.IsNullOrWhiteSpace(attribute.Value))
				{
					// int.Parse throws on non-numeric text; inside Loadnccfg that is caught and
					// logged.
					axes.Add(int.Parse(attribute.Value));
				}
			}

			return axes;
		}
		#endregion
	}
}
