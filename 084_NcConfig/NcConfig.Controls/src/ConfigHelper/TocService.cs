using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpDevelop;

namespace NcConfig.ConfigHelper.Toc
{
    /// <summary>
    /// The machine program's Tocs (function packages): the base Tocs folder (BootDir), the OEM Tocs
    /// folder (OEMDir) and the list in Tocs.lua (OEM copy first, else the default one).
    /// </summary>
    public class TocService
    {
        static readonly Lazy<TocService> instance = new Lazy<TocService>(() => new TocService());

        public static TocService Instance
        {
            get { return instance.Value; }
        }

        /// <summary>The base Tocs folder (Bootstrapper.cfg TocsDir).</summary>
        public static string BootDir
        {
            get { return Phoenix.Instance.TocsDir; }
        }

        /// <summary>The OEM Tocs folder (&lt;OEMConfigDir&gt;\Tocs).</summary>
        public static string OEMDir
        {
            get { return Path.Combine(Phoenix.Instance.OEMConfigDir, "Tocs"); }
        }

        /// <summary>The Tocs.lua in force: the OEM one, else the default one.</summary>
        public static string TocsLuaFile
        {
            get
            {
                var oem = Path.Combine(Phoenix.Instance.OEMConfigDir, "Tocs.lua");
                return File.Exists(oem) ? oem : Path.Combine(Phoenix.Instance.DefaultConfigDir, "Tocs.lua");
            }
        }

        readonly List<string> tocNames = new List<string>();

        /// <summary>The Toc names listed in Tocs.lua when it was last read.</summary>
        public IReadOnlyList<string> TocNames
        {
            get { return tocNames; }
        }

        public event EventHandler TocsLuaFileRefreshed;

        /// <summary>Reads Tocs.lua again (after a Toc was added, removed or copied) and tells the listeners.</summary>
        public void RefreshTocsLuaFile()
        {
            tocNames.Clear();
            var file = TocsLuaFile;
            try
            {
                if (File.Exists(file))
                {
                    Phoenix.Instance.DoFile(file);
                    var tocFiles = Phoenix.Instance.GetTableItemsByPath("Tocs.__TocFiles");
                    if (tocFiles != null)
                    {
                        foreach (var entry in tocFiles.Values)
                        {
                            var items = Phoenix.Instance.GetTableItems(entry);
                            var name = items == null ? entry as string : items.OrderBy(i => Convert.ToDouble(i.Key)).Select(i => i.Value as string).FirstOrDefault();
                            if (!string.IsNullOrEmpty(name))
                                tocNames.Add(name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to read " + file + ": " + ex.Message);
            }
            TocsLuaFileRefreshed?.Invoke(this, EventArgs.Empty);
        }
    }
}
