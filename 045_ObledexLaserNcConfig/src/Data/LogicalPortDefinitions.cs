using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>A logical port (a Phoenix variable) that a physical port can be mapped to.</summary>
    public class LogicalPortDefinition
    {
        public string GPath { get; set; }
        public string Desc { get; set; }
        public PortTypes Type { get; set; }

        /// <summary>Whether the user may map the port.</summary>
        public bool Configurable { get; set; }
    }

    /// <summary>A named group of logical port definitions; Index orders the groups.</summary>
    public class LogicalPortDefinitionGroup
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public List<LogicalPortDefinition> PortDefinitions { get; } = new List<LogicalPortDefinition>();

        public void Add(LogicalPortDefinition definition)
        {
            PortDefinitions.Add(definition);
        }
    }

    /// <summary>The groups of logical port definitions that the providers give.</summary>
    public class LogicalPortDefinitionSet : List<LogicalPortDefinitionGroup>
    {
    }

    /// <summary>A logical port of a port template (TemplateGroup).</summary>
    public class LogicalPort
    {
        public PortTypes Type { get; set; }
        public string Group { get; set; }
        public string GPath { get; set; }
        public string Description { get; set; }
        public bool IsConfigurable { get; set; }
        public bool IsPWM { get; set; }
    }
}
