/*
 * Hosts a PDF browsing view as workbench content with no backing file. On first access, Control
 * creates the view and its view model and binds them together; Load and Save do nothing.
 */
using DravaVik.Addin.View;
using DravaVik.Addin.ViewModel;
using ICSharpCode.SharpDevelop.Workbench;

namespace DravaVik.Addin
{
    public class BrowsePdfViewContent : AbstractViewContentWithoutFile
    {
        private OpenedFile file;
        private BrowsePdfView view;
        private BrowsePdfViewModel viewModel;

        public override object Control
        {
            get
            {
                // Only the first request builds the view, and every later request returns that
                // same instance.
                if (view == null)
                {
                    viewModel = new BrowsePdfViewModel();
                    view = new BrowsePdfView();
                    view.DataContext = viewModel;
                }
                return view;
            }
        }

        public BrowsePdfViewContent(OpenedFile file = null) : base()
        {
            this.file = file;
        }

        public override void Load()
        {
            // do nothing
        }

        public override void Save()
        {
            // do nothing
        }

    }
}
