/*
 * Converts values between a stored unit and the UI unit selected by UIUnitMode, optionally
 * rounding to a given number of decimals.
 */
using System;
using Obledex.Laser.NcConfig.Data;
namespace Obledex.Laser.NcConfig.Services
{
    public interface IUnitService
    {
        UnitMode UIUnitMode { get; set; }
        UnitConverter GetUnitConverter(String storeUnit);

        /// <summary>
        /// Convert goes from stored to UI values and ConvertBack from UI to stored; decimals
        /// defaults to null.
        /// </summary>
        Double Convert(Double storeValue, String storeUnit, Int32? decimals = null);

        Double ConvertBack(Double uiValue, String storeUnit, Int32? decimals = null);

        String GetUIUnit(String storeUnit);

        event EventHandler<EventArgs> UIUnitModeChanged;
    }

    /// <summary>
    /// Unknown is 0, so an unset mode reads as Unknown.
    /// </summary>
    public enum UnitMode
    {
        Unknown = 0,
        MetricUnit = 1,
        ImperialUnit = 2,
    }
}
