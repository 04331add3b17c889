using System;
using System.Linq;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    /// <summary>
    /// Gathers the logical port definitions of every ILogicalPortDefinitionProvider registered under
    /// /Laser/NcConfig/Providers/Obledex.Laser.NcConfig.Services.ILogicalPortDefinitionProvider, groups
    /// ordered by their Index.
    /// </summary>
    public class LogicalPortDefinitionManager : ILogicalPortDefinitionManager
    {
        [Obsolete]
        public MachInfo MachInfo { get; } = new MachInfo();

        public LogicalPortDefinitionSet GetLogicalPortDefinitions()
        {
            var set = new LogicalPortDefinitionSet();
            set.AddRange(LaserNc.GetProviders<ILogicalPortDefinitionProvider>()
                .Select(p => p.GetLogicalPortDefinitions())
                .Where(s => s != null)
                .SelectMany(s => s)
                .OrderBy(g => g.Index));
            return set;
        }
    }
}
