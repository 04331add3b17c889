/*
 * Builds the use-case tree and opens a node's PDF in a workbench view when that node is
 * double-clicked. InitTree runs in the constructor and fills the root's children from the Example
 * folder under the install directory. The double-click handler wraps a leaf node in a
 * DravaVikUseCasesViewContent, and ShowViewContent either focuses an open view with the same title
 * or shows the new one.
 */
using DravaVik.Addin.Command;
using DravaVik.Addin.Model;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using Obledex.Laser.NcConfig;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin.ViewModel
{
    public class DravaVikUseCasesTreeViewModel : ConfigViewModel
    {
        private IFileService fileService;

        /// <summary>
        /// Created at declaration so that InitTree can add children to it from the constructor.
        /// </summary>
        private TreeNode treeNode = new TreeNode();

        public TreeNode TreeNode
        {
            get { return treeNode; }
            set { SetProperty(ref treeNode, value, nameof(TreeNode)); }
        }

        private int selectedTreeNode;

        public DelegateCommand SelectedItemChangedCommand { get; }

        public DelegateCommand MouseDoubleClickCommand { get; }

        public DravaVikUseCasesTreeViewModel()
        {
            InitTree();
            SelectedItemChangedCommand = new DelegateCommand(SelectedItemChangedCommandHandler);
            MouseDoubleClickCommand = new DelegateCommand(MouseDoubleClickCommandHandler);
            fileService = LaserNc.GetService<IFileService>();
        }

        /// <summary>
        /// Nothing is loaded or saved here, because the tree is rebuilt from disk in the
        /// constructor.
        /// </summary>
        protected override void LoadOverride()
        {
        }

        protected override void SaveOverride()
        {
        }

        void InitTree()
        {
            string exampleFolder = NcConfig.Phoenix.Instance.InstallDir + "\\NcConfig\\AddIns\\DravaVik\\Example";
            // Creating the folder keeps Directory.GetDirectories below from throwing when no
            // examples exist yet.
            if (!Directory.Exists(exampleFolder))
                Directory.CreateDirectory(exampleFolder);
            TreeNode.ChildNodes.Add(
                new TreeNode
                {
                    ParentID = 0,
                    NodeID = 1,
                    NodeName = base.LS("DravaVik.API_Document", "API 文档"),
                    ParentName = "",
                    TargetView = Path.Combine(exampleFolder, "API_Document.pdf"),
                });
            string[] cFolder = Directory.GetDirectories(exampleFolder);
            // Starts at 1 from the API document node, and each example folder takes the next ID.
            // ~temp is skipped before the increment, so folders A, ~temp and B get IDs 2 and 3.
            int max = TreeNode.ChildNodes.Max(x => x.NodeID);
            foreach (string item in cFolder)
            {
                var dif = new DirectoryInfo(item);
                if (dif.Name.Equals("~temp"))
                { continue; }
                max += 1;
                // A folder without README.pdf still gets a node; the use-case view's File.Exists
                // check then leaves that node's pane empty.
                TreeNode childNodes = new TreeNode()
                {
                    NodeID = max,
                    NodeName =  FileHelper.TryGetLsNodeName( item,out string nodeName)? nodeName: $"{nodeName} {max}",
                    TargetView = Path.Combine(item, "README.pdf"),
                };
                TreeNode.ChildNodes.Add(childNodes);
            }

        }

        private void SelectedItemChangedCommandHandler(object sender, DelegateCommandEventArgs e)
        {
            var value = e.Parameter as TreeNode;
            if (value == null)
            { return; }
            selectedTreeNode = value.NodeID;
        }

        private void MouseDoubleClickCommandHandler(object sender, DelegateCommandEventArgs e)
        {
            var value = e.Parameter as TreeNode;
            if (value == null)
            { return; }
            selectedTreeNode = value.NodeID;
            // Nodes that have children are only selected, not opened.
            if (value.ChildNodes != null && value.ChildNodes.Count != 0)
            {
                return;
            }

            // The title is ParentName-NodeName, or just NodeName when ParentName is blank.
            // ShowViewContent matches open views by this title.
            ShowViewContent(new DravaVikUseCasesViewContent(value) { TitleName = string.IsNullOrWhiteSpace(value.ParentName)? value.NodeName:value.ParentName + "-" + value.NodeName });

        }

        static void ShowViewContent<TViewContent>(TViewContent tViewContent) where TViewContent : AbstractViewContent
        {
            // Iterates over a copy of the view collection; an open view of the same type and title
            // is brought to the front instead of opening a duplicate.
            foreach (var view in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (view is TViewContent && view.TitleName.Equals(tViewContent.TitleName))
                {
                    view.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            SD.Workbench.ShowView(tViewContent);
        }
    }
}
