using System;
using System.IO;
using ICSharpCode.Core;
using NcConfig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DravaVik.Addin.Tests
{
    /// <summary>
    /// A machine folder made for the tests, laid out as the program has it: Bin (Bootstrapper.cfg, the
    /// default DravaVik Toc in Bin/Tocs/DravaVik), the Default/OEM/Active configuration layers and the
    /// NcConfig examples folder. The 045 and 010 .addin files are loaded into the add-in tree once.
    /// </summary>
    public static class ConfigTree
    {
        static readonly object Sync = new object();
        static string root;

        public static string Root
        {
            get
            {
                lock (Sync)
                {
                    if (root == null)
                        root = Create();
                    return root;
                }
            }
        }

        public static string Bin => Path.Combine(Root, "Bin");
        public static string DefaultConfig => Path.Combine(Root, "DefaultConfig");
        public static string OEMConfig => Path.Combine(Root, "OEMConfig");
        public static string ActiveConfig => Path.Combine(Root, "ActiveConfig");

        public static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        static string Create()
        {
            var dir = Path.Combine(Path.GetTempPath(), "dravavik-" + Guid.NewGuid().ToString("N"));
            var bin = Path.Combine(dir, "Bin");
            Write(Path.Combine(bin, "Bootstrapper.cfg"),
                "<Bootstrapper><ActiveConfigDir>../ActiveConfig</ActiveConfigDir><OEMConfigDir>../OEMConfig</OEMConfigDir>" +
                "<DefaultConfigDir>../DefaultConfig</DefaultConfigDir><AppName>NcStudioDravaVikTest</AppName></Bootstrapper>");
            // The default DravaVik Toc (Bin/Tocs/DravaVik) and the default parameter view.
            Write(Path.Combine(bin, "Tocs", "DravaVik", "DravaVik.toc"), "-- DravaVik\n");
            Write(Path.Combine(bin, "Tocs", "DravaVik", "DravaVik.plc"), "// plc\n");
            Write(Path.Combine(bin, "Tocs", "DravaVik", "DravaVik.ncprog"), "function Main()\nend\n");
            Write(Path.Combine(dir, "DefaultConfig", "ParamView.xml"), "<ParameterView><Category /></ParameterView>");

            var here = AppDomain.CurrentDomain.BaseDirectory;
            AddInTree.Load(new[] { Path.Combine(here, "Obledex.Laser.NcConfig.addin"), Path.Combine(here, "DravaVik.Addin.addin") });

            ConfigManager.BaseDirectory = bin;
            Phoenix.Reload();
            return dir;
        }
    }
}
