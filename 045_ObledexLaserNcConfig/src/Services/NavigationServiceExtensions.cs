/*
 * Adds GoTo overloads that resolve a navigation target from an id. The shorter overloads fill in a
 * null anchor, null arguments and stack pushing turned on, then defer to the four-argument form.
 * That form walks the children of the /NcConfig/Workbench/ConfigTree add-in tree node and takes
 * the first codon found whose Id equals the target id. It creates a new instance of the class
 * named by that codon's class attribute through the owning add-in, and passes it to the service's
 * own GoTo. A created object that isn't an INavigationTarget throws NotSupportedException, and no
 * matching codon throws EntryPointNotFoundException.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.Core;

namespace Obledex.Laser.NcConfig.Services
{
    public static class NavigationServiceExtensions
    {
        public static void GoTo(this INavigationService service, string targetId)
        {
            service.GoTo(targetId, null, null);
        }

        public static void GoTo(this INavigationService service, string targetId, string anchor)
        {
            service.GoTo(targetId, anchor, null);
        }

        public static void GoTo(this INavigationService service, string targetId, string anchor, Dictionary<string, object> args)
        {
            service.GoTo(targetId, anchor, args, true);
        }

        public static void GoTo(this INavigationService service, string targetId, string anchor, Dictionary<string, object> args, bool pushStack)
        {
            var children = AddInTree.GetTreeNode("/NcConfig/Workbench/ConfigTree", true).ChildNodes;
            foreach (var child in children)
            {
                var codons = child.Value.Codons;
                foreach (Codon codon in codons)
                {
                    if (codon.Id == targetId)
                    {
                        var classStr = codon["class"];
                        var target = codon.AddIn.CreateObject(classStr) as INavigationTarget;
                        if (target == null)
                        {
                            throw new NotSupportedException("Find target by id " + targetId + " failed. class '" + classStr + "' found but not implement 'Obledex.Laser.NcConfig.Services.INavigationService'.");
                        }

                        service.GoTo(target, anchor, args, pushStack);
                        return;
                    }
                }
            }

            throw new System.EntryPointNotFoundException("Target " + targetId + " not found.");
        }
    }
}
