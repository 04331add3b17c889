/*
 * Loads typed items from an XML config file; reload requests a fresh read.
 */
using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IXmlConfigService
    {
        IEnumerable<T> Load<T>(string fileName, bool reload = false)
            where T : class;
    }
}
