// Stand-in for Obledex.Phoenix.Localization.Localizer (the controller runtime's string service, not available).
// Looks keys up in the language resources Resources/StringResources.<Lang>.resx found in the resource
// directories (boot directory first, then the OEM directory, which overrides); falls back to the caller's default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Obledex.Phoenix.Localization
{
    public static class Localizer
    {
        static readonly object sync = new object();
        static Dictionary<string, string> strings;
        static string lang = "zh-CN";
        static readonly List<string> resourceDirs = new List<string>();

        /// <summary>Current language tag (zh-CN, en-US ...). Setting it reloads the resources.</summary>
        public static string Lang
        {
            get { return lang; }
            set
            {
                lock (sync)
                {
                    lang = string.IsNullOrWhiteSpace(value) ? "zh-CN" : value;
                    strings = null;
                }
            }
        }

        /// <summary>Adds a directory holding language resources (later ones override earlier ones).</summary>
        public static void AddResourceDir(string dir)
        {
            lock (sync)
            {
                if (!string.IsNullOrEmpty(dir) && !resourceDirs.Contains(dir))
                    resourceDirs.Add(dir);
                strings = null;
            }
        }

        /// <summary>Returns the string of <paramref name="key"/> in the current language, else <paramref name="defaultValue"/>.</summary>
        public static string LS(string key, string defaultValue)
        {
            if (string.IsNullOrEmpty(key))
                return defaultValue;
            Dictionary<string, string> table;
            lock (sync)
            {
                if (strings == null)
                    strings = Load(lang);
                table = strings;
            }
            string value;
            return table.TryGetValue(key, out value) && value != null ? value : defaultValue;
        }

        public static string LS(string key)
        {
            return LS(key, key);
        }

        static Dictionary<string, string> Load(string language)
        {
            var result = new Dictionary<string, string>(StringComparer.Ordinal);
            var dirs = new List<string>(resourceDirs);
            if (dirs.Count == 0)
                dirs.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"));
            foreach (var dir in dirs)
            {
                var file = Path.Combine(dir, "StringResources." + language + ".resx");
                if (!File.Exists(file))
                    continue;
                try
                {
                    ReadResx(file, result);
                }
                catch (XmlException)
                {
                    // An unreadable resource file leaves the defaults in place.
                }
            }
            return result;
        }

        static void ReadResx(string file, Dictionary<string, string> into)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlNode node in doc.SelectNodes("/root/data"))
            {
                var name = node.Attributes?["name"]?.Value;
                var valueNode = node.SelectSingleNode("value");
                if (name != null && valueNode != null)
                    into[name] = valueNode.InnerText;
            }
        }
    }
}
