/*
 * Reads and sets the culture used for Resources string lookups; null there means the current UI
 * culture.
 */
using System.Globalization;
using netLog.Properties;

namespace netLog
{
    public static class CResourceCulture
    {
     
        public static CultureInfo GetCulture()
        {
            return Resources.Culture;
            
        }
        public static void SetCulture(CultureInfo cultureInfo)
        {
            Resources.Culture = cultureInfo;
        }
    }
}
