/*
 * Opens the servo-spindle page in the workbench, or brings an already open one to the front.
 */
using System.Linq;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig
{
    public class ServoSpindleItem : SimpleCommand
    {
        public ServoSpindleItem()
        {
        }

        public override void Execute(object parameter)
        {
            // The loop runs over an array copy of the open views. The first
            // ServoSpindleViewContent found is selected, and the method stops before a new view is
            // created.
            foreach (IViewContent content in SD.Workbench.ViewContentCollection.ToArray()) {
                if (content is ServoSpindleViewContent) {
                    content.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            
            SD.Workbench.ShowView(new ServoSpindleViewContent());
        }
    }
}
