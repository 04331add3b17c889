namespace Obledex.Laser.NcConfig.Services
{
    /// <summary>Units of the stored values.</summary>
    public class UnitService
    {
        /// <summary>Values are stored in metric units (mm, mm/min ...).</summary>
        public static UnitMode StoreUnitMode => UnitMode.MetricUnit;
    }
}
