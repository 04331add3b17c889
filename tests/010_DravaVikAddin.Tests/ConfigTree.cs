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
    /// NcConfig add-in folder with the shipped default parameter groups. The 045 and 010 .addin files are loaded into the add-in tree once.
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
                "<DefaultConfigDir>../DefaultConfig</DefaultConfigDir><UIDir>../UI</UIDir><AppName>NcStudioDravaVikTest</AppName></Bootstrapper>");
            // The default DravaVik Toc (Bin/Tocs/DravaVik) and the default parameter view.
            Write(Path.Combine(bin, "Tocs", "DravaVik", "DravaVik.toc"), "-- DravaVik\n");
            Write(Path.Combine(bin, "Tocs", "DravaVik", "DravaVik.plc"), "// plc\n");
            Write(Path.Combine(bin, "Tocs", "DravaVik", "DravaVik.ncprog"), "function Main()\nend\n");
            Write(Path.Combine(dir, "DefaultConfig", "ParamView.xml"), "<ParameterView><Category /></ParameterView>");

            var here = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(bin, "DriverCH365"));
            foreach (var device in Directory.GetFiles(Path.Combine(here, "DriverCH365")))
                File.Copy(device, Path.Combine(bin, "DriverCH365", Path.GetFileName(device)));
            // The topology and the port mappings (Default layer): one bus controller.
            Write(Path.Combine(dir, "DefaultConfig", "Connection.cfg"), "<Connection><Bus><Controller Type=\"LD5E\" /></Bus></Connection>");
            Write(Path.Combine(dir, "DefaultConfig", "IOMap.cfg"), "<IO><O L=\"#G.Spindle\" P=\"#LD5E.OUT1\" /></IO>");
            // The machine that the components page (port mappings of the IO map page) reads: two axes, no components.
            Write(Path.Combine(dir, "DefaultConfig", "CNC.lua"),
                "CNC = {\n    InitAxesCount = 2;\n    AxesCount = 2;\n    ActualAxesCount = 2;\n    IsMulitZ = false;\n    NumZ = 1;\n    IsLD3S = false;\n    SlaveIndex = -1;\n" +
                "    Axes = {\n        { Name = 'X', Id = 0, Type = 0, AxisNameType = 0, IsAxisEnable = true, IsParallel = false };\n" +
                "        { Name = 'Y', Id = 1, Type = 0, AxisNameType = 1, IsAxisEnable = true, IsParallel = false };\n    };\n" +
                "    ServoAxis = { IsEnableServo = false, ServoIndex = -1 };\n    DblAxis = { IsEnableDbl = false, Master = 1 };\n    ServoSpindle = { IsServoSpindle = false, Index = { } };\n}\n");
            Write(Path.Combine(dir, "DefaultConfig", "Tocs.lua"), "local binDir = Phoenix.G.Setting.BootDir\nTocs = { }\nTocs.__TocFiles = {\n\t{\"Base\", binDir};\n}");
            // The custom-parameter editor's default groups as 010 ships them (<Install>\NcConfig\AddIns\NcConfig\DravaVik).
            var groups = Path.Combine(dir, "NcConfig", "AddIns", "NcConfig", "DravaVik");
            Directory.CreateDirectory(groups);
            File.Copy(Path.Combine(here, "DefaultParameterGroup.json"), Path.Combine(groups, "DefaultParameterGroup.json"));
            PropertyService.InitializeService(Path.Combine(dir, "config"), Path.Combine(dir, "data"), "NcConfig");
            AddInTree.Load(new[] { Path.Combine(here, "Obledex.Laser.NcConfig.addin"), Path.Combine(here, "DravaVik.Addin.addin"), Path.Combine(here, "NcConfig.Device.addin") });

            ConfigManager.BaseDirectory = bin;
            Phoenix.Reload();
            return dir;
        }
    }
}
