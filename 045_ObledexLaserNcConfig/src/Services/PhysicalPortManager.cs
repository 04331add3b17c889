/*
 * Concatenates the ports of every registered physical port provider. Each provider's GetAll runs
 * only when the result is enumerated.
 */
using Obledex.Laser.NcConfig.Data;
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Linq;

namespace Obledex.Laser.NcConfig.Services
{
    public sealed class PhysicalPortManager : IPhysicalPortManager
    {
        public IEnumerable<PhysicalPort> GetAll()
        {
            return LaserNc
                .GetProviders<IPhysicalPortProvider>()
                .SelectMany(t => t.GetAll());
        }
    }
}
