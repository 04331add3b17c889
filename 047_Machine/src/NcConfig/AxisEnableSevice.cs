/*
 * Queues axes to enable or disable and, on save, writes the matching axis enable state, parameter
 * view entries and I/O port mappings. Port and parameter templates come from nccfg XML files:
 * AxisEnable.nccfg beside the assembly supplies defaults, and each addin may supply its own file
 * for the axes it owns. Templates carry {Axis}, {Channel} and {LD} placeholders that are filled in
 * per axis. Callers queue axes with AddEnableAxis and then call Save, which loads addin templates
 * once, reconciles the queues against the previous axis state, edits the OEM ParamView.xml,
 * updates the port mapping view model and clears the queues. All state is static and shared, and
 * the machine view model's ReloadData event makes the next call re-read addin files and the IOMap
 * address lists.
 */
namespace NcConfig
{
    using ConfigHelper;
    using global::NcConfig.AxesManager;
    using ICSharpCode.Core;
    using ICSharpCode.SharpDevelop;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    ///     计算形成轴变化的文件
    /// </summary>
    public static class AxisEnableSevice
    {
        #region 基本数据

        /// <summary>
        /// Placeholder name matched by the regex in BuildComponentMappingPort, so "{LD}" or "{ LD
        /// }" in a physical address is replaced by the first LD controller's object name.
        /// </summary>
        private static string LDFLAG = "LD";

        /// <summary>
        ///     使能addin增加或屏蔽的轴
        /// </summary>
        private static List<int> AddAxes { get; } = new List<int>();

        /// <summary>
        ///     使能addin增加或屏蔽的轴
        /// </summary>
        private static List<int> DeleteAxes { get; } = new List<int>();

        /// <summary>
        /// Default port templates read from AxisEnable.nccfg; LoadAxisNccfg falls back to them for
        /// an addin without its own nccfg file.
        /// </summary>
        private static List<MappingPort> PortList { get; } = new List<MappingPort>();

        /// <summary>
        /// Default parameter templates from AxisEnable.nccfg, the fallback paired with PortList.
        /// </summary>
        private static List<Machine.ParamEntity> ParamList { get; set; } = new List<Machine.ParamEntity>();

        /// <summary>
        /// Port templates from AxisPort.nccfg, filled once by the static constructor.
        /// </summary>
        public static List<MappingPort> AxisPortList = new List<MappingPort>();

        /// <summary>
        /// Port templates keyed by axis number; several axes registered from the same file share
        /// one list instance.
        /// </summary>
        private static Dictionary<int, List<MappingPort>> addinsAxisPortList =
            new Dictionary<int, List<MappingPort>>();

        /// <summary>
        /// Parameter templates keyed by axis number; SaveAxisParam indexes it directly, so every
        /// axis it processes must have an entry.
        /// </summary>
        private static Dictionary<int, List<Machine.ParamEntity>> addinsAxisParamList =
            new Dictionary<int, List<Machine.ParamEntity>>();

        #endregion

        #region 使用关系

        /// <summary>
        ///     构造
        /// </summary>
        static AxisEnableSevice()
        {
            // Both nccfg files are looked up in the folder of the executing assembly; a missing
            // file just yields empty lists.
            string axisPortFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // AxisPort.nccfg only fills the public AxisPortList.
            LoadNcCfg(Path.Combine(axisPortFilePath, "AxisPort.nccfg"), out var axisPortList,
                out var axisParamList);
            AxisPortList = axisPortList;
            LoadNcCfg(Path.Combine(axisPortFilePath, "AxisEnable.nccfg"), out List<MappingPort> portList,
                out List<Machine.ParamEntity> paramList);
            PortList = portList;
            ParamList = paramList;
        }

        private static void LoadAddinData()
        {
            // Guard so addin files are read once, until ReloadData clears the flag.
            if (isInit)
            {
                return;
            }

            isInit = true;
            // Subscribed on every initialising pass, so the handler can fire after later reloads.
            Machine.MachineComponentsViewModel.Instance.ReloadData += ReloadData;
            foreach (Machine.BasicAddin item in Machine.MachineComponentsViewModel.Instance.Addins)
            {
                // Each addin's owned axes are registered with its own nccfg path; LoadAxisNccfg
                // keeps an axis's first registration.
                LoadAxisNccfg(item.OwnerAxes, item.AxisEnableNccfg);
            }
        }

