// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): ResourceService, string tables read from StringResources[.lang].resx files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ICSharpCode.Core
{
    public class ResourceNotFoundException : CoreException
    {
        public ResourceNotFoundException(string resourceName) : base("Resource not found : " + resourceName) { }
    }

    /// <summary>
    /// Looks strings up in the resource files of the resource directories: for each directory,
    /// StringResources.resx (neutral) and then StringResources.&lt;Language&gt;.resx (and the file of the
    /// parent culture, e.g. "zh" for "zh-CN") override it; later directories override earlier ones.
    /// The first directory is the program's own Resources folder. An unknown key throws ResourceNotFoundException.
    /// </summary>
    public static class ResourceService
    {
        public const string UILanguageProperty = "CoreProperties.UILanguage";
        const string ResourceFileName = "StringResources";

        static readonly List<string> resourceDirectories = new List<string> { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources") };
        static readonly object lockObj = new object();
        // Read from the resource directories on first use.
        static Dictionary<string, string> strings;
        static string language;

        public static event EventHandler LanguageChanged;

        /// <summary>Adds a directory that holds StringResources*.resx files and reloads the tables.</summary>
        public static void AddResourceDirectory(string directory)
        {
            lock (lockObj)
            {
                if (!resourceDirectories.Contains(directory))
                    resourceDirectories.Add(directory);
            }
            Reload();
        }

        public static IReadOnlyList<string> ResourceDirectories
        {
            get { lock (lockObj) return resourceDirectories.ToList(); }
        }

        public static string Language
        {
            get
            {
                if (language == null)
                    language = PropertyService.Get(UILanguageProperty, System.Globalization.CultureInfo.CurrentUICulture.Name);
                return language;
            }
            set
            {
                if (language == value)
                    return;
                language = value;
                PropertyService.Set(UILanguageProperty, value);
                Reload();
                LanguageChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static string GetString(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (strings == null)
                Reload();
            lock (lockObj)
            {
                string value;
                if (strings.TryGetValue(name, out value))
                    return value;
            }
            throw new ResourceNotFoundException(name);
        }

        /// <summary>Adds or replaces strings (an add-in's own table).</summary>
        public static void RegisterStrings(IDictionary<string, string> table)
        {
            if (strings == null)
                Reload();
            lock (lockObj)
            {
                foreach (var pair in table)
                    strings[pair.Key] = pair.Value;
            }
        }

        static void Reload()
        {
            var lang = Language;
            var table = new Dictionary<string, string>();
            string[] dirs;
            lock (lockObj) dirs = resourceDirectories.ToArray();
            foreach (var dir in dirs)
            {
                ReadResx(Path.Combine(dir, ResourceFileName + ".resx"), table);
                if (!string.IsNullOrEmpty(lang))
                {
                    int dash = lang.IndexOf('-');
                    if (dash > 0)
                        ReadResx(Path.Combine(dir, ResourceFileName + "." + lang.Substring(0, dash) + ".resx"), table);
                    ReadResx(Path.Combine(dir, ResourceFileName + "." + lang + ".resx"), table);
                }
            }
            lock (lockObj) strings = table;
        }

        /// <summary>Reads the &lt;data name=""&gt;&lt;value&gt;...&lt;/value&gt;&lt;/data&gt; entries of a .resx file.</summary>
        public static void ReadResx(string fileName, IDictionary<string, string> table)
        {
            if (!File.Exists(fileName))
                return;
            var doc = XDocument.Load(fileName);
            foreach (var data in doc.Root.Elements("data"))
            {
                var name = (string)data.Attribute("name");
                if (name == null || data.Attribute("type") != null)
                    continue;
                table[name] = (string)data.Element("value") ?? string.Empty;
            }
        }
    }

    /// <summary>The resource service as a service object (the static ResourceService behind it).</summary>
    public interface IResourceService
    {
        string Language { get; set; }
        event EventHandler LanguageChanged;
        string GetString(string name);
    }

    /// <summary>Hands on to ResourceService; raises LanguageChanged with itself as the sender.</summary>
    public sealed class ResourceServiceImpl : IResourceService
    {
        public ResourceServiceImpl()
        {
            ResourceService.LanguageChanged += (s, e) => LanguageChanged?.Invoke(this, e);
        }

        public string Language
        {
            get { return ResourceService.Language; }
            set { ResourceService.Language = value; }
        }

        public event EventHandler LanguageChanged;

        public string GetString(string name)
        {
            return ResourceService.GetString(name);
        }
    }

    /// <summary>
    /// The core's services: ServiceProvider when the host sets one, else the core's own
    /// (IResourceService).
    /// </summary>
    public static class ServiceSingleton
    {
        static readonly ResourceServiceImpl resourceService = new ResourceServiceImpl();

        public static IServiceProvider ServiceProvider { get; set; }

        public static T GetRequiredService<T>() where T : class
        {
            var service = ServiceProvider?.GetService(typeof(T)) as T;
            if (service == null && typeof(T).IsInstanceOfType(resourceService))
                service = (T)(object)resourceService;
            if (service == null)
                throw new InvalidOperationException("Service " + typeof(T).FullName + " not found.");
            return service;
        }
    }
}
