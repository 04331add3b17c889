/*
 * Gives a motor's name by index and the slave motor indexes of a master motor.
 */
using System;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IMotorInfoService
    {
        String GetMotorName(Int32 motorIndex);
        Int32[] GetSlaveMotors(Int32 masterMotorIndex);
    }
}
