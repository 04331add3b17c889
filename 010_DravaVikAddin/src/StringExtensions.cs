/*
 * Resolves localization markers embedded in strings. Four patterns cover the LS("key","value")
 * code form, the ${LS:key,value} XML form, the {…:LS key,value} XAML form and the {key|value} PLC
 * form. ResolveLS tries them in that order and passes the first match's key and default text to
 * Localizer.LS.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin
{
    public static class StringExtensions
    {
        private static List<Regex> regexs;
        private static Regex CodeTemplateRegex, XmlTemplateRegex, XamlTemplateRegex, PlcTemplateRegex;
        static StringExtensions()
        {
            CodeTemplateRegex = new Regex(@"\s*?LS\(\s*?""(?<Key>[_.a-zA-Z0-9]+?)""\s*?,\s*?""(?<Value>[\s\S]*?)""\s*?\)\s*?", RegexOptions.Compiled);
            XmlTemplateRegex = new Regex(@"\s*?\$\{LS:\s*?(?<Key>[_.a-zA-Z0-9]+?)\s*?,\s*?(?<Value>[\s\S]*?)\s*?\}\s*?", RegexOptions.Compiled);
            XamlTemplateRegex = new Regex(@"\{[\s\S]*?\:LS \s*?(?<Key>[_.a-zA-Z0-9]+?)\s*?\,\s*?(?<Value>[\s\S]*?)\s*?\}", RegexOptions.Compiled);
            PlcTemplateRegex = new Regex(@"\{\s*?(?<Key>[_.a-zA-Z0-9]+?)\s*?\|(?<Value>[\s\S]*?)\}", RegexOptions.Compiled);
            regexs = new List<Regex>() { CodeTemplateRegex, XmlTemplateRegex, XamlTemplateRegex , PlcTemplateRegex};
        }

        public static string ResolveLS(this string str)
        {
            if (string.IsNullOrWhiteSpace(str)) return str;
            foreach (var regex in regexs)
            {
                var match = regex.Match(str);
                if (match.Success)
                {
                    // The whole string is replaced by the localized text of the first match, so
                    // surrounding text is dropped; "Speed {a.b|Fast}" matches only the PLC pattern
                    // and becomes just the text for key a.b, with default "Fast".
                    return Localizer.LS(match.Groups["Key"].Value, match.Groups["Value"].Value);
                }
            }

            return str;
        }

        internal static string GetString(string val, string str, bool all)
        {
            // Strips str from the start and end of val, with str used as a regex fragment; all
            // adds "*" so repeats are stripped too, so val "xxabx" with str "x" gives "ab" when
            // all is true and "xab" when it is false.
            return Regex.Replace(val, "(^(" + str + ")" + (all ? "*" : "") + "|(" + str + ")" + (all ? "*" : "") + "$)", "");
        }
    }
}
