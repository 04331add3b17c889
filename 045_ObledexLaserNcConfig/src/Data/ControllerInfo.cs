namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>One controller of the controller catalog (FileNames.ControllerInfosFilePath).</summary>
    public class ControllerInfo
    {
        public string ProductName { get; set; }

        /// <summary>A ControllerTypes name, e.g. "Lambda" or "LambdaEtherCATPulse".</summary>
        public string Type { get; set; }

        /// <summary>Number of pulse drives the controller drives, as written in the catalog.</summary>
        public string PulseDriverCount { get; set; }
    }

    /// <summary>One slave of the EtherCAT slave catalog (FileNames.EtherCATSlaveInfosFilePath).</summary>
    public class EtherCATSlaveInfo
    {
        public string VendorId { get; set; }
        public string ProductId { get; set; }
        public string VendorName { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }

        /// <summary>The slave kind, e.g. "Servo" or "Exio".</summary>
        public string Type { get; set; }
    }

    /// <summary>EtherCAT address of a servo: group (IdBase), position in the group (Id) and local id.</summary>
    public class EtherCATId
    {
        public int Id { get; set; }
        public int IdBase { get; set; }
        public int LocalId { get; set; }
    }
}
