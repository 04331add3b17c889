/*
 * Opens the custom reset editor tab. If such a tab is already open, it brings that tab forward
 * instead of creating a second one.
 */
using System.Linq;
using ICSharpCode.SharpDevelop;

namespace NcConfig
{
    class CustomResetItem : SimpleCommand
    {

        public override void Execute(object parameter)
        {
            // ToArray takes a snapshot, so the loop does not depend on later changes to the
            // collection.
            foreach (var view in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (view is CustomResetView)
                {
                    view.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            SD.Workbench.ShowView(new CustomResetView());
        }
    }
}
