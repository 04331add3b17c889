// Stand-in for the Obledex.Phoenix runtime's Tocs (its loaded component packages, not available): each folder
// Tocs/<name>/ of the configuration that holds <name>.toc is one Toc; its resources are its files, by extension.
// The runtime registers the site as Phoenix.G.Tocs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obledex.Phoenix.Framework
{
    public interface IToc
    {
        string Name { get; }

        /// <summary>The full paths of the Toc's files of format <paramref name="format"/> (an extension without dot: "lua").</summary>
        IEnumerable<string> GetResources(string format);

        int GetResourcesCount(string format);
    }

    public class Toc : IToc
    {
        public Toc(string name, string dir)
        {
            Name = name;
            Dir = dir;
        }

        public string Name { get; private set; }

        public string Dir { get; private set; }

        public IEnumerable<string> GetResources(string format)
        {
            if (!Directory.Exists(Dir))
                return new string[0];
            return Directory.GetFiles(Dir, "*." + format.TrimStart('.'), SearchOption.AllDirectories)
                .Where(f => string.Equals(Path.GetExtension(f), "." + format.TrimStart('.'), StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal).ToList();
        }

        public int GetResourcesCount(string format)
        {
            return GetResources(format).Count();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>The Tocs found under the given folders (the first folder holding a name wins).</summary>
    public class TocsSite : IEnumerable<IToc>
    {
        readonly string[] dirs;

        public TocsSite(params string[] dirs)
        {
            this.dirs = dirs;
        }

        public int Count
        {
            get { return Tocs().Count; }
        }

        List<IToc> Tocs()
        {
            var list = new List<IToc>();
            foreach (var dir in dirs.Where(Directory.Exists))
            {
                foreach (var sub in Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal))
                {
                    var name = Path.GetFileName(sub);
                    if (File.Exists(Path.Combine(sub, name + ".toc")) && !list.Any(t => t.Name == name))
                        list.Add(new Toc(name, sub));
                }
            }
            return list;
        }

        public IEnumerator<IToc> GetEnumerator()
        {
            return Tocs().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
