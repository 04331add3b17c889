// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): Properties, a string-keyed bag of typed values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Holds named values. Codon attributes are kept as strings; PropertyService keeps typed values
    /// here and writes them to its file as invariant strings.
    /// </summary>
    public class Properties
    {
        readonly Dictionary<string, object> dict = new Dictionary<string, object>();

        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        public string this[string key]
        {
            get
            {
                object val;
                lock (dict)
                {
                    if (!dict.TryGetValue(key, out val) || val == null)
                        return string.Empty;
                }
                return ToInvariantString(val);
            }
            set { Set(key, value); }
        }

        public IReadOnlyList<string> Keys
        {
            get { lock (dict) return dict.Keys.ToList(); }
        }

        public bool Contains(string key)
        {
            lock (dict) return dict.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            bool removed;
            lock (dict) removed = dict.Remove(key);
            if (removed)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(key));
            return removed;
        }

        public T Get<T>(string key, T defaultValue)
        {
            object val;
            lock (dict)
            {
                if (!dict.TryGetValue(key, out val))
                    return defaultValue;
            }
            if (val is T)
                return (T)val;
            if (val == null)
                return defaultValue;
            try
            {
                return (T)FromInvariantString(ToInvariantString(val), typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void Set<T>(string key, T value)
        {
            lock (dict)
            {
                dict[key] = value;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(key));
        }

        static string ToInvariantString(object val)
        {
            if (val is string s)
                return s;
            var converter = TypeDescriptor.GetConverter(val.GetType());
            return converter.ConvertToInvariantString(val);
        }

        static object FromInvariantString(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            var converter = TypeDescriptor.GetConverter(type);
            return converter.ConvertFromInvariantString(text);
        }

        /// <summary>Writes the values as &lt;Property key="" value=""/&gt; elements.</summary>
        public XElement ToXml(string elementName)
        {
            var root = new XElement(elementName);
            lock (dict)
            {
                foreach (var pair in dict)
                {
                    if (pair.Value == null)
                        continue;
                    root.Add(new XElement("Property", new XAttribute("key", pair.Key), new XAttribute("value", ToInvariantString(pair.Value))));
                }
            }
            return root;
        }

        public static Properties FromXml(XElement element)
        {
            var properties = new Properties();
            if (element == null)
                return properties;
            foreach (var child in element.Elements("Property"))
            {
                var key = (string)child.Attribute("key");
                if (key != null)
                    properties.dict[key] = (string)child.Attribute("value") ?? string.Empty;
            }
            return properties;
        }

        /// <summary>Reads every attribute of an .addin element as a string property.</summary>
        public static Properties ReadFromAttributes(XElement element)
        {
            var properties = new Properties();
            foreach (var attribute in element.Attributes())
                properties.dict[attribute.Name.LocalName] = attribute.Value;
            return properties;
        }

        public override string ToString()
        {
            lock (dict)
                return "[Properties: " + string.Join(", ", dict.Select(p => p.Key + "=" + p.Value)) + "]";
        }
    }

    /// <summary>A file's full path, as the workbench names files (usable as a string).</summary>
    public sealed class FileName
    {
        /// <summary>
        /// This stub defines no equality, so two FileName objects for the same path are equal only
        /// as the same object. SharpDevelop's FileName compares paths ignoring case.
        /// </summary>
        readonly string normalizedFileName;

        public FileName(string path)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));
            normalizedFileName = System.IO.Path.GetFullPath(path);
        }

        /// <summary>The FileName of the path, or null for a null or empty path.</summary>
        public static FileName Create(string fileName)
        {
            return string.IsNullOrEmpty(fileName) ? null : new FileName(fileName);
        }

        public static implicit operator string(FileName fileName)
        {
            return fileName == null ? null : fileName.normalizedFileName;
        }

        public override string ToString()
        {
            return normalizedFileName;
        }
    }
}
