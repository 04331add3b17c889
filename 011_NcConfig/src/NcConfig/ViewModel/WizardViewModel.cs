/*
 * Drives a restore wizard around one lazily created RecoveryViewModel. CanFinish runs CheckFile,
 * ParseBootstrapper and Run in that order and stops at the first false, since each step fills
 * paths the next one reads. Finish then turns IsRecovery into a result message, clears the _DAC
 * folder under the active configuration directory, advances the wizard and refreshes the cancel
 * button text. ApplyAppPath can prefill AppPath from the extracted package's base directory.
 */
namespace NcConfig.ViewModel
{
    using NcConfig.Controls;
    using NcConfig.Controls.Wizard;
    using NcConfig.Model;
    using System;
    using System.IO;
    using System.Windows;

    /// <summary>
    /// 向导ViewModel
    /// </summary>
    public class WizardViewModel : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// 向导类型
        /// </summary>
        private WizardType wizardType = WizardType.Recovery;

        /// <summary>
        /// 结果信息
        /// </summary>
        private string resultInfo = string.Empty;

        /// <summary>
        /// 数据还原页面
        /// </summary>
        private RecoveryViewModel recoveryViewModel;

        /// <summary>
        /// 数据还原页面
        /// </summary>
        public RecoveryViewModel RecoveryViewModel => this.recoveryViewModel ?? (this.recoveryViewModel = new RecoveryViewModel());

        /// <summary>
        /// 向导类型
        /// </summary>
        public WizardType WizardType
        {
            get
            {
                return this.wizardType;
            }

            set
            {
                if (this.wizardType == value)
                {
                    return;
                }

                this.wizardType = value;
                this.RaisePropertyChanged((() => this.WizardType));
                // FinishPageTitle depends on WizardType, so its change is announced together.
                this.RaisePropertyChanged(() => this.FinishPageTitle);
            }
        }

        /// <summary>
        /// 获取取消按钮显示内容
        /// </summary>
        public string CancelButtonContent
        {
            get
            {
                // Computed on each read with no notification of its own; Finish raises it after
                // moving to the finish page, so the button then reads Close instead of Cancel.
                if (Wizard.Instance.CurrentPage != null && Wizard.Instance.CurrentPage.Content is FinishPage)
                {
                    return DataRecoveryTool.Properties.Resource.NcConfig_Close;
                }

                return DataRecoveryTool.Properties.Resource.NcConfig_Cancel;
            }
        }

        /// <summary>
        /// 获取完成页面标题
        /// </summary>
        public string FinishPageTitle
        {
            get
            {
                if (this.WizardType == WizardType.Recovery)
                {
                    return DataRecoveryTool.Properties.Resource.NcConfig_DataBR_RestoreFinish;
                }

                // Any type other than Recovery has no title.
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取或设置结果信息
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
                this.RaisePropertyChanged((() => this.ResultInfo));
            }
        }

        /// <summary>
        /// 是否可以结束 (进入下一页的条件)
        /// </summary>
        /// <returns>是否验证成功</returns>
        public bool CanFinish()
        {
            // The order matters because Run reads AppBinPath and ActiveConfigDir set by
            // ParseBootstrapper; a true result means Run has already carried out the restore.
            if (!this.RecoveryViewModel.CheckFile())
            {
                return false;
            }

            if (!this.RecoveryViewModel.ParseBootstrapper())
            {
                return false;
            }

            if (!this.RecoveryViewModel.Run())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 完成
        /// </summary>
        public void Finish()
        {
            try
            {
                if (this.RecoveryViewModel.IsRecovery)
                {
                    this.ResultInfo = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_DataRestoreComplete;
                }
                else
                {
                    this.ResultInfo = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_NoDataRestored;
                }

                // ActiveConfigDir was set by ParseBootstrapper during CanFinish; an exception here
                // replaces the success text with the failure message.
                DacManager.ClearDacDir(Path.Combine(this.recoveryViewModel.ActiveConfigDir, "_DAC/"));
            }
            catch (Exception ex)
            {
                this.ResultInfo = DataRecoveryTool.Properties.Resource.NcConfig_DataBR_FailedToRestore;
                // The exception message is appended on a new line under the failure text.
                this.ResultInfo += "\r\n" + ex.Message;
            }

            // The page advances whether or not an exception occurred above.
            Wizard.Instance.ExecuteSelectNextPage(null, null);

            this.RaisePropertyChanged(() => this.CancelButtonContent);
        }

        /// <summary>
        /// 应用软件路径
        /// </summary>
        public void ApplyAppPath()
        {
            if (string.IsNullOrWhiteSpace(ExtractBag.BaseDirectory))
            {
                return;
            }

            string temPath = Path.GetFullPath(ExtractBag.BaseDirectory);
            // Unlike CheckFile, both files must sit directly in this folder; otherwise AppPath
            // stays unchanged for the user to browse.
            if (Directory.Exists(temPath) && File.Exists(Path.Combine(temPath, "Bootstrapper.cfg")) && File.Exists(Path.Combine(temPath, "App.cfg")))
            {
                this.RecoveryViewModel.AppPath = temPath;
            }
        }
    }
}
