/*
 * Declares a partial generator subclass whose constructor only passes the given map to the base
 * class.
 */
using System.Collections.Concurrent;
using Obledex.Phoenix.Localization;
using netMap;

namespace netG
{
    public partial class SolidWoodNcX1X2YZ_MultiLayer : SolidWoodNcGenerator
    {

        public SolidWoodNcX1X2YZ_MultiLayer(IxneNia map) : base(map) { }

    }
}
