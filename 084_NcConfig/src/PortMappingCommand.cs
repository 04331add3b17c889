using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;

namespace NcConfig
{
    /// <summary>Opens the port-mapping page; an open one is brought to the front.</summary>
    public class PortMappingCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var view = SD.Workbench.ViewContentCollection.OfType<PortMappingViewContent>().FirstOrDefault();
            if (view != null)
            {
                view.WorkbenchWindow.SelectWindow();
                return;
            }
            SD.Workbench.ShowView(new PortMappingViewContent());
        }
    }
}
