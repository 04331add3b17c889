/*
 * Manages the gripper module settings as a lazily created singleton, shared by the control, the
 * view and the menu commands. Loading reads the gripper count from machine parameters and then the
 * module's .nccfg XML, and builds port lists for the single-area and double-area layouts from it.
 * The gripper count and the double-area flag decide which ports are exposed and watched for edits.
 * The same flags decide which PanelButton.xml buttons are added to Commands or removed from it.
 * Saving writes parameter views, the gripper count and ports only after something changed, and
 * machine property changes run the same rebuild of ports and commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Workbench;
using GalaSoft.MvvmLight;
using Machine;

namespace NcConfig
{
    public partial class GrabViewModel : BasicAddin
    {
        /// <summary>
        /// Upper bound for GrabCount, and also the number of gripper slots expanded when saving;
        /// slots at or past GrabCount go to the non-duplicated list.
        /// </summary>
        private static readonly int GrabMaxCount = 20;
        private static readonly int GrabDefaultCount = 8;
        /// <summary>
        /// Element names of the shared IO block and of its single-area and double-area child
        /// blocks; they are also the keys of GrabPortList.
        /// </summary>
        private string basicIO;
        private string normalGrabIO;
        private string doubleGrabIO;
        #region 三个界面绑定的属性
        /// <summary>
        /// Port lists parsed from the nccfg, keyed by the three element names above, and rebuilt by
        /// each GetPortMappings call.
        /// </summary>
        private Dictionary<string, ObservableCollection<MappingPort>> GrabPortList;
        private XElement nccfgElement;
        private static GrabViewModel instance;
        /// <summary>
        /// Created on first access with the name "Grab"; every caller then shares this one instance
        /// and its state.
        /// </summary>
        public static GrabViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GrabViewModel("Grab");
                }
                return instance;
            }
        }
        #region 加载数据方法
        /// <summary>
        /// The order matters: GrabCount and the nccfg must be ready before the port lists are
        /// built, because UpdatePrivatePortMappings slices those lists by GrabCount. IsModified is
        /// cleared last, so a fresh load shows as unchanged.
        /// </summary>
        public override void OnLoadData()
        {
            double value = 0;
            // The field is set directly only when ReadParam succeeds, which skips GrabCount's
            // range check and IsModified; the cast truncates, so a stored 8.7 becomes 8.
            if (MachineComponentsViewModel.Instance.ReadParam("Grab", "GrabCount", ref value))
            {
                this.grabCount = (int)value;
            }
            nccfgElement = LoadXElement(Name);
            Loadnccfg(Name);
            GetPortMappings();
            UpdatePrivatePortMappings();
            UpdateCommands();
            IsModified = false;
        }
        /// <summary>
        /// Returns the loaded root element, or null when no file is found or loading fails; later
        /// loaders check for null and return early.
        /// </summary>
        private XElement LoadXElement(string conName)
        {
            // The search starts two directories above the application base folder, in
            // Tocs\<conName>\, and includes subfolders; only the first <conName>.nccfg found is
            // loaded.
            string basePath = Path.Combine(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\..")), "Tocs\\");
            string[] results = Directory.GetFiles(Path.Combine(basePath, conName), conName + ".nccfg", SearchOption.AllDirectories);
            if (results.Length == 0)
            {
                return null;
            }
            XElement element = null;
            try
            {
                element = XElement.Load(results[0]);
            }
            catch (XmlException)
            {
                // Malformed XML shows a message box, and any other failure is written to the build
                // output; in both cases element stays null.
                MessageBox.Show(
                    string.Format(ResourceService.GetString("NcConfigAddins.PressWheel.FileLoadFailed"), results[0]),
                    "NcConfig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to load nccfg " + results[0] + ": " + ex.Message);
            }
            return element;
        }
        /// <summary>
        /// 加载控件配置文件
        /// </summary>
        /// <param name="conName">控件名称</param>
        protected override void Loadnccfg(string conName)
        {
            // Leaves Category, Name, GroupName and Functions untouched when no nccfg was loaded.
            if (nccfgElement == null)
            {
                return;
            }
            Category = nccfgElement.Attribute("Category").Value;
            Name = nccfgElement.Attribute("Name").Value;
            // Group is optional and becomes null when the attribute is absent.
            GroupName = nccfgElement.Attribute("Group")?.Value;
            Functions = GetMFunctions(nccfgElement.Element("Functions"));
        }

        /// <summary>
        /// When no nccfg is loaded, list is left as passed in, so callers keep the empty list they
        /// supplied.
        /// </summary>
        private void GetParamView(ref List<ParamEntity> list, string tag)
        {
            if (nccfgElement == null)
            {
                return;
            }
            // With no tag the untagged ParamView entries are returned; otherwise only the tagged
            // child's entries are returned, using the MainNo from ParamView.
            if (string.IsNullOrEmpty(tag))
            {
                list = GetParams(nccfgElement.Element("ParamView"), null);
                return;
            }
            list = new List<ParamEntity>();
            var xe = nccfgElement.Element("ParamView")?.Element(tag);
            if (xe != null)
            {
                var xeMainNo = nccfgElement.Element("ParamView")?.Attribute("MainNo")?.Value;
                list.AddRange(GetParams(xe, xeMainNo));
            }
        }
        /// <summary>
        /// 加载IO信息
        /// </summary>
        private void GetPortMappings()
        {
            if (nccfgElement == null)
            {
                return;
            }
            // Clearing first keeps the Add calls below from hitting keys that already exist when
            // this runs again.
            this.GrabPortList.Clear();
            var portMapping = GetPortMappings(nccfgElement.Element(basicIO));
            this.GrabPortList.Add(basicIO, portMapping);
            // Missing child blocks give a null element here; what GetPortMappings returns for it
            // decides the contents of that entry.
            var doubleAreaGrabPortXml = nccfgElement.Element(basicIO)?.Element(doubleGrabIO);
            var doubleAreaGrabPort = GetPortMappings(doubleAreaGrabPortXml);
            this.GrabPortList.Add(doubleGrabIO, doubleAreaGrabPort);
            var normalGrabPortXml = nccfgElement.Element(basicIO)?.Element(normalGrabIO);
            var normalGrabPort = GetPortMappings(normalGrabPortXml);
            this.GrabPortList.Add(normalGrabIO, normalGrabPort);
            //双零界面必要点
            DoubleAreaGrabPortMappings.AddRange(GrabPortList[doubleGrabIO]);
            // The area-specific ports go in first and the shared basic ports after them, so the
            // prefix slices in UpdatePrivatePortMappings take the area's own ports before the
            // shared ones.
            DoubleAreaGrabPortMappings.AddRange(GrabPortList[basicIO]);
            //单零界面必要点
            NormalGrabPortMappings.AddRange(GrabPortList[normalGrabIO]);
            NormalGrabPortMappings.AddRange(GrabPortList[basicIO]);
        }
        #endregion
        #region 更新私有IO列表维护
        /// <summary>
        /// 更新私有IO列表维护
        /// </summary>
        public override void UpdatePrivatePortMappings()
        {
            // Handlers are detached first, so ports dropped from the list stop marking the module
            // modified and kept ports are not subscribed twice.
            foreach (var item in PrivatePortMappings)
            {
                item.PropertyChanged -= MappingPortChagngedHandler;
            }
            PrivatePortMappings.Clear();
            // Each candidate slice maps to whether its layout is active, so only the active slice
            // is subscribed and listed. With GrabCount 8, that is the first 9 normal ports or the
            // first 10 double-area ports; GetRange throws if a combined list is shorter than that.
            var dicPortMapping = new Dictionary<List<MappingPort>, bool>();
            dicPortMapping[NormalGrabPortMappings.GetRange(0, GrabCount + 1)] = MachineComponentsViewModel.Instance.IsDoubleAreaEnabled == false;
            dicPortMapping[DoubleAreaGrabPortMappings.GetRange(0, GrabCount + 2)] = MachineComponentsViewModel.Instance.IsDoubleAreaEnabled;
            foreach (var item in dicPortMapping)
            {
                if (item.Value == true)
                {
                    foreach (var port in item.Key)
                    {
                        port.PropertyChanged += MappingPortChagngedHandler;
                        PrivatePortMappings.Add(port);
                    }
                }
            }
        }
        /// <summary>
        /// For the layout that just became inactive, clears the physical address of its
        /// area-specific ports and syncs the shared PortMappings. Ports flagged
        /// IsAtDefaultAndOemMap keep an entry with an empty address, which is added if missing;
        /// every other port has all entries with its logic address removed. The base class then
        /// completes the mappings with false.
        /// </summary>
        public void UpdateToCompletePortMappingsAfterChanged()
        {
            var portMappings = PortMappingViewModel.Instance.PortMappings;
            // With double-area enabled the normal list is the inactive one, and the double-area
            // list otherwise; the shared basic ports are not touched.
            foreach (var item in (MachineComponentsViewModel.Instance.IsDoubleAreaEnabled ? GrabPortList[normalGrabIO] : GrabPortList[doubleGrabIO]))
            {
                var mappingPort = item as ComponentMappingPort;
                item.PhysicalAddress = "";
                if (mappingPort.IsAtDefaultAndOemMap)
                {
                    if (portMappings.Where(p => p.LogicAddress == mappingPort.LogicAddress).FirstOrDefault() != null)
                    {
                        portMappings.Where(p => p.LogicAddress == mappingPort.LogicAddress).FirstOrDefault().PhysicalAddress = "";
                    }
                    else
                    {
                        PortMappingViewModel.Instance.AddPortMapping(mappingPort);
                    }
                }
                else if (portMappings.Where(p => p.LogicAddress == mappingPort.LogicAddress).FirstOrDefault() != null)
                {
                    // Removes from the shared collection, so the matches are copied first.
                    foreach (var portM in portMappings.Where(p => p.LogicAddress == mappingPort.LogicAddress).ToList())
                    {
                        PortMappingViewModel.Instance.RemovePortMapping(portM);
                    }
                }
            }
            base.UpdateToCompletePortMappings(false);
        }
        #endregion
        #region 爪体需要屏蔽的按钮
        /// <summary>
        /// Caches Command objects by RealName so both button lists share one instance per real
        /// name, which lets the Contains and Remove checks in UpdateCommands match across lists.
        /// </summary>
        private Dictionary<string, Command> DicAllCommands
        {
            get;
        }
        /// <summary>
        /// Adds the active layout's buttons to Commands and removes the other layout's buttons,
        /// except those found in both lists. When the module is disabled both flags are false, so
        /// every button of both lists is removed.
        /// </summary>
        private void UpdateCommands()
        {
            var tempCommands = new List<Command>();
            var removeCommands = new List<Command>();
            var exChangeCommands = new Dictionary<List<Command>, bool>();
            exChangeCommands.Add(NormalGrabCommands, (MachineComponentsViewModel.Instance.IsDoubleAreaEnabled == false && this.IsEnabled == true));
            exChangeCommands.Add(DoubleAreaGrabCommands, (MachineComponentsViewModel.Instance.IsDoubleAreaEnabled && this.IsEnabled == true));
            foreach (var item in exChangeCommands)
            {
                if (item.Value)
                {
                    tempCommands = tempCommands.Union(item.Key).ToList();
                }
                else
                {
                    removeCommands = removeCommands.Union(item.Key).ToList();
                }
            }
            // Loops backwards so RemoveAt does not shift entries still to be checked.
            for (var i = removeCommands.Count - 1; i >= 0; i--)
            {
                if (tempCommands.Contains(removeCommands[i]))
                {
                    removeCommands.RemoveAt(i);
                }
            }
            foreach (var item in removeCommands)
            {
                Commands.Remove(item);
            }
            // The Contains check keeps Commands free of duplicates when this runs again.
            foreach (var item in tempCommands)
            {
                if (!Commands.Contains(item))
                {
                    Commands.Add(item);
                }
            }
        }
        /// <summary>
        /// Read from PanelButton.xml once and cached; an empty list left by a failed read stays
        /// cached too.
        /// </summary>
        private List<Command> NormalGrabCommands
        {
            get
            {
                if (normalGrabCommands == null)
                {
                    var commands = new List<Command>();
                    GetCommand(commands, "NormalGrab");
                    normalGrabCommands = commands;
                }
                return normalGrabCommands;
            }
        }
        private List<Command> DoubleAreaGrabCommands
        {
            get
            {
                if (doubleAreaGrabCommands == null)
                {
                    var commands = new List<Command>();
                    GetCommand(commands, "DoubleAreaGrab");
                    doubleAreaGrabCommands = commands;
                }
                return doubleAreaGrabCommands;
            }
        }
        private List<Command> normalGrabCommands;
        private List<Command> doubleAreaGrabCommands;
        /// <summary>
        /// Reads the child nodes of PanelButton/&lt;tag&gt;; a node becomes a command only if it
        /// has both ShowName and RealName.
        /// </summary>
        private void GetCommand(List<Command> list, string tag)
        {
            string path = AssemblyLocation + "\\PanelButton.xml";
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(path);
                XmlNode root = doc["PanelButton"][tag];
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes[i];
                    string name = node.Attributes["ShowName"]?.Value;
                    string realName = node.Attributes["RealName"]?.Value;
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(realName))
                    {
                        if (DicAllCommands.ContainsKey(realName))
                        {
                            // Reuses the cached instance, so the same RealName under both tags
                            // gives one shared Command.
                            list.Add(DicAllCommands[realName]);
                        }
                        else
                        {
                            var command = new Command(name, realName);
                            DicAllCommands[realName] = command;
                            list.Add(command);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a missing file or tag, empties list, but commands already
                // stored in DicAllCommands stay there.
                list.Clear();
            }
        }
        #endregion
        /// <summary>
        /// 保存参数列表
        /// </summary>
        public override void OnSavingParamView()
        {
            // Splits every parameter entry between the two lists passed to UpdateParamViewXml.
            // When enabled, the total and Z-limit parameters and the entries of the first
            // GrabCount grippers go to dupParamView, and the rest of the GrabMaxCount slots go to
            // noDupParamView. When disabled, everything goes to noDupParamView.
            var noDupParamView = new List<ParamEntity>();
            var dupParamView = new List<ParamEntity>();
            if (IsEnabled == true)
            {
                dupParamView = dupParamView.Union(TotalGrabParamView).ToList();
                dupParamView = dupParamView.Union(ZLimitGrabParamView).ToList();
                // Each slot expands every SingalGrab template once for each X or Y axis among the
                // first DefaultAxesCount axes.
                for (var j = 0; j < GrabMaxCount; j++)
                {
                    // This list is not reset between axes, so it is merged again after each axis;
                    // Union keeps only the first of equal entries.
                    var singlePosParamView = new List<ParamEntity>();
                    for (int i = 0; i < CNC.Instance.DefaultAxesCount; i++)
                    {
                        if (CNC.Instance.AxisList[i].AxisNameType == AxisNameType.X || CNC.Instance.AxisList[i].AxisNameType == AxisNameType.Y)
                        {
                            for (var k = 0; k < SingalGrabParamView.Count; k++)
                            {
                                var item = SingalGrabParamView[k];
                                // {grab} (spaces allowed inside the braces) becomes the 1-based
                                // gripper number and {Axis} the 0-based axis index; for example,
                                // slot j = 2 and axis 1 turn "G{grab}.A{Axis}" into "G3.A1".
                                string path = Regex.Replace(item.Path, "{ *grab *}", (j + 1).ToString());
                                path = Regex.Replace(path, "{ *Axis *}", i.ToString());
                                var number = item.Number;
                                if (item.StartNumber != null)
                                {
                                    // Example: StartNumber 100, StartNumberStep 10, j = 2, i = 1
                                    // and k = 0 give 100 + 20 + 1 + 0 = 121; without StartNumber
                                    // the template's own Number is kept.
                                    number = item.StartNumber.Value + j * item.StartNumberStep + i + k;
                                }
                                string mainNo = SingalGrabParamView[k].MainNo;
                                int? controllerType = SingalGrabParamView[k].ControllerType;
                                singlePosParamView.Add(new ParamEntity(path, mainNo, false, controllerType, number));
                            }
                            // Slots 0 to GrabCount - 1 are the configured grippers.
                            if (j < GrabCount)
                            {
                                dupParamView = dupParamView.Union(singlePosParamView).ToList();
                            }
                            else
                            {
                                noDupParamView = noDupParamView.Union(singlePosParamView).ToList();
                            }
                        }
                    }
                }
            }
            else
            {
                // Same expansion as the enabled branch, but every entry goes to the non-duplicated
                // list.
                noDupParamView = noDupParamView.Union(TotalGrabParamView).ToList();
                noDupParamView = noDupParamView.Union(ZLimitGrabParamView).ToList();
                for (var j = 0; j < GrabMaxCount; j++)
                {
                    var singlePosParamView = new List<ParamEntity>();
                    for (int i = 0; i < CNC.Instance.DefaultAxesCount; i++)
                    {
                        if (CNC.Instance.AxisList[i].AxisNameType == AxisNameType.X || CNC.Instance.AxisList[i].AxisNameType == AxisNameType.Y)
                        {
                            for (var k = 0; k < SingalGrabParamView.Count; k++)
                            {
                                var item = SingalGrabParamView[k];
                                string path = Regex.Replace(item.Path, "{ *grab *}", (j + 1).ToString());
                                path = Regex.Replace(path, "{ *Axis *}", i.ToString());
                                var number = item.Number;
                                if (item.StartNumber != null)
                                {
                                    // When disabled, the number is built the same way as when
                                    // enabled, from the gripper index, axis and item.
                                    number = item.StartNumber.Value + j * item.StartNumberStep + i + k;
                                }
                                string mainNo = SingalGrabParamView[k].MainNo;
                                int? controllerType = SingalGrabParamView[k].ControllerType;
                                singlePosParamView.Add(new ParamEntity(path, mainNo, false, controllerType, number));
                            }
                            noDupParamView = noDupParamView.Union(singlePosParamView).ToList();
                        }
                    }
                }
            }
            MachineComponentsViewModel.Instance.UpdateParamViewXml(dupParamView, noDupParamView);
        }
        private bool isModified;
        /// <summary>
        /// Raised only when IsModified actually changes; GrabView passes it on as a dirty-state
        /// change.
        /// </summary>
        internal EventHandler IsModifiedChanged;
        public override bool IsModified
        {
            get { return isModified; }
            set
            {
                if (value == isModified)
                    return;
                isModified = value;
                // Passes null as the event arguments.
                IsModifiedChanged?.Invoke(this, null);
            }
        }
        #region 绑定的属性
        /// <summary>
        /// Set without checks by OnLoadData; user changes go through GrabCount.
        /// </summary>
        private int grabCount;
        /* 爪体数量  */
        public int GrabCount
        {
            get { return this.grabCount; }
            set
            {
                if (value == this.grabCount)
                    return;
                // Out-of-range values show a message and leave the count as it was; for example,
                // 21 is rejected while 20 is accepted.
                if (value < 1 || value > GrabMaxCount)
                {
                    MessageBox.Show("夹钳数量请输入1-" + GrabMaxCount + "的整数。", "夹钳",
                        MessageBoxButton.OK);
                    return;
                }
                grabCount = value;
                IsModified = true;
                // Re-slices the watched port list to match the new count.
                UpdatePrivatePortMappings();
            }
        }
        private List<ParamEntity> singalGrabParamView;
        /// <summary>
        /// Each of these three lists is read from the nccfg once and cached; a list built before
        /// the nccfg loads stays empty.
        /// </summary>
        private List<ParamEntity> SingalGrabParamView
        {
            get
            {
                if (singalGrabParamView == null)
                {
                    var tempParamView = new List<ParamEntity>();
                    GetParamView(ref tempParamView, "SingalGrab");
                    singalGrabParamView = tempParamView;
                }
                return singalGrabParamView;
            }
        }
        private List<ParamEntity> totalGrabParamView;
        private List<ParamEntity> TotalGrabParamView
        {
            get
            {
                if (totalGrabParamView == null)
                {
                    var tempParamView = new List<ParamEntity>();
                    GetParamView(ref tempParamView, "TotalParameter");
                    totalGrabParamView = tempParamView;
                }
                return totalGrabParamView;
            }
        }
        private List<ParamEntity> zLimitGrabParamView;
        private List<ParamEntity> ZLimitGrabParamView
        {
            get
            {
                if (zLimitGrabParamView == null)
                {
                    var tempParamView = new List<ParamEntity>();
                    GetParamView(ref tempParamView, "ZLimitParameter");
                    var paramView = new List<ParamEntity>();
                    int j = 0;
                    // Keeps one ZLimitParameter entry per Z axis among the first AxesCount axes,
                    // in order; with axes X, Y, Z, Z it keeps entries 0 and 1. The nccfg must list
                    // at least as many entries as there are Z axes.
                    for (var i = 0; i < CNC.Instance.AxesCount; i++)
                    {
                        if (CNC.Instance.AxisList[i].AxisNameType == AxisNameType.Z)
                        {
                            paramView.Add(tempParamView[j++]);
                        }
                    }
                    zLimitGrabParamView = paramView;
                }
                return zLimitGrabParamView;
            }
        }
        #endregion
        /* 爪体模块是否使能 */
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
                // Copies the flag into the machine view model's IsGrab.
                MachineComponentsViewModel.Instance.IsGrab = value;
            }
        }
        /// <summary>
        /// 程序集位置
        /// </summary>
        protected override string AssemblyLocation
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }
        #endregion
        #region 保存
        public override bool Save()
        {
            // base.Save runs first. The parameter views, gripper count and ports are written only
            // when modified, and the flag is cleared either way.
            bool result = base.Save();
            if (IsModified)
            {
                OnSavingParamView();
                MachineComponentsViewModel.Instance.WriteParam("Grab", "GrabCount", GrabCount);
                OnSavingPort();
            }
            IsModified = false;
            return result;
        }
        #endregion
        public override void Repeal()
        {

        }
        /// <summary>
        /// 值变化
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">参数</param>
        protected override void MappingPortChagngedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Any edit to a watched port marks the module modified.
            IsModified = true;
        }
        /// <summary>
        /// 属性变化时执行
        /// </summary>
        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // A double-area change matters only while the module is enabled, but an IsGrab change
            // always rebuilds. Private ports are sliced before the shared mappings are synced and
            // the buttons updated.
            if (((nameof(MachineComponentsViewModel.Instance.IsDoubleAreaEnabled) == e.PropertyName) && IsEnabled == true) || (nameof(MachineComponentsViewModel.Instance.IsGrab) == e.PropertyName))
            {
                UpdatePrivatePortMappings();
                UpdateToCompletePortMappingsAfterChanged();
                UpdateCommands();
            }
        }
        /// <summary>
        /// Combined lists holding the area-specific ports followed by the basic ports, filled by
        /// GetPortMappings.
        /// </summary>
        private List<MappingPort> NormalGrabPortMappings
        {
            get;
        }
        private List<MappingPort> DoubleAreaGrabPortMappings
        {
            get;
        }
    }
}
