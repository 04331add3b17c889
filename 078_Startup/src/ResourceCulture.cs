/*
 * Reads and replaces the culture used by the generated Resources class, which decides which
 * localized strings later lookups through it return.
 */
using System.Windows;
using System.Windows.Resources;

using Startup.Properties;

namespace Startup
{
    using System.Globalization;

    public static class ResourceCulture
    {
        public static CultureInfo GetCulture()
        {
            return Resources.Culture;
        }

        public static void SetCulture( CultureInfo cultureInfo )
        {
            Resources.Culture = cultureInfo;
        }
    }
}
