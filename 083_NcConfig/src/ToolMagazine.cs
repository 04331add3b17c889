/*
 * Shows a tool magazine editor as a SharpDevelop workbench view without a file. Every control and
 * view uses the single ToolMagazineViewModel.Instance, so all of them share one model whose
 * IsModified flag drives the dirty state and whose Save is called on save.
 */
using NcConfig.Controls;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using System.Linq;
using System.Windows.Controls;

namespace NcConfig
{
  public partial class ToolMagazine : UserControl
  {
    public ToolMagazine()
    {
      DataContext = ToolMagazineViewModel.Instance;
      InitializeComponent();
    }
  }

  public class ToolMagazineView : AbstractViewContentWithoutFile
  {
    private ToolMagazineViewModel viewModel;
    public override object Control
    {
      // A new control is built on each read, but each one binds to the same shared model.
      get { return new ToolMagazine();  }
    }
    public ToolMagazineView()
    {
      this.SetLocalizedTitle("${res:NcConfigAddins.ToolMagazine.Set}");
      viewModel = ToolMagazineViewModel.Instance;
      // Forwarding this event makes the workbench read IsDirty again.
      viewModel.IsModifiedChanged += (e, p) => RaiseIsDirtyChanged();
    }

    public override void Load()
		{
		}

		public override void Save()
		{
			viewModel.Save();
		}

		public override bool IsDirty
		{
			get
			{
				return viewModel.IsModified;
			}
		}
  }

  internal class ToolMagazineItem : SimpleCommand
  {
    public override void Execute(object parameter)
    {
      // The loop runs over a copied array, so it brings an open view to the front rather than
      // opening a second one.
      foreach (var viewContent in SD.Workbench.ViewContentCollection.ToArray())
      {
        if (viewContent is ToolMagazineView )
        {
          viewContent.WorkbenchWindow.SelectWindow();
          return;
        }
      }
      SD.Workbench.ShowView(new ToolMagazineView());
    }
  }

  public class ToolMagazineCommand : ICSharpCode.Core.AbstractMenuCommand
  {
    public override void Run() 
		{
			var pvm = ToolMagazineViewModel.Instance;
			pvm.DoNothing();
		}
	}
}
