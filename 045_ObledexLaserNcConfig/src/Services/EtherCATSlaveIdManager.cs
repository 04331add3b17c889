/*
 * Splits a motor index into a base of sixteen plus an offset: index 35 gives IdBase 2 and Id 3,
 * and LocalId is always 0.
 */
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public sealed class EtherCATSlaveIdManager : IEtherCATSlaveIdManager
    {
        public EtherCATId GetServoId(int motorIndex)
        {
            var slaveAddr = motorIndex;
            var localId = 0;
            var configId = new EtherCATId
            {
                Id = slaveAddr % 16,
                IdBase = slaveAddr / 16,
                LocalId = localId
            };
            return configId;
        }
    }
}
