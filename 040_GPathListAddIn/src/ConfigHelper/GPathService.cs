using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NcConfig.ConfigHelper.Toc;

namespace NcConfig.ConfigHelper
{
    /// <summary>One G-path of the configuration: a member of a Toc's module, as "#Module.Member".</summary>
    public class GPathModel
    {
        public GPathModel(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>The G-paths that the Tocs define: the members of the modules in their .mod files.</summary>
    public class GPathService
    {
        static readonly Lazy<GPathService> instance = new Lazy<GPathService>(() => new GPathService());

        public static GPathService Instance
        {
            get { return instance.Value; }
        }

        /// <summary>
        /// "#Module.Member" for every member (Name attribute) of every module element of the .mod files under the OEM
        /// Tocs folder and then the base Tocs folder, in that order; a file that is not XML is skipped.
        /// </summary>
        public List<GPathModel> GetGPathList()
        {
            var list = new List<GPathModel>();
            foreach (var dir in new[] { TocService.OEMDir, TocService.BootDir }.Distinct().Where(Directory.Exists))
            {
                foreach (var file in Directory.GetFiles(dir, "*.mod", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    XElement mods;
                    try
                    {
                        mods = XElement.Load(file);
                    }
                    catch (System.Xml.XmlException)
                    {
                        continue;
                    }
                    foreach (var module in mods.Elements())
                    {
                        foreach (var member in module.Elements())
                        {
                            var name = (string)member.Attribute("Name");
                            if (!string.IsNullOrWhiteSpace(name))
                                list.Add(new GPathModel(Phoenix.Prefix_Sharp + module.Name.LocalName + "." + name.Trim()));
                        }
                    }
                }
            }
            return list;
        }
    }
}
