using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.Core;
using NcConfig.ConfigHelper;
using NcConfig.Controls;

namespace NcConfig
{
    /// <summary>
    /// The logical-to-physical port mappings of the active configuration: loaded from IOMap.cfg, edited by
    /// the mapping page and the component plug-ins, checked (invalid, duplicate and system-port
    /// mappings), saved to Active\IOMap.cfg. MappingChanged tells the listeners of each change.
    /// </summary>
    public class PortMappingViewModel : ViewModel
    {
        const string DeviceConfigPath = "/NcConfig/Workbench/DeviceConfig";

        static PortMappingViewModel instance;
        static bool isHideSystemPort;
        static List<string> brakePortTag;
        static List<string> systemPortTag;
        ICollectionView portMappingsView;
        bool isModified;

        public static PortMappingViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PortMappingViewModel();
                    instance.LoadData();
                }
                return instance;
            }
        }

        PortMappingViewModel()
        {
        }

        /// <summary>The prefix of physical addresses written by the mapping ("#LD5E.IN1").</summary>
        public static string PhoenixPrefix
        {
            get { return Phoenix.Prefix_Sharp; }
        }

        /// <summary>Wildcard tags of brake ports (&lt;String id="BrakePortTag" text="a;b"/&gt; at /NcConfig/Workbench/DeviceConfig).</summary>
        public static IEnumerable<string> BrakePortTag
        {
            get { return brakePortTag ?? (brakePortTag = ReadTags("BrakePortTag")); }
        }

        /// <summary>Wildcard tags of system ports (&lt;String id="SystemPortTag" text="a;b"/&gt;).</summary>
        public static IEnumerable<string> SystemPortTag
        {
            get { return systemPortTag ?? (systemPortTag = ReadTags("SystemPortTag")); }
        }

        static List<string> ReadTags(string id)
        {
            return AddInTree.BuildItems<string>(DeviceConfigPath, id, false)
                .SelectMany(s => (s ?? string.Empty).Split(';'))
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .ToList();
        }

        public static event EventHandler IsHideSystemPortChanged;

        /// <summary>System ports are left out of the port choices.</summary>
        public static bool IsHideSystemPort
        {
            get { return isHideSystemPort; }
            set
            {
                if (isHideSystemPort == value)
                    return;
                isHideSystemPort = value;
                IsHideSystemPortChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>Panel controllers are left out of the controller choices.</summary>
        public static bool IsHidePanel { get; set; }

        public ObservableCollection<MappingPort> PortMappings { get; } = new ObservableCollection<MappingPort>();

        /// <summary>The view of PortMappings the mapping page shows (refreshed after a filter change).</summary>
        public ICollectionView PortMappingsView
        {
            get { return portMappingsView ?? (portMappingsView = System.Windows.Data.CollectionViewSource.GetDefaultView(PortMappings)); }
        }

        public ObservableCollection<ControllerConfig> ControllerConfigs
        {
            get { return PortMappingManager.Instance.ControllerConfigs; }
        }

        public event EventHandler<MappingEventArgs> MappingChanged;

        public event EventHandler MappingLoaded;

        public void RaiseMappingChanged(object sender, MappingEventArgs e)
        {
            MappingChanged?.Invoke(sender, e);
        }

        public void RaiseMappingLoaded(object sender, EventArgs e)
        {
            MappingLoaded?.Invoke(sender, e);
        }

        public event EventHandler IsModifiedChanged;

        public override bool IsModified
        {
            get { return isModified; }
            set
            {
                if (isModified == value)
                    return;
                isModified = value;
                RaisePropertyChanged(() => IsModified);
                IsModifiedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Reads the controllers and the mappings again; unsaved edits are dropped.</summary>
        public void LoadData()
        {
            PortMappingManager.Instance.UpdateController();
            foreach (var mapping in PortMappings)
                mapping.Dispose();
            PortMappings.Clear();
            foreach (var mapping in PortMappingManager.Instance.GetMappingConfig())
                PortMappings.Add(mapping);
            PortMappingManager.Instance.UpdatePortsStatus();
            CheckSystemPortMappings();
            CheckHasSameLogicalAddress();
            CheckHasSamePhysicalAddress();
            IsModified = false;
            RaiseMappingLoaded(this, EventArgs.Empty);
        }

        public void AddPortMapping(MappingPort mapping)
        {
            PortMappings.Add(mapping);
            IsModified = true;
            CheckSystemPortMappings();
            CheckHasSameLogicalAddress();
            CheckHasSamePhysicalAddress();
            RaiseMappingChanged(mapping, new MappingEventArgs { Type = MappingChangedType.AddPortMapping, OldValue = string.Empty, NewValue = mapping.LogicAddress });
        }

        /// <summary>Removes the mapping (its port is free again); false when it was not in the list.</summary>
        public bool RemovePortMapping(MappingPort mapping)
        {
            if (!PortMappings.Remove(mapping))
                return false;
            Dictionary<string, PortStatus> ports;
            PortStatus status;
            if (PortMappingManager.Instance.PortsStatus.TryGetValue(mapping.OwnnerController, out ports) && ports.TryGetValue(mapping.PhysicalPortName, out status))
                status.UsageCounter--;
            IsModified = true;
            CheckSystemPortMappings();
            CheckHasSameLogicalAddress();
            CheckHasSamePhysicalAddress();
            RaiseMappingChanged(mapping, new MappingEventArgs { Type = MappingChangedType.DeletePortMapping, OldValue = mapping.LogicAddress, NewValue = string.Empty });
            mapping.Dispose();
            return true;
        }

        /// <summary>Marks mappings that put an ordinary logic address on a controller's system port.</summary>
        public void CheckSystemPortMappings()
        {
            foreach (var mapping in PortMappings)
            {
                Dictionary<string, PortStatus> ports;
                PortStatus status;
                var onSystemPort = PortMappingManager.Instance.PortsStatus.TryGetValue(mapping.OwnnerController, out ports)
                    && ports.TryGetValue(mapping.PhysicalPortName, out status) && status.IsSystemPort;
                mapping.IsWrongMatch = onSystemPort && !mapping.IsSystemPort;
            }
        }

        /// <summary>Marks mappings whose logic address another mapping also has (prefix ignored); each group gets an index.</summary>
        public void CheckHasSameLogicalAddress()
        {
            int index = 0;
            foreach (var group in PortMappings.GroupBy(m => (m.LogicAddress ?? string.Empty).RemoveAddressPrefix()))
            {
                bool same = group.Key.Length > 0 && group.Count() > 1;
                foreach (var mapping in group)
                {
                    mapping.HasSameLogicAddress = same;
                    mapping.SameLogicAddressIndex = same ? index : -1;
                }
                if (same)
                    index++;
            }
        }

        /// <summary>Marks output mappings that share a physical port (an input may feed several logic addresses).</summary>
        public void CheckHasSamePhysicalAddress()
        {
            int index = 0;
            foreach (var group in PortMappings.GroupBy(m => m.PortType == PortType.Output || m.PortType == PortType.OutputAnalog ? (m.PhysicalAddress ?? string.Empty).RemoveAddressPrefix() : string.Empty))
            {
                bool same = group.Key.Length > 0 && group.Count() > 1;
                foreach (var mapping in group)
                {
                    mapping.HasSamePhysicalAddress = same;
                    mapping.SamePhysicaAddresslIndex = same ? index : -1;
                }
                if (same)
                    index++;
            }
        }

        /// <summary>No mapping is invalid or repeats a logic address or an output port.</summary>
        public override bool CanSave
        {
            get { return PortMappings.All(m => !m.IsInvalid && !m.HasSameLogicAddress && !m.HasSamePhysicalAddress); }
        }

        /// <summary>Writes the mappings to Active\IOMap.cfg; false (nothing written) while a mapping is invalid or repeated.</summary>
        public override bool Save()
        {
            if (!CanSave)
                return false;
            var root = new XElement("IO");
            foreach (var mapping in PortMappings.OrderBy(m => m.PortType == PortType.Input || m.PortType == PortType.InputAnalog ? 0 : 1))
            {
                var item = new XElement(PortMappingManager.ToElementName(mapping.PortType), new XAttribute("L", mapping.LogicAddress), new XAttribute("P", mapping.PhysicalAddress ?? string.Empty));
                if (!string.IsNullOrEmpty(mapping.Desc))
                    item.Add(new XAttribute("D", mapping.Desc));
                root.Add(item);
            }
            using (var ms = new MemoryStream())
            {
                root.Save(ms);
                AtomicFileService.AtomicWriteEx(Path.Combine(Phoenix.Instance.ActiveConfigDir, PortMappingManager.IOMAP_FILE_NAME), ms);
            }
            foreach (var mapping in PortMappings)
            {
                mapping.IsLogicAddressModified = false;
                mapping.IsPhysicalAddressModified = false;
            }
            IsModified = false;
            return true;
        }

        public override void Repeal()
        {
            LoadData();
        }
    }
}