        private static void ReloadData(object sender, EventArgs e)
        {
            // Clearing both makes the next LoadAddinData re-read addins and the next
            // DefaultAndOemPortLogicAddressList access re-read the IOMap files.
            isInit = false;
            _defaultPortLogicAddressList = null;
        }

        private static bool isInit = false;

        /// <summary>
        ///     加载nccfg文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="portList">输出端口</param>
        /// <param name="paramList">输出参数</param>
        private static void LoadNcCfg(string path, out List<MappingPort> portList,
            out List<Machine.ParamEntity> paramList)
        {
            // Outputs are set before any return, so callers always get non-null lists, empty when
            // the file is absent.
            portList = new List<MappingPort>();
            paramList = new List<Machine.ParamEntity>();
            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                XElement document = XElement.Load(path);
                // The root must have an IO child; without one, Element returns null and the loop
                // throws into the catch.
                foreach (XElement item in document.Element("IO").Elements("I"))
                {
                    portList.Add(
                        BuildComponentMappingPort(item, PortType.Input));
                }

                // Inputs come first, then outputs, preserving document order within each group.
                foreach (XElement item in document.Element("IO").Elements("O"))
                {
                    portList.Add(BuildComponentMappingPort(item, PortType.Output));
                }

                // GetParams returns null when there is no ParamView section or any item is
                // malformed, and an empty list is used in that case.
                paramList = GetParams(document.Element("ParamView")) ?? new List<Machine.ParamEntity>();
            }
            catch (Exception exception)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to load nccfg " + path + ": " +
                                                                exception.Message);
            }
        }

        /// <summary>
        ///     加载轴配置addin的参数与端口
        /// </summary>
        /// <param name="axes">关联的轴</param>
        /// <param name="nccfgPath">关联的轴</param>
        public static void LoadAxisNccfg(List<int> axes, string nccfgPath)
        {
            // An addin owning no axes registers nothing, even if it names a file.
            if (!axes.Any())
            {
                return;
            }

            // Start from the shared defaults and replace them only if the addin's file exists.
            List<MappingPort> portList = PortList;
            List<Machine.ParamEntity> paramList = ParamList;
            if (File.Exists(nccfgPath))
            {
                LoadNcCfg(nccfgPath, out portList, out paramList);
            }

            // The same list objects are stored for every axis, so changing a template through one
            // axis affects all axes registered with it.
            foreach (int axis in axes)
            {
                // An axis already present keeps its earlier lists; a later addin claiming the same
                // axis is ignored.
                if (!addinsAxisPortList.ContainsKey(axis))
                {
                    addinsAxisPortList.Add(axis, portList);
                }

                if (!addinsAxisParamList.ContainsKey(axis))
                {
                    addinsAxisParamList.Add(axis, paramList);
                }
            }
        }

        /// <summary>
        /// 构建简单的端口
        /// </summary>
        /// <param name="element">节点元素</param>
        /// <param name="pt">端口类型</param>
        /// <returns>端口</returns>
        private static Machine.ComponentMappingPort BuildComponentMappingPort(XElement element, PortType pt)
        {
            // L is required; its absence throws, and LoadNcCfg turns that into a log line.
            string logic = element.Attribute("L").Value;
            // P is optional and stays null when absent, which skips the LD substitution below.
            string physics = element.Attribute("P")?.Value;
            string desc = element.Attribute("D")?.Value;
            if (physics != null)
            {
                // 目前ntlink上只有ld的信号才会由平台快速跳过同步等待，其他总线不需要
                string ldName = DeviceConfigViewModel.BusLinks[BusLink.NetworkA].Controllers
                    .Where(item => item.ControllerName.StartsWith("LD")).ToList()[0]
                    .ControllerObjectName;
                // Spaces inside the braces are tolerated by the pattern, so "{LD}" and "{ LD }"
                // both match.
                physics = Regex.Replace(physics, "{ *" + LDFLAG + " *}", ldName);
            }

            // The resource key drops every occurrence of "Phoenix.G.", so L="Phoenix.G.X" gives
            // the key "NcConfigAddins.Port.X"; an explicit D attribute is used as the key instead.
            string tooltipText = "NcConfigAddins.Port." + logic.Replace("Phoenix.G.", "");
            if (desc != null)
            {
                tooltipText = desc;
            }

            // If the lookup throws, the port description stays the key text itself.
            string portDis = tooltipText;
            try
            {
                portDis = ResourceService.GetString(tooltipText);
            }
            catch
            {
                // The missing key is passed to GenericDescFile with an empty description.
                Machine.MachineComponentsViewModel.Instance.GenericDescFile(new Dictionary<string, string>
                {
                    { tooltipText, "" }
                });
            }

            // The port keeps its template form; {Axis} placeholders are replaced only when ports
            // are applied to a specific axis.
            return new Machine.ComponentMappingPort(logic, portDis, pt, physics);
        }
        #endregion

        #region 读取Nccfg

        /// <summary>
        ///     通过Xml节点获取Params列表
        /// </summary>
        /// <param name="xElement">参数的xml节点</param>
        /// <returns>参数实体的列表</returns>
        private static List<Machine.ParamEntity> GetParams(XElement xElement)
        {
            try
            {
                // No ParamView section is reported as null rather than an empty list; LoadNcCfg
                // maps both to an empty list.
                if (xElement == null)
                {
                    return null;
                }

                List<Machine.ParamEntity> plist = new List<Machine.ParamEntity>();
                // Section-level MainNo serves as the default for items that have no MainNo of
                // their own.
                string mainNo = xElement.Attribute("MainNo")?.Value;
                foreach (XElement item in xElement.Elements("Item"))
                {
                    Machine.ParamEntity param = new Machine.ParamEntity();
                    // Path is required; an item without it throws, and the catch below discards
                    // the whole list.
                    string path = item.Attribute("Path").Value;
                    param.Path = path;
                    // Bus, ID and StartID are set only when present and numeric, otherwise the
                    // entity keeps its defaults.
                    if (int.TryParse(item.Attribute("Bus")?.Value, out int bus))
                    {
                        param.ControllerType = bus;
                    }

                    if (int.TryParse(item.Attribute("ID")?.Value, out int id))
                    {
                        param.Number = id;
                    }

                    if (int.TryParse(item.Attribute("StartID")?.Value, out int startId))
                    {
                        param.StartNumber = startId;
                    }

                    // An item-level MainNo overrides the section value, even if it is empty.
                    param.MainNo = item.Attribute("MainNo") == null ? mainNo : item.Attribute("MainNo").Value;
                    plist.Add(param);
                }

                return plist;
            }
            catch
            {
                // Any malformed item makes the whole section count as absent, not just that item.
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Lazily filled cache of logic addresses from IOMap.cfg in the default and OEM folders;
        /// ReloadData sets it back to null.
        /// </summary>
        private static List<string> _defaultPortLogicAddressList = null;

        /// <summary>
        /// IoMap+IoMapOEM已有的端口
        /// </summary>
        private static List<string> DefaultAndOemPortLogicAddressList
        {
            get
            {
                // Built on first access after start-up or a reload, and reused by every later
                // remove in SaveAxisPort.
                if (_defaultPortLogicAddressList == null)
                {
                    var defaultPorts = GetLogicAddress(Path.Combine(Machine.MachineComponentsViewModel.Instance.DefaultPath, "IOMap.cfg"));
                    var oemPorts = GetLogicAddress(Path.Combine(Machine.MachineComponentsViewModel.Instance.OEMPath, "IOMap.cfg"));
                    // Union already drops duplicates, so an address listed in both files appears
                    // once.
                    _defaultPortLogicAddressList = defaultPorts.Union(oemPorts).ToList();
                    _defaultPortLogicAddressList.Distinct();
                }
                return _defaultPortLogicAddressList;
            }
        }

        private static List<string> GetLogicAddress(string path)
        {
            List<string> logicAddresses = new List<string>();
            try
            {
                // A missing file gives an empty list, so a project without an OEM IOMap still
                // works.
                if (!File.Exists(path))
                {
                    return logicAddresses;
                }
                XmlDocument d = new XmlDocument();
                d.Load(path);
                var rootNode = d["IO"];
                foreach (var item in rootNode.ChildNodes)
                {
                    XmlNode childNode = item as XmlNode;
                    // Other child nodes, including comments and text, are skipped by name.
                    if (childNode.Name == "I" || childNode.Name == "O")
                    {
                        logicAddresses.Add(childNode.Attributes["L"].Value);
                    }
                }
            }
            catch
            {
                // On any parse error the list is emptied, so partial results are never returned.
                logicAddresses.Clear();
            }
            return logicAddresses;
        }

        /// <summary>
        ///     添加需要处理的使能轴
        /// </summary>
        /// <param name="axes">添加需要使能与否的轴</param>
        /// <param name="isEnable">true为打开轴，false为关闭轴</param>
        public static void AddEnableAxis(List<int> axes, bool isEnable)
        {
            // An axis may end up in both queues; SaveAxis later resolves that in favour of
            // enabling.
            foreach (int item in axes)
            {
                // Negative axis numbers are ignored.
                if (item < 0)
                {
                    continue;
                }

                // Each queue holds an axis at most once.
                if (isEnable)
                {
                    if (!AddAxes.Contains(item))
                    {
                        AddAxes.Add(item);
                    }
                }
                else
                {
                    if (!DeleteAxes.Contains(item))
                    {
                        DeleteAxes.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 保存轴变化的文件
        /// </summary>
        public static void Save()
        {
            // Addin templates must be registered before the port and parameter steps look them up
            // by axis.
            LoadAddinData();
            // SaveAxis runs first because it trims both queues to real changes, and the later
            // steps work only on what is left.
            SaveAxis();
            SaveAxisParam();
            SaveAxisPort();
            // Queues are cleared only after every step, since SaveAxisPort also reads them to find
            // the lowest changed axis.
            DeleteAxes.Clear();
            AddAxes.Clear();
        }

        #region 更新轴配置

        /// <summary>
        /// 更新轴配置
        /// </summary>
        private static void SaveAxis()
        {
            // Errors are logged and do not stop the parameter and port steps that follow.
            try
            {
                // 先处理AddAxes与DeleteAxes相交的轴
                foreach (int item in AddAxes.Where(p => DeleteAxes.Contains(p)))
                {
                    // 相交的轴表示已做了增删操作，如果轴加入，那么就不做删除处理
                    _ = DeleteAxes.Remove(item);
                }

                // Enable state before the edit, used to drop requests that would change nothing.
                List<Machine.Axis> preAxisList = Machine.CNC.Instance.PreAxisList;
                // Axes already disabled are not disabled again; axes missing from the list give
                // null, not false, so they stay queued.
                DeleteAxes.RemoveAll(item => preAxisList.Find(p => p.ID == item)?.IsAxisEnable == false);
                // Axes already enabled are dropped; unknown axes count as not enabled and stay.
                // Example: Delete {2,5}, Add {5,7} becomes Delete {2} after the intersection step;
                // if axis 2 was already off and axis 7 already on, both queues end empty.
                AddAxes.RemoveAll(item => preAxisList.Find(p => p.ID == item)?.IsAxisEnable ?? false);
                // Disabling is applied before enabling.
                Machine.AxesManagerEx.Instance.SetAxisEnable(DeleteAxes.ToArray(), false);
                Machine.AxesManagerEx.Instance.SetAxisEnable(AddAxes.ToArray(), true);
            }
            catch (Exception exception)
            {
                TaskService.BuildMessageViewCategory.AppendLine(exception.Message);
            }
        }

        #endregion

        #region 更新轴参数

        /// <summary>
        /// 更新轴参数
        /// </summary>
        private static void SaveAxisParam()
        {
            // Removals run before additions, each reading and saving the file separately.
            SaveAxisParam(DeleteAxes, false);
            SaveAxisParam(AddAxes, true);
        }

        /// <summary>
        /// 添加轴参数
        /// </summary>
        /// <param name="axes">轴号，从0开始</param>
        /// <param name="isAdd">true表示添加相应轴的参数，否则移除</param>
        private static void SaveAxisParam(List<int> axes, bool isAdd)
        {
            // Nothing is read or written when the queue is empty.
            if (!axes.Any())
            {
                return;
            }

            // Only the project's OEM copy is edited; the base table is never changed.
            string specificParamViewPath = Path.Combine(Machine.MachineComponentsViewModel.Instance.OEMPath, "ParamView.xml"); //特定工程参数表
            // When no OEM copy exists, the base table is copied into place first; if the base is
            // also missing, the user is told and nothing is changed.
            if (!File.Exists(specificParamViewPath))
            {
                string baseParamViewPath =
                    Path.Combine(ConfigManager.BaseDirectory, "../Data/Parameter/ParamView.xml"); //基本参数表
                if (!File.Exists(baseParamViewPath))
                {
                    MessageBox.Show(
                        string.Format(ResourceService.GetString("NcConfigAddins.Machine.FileIsNotExist"),
                            baseParamViewPath), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                File.Copy(baseParamViewPath, specificParamViewPath);
            }

            try
            {
                //特定工程
                if (File.Exists(specificParamViewPath))
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(specificParamViewPath);
                    // Entries live under ParameterView/Category/CategoryOne/CategoryTwo, and each
                    // CategoryTwo is matched to templates by its MainNo.
                    XmlElement root = document["ParameterView"]?["Category"];
                    // Maps an axis to its channel entries; only the first entry is consulted
                    // below.
                    Dictionary<int, List<AxisChannel>> axisChannelTable =
                        AxesManager.AxesManager.Instance.AxisChannelTable;
                    foreach (XmlNode categoryOneNode in root.SelectNodes("CategoryOne"))
                    {
                        foreach (XmlNode categoryTwoNode in categoryOneNode.SelectNodes("CategoryTwo"))
                        {
                            // A CategoryTwo without MainNo gives null and matches no template,
                            // since templates with a null MainNo are logged and skipped.
                            string mainno = categoryTwoNode.Attributes?["MainNo"]?.Value;
                            foreach (int axis in axes)
                            {
                                // Requires an entry for every queued axis; a KeyNotFoundException
                                // would be caught below and the file left unsaved.
                                foreach (Machine.ParamEntity pe in addinsAxisParamList[axis])
                                {
                                    if (pe.MainNo == null)
                                    {
                                        TaskService.BuildMessageViewCategory.AppendLine("ParamMainNumberError");
                                        continue;
                                    }

                                    if (mainno != pe.MainNo)
                                    {
                                        continue;
                                    }

                                    // By default {Axis} takes the global axis number and {Channel}
                                    // becomes "Ch0".
                                    int axisRel = axis;
                                    int channel = 0;
                                    string paramPath = pe.Path;
                                    // The last SlaveCount axes before AxesCount skip the channel
                                    // lookup. Example: AxesCount 8, SlaveCount 2 means axes 6 and
                                    // 7 keep their own number and channel 0.
                                    if (Machine.CNC.Instance.DivideAxis.SlaveCount <= 0
                                        || !(axis >= Machine.CNC.Instance.AxesCount - Machine.CNC.Instance.DivideAxis.SlaveCount)
                                        || !(axis < Machine.CNC.Instance.AxesCount))
                                    {
                                        // An axis with no channel entry gets no parameters at all.
                                        if (!axisChannelTable.ContainsKey(axis))
                                        {
                                            continue; //没有相应的通道，一般发不生
                                        }

                                        // Channel-relative numbering is used only when the axis is
                                        // in a non-zero channel and the path has a {Channel}
                                        // placeholder; spaces are stripped first so "{ Channel }"
                                        // also counts.
                                        if ((axisChannelTable[axis][0]?.Channel != 0) &&
                                            (paramPath.Replace(" ", "").IndexOf("{Channel}") > -1))
                                        {
                                            axisRel = axisChannelTable[axis][0].Index;
                                            channel = axisChannelTable[axis][0].Channel;
                                        }
                                    }

                                    // Example: channel 1, channel index 0 turns "{Channel}" into
                                    // "Ch1" and "{Axis}" into "0".
                                    paramPath = Regex.Replace(paramPath, "{ *Channel *}",
                                        "Ch" + channel);
                                    string parampath = Regex.Replace(paramPath, "{ *Axis *}",
                                        axisRel.ToString());
                                    // Adding always appends a new Item, even if an equal one
                                    // already exists.
                                    if (isAdd)
                                    {
                                        XmlElement item = document.CreateElement("Item");
                                        // A fixed ID wins; otherwise StartID plus the axis number
                                        // is used, so StartID 100 for relative axis 2 gives ID
                                        // 102; with neither, the Item has no ID.
                                        if (pe.Number != 0)
                                        {
                                            item.SetAttribute("ID", pe.Number.ToString());
                                        }
                                        else if (pe.StartNumber != null)
                                        {
                                            item.SetAttribute("ID", (pe.StartNumber + axisRel).ToString());
                                        }

                                        item.SetAttribute("Path", parampath);
                                        if (pe.ControllerType != null)
                                        {
                                            item.SetAttribute("Bus", pe.ControllerType.ToString());
                                        }

                                        // Appended at the end; the sort after the axis loop moves
                                        // it to its ID position.
                                        categoryTwoNode.InsertAfter(item, categoryTwoNode.LastChild);
                                    }
                                    else
                                    {
                                        // Paths are compared with any leading '#' and every
                                        // "Phoenix.G." removed, so "#Phoenix.G.X" and "X" count as
                                        // the same parameter.
                                        string tempPath = parampath.TrimStart('#').Replace("Phoenix.G.", "");
                                        foreach (XmlNode item in categoryTwoNode.ChildNodes)
                                        {
                                            // Nodes without a Path attribute compare against an
                                            // empty string and are kept.
                                            if (String.CompareOrdinal(tempPath, item.Attributes?["Path"]?.Value?.TrimStart('#').Replace("Phoenix.G.", "") ?? "") == 0)//找到相应的参数
                                            {
                                                categoryTwoNode.RemoveChild(item);
                                            }   
                                        }
                                    }
                                }
                            }

                            //对childnodes的子节点重新排序
                            List<XmlNode> nodes = categoryTwoNode.ChildNodes.Cast<XmlNode>()
                                .Where(n => n.NodeType == XmlNodeType.Element).OrderBy(node =>
                                {
                                    // Items with no numeric ID sort as 0 and so come first;
                                    // OrderBy is stable, so equal IDs keep their order.
                                    if (!int.TryParse(node.Attributes?["ID"]?.Value, out int result))
                                    {
                                        return 0;
                                    }

                                    return result;
                                }).ToList();
                            // Only element nodes are moved; comments and other nodes stay in
                            // place, so after re-appending they end up before all Items.
                            foreach (XmlNode item in nodes)
                            {
                                categoryTwoNode.RemoveChild(item);
                            }

                            foreach (XmlNode item in nodes)
                            {
                                _ = categoryTwoNode.AppendChild(item);
                            }
                        }
                    }

                    // After a removal, axes that are slaves of a divided axis lose their parameter
                    // templates, so a later add must re-register them through LoadAxisNccfg.
                    if (!isAdd)
                    {
                        foreach (int axis in axes)
                        {
                            bool isSlave = false;
                            foreach (Machine.DivideAxis.DivideAxisItem item in Machine.CNC.Instance.DivideAxis
                                .DivideAxisItems)
                            {
                                foreach (int slave in item.Slaves)
                                {
                                    if (slave == axis)
                                    {
                                        isSlave = true;
                                    }
                                }
                            }

                            if (isSlave)
                            {
                                _ = addinsAxisParamList.Remove(axis);
                            }
                        }
                    }

                    // Saved only when every step succeeded; any exception above leaves the file on
                    // disk as it was.
                    document.Save(specificParamViewPath);
                }
            }
            catch (Exception exception)
            {
                TaskService.BuildMessageViewCategory.AppendLine(exception.Message);
            }
        }

        #endregion

        #region 更新轴端口

        /// <summary>
        /// 更新轴端口
        /// </summary>
        private static void SaveAxisPort()
        {
            // Removals run first so that re-adding a port in the same save sees the already
            // cleared state.
            SaveAxisPort(DeleteAxes, false);
            SaveAxisPort(AddAxes, true);


            // 目前ntlink的方式MCC无法直接接收端口，需要靠PLC来处理，Cc-link与CoE都需要重新分配MCC端口
            if (PortMappingManager.Instance.ControllerConfigs[0].BusType != BusType.NTLink)
            {
                // Smallest axis number in either queue, or null when both are empty, since Min
                // over an empty nullable sequence returns null.
                int? min = new int?[] { AddAxes?.Cast<int?>()?.Min(), DeleteAxes?.Cast<int?>()?.Min() }.Min();
                // On these buses the MCC index of each enabled axis depends on how many enabled
                // axes precede it.
                if (min != null)
                {
                    // Every enabled axis above the lowest changed one is re-added to refresh its
                    // physical address. Example: disabling axis 2 of axes 0 to 5 re-maps axes 3, 4
                    // and 5.
                    SaveAxisPort(
                            Machine.CNC.Instance.PreAxisList.FindAll(p => p.ID > (int)min && p.IsAxisEnable)
                            .Select(p => p.ID).ToList(), true);
                }
            }

            // The view model is saved once, after all deletions, additions and renumbering.
            PortMappingViewModel.Instance.Save();
        }

        /// <summary>
        ///  根据轴的ID获取对应轴
        ///  对于ntlink使用轴本ID，第4，5,6轴的ID也为4,5,6
        ///  对于其他总线，第4,5,6轴的ID不为4,5,6使用轴的index
        /// </summary>
        private static int GetMccAxisIndex(int logicIndex)
        {
            // On NTLink the MCC index equals the logical axis number.
            int sindex = logicIndex;
            bool isNotNtLink = PortMappingManager.Instance.ControllerConfigs[0].BusType != BusType.NTLink;
            if (isNotNtLink)
            {
                // Other buses count enabled axes with a smaller ID. Example: axes 0 to 5 with axis
                // 1 disabled give logical axis 4 the index 3, since 0, 2 and 3 are enabled below
                // it.
                int index = 0;
                foreach (var item in Machine.CNC.Instance.AxisList)
                {
                    if (item.IsAxisEnable && item.ID < logicIndex)
                    {
                        index++;
                    }
                }
                sindex = index;
            }
            return sindex;
        }

        /// <summary>
        /// 更新轴物理端口
        /// </summary>
        public static void UpdateAxisPort()
        {
            LoadAddinData();
            // Port lookup by logic address; duplicate logic addresses would make ToDictionary
            // throw.
            Dictionary<string, MappingPort> ports = PortMappingViewModel.Instance.PortMappings
                            .ToDictionary(p => p.LogicAddress, p => p);
            // Renumbering of axes without addin templates applies only to non-NTLink buses, where
            // MCC indexes shift around disabled axes.
            bool isNotNtLink = PortMappingManager.Instance.ControllerConfigs[0].BusType != BusType.NTLink;
            if (isNotNtLink)
            {
                // Collects enabled axes that come after the first disabled axis in AxisList order
                // and have no addin templates of their own.
                List<int> unAxisLogicIndex = new List<int>();
                bool isUnEnable = false;
                foreach (var item in Machine.CNC.Instance.AxisList)
                {
                    if (!item.IsAxisEnable)
                    {
                        isUnEnable = true;
                    }

                    // Axes before any disabled axis are not collected because their index is
                    // unchanged.
                    if (isUnEnable && item.IsAxisEnable && !addinsAxisPortList.ContainsKey(item.ID))
                    {
                        unAxisLogicIndex.Add(item.ID);
                    }
                }
                foreach (var logicIndex in unAxisLogicIndex)
                {
                    // Such axes borrow the templates of the first registered addin axis.
                    var enablePorts = addinsAxisPortList.First();
                    List<MappingPort> portInfo = enablePorts.Value;
                    int sindex = GetMccAxisIndex(logicIndex);
                    foreach (MappingPort item in portInfo)
                    {
                        // The logic address uses the logical axis number while the physical
                        // address uses the MCC index.
                        string logic = Regex.Replace(item.LogicAddress, "{ *Axis *}", logicIndex.ToString());
                        string physics = Regex.Replace(item.PhysicalAddress, "{ *Axis *}", sindex.ToString());
                        // Only existing ports with a non-empty physical address are rewritten;
                        // ports cleared on removal stay cleared.
                        if (ports.ContainsKey(logic) && (ports[logic].PhysicalAddress != ""))
                        {
                            ports[logic].PhysicalAddress = physics;
                        }
                    }
                }
            }
            // Then every addin axis gets its physical addresses recomputed against the current
            // axis list.
            foreach (var axisMap in addinsAxisPortList)
            {
                int logicIndex = axisMap.Key;
                List<MappingPort> portInfo = axisMap.Value;
                int sindex = GetMccAxisIndex(logicIndex);
                foreach (MappingPort item in portInfo)
                {
                    string logic = Regex.Replace(item.LogicAddress, "{ *Axis *}", logicIndex.ToString());
                    string physics = Regex.Replace(item.PhysicalAddress, "{ *Axis *}", sindex.ToString());
                    if (ports.ContainsKey(logic) && (ports[logic].PhysicalAddress != ""))
                    {
                        ports[logic].PhysicalAddress = physics;
                    }
                }
            }
        }

        /// <summary>
        /// 添加轴物理端口
        /// </summary>
        /// <param name="axes">轴索引</param>
        /// <param name="isAdd">true表示添加相应轴，否则移除</param>
        private static void SaveAxisPort(List<int> axes, bool isAdd)
        {
            // An empty queue leaves the port mappings untouched.
            if (axes.Count <= 0)
            {
                return;
            }

            var portVM = PortMappingViewModel.Instance;
            ObservableCollection<MappingPort> tmpports = portVM.PortMappings;
            foreach (int axis in axes)
            {
                // Axes without registered templates are skipped silently.
                if (addinsAxisPortList.ContainsKey(axis))
                {
                    List<MappingPort> portInfo = addinsAxisPortList[axis];
                    // Rebuilt per axis so removals and additions for earlier axes are visible;
                    // ports added inside this loop are not in it.
                    Dictionary<string, MappingPort> ports = tmpports.ToDictionary(p => p.LogicAddress, p => p);
                    // On non-NTLink buses this depends on the current enable state, which is why
                    // SaveAxisPort() re-runs later axes.
                    int sindex = GetMccAxisIndex(axis);
                    // Adding creates missing ports, fills blank physical addresses and overwrites
                    // ones that differ.
                    if (isAdd)
                    {
                        foreach (Machine.ComponentMappingPort item in portInfo)
                        {
                            // Example: a template logic address containing "{Axis}" for axis 3
                            // gets "3", while the physical address gets the MCC index.
                            string logic = Regex.Replace(item.LogicAddress, "{ *Axis *}", axis.ToString());
                            string physics = Regex.Replace(item.PhysicalAddress, "{ *Axis *}", sindex.ToString());
                            string desc = item.Desc;
                            // A logic address not yet mapped is added as a new port tied to this
                            // axis.
                            if (!ports.ContainsKey(logic))
                            {
                                // 新插入的端口不能像旧端口从IOmap/IOmapOEM来继承描述
                                // 新插入的端口需要将状态设为已由用户添加/修改，在界面上应显示出来
                                Machine.ComponentMappingPort componentMappingPort = new Machine.ComponentMappingPort(logic,
                                                desc, item.PortType, physics, axis);
                                componentMappingPort.IsLogicAddressModified = true; //逻辑地址与物理地址分开
                                componentMappingPort.IsPhysicalAddressModified = true;
                                portVM.AddPortMapping(componentMappingPort);
                                portVM.IsModified = true;
                            }
                            else if (string.IsNullOrWhiteSpace(ports[logic].PhysicalAddress))
                            {
                                // 该端口的物理地址为空时，应将该端口的物理地址设为该文件中的内容
                                Machine.ComponentMappingPort componentMappingPort = item;
                                componentMappingPort.IsPhysicalAddressModified = true;
                                ports[logic].PhysicalAddress = physics;
                            }
                            else if (!NcConfigExtensions.Equals(ports[logic].PhysicalAddress, physics, true))    //已有的
                            {
                                // Existing ports whose physical address is not equal by
                                // NcConfigExtensions.Equals to the template result are overwritten
                                // and flag the view model as modified.
                                Machine.ComponentMappingPort componentMappingPort = item;
                                componentMappingPort.IsPhysicalAddressModified = true;
                                ports[logic].PhysicalAddress = physics;
                                portVM.IsModified = true;
                            }
                        }
                    }
                    else
                    {
                        // Removing works only on logic addresses present in the current mappings.
                        foreach (MappingPort item in portInfo)
                        {
                            string logic = Regex.Replace(item.LogicAddress, "{ *Axis *}", axis.ToString());
                            if (ports.ContainsKey(logic))
                            {
                                // Ports defined by IOMap or IOMapOEM are kept and only lose their
                                // physical address; others are removed entirely.
                                if(DefaultAndOemPortLogicAddressList.Contains(logic))
                                {
                                    // 该端口已在IOmap/IOmapOEM指定了，要将IOSet中的该端口指定的物理地址去除
                                    item.IsPhysicalAddressModified = true;
                                    ports[logic].PhysicalAddress = "";
                                }
                                else
                                {
                                    portVM.RemovePortMapping(ports[logic]);
                                }
                            }
                        }
                    }

                    // Position of the axis in the servo spindle list, or -1 when it drives no
                    // spindle.
                    int index = Machine.CNC.Instance.ServoSpindleIndexList.IndexOf(axis);
                    if (index != -1)
                    {
                        // The dictionary key is a logic address, despite the variable name.
                        string physics = $"Phoenix.G.Ch0.Spindle[{index}].ZeroVelocitySignal";
                        // When a spindle axis is added, the spindle's zero velocity signal loses
                        // its physical address.
                        if (ports.ContainsKey(physics) && isAdd)
                        {
                            ports[physics].PhysicalAddress = "";
                        }
                    }
                    Machine.MachineComponentsViewModel.Instance.UnModifyCompletePortMappingViewModel();//不需要手动保存的端口,而是直接Save
                }
            }

            // Removal also drops port templates of divided-axis slaves, mirroring SaveAxisParam.
            if (!isAdd)
            {
                foreach (int axis in axes)
                {
                    bool isSlave = false;
                    foreach (Machine.DivideAxis.DivideAxisItem item in Machine.CNC.Instance.DivideAxis.DivideAxisItems)
                    {
                        foreach (int slave in item.Slaves)
                        {
                            if (slave == axis)
                            {
                                isSlave = true;
                            }
                        }
                    }

                    // Marked as a slave if any divided-axis item lists it.
                    if (isSlave)
                    {
                        _ = addinsAxisPortList.Remove(axis);
                    }
                }
            }
        }

        #endregion
    }
}
