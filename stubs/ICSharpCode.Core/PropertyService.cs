// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): PropertyService, typed properties kept in an XML file; PathName/DirectoryName.
using System;
using System.IO;
using System.Xml.Linq;

namespace ICSharpCode.Core
{
    /// <summary>A file system path; converts to string implicitly.</summary>
    public class PathName
    {
        protected readonly string normalizedPath;

        public PathName(string path)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));
            if (path.Length == 0)
                throw new ArgumentException("The empty string is not a valid path");
            // This stub keeps the path exactly as given. SharpDevelop's PathName normalizes it
            // first.
            normalizedPath = path;
        }

        public static implicit operator string(PathName path)
        {
            return path == null ? null : path.normalizedPath;
        }

        public override string ToString()
        {
            return normalizedPath;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PathName;
            return other != null && string.Equals(normalizedPath, other.normalizedPath, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return normalizedPath.GetHashCode();
        }
    }

    public sealed class DirectoryName : PathName
    {
        public DirectoryName(string path) : base(path) { }

        public static DirectoryName Create(string path)
        {
            return string.IsNullOrEmpty(path) ? null : new DirectoryName(path);
        }

        public string CombineFile(string fileName)
        {
            return Path.Combine(normalizedPath, fileName);
        }
    }

    public interface IPropertyService
    {
        DirectoryName ConfigDirectory { get; }
        DirectoryName DataDirectory { get; }
        Properties MainPropertiesContainer { get; }
        T Get<T>(string key, T defaultValue);
        void Set<T>(string key, T value);
        bool Contains(string key);
        void Save();
    }

    /// <summary>
    /// Typed properties kept in &lt;ConfigDirectory&gt;/&lt;name&gt;.xml. Every Set writes the file, so a
    /// value stays for the next start.
    /// </summary>
    public static class PropertyService
    {
        static readonly object lockObj = new object();
        static string configDirectory;
        static string dataDirectory;
        static string propertiesName = "NcConfigProperties";
        static Properties properties;

        public static void InitializeService(string configDirectory, string dataDirectory, string propertiesName)
        {
            lock (lockObj)
            {
                PropertyService.configDirectory = configDirectory;
                PropertyService.dataDirectory = dataDirectory;
                PropertyService.propertiesName = propertiesName;
                properties = null;
            }
        }

        public static string ConfigDirectory
        {
            get
            {
                if (configDirectory == null)
                    configDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NcConfig");
                return configDirectory;
            }
        }

        public static string DataDirectory
        {
            get
            {
                if (dataDirectory == null)
                    dataDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
                return dataDirectory;
            }
        }

        public static string PropertiesFileName
        {
            get { return Path.Combine(ConfigDirectory, propertiesName + ".xml"); }
        }

        public static Properties MainPropertiesContainer
        {
            get
            {
                lock (lockObj)
                {
                    if (properties == null)
                        properties = Load(PropertiesFileName);
                    return properties;
                }
            }
        }

        static Properties Load(string fileName)
        {
            if (!File.Exists(fileName))
                return new Properties();
            try
            {
                return Properties.FromXml(XDocument.Load(fileName).Root);
            }
            catch (Exception ex)
            {
                LoggingService.Warn("Cannot read properties file " + fileName + ": " + ex.Message);
                return new Properties();
            }
        }

        public static T Get<T>(string key, T defaultValue)
        {
            return MainPropertiesContainer.Get(key, defaultValue);
        }

        public static string Get(string key)
        {
            return MainPropertiesContainer[key];
        }

        public static void Set<T>(string key, T value)
        {
            // In this stub every Set also rewrites the whole file. SharpDevelop's Set only changes
            // the container, and the file is written by Save.
            MainPropertiesContainer.Set(key, value);
            Save();
        }

        public static bool Contains(string key)
        {
            return MainPropertiesContainer.Contains(key);
        }

        public static void Save()
        {
            lock (lockObj)
            {
                var container = MainPropertiesContainer;
                Directory.CreateDirectory(ConfigDirectory);
                new XDocument(container.ToXml("Properties")).Save(PropertiesFileName);
            }
        }

        /// <summary>The service as SD.PropertyService hands it out.</summary>
        public static IPropertyService Instance { get; } = new PropertyServiceImpl();

        sealed class PropertyServiceImpl : IPropertyService
        {
            public DirectoryName ConfigDirectory { get { return new DirectoryName(PropertyService.ConfigDirectory); } }
            public DirectoryName DataDirectory { get { return new DirectoryName(PropertyService.DataDirectory); } }
            public Properties MainPropertiesContainer { get { return PropertyService.MainPropertiesContainer; } }
            public T Get<T>(string key, T defaultValue) { return PropertyService.Get(key, defaultValue); }
            public void Set<T>(string key, T value) { PropertyService.Set(key, value); }
            public bool Contains(string key) { return PropertyService.Contains(key); }
            public void Save() { PropertyService.Save(); }
        }
    }
}
