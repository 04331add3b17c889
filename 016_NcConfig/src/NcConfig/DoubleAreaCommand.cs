using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using NcConfig.Controls;

namespace NcConfig
{
	/// <summary>
	/// Implements the DoubleArea main menu item
	/// </summary>
	public class DoubleAreaCommand : AbstractMenuCommand
	{
		public override void Run()
		{
            // Touching Instance builds the singleton, which loads the pin mappings and the enabled
            // state on first use.
            DoubleAreaViewModel.Instance.DoNothing();
		}
	}
}
