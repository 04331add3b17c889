using System;
using System.ComponentModel;
using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using NcConfig.Controls.Wizard;

namespace NcConfig.ViewModel
{
    /// <summary>
    /// 向导ViewModel (backup): Finish runs BackupViewModel.Run on a background worker and shows the
    /// result on the wizard's last page; Cancel (the window closing) stops a backup under way.
    /// </summary>
    public class WizardViewModel : GalaSoft.MvvmLight.ObservableObject
    {
        private BackupViewModel backupViewModel;

        private BackgroundWorker worker;

        private int progress;

        private string resultInfo = string.Empty;

        /// <summary>
        /// 数据备份页面
        /// </summary>
        public BackupViewModel BackupViewModel => this.backupViewModel ?? (this.backupViewModel = new BackupViewModel());

        /// <summary>
        /// 备份进度 (0-100)
        /// </summary>
        public int Progress
        {
            get
            {
                return this.progress;
            }

            set
            {
                // Equal values return early, so bindings get no change notification.
                if (this.progress == value)
                {
                    return;
                }

                this.progress = value;
                this.RaisePropertyChanged(() => this.Progress);
            }
        }

        /// <summary>
        /// 结果信息
        /// </summary>
        public string ResultInfo
        {
            get
            {
                return this.resultInfo;
            }

            set
            {
                if (this.resultInfo == value)
                {
                    return;
                }

                this.resultInfo = value;
                this.RaisePropertyChanged(() => this.ResultInfo);
            }
        }

        public bool IsBusy => this.worker != null && this.worker.IsBusy;

        /// <summary>
        /// 完成: back up in the background; a second Finish while one runs does nothing.
        /// </summary>
        public void Finish()
        {
            // A second Finish while the worker runs is ignored instead of starting a second
            // backup.
            if (this.IsBusy)
            {
                return;
            }

            this.Progress = 0;
            // A new worker is made for each run, and IsBusy reads the newest one.
            this.worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            this.worker.DoWork += (s, e) => e.Result = this.BackupViewModel.Run((BackgroundWorker)s);
            this.worker.ProgressChanged += (s, e) => this.Progress = e.ProgressPercentage;
            // BackgroundWorker raises this on the thread that called RunWorkerAsync. When Finish
            // is called from the UI, ResultInfo and the page change happen on the UI thread.
            this.worker.RunWorkerCompleted += (s, e) =>
            {
                // e.Result throws when the run failed or was cancelled, so it is read last, after
                // the Error and Cancelled checks.
                if (e.Error != null)
                {
                    SD.Log.Error("Backup", e.Error);
                    this.ResultInfo = GetString("NcConfig.DataBR.FailedToBackupData") + "\r\n" + e.Error.Message;
                }
                else if (e.Cancelled || !(bool)e.Result)
                {
                    this.ResultInfo = GetString("NcConfig.DataBR.FailedToBackupData");
                }
                else
                {
                    // Progress reaches 100 only on success; a failed run keeps the last reported
                    // value.
                    this.Progress = 100;
                    this.ResultInfo = GetString("NcConfig.DataBR.DataBackupToFileComplete") + "\r\n" + this.BackupViewModel.SavePath;
                }

                // IsBusy is computed, so its change is raised by hand here and after the start.
                this.RaisePropertyChanged(() => this.IsBusy);
                // The last page is the one that shows ResultInfo.
                if (Wizard.Instance != null && Wizard.Instance.Pages.Count > 0)
                {
                    Wizard.Instance.CurrentPage = Wizard.Instance.Pages.Last();
                }
            };
            this.worker.RunWorkerAsync();
            this.RaisePropertyChanged(() => this.IsBusy);
        }

        /// <summary>
        /// 取消: asks a running backup to stop (it stops between steps).
        /// </summary>
        public void Cancel()
        {
            if (this.IsBusy)
            {
                // This only sets CancellationPending; the backup stops wherever Run checks it.
                this.worker.CancelAsync();
            }
        }

        private static string GetString(string key)
        {
            // Looks the key up through the ${res:...} syntax of the string parser.
            return StringParser.Parse("${res:" + key + "}");
        }
    }
}
