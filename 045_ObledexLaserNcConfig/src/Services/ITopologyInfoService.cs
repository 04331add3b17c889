/*
 * Loads the topology as a ConnectionNode and saves one back.
 */
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface ITopologyInfoService
    {
        ConnectionNode Load();
        void Save(ConnectionNode currentAdapter);
    }
}
