/*
 * Drives a data-capture panel. A toggle button starts and stops collection by writing flags
 * through Phoenix.SetObject under the CNC.Prefix_Sharp key space. On stop, it names a timestamped
 * .dm file in the view model's DiagnosisDirPath and has the view model parse that file. Other
 * buttons load a chosen .dm or .stp file, open the chosen files in Notepad, or show a statistics
 * dialog owned by the host window. isStart is the state shared by the toggle and the
 * window-closing handler, which requests a final save if the window closes during a capture.
 * Marker layout passes, checkbox changes and threshold edits all reapply the CircleMarkerGraph Y
 * transforms.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Controls;

namespace Diagnosis
{
    public partial class DataHungryView : CustomControl
    {
        /// <summary>
        /// Created once in the constructor and set as the DataContext, so the bindings and this
        /// code-behind work on the same instance.
        /// </summary>
        private DataHungryViewModel viewModel;

        /// <summary>
        /// True while a capture is running; flipped by Collect_Click and read by WindowsClosing.
        /// </summary>
        private bool isStart;

        /// <summary>
        /// Host window, found on the first load; kept so its Closing handler can be detached on
        /// unload and so the statistics dialog has an owner.
        /// </summary>
        private Window window;

        public DataHungryView()
        {
            InitializeComponent();
            Loaded += DataHungryView_Loaded;
            Unloaded += DataHungryView_Unloaded;

            viewModel = new DataHungryViewModel();
            DataContext = viewModel;
        }

        /// <summary>
        /// Detaches the window Closing handler, the marker LayoutUpdated handler and both lifetime
        /// handlers, so the view keeps no subscriptions after it leaves the tree.
        /// </summary>
        private void DataHungryView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (window != null)
            {
                window.Closing -= WindowsClosing;
            }
            Unloaded -= DataHungryView_Unloaded;
            Loaded -= DataHungryView_Loaded;
            this.markers.LayoutUpdated -= Markers_LayoutUpdated;
        }

        private void DataHungryView_Loaded(object sender, RoutedEventArgs e)
        {
            this.markers.LayoutUpdated += Markers_LayoutUpdated;

            // The window is looked up only once; later loads reuse it, so Closing is subscribed a
            // single time.
            if (window == null)
            {
                // Requires the control to be hosted inside a Window, since the result is
                // dereferenced straight away.
                window = this.FindVisualAncestor<Window>();
                window.Closing += WindowsClosing;
            }
        }

        /// <summary>
        /// 监听关闭窗体保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowsClosing(object sender, CancelEventArgs e)
        {
            // Nothing to save unless a capture is running.
            if (!isStart) return;

            // The file name is Diagnostics_ plus a fourteen-digit local timestamp from year down
            // to second, then .dm, placed in DiagnosisDirPath.
            string fileName = System.IO.Path.Combine(viewModel.DiagnosisDirPath, "Diagnostics_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".dm");
            // The file name is written first, then the stop flag; unlike Collect_Click, the file
            // is not parsed here because the window is closing.
            Phoenix.SetObject(CNC.Prefix_Sharp + "Mcc.DiagnosticFileName", fileName);
            Phoenix.SetObject(CNC.Prefix_Sharp + "Mcc.StopDiagnostic", true);
        }

        /// <summary>
        /// 更新数据约束
        /// </summary>
        private void UpdateDataTransform()
        {
            // Visits every CircleMarkerGraph descendant; each one's DataContext must be a
            // DataEntity, because a failed as-cast gives null and the property read then throws.
            foreach (var marker in this.FindVisualChildren<CircleMarkerGraph>())
            {
                marker.YDataTransform = (marker.DataContext as DataEntity).MaxThresholdTransform;
            }
        }

        private void CheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            UpdateDataTransform();
        }

        /// <summary>
        /// 开始采集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Collect_Click(object sender, RoutedEventArgs e)
        {
            // Flipped first, so isStart now holds the new state: false means the user has just
            // stopped a running capture.
            isStart = !isStart;

            try
            {
                if (!isStart)
                {
                    // The button shows the next action, so after a stop it offers start again.
                    collectButton.Content = "开始";

                    string fileName = System.IO.Path.Combine(viewModel.DiagnosisDirPath, "Diagnostics_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".dm");
                    Phoenix.SetObject(CNC.Prefix_Sharp + "Mcc.DiagnosticFileName", fileName);
                    Phoenix.SetObject(CNC.Prefix_Sharp + "Mcc.StopDiagnostic", true);
                    // Parsing follows the stop request and uses the same file name that was just
                    // sent.
                    viewModel.ParseFifoData(fileName);
                }
                else
                {
                    collectButton.Content = "停止";
                    // Starting raises the start flag, then clears the view model's FIFO state for
                    // the new run.
                    Phoenix.SetObject(CNC.Prefix_Sharp + "Mcc.StartDiagnostic", true);
                    viewModel.FiFoReset();
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only logged; isStart stays flipped and the button text may already
                // have changed.
                Log.Warning(ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// 分析采集的FiFo数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FiFoData_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens in the diagnostics directory and accepts a single .dm file.
            var dialog = new System.Windows.Forms.OpenFileDialog()
            {
                InitialDirectory = viewModel.DiagnosisDirPath,
                Multiselect = false,
                RestoreDirectory = false,
                Filter = "诊断数据文件(*.dm;)|*.dm;"
            };

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen file is stored on the view model, then parsed.
                viewModel.FiFoFileName = dialog.FileName;
                viewModel.ParseFifoData(dialog.FileName);
            }
        }

        /// <summary>
        /// LayoutUpdated fires on every layout pass, so the transforms are reapplied whenever
        /// markers are created or laid out again.
        /// </summary>
        private void Markers_LayoutUpdated(object sender, System.EventArgs e)
        {
            UpdateDataTransform();
        }

        /// <summary>
        /// 分析STP数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StepData_Click(object sender, RoutedEventArgs e)
        {
            // This dialog starts in the runtime boot directory rather than the diagnostics
            // directory.
            var dialog = new System.Windows.Forms.OpenFileDialog()
            {
                InitialDirectory = Runtime.Instance.Setting.BootDir,
                Multiselect = false,
                RestoreDirectory = false,
                Filter = "位移数据文件(*.stp;)|*stp;"
            };

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                viewModel.StepFileName = dialog.FileName;
                viewModel.ParseStepData(dialog.FileName);
            }
        }

        private void MaxThreshold_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter moves focus to the next control and applies the new threshold at once; marking
            // the key handled stops it from reaching later handlers.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                ((UIElement)sender).MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                UpdateDataTransform();
                e.Handled = true;
            }
        }

        private void MaxThreshold_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateDataTransform();
        }

        /// <summary>
        /// 打开缓冲数据文件 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FiFoFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFile(viewModel.FiFoFilePath);
        }

        /// <summary>
        /// 打开位移数据文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StepFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFile(viewModel.StepFilePath);
        }

        /// <summary>
        /// Does nothing for a blank path or a missing file; otherwise it opens the file in Notepad
        /// as a separate process.
        /// </summary>
        private void OpenFile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                return;

            System.Diagnostics.Process.Start("notepad.exe", filePath);
        }

        /// <summary>
        /// 查看统计结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Statistics_Click(object sender, RoutedEventArgs e)
        {
            // Shows a modal dialog owned by the host window and bound to the view model's
            // DataStatistics.
            DataStatistics statistics = new DataStatistics();
            statistics.Owner = window;
            statistics.DataContext = viewModel.DataStatistics;
            statistics.ShowDialog();
        }
    }
}
