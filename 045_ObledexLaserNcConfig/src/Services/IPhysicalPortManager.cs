/*
 * Both interfaces list physical ports; only the provider also describes a port's mapping, returned
 * as object.
 */
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IPhysicalPortManager
    {
        IEnumerable<PhysicalPort> GetAll();
    }

    public interface IPhysicalPortProvider
    {
        IEnumerable<PhysicalPort> GetAll();
        object GetMappingDescription(PhysicalPort physicalPort);
    }
}
