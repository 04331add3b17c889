/*
 * Relays language changes from the resource service as a string through LangChanged. The static
 * constructor subscribes once and casts the sender to ResourceServiceImpl.
 */
using ICSharpCode.Core;
using System;

namespace Obledex.Laser.NcConfig.Data
{
    internal static class LanguageHelper
    {
        internal static event Action<string> LangChanged;

        static LanguageHelper()
        {
            ServiceSingleton.GetRequiredService<IResourceService>().LanguageChanged += (o, e) =>
            {
                var lang = ((ResourceServiceImpl)o).Language;
                LangChanged?.Invoke(lang);
            };
        }
    }
}
