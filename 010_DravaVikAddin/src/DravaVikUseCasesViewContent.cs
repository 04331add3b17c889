/*
 * Workbench content with no backing file that shows the DravaVik use cases view for an optional
 * tree node. On first access to Control, the view model is built from the node and set as the
 * view's DataContext. Loading and saving do nothing, and the content reports itself as never
 * dirty, not read-only and not view-only.
 */
using DravaVik.Addin.View;
using DravaVik.Addin.ViewModel;
using ICSharpCode.SharpDevelop.Workbench;

namespace DravaVik.Addin
{
    public class DravaVikUseCasesViewContent : AbstractViewContentWithoutFile
    {
        private DravaVikUseCasesView view;
        private DravaVikUseCasesViewModel viewModel;
        /// <summary>
        /// Null when the parameterless constructor is used; it is passed unchanged to the view
        /// model.
        /// </summary>
        DravaVik.Addin.Model.TreeNode node;

        public override object Control
        {
            get
            {
                if (view == null)
                {
                    // The node is read only here, on the first request for Control, so the
                    // constructor's value is the one the view model receives.
                    viewModel = new DravaVikUseCasesViewModel(node);
                    view = new DravaVikUseCasesView();
                    view.DataContext = viewModel;
                }
                return view;
            }
        }

        public DravaVikUseCasesViewContent() : base()
        {

        }
        public DravaVikUseCasesViewContent(DravaVik.Addin.Model.TreeNode node) : base()
        {
            this.node = node;
        }

        #region IViewContent interface implementation

        public override void Load()
        {
            // do nothing
        }

        public override void Save()
        {
            // do nothing
        }

        public override bool IsDirty
        {
            get
            {
                // Constant false, consistent with Save doing nothing.
                return false;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override bool IsViewOnly
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
