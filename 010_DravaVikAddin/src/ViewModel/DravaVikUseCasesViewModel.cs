/*
 * Turns a tree node into its PDF view. InitContent, called from the constructor, opens the node's
 * TargetView through SharpDevelop's file service and pairs a new BrowsePdfView with a
 * BrowsePdfViewModel.
 */
using DravaVik.Addin.Model;
using DravaVik.Addin.View;
using ICSharpCode.SharpDevelop.Workbench;
using System.CodeDom;
using System.IO;
using System.Runtime.CompilerServices;
using Obledex.Laser.NcConfig;
using Obledex.Laser.NcConfig.Services;

namespace DravaVik.Addin.ViewModel
{
    public class DravaVikUseCasesViewModel : NotifyModel
    {
        TreeNode node;
        private BrowsePdfView browsePdfView;
        public BrowsePdfView BrowsePdfView
        {
            get { return browsePdfView; }
            set { SetProperty(ref browsePdfView, value, nameof(BrowsePdfView)); }
        }

        public DravaVikUseCasesViewModel(TreeNode node)
        {
            this.node = node;
            InitContent();
        }

        void InitContent()
        {
            // An empty or missing TargetView leaves BrowsePdfView null, so the pane shows nothing.
            // The node itself must not be null, since its TargetView is read first.
            if (string.IsNullOrEmpty(node.TargetView))
            { return; }
            if (!File.Exists(node.TargetView))
            { return; }
            var file = ICSharpCode.SharpDevelop.SD.FileService.GetOrCreateOpenedFile(node.TargetView);
            var browsePdfModel = new BrowsePdfViewModel(node, file);
            BrowsePdfView = new BrowsePdfView() { DataContext = browsePdfModel };
        }
    }
}
