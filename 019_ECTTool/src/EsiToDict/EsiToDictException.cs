using System;

namespace EsiToDict
{
    /// <summary>An ESI file that cannot be turned into dictionaries (not an EtherCATInfo document, no devices ...).</summary>
    public class EsiToDictException : Exception
    {
        public EsiToDictException(string message) : base(message) { }

        public EsiToDictException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Two shown devices of one ESI file have the same type name (the dictionaries are named by it).</summary>
    public class DeviceTypeDuplicationException : EsiToDictException
    {
        public DeviceTypeDuplicationException(string deviceType)
            : base("Device type '" + deviceType + "' is described more than once.")
        {
            DeviceType = deviceType;
        }

        public string DeviceType { get; private set; }
    }
}
