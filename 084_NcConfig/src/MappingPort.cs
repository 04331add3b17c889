/*
 * Holds one editable link between a logic address and a physical port address for the port-mapping
 * editor, and validates both as they change. Each write to LogicAddress, PhysicalAddress,
 * PhysicalPortName or OwnnerController updates the backing fields. It then asks the
 * PortMappingViewModel singleton to re-run its system-port and duplicate-address checks and to
 * raise a mapping-changed event carrying the old and new values. Owner and port-name changes are
 * bracketed by CheckPortUsedBeforeSet and CheckPortUsedAfterSet, which move a UsageCounter in
 * PortMappingManager.Instance.PortsStatus from the old port to the new one.
 * CheckPhysicalAddressInvalid parses an address back into owner controller and port name. The
 * constructor subscribes to three static events that only Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight;
using System.Windows.Data;
using System.Collections.ObjectModel;
using ICSharpCode.SharpDevelop;
using System.Windows;

namespace NcConfig
{
    public class MappingPort : ObservableObject, ICloneable, IDisposable
    {
        /// <summary>
        /// Shared by all instances; the constructor hands out ID = count++, so a Clone still
        /// advances count even though it then overwrites ID with the source's ID.
        /// </summary>
        private static int count;
        /// <summary>
        /// When true, SetPhysicalAddress, OnControllerChanged and OnReplaceController return at
        /// once, so the physical address of a default mapping is frozen.
        /// </summary>
        private bool isDefault;
        private string desc = string.Empty;
        private string logicAddress;
        private bool isLogicAddressModified;
        private string physicalAddress;
        private bool isPhysicalAddressModified;
        /// <summary>
        /// Cache for IsBrakePort; every physical address write resets it to null so the next read
        /// recomputes it.
        /// </summary>
        private bool? isBrakePort = null;  //是否是抱闸口，如果为null表示physicalAddress还未初始化，可能来源于设备端口或映射端口
        /// <summary>
        /// Copied once with ToArray at construction, so later changes to
        /// PortMappingViewModel.BrakePortTag are not seen by this instance.
        /// </summary>
        private string[] brakePortTag = PortMappingViewModel.BrakePortTag.ToArray();
        private string physicalPortName = string.Empty;
        private string ownnerController = string.Empty;
        /// <summary>
        /// Cache behind CurrentPorts: it is cleared whenever the owner, port name, address or
        /// hide-system-port setting changes, and the getter refills it only while it is empty.
        /// </summary>
        private readonly ObservableCollection<PortStatus> currentPorts = new ObservableCollection<PortStatus>();
        private bool isWrongMatch;
        private bool isPhysicalAddressInvalid;
        private bool isLogicAddressInValid;
        private bool hasSameLogicAddress;
        private int sameLogicAddressIndex = -1;
        private bool isHighlightSameLogicAddress;
        private bool hasSamePhysicalAddress;
        private int samePhysicalAddressIndex = -1;
        private bool isHighlightSamePhysicaAddress;
        
        #region 映射信息
        /// <summary>
        /// 是否是初始化设备导入或者配置更改后导入的默认映射
        /// </summary>
        internal bool IsDefault
        {
            get { return isDefault; }
            // Unlike the other setters, this one raises no PropertyChanged.
            set
            {
                if (isDefault == value)
                    return;
                isDefault = value;
            }
        }

        //每个端口的唯一标记
        public int ID { get; private set; }

        public string Desc
        {
            get { return desc; }
            set
            {
                if (desc == value)
                    return;
                desc = value;
                RaisePropertyChanged(() => Desc);
            }
        }

        //用于UI的ComboBox+CheckBox控制集合显示与隐藏控制器
        public ListCollectionView ControllerCollectionView { get; set; }
        /// <summary>
        /// 运动控制器与设备的端口映射
        /// </summary>
        public string LogicAddress
        {
            get { return logicAddress; }
            set
            {
                // Trimming happens before the equality test, so assigning " X " when the field
                // holds "X" is no change; a null assignment fails at Trim, so an empty string is
                // the way to clear it.
                value = value.Trim(); //去空格
                if (value == logicAddress)
                    return;
                // Kept only for the OldValue of the mapping-changed event below.
                var old = logicAddress;
                logicAddress = value;
                IsLogicAddressModified = true;
                RaisePropertyChanged(() => LogicAddress);

                // Own validity is set first, then the view-model-wide checks run, so they read
                // this port's current address and flag; the event is raised last, after all flags
                // are updated.
                CheckLogicAddressInvalid(logicAddress);  //验证是否为无效地址
                PortMappingViewModel.Instance.IsModified = true;
                PortMappingViewModel.Instance.CheckSystemPortMappings();
                PortMappingViewModel.Instance.CheckHasSameLogicalAddress();
                PortMappingViewModel.Instance.CheckHasSamePhysicalAddress();
                PortMappingViewModel.Instance.RaiseMappingChanged(this, new MappingEventArgs {  Type = MappingChangedType.LogicPortChanged, OldValue = old, NewValue = logicAddress});
            }
        }

        //逻辑地址是否被修改，在ViewModelBase中不断检查这个值，来更新UI中保存和放弃按钮状态
        //SaveChagne()操作后手动设置IsModified为false
        public bool IsLogicAddressModified
        {
            get { return isLogicAddressModified; }
            set
            {
                isLogicAddressModified = value;
                RaisePropertyChanged(() => IsLogicAddressModified);
            }
        }
        //映射是否被修改
        public bool IsModified
        {
            // Derived value; this class raises no PropertyChanged for it, so observers must watch
            // the two underlying flags.
            get { return IsLogicAddressModified || IsPhysicalAddressModified; }
        }

        //获取可用物理端口名称
        public string PhysicalPortName
        {
            get { return physicalPortName; }
            set
            {
                // A blank port name is ignored here, so the name can only be cleared through
                // CheckPhysicalAddressInvalid or by clearing the address.
                if (string.IsNullOrWhiteSpace(value))  //编辑状态时value会被设置为string.Empty，导致异常
                    return;
                if (value == physicalPortName)
                    return;
                // The full address before the change becomes the OldValue of the event raised
                // inside SetPhysicalAddress.
                var oldAddress = physicalAddress;
                // Order matters: the usage of the old owner/port pair is released before the name
                // changes and the new pair is claimed after, keeping UsageCounter balanced.
                CheckPortUsedBeforeSet();
                physicalPortName = value;
                currentPorts.Clear(); //清除缓存，使得再次获得CurrentPort时重新生成
                CheckPortUsedAfterSet();

                // For example, owner "LD_1" and port "DI3" give PhoenixPrefix + "LD_1.DI3".
                // SetPhysicalAddress then re-parses this string and may reset the owner and name
                // fields from it.
                SetPhysicalAddress(PortMappingViewModel.PhoenixPrefix + OwnnerController + "." + physicalPortName, oldAddress);
                // Only the port name is matched here; the constructor also matches the logic
                // address.
                IsSystemPort = value.IsMatchWholeWord(PortMappingViewModel.SystemPortTag.ToArray());
            }
        }

        //拥有该物理端口的控制器名称
        public string OwnnerController
        {
            get { return ownnerController; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    return;
                if (value == ownnerController)
                    return;
                // The OldValue for the event is rebuilt from "#", the old owner and the current
                // port name, not taken from physicalAddress.
                var oldAddress = "#" + ownnerController + "." + PhysicalPortName;
                CheckPortUsedBeforeSet();
                ownnerController = value;
                currentPorts.Clear();  //清除缓存，使得再次获得CurrentPort时重新生成
                CheckPortUsedAfterSet();

                // With no port name yet, the address is just the prefix plus the controller, and
                // the event gets an empty OldValue.
                if (PhysicalPortName == string.Empty)
                {
                    SetPhysicalAddress(PortMappingViewModel.PhoenixPrefix + ownnerController, "");
                    return;
                }
                SetPhysicalAddress(PortMappingViewModel.PhoenixPrefix + ownnerController + "." + PhysicalPortName, oldAddress);
            }
        }

        //端口类型
        public PortType PortType { get; set; }

        //当前拥有者控制器的可用端口
        public ObservableCollection<PortStatus> CurrentPorts
        {
            get
            {
                // No owner means no candidate ports, so the emptied cache is returned.
                if (string.IsNullOrEmpty(OwnnerController))
                {
                    currentPorts?.Clear();
                    return currentPorts;
                }
                    
                if (currentPorts != null && currentPorts.Count > 0)
                    return currentPorts;
                currentPorts?.Clear();
                //为了兼容已导出模板的双总线格式 LD_1, LD_2, 需要使用spiltctrl
                var ctrl = PortMappingManager.Instance.ControllerConfigs.Any(ctrl1 => ctrl1.ControllerName.Equals(OwnnerController)) ? OwnnerController : OwnnerController.Split('_')[0];
       
                //拥有者控制器不存在或者是输出输入端口但控制器下没有该类型端口，    单轴+无障碍可能会掉
                if (IsOwnnerContrllerLost || !((PortType == PortType.Output || PortType == PortType.Input)
                    && (PortType == PortType.Input && PortMappingManager.Instance.InputPorts.ContainsKey(ctrl) 
                    || PortType == PortType.Output && PortMappingManager.Instance.OutputPorts.ContainsKey(ctrl))))
                    return currentPorts;
                // PortsStatus is keyed by the unsplit owner name, unlike the split ctrl used in
                // the test above.
                var portStatus = PortMappingManager.Instance.PortsStatus[OwnnerController];
                // With system ports hidden, a port must be non-system and of this port's type;
                // otherwise only the type must match.
                if (PortMappingViewModel.IsHideSystemPort)
                {
                    portStatus.ForEach(p =>
                    {
                        if (!p.Value.IsSystemPort && p.Value.PortType == PortType) 
                            currentPorts.Add(p.Value);
                    });
                }
                else
                {
                    portStatus.ForEach(p =>
                    {
                        if (p.Value.PortType == PortType) currentPorts.Add(p.Value);
                    });
                }
                return currentPorts;
            }
        }
        /// <summary>
        /// 设备端口的物理地址
        /// </summary>
        public string PhysicalAddress
        {
            get { return physicalAddress; }
            set
            {
                // Trimmed before comparison, as in LogicAddress; a null value fails at Trim.
                value = value.Trim(); //去空格
                if (value == physicalAddress)
                    return;
                isBrakePort = null; //失效
                // The usage release and claim bracket SetPhysicalAddress because that call
                // re-parses the owner and port name from the new address.
                CheckPortUsedBeforeSet();
                SetPhysicalAddress(value);
                CheckPortUsedAfterSet();
            }
        }
        /// <summary>
        /// Central write path for the physical address. It marks the mapping and the view model
        /// modified, re-parses and validates the address, runs the view-model checks and raises
        /// PhysicalPortChanged. It does not compare with the current value, so rewriting the same
        /// address still runs every step.
        /// </summary>
        private void SetPhysicalAddress(string address, string oldAddress = "")
        {
            // Returns before anything changes, including the modified flags and the event.
            if (IsDefault)
                return;
            physicalAddress = address;
            isBrakePort = null; //失效
            currentPorts.Clear(); //清除缓存，使得再次获得CurrentPort时重新生成
            IsPhysicalAddressModified = true;
            PortMappingViewModel.Instance.IsModified = true;

            // Parsing must come before the view-model checks, because it sets ownnerController and
            // physicalPortName, which those checks and the later properties read.
            CheckPhysicalAddressInvalid(physicalAddress);  //验证是否为无效地址
            PortMappingViewModel.Instance.CheckSystemPortMappings();
            PortMappingViewModel.Instance.CheckHasSamePhysicalAddress();
            PortMappingViewModel.Instance.CheckHasSameLogicalAddress();
            // CheckPhysicalAddressInvalid already clears the owner for a blank address; this keeps
            // the field empty even when parsing took another path.
            if (string.IsNullOrWhiteSpace(physicalAddress))
                ownnerController = string.Empty;
            RaisePropertyChanged(() => PhysicalAddress); //最终调用的serPhysicalAddress会让UI失去数据绑定，所以需再次手动调用

            RaisePropertyChanged(() => PortType);  //针对PS2联动端口的特殊性，物理地址改变，端口类型可能会发生变化
            PortMappingViewModel.Instance.RaiseMappingChanged(this, new MappingEventArgs { Type = MappingChangedType.PhysicalPortChanged, OldValue = oldAddress, NewValue = physicalAddress });
        }

        //物理地址是否被修改
        public bool IsPhysicalAddressModified
        {
            get { return isPhysicalAddressModified; }
            set
            {
                isPhysicalAddressModified = value;
                RaisePropertyChanged(() => IsPhysicalAddressModified);
            }
        }
        //物理地址是否为用户定义的地址，比如用户添加的DO
        public bool IsPhysicalAddressUserDefine
        {
            // True for a blank address, and also for a well-formed address whose controller part
            // CheckIsCtrlRight does not recognise, because parsing then clears the owner without
            // marking the address invalid.
            get { return !IsPhysicalAddressInvalid && string.IsNullOrEmpty(OwnnerController); }
        }
        //是否为丢失的控制器，只能是设备端口(PLM)和映射端口且physicalAddress不为空
        public bool IsOwnnerContrllerLost
        {
            get
            {
                //PLM或映射端口下没有物理地址
                if (string.IsNullOrEmpty(OwnnerController))
                    return false;
                //physicalAddress不为空时，判断控制器列表中是否含有物理地址对应的控制器
                return PortMappingManager.Instance.ControllerConfigs.ToList().FirstOrDefault(o => o.ControllerNameWithIndex == OwnnerController) == null;
            }
        }
         //是否为抱闸端口
        public bool? IsBrakePort
        {
            // Computed lazily: a blank address caches false, otherwise the address is matched
            // against brakePortTag. The getter therefore never returns null even though the type
            // allows it.
            get
            {
                //physicalAddress为空串时，不是抱闸口
                if (string.IsNullOrWhiteSpace(physicalAddress))
                    isBrakePort = false;
                else if (isBrakePort == null)
                    isBrakePort = physicalAddress.IsMatchWholeWord(brakePortTag);
                return isBrakePort;
            }
        }
        //以下情况该物理端口无效(用于保存时判断端口映射是否有效)：
        //1.为映射端口且ownnerController控制器下没有对应物理端口(IsMappingPort=TRUE， ownnerController下没有对应PortName)
        //2.设备端口无需判断，但physicalAddress为空串时，映射也视为有效
        public bool IsPhysicalPortInvalid
        {
            get
            {
                //抱闸口特殊处理，与抱闸口相关联的未启用DI/DO也会误判为System口，无法配置
                if (IsBrakePort == true)
                {
                    if (string.IsNullOrEmpty(OwnnerController))
                    {
                        var result = PortMappingManager.Instance.ControllerConfigs.FirstOrDefault(o=>o.ControllerName.StartsWith("LD"));
                        return result == null || result.BusType == BusType.NonBus;
                    }
                    return false;
                }
                //ownerController为空且physicalAddress不为空，无效
                if (string.IsNullOrEmpty(OwnnerController))
                {
                    // No owner: an empty mapping counts as valid, but a non-blank address that
                    // named no known controller is invalid.
                    return !string.IsNullOrWhiteSpace(physicalAddress);
                }
                //大总线下的控制器在PortMappingManager.Instance.ControllerConfigs中不存在，需要mod 1000
                var ctrl = PortMappingManager.Instance.ControllerConfigs.Any(ctrl1 => ctrl1.ControllerName.Equals(OwnnerController)) ? OwnnerController : OwnnerController.Split('_')[0];

                //flag表示控制器或端口丢失，如果拷贝了控制器，OwnnerController.PhysicalPortName有可能来自拷贝的控制器，
                //SetDefaultMappingPorts -> mappingPort.PhysicalAddress = PhoenixPrefix + ownnerController + "." + item.PhysicalPortName;
                //造成新拷贝的控制器下端口显示为无效状态，但是控制器名字和端口名字都存在
                if (DeviceConfigViewModel.ControllerPorts[ctrl].Find(o => o.Name == PhysicalPortName) != null)
                {
                    return false;
                }
                //先判断是否是设备端口：输入为abc，输出为dv，设备端口满足kv对，无需再判断System口
                if (PortType == PortType.Input)
                    return !PortMappingManager.Instance.InputPorts[ctrl].Contains(PhysicalPortName)
                            && !(DeviceConfigViewModel.ControllerInfos[OwnnerController].HasHandwheel && PhysicalPortName.Equals("Handwheel_None"));
                // Every port type other than Input is checked against the output table.
                return !PortMappingManager.Instance.OutputPorts[ctrl].Contains(PhysicalPortName);
            }
        }
        //物理端口期望类型和实际类型不符合
        public bool IsWrongMatch
        {
            get { return isWrongMatch; }
            internal set
            {
                // This and the setters below skip equal values, so PropertyChanged fires only on
                // real changes. They are internal and this class only reads them, so code
                // elsewhere in the assembly sets them.
                if (value == IsWrongMatch)
                    return;
                isWrongMatch = value;
                RaisePropertyChanged(() => IsWrongMatch);
            }
        }

        //物理地址是否非法
        public bool IsPhysicalAddressInvalid
        {
            get { return isPhysicalAddressInvalid; }
            private set
            {
                if (value == isPhysicalAddressInvalid)
                    return;
                isPhysicalAddressInvalid = value;
                RaisePropertyChanged(() => IsPhysicalAddressInvalid);
            }
        }
        //逻辑地址是否非法，未输入，非法输入
        public bool IsLogicAddressInValid
        {
            get { return isLogicAddressInValid; }
            private set
            {
                if (value == isLogicAddressInValid)
                    return;
                isLogicAddressInValid = value;
                RaisePropertyChanged(() => IsLogicAddressInValid);
            }
        }

        //逻辑地址是否重复
        public bool HasSameLogicAddress
        {
            get { return hasSameLogicAddress; }
            internal set
            {
                if (value == hasSameLogicAddress)
                    return;
                hasSameLogicAddress = value;
                RaisePropertyChanged(() => HasSameLogicAddress);
            }
        }

        //逻辑地址重复列表中的相同index，用于UI
        public int SameLogicAddressIndex
        {
            get { return sameLogicAddressIndex; }
            internal set
            {
                if (value == sameLogicAddressIndex)
                    return;
                sameLogicAddressIndex = value;
                RaisePropertyChanged(() => SameLogicAddressIndex);
            }
        }

        //是否需要UI高亮重复的Logical Address
        public bool IsHighlightSameLogicAddress
        {
            get { return isHighlightSameLogicAddress; }
            internal set
            {
                if (value == isHighlightSameLogicAddress)
                    return;
                isHighlightSameLogicAddress = value;
                RaisePropertyChanged(() => IsHighlightSameLogicAddress);
            }
        }

        //物理地址是否重复
        public bool HasSamePhysicalAddress
        {
            get { return hasSamePhysicalAddress; }
            internal set
            {
                if (value == hasSamePhysicalAddress)
                    return;
                hasSamePhysicalAddress = value;
                RaisePropertyChanged(() => HasSamePhysicalAddress);
            }
        }

        //物理地址重复列表中的相同index，用于UI
        public int SamePhysicaAddresslIndex
        {
            get { return samePhysicalAddressIndex; }
            internal set
            {
                if (value == samePhysicalAddressIndex)
                    return;
                samePhysicalAddressIndex = value;
                RaisePropertyChanged(() => SamePhysicaAddresslIndex);
            }
        }

        //是否需要UI高亮重复的Physical Address
        public bool IsHighlightSamePhysicaAddress
        {
            get { return isHighlightSamePhysicaAddress; }
            internal set
            {
                if (value == isHighlightSamePhysicaAddress)
                    return;
                isHighlightSamePhysicaAddress = value;
                RaisePropertyChanged(() => IsHighlightSamePhysicaAddress);
            }
        }

        //是否无效：逻辑地址非法、物理地址非法、控制器丢失、物理端口无效
        //映射字段且不存在鏡像口和system口
        public bool IsInvalid
        {
            get
            {
                // A blank LogicAddress leaves IsLogicAddressInValid false, yet it still makes the
                // whole mapping invalid here.
                return IsLogicAddressInValid || IsPhysicalAddressInvalid ||
                    IsOwnnerContrllerLost || IsPhysicalPortInvalid || string.IsNullOrWhiteSpace(LogicAddress);
            }
        }

        //判断是否是系统端口
        public bool IsSystemPort
        {
            get;
            private set;
        }
        #endregion

        #region 隐藏面板控制器
        /// <summary>
        /// Filter for ControllerCollectionView. Items that are not ControllerConfig, and
        /// controllers with no ControllerInfos entry, are always shown; panel, PS2 panel and
        /// panel-adaptor controllers are hidden only while PortMappingViewModel.IsHidePanel is set.
        /// </summary>
        private bool IsHidePanel(object obj)
        {
            var bRtn = true;
            var config = obj as ControllerConfig;
            if (config == null)
                return bRtn;
            if (DeviceConfigViewModel.ControllerInfos.ContainsKey(config.ControllerName))
            {
                var controllerInfo = DeviceConfigViewModel.ControllerInfos[config.ControllerName];
                if (PortMappingViewModel.IsHidePanel)
                {
                    if (controllerInfo.Category == ControllerCategory.PANEL
                        || controllerInfo.Category == ControllerCategory.PS2PANEL
                        || controllerInfo.Category == ControllerCategory.PANELADAPTOR)
                    {
                        bRtn = false;
                    }
                }
            }
            return bRtn;
        }
        #endregion

        #region 控制器配置
        /// <summary>
        /// 控制器发生添加、删除、修改，端口只会触发删除操作，其它控制器对端口的操作在func中进行
        /// </summary>
        /// <param name="args"></param>
        private void OnControllerChanged(ControllerChangedArgs args)
        {
            if (IsDefault)
                return;

            // 端口发生丢失，设置为空
            if (args.OperatorType.HasFlag(OperatorType.Remove) && IsOwnnerContrllerLost)
            {
                SetPhysicalAddress(string.Empty);
                RaisePropertyChanged(() => IsOwnnerContrllerLost);
            }
        }

        private void OnReplaceController(string oldCtrlName, string newCtrlName)
        {
            if (IsDefault)
                return;
            // The owner field is renamed directly, without the usage bracket used by the
            // OwnnerController setter, and the address is rebuilt so that parsing and the event
            // see the new controller name.
            if (oldCtrlName == OwnnerController)
            {
                var oldAddress = "#" + ownnerController + "." + PhysicalPortName;
                ownnerController = newCtrlName;
                if (PhysicalPortName == string.Empty)
                {
                    SetPhysicalAddress(PortMappingViewModel.PhoenixPrefix + ownnerController, "");
                    return;
                }
                SetPhysicalAddress(PortMappingViewModel.PhoenixPrefix + ownnerController + "." + PhysicalPortName, oldAddress);
            }
            else
            {
                // For an output port owned by another controller, the unchanged address is written
                // again so that every check re-runs and an event is raised.
                if (PortType == PortType.Output)
                {
                    //对于输出口(BIT)，替换控制器后，端口所属的PLCNO也自动替换(InputPorts ifDO ofVal)
                    SetPhysicalAddress(physicalAddress);
                    return;
                }
                // Other port types are only re-parsed and re-validated, with no event.
                CheckPhysicalAddressInvalid(PhysicalAddress);
            }
        }

        #endregion

        #region Constructor
        public MappingPort(string logicAddress, string physicalAddress, PortType portType)
        {
            // These static subscriptions keep the instance reachable and reacting until Dispose
            // removes them.
            DeviceConfigViewModel.ControllerChanged += OnControllerChanged;
            DeviceConfigViewModel.ReplaceControllerHandler += OnReplaceController;
            PortMappingViewModel.IsHideSystemPortChanged += OnIsHideSystemPortChanged;

            
            // Each port gets its own view over the shared controller configs, grouped by BusIndex
            // and filtered by IsHidePanel.
            ControllerCollectionView = new ListCollectionView(PortMappingManager.Instance.ControllerConfigs);
            ControllerCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("BusIndex"));
            ControllerCollectionView.Filter = IsHidePanel;

            PortType = portType;
            // Null arguments become empty strings, so later Trim and StartsWith calls on the
            // fields do not fail.
            this.logicAddress = logicAddress ?? string.Empty;
            this.physicalAddress = physicalAddress ?? string.Empty;
            
            CheckLogicAddressInvalid(this.logicAddress);
            // Parsing fills ownnerController and physicalPortName from the address, which the
            // system-port test and the usage claim below both need.
            CheckPhysicalAddressInvalid(this.physicalAddress);
            if (!string.IsNullOrEmpty(logicAddress))
            {
                // Uses the raw argument; a port is a system port if its logic address matches
                // PortMappingViewModel.SystemPortTag or its parsed port name matches
                // DeviceConfigViewModel.SystemPortTag.
                IsSystemPort = logicAddress.IsMatchWholeWord(PortMappingViewModel.SystemPortTag.ToArray()) 
                    || physicalPortName.IsMatchWholeWord(DeviceConfigViewModel.SystemPortTag.ToArray());
            }
            // Only the claim step is needed, because a new instance held no port before.
            CheckPortUsedAfterSet();

            RaisePropertyChanged(()=>PortType); //检查物理端口之后，raise一次PortType，否则IN1无法更新OUT1的红色Warning
            ID = count++;

            // Descriptions are keyed by the logic address with its prefix removed; a match goes
            // through the Desc setter and raises PropertyChanged.
            if (logicAddress != null && PortMappingManager.Instance.Descriptions.ContainsKey(logicAddress.RemoveAddressPrefix()))
            {
                Desc = PortMappingManager.Instance.Descriptions[logicAddress.RemoveAddressPrefix()];
            }
        }
        #endregion

        #region Invalid
        private void CheckLogicAddressInvalid(string logicAddress)
        {
            // Blank is not treated as invalid here; IsInvalid catches it separately.
            if (string.IsNullOrWhiteSpace(logicAddress))
            {
                if (IsLogicAddressInValid)
                    IsLogicAddressInValid = false;
                return;
            }
            if (!logicAddress.StartsWith(Phoenix.Prefix_G) && !logicAddress.StartsWith(Phoenix.Prefix_Sharp))
            {
                IsLogicAddressInValid = true;
                return;
            }
            if (logicAddress.StartsWith(Phoenix.Prefix_Sharp))
            {
                // An address with the sharp prefix needs at least one dot, e.g. prefix + "X.Y"
                // splits into two parts and passes, while prefix + "X" or a trailing dot fails.
                if (logicAddress.Split('.').Length < 2 || logicAddress.EndsWith("."))
                {
                    IsLogicAddressInValid = true;
                    return;
                }
            }
            else
            {
                // An address with the G prefix needs at least four dot-separated parts.
                if (logicAddress.Split('.').Length < 4 || logicAddress.EndsWith("."))
                {
                    IsLogicAddressInValid = true;
                    return;
                }
            }

            IsLogicAddressInValid = false;
        }
        /// <summary>
        /// physicalAddress为非空，考虑非法输入的情况，进行判断
        /// </summary>
        /// <param name="physicalAddress"></param>
        private void CheckPhysicalAddressInvalid(string physicalAddress)
        {
            // A blank address clears both parsed fields and counts as valid.
            if (string.IsNullOrWhiteSpace(physicalAddress))
            {
                ownnerController = string.Empty;
                physicalPortName = string.Empty;
                RaisePropertiesChanged();
                if (IsPhysicalAddressInvalid)
                    IsPhysicalAddressInvalid = false;
                return;
            }
            if (physicalAddress.StartsWith(Phoenix.Prefix_Sharp))
            {
                // Every occurrence of the sharp prefix is removed before splitting.
                var items = physicalAddress.Replace(Phoenix.Prefix_Sharp, "").Split('.');
                // A controller alone is invalid, but a recognised controller is still kept as
                // owner so the UI can show it.
                if (items.Length == 1)  //#control这种格式无效
                {
                    IsPhysicalAddressInvalid = true;
                    if (!CheckIsCtrlRight(items[0]))
                    {
                        ownnerController = string.Empty;
                        physicalPortName = string.Empty;
                    }
                    else
                    {
                        ownnerController = items[0];
                        physicalPortName = string.Empty;
                    }
                }
                if (items.Length >= 2)
                {
                    if (!CheckIsCtrlRight(items[0]))
                    {
                        // An unrecognised controller with a port part is accepted unless it ends
                        // in a dot. The owner is cleared, which is what makes
                        // IsPhysicalAddressUserDefine true.
                        if (physicalAddress.EndsWith("."))
                        {
                            IsPhysicalAddressInvalid = true;
                        }
                        else
                        {
                            IsPhysicalAddressInvalid = false;
                        }
                        ownnerController = string.Empty;
                        physicalPortName = string.Empty;
                    }
                    else
                    {
                        // For example, prefix + "LD_1.DI3" with "LD" a known controller gives
                        // owner "LD_1", port "DI3" and a valid address; prefix + "LD_1.DI3.x" sets
                        // the same fields but is invalid.
                        ownnerController = items[0];
                        physicalPortName = items[1];
                        //有多余的“.”，#control_1.a.b.c.d这种格式无效
                        if (items.Length > 2 || physicalAddress.EndsWith("."))
                            IsPhysicalAddressInvalid = true;
                        else
                            IsPhysicalAddressInvalid = false;
                    }
                }
            }
            else
            {
                // In this form the controller is the third part and the port the fourth.
                var items = physicalAddress.Split('.');
                if (!physicalAddress.StartsWith(Phoenix.Prefix_G) || items.Length < 3)  //G110.PLC11.aAxes.iToOut这种格式无效
                {
                    IsPhysicalAddressInvalid = true;
                    ownnerController = string.Empty;
                    physicalPortName = string.Empty;

                    RaisePropertiesChanged();
                    
                    return;
                }
                // Three parts name a controller but no port, so the address is invalid while a
                // recognised controller is still kept.
                if (items.Length == 3)
                {
                    IsPhysicalAddressInvalid = true;
                    if (!CheckIsCtrlRight(items[2]))
                    {
                        ownnerController = string.Empty;
                        physicalPortName = string.Empty;
                    }
                    else
                    {
                        ownnerController = items[2];
                        physicalPortName = string.Empty;
                    }
                }
                if (items.Length >= 4)
                {
                    if (!CheckIsCtrlRight(items[2]))
                    {
                        if (physicalAddress.EndsWith("."))
                        {
                            IsPhysicalAddressInvalid = true;
                        }
                        else
                        {
                            IsPhysicalAddressInvalid = false;
                        }
                        ownnerController = string.Empty;
                        physicalPortName = string.Empty;
                    }
                    else
                    {
                        ownnerController = items[2];
                        physicalPortName = items[3];
                        //有多余的“.”
                        if (items.Length > 4 || physicalAddress.EndsWith("."))
                            IsPhysicalAddressInvalid = true;
                        else
                            IsPhysicalAddressInvalid = false;
                    }
                }
            }
            // The parsed fields were written directly, bypassing their setters, so no usage or
            // event logic ran; only the UI is notified here.
            RaisePropertiesChanged();
        }

        private void RaisePropertiesChanged()
        {
            RaisePropertyChanged(() => PortType);
            RaisePropertyChanged(() => OwnnerController);
            RaisePropertyChanged(() => CurrentPorts);
            RaisePropertyChanged(() => PhysicalPortName);
            RaisePropertyChanged(() => IsOwnnerContrllerLost);
            RaisePropertyChanged(() => IsPhysicalPortInvalid);
        }
        /// <summary>
        /// Accepts a controller name that is an InputPorts key, or base_N where the base is a key
        /// and N is a positive integer. For example, "LD_2" passes if "LD" is a key, while "LD_0",
        /// "LD_a" and "LD_a_b" fail.
        /// </summary>
        private bool CheckIsCtrlRight(string ctrl)
        {
            //大总线下的控制器在PortMappingManager.Instance.ControllerConfigs中不存在，需要mod 1000
            var ctrlspilt = PortMappingManager.Instance.ControllerConfigs.Any(c => c.ControllerName.Equals(ctrl)) ? new [] {ctrl} : ctrl.Split('_');
            if (ctrlspilt.Length != 1 && ctrlspilt.Length != 2) //control_b这种格式无效
            {
                return false;
            }

            if (ctrlspilt.Length == 1)
            {
                if (PortMappingManager.Instance.InputPorts.ContainsKey(ctrlspilt[0]))
                {
                    return true;
                }
                return false;
            }
            if (PortMappingManager.Instance.InputPorts.ContainsKey(ctrlspilt[0]) &&
                int.TryParse(ctrlspilt[1], out var id) && id > 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 隐藏系统口
        /// <summary>
        /// Emptying the cache makes the next CurrentPorts read re-apply the new system-port filter.
        /// </summary>
        private void OnIsHideSystemPortChanged(object o, EventArgs e)
        {
            //notify控制器catalog列表
            currentPorts.Clear(); //清除缓存，使得再次获得CurrentPort时重新生成
            RaisePropertyChanged(() => CurrentPorts);
        }
        #endregion

        #region 检查端口是否被使用
        /// <summary>
        /// Must run while the old owner and port name are still in the fields; it lowers that
        /// port's UsageCounter if PortsStatus knows the pair.
        /// </summary>
        private void CheckPortUsedBeforeSet()
        {
            if (PortMappingManager.Instance.PortsStatus.ContainsKey(OwnnerController)
                && PortMappingManager.Instance.PortsStatus[OwnnerController].ContainsKey(PhysicalPortName))
            {
                var portStatus = PortMappingManager.Instance.PortsStatus[OwnnerController][PhysicalPortName];
                portStatus.UsageCounter--;
            }
            RaisePropertyChanged(() => CurrentPorts);
        }

        /// <summary>
        /// Counterpart to CheckPortUsedBeforeSet, run after the fields hold the new pair; the two
        /// calls together move one usage from the old port to the new one.
        /// </summary>
        private void CheckPortUsedAfterSet()
        {
            if (PortMappingManager.Instance.PortsStatus.ContainsKey(OwnnerController)
                && PortMappingManager.Instance.PortsStatus[OwnnerController].ContainsKey(PhysicalPortName))
            {
                var portStatus = PortMappingManager.Instance.PortsStatus[OwnnerController][PhysicalPortName];
                portStatus.UsageCounter++;
            }
            RaisePropertyChanged(() => CurrentPorts);
        }
        #endregion

        #region Clone
        //深复制
        public object Clone()
        {
            // Built through the constructor, so the copy subscribes to the static events,
            // re-validates, claims port usage again and reloads Desc. Only ID is copied, and each
            // clone needs its own Dispose.
            return new MappingPort(LogicAddress, PhysicalAddress, PortType) { ID = ID };
        }

        //isDeafult用于初始化标识状态
        public object Clone(bool isDefault)
        {
            // IsDefault is set after the constructor has already validated and claimed port usage;
            // it only blocks later address writes.
            return new MappingPort(LogicAddress, PhysicalAddress, PortType) { ID = ID, IsDefault = isDefault };
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Only removes the three static event handlers; port usage counts and flags stay as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            DeviceConfigViewModel.ControllerChanged -= OnControllerChanged;
            DeviceConfigViewModel.ReplaceControllerHandler -= OnReplaceController;
            PortMappingViewModel.IsHideSystemPortChanged -= OnIsHideSystemPortChanged;
        }
        #endregion
    }
}
