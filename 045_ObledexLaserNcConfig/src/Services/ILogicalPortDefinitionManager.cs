/*
 * Both interfaces return the logical port definition set; only the manager also exposes MachInfo.
 */
using System;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface ILogicalPortDefinitionManager
    {
        /// <summary>
        /// Marked Obsolete, so code that uses it gets a build warning.
        /// </summary>
        [Obsolete]
        MachInfo MachInfo { get; }
        LogicalPortDefinitionSet GetLogicalPortDefinitions();
    }

    public interface ILogicalPortDefinitionProvider
    {
        LogicalPortDefinitionSet GetLogicalPortDefinitions();
    }
}
