using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ICSharpCode.Core;

namespace NcConfig
{
    /// <summary>
    /// Where NcConfig works: the machine program's Bin directory (Bootstrapper.cfg, App.cfg, Connection.cfg,
    /// DriverCH365, Ncstudio.ico; ..\Data and ..\UI beside it) and the name shown in message captions.
    /// </summary>
    public static class ConfigManager
    {
        static string baseDirectory;

        /// <summary>
        /// The Bin directory, ending with a separator: the last &lt;String id="BaseDirectory"/&gt; at
        /// /NcConfig/Workbench/Path (relative to the program's folder), else the program's folder.
        /// </summary>
        public static string BaseDirectory
        {
            get
            {
                if (baseDirectory == null)
                {
                    var basePath = AppDomain.CurrentDomain.BaseDirectory;
                    foreach (var item in AddInTree.BuildItems<string>("/NcConfig/Workbench/Path", "BaseDirectory", false))
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                            basePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, item));
                    }
                    baseDirectory = WithSeparator(basePath);
                }
                return baseDirectory;
            }
            set { baseDirectory = value == null ? null : WithSeparator(Path.GetFullPath(value)); }
        }

        /// <summary>The program's name (message-box captions).</summary>
        public static string ProcessName
        {
            get
            {
                var entry = Assembly.GetEntryAssembly();
                if (entry != null)
                    return entry.GetName().Name;
                return Process.GetCurrentProcess().ProcessName;
            }
        }

        internal static string WithSeparator(string dir)
        {
            if (string.IsNullOrEmpty(dir))
                return dir;
            var last = dir[dir.Length - 1];
            return last == Path.DirectorySeparatorChar || last == Path.AltDirectorySeparatorChar ? dir : dir + Path.DirectorySeparatorChar;
        }
    }
}
