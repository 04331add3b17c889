/*
 * Keeps the list of custom reset rows and saves it to a JSON file. Each row names one output port
 * from a list of candidates, built from the port mappings: described, non-system DO ports that
 * have a physical address and are not in PortsNotReset. Add and Delete commands, combo-box renames
 * and reloads all keep port names unique across rows. Mapping and component changes rebuild each
 * row's candidates and drop rows whose port is no longer offered. Edits set IsModified, and a
 * successful Save clears it.
 */
using Machine;
using GalaSoft.MvvmLight;
using NcConfig.Controls;
using ICSharpCode.Core;
using System.IO;
using System;
using System.Windows;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;

namespace NcConfig
{
    public partial class CustomResetViewModel : BasicAddin
    {
        /// <summary>
        /// Its IsGrab, IsPressWheelEnabled and IsSawEnabled flags decide which component ports
        /// UpdateComponentMapping offers.
        /// </summary>
        private MachineComponentsViewModel machineViewModel;
        public List<MappingPort> SystemMappingPorts
        {
            get
            {
                // ToList returns a new copy on each read, so callers can't change the shared
                // mapping collection through it.
                return PortMappingViewModel.Instance.PortMappings.ToList();
            }
        }
        /// <summary>
        /// Each row holds the chosen port in PortName and the ports it may choose in
        /// ResetPortNames.
        /// </summary>
        public ObservableCollection<ResetItem> ResetDataList { get; set; }

        /// <summary>
        /// Save writes to the first path and OnLoadData reads from the second, so the two may point
        /// at different files.
        /// </summary>
        private string SaveResetPortJsonFileName;
        private string ReadResetPortJsonFileName;

        private static CustomResetViewModel instance;
        public static CustomResetViewModel Instance
        {
            get
            {
                // The instance is created lazily on first access under the name "CustomReset", and
                // every later read returns that same object.
                if (instance == null)
                {
                    instance = new CustomResetViewModel("CustomReset");
                    return instance;
                }
                return instance;
            }
        }

        /// <summary>
        /// Logical addresses listed here are never offered as reset targets, even if they otherwise
        /// qualify.
        /// </summary>
        private List<string> PortsNotReset;
        private void Init()
        {
            PortsNotReset = new List<string>()
            {
                "Phoenix.G.Lamp.RedOn",
                "Phoenix.G.Lamp.GreenOn",
                "Phoenix.G.Lamp.YellowOn",
                "Phoenix.G.Ch0.Spindle.AVC",
                "Phoenix.G.Axes[0].OBrakeOn",
                "Phoenix.G.Axes[1].OBrakeOn",
                "Phoenix.G.Axes[2].OBrakeOn",
                "Phoenix.G.Axes[3].OBrakeOn",
                "Phoenix.G.Axes[4].OBrakeOn",
                "Phoenix.G.Axes[5].OBrakeOn",
                "Phoenix.G.Axes[6].OBrakeOn",
                "Phoenix.G.Axes[7].OBrakeOn",
                "Phoenix.G.Axes[8].OBrakeOn",
                "Phoenix.G.Axes[9].OBrakeOn",
                "Phoenix.G.Axes[10].OBrakeOn",
                "Phoenix.G.Axes[11].OBrakeOn",
                "Phoenix.G.Axes[12].OBrakeOn",
                "Phoenix.G.Axes[13].OBrakeOn",
                "Phoenix.G.Axes[14].OBrakeOn",
                "Phoenix.G.Axes[15].OBrakeOn",
                "Phoenix.G.LaserSpindle.Frequency",
                "Phoenix.G.LaserSpindle.DutyCycle",
                "Phoenix.G.LaserSpindle.PWMEnable"
            };
        }


