/*
 * Menu command that finds the port pad in the workbench and brings it to the front if present.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcTune
{
    public class PortMenuItem: AbstractMenuCommand
    {
        public override void Run()
        {
            var pd= SD.Workbench.GetPad(typeof(PortPad));
            if (pd != null)
            {
                pd.BringPadToFront();
            }
        }
    }
}
