/*
 * Supplies physical ports from the controllers under the current connection node, and describes a
 * port by the logical ports mapped onto it. GetAll tags each returned port with this provider.
 * GetMappingDescription reads the cached IO map and the logical port definitions to build its
 * description.
 */
using Obledex.Laser.NcConfig.Controls;
using Obledex.Laser.NcConfig.Data;
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Obledex.Laser.NcConfig.Services
{
    public class TopologyPhysicalPortProvider : IPhysicalPortProvider
    {
        private ConnectionNode Connection => LaserNc.GetService<ConnectionNode>();

        private IDeviceInfoService DeviceFileService => LaserNc.GetService<IDeviceInfoService>();

        public IEnumerable<PhysicalPort> GetAll()
        {
            // With no children, an empty sequence is returned. Every child is cast to
            // ControllerNode.
            if (Connection.Children == null)
            {
                return Enumerable.Empty<PhysicalPort>();
            }

            var result = Connection
                .Children
                .SelectMany(t => ((ControllerNode)t).PhysicalPorts)
                .ToList();
            
            // Each listed port is tagged with this provider as a side effect of listing.
            result.ForEach(x => x.PhysicalPortProvider = this);
            
            return result;
        }        

        public object GetMappingDescription(PhysicalPort physicalPort)
        {
            // Uses the IO map cache, which loads only when empty. IO map entries and port
            // definitions are matched by formatted paths.
            var laserIOMap = LaserNc.GetService<ILaserIOMapInfoService>().Load(false);
            var mappedPorts = laserIOMap?.Where(x => GPathHelper.Format(x.PhysicalGPath) == GPathHelper.Format(physicalPort.GPath));
            string[] mappingDescription = null;

            if (mappedPorts != null && mappedPorts.Count() > 0)
            {
                var powerOnPortDefinitions = LaserNc.GetService<ILogicalPortDefinitionManager>().GetLogicalPortDefinitions().SelectMany(x => x.PortDefinitions).ToList();
                // Collects the non-empty Desc of each mapped logical path, in IO map order. The
                // result is null when nothing maps to the port, but an empty array when mappings
                // exist without descriptions.
                mappingDescription = mappedPorts.Aggregate(new List<string>(), (pre, cur) =>
                {
                    var logicalPortDefinition = powerOnPortDefinitions?.FirstOrDefault(x => GPathHelper.Format(x.GPath) == GPathHelper.Format(cur.LogicalGPath));
                    if (logicalPortDefinition != null && !string.IsNullOrEmpty(logicalPortDefinition.Desc))
                    {
                        pre.Add(logicalPortDefinition.Desc);
                    }
                    return pre;
                }).ToArray();
            }

            return mappingDescription;
        }       
    }
}
