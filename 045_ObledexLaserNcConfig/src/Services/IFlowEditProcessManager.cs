/*
 * The manager's GetAll takes a catalog, empty by default, while the provider's GetAll takes none;
 * both return flow-edit processes.
 */
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IFlowEditProcessManager
    {
        System.Collections.Generic.IEnumerable<IFlowEditProcess> GetAll(string catalog = "");
    }

    public interface IFlowEditProcessProvider
    {
        System.Collections.Generic.IEnumerable<IFlowEditProcess> GetAll();
    }
}
