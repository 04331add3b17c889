/*
 * Menu command that brings an open PDF browser view to the front, or opens a new one when none
 * exists.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using System.Linq;

namespace DravaVik.Addin
{
    public class BrowsePdfMenuItem : AbstractCommand
    {
        public override void Run()
        {
            // ToArray iterates over a copy of the open views.
            foreach (IViewContent vc in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (vc is BrowsePdfViewContent)
                {
                    // Reuses the first PDF view found.
                    vc.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            // Title comes from a resource string.
            IViewContent view = new BrowsePdfViewContent() { TitleName = ResourceService.GetString("DravaVik.Addin.BrowsePdf") };
            SD.Workbench.ShowView(view);
        }
    }
}
