using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.Core;
using NcConfig;
using Xunit;

namespace Machine.Tests
{
    /// <summary>
    /// A machine configuration tree (Bin\Bootstrapper.cfg, Default/OEM/Active config folders, CNC.lua, Tocs.lua,
    /// Connection.cfg and the controller bus types), shared by the tests: Phoenix, CNC and AxesManagerEx are
    /// process-wide singletons, as in the program.
    /// The components page (MachineComponentsViewModel) and the component plug-ins run on the WPF run-time stand-in;
    /// DeviceConfigViewModel needs 084's .addin in the add-in tree and the board driver stand-in in Bin\DriverCH365;
    /// Machine.addin adds the MachinePart config-tree node and its Autostart command.
    /// </summary>
    public class ConfigTree : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "machine-047-" + Guid.NewGuid().ToString("N"));

        public string Bin => Dir("Bin");
        public string Default => Dir("DefaultConfig");
        public string Oem => Dir("OEMConfig");
        public string Active => Dir("ActiveConfig");

        public string Dir(params string[] parts)
        {
            return Path.Combine(new[] { Root }.Concat(parts).ToArray()) + Path.DirectorySeparatorChar;
        }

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

        public ConfigTree()
        {
            var output = Path.GetDirectoryName(typeof(ConfigTree).Assembly.Location);
            Directory.CreateDirectory(Bin + "DriverCH365");
            foreach (var file in Directory.GetFiles(Path.Combine(output, "DriverCH365")))
                File.Copy(file, Path.Combine(Bin, "DriverCH365", Path.GetFileName(file)));
            foreach (var d in new[] { Bin, Active + "Pmts", Active + "Machine", Oem + "Pmts", Default + "Pmts", Default + "Machine" })
                Directory.CreateDirectory(d);
            // The program's own Bootstrapper.cfg (055): the config folders, UI and Tocs beside Bin.
            File.Copy(Path.Combine(output, "Bootstrapper.cfg"), Bin + "Bootstrapper.cfg");
            // CNC.lua in the machine program's Lua dialect: list constructors count from 0.
            Write(Default + "CNC.lua", @"
CNC = {
    InitAxesCount = 3;
    AxesCount = 6;
    ActualAxesCount = 6;
    IsMulitZ = false;
    NumZ = 1;
    IsLD3S = false;
    SlaveIndex = -1;
    Axes = {
        { Name = 'X', Id = 0, Type = 0, AxisNameType = 0, IsAxisEnable = true, IsParallel = false };
        { Name = 'Y', Id = 1, Type = 0, AxisNameType = 1, IsAxisEnable = true, IsParallel = false };
        { Name = 'Z', Id = 2, Type = 0, AxisNameType = 2, IsAxisEnable = true, IsParallel = false };
        { Name = 'A', Id = 3, Type = 1, AxisNameType = 3, IsAxisEnable = true, IsParallel = false };
        { Name = 'B', Id = 4, Type = 1, AxisNameType = 4, IsAxisEnable = false, IsParallel = false };
        { Name = 'S', Id = 5, Type = 2, AxisNameType = -1, IsAxisEnable = true, IsParallel = false };
    };
    ServoAxis = { IsEnableServo = false, ServoIndex = -1 };
    DblAxis = { IsEnableDbl = false, Master = 1 };
    ServoSpindle = { IsServoSpindle = true, Index = { 5 } };
}
-- Rotary axis names saved by NcConfig in CNC_Append.lua win.
for id, name in pairs(CNC_User and CNC_User.RotaryAxisName or {}) do
    for i = 0, getlength(CNC.Axes) - 1 do
        if CNC.Axes[i].Id == id then CNC.Axes[i].Name = name end
    end
end
");
            // What the components page's Save reads and rewrites: the tocs, the stubs, the port map, the parameter view.
            Write(Default + "Tocs.lua", @"local tocsDir = Phoenix.G.Setting.TocsDir
local binDir = Phoenix.G.Setting.BootDir
local oemDir = #Setting.OEMConfigDir
local defaultDir = #Setting.DefaultConfigDir

Tocs = { }
Tocs.__TocFiles = {
	{""Base"", binDir};
	{""Drill"", tocsDir .. ""Drill/""};
	{""Saw"", tocsDir .. ""Saw/""};
	{""CNCPort"", tocsDir .. ""CNCPort/""};
	{""UI"", tocsDir .. ""UI/""};
	{""Last"", defaultDir .. ""Tocs/"" .. ""Last/""};
}");
            Write(Default + "Stub.ncprog", "Drill.Start = Main.Start\nSaw.Start = Main.Start\n");
            Write(Default + "Stub.target", "Drill.Target = Main.Target\n");
            File.Copy(Shipped("047_Machine/MultiTaskManageConfig.lua"), Bin + "MultiTaskManageConfig.lua");
            Write(Dir("Data", "Parameter") + "ParamView.xml", "<ParamView><Category><CategoryOne><Cate MainNo=\"Base\"><Item Path=\"#Phoenix.G.CNC.Speed\" /></Cate><Cate MainNo=\"Drill\"><Item Path=\"#Phoenix.G.Drill.Speed\" /></Cate></CategoryOne></Category></ParamView>");
            Write(Default + "IOMap.cfg", "<IO><O L=\"#G.Drill.Down\" P=\"#LD5E.OUT1\" D=\"Drill down\" /><O L=\"#G.Axis3.Enable\" P=\"#LD5E.OUT2\" /></IO>");
            foreach (var dir in new[] { Default, Oem })
                Write(dir + "Connection.cfg", "<Connection><Bus><Controller Type=\"LD5E\" /></Bus><Bus /></Connection>");
            Write(Dir("data", "NcConfig") + "ControllerType.cfg", File.ReadAllText(Shipped("055_NcConfig/data/NcConfig/ControllerType.cfg")));
            PropertyService.InitializeService(Dir("config"), Dir("data"), "NcConfig");
            AddInTree.Load(new[] { Path.Combine(output, "NcConfig.Device.addin"), Path.Combine(output, "Machine.addin") });
            ConfigManager.BaseDirectory = Bin;
            Phoenix.Reload();
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }


    [CollectionDefinition("MachineTree")]
    public class MachineTreeCollection : ICollectionFixture<ConfigTree>
    {
    }
}
