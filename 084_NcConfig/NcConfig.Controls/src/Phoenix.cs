using System;
using System.IO;
using System.Xml.Linq;

namespace NcConfig
{
    /// <summary>
    /// NcConfig's view of the machine program: the configuration directories named by
    /// &lt;BaseDirectory&gt;\Bootstrapper.cfg (relative entries are taken from the Bin directory) and one Lua
    /// state for reading and editing the Lua configuration files (Tocs.lua, CNC_User ...).
    /// </summary>
    public class Phoenix : LuaNet.NLua
    {
        public const string BootstrapperFileName = "Bootstrapper.cfg";

        static Phoenix instance;
        static readonly object sync = new object();

        public static string Prefix_G
        {
            get { return "Phoenix.G."; }
        }

        public static string Prefix_Sharp
        {
            get { return "#"; }
        }

        public static Phoenix Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance == null)
                        instance = new Phoenix(ConfigManager.BaseDirectory);
                    return instance;
                }
            }
        }

        /// <summary>Reads the directories again (after Bootstrapper.cfg or ConfigManager.BaseDirectory changed); a new Lua state.</summary>
        public static void Reload()
        {
            lock (sync)
            {
                instance?.Dispose();
                instance = null;
            }
        }

        Phoenix(string bootDir)
        {
            BootDir = Path.GetFullPath(bootDir);
            var file = Path.Combine(BootDir, BootstrapperFileName);
            var root = File.Exists(file) ? XElement.Load(file) : new XElement("Bootstrapper");
            ActiveConfigDir = Dir(root, "ActiveConfigDir", (string)root.Element("ConfigDir") ?? @"..\ActiveConfig");
            OEMConfigDir = Dir(root, "OEMConfigDir", @"..\OEMConfig");
            DefaultConfigDir = Dir(root, "DefaultConfigDir", (string)root.Element("ConfigDir") ?? @"..\DefaultConfig");
            UIDir = Dir(root, "UIDir", @"..\UI");
            TocsDir = Dir(root, "TocsDir", "Tocs");
            MachineDir = Dir(root, "MachineDir", Path.Combine(ActiveConfigDir, "Machine"));
            PmtDir = Dir(root, "PmtDir", Path.Combine(ActiveConfigDir, "Pmts"));
            AssetsDir = Dir(root, "AssetsDir", @"..\Assets");
            InstallDir = Path.GetDirectoryName(BootDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            AppName = ((string)root.Element("AppName") ?? "NcStudio").Trim();
        }

        public string BootDir { get; private set; }
        public string ActiveConfigDir { get; private set; }
        public string OEMConfigDir { get; private set; }
        public string DefaultConfigDir { get; private set; }
        public string UIDir { get; private set; }
        public string TocsDir { get; private set; }
        public string MachineDir { get; private set; }
        public string PmtDir { get; private set; }
        public string AssetsDir { get; private set; }

        /// <summary>The installation folder (the parent of the Bin directory).</summary>
        public string InstallDir { get; private set; }

        /// <summary>The machine program's name (its exe without extension).</summary>
        public string AppName { get; private set; }

        string Dir(XElement root, string element, string fallback)
        {
            var value = (string)root.Element(element);
            if (string.IsNullOrWhiteSpace(value))
                value = fallback;
            value = value.Trim().Replace('\\', Path.DirectorySeparatorChar);
            return Path.GetFullPath(Path.IsPathRooted(value) ? value : Path.Combine(BootDir, value));
        }
    }
}
