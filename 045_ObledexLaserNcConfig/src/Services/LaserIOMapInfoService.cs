/*
 * Reads and writes the laser IO map, which links logical port paths to physical port paths and
 * keeps per-port input or output settings. Load merges copies of the same file from the default,
 * OEM and active config directories: an item from a later file replaces an earlier one with the
 * same logical path. The result is cached until a refresh is requested. While loading, each item's
 * attach info is registered with AttachInfoManager, and missing input settings fall back to the
 * matching physical port of a known controller. Save writes only Active items to the active file,
 * then replaces the cache, raises IOMapChangedEvent and calls DacManager.DeleteNoCreateConfigCfg.
 */
using Obledex.Laser.NcConfig.Controls;
using Obledex.Laser.NcConfig.Data;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NcConfig.ConfigHelper;

namespace Obledex.Laser.NcConfig.Services
{
    public class LaserIOMapInfoService : ILaserIOMapInfoService
    {
        private const string FileName = "DravaVikIOMap.cfg";

        /// <summary>
        /// Keys are looked up by name: "Default" decides the ItemLevel in LoadInfo, and "Active" is
        /// the only file Save writes. The paths are computed once, when the service is constructed.
        /// </summary>
        private readonly Dictionary<string, string> filePaths = new Dictionary<string, string>
        {
            { "Default", Path.Combine(global::NcConfig.Phoenix.Instance.DefaultConfigDir, FileName) },
            { "OEM", Path.Combine(global::NcConfig.Phoenix.Instance.OEMConfigDir, FileName) },
            { "Active", Path.Combine(global::NcConfig.Phoenix.Instance.ActiveConfigDir, FileName) },
        };

        /// <summary>
        /// The cache shared by Load, LoadInfo and Save. An empty list counts as not loaded, so a
        /// map with no items is reread on every Load call.
        /// </summary>
        private IList<LaserIOMapItem> _laserIOMapItems = new List<LaserIOMapItem>();

        /// <summary>
        /// Replaced on each real reload. LoadInfo searches it for the controller named in each
        /// item's physical path.
        /// </summary>
        public IList<ControllerNode> ControllerNodes { get; private set; } = new List<ControllerNode>();

        private IDacManager DacManager => SD.Services.GetService<IDacManager>();

        private IDeviceInfoService DeviceFileService => LaserNc.GetService<IDeviceInfoService>();

        public event EventHandler IOMapChangedEvent;

