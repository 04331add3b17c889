/*
 * Lists the unit converters registered in the add-in tree under the path for a UI unit mode.
 */
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Linq;
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Data
{
    public static class UnitConverterProvider
    {
        public static IEnumerable<UnitConverter> GetSupportConverters(UnitMode uiUnitMode)
        {
            var converters = AddInTree.BuildItems<UnitConverter>(
                $"/Laser/NcConfig/UnitConverters/{(uiUnitMode == UnitService.StoreUnitMode ? UnitMode.ImperialUnit : uiUnitMode )}", null, false);

            // When the UI mode equals the store mode, the ImperialUnit entries are read instead.
            // Each is rebuilt with the store unit and decimals in both unit slots and the trailing
            // arguments 1 and 0.
            if (uiUnitMode != UnitService.StoreUnitMode)
            {
                return converters;
            }

            return converters.Select(converter => new UnitConverter(converter.StoreUnit,
                converter.StoreDecimals, converter.StoreUnit, converter.StoreDecimals, 1, 0)).ToList();

        }
    }
}
