using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Startup;
using ICSharpCode.SharpDevelop.Workbench;
using Xunit;
using Xunit.Abstractions;

namespace NcConfig.Tests
{
    public class AddInTreeBootTests
    {
        readonly ITestOutputHelper output;

        public AddInTreeBootTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        /// <summary>NcConfig.exe's folder as the build lays it out (055_NcConfig/bin/Debug), or NCCONFIG_PROGRAM_DIR.</summary>
        static string ProgramDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("NCCONFIG_PROGRAM_DIR");
                if (!string.IsNullOrEmpty(dir))
                    return dir;
                // CodeBase: the test runner may run a shadow copy of this assembly.
                var testDir = Path.GetDirectoryName(new Uri(typeof(AddInTreeBootTests).Assembly.CodeBase).LocalPath);
                var configuration = Path.GetFileName(testDir);
                return Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "055_NcConfig", "bin", configuration));
            }
        }

        static IEnumerable<Codon> AllCodons(AddInTreeNode node)
        {
            return node.Codons.Concat(node.ChildNodes.Values.SelectMany(AllCodons));
        }

        static bool IsWpfLoadFailure(Exception ex)
        {
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (e.Message.Contains("PresentationFramework") || e.Message.Contains("PresentationCore") || e.Message.Contains("WindowsBase") || e.Message.Contains("System.Xaml"))
                    return true;
            }
            return false;
        }

        static bool ReferencesWpf(Type type)
        {
            return type.Assembly.GetReferencedAssemblies().Any(a => a.Name == "PresentationFramework" || a.Name == "PresentationCore");
        }

        [Fact]
        public void BootLoadsTheLaidOutAddInsAndCreatesTheirCommandsAndViewContents()
        {
            Assert.True(File.Exists(Path.Combine(ProgramDirectory, "NcConfig.exe")), "NcConfig.exe not built in " + ProgramDirectory);

            var files = SDBootstrapper.LoadAddInTree(ProgramDirectory);
            Assert.NotEmpty(files);

            int created = 0, wpfOnly = 0;
            foreach (var codon in AllCodons(AddInTree.GetTreeNode("/")).Where(c => !string.IsNullOrEmpty(c["class"])))
            {
                Type type;
                try
                {
                    type = codon.AddIn.FindType(codon["class"]);
                }
                catch (Exception ex) when (IsWpfLoadFailure(ex))
                {
                    wpfOnly++;
                    output.WriteLine("WPF (not loadable here): " + codon);
                    continue;
                }
                Assert.True(type != null, "class not found: " + codon);
                bool isCommandOrView;
                try
                {
                    isCommandOrView = typeof(ICommand).IsAssignableFrom(type) || typeof(IViewContent).IsAssignableFrom(type);
                }
                catch (Exception ex) when (IsWpfLoadFailure(ex) || (ex is TypeLoadException && ReferencesWpf(type)))
                {
                    // A field typed as one of the part's WPF views fails the type load.
                    wpfOnly++;
                    output.WriteLine("WPF (not loadable here): " + codon);
                    continue;
                }
                if (!isCommandOrView)
                    continue;
                object item;
                try
                {
                    item = codon.AddIn.CreateObject(codon["class"]);
                }
                catch (Exception ex) when (IsWpfLoadFailure(ex))
                {
                    // A constructor that builds a view model naming WPF types (Machine's RunSimulatorCommand).
                    wpfOnly++;
                    output.WriteLine("WPF (not creatable here): " + codon);
                    continue;
                }
                Assert.IsAssignableFrom(type, item);
                created++;
                output.WriteLine("created " + type.FullName + " from " + Path.GetFileName(codon.AddIn.FileName));
            }
            output.WriteLine(files.Count + " .addin file(s), " + created + " command(s)/view content(s) created, " + wpfOnly + " WPF-only class(es)");
            Assert.True(created > 0, "no command or view content in the laid-out .addin files");
        }
    }
}
