/*
 * Maps a motor index to the EtherCAT id of its servo.
 */
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IEtherCATSlaveIdManager
    {
        EtherCATId GetServoId(int motorIndex);
    }
}
