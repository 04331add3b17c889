using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NcConfig.ConfigHelper;

namespace NcConfig
{
    /// <summary>
    /// The port model behind the mappings: the controllers of the topology, the physical ports each
    /// controller type offers (bit ports of its .device file plus analog ports), the use count of every
    /// port of every controller, and the mappings stored in IOMap.cfg (Default, then OEM, then Active;
    /// a later file's entry for the same logic address wins).
    /// </summary>
    public class PortMappingManager
    {
        public const string IOMAP_FILE_NAME = "IOMap.cfg";

        static readonly Lazy<PortMappingManager> instance = new Lazy<PortMappingManager>(() => new PortMappingManager());

        public static PortMappingManager Instance
        {
            get { return instance.Value; }
        }

        PortMappingManager()
        {
        }

        public ObservableCollection<ControllerConfig> ControllerConfigs { get; } = new ObservableCollection<ControllerConfig>();

        /// <summary>Input port names per controller type.</summary>
        public Dictionary<string, List<string>> InputPorts { get; } = new Dictionary<string, List<string>>();

        /// <summary>Output port names per controller type.</summary>
        public Dictionary<string, List<string>> OutputPorts { get; } = new Dictionary<string, List<string>>();

        /// <summary>Per controller object name: its ports and how many mappings use each.</summary>
        public Dictionary<string, Dictionary<string, PortStatus>> PortsStatus { get; } = new Dictionary<string, Dictionary<string, PortStatus>>();

        /// <summary>Descriptions of logic addresses (without prefix), from the D attribute of IOMap.cfg entries.</summary>
        public Dictionary<string, string> Descriptions { get; } = new Dictionary<string, string>();

        /// <summary>Reads the controllers and their port lists from the topology (DeviceConfigViewModel).</summary>
        public void UpdateController()
        {
            ControllerConfigs.Clear();
            InputPorts.Clear();
            OutputPorts.Clear();
            foreach (var pair in DeviceConfigViewModel.ControllerPorts)
            {
                InputPorts[pair.Key] = pair.Value.Where(p => p.IsIn).Select(p => p.Name).ToList();
                OutputPorts[pair.Key] = pair.Value.Where(p => !p.IsIn).Select(p => p.Name).ToList();
            }
            foreach (var pair in DeviceConfigViewModel.InputPorts)
                Merge(InputPorts, pair.Key, pair.Value);
            foreach (var pair in DeviceConfigViewModel.OutputPorts)
                Merge(OutputPorts, pair.Key, pair.Value);
            if (DeviceConfigViewModel.BusLinks == null)
                return;
            int busIndex = 0;
            foreach (var link in DeviceConfigViewModel.BusLinks.OrderBy(l => (int)l.Key))
            {
                foreach (var ctrl in link.Value.Controllers)
                    AddController(ctrl, link.Key, busIndex);
                busIndex++;
            }
        }

        void AddController(Controller ctrl, BusLink link, int busIndex)
        {
            ControllerConfigs.Add(new ControllerConfig
            {
                ControllerName = ctrl.ControllerName,
                ControllerNameWithIndex = ctrl.ControllerObjectName,
                BusType = link == BusLink.None ? BusType.NonBus : BusType.Bus,
                BusIndex = busIndex,
            });
            foreach (var child in ctrl.Children)
                AddController(child, link, busIndex);
        }

        static void Merge(Dictionary<string, List<string>> ports, string ctrlName, IEnumerable<string> names)
        {
            List<string> list;
            if (!ports.TryGetValue(ctrlName, out list))
                ports[ctrlName] = list = new List<string>();
            foreach (var name in names)
            {
                if (!list.Contains(name))
                    list.Add(name);
            }
        }

        /// <summary>Builds the port table of every controller and counts the mappings on each port.</summary>
        public void UpdatePortsStatus()
        {
            PortsStatus.Clear();
            foreach (var config in ControllerConfigs)
            {
                var ports = new Dictionary<string, PortStatus>();
                List<BitPort> bitPorts;
                DeviceConfigViewModel.ControllerPorts.TryGetValue(config.ControllerName, out bitPorts);
                AddPorts(ports, config.ControllerName, InputPorts, bitPorts, PortType.Input, PortType.InputAnalog);
                AddPorts(ports, config.ControllerName, OutputPorts, bitPorts, PortType.Output, PortType.OutputAnalog);
                PortsStatus[config.ControllerNameWithIndex] = ports;
            }
            foreach (var mapping in PortMappingViewModel.Instance.PortMappings)
            {
                Dictionary<string, PortStatus> ports;
                PortStatus status;
                if (PortsStatus.TryGetValue(mapping.OwnnerController, out ports) && ports.TryGetValue(mapping.PhysicalPortName, out status))
                    status.UsageCounter++;
            }
        }

        static void AddPorts(Dictionary<string, PortStatus> ports, string ctrlName, Dictionary<string, List<string>> names, List<BitPort> bitPorts, PortType bitType, PortType analogType)
        {
            List<string> list;
            if (!names.TryGetValue(ctrlName, out list))
                return;
            var systemTags = DeviceConfigViewModel.SystemPortTag.ToArray();
            foreach (var name in list)
            {
                if (ports.ContainsKey(name))
                    continue;
                var isBit = bitPorts != null && bitPorts.Any(p => p.Name == name);
                ports.Add(name, new PortStatus(name, isBit ? bitType : analogType, name.IsMatchWholeWord(systemTags)));
            }
        }

        /// <summary>The active configuration's mappings (Default, OEM and Active IOMap.cfg merged by logic address).</summary>
        public IEnumerable<MappingPort> GetMappingConfig()
        {
            var entries = new List<XElement>();
            foreach (var dir in new[] { Phoenix.Instance.DefaultConfigDir, Phoenix.Instance.OEMConfigDir, Phoenix.Instance.ActiveConfigDir })
            {
                var file = Path.Combine(dir, IOMAP_FILE_NAME);
                if (!File.Exists(file))
                    continue;
                XElement root;
                using (var stream = AtomicFileService.AtomicReadEx(file, false))
                    root = XElement.Load(stream);
                foreach (var item in root.Elements())
                {
                    var logic = (string)item.Attribute("L");
                    if (logic == null)
                        continue;
                    entries.RemoveAll(e => (string)e.Attribute("L") == logic);
                    entries.Add(item);
                }
            }
            var result = new List<MappingPort>();
            foreach (var item in entries)
            {
                var logic = (string)item.Attribute("L");
                var desc = (string)item.Attribute("D");
                if (!string.IsNullOrEmpty(desc))
                    Descriptions[logic.RemoveAddressPrefix()] = desc;
                result.Add(new MappingPort(logic, (string)item.Attribute("P") ?? string.Empty, ToPortType(item.Name.LocalName)));
            }
            return result;
        }

        internal static PortType ToPortType(string element)
        {
            switch (element)
            {
                case "I": return PortType.Input;
                case "O": return PortType.Output;
                case "AI": return PortType.InputAnalog;
                case "AO": return PortType.OutputAnalog;
                default: return PortType.Invalid;
            }
        }

        internal static string ToElementName(PortType type)
        {
            switch (type)
            {
                case PortType.Input: return "I";
                case PortType.Output: return "O";
                case PortType.InputAnalog: return "AI";
                case PortType.OutputAnalog: return "AO";
                default: return "X";
            }
        }
    }
}
