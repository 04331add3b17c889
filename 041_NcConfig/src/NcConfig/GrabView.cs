using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using System.Windows.Controls;

namespace NcConfig
{
    /// <summary>
    /// Workbench tab for the gripper settings; dirty state and saving go through the shared view
    /// model.
    /// </summary>
    public class GrabView:AbstractViewContentWithoutFile
    {
        private GrabViewModel viewModel;
        public override object Control
        {
            // Each access builds a new control, but all of them share one view model, so their
            // state stays in step.
            get { return new Grab(); }
        }
        public GrabView():base()
        {
            this.SetLocalizedTitle("${res:NcConfigAddins.Grab.Set}");
            this.viewModel = GrabViewModel.Instance;
            // Relays the view model's modified flag so the workbench can mark the tab as unsaved.
            viewModel.IsModifiedChanged += delegate
            {
                this.RaiseIsDirtyChanged();
            };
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
}
