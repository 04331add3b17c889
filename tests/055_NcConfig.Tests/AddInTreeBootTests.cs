using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Workbench;
using Xunit;

namespace NcConfig.Tests
{
    public class AddInTreeBootTests
    {
        /// <summary>
        /// Depth first: a node's own codons come before those of its children, recursively.
        /// </summary>
        static IEnumerable<Codon> AllCodons(AddInTreeNode node)
        {
            return node.Codons.Concat(node.ChildNodes.Values.SelectMany(AllCodons));
        }

        /// <summary>NcConfig.exe started on a copy of its laid-out install: every class its add-in tree names is found, and each command and view content is made.</summary>
        [Fact]
        public void BootLoadsTheLaidOutAddInsAndCreatesTheirCommandsAndViewContents()
        {
            ShippedInstall.Run(ShippedInstall.Copy(), CreateEveryCommandAndViewContent);
        }

        static void CreateEveryCommandAndViewContent()
        {
            var files = AddInTree.AddIns.Select(a => a.FileName).ToList();
            Assert.NotEmpty(files);

            int created = 0;
            // Only codons that name a class are checked.
            foreach (var codon in AllCodons(AddInTree.GetTreeNode("/")).Where(c => !string.IsNullOrEmpty(c["class"])))
            {
                var type = codon.AddIn.FindType(codon["class"]);
                Assert.True(type != null, "class not found: " + codon);
                // Other classes are only looked up, not created.
                if (!typeof(ICommand).IsAssignableFrom(type) && !typeof(IViewContent).IsAssignableFrom(type))
                    continue;
                Assert.IsAssignableFrom(type, codon.AddIn.CreateObject(codon["class"]));
                created++;
                Console.WriteLine("created " + type.FullName + " from " + Path.GetFileName(codon.AddIn.FileName));
            }
            Console.WriteLine(files.Count + " .addin file(s), " + created + " command(s)/view content(s) created");
            // Without this, add-ins holding no command or view content would pass with nothing
            // created.
            Assert.True(created > 0, "no command or view content in the laid-out .addin files");
        }
    }
}
