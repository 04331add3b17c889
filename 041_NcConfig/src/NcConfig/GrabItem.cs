/*
 * Menu command that brings an open grab view to the front if there is one, or otherwise opens a
 * new one, so it never opens a second copy.
 */
using System.Linq;
using ICSharpCode.SharpDevelop;

namespace NcConfig
{
    class GrabItem:SimpleCommand
    {
        public override void Execute(object parameter)
        {
            // Walks a copied array of the open views, stopping at the first GrabView it finds.
            foreach (var viewContent in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (viewContent is GrabView)
                {
                    viewContent.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            SD.Workbench.ShowView(new GrabView());
        }
    }
}
