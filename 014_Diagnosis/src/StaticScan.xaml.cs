/*
 * Lists the addresses found by scanning source files and checks them for port conflicts.
 * Refresh_Click refills GList and GCount through CNC.PathPhoenixFromFiles. UpdateSource then
 * filters GList into Source by the selected usage radio button. UpdateText prints Source, adding
 * line and file when the source checkbox is ticked. BtnCheck_Click passes a copy of Source to
 * CNC.GetErrorKeys and prints the returned keys; changing the usage filter reruns the filter, the
 * text and the check.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Diagnosis
{
    /// <summary>
    /// 静态扫描
    /// </summary>
    public partial class StaticScan : CustomControl
    {
        /// <summary>
        /// Full scan result, filled by reference through CNC.PathPhoenixFromFiles.
        /// </summary>
        internal List<GInfo> GList = new List<GInfo>();
        /// <summary>
        /// Filtered subset of GList, shown in the text box and sent to the conflict check.
        /// </summary>
        internal List<GInfo> Source = new List<GInfo>();

        private readonly StringBuilder gsb = new StringBuilder();

        internal int GCount;

        public StaticScan()
        {
            InitializeComponent();
        }

        private void UpdateSource()
        {
            if (GList == null) return;

            Source = GList.FindAll(info =>
            {
                // With All checked, every entry passes; otherwise only entries whose UsageType
                // matches the checked Read or Write button pass, and none pass if no button is
                // checked.
                if (rbAll.IsChecked == true) return true;
                if (rbRead.IsChecked == true && info.UsageType == UsageType.Read) return true;
                if (rbWrite.IsChecked == true && info.UsageType == UsageType.Write) return true;
                return false;
            });
        }

        private void UpdateText()
        {
            // The builder is reused and cleared, so each refresh replaces the previous text
            // instead of appending to it.
            gsb.Clear();
            foreach (var info in Source)
            {
                if (cbSource.IsChecked == true)
                    gsb.AppendLine($"{info.Path} @line: {info.Line} file: {info.FilePath}");
                else
                    gsb.AppendLine(info.Path);
            }
            tbGTitle.Text = $"G 寻址数量： {Source.Count} 条";
            txtGItem.Text = gsb.ToString();
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // List and count are reset before the call because both are passed by ref to be
                // filled.
                GList.Clear();
                GCount = 0;
                CNC.PathPhoenixFromFiles(ref GList, ref GCount);
                UpdateSource();
                UpdateText();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 端口重复冲突
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtResult.Text = string.Empty;
                var sources = new List<GInfo>();
                // A copy is passed, so GetErrorKeys works on its own list rather than on Source.
                sources.AddRange(Source);
                var keys = CNC.GetErrorKeys(sources);
                // A null result leaves the result box empty and the count label unchanged.
                if (keys == null) return;
                var sb = new StringBuilder();

                foreach (var key in keys)
                {
                    sb.AppendLine(key);
                }
                txtResult.Text = sb.ToString();
                tbResult.Text = $"有风险的寻址数量： {keys.Count} 条";
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void UsageTypeChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateSource();
                UpdateText();
                // Rerunning the check keeps the conflict result in step with the new filter.
                BtnCheck_Click(sender, e);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
