/*
 * Menu command whose Run reads GrabViewModel.Instance, which creates the shared view model on
 * first access.
 */
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core;

namespace NcConfig
{
    public class GrabCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            GrabViewModel.Instance.DoNothing();
        }
    }
}
