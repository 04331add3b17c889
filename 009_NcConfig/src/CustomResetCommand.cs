/*
 * Menu command whose run only touches the reset view-model singleton, creating it on first use.
 */
using ICSharpCode.Core;

namespace NcConfig
{
    public class CustomResetCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            CustomResetViewModel.Instance.DoNothing();
        }
    }
}
