/*
 * Command that, when executed, calls DoNothing on the shared CamViewModel, creating that instance
 * if needed.
 */
using ICSharpCode.SharpDevelop;

namespace NcConfig
{
	/// <summary>
	/// Description of CamCommand.
	/// </summary>
	class CamCommand : SimpleCommand
	{
		public CamCommand()
		{
		}
		
		public override void Execute(object parameter)
		{
            CamViewModel.Instance.DoNothing();
		}
	}
}
