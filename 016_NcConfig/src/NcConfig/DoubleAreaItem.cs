/*
 * Opens the DoubleArea settings tab without duplicating it: the command scans the workbench's open
 * views, brings an existing DoubleAreaView to the front, and otherwise creates and shows a new
 * one.
 */
using ICSharpCode.SharpDevelop;
using System.Windows;
using System.Linq;

using ICSharpCode.SharpDevelop.Workbench;
using ICSharpCode.SharpDevelop.Gui;

namespace NcConfig
{
    class DoubleAreaItem : SimpleCommand
	{
		public override void Execute(object parameter)
		{
			//遍历窗口，找是否有一个DoubleAreaView,如果有则选中此窗口，如果没有则新建
			foreach (var view in SD.Workbench.ViewContentCollection.ToArray())
			{
				var vm = view as DoubleAreaView;
				if (vm != null)
				{
					vm.WorkbenchWindow.SelectWindow();
					return;
				}
			}
			var newView = new DoubleAreaView();
			SD.Workbench.ShowView(newView);
		}
	}
}
