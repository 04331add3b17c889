/*
 * Workbench tab for the custom reset editor, with no backing file. Its title, save action and
 * dirty state all come from the CustomResetViewModel singleton, and the view model's
 * IsModifiedChanged event is relayed as the tab's dirty-changed notification.
 */
using NcConfig.Controls;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig
{
    public class CustomResetView : AbstractViewContentWithoutFile
    {
        private CustomResetViewModel viewModel;

        public override object Control
        {
            get
            {
                // Each read builds a new control, but every copy binds to the same singleton view
                // model.
                return new CustomReset();
            }
        }

        public CustomResetView()
        {
            this.SetLocalizedTitle("${res:NcConfigAddins.CustomReset.Set}");

            this.viewModel = CustomResetViewModel.Instance;
            // Without this relay, the workbench would not learn that IsDirty changed after an edit
            // or a save.
            this.viewModel.IsModifiedChanged += (e, x) =>
            {
                RaiseIsDirtyChanged();
            };
        }

        public override void Load()
        {
        }

        public override void Save()
        {
            this.viewModel.Save();
        }

        public override bool IsDirty
        {
            get
            {
                return this.viewModel.IsModified;
            }
        }
    }
}
