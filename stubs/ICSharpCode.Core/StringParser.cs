// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): StringParser, expanding ${res:key} and ${property:name} tags.
using System;
using System.Collections.Generic;
using System.Text;

namespace ICSharpCode.Core
{
    public static class StringParser
    {
        static readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Values for ${name} tags.</summary>
        public static void RegisterStringTagProvider(string name, string value)
        {
            properties[name] = value;
        }

        /// <summary>
        /// Replaces each ${res:key} with ResourceService.GetString(key) and ${property:name} with the
        /// PropertyService value; ${name} takes a registered value. A tag that can't be resolved
        /// stays as it is.
        /// </summary>
        public static string Parse(string input)
        {
            if (input == null)
                return null;
            int pos = input.IndexOf("${", StringComparison.Ordinal);
            if (pos < 0)
                return input;
            var output = new StringBuilder();
            int start = 0;
            while (pos >= 0)
            {
                int end = input.IndexOf('}', pos);
                if (end < 0)
                    break;
                output.Append(input, start, pos - start);
                var tag = input.Substring(pos + 2, end - pos - 2);
                var value = GetValue(tag);
                output.Append(value ?? "${" + tag + "}");
                start = end + 1;
                pos = input.IndexOf("${", start, StringComparison.Ordinal);
            }
            output.Append(input, start, input.Length - start);
            return output.ToString();
        }

        public static string Parse(string input, params StringTagPair[] args)
        {
            if (input == null)
                return null;
            foreach (var pair in args)
                input = input.Replace("${" + pair.Tag + "}", pair.Value);
            return Parse(input);
        }

        static string GetValue(string tag)
        {
            int colon = tag.IndexOf(':');
            if (colon > 0)
            {
                var prefix = tag.Substring(0, colon);
                var key = tag.Substring(colon + 1);
                if (prefix.Equals("res", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        return Parse(ResourceService.GetString(key));
                    }
                    catch (ResourceNotFoundException)
                    {
                        return null;
                    }
                }
                if (prefix.Equals("property", StringComparison.OrdinalIgnoreCase))
                {
                    var value = PropertyService.Get<string>(key, null);
                    return value;
                }
                if (prefix.Equals("env", StringComparison.OrdinalIgnoreCase))
                    return Environment.GetEnvironmentVariable(key);
                return null;
            }
            string registered;
            return properties.TryGetValue(tag, out registered) ? registered : null;
        }
    }

    public struct StringTagPair
    {
        public StringTagPair(string tag, string value)
        {
            Tag = tag;
            Value = value;
        }

        public string Tag { get; private set; }
        public string Value { get; private set; }
    }
}
