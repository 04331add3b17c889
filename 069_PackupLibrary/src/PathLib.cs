using System;
using System.Globalization;

namespace Packup.Library {
    /// <summary>
    /// A machine name is stored as "zh:&lt;name&gt;|en:&lt;name&gt;" (Config.cfg Name). GetLocalString picks
    /// the part for a culture prefix; a name without prefixes is the same in every language.
    /// </summary>
    public static class PathLib {
        private const char SEPARATOR = '|';

        /// <summary>Name in the current UI language: "zh:" for Chinese, "en:" otherwise.</summary>
        public static string GetLocalString(string source) {
            string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? "zh:" : "en:";
            return GetLocalString(source, culture);
        }

        public static string GetLocalString(string source, string culture) {
            string[] parts = source.Split(SEPARATOR);
            foreach (string part in parts) {
                if (part.StartsWith(culture, StringComparison.OrdinalIgnoreCase)) {
                    return part.Substring(culture.Length).Trim();
                }
            }
            // No part for this culture: the first part, less any prefix.
            string first = parts[0];
            int colon = first.IndexOf(':');
            return colon > 0 ? first.Substring(colon + 1).Trim() : first.Trim();
        }
    }
}
