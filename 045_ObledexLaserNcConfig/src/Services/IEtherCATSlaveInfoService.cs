/*
 * Looks up EtherCAT slave information, keyed by vendor and product ids, by model, or by name.
 */
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IEtherCATSlaveInfoService
    {
        /// <summary>
        /// Returns the driver type as a string, not as a ServoDriverType value.
        /// </summary>
        string LookupDriverType(string vendorId, string productId);

        EtherCATSlaveInfo LookupEtherCATSlaveInfo(string vendorId, string productId);

        EtherCATSlaveInfo LookupEtherCATSlaveInfo(string model);

        /// <summary>
        /// 根据名称查找伺服信息。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>返回相应的伺服信息。</returns>
        EtherCATSlaveInfo LookupEtherCATSlaveInfoByName(string name);
    }
}