        protected virtual void OnIOMapChanged()
        {
            IOMapChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        public IReadOnlyCollection<LaserIOMapItem> Load(bool refresh)
        {
            // Returns the list object itself. Later reloads clear and refill it in place, while
            // Save swaps in a new list.
            if (_laserIOMapItems.Count > 0 && !refresh)
            {
                return (IReadOnlyCollection<LaserIOMapItem>)_laserIOMapItems;
            }

            // Controllers are fetched before any file is read, because LoadInfo needs them for its
            // fallbacks.
            ControllerNodes = DeviceFileService.GetAllControllers(null).ToList();
            // Cleared together with the item list, before LoadInfo registers each item's attach
            // info again.
            AttachInfoManager.ClearCache();
            _laserIOMapItems.Clear();

            // The list is emptied first, so only items present in the files remain. Within the
            // files, a later item overwrites an earlier one by logical path.
            foreach (var filePathItem in filePaths)
            {
                // A failure in one file shows a message and moves on to the next file. Items
                // already added from the broken file stay in the list.
                try
                {
                    LoadInfo(filePathItem.Value);
                }
                catch
                {
                    //异常可能由版本升级导致 提示一下即可
                    System.Windows.MessageBox.Show(ResourceService.GetString("LaserNcConfigPlus.Addin.LaserIOMapError"),
                        ResourceService.GetString("LaserNcConfigPlus.Addin.Error"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Hand);
                }
            }

            return (IReadOnlyCollection<LaserIOMapItem>)_laserIOMapItems;
        }

        private void LoadInfo(string path)
        {
            // A missing file is skipped silently, so any of the three levels may be absent.
            if (!File.Exists(path))
            {
                return;
            }

            var ele = XElement.Load(path);
            // Each child element is one mapping: its element name is the port type, L is the
            // logical path and P is the physical path.
            var items = ele.Elements();
            foreach (var item in items)
            {
                var portType = item.Name.ToString();
                var logicalGPath = item.Attribute("L")?.Value;
                var physicalGPath = item.Attribute("P")?.Value;
                // Items from the default file are marked Default, and those from the other files
                // Modified. An unrecognised element name becomes PortTypes.Unknown.
                var mapItem = new LaserIOMapItem
                {
                    ItemLevel = filePaths["Default"].Equals(path) ? ItemLevel.Default : ItemLevel.Modified,
                    LogicalGPath = GPathHelper.Format(logicalGPath),
                    PhysicalGPath = GPathHelper.Format(physicalGPath),
                    PortType = Enum.TryParse<PortTypes>(portType, out var enumVal) ? enumVal : PortTypes.Unknown,
                };

                // The first dot-separated segment of the unprefixed physical path names the
                // controller; for example, "Ctrl1.X3" yields "Ctrl1". If no controller or port
                // matches, availablePort is null and the fallbacks below use their own defaults.
                var controllerName = GPathHelper.RemoveGPathPrefix(mapItem.PhysicalGPath).Split('.')[0];
                var availableController = ControllerNodes.FirstOrDefault(x => x.Name == controllerName);
                var availablePort = availableController?
                    .PhysicalPorts
                    .FirstOrDefault(x => GPathHelper.Format(x.GPath).Equals(GPathHelper.Format(mapItem.PhysicalGPath)));

                // HasFlag means a type that combines flags and includes the input bit flag is
                // handled here, so input takes precedence over output.
                if (mapItem.PortType.HasFlag(PortTypes.InputBitPort))
                {
                    var polarity = GetPolarityInfo(item.Attribute("Polarity")?.Value, availablePort);
                    var isFilter = GetIsFilterInfo(item.Attribute("IsFilter")?.Value, availablePort);

                    // SampleInterval falls back from the attribute, to the port's value, to 1.
                    // With no attribute and no matched port the result is 1. A non-numeric,
                    // negative or over-65535 value counts as missing.
                    bool hasSampleInterval = ushort.TryParse(item.Attribute("SampleInterval")?.Value, out var sampleInterval);
                    mapItem.AttachInfo = new InputBitPortAttachInfo
                    {
                        Polarity = polarity,
                        IsFilter = isFilter,
                        SampleInterval = hasSampleInterval ? sampleInterval : (ushort?)availablePort?.SampleInterval ?? 1
                    };
                }
                else if (mapItem.PortType.HasFlag(PortTypes.OutputBitPort))
                {
                    // An absent or unrecognised ProtectionType becomes Unknown. The follow port is
                    // kept as raw text, possibly null.
                    var protectionType = Enum.TryParse<ProtectionType>(item.Attribute("ProtectionType")?.Value, out var result) ? result : ProtectionType.Unknown;
                    var protectionFollowPort = item.Attribute("ProtectionFollowPort")?.Value;
                    mapItem.AttachInfo = new OutputBitPortAttachInfo
                    {
                        ProtectionFollowPort = protectionFollowPort,
                        ProtectionType = protectionType,
                    };
                }

                // Registered for every item, including items that received no attach info above.
                AttachInfoManager.AddPhysicalGPathAttachInfoPair(mapItem.PhysicalGPath, mapItem.AttachInfo);

                // Logical paths are compared in formatted form. A later file's entry therefore
                // replaces the earlier one in place and keeps its position in the list.
                var index = _laserIOMapItems.FindIndex(c => GPathHelper.Format(c.LogicalGPath).Equals(GPathHelper.Format(mapItem.LogicalGPath)));
                if (index != -1)
                {
                    _laserIOMapItems[index] = mapItem;
                    continue;
                }

                _laserIOMapItems.Add(mapItem);
            }
        }

        /// <summary>
        /// A present attribute wins, and if it is not a valid bool the result is false rather than
        /// the port's value. Without the attribute, the port's polarity is used, or false if the
        /// port is unknown or has none.
        /// </summary>
        [SuppressMessage("Style", "IDE0059:不需要赋值", Justification = "<挂起>")]
        private bool GetPolarityInfo(string attributeValue, PhysicalPort physicalPort)
        {
            bool polarity = false;

            if (attributeValue != null)
            {
                if (bool.TryParse(attributeValue, out bool result))
                {
                    polarity = result;
                }
            }
            else
            {
                if (physicalPort != null)
                {
                    if (physicalPort.Polarity.HasValue)
                    {
                        polarity = physicalPort.Polarity.Value;
                    }
                }
            }

            return polarity;
        }

        /// <summary>
        /// Filtering is forced off whenever the port reports that it cannot filter, whatever the
        /// attribute says. Otherwise the attribute is parsed, giving false on invalid text, and
        /// only a missing attribute falls back to the port's IsFilter or false.
        /// </summary>
        private bool GetIsFilterInfo(string attributeValue, PhysicalPort physicalPort)
        {
            if (physicalPort != null)
            {
                if (physicalPort.CanSetFilter.HasValue)
                {
                    if (!physicalPort.CanSetFilter.Value)
                    {
                        return false;
                    }
                }
            }

            bool isFilter = false;
            if (attributeValue != null)
            {
                isFilter = bool.TryParse(attributeValue, out bool result) && result;
            }
            else
            {
                isFilter = physicalPort?.IsFilter ?? false;
            }

            return isFilter;
        }

        /// <summary>
        /// Gives the XML element name Save writes. PWM outputs are stored as OutputBitPort, so on
        /// reload they parse back as OutputBitPort. Types with none of these flags throw outside
        /// Save's try block, so the exception reaches Save's caller before anything is written.
        /// </summary>
        private string GetLaserIOMapNodeName(PortTypes portType)
        {
            if (portType.HasFlag(PortTypes.InputBitPort))
            {
                return "InputBitPort";
            }

            if (portType.HasFlag(PortTypes.OutputBitPort) || portType.HasFlag(PortTypes.OutputPWMPort))
            {
                return "OutputBitPort";
            }

            if (portType.HasFlag(PortTypes.InputAnalogPort))
            {
                return "InputAnalogPort";
            }

            if (portType.HasFlag(PortTypes.OutputAnalogPort))
            {
                return "OutputAnalogPort";
            }

            throw new NotSupportedException();
        }

        public void Save(IEnumerable<LaserIOMapItem> items)
        {
            if (items == null)
            {
                return;
            }
            var doc = new XElement("IO");
            var tuneItems = items as LaserIOMapItem[] ?? items.ToArray();            
            // Only Active items are written, custom ports first and input ports next. OrderBy and
            // ThenBy are stable, so ties keep the order they were passed in.
            foreach (var item in tuneItems.Select(x =>
            {
                // An item with an outer-port path or no physical path is promoted to Active, so it
                // is always written.
                if (PortHelper.IsOuterPortPath(x.PhysicalGPath) || string.IsNullOrWhiteSpace(x.PhysicalGPath))
                {
                    x.ItemLevel = ItemLevel.Active;
                }
                return x;
            })
            .Where(x => x.ItemLevel == ItemLevel.Active)
            .OrderBy(item => item.LogicalGPath.Contains("CustomPort") ? 0 : 1)
            .ThenBy(item => (item.PortType & PortTypes.InputPort) == PortTypes.InputPort ? 0 : 1)
            .ToList())
            {
                if (!item.PhysicalGPath.CheckOutsidePort() && !string.IsNullOrEmpty(item.PhysicalGPath) && item.ItemLevel == ItemLevel.Default)
                {
                    continue;
                }

                var node = new XElement(GetLaserIOMapNodeName(item.PortType));
                node.Add(new XAttribute("L", item.LogicalGPath));
                // A missing physical path is written as an empty P attribute.
                node.Add(new XAttribute("P", item.PhysicalGPath ?? string.Empty));

                // Attach info is taken from AttachInfoManager by physical path and port type,
                // replacing what the item carried. Edits must therefore be registered there to be
                // saved.
                item.AttachInfo = AttachInfoManager.GetAttachInfo(item.PhysicalGPath, item.PortType);

                switch (item.AttachInfo)
                {
                    case InputBitPortAttachInfo inputBitPortAttachInfo:
                        node.Add(new XAttribute("Polarity", inputBitPortAttachInfo.Polarity));
                        node.Add(new XAttribute("IsFilter", inputBitPortAttachInfo.IsFilter));
                        node.Add(new XAttribute("SampleInterval", inputBitPortAttachInfo.SampleInterval));
                        break;
                    case OutputBitPortAttachInfo outputBitPortAttachInfo:
                        // A ProtectionType of None is omitted, so reloading reads it back as
                        // Unknown.
                        if (outputBitPortAttachInfo.ProtectionType != ProtectionType.None)
                        {
                            node.Add(new XAttribute("ProtectionType", outputBitPortAttachInfo.ProtectionType));
                        }
                        if (!string.IsNullOrWhiteSpace(outputBitPortAttachInfo.ProtectionFollowPort))
                        {
                            node.Add(new XAttribute("ProtectionFollowPort", outputBitPortAttachInfo.ProtectionFollowPort));
                        }
                        break;
                }                

                doc.Add(node);
            }
            try
            {
                // Only the active file is written; the default and OEM copies are never changed
                // here.
                var accessingPath = filePaths["Active"];
                using (var stream = new MemoryStream())
                {                    
                    // The whole document is serialised to memory before the directory is created
                    // and the file is written.
                    doc.Save(stream);
                    FileOperationHelper.Create(Path.GetDirectoryName(accessingPath));
                                       
                    AtomicFileService.AtomicWriteEx(accessingPath, stream);

                    // The cache becomes every item passed in, not only those written. The event
                    // and the DAC call happen only after a successful write; on failure a message
                    // is shown and the old cache remains.
                    _laserIOMapItems = tuneItems.ToList();
                    OnIOMapChanged();
                    DacManager.DeleteNoCreateConfigCfg();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ResourceService.GetString("LaserNcConfigPlus.Addin.IOMapFileSaveFailed") + ex.Message, "NcConfig", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
        }

    }
}
