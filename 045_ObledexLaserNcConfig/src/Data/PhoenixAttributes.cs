using System;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// Marks a ConfigViewModel property kept in a parameter file (.pmtx/.pmtz): GPath names the value
    /// ("File.Element", "{Member}" placeholders allowed), PmtFileName picks another file, Multiple is the
    /// factor between the stored and the shown value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PhoenixParamAttribute : Attribute
    {
        public PhoenixParamAttribute(string gPath)
        {
            GPath = gPath;
        }

        public string GPath { get; }

        public string PmtFileName { get; set; }

        public string Multiple { get; set; }
    }

    /// <summary>
    /// Marks a ConfigViewModel property holding the physical port mapped to the logical port GPath in
    /// the laser IO map.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PhoenixPortAttribute : Attribute
    {
        public PhoenixPortAttribute(string gPath, PortTypes portType)
        {
            GPath = gPath;
            PortType = portType;
        }

        public string GPath { get; }

        public PortTypes PortType { get; set; }
    }
}
