using System.Collections.Generic;
using ICSharpCode.Core;

namespace NcConfig.ConfigHelper
{
    /// <summary>Settings that add-ins write as &lt;String id="" text=""/&gt; codons under a path of the add-in tree.</summary>
    public static class AddInConfigReader
    {
        /// <summary>
        /// The text of the String codon <paramref name="id"/> at <paramref name="path"/> (the last one when several add-ins
        /// set it); null when there is none, or TreePathNotFoundException for a missing path when <paramref name="throwOnNotFound"/>.
        /// </summary>
        public static string ReadConfigString(string path, string id, bool throwOnNotFound)
        {
            List<string> items = AddInTree.BuildItems<string>(path, id, throwOnNotFound);
            return items.Count == 0 ? null : items[items.Count - 1];
        }
    }
}
