/*
 * Menu command that brings an open panel configuration view to the front, or opens a new one when
 * none is shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace PanelConfig
{
    using System.Linq;
    using ICSharpCode.SharpDevelop.Workbench;
    using ICSharpCode.Core;
    using NcConfig;
    using ICSharpCode.SharpDevelop;
    using Machine;

    public class PanelCommand : AbstractMenuCommand
    {
      
      public override void Run() 
      {

            // Loops over a copy of the view list and stops at the first PanelView it finds.
            foreach (var v in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (v is PanelView)
                {
                    v.WorkbenchWindow.SelectWindow();
                    return;
                }
            }

            SD.Workbench.ShowView(new PanelView());

      }
    }
}
