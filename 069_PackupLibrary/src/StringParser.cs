using System;
using System.Collections.Generic;

namespace Packup.Library {
    /// <summary>
    /// Expands a ${KEY} tag. DATEREGEX gives the regex of the yyyy-MM-dd-HH-mm-ss stamp that
    /// RegExtensions reads back with DateTime.ParseExact; any other key is taken from the
    /// environment. A key with no value leaves the text as it is.
    /// </summary>
    public static class StringParser {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "DATEREGEX", @"\d{4}-\d{2}-\d{2}-\d{2}-\d{2}-\d{2}" }
        };

        public static string Parse(string input) {
            if (string.IsNullOrEmpty(input)) {
                return input;
            }
            if (input.StartsWith("${", StringComparison.Ordinal) && input.EndsWith("}", StringComparison.Ordinal)) {
                string key = input.Substring(2, input.Length - 3).Trim();
                if (values.TryGetValue(key, out string value)) {
                    return value;
                }
                string env = Environment.GetEnvironmentVariable(key);
                if (env != null) {
                    return env;
                }
            }
            return input;
        }
    }
}
