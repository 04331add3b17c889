/*
 * Lets the user pick a step data file, passes its path to HodographViewModel to be parsed, and
 * opens the view model's StepFilePath in notepad.exe.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Diagnosis
{
    /// <summary>
    /// HodographView.xaml 的交互逻辑
    /// </summary>
    public partial class HodographView : CustomControl
    {
        private HodographViewModel viewModel;
        public HodographView()
        {
            this.InitializeComponent();
            viewModel = new HodographViewModel();
            this.DataContext = viewModel;
        }
        private void StepData_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            // The dialog starts in the boot directory taken from the runtime settings and allows
            // only a single file to be chosen.
            fileDialog.InitialDirectory = Obledex.Phoenix.Framework.Runtime.Instance.Setting.BootDir;
            fileDialog.Multiselect = false;
            fileDialog.RestoreDirectory = false;
            fileDialog.Filter = @"位移数据文件(*.stp;)|*stp;";
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                viewModel.StepFileName = fileDialog.FileName;
                viewModel.ParseStepData(fileDialog.FileName);
            }
        }

        /// <summary>
        /// Does nothing when StepFilePath is blank or the file is absent. The path is quoted so
        /// that a name containing spaces reaches the editor as one argument.
        /// </summary>
        private void StepFile_Click(object sender, RoutedEventArgs e)
        {
            var result = this.viewModel.StepFilePath;
            if (string.IsNullOrWhiteSpace(result) || !File.Exists(result))
            {
                return;
            }
            Process.Start("notepad.exe", "\"" + result + "\"");
        }
    }
}
