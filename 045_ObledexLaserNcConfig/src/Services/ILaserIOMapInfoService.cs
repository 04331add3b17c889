/*
 * Loads and saves laser IO map items; refresh requests a fresh load, and IOMapChangedEvent signals
 * changes.
 */
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface ILaserIOMapInfoService
    {
        IReadOnlyCollection<LaserIOMapItem> Load(bool refresh = false);

        void Save(IEnumerable<LaserIOMapItem> items);

        event System.EventHandler IOMapChangedEvent;
    }
}
