namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// What is known of a slave on a controller: its kind (Type, e.g. "Exio" or "Servo"), vendor and
    /// model, and its EtherCAT vendor/product ids (long.MaxValue where unknown).
    /// </summary>
    public class ControllerChildInfo
    {
        public string Type { get; set; } = string.Empty;
        public string VendorName { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public long VendorId { get; set; } = long.MaxValue;
        public long ProductId { get; set; } = long.MaxValue;
    }

    /// <summary>An EXIO module.</summary>
    public class ExioInfo : ControllerChildInfo
    {
        public ExioInfo(string vendorName, string model)
        {
            Type = "Exio";
            VendorName = vendorName;
            Model = model;
        }
    }

    /// <summary>A servo drive, pulse or EtherCAT.</summary>
    public class DriverInfo : ControllerChildInfo
    {
        public DriverInfo()
        {
            Type = "Servo";
        }

        public bool IsEtherCAT { get; set; }
    }

    /// <summary>A slave whose kind is not known.</summary>
    public class UnknownSlaveInfo : ControllerChildInfo
    {
        public UnknownSlaveInfo()
        {
            Type = "UnknownSlave";
        }
    }
}
