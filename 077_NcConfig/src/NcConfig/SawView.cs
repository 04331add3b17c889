/*
 * Shows the saw settings as a workbench document that has no file, backed by the shared
 * SawViewModel singleton. The view takes its dirty state from the model and delegates saving to
 * it. SawItem brings an open SawView to the front, or opens one if none exists. SawCommand only
 * calls into the singleton, which creates it on first use.
 */
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using System.Linq;

namespace NcConfig
{
    public class SawView : AbstractViewContentWithoutFile
    {
        SawViewModel viewModel;
        public SawView()
        {
            SetLocalizedTitle("${res:NcConfigAddins.Saw.Set}");
            viewModel = SawViewModel.Instance;  
            // Forwards model edits to the workbench so its dirty marker follows IsModified.
            viewModel.IsModifiedChanged += (b, c) => RaiseIsDirtyChanged();
        }

        public override object Control
        {
            get
            {
                // Each read of Control builds a new Saw control.
                return new Saw();
            }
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
            get { return viewModel.IsModified; }
        }
    }

    class SawItem : SimpleCommand
    {
        public override void Execute(object parameter)
        {
            // Loops over an array copy of the open views and stops at the first SawView.
            foreach (IViewContent vc in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (vc is SawView)
                {
                    vc.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            SD.Workbench.ShowView(new SawView());
        }
    }

    public class SawCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            SawViewModel.Instance.DoNothing();
        }
    }
}
