using System;
using System.IO;
using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;

namespace NcConfig.Controls
{
    /// <summary>
    /// Deletes the compiled code of the active configuration's _DAC folder (Mods, PLC, ncprog/target
    /// lists; IODesc and IOMap stay) after a configuration file changed, so the machine program builds
    /// it anew, and tells the user in the output pad which files went and which could not.
    /// </summary>
    public class ClearDacFilesWithTipsCommand : AbstractCommand
    {
        static readonly string[] DacPatterns = { "Mods.dll", "ModsV2.dll", "ModsZ.dll", "GAccessor.dll", "NcStudio.plc.dll", "ncprog_files.lua", "target_files.lua" };

        public static string DacDirectory
        {
            get { return Path.Combine(Phoenix.Instance.ActiveConfigDir, "_DAC"); }
        }

        public override void Run()
        {
            var dir = DacDirectory;
            if (!Directory.Exists(dir))
                return;
            var files = DacPatterns.SelectMany(p => Directory.GetFiles(dir, p, SearchOption.AllDirectories)).Distinct().ToArray();
            int deleted = 0;
            foreach (var file in files)
            {
                try
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                    deleted++;
                }
                catch (Exception ex)
                {
                    SD.Log.Error(ex);
                    TaskService.BuildMessageViewCategory.AppendLine(file + ": " + ex.Message);
                }
            }
            if (files.Length > 0)
                TaskService.BuildMessageViewCategory.AppendLine(string.Format("{0}: {1}/{2} DAC file(s) cleared", dir, deleted, files.Length));
        }
    }
}
