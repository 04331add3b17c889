/*
 * Workbench pad whose control is a driver selection view, created on first access and reused
 * afterwards.
 */
using ICSharpCode.SharpDevelop.Workbench;

namespace NcTune.IMotion
{
    public class SelectDriverPad : AbstractPadContent
    {
        SelectDriverView view;

        public override object Control
        {
            get
            {
                if (view == null)
                    view = new SelectDriverView();
                return view;
            }
        }
    }
}