        /// <summary>
        /// For each row, every mapping port is checked. Qualifying DO ports are added to the row's
        /// candidates, and stale candidates are pruned. A candidate is stale if no mapping has its
        /// description any more, or if its port has become DI, lost its description or turned into
        /// a system port. If a pruned name was the row's current port, the row is removed. A row is
        /// also removed when its PortName no longer appears among its candidates.
        /// </summary>
        private void Update_MappingChanged(object sender, MappingEventArgs e)
        {

            // 更新复位数据
            foreach (ResetItem data in this.ResetDataList.ToList())
            {
                // 获取所有复位逻辑端口
                foreach (MappingPort mappingPort in PortMappingViewModel.Instance.PortMappings.ToList())
                {
                    // 添加可复位的端口
                    if (mappingPort.Desc != ""
                        && !mappingPort.IsSystemPort
                        && mappingPort.PortType == PortType.DO
                        && mappingPort.PhysicalAddress != ""
                        && PortsNotReset.All(x => x != mappingPort.LogicAddress)
                        && data.ResetPortNames.ToList().All(x => x != mappingPort.Desc))
                    {
                        data.ResetPortNames.Add(mappingPort.Desc);
                    }

                    // 当映射物理路径时
                    if (mappingPort.IsPhysicalAddressModified && data.PortName == mappingPort.Desc)
                    {
                        data.PortName = mappingPort.Desc;
                    }

                    // 移除已失效的端口
                    foreach (string desc in data.ResetPortNames.ToList())
                    {
                        if (PortMappingViewModel.Instance.PortMappings.ToList().All(x => x.Desc != desc))
                        {
                            data.ResetPortNames.Remove(desc);
                            // This compares the row's port with the name just removed.
                            if (data.PortName == desc)
                            {
                                this.ResetDataList.Remove(data);
                            }
                        }
                        else
                        {
                            MappingPort port = PortMappingViewModel.Instance.PortMappings.FirstOrDefault(x => x.Desc == desc);
                            if (port == null
                                || port.PortType == PortType.DI
                                || port.Desc == ""
                                || port.IsSystemPort)
                            {
                                data.ResetPortNames.Remove(desc);
                                if (data.PortName == desc)
                                {
                                    this.ResetDataList.Remove(data);
                                }
                            }
                        }
                    }
                    // This runs once for each mapping port visited, so component candidates are
                    // re-applied after every pruning pass.
                    UpdateComponentMapping();
                }

                // 当前端口不再可选时移除该项
                if (data.ResetPortNames.ToList().All(x => x != data.PortName))
                {
                    this.ResetDataList.Remove(data);
                }
            }
        }

        private void ComponentChanged(object sender, EventArgs e)
        {
            UpdateComponentMapping();
        }

        /// <summary>
        /// For each row, every component port is checked against the three machine features. If a
        /// feature is enabled, its qualifying ports are added to the row's candidates; otherwise
        /// they are taken out. A component whose logical address contains none of the three names
        /// is left unchanged. Only ResetPortNames changes here; a row's PortName is never touched.
        /// </summary>
        private void UpdateComponentMapping()
        {
            // 获取有效的机械映射
            foreach (ResetItem data in this.ResetDataList)
            {
                foreach (MappingPort mappingPort in PortMappingViewModel.Instance.PortMappings.ToList())
                {
                    ComponentMappingPort component = mappingPort as ComponentMappingPort;
                    if (component != null)
                    {
                        string componentName = "Phoenix.G.Grab";
                        // 夹爪
                        if (machineViewModel.IsGrab)
                        {
                            AddComponentDesc(data, component, componentName);
                        }
                        else
                        {
                            // 移除
                            RemoveComponentDesc(data, component, componentName);
                        }
                        componentName = "Phoenix.G.PressWheel";
                        // 压轮
                        if (machineViewModel.IsPressWheelEnabled)
                        {
                            AddComponentDesc(data, component, componentName);
                        }
                        else
                        {
                            // 移除
                            RemoveComponentDesc(data, component, componentName);
                        }
                        componentName = "Phoenix.G.Saw";
                        // 锯片
                        if (machineViewModel.IsSawEnabled)
                        {
                            AddComponentDesc(data, component, componentName);
                        }
                        else
                        {
                            // 移除
                            RemoveComponentDesc(data, component, componentName);
                        }
                    }
                }
            }
        }

        private void UpdateComponentDesc()
        {
            foreach (MappingPort mappingPort in PortMappingViewModel.Instance.PortMappings.ToList())
            {
                ComponentMappingPort component = mappingPort as ComponentMappingPort;
                if (component != null)
                {
                    mappingPort.Desc = component.Description;
                }
            }
        }

