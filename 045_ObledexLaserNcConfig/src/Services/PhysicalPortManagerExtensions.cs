/*
 * Narrows the manager's ports to those whose Type contains every bit set in portType. A type that
 * shares only some of those bits is dropped.
 */
using Obledex.Laser.NcConfig.Data;
using System.Collections.Generic;
using System.Linq;

namespace Obledex.Laser.NcConfig.Services
{
    public static class PhysicalPortManagerExtensions
    {
        public static IEnumerable<PhysicalPort> GetAll(this IPhysicalPortManager manager,
            PortTypes portType = PortTypes.Any)
        {
            return manager
                .GetAll()
                .Where(t => (t.Type & portType) == portType);
        }
    }
}
