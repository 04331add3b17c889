// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): SDBootstrapper, the start of the workbench program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop.Workbench;

namespace ICSharpCode.SharpDevelop.Startup
{
    /// <summary>
    /// Boot(args): reads the .addin files of the AddIns folder beside the program into the add-in
    /// tree, sets up resources and properties, runs the /Workspace/Autostart commands, adds the pads
    /// of /SharpDevelop/Workbench/Pads and shows the WPF workbench window (menu /NcConfig/MainMenu).
    /// </summary>
    public static class SDBootstrapper
    {
        public const string AddInsFolderName = "AddIns";
        public const string AutostartPath = "/Workspace/Autostart";
        public const string PadsPath = "/SharpDevelop/Workbench/Pads";
        public const string MainMenuPath = "/NcConfig/MainMenu";

        /// <summary>The folder of the program that boots the workbench (the entry program: NcConfig.exe, NcTune.exe).</summary>
        public static string ProgramDirectory
        {
            get { return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location); }
        }

        public static void Boot(string[] args)
        {
            LoadAddInTree(ProgramDirectory);
            RunAutostart();
            ((Workbench.Workbench)SD.Workbench).LoadPads(PadsPath);
            WorkbenchWindow.Run(args);
        }

        /// <summary>
        /// Sets the host up as Boot does for a program in programDirectory: properties in
        /// &lt;ConfigDirectory&gt;, data in &lt;programDirectory&gt;/data, strings from
        /// &lt;programDirectory&gt;/Resources, images from &lt;programDirectory&gt;/Resources/Bitmaps, and the
        /// add-in tree from every *.addin under &lt;programDirectory&gt;/AddIns (assemblies beside the
        /// .addin, else in programDirectory). Returns the .addin files read.
        /// </summary>
        public static List<string> LoadAddInTree(string programDirectory)
        {
            programDirectory = Path.GetFullPath(programDirectory);
            PropertyService.InitializeService(PropertyService.ConfigDirectory, Path.Combine(programDirectory, "data"), "NcConfigProperties");
            LoggingService.Info("Booting from " + programDirectory);
            var resources = Path.Combine(programDirectory, "Resources");
            Core.ResourceService.AddResourceDirectory(resources);
            AddImageDirectory(Path.Combine(resources, "Bitmaps"));
            WorkbenchDoozers.Register();
            if (!AddInTree.AssemblyDirectories.Contains(programDirectory))
                AddInTree.AssemblyDirectories.Add(programDirectory);
            var files = AddInTree.FindAddInFiles(Path.Combine(programDirectory, AddInsFolderName));
            AddInTree.Load(files);
            LoggingService.Info("Loaded " + files.Count + " add-in file(s): " + string.Join(", ", files.Select(Path.GetFileName)));
            return files;
        }

        static void AddImageDirectory(string directory)
        {
            PresentationResourceService.AddImageDirectory(directory);
        }

        /// <summary>Runs the commands at /Workspace/Autostart (ICommand or AbstractCommand).</summary>
        public static void RunAutostart()
        {
            foreach (var command in AddInTree.BuildItems<object>(AutostartPath, null, false))
            {
                try
                {
                    var wpfCommand = command as ICommand;
                    if (wpfCommand != null)
                    {
                        if (wpfCommand.CanExecute(null))
                            wpfCommand.Execute(null);
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error("Autostart command " + command + " failed", ex);
                }
            }
        }
    }
}
