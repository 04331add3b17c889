/*
 * Backs a PDF viewer pane: it points a WebView2 source at an opened PDF and, for nodes with a
 * nonzero ID, shows a download button that copies the files of the PDF's folder to a folder the
 * user picks. The constructor records the PDF's directory in caseFileDir and keeps the node.
 * DownloadFiles later passes that directory through a DownloadFileInfo to CopyFiles, which reads
 * Node for the subfolder name.
 */
using DravaVik.Addin.Base;
using DravaVik.Addin.Model;
using ICSharpCode.SharpDevelop.Workbench;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Windows;
using System.Windows.Input;
using Obledex.Laser.NcConfig;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using Path = System.IO.Path;

namespace DravaVik.Addin.ViewModel
{
    public class BrowsePdfViewModel : NotifyModel
    {
        /// <summary>
        /// Directory of the displayed PDF and the source of every download. It stays null when no
        /// file was given, and CopyFiles then returns at once because Directory.Exists is false for
        /// null.
        /// </summary>
        private string caseFileDir;

        public TreeNode Node { get; set; }

        private string downloadBtnName;
        public string DownloadBtnName
        {
            get { return downloadBtnName; }
            set { SetProperty(ref downloadBtnName, value, nameof(DownloadBtnName)); }
        }

        private Visibility isShowDownload = Visibility.Collapsed;
        public Visibility IsShowDownload
        {
            get { return isShowDownload; }
            set { SetProperty(ref isShowDownload, value, nameof(IsShowDownload)); }
        }

        private Uri webViewSource;
        public Uri WebViewSource
        {
            get { return webViewSource; }
            set { SetProperty(ref webViewSource, value, nameof(WebViewSource)); }
        }

        public ICommand DownloadCommand { get; set; }

        public BrowsePdfViewModel()
        {
            // CanDownloadFiles always returns true, so the command is enabled whenever the button
            // is shown.
            DownloadCommand = new CommandBase { DoExecute = DownloadFiles, DoCanExecute = CanDownloadFiles };
        }

        public BrowsePdfViewModel(TreeNode node, OpenedFile file) : this()
        {
            //pdf
            if (file == null || string.IsNullOrWhiteSpace(file.FileName))
            {
                // Without a file name nothing is set: there is no PDF source, and the download
                // button stays collapsed.
                return;
            }
            var filePath = file.FileName;
            caseFileDir = Path.GetDirectoryName(filePath);
            WebViewSource = new Uri(filePath);

            // The PDF is already shown at this point; a missing node or a NodeID of 0 only keeps
            // the download button hidden.
            if (node == null)
            {
                return;
            }
            Node = node;
            //案例
            var nodeId = node.NodeID;
            if (nodeId == 0)
            {
                return;
            }
            IsShowDownload = Visibility.Visible;
            // Only the exact, case-sensitive name API_Document.pdf gets the API-document label;
            // any other PDF gets the case-files label.
            DownloadBtnName = Path.GetFileName(filePath).Equals("API_Document.pdf") ? Localizer.LS("DravaVik.Addin.ApiDocumentDownload", "API文档下载") : Localizer.LS("DravaVik.Addin.CaseFilesDownload", "案例文件下载");
        }

        private bool CanDownloadFiles(object arg)
        {
            return true;
        }

        private void DownloadFiles(object obj)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "请选择保存的位置";
            dialog.RootFolder = Environment.SpecialFolder.Desktop;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var fileInfo = new DownloadFileInfo { RequestUriString = caseFileDir, SaveFileUriString = dialog.SelectedPath };
                CopyFiles(fileInfo);
            }
        }

        private void CopyFiles(DownloadFileInfo fileInfo)
        {
            if (!Directory.Exists(fileInfo.RequestUriString))
            { return; }
            var anySkipped = false;
            // Name of the subfolder that receives the case files. When TryGetLsNodeName fails, its
            // out value is followed by a space and the node ID, for example "X 3".
            var lsName = FileHelper.TryGetLsNodeName(fileInfo.RequestUriString, out string nodeName) ? nodeName : $"{nodeName} {Node?.NodeID}";
            // Only files lying directly in the folder are copied; subfolders are not walked.
            foreach (var item in Directory.GetFiles(fileInfo.RequestUriString))
            {
                var itemFileName = Path.GetFileName(item);

                // API_Document.pdf lands straight in the chosen folder, while every other file
                // goes into the lsName subfolder, so README.pdf becomes chosen\lsName\README.pdf.
                var savePath = itemFileName.Equals("API_Document.pdf") ? fileInfo.SaveFileUriString : Path.Combine(fileInfo.SaveFileUriString, lsName);
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }

                var saveFileName = Path.Combine(savePath, itemFileName);
                // Existing targets are never overwritten; they are flagged instead, so the user is
                // told once after the loop rather than once per file.
                if (!File.Exists(saveFileName))
                {
                    File.Copy(item, saveFileName);
                }
                else
                {
                    anySkipped = true;
                }
            }

            if (anySkipped)
            {
                System.Windows.MessageBox.Show(Localizer.LS("DravaVik.Addin.ExistCopyFiles", "下载文件已存在，可删除后重新下载"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
