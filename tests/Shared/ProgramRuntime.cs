// Test support shared by the part tests (linked into a test project): the controller runtime as NcStudio.exe starts it.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;

namespace TestSupport
{
    internal static class ProgramRuntime
    {
        /// <summary>The repository, found upwards from the test's folder.</summary>
        public static string RepositoryDirectory
        {
            get
            {
                var dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "Obledex.sln")))
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                return dir;
            }
        }

        /// <summary>
        /// Starts the controller runtime as NcStudio.exe does (Create, Initialize, Launch) in an install folder of its own:
        /// Bin/Bootstrapper.cfg (and Resources) holds the shipped file's motion core and its Mods named here, as they stand there (their
        /// assemblies taken from beside the test), and DefaultConfig the shipped machine, or the machine of cncLua (a
        /// CNC.lua as a user writes one) in its place.
        /// </summary>
        public static Runtime Start(string cncLua, params string[] modNames)
        {
            var startup = Path.Combine(RepositoryDirectory, "078_Startup");
            var install = Path.Combine(Path.GetTempPath(), "install_" + Guid.NewGuid().ToString("N"));
            var config = Path.Combine(install, "DefaultConfig");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(Path.Combine(install, "ActiveConfig"));
            // the install goes with the test's domain
            EventHandler remove = (s, e) => { try { Directory.Delete(install, true); } catch (IOException) { } };
            AppDomain.CurrentDomain.DomainUnload += remove;
            AppDomain.CurrentDomain.ProcessExit += remove;
            foreach (var file in Directory.GetFiles(Path.Combine(startup, "DefaultConfig")))
                File.Copy(file, Path.Combine(config, Path.GetFileName(file)));
            if (cncLua != null)
                File.WriteAllText(Path.Combine(config, "CNC.lua"), cncLua);
            var cfg = XElement.Load(Path.Combine(startup, RuntimeSetting.FileName));
            var mods = cfg.Element("Mods").Elements("Mod").Where(m => (string)m.Attribute("Name") == "MotionControl" || modNames.Contains((string)m.Attribute("Name"))).ToList();
            foreach (var mod in mods)
                mod.SetAttributeValue("Assembly", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)mod.Attribute("Assembly")));
            cfg.Element("Mods").ReplaceNodes(mods);
            var bin = Path.Combine(install, "Bin");
            Directory.CreateDirectory(Path.Combine(bin, "Resources"));
            foreach (var file in Directory.GetFiles(Path.Combine(startup, "Resources")))
                File.Copy(file, Path.Combine(bin, "Resources", Path.GetFileName(file)));
            cfg.Save(Path.Combine(bin, RuntimeSetting.FileName));
            var runtime = Runtime.Reset(bin);
            runtime.Create();
            runtime.Initialize();
            runtime.Launch();
            return runtime;
        }
    }
}
