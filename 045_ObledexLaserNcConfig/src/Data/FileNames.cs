using System.IO;

namespace Obledex.Laser.NcConfig.Data
{
    using Phoenix = global::NcConfig.Phoenix;

    /// <summary>
    /// Files of the program folder (the Bin directory named by NcConfig.Phoenix.BootDir) that the
    /// laser configuration reads.
    /// </summary>
    public static class FileNames
    {
        /// <summary>The board driver folder with the controllers' *.device files.</summary>
        public static string DriverCH365Dir => Path.Combine(Phoenix.Instance.BootDir, "DriverCH365");

        /// <summary>Controller catalog: ControllerInfo elements (ProductName, Type, PulseDriverCount).</summary>
        public static string ControllerInfosFilePath => Path.Combine(Phoenix.Instance.BootDir, "ControllerInfos.xml");

        /// <summary>EtherCAT slave catalog: EtherCATSlaveInfo elements (VendorId, ProductId, VendorName, Model, Name, Type).</summary>
        public static string EtherCATSlaveInfosFilePath => Path.Combine(Phoenix.Instance.BootDir, "EtherCATSlaveInfos.xml");
    }
}
