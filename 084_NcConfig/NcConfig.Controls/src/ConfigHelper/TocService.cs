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

        readonly System.Collections.ObjectModel.ObservableCollection<string> usedGPathList = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>
        /// The G-paths ("#Module.Member", each with its leading parts "#Module") that the script files (*.lua, *.toc,
        /// *.target, *.ncprog) of the Tocs listed in Tocs.lua name, as "#Name" or "Phoenix.G.Name"; read by RefreshTocsLuaFile.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> UsedGPathList
        {
            get { return usedGPathList; }
        }

        static readonly System.Text.RegularExpressions.Regex gPathReference =
            new System.Text.RegularExpressions.Regex(@"(?:#|\bPhoenix\.G\.)([A-Za-z_]\w*(?:\.[A-Za-z_]\w*)*)");

        void RefreshUsedGPathList()
        {
            var used = new List<string>();
            foreach (var toc in tocNames)
            {
                foreach (var dir in new[] { Path.Combine(OEMDir, toc), Path.Combine(BootDir, toc) }.Distinct().Where(Directory.Exists))
                {
                    foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                        .Where(f => new[] { ".lua", ".toc", ".target", ".ncprog" }.Contains(Path.GetExtension(f).ToLowerInvariant())))
                    {
                        foreach (System.Text.RegularExpressions.Match match in gPathReference.Matches(File.ReadAllText(file)))
                        {
                            var parts = match.Groups[1].Value.Split('.');
                            for (int i = 1; i <= parts.Length; i++)
                            {
                                var gPath = "#" + string.Join(".", parts, 0, i);
                                if (!used.Contains(gPath))
                                    used.Add(gPath);
                            }
                        }
                    }
                }
            }
            foreach (var gPath in usedGPathList.Except(used).ToList())
                usedGPathList.Remove(gPath);
            foreach (var gPath in used.Except(usedGPathList).ToList())
                usedGPathList.Add(gPath);
        }

        /// <summary>
        /// Brings the open Toc editors in line with the files on disk (after a file was saved under another
        /// name or removed): a view whose file is gone is closed, a view without unsaved changes reads its file again.
        /// </summary>
        public void CheckViewContent()
        {
            foreach (var view in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (view.Files.Count == 0)
                    continue;
                if (view.Files.Any(f => !File.Exists(f.FileName)))
                {
                    if (view.WorkbenchWindow != null)
                        view.WorkbenchWindow.CloseWindow(true);
                    continue;
                }
                if (!view.IsDirty)
                {
                    foreach (var file in view.Files)
                        file.LoadViews();
                }
            }
        }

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
            try
            {
                RefreshUsedGPathList();
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine("Failed to read the G-paths of the Tocs: " + ex.Message);
            }
            TocsLuaFileRefreshed?.Invoke(this, EventArgs.Empty);
        }
    }
}
