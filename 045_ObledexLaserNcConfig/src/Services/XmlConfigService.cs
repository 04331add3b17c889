using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Obledex.Laser.NcConfig.Services
{
    /// <summary>
    /// Reads XML catalogs: every child element of the root named like T (e.g. &lt;ControllerInfo&gt;) is
    /// one item, read with the XmlSerializer of T. Results are kept per file and type until reload; a
    /// missing file gives an empty list.
    /// </summary>
    public class XmlConfigService : IXmlConfigService
    {
        private readonly ConcurrentDictionary<Tuple<Type, string>, object> _cache = new ConcurrentDictionary<Tuple<Type, string>, object>();

        public IEnumerable<T> Load<T>(string fileName, bool reload = false) where T : class
        {
            var key = Tuple.Create(typeof(T), Path.GetFullPath(fileName));
            if (!reload && _cache.TryGetValue(key, out var cached))
            {
                return (List<T>)cached;
            }

            var items = new List<T>();
            if (File.Exists(fileName))
            {
                var serializer = new XmlSerializer(typeof(T));
                foreach (var element in XElement.Load(fileName).Elements(typeof(T).Name))
                {
                    using (var reader = element.CreateReader())
                    {
                        items.Add((T)serializer.Deserialize(reader));
                    }
                }
            }
            _cache[key] = items;
            return items;
        }
    }
}
