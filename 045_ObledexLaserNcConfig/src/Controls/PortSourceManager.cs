using System.Collections.Generic;
using System.Linq;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// PortSourceManager
    /// </summary>
    public static class PortSourceManager
    {
        private static readonly IPhysicalPortManager _physicalPortManager =
            LaserNc.GetService<IPhysicalPortManager>();

        /// <summary>
        /// get all the physical ports of the option type
        /// </summary>
        /// <param name="portType">Port type</param>
        /// <returns></returns>
        public static IEnumerable<PhysicalPort> GetPortSource(PortTypes portType = PortTypes.Any)
        {
            // With no port manager registered, an empty list is returned instead of null.
            if (_physicalPortManager != null)
            {
                return _physicalPortManager.GetAll(portType);
            }
            return new List<PhysicalPort>();
        }

        /// <summary>
        /// get all the physical ports of the option types
        /// </summary>
        /// <param name="portTypes">Port Types</param>
        /// <returns></returns>
        public static IEnumerable<PhysicalPort> GetPortSource(IEnumerable<PortTypes> portTypes)
        {
            // Ports are collected in the order of portTypes; Distinct then drops ports returned
            // for more than one type.
            var result = new List<PhysicalPort>();
            if (_physicalPortManager == null)
            {
                return result;
            }
            foreach (var e in portTypes)
            {
                result.AddRange(GetPortSource(e));
            }
            return result.Distinct();
        }
    }
}
