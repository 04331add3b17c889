using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.Core;

namespace NcConfig.Controls.ConfigTree
{
    /// <summary>
    /// The configuration tree: its top nodes are the codons at /NcConfig/Workbench/ConfigTree (their
    /// children at /NcConfig/Workbench/ConfigTree/&lt;id&gt;); parts add nodes at run time (AddTreeItem) and
    /// find them by id (FindTreeItem).
    /// </summary>
    public static class ConfigTreeService
    {
        public const string TreePath = "/NcConfig/Workbench/ConfigTree";

        static readonly Dictionary<string, ConfigTreeItem> items = new Dictionary<string, ConfigTreeItem>();
        static List<ConfigTreeItem> rootItems;

        /// <summary>The top nodes, built from the add-in tree on first use.</summary>
        public static IReadOnlyList<ConfigTreeItem> RootItems
        {
            get
            {
                if (rootItems == null)
                {
                    rootItems = new List<ConfigTreeItem>();
                    var node = AddInTree.GetTreeNode(TreePath, false);
                    if (node != null)
                        rootItems.AddRange(Build(node));
                }
                return rootItems;
            }
        }

        static IEnumerable<ConfigTreeItem> Build(AddInTreeNode node)
        {
            var result = new List<ConfigTreeItem>();
            foreach (var codon in node.Codons)
            {
                if (!codon.ConditionsHold(null))
                    continue;
                var item = Register(codon);
                AddInTreeNode sub;
                if (!string.IsNullOrEmpty(codon.Id) && node.ChildNodes.TryGetValue(codon.Id, out sub))
                {
                    foreach (var child in Build(sub))
                        item.Items.Add(child);
                }
                result.Add(item);
            }
            return result;
        }

        static ConfigTreeItem Register(Codon codon)
        {
            var item = new ConfigTreeItem(codon);
            if (!string.IsNullOrEmpty(codon.Id))
                items[codon.Id] = item;
            return item;
        }

        /// <summary>The node with this id, or null.</summary>
        public static ConfigTreeItem FindTreeItem(string id)
        {
            if (rootItems == null)
            {
                var unused = RootItems;
            }
            ConfigTreeItem item;
            items.TryGetValue(id, out item);
            return item;
        }

        /// <summary>Adds a node made from the codon under the node <paramref name="parentId"/> (replacing a node of the same id).</summary>
        public static ConfigTreeItem AddTreeItem(string parentId, Codon codon)
        {
            var parent = FindTreeItem(parentId);
            if (parent == null)
                throw new ArgumentException("No config tree item '" + parentId + "'.", nameof(parentId));
            var old = string.IsNullOrEmpty(codon.Id) ? null : FindTreeItem(codon.Id);
            var item = Register(codon);
            if (old != null && old.Parent == parent)
                parent.Items[parent.Items.IndexOf(old)] = item;
            else
                parent.Items.Add(item);
            return item;
        }
    }
}
