/*
 * A named, indexed group of logical ports, whose Key is simply its Name.
 */
using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Data
{
    public class TemplateGroup
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public List<LogicalPort> LogicalPorts { get; }
        public string Key => Name;

        public TemplateGroup()
        {
            LogicalPorts = new List<LogicalPort>();
        }

        /// <summary>
        /// Copies each listed field into a new LogicalPort, so later edits to the group's ports
        /// leave the source objects untouched. A null list throws.
        /// </summary>
        public TemplateGroup(List<LogicalPort> ports)
        {
            LogicalPorts = new List<LogicalPort>();
            foreach (var port in ports)
            {
                var logicalPort = new LogicalPort
                {
                    Type = port.Type,
                    Group = port.Group,
                    GPath = port.GPath,
                    Description = port.Description,
                    IsConfigurable = port.IsConfigurable,
                    IsPWM = port.IsPWM
                };
                LogicalPorts.Add(logicalPort);
            }
        }
    }
}
