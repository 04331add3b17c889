// Stand-in for WHC.Localize.LocalizeHelper (language lookup library, not available): reads the key from the
// language resources that Obledex.Phoenix.Localization.Localizer loads; an unknown key comes back as itself.
using Obledex.Phoenix.Localization;

namespace WHC.Localize
{
    public static class LocalizeHelper
    {
        /// <summary>The text of <paramref name="key"/> in the current language, else the key.</summary>
        public static string GetLanguageValue(string key)
        {
            return Localizer.LS(key, key);
        }
    }
}
