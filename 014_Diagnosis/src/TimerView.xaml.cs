/*
 * Shows live figures for one AbstractDiagnosticsTimer, identified by a name, through a
 * TimerViewModel. While loaded, the view listens to the shared GeneralTimer tick and sends each
 * tick to the UI thread to refresh the view model. Unloading, disposal, or closing the host window
 * during a diagnostic drops that subscription. SaveRecoder_Click writes the view model's overflow
 * text to a timestamped .dm file in XDiagnosis.DiagnosisDirPath.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Diagnosis.Util;
using Obledex.Phoenix.Framework;

namespace Diagnosis
{
    /// <summary>
    /// TimerView.xaml 的交互逻辑
    /// </summary>
    public partial class TimerView : CustomControl
    {
        private Window window;
        private readonly TimerViewModel viewModel;
        /// <summary>
        /// Becomes part of the saved file name, which is why the constructor rejects a blank value.
        /// </summary>
        private readonly string name;

        public TimerView(string name, AbstractDiagnosticsTimer timer)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new System.ArgumentNullException("name");

            if (timer == null)
                throw new System.ArgumentNullException("timer");

            this.name = name;
            this.InitializeComponent();
            Loaded += DataHungryView_Loaded;
            Unloaded += DataHungryView_Unloaded;

            viewModel = new TimerViewModel(timer);
            DataContext = viewModel;
        }

        private void DataHungryView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (window != null)
            {
                // The reference is cleared so the next load looks the window up again.
                window.Closing -= WindowClosing;
                window = null;
            }
            GeneralTimer.Instance.Tick -= UpdateTimerInfo;
        }

        private void DataHungryView_Loaded(object sender, RoutedEventArgs e)
        {
            GeneralTimer.Instance.Tick += UpdateTimerInfo;
            if (window == null)
            {
                window = this.FindVisualAncestor<Window>();
                // Removing the handler before adding it keeps exactly one Closing subscription,
                // even if the same window is found again.
                window.Closing -= WindowClosing;
                window.Closing += WindowClosing;
            }
        }

        /// <summary>
        /// 监听关闭窗体保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // Acts only while a diagnostic is running: it switches the diagnostic off and stops
            // the tick refresh.
            if (!viewModel.IsDiagnostic) return;

            viewModel.IsDiagnostic = false;

            GeneralTimer.Instance.Tick -= UpdateTimerInfo;
        }

        /// <summary>
        /// 更新基本信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void UpdateTimerInfo(object sender, System.EventArgs args)
        {
            // Invoke runs the update synchronously on the UI thread, blocking the ticking thread
            // until the view model has updated.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                viewModel.UpdateTimerInfo();
            }));
        }

        private void SaveRecoder_Click(object sender, RoutedEventArgs e)
        {
            string content = viewModel.OverflowContent;

            // The name has the form Timer_, then the view name, then an underscore and a
            // fourteen-digit timestamp, then .dm.
            string fileName = System.IO.Path.Combine(XDiagnosis.DiagnosisDirPath, "Timer_" + name + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".dm");
            // Empty overflow text means no timeout was recorded; a message is shown and no file is
            // written.
            if (content.Length == 0)
            {
                MessageBox.Show("不存在超时记录，记录保存失败！", "NcStudio");
                return;
            }
            // Writes the text from the start of the file in the system default encoding and
            // flushes it to disk before the stream closes.
            using (FileStream file = File.Open(fileName, FileMode.OpenOrCreate))
            {
                file.Seek(0, SeekOrigin.Begin);
                byte[] bytes = Encoding.Default.GetBytes(content);
                file.Write(bytes, 0, bytes.Length);
                file.Flush(true);
            }
            MessageBox.Show("记录保存成功，文件存储路径: " + fileName, "NcStudio");
        }

        private void MoveFocus_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter moves focus to the next control, and marking the key handled keeps it from
            // reaching the focused box.
            if (e.Key == Key.Return)
            {
                ((UIElement)sender).MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Detaches every handler this view added, so the shared GeneralTimer no longer holds a
        /// reference to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (window != null)
            {
                window.Closing -= WindowClosing;
            }
            Loaded -= DataHungryView_Loaded;
            Unloaded -= DataHungryView_Unloaded;

            GeneralTimer.Instance.Tick -= UpdateTimerInfo;

            base.Dispose(disposing);
            System.GC.SuppressFinalize(this);
        }
    }
}
