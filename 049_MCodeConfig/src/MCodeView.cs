/*
 * Workbench view without a file that hosts MCodeConfigControl and defers saving and dirty state to
 * the shared MCodeViewModel instance.
 */
namespace MCodeConfig
{
    using ICSharpCode.AvalonEdit.AddIn;
    using ICSharpCode.Core.Presentation;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.SharpDevelop.Workbench;

    public class MCodeView : AbstractViewContentWithoutFile
    {
        MCodeViewModel viewModel;
        object control;
        
        public override object Control
        {
            // The control is built on first access and reused afterwards.
            get { return control ?? (control = new MCodeConfigControl()); }
        }

        public MCodeView()
        {
            this.SetLocalizedTitle("${res:NcConfigAddins.MCodeConfig.Set}");
            viewModel = MCodeViewModel.Instance;
            // Forwards model modification changes so the workbench rereads IsDirty.
            viewModel.IsModifiedChanged += (b,e)=>this.RaiseIsDirtyChanged();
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
}
