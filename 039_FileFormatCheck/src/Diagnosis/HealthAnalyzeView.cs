using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace Diagnosis
{
    /// <summary>The health analysis page: each check's title with its findings under it (the full text as tooltip).</summary>
    public class HealthAnalyzeViewContent : AbstractViewContentWithoutFile
    {
        object control;

        public HealthAnalyzeViewContent(List<ICheckResult> results)
        {
            Results = results;
            SetLocalizedTitle("Health analysis");
        }

        public List<ICheckResult> Results { get; private set; }

        public override object Control
        {
            get
            {
                // The tree is built on first access only, so later changes to the Results list do
                // not show.
                if (control == null)
                {
                    var tree = new TreeView();
                    foreach (var result in Results)
                    {
                        // Header example: a check with three findings reads "Title (3)".
                        var node = new TreeViewItem { Header = result.Title + " (" + result.Details.Count + ")", IsExpanded = true };
                        foreach (var item in result.Details)
                            node.Items.Add(new TreeViewItem { Header = item.ToString(), ToolTip = item.Detail });
                        tree.Items.Add(node);
                    }
                    control = tree;
                }
                return control;
            }
        }
    }

    /// <summary>Runs every scanner of the health analysis and shows the results (in place of an earlier page).</summary>
    public class HealthAnalyzeCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // ToArray takes a snapshot, because closing windows changes ViewContentCollection
            // during the loop. Earlier analysis pages close first, so only the fresh one stays
            // open.
            foreach (var view in SD.Workbench.ViewContentCollection.OfType<HealthAnalyzeViewContent>().ToArray())
                view.WorkbenchWindow.CloseWindow(true);
            SD.Workbench.ShowView(new HealthAnalyzeViewContent(HealthAnalyzeService.ScanAll()));
        }
    }
}
