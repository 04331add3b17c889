/*
 * Localized UI strings, each looked up once with built-in fallback text.
 */
using Obledex.Phoenix.Localization;

namespace UISource
{
    public static class Localization
    {
        /// <summary>
        /// 引刀线
        /// </summary>
        public static string LeadLine = Localizer.LS("UI.LeadLine", "引刀线");
    }
}
