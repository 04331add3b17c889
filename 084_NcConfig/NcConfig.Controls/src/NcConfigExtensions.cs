using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace NcConfig
{
    /// <summary>String, address and collection helpers shared by the NcConfig pages.</summary>
    public static class NcConfigExtensions
    {
        /// <summary>Runs the action on every item (lists, query results, dictionaries).</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>The address without its Phoenix prefix ("Phoenix.G." or "#").</summary>
        public static string RemoveAddressPrefix(this string source)
        {
            return source.Replace(Phoenix.Prefix_G, string.Empty).Replace(Phoenix.Prefix_Sharp, string.Empty);
        }

        /// <summary>An address written as a Phoenix object path ("Phoenix.G.X.Y" or "#X.Y").</summary>
        public static bool IsPhoenixAddressing(this string source)
        {
            return source != null && (source.StartsWith(Phoenix.Prefix_G, StringComparison.Ordinal) || source.StartsWith(Phoenix.Prefix_Sharp, StringComparison.Ordinal));
        }

        /// <summary>Compares two addresses; with <paramref name="ignorePrefix"/> "#A.B" equals "Phoenix.G.A.B" and "A.B".</summary>
        public static bool Equals(this string source, string target, bool ignorePrefix)
        {
            if (source == null || target == null)
                return source == target;
            if (ignorePrefix)
                return source.RemoveAddressPrefix().Equals(target.RemoveAddressPrefix());
            return source.Equals(target);
        }

        /// <summary>
        /// Whether one of the wildcard patterns ('*' any run, '?' one character; case ignored) matches a
        /// whole word at the end of the text, e.g. "Brake*" matches "#LD5E.Brake1" but not "BrakeX.IN1".
        /// </summary>
        public static bool IsMatchWholeWord(this string source, string[] searchPatterns)
        {
            if (searchPatterns == null || source == null)
                return false;
            foreach (var pattern in searchPatterns)
            {
                if (string.IsNullOrEmpty(pattern))
                    continue;
                var regex = new Regex(@"(?<![A-Za-z0-9_])" + WildcardsToRegex(pattern) + "$", RegexOptions.IgnoreCase);
                if (regex.IsMatch(source))
                    return true;
            }
            return false;
        }

        static string WildcardsToRegex(string pattern)
        {
            var sb = new StringBuilder();
            foreach (var c in pattern)
            {
                if (c == '?')
                    sb.Append('.');
                else if (c == '*')
                    sb.Append(".*");
                else
                    sb.Append(Regex.Escape(c.ToString()));
            }
            return sb.ToString();
        }

        /// <summary>Every element of type T below the object in the visual tree.</summary>
        public static List<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            var result = new List<T>();
            if (depObj == null)
                return result;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                var typed = child as T;
                if (typed != null)
                    result.Add(typed);
                result.AddRange(FindVisualChildren<T>(child));
            }
            return result;
        }
    }
}
