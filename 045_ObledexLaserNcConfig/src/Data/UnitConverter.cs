namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// Converts between a stored unit and a shown unit: ui = store * Factor + Offset, each side with
    /// its number of decimals.
    /// </summary>
    public class UnitConverter
    {
        public UnitConverter(string storeUnit, int storeDecimals, string uiUnit, int uiDecimals, double factor, double offset)
        {
            StoreUnit = storeUnit;
            StoreDecimals = storeDecimals;
            UIUnit = uiUnit;
            UIDecimals = uiDecimals;
            Factor = factor;
            Offset = offset;
        }

        public string StoreUnit { get; }
        public int StoreDecimals { get; }
        public string UIUnit { get; }
        public int UIDecimals { get; }
        public double Factor { get; }
        public double Offset { get; }
    }

    /// <summary>Machine information (kept for the obsolete ILogicalPortDefinitionManager.MachInfo).</summary>
    public class MachInfo
    {
    }

    /// <summary>An axis of the machine (IAxisManager).</summary>
    public class Axis
    {
        public string Name { get; set; }
        public AxisCategory Category { get; set; }
    }
}
