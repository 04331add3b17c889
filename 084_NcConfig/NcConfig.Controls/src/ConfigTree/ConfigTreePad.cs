using System.Windows.Controls;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig.Controls.ConfigTree
{
    /// <summary>The pad that shows the configuration tree.</summary>
    public class ConfigTreePad : AbstractPadContent
    {
        TreeView treeView;

        public override object Control
        {
            get
            {
                if (treeView == null)
                {
                    treeView = new TreeView();
                    foreach (var item in ConfigTreeService.RootItems)
                        treeView.Items.Add(item);
                }
                return treeView;
            }
        }
    }
}
