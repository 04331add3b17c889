/*
 * Menu command that brings an already open MCodeView to the front if there is one, and otherwise
 * opens a new one, so this command never opens a second view.
 */
namespace MCodeConfig
{
    using ICSharpCode.Core;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.SharpDevelop.Workbench;
    using System.Linq;
    using System.Windows;

    public class MCodeCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            foreach (var view in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (view is MCodeView)
                {
                    view.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            SD.Workbench.ShowView(new MCodeView());
        }
    }
}
