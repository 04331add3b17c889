/*
 * Workbench pad whose content is one PortView, created with the pad and returned on every Control
 * read.
 */
using ICSharpCode.SharpDevelop.Workbench;
using System.Windows;
using System.Windows.Controls;
namespace NcTune
{
    public class PortPad: AbstractPadContent
    {
        public override object Control
        {
            get
            {
                if (view == null)
                {
                    view = new PortView();
                }

                return view;
            }
        }

        PortView view = new PortView();
    }
}
