/*
 * Defines two workbench views over the shared MachineComponentsViewModel singleton, each with a
 * different WPF control, plus menu commands that open them. Dirty state and saving go straight to
 * the view model, whose IsModifiedChanged event is forwarded so the workbench refreshes its dirty
 * marker. Because both views share one view model, saving from either one saves the same data. The
 * open commands bring an already open view of their type to the front instead of creating a second
 * one. The auto commands bind the MachinePart config tree item to one of the two open commands.
 */
using ICSharpCode.Core;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using NcConfig.Controls.ConfigTree;

namespace Machine
{
	public class MachineComponentsView : AbstractViewContentWithoutFile
	{
		MachineComponentsViewModel viewModel;
		object control;
		
		public override object Control {
			get {
				// The control is created on first access and reused afterwards.
				return this.control ?? (this.control = new MacnineComponents());
			}
		}
		
		public MachineComponentsView()
		{
			this.SetLocalizedTitle("${res:NcConfigAddins.Machine.Set}");
			viewModel = MachineComponentsViewModel.Instance;
			viewModel.IsModifiedChanged += (obj, e) => this.RaiseIsDirtyChanged();
		}
		
		public override void Load()
		{
		}
		
		public override void Save()
		{
			viewModel.Save ();
		}
		
		public override bool IsDirty {
			get {
				return this.viewModel.IsModified;
			}
		}
	}
	
	public class MachineComponentsCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			// ToArray takes a snapshot of the open views before they are searched.
			foreach (IViewContent window in SD.Workbench.ViewContentCollection.ToArray()) {
				var viewContent = window as MachineComponentsView;
				if (viewContent != null) {
					viewContent.WorkbenchWindow.SelectWindow();
					return;
				}
			}
			SD.Workbench.ShowView(new MachineComponentsView());
		}
	}
	
	public class MachineComponentsContent : AbstractViewContentWithoutFile
	{
		MachineComponentsViewModel viewModel;
		object control;
		
		public override object Control {
			get {
				return this.control ?? (this.control = new MacnineComponents_New());
			}
		}
		
		public MachineComponentsContent()
		{
			this.SetLocalizedTitle("${res:NcConfigAddins.Machine.Set}");
			viewModel = MachineComponentsViewModel.Instance;
			viewModel.IsModifiedChanged += (obj, e) => this.RaiseIsDirtyChanged();
		}
		
		public override void Load()
		{
		}
		
		public override void Save()
		{
			viewModel.Save ();
		}
		
		public override bool IsDirty {
			get {
				return this.viewModel.IsModified;
			}
		}
	}
	
	public class MachineComponentsViewCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			foreach (IViewContent window in SD.Workbench.ViewContentCollection.ToArray()) {
				var viewContent = window as MachineComponentsContent;
				if (viewContent != null) {
					viewContent.WorkbenchWindow.SelectWindow();
					return;
				}
			}
			SD.Workbench.ShowView(new MachineComponentsContent());
		}
	}
	
	public class MachineComponentsAutoCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			// Assigning Command makes the tree item open the first kind of view; the class below
			// does the same for the second kind.
			var item = ConfigTreeService.FindTreeItem("MachinePart");
			item.Command = new MachineComponentsCommand ();
		}
	}
	
	public class MachineComponentsViewAutoCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			var item = ConfigTreeService.FindTreeItem("MachinePart");
			item.Command = new MachineComponentsViewCommand ();
		}
	}
}
