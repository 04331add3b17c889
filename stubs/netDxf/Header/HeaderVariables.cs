// Stand-in for netDxf (not served): HeaderVariables, the HEADER values written to and read from a DXF file.
using System;
using netDxf.Units;

namespace netDxf.Header
{
    /// <summary>AutoCAD release named by $ACADVER.</summary>
    public enum DxfVersion
    {
        Unknown = 0,
        AutoCad2000,
        AutoCad2004,
        AutoCad2007,
        AutoCad2010,
        AutoCad2013,
        AutoCad2018
    }

    public class HeaderVariables
    {
        private static readonly string[] Codes = { null, "AC1015", "AC1018", "AC1021", "AC1024", "AC1027", "AC1032" };

        /// <summary>$ACADVER.</summary>
        public DxfVersion AcadVer { get; set; } = DxfVersion.AutoCad2000;

        /// <summary>$INSUNITS.</summary>
        public DrawingUnits InsUnits { get; set; } = DrawingUnits.Millimeters;

        internal static string VersionCode(DxfVersion version)
        {
            return Codes[(int)version] ?? Codes[1];
        }

        internal static DxfVersion ParseVersion(string code)
        {
            int i = Array.IndexOf(Codes, code);
            return i < 0 ? DxfVersion.Unknown : (DxfVersion)i;
        }
    }
}
