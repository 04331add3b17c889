using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.Core;
using NcConfig;

namespace NcConfig.Tests
{
    /// <summary>
    /// A machine configuration tree for the component plug-ins (shared by tests 031/041/077/081/083): Bin\Bootstrapper.cfg,
    /// Default/OEM/Active config folders, CNC.lua, Tocs.lua (the enabled components), the bus topology with the board driver
    /// stand-in in Bin\DriverCH365, 084's .addin in the add-in tree. MachineComponentsViewModel, CNC and the plug-ins' view
    /// models are process-wide singletons, as in the program, so one tree serves the whole test assembly.
    /// WPF at run time is the stand-in (stubs/PresentationFramework).
    /// </summary>
    public class ComponentTree : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ncconfig-comp-" + Guid.NewGuid().ToString("N"));

        public string Dir(params string[] parts)
        {
            return Path.Combine(new[] { Root }.Concat(parts).ToArray()) + Path.DirectorySeparatorChar;
        }

        public string Bin => Dir("Bin");
        public string Default => Dir("DefaultConfig");
        public string Oem => Dir("OEMConfig");
        public string Active => Dir("ActiveConfig");
        public string Tocs => Dir("Bin", "Tocs");
        /// <summary>Where the plug-in assemblies lie (their AssemblyLocation): the test output.</summary>
        public readonly string Output = Path.GetDirectoryName(typeof(ComponentTree).Assembly.Location);

        /// <summary>A file the program ships, by its path in the repository.</summary>
        public static string Shipped(string path)
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Obledex.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(dir, path);
        }

        public void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public static readonly string[] EnabledTocs = { "Base", "Saw", "Tasks", "Grab", "ToolMagazine" };

        public ComponentTree()
        {
            foreach (var d in new[] { Bin, Bin + "DriverCH365", Active + "Pmts", Oem + "Pmts", Default + "Pmts", Default + "Machine" })
                Directory.CreateDirectory(d);
            foreach (var file in Directory.GetFiles(Path.Combine(Output, "DriverCH365")))
                File.Copy(file, Path.Combine(Bin, "DriverCH365", Path.GetFileName(file)));
            Write(Bin + "Bootstrapper.cfg", new XElement("Bootstrapper",
                new XElement("ActiveConfigDir", Active), new XElement("OEMConfigDir", Oem),
                new XElement("DefaultConfigDir", Default), new XElement("TocsDir", Tocs), new XElement("UIDir", Dir("UI")), new XElement("AppName", "NcStudio")).ToString());
            // The shipped machine (078_Startup's DefaultConfig): X Y Z and the servo spindle S (axis 3).
            File.Copy(Shipped("078_Startup/DefaultConfig/CNC.lua"), Default + "CNC.lua");
            // The user's additions to CNC.lua (the NcConfig pages save theirs to the OEM copy).
            Write(Default + "CNC_Append.lua", "CNC_User = { }\n");
            // The components the OEM switched on.
            Write(Oem + "Tocs.lua", "local tocsDir = Phoenix.G.Setting.TocsDir\nlocal binDir = Phoenix.G.Setting.BootDir\nTocs = { }\nTocs.__TocFiles = {\n" +
                string.Concat(EnabledTocs.Select(t => "\t{\"" + t + "\", tocsDir .. \"" + t + "/\"};\n")) + "}");
            // The multi-task page settings that the components page's save rewrites for the double-area mode.
            File.Copy(Shipped("047_Machine/MultiTaskManageConfig.lua"), Bin + "MultiTaskManageConfig.lua");
            // The parameter pages (OEM ParamView.xml): one page per main number.
            Write(Oem + "ParamView.xml", "<ParamView><Category><CategoryOne><Spindle MainNo=\"5\" /><Grab MainNo=\"3\" /></CategoryOne></Category></ParamView>");
            Write(Oem + "Connection.cfg", "<Connection><Bus><Controller Type=\"LD5E\" /></Bus><Bus /></Connection>");
            Write(Active + "IOMap.cfg", "<IO />");
            Write(Dir("data", "NcConfig") + "ControllerType.cfg", File.ReadAllText(Shipped("055_NcConfig/data/NcConfig/ControllerType.cfg")));
            Write(Oem + "PortProtection.xml", "<Config />");
            PropertyService.InitializeService(Dir("config"), Dir("data"), "NcConfig");
            // 084's entries and the part's own .addin (linked into the test output beside the part's assembly).
            AddInTree.Load(Directory.GetFiles(Output, "*.addin"));
            ConfigManager.BaseDirectory = Bin;
            Phoenix.Reload();
        }

        /// <summary>Builds the codon at the add-in tree path and runs it, as the workbench runs an Autostart entry or a tree item.</summary>
        public static object Run(string path)
        {
            var command = (System.Windows.Input.ICommand)AddInTree.BuildItem(path, null);
            command.Execute(null);
            return command;
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