        /// <summary>
        /// Unlike the general filter, a port is only added if its logical address contains
        /// componentName as a substring. The last condition prevents a description from being
        /// listed twice.
        /// </summary>
        private void AddComponentDesc(ResetItem data, ComponentMappingPort component, string componentName)
        {
            // 启用某个机械功能
            if (component.Description != ""
                && !component.IsSystemPort
                && component.PortType == PortType.DO
                && component.PhysicalAddress != ""
                && component.LogicAddress.Contains(componentName)
                && PortsNotReset.All(x => x != component.LogicAddress)
                && data.ResetPortNames.ToList().All(x => x != component.Description))
            {
                data.ResetPortNames.Add(component.Description);
            }
        }

        /// <summary>
        /// Only the candidate is removed; a row already set to this description keeps it as its
        /// PortName.
        /// </summary>
        private void RemoveComponentDesc(ResetItem data, ComponentMappingPort component, string componentName)
        {
            if (component.LogicAddress.Contains(componentName)
                && data.ResetPortNames.ToList().Any(x => x == component.Description))
            {
                data.ResetPortNames.Remove(component.Description);
            }
        }

        /// <summary>
        /// Rows are written as a JSON array of three-string arrays, in the order port name, logical
        /// address, physical address. Nothing is written if two rows share a port. For example,
        /// rows "A", "B", "A" give a group of count 2, so the message is shown and false returned.
        /// A failed write also returns false and leaves IsModified set.
        /// </summary>
        public override bool Save()
        {
            if (this.ResetDataList.GroupBy(x => x.PortName).Any(gx => gx.Count() > 1))
            {
                MessageBox.Show(ResourceService.GetString("CustomReset.Addin.ExistSamePort"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            List<string[]> jsonList = new List<string[]>();
            if (this.ResetDataList.Count > 0)
            {
                foreach (ResetItem item in this.ResetDataList)
                {
                    // Null fields are stored as empty strings. An empty list is still written, as
                    // an empty JSON array.
                    jsonList.Add(new string[] { item.PortName ?? "", item.LogicalAddress ?? "", item.PhysicalAddress ?? "" });
                }
            }
            try
            {
                var str = JsonConvert.SerializeObject(jsonList, Newtonsoft.Json.Formatting.Indented);
                // FileMode.Create replaces any existing file, so the saved list always overwrites
                // the previous contents.
                using (FileStream fs = new FileStream(this.SaveResetPortJsonFileName, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(str);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceService.GetString("CustomReset.Addin.SaveFailed"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // IsModified is cleared only after the file and the base save both succeed.
            base.Save();
            this.IsModified = false;
            return true;
        }

        public override void Repeal()
        {
        }

        /// <summary>
        /// Each port's handler is removed before it is added again, so repeated calls don't stack
        /// duplicate subscriptions on the same port.
        /// </summary>
        public override void UpdatePrivatePortMappings()
        {
            foreach (MappingPort mp in this.PrivatePortMappings)
            {
                mp.PropertyChanged -= this.MappingPortChagngedHandler;
            }

            foreach (MappingPort mp in this.PrivatePortMappings)
            {
                mp.PropertyChanged += this.MappingPortChagngedHandler;
            }
            this.RaisePropertyChanged("PrivatePortMappings");
        }

        /// <summary>
        /// Rebuilds rows from the saved file, if it exists. Only the first string of each entry,
        /// the port name, is used; the stored addresses are ignored. Each row gets the general
        /// candidate list, without the component filter, and component candidates are then applied
        /// by UpdateComponentMapping. An empty file list returns before that step.
        /// </summary>
        public override void OnLoadData()
        {
            if (File.Exists(this.ReadResetPortJsonFileName))
            {
                var jsonList = JsonConvert.DeserializeObject<List<string[]>>(File.ReadAllText(this.ReadResetPortJsonFileName));
                if (jsonList.Count() <= 0)
                {
                    return;
                }
                foreach (string[] item in jsonList)
                {
                    ResetItem resetItem = new ResetItem();
                    // 获取所有逻辑地址编号
                    foreach (MappingPort port in PortMappingViewModel.Instance.PortMappings.ToList())
                    {
                        if (port.Desc != ""
                        && port.PortType == PortType.DO
                        && !port.IsSystemPort
                        && !String.IsNullOrWhiteSpace(port.PhysicalAddress)
                        && PortsNotReset.All(x => x != port.LogicAddress))
                        {
                            resetItem.ResetPortNames.Add(port.Desc);
                        }
                    }

                    // An entry is skipped when its name is blank or no port qualifies. The saved
                    // name is not checked against the candidates here; Update_MappingChanged later
                    // drops rows whose name is not among them.
                    if (resetItem.ResetPortNames.Count > 0 && !String.IsNullOrWhiteSpace(item[0]))
                    {
                        resetItem.PortName = item[0];
                        if (String.IsNullOrWhiteSpace(resetItem.PortName))
                        {
                            MessageBox.Show(ResourceService.GetString("CustomReset.Addin.HaveNoPorts"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        // Loaded rows are hooked like added ones, so later edits mark the view
                        // model modified. Loading itself leaves IsModified unchanged.
                        resetItem.PropertyChanged += new PropertyChangedEventHandler(ItemManager_PropertyChanged);

                        SelectedIndex = this.ResetDataList.Count;
                        this.ResetDataList.Add(resetItem);
                    }
                }
                UpdateComponentMapping();
            }
        }

        protected override string AssemblyLocation
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
        }

        #region 数据加载相关

        /// <summary>
        /// These setters only store the value and raise no PropertyChanged.
        /// </summary>
        public bool IsReadOnlyDataGrid
        {
            get
            {
                return this.isReadOnlyDataGrid;
            }
            set
            {
                this.isReadOnlyDataGrid = value;
            }
        }
        private bool isReadOnlyDataGrid;


        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
            }
        }

        private object selectedItem;


        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
            }
        }

        private int selectedIndex;

        public bool IsEnabledGrid
        {
            get { return isEnabledGrid; }
            set
            {
                isEnabledGrid = value;
            }
        }
        private bool isEnabledGrid;

        #endregion

        #region 增删改的逻辑
        /// <summary>
        /// Each read returns a new CommandBase wrapping AddItem and CanAddItem. Because the
        /// predicate always answers true, Add is always enabled.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new CommandBase
                {
                    DoExecute = new Action<object>(this.AddItem),
                    DoCanExecute = new Func<object, bool>(this.CanAddItem)
                };
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                return new CommandBase
                {
                    DoExecute = new Action<object>(this.DeleteItem),
                    DoCanExecute = new Func<object, bool>(this.CanDeleteItem)
                };
            }
        }

        private bool CanAddItem(object arg)
        {
            return true;
        }

        /// <summary>
        /// Builds the candidate list for a new row and picks a port that no row uses yet. If
        /// nothing qualifies, or every candidate is already taken, no row is added; the second case
        /// shows a message.
        /// </summary>
        private void AddItem(object obj)
        {
            ResetItem resetItem = new ResetItem();
            // 获取所有逻辑地址编号
            foreach(MappingPort port in PortMappingViewModel.Instance.PortMappings.ToList())
            {
                // 系统端口非系统端口&&非注释端口
                if (port.Desc != ""
                    && port.PortType == PortType.DO
                    && !port.IsSystemPort
                    && !String.IsNullOrWhiteSpace(port.PhysicalAddress)
                    && PortsNotReset.All(x => x != port.LogicAddress))
                {
                    resetItem.ResetPortNames.Add(port.Desc);
                }

                // A component port that passed the general filter has its Description added here
                // too, unless that text is already in the list.
                ComponentMappingPort component = port as ComponentMappingPort;
                if (component != null
                    && component.Description != ""
                    && !component.IsSystemPort
                    && component.PortType == PortType.DO
                    && component.PhysicalAddress != ""
                    && PortsNotReset.All(x => x != component.LogicAddress)
                    && resetItem.ResetPortNames.ToList().All(x => x != component.Description))
                {
                    resetItem.ResetPortNames.Add(component.Description);
                }
            }

            // 列表端口不为空
            if (resetItem.ResetPortNames.Count <= 0)
            {
                return;
            }

            // 有列表
            foreach (string name in resetItem.ResetPortNames)
            {
                // 查找端口是否已存在
                if(this.ResetDataList.ToList().FindIndex(x=>x.PortName== name) == -1)
                {
                    resetItem.PortName = name;
                }
            }

            if (String.IsNullOrWhiteSpace(resetItem.PortName))
            {
                MessageBox.Show(ResourceService.GetString("CustomReset.Addin.HaveNoPorts"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            resetItem.PropertyChanged += new PropertyChangedEventHandler(ItemManager_PropertyChanged);

            // The index is set before the row is added, so it equals the new row's position.
            SelectedIndex = this.ResetDataList.Count;
            this.ResetDataList.Add(resetItem);
            UpdateComponentMapping();
            this.IsModified = true;
        }


        /// <summary>
        /// Delete is enabled only while a ResetItem is selected.
        /// </summary>
        private bool CanDeleteItem(object arg)
        {
            if (SelectedItem is ResetItem)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the first row whose PortName matches the selected row, then keeps the selection
        /// inside the list.
        /// </summary>
        private void DeleteItem(object obj)
        {
            object selectItem = SelectedItem;
            ResetItem selectMappingChannel = selectItem as ResetItem;
            if (selectMappingChannel == null)
            {
                return;
            }
            // 查找当前修改的端口映射通道索引
            int channelIndex = this.ResetDataList.ToList().FindIndex(x => x.PortName == selectMappingChannel.PortName);
            if (channelIndex != -1)
            {
                int selectedIndex = this.SelectedIndex;
                this.ResetDataList.RemoveAt(channelIndex);
                if (this.ResetDataList.Count > 0)
                {
                    // With three rows, index 2 selected and one row removed, Min(2, 1) gives 1, so
                    // the last remaining row is selected. When the list becomes empty, the
                    // selection is left as it was.
                    this.SelectedIndex = Math.Min(selectedIndex, this.ResetDataList.Count - 1);
                    this.SelectedItem = this.ResetDataList[this.SelectedIndex];
                }
                this.IsModified = true;
            }
        }

        /// <summary>
        /// Flips on each rejected duplicate pick, so the warning appears on every other pass
        /// through that branch.
        /// </summary>
        private bool isInit;
        /// <summary>
        /// Handles a port pick in a row's combo box. The box's Text is treated as the port it held
        /// before the change, and SelectedValue as the new port. If the new port is already used by
        /// any row, the box is reset to the old value. Otherwise the row holding the old port is
        /// renamed to the new one. When the old text is blank, nothing is changed.
        /// </summary>
        public void OnSelectionChanged(object obj, SelectionChangedEventArgs e)
        {
            ComboBox cb = obj as ComboBox;
            if(cb == null)
            {
                return;
            }
            string oldPort = cb.Text;
            if(cb.SelectedValue == null)
            {
                return;
            }
            string newPort = (string)cb.SelectedValue;
            if (!String.IsNullOrWhiteSpace(oldPort))
            {
                // 查找当前修改的端口映射通道索引
                int channelIndex = this.ResetDataList.ToList().FindIndex(x => x.PortName == newPort);
                if (channelIndex != -1)
                {
                    isInit= !isInit;
                    if (isInit) {
                        MessageBox.Show(ResourceService.GetString("CustomReset.Addin.ExistSamePort"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    cb.Text = oldPort;
                    cb.SelectedValue = oldPort;
                    cb.SelectedItem = oldPort;
                    return;
                }
                // 查找当前修改的端口映射通道索引
                channelIndex = this.ResetDataList.ToList().FindIndex(x => x.PortName == oldPort);
                if (channelIndex != -1)
                {
                    this.ResetDataList[channelIndex].PortName = newPort;
                }
            }
        }

        private void ItemManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsModified = true;
        }
        #endregion

        #region 持久化文件加载逻辑

        /// <summary>
        /// Looks for the file in the active config directory, then the OEM one, then the default
        /// one. If the file is in none of them, the default-directory path is returned anyway.
        /// </summary>
        private string GetConfigPath(string fieName)
        {
            string fuiConfigPath = Path.Combine(Phoenix.Instance.ActiveConfigDir, fieName);
            if (!File.Exists(fuiConfigPath))
            {
                fuiConfigPath = Path.Combine(Phoenix.Instance.OEMConfigDir, fieName);
                if (!File.Exists(fuiConfigPath))
                {
                    fuiConfigPath = Path.Combine(Phoenix.Instance.DefaultConfigDir, fieName);
                }
            }
            return fuiConfigPath;
        }
        #endregion
    }
}
