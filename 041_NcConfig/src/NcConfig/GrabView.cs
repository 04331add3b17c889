/*
 * Hosts the grab settings as a workbench document with no file behind it. It creates the Grab
 * control on demand and passes save and dirty state to the shared GrabViewModel, whose
 * IsModifiedChanged event raises the workbench's dirty-changed notice.
 */
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using System.Windows.Controls;

namespace NcConfig
{
    public class GrabView:AbstractViewContentWithoutFile
    {
        private GrabViewModel viewModel;
        private Grab control;
        public override object Control
        {
            // The control is built once on first access; its state comes from the shared view
            // model.
            get { return control ?? (control = new Grab()); }
        }
        public GrabView():base()
        {
            this.SetLocalizedTitle("${res:NcConfigAddins.Grab.Set}");
            this.viewModel = GrabViewModel.Instance;
            viewModel.IsModifiedChanged += delegate
            {
                this.RaiseIsDirtyChanged();
            };
        }
        /// <summary>
        /// Empty because there is no file to read.
        /// </summary>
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
