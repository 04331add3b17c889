/*
 * Wraps one inner firmware update for one controller as a bindable row: it shows the controller
 * name and current firmware version, lets the user pick a .hexex file, and runs the update on a
 * BackgroundWorker. UpdateCommand checks the file with CheckEntityStatus, sets IsUpdating, starts
 * the worker and shows a lock form. Worker_DoWork calls DoUpdate and polls the inner update's
 * ErrorCode, State and Sechdule until it stops, then turns the error code into State and TipStr.
 * Worker_RunWorkerCompleted sets CanUpdate from the error code, clears IsUpdating, closes the lock
 * form and shows a message box. Setters raise PropertyChanged, also for derived properties such as
 * DisplayFilePath, ImageSource and SechduleDouble.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using ControllerApp;
using GalaSoft.MvvmLight.CommandWpf;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Obledex.MotionControl;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Log = Obledex.Phoenix.LogService.Log;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SD = ICSharpCode.SharpDevelop.SD;

namespace NcTune.FirmwareUpdate
{
    /// <inheritdoc />
    /// <summary>
    /// FirmwareUpdateEntity 实体类
    /// </summary>
    public partial class FirmwareUpdateEntity : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Handle returned by LockForm.Show when an update starts; Worker_RunWorkerCompleted passes
        /// it to LockForm.Close, so it must be set before the lock form can be closed.
        /// </summary>
        private int lockID;

        /// <summary>
        /// Inner update object this row drives: its HexexPath is set from the file dialog, and its
        /// DoUpdate, ErrorCode, State and Sechdule are used by the worker.
        /// </summary>
        internal InnerFirmwareUpdate Update;

        /// <summary>
        /// Created once in the constructor and reused for every update run; IsUpdating keeps the
        /// command from starting it again while it is busy, since a busy BackgroundWorker refuses a
        /// second RunWorkerAsync.
        /// </summary>
        private BackgroundWorker worker;

        #region 属性值变化通知接口

        /// <summary>
        /// The property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // Raised on whichever thread changes the property, including the worker thread during
            // an update.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    /// <summary>
    /// FirmwareUpdateEntity 属性值变化通知相关代码
    /// </summary>
    public partial class FirmwareUpdateEntity
    {
        /// <summary>
        /// Set to true by Worker_DoWork once the polling loop ends; Worker_RunWorkerCompleted reads
        /// it to decide CanUpdate.
        /// </summary>
        private bool isUpdated;

        /// <summary>
        /// 系统错误码
        /// </summary>
        private readonly Dictionary<string, string> dicErrorCode = new Dictionary<string, string>();

        /// <summary>
        /// Only read by Worker_DoWork, where true makes the row pass through the Waiting state with
        /// a waiting tip before updating.
        /// </summary>
        private bool enable;

        private string firmwareFilePath = string.Empty;

        /// <summary>
        /// Starts as true so the first update is allowed; after an update it stays true only for
        /// the ImagesNoError or Ok error codes.
        /// </summary>
        private bool canUpdate = true;

        /// <summary>
        /// Defaults to Idle, which has no icon in ImageSource.
        /// </summary>
        private UpdateState state;

        private string tipStr = string.Empty;

        /// <summary>
        /// Progress value copied from the inner update while the worker polls; SechduleDouble
        /// divides it by 100.
        /// </summary>
        private int sechdule;

        #region 实体相关

        /// <summary>
        /// Gets the name of the control.
        /// </summary>
        public string CtrlName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the current version.
        /// </summary>
        public string CurVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the display file path.
        /// </summary>
        public string DisplayFilePath
        {
            get
            {
                // An empty or whitespace path shows a localized prompt to pick a file instead of a
                // name.
                if (string.IsNullOrWhiteSpace(firmwareFilePath))
                {
                    return ResourceService.GetString("NcTune.FirmwareUpdate.PleaseSetFile");
                }

                // Shows only the part after the last backslash, so "D:\fw\ctrl.hexex" is shown as
                // "ctrl.hexex".
                return firmwareFilePath.Split('\\').Last();
            }
        }

        /// <summary>
        /// Gets or sets the firmware file path.
        /// </summary>
        public string FirmwareFilePath
        {
            get
            {
                return firmwareFilePath;
            }

            private set
            {
                firmwareFilePath = value;
                OnPropertyChanged("FirmwareFilePath");
                // DisplayFilePath is derived from this field, so it is notified as well.
                OnPropertyChanged("DisplayFilePath");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FirmwareUpdateEntity"/> is enable.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        public bool Enable
        {
            get
            {
                return enable;
            }

            set
            {
                if (enable.Equals(value))
                {
                    return;
                }

                enable = value;
                OnPropertyChanged("Enable");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FirmwareUpdateEntity"/> can update.
        /// </summary>
        /// <value><c>true</c> if this instance can update; otherwise, <c>false</c>.</value>
        public bool CanUpdate
        {
            get
            {
                return canUpdate;
            }

            set
            {
                if (canUpdate == value)
                {
                    return;
                }

                canUpdate = value;
                OnPropertyChanged("CanUpdate");
            }
        }

        /// <summary>
        /// 是否升级更新过
        /// </summary>
        public bool IsUpdated
        {
            get { return isUpdated; }
            set
            {
                if (isUpdated == value)
                {
                    return;
                }

                isUpdated = value;
                OnPropertyChanged("IsUpdated");
            }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public UpdateState State
        {
            get
            {
                return state;
            }

            set
            {
                if (value == state)
                {
                    return;
                }

                state = value;
                OnPropertyChanged("State");
                // ImageSource depends on the state, so the icon binding is refreshed with it.
                OnPropertyChanged("ImageSource");
            }
        }

        /// <summary>
        /// Gets the image source.
        /// </summary>
        public string ImageSource
        {
            get
            {
                switch (state)
                {
                    case UpdateState.Idle:
                        // Idle, Updating and any unlisted state give an empty string, meaning no
                        // icon.
                        return string.Empty;
                    case UpdateState.Failed:
                        return @"Image\错误.png";

                    case UpdateState.Interupted:
                        return @"Image\中止.png";
                    case UpdateState.Succeed:
                        return @"Image\对.png";
                    case UpdateState.Updating:
                        return string.Empty;
                    case UpdateState.Waiting:
                        return @"Image\等待.png";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the tip string.
        /// </summary>
        public string TipStr
        {
            get { return tipStr; }
            set
            {
                tipStr = value;
                OnPropertyChanged("TipStr");
            }
        }

        /// <summary>
        /// Gets or sets the sechdule.
        /// </summary>
        public int Sechdule
        {
            get { return sechdule; }
            set
            {
                if (sechdule == value)
                {
                    return;
                }

                sechdule = value;
                OnPropertyChanged("Sechdule");
                // SechduleDouble is derived from this value, so both are notified; for example 45
                // becomes 0.45.
                OnPropertyChanged("SechduleDouble");
            }
        }

        /// <summary>
        /// Gets the sechdule double.
        /// </summary>
        public double SechduleDouble
        {
            get { return this.Sechdule / 100.0; }
        }
        #endregion
    }

    /// <summary>
    /// 设置固件文件路径
    /// </summary>
    public partial class FirmwareUpdateEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpdateEntity"/> class.
        /// </summary>
        /// <param name="update">The update.</param>
        /// <param name="ctrl">The control.</param>
        /// <param name="ctrlIndex">Index of the control.</param>
        /// <param name="errorList">The error list.</param>
        public FirmwareUpdateEntity(InnerFirmwareUpdate update, Controller ctrl, int ctrlIndex, Dictionary<string, string> errorList)
        {
            Update = update;
            // The first controller of a type keeps the bare type name; later ones get the per-type
            // index as a suffix, so index 2 gives the type name followed by "_2".
            CtrlName = ctrlIndex == 0 ? ctrl.TypeName : ctrl.TypeName + "_" + ctrlIndex.ToString();
            // Joins the three firmware version parts with dots, so 3, 2 and 15 give "3.2.15".
            CurVersion = string.Format("{0}.{1}.{2}", ctrl.FirmwareVersion, ctrl.FirmwareMinorVersion, ctrl.FirmwareBuildNo);
            // Replaces the empty dictionary from the field initializer with the caller's map of
            // error names to resource keys; the same dictionary object is shared by every row
            // built with it.
            dicErrorCode = errorList;

            this.worker = new BackgroundWorker();
            worker.DoWork += this.Worker_DoWork;
            worker.RunWorkerCompleted += this.Worker_RunWorkerCompleted;

            // The localized prompt in DisplayFilePath changes with the language, so the handler
            // re-raises that property.
            SD.ResourceService.LanguageChanged += this.OnLanguageChanged;
        }

        /// <summary>
        /// Called when [language changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnLanguageChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("DisplayFilePath");
        }

        private ICommand setFirmwareFileCommand;

        /// <summary>
        /// Gets the set firmware file command.
        /// </summary>
        public ICommand SetFirmwareFileCommand
        {
            get
            {
                // Built once on first access and cached.
                return this.setFirmwareFileCommand ?? (this.setFirmwareFileCommand = new RelayCommand(
                    () =>
                    {
                        OpenFileDialog dialog = new OpenFileDialog
                        {
                            Title = ResourceService.GetString("NcTune.FirmwareUpdate.Title"),
                            RestoreDirectory = true,
                            Filter = "*.hexex | *.hexex"
                        };
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Both the bound path and the inner update's HexexPath take the chosen
                            // file, so what the user sees matches what DoUpdate will write.
                            this.FirmwareFilePath = dialog.FileName;
                            this.Update.HexexPath = dialog.FileName;
                        }
                    },
                    () =>
                    {
                        // The file can only be chosen while the inner update's State is Skiped; in
                        // every other step state the command is disabled.
                        if (this.Update.State != StepState.Skiped)
                        {
                            return false;
                        }

                        return true;
                    },
                    false));
            }
        }
    }

    /// <summary>
    /// 升级固件
    /// </summary>
    public partial class FirmwareUpdateEntity
    {
        private bool isUpdating;

        private ICommand updataCommand;

        /// <summary>
        /// Gets a value indicating whether this instance is updating.
        /// </summary>
        public bool IsUpdating
        {
            get
            {
                return isUpdating;
            }

            private set
            {
                isUpdating = value;
                OnPropertyChanged("IsUpdating");
            }
        }

        /// <summary>
        /// Gets the update command.
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                // Built once on first access and cached.
                return this.updataCommand ?? (this.updataCommand = new RelayCommand(
                    () =>
                    {
                        // Nothing starts unless CanUpdate is true and a chosen file exists on
                        // disk.
                        if (this.CheckEntityStatus() == false)
                        {
                            return;
                        }

                        // Set before the worker starts so the command's CanExecute turns false at
                        // once and a second click cannot start the busy worker.
                        IsUpdating = true;
                        this.worker.RunWorkerAsync();
                        this.lockID = LockForm.Show(null, -1, ResourceService.GetString("NcTune.FirmwareUpdate.NowIsUpdating"));
                    },
                    () =>
                    {
                        // Disabled while an update runs; IsUpdating is cleared again in
                        // Worker_RunWorkerCompleted.
                        if (this.IsUpdating == true)
                        {
                            return false;
                        }

                        return true;
                    },
                    false));
            }
        }

        /// <summary>
        /// Checks the entity status.
        /// </summary>
        /// <returns>
        /// True or False
        /// </returns>
        private bool CheckEntityStatus()
        {
            // Returns true only when CanUpdate is true and the chosen file path is not blank and
            // exists. A blank or missing file logs a warning that names the controller; CanUpdate
            // being false returns false with no message.
            int readyCount = 0;
            String msg = String.Empty;
            FirmwareUpdateEntity ent = this;
            if (ent.CanUpdate == true)
            {
                if (string.IsNullOrWhiteSpace(ent.FirmwareFilePath))
                {
                    if (!string.IsNullOrWhiteSpace(msg)) msg += "\r\n";
                    msg += string.Format(ResourceService.GetString("NcTune.FirmwareUpdate.CtrlFileIsNull"), ent.CtrlName);
                    Log.Warning(msg, null);
                    return false;
                }

                if (!System.IO.File.Exists(ent.FirmwareFilePath))
                {
                    if (!string.IsNullOrWhiteSpace(msg)) msg += "\r\n";
                    msg += string.Format(ResourceService.GetString("NcTune.FirmwareUpdate.CtrlFileIsNotExists"), ent.CtrlName);
                    Log.Warning(msg, null);
                    return false;
                }

                readyCount += 1;
            }
            else
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(msg))
            {
                Log.Warning(msg, null);
                return false;
            }

            if (readyCount == 0)
            {
                Log.Warning(ResourceService.GetString("NcTune.FirmwareUpdate.SelectNull"), null);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 升级事件
    /// </summary>
    public partial class FirmwareUpdateEntity
    {
        /// <summary>
        /// Workers the run worker completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after Worker_DoWork ends and resets the UI state for the next run.
            FirmwareUpdateEntity ent = this;
            if (ent.IsUpdated == true)
            {
                // CanUpdate stays true only for ImagesNoError or Ok; any other code, None
                // included, sets it false, and CheckEntityStatus then refuses further updates for
                // this row.
                if (ent.Update.ErrorCode == SendFrameError.ImagesNoError || ent.Update.ErrorCode == SendFrameError.Ok)
                {
                    ent.CanUpdate = true;
                }
                else
                {
                    ent.CanUpdate = false;
                }
            }

            // A row still in Waiting at this point is marked Interupted with a matching tip.
            if (ent.State == UpdateState.Waiting)
            {
                ent.State = UpdateState.Interupted;
                ent.TipStr = ResourceService.GetString("NcTune.FirmwareUpdate.UpdateInterrupted");
            }

            this.IsUpdating = false;
            // Uses the handle saved when UpdateCommand showed the lock form.
            LockForm.Close(lockID);

            // 避免每个轴更新的时候都提示，在此只提示一次"选中机床更新完成"
            if (this.isUpdated == false)
            {
                Log.StateIn("Warning", "FirmwareUpdate_Completed", ResourceService.GetString("NcTune.FirmwareUpdate.UpdateCompleted"), null);
                this.isUpdated = true;
            }

            // A failed run shows a localized message for the error code and skips the completion
            // message.
            if (ent.State == UpdateState.Failed)
            {
                string stateStr = string.Empty;
                switch (ent.Update.ErrorCode)
                {
                    case SendFrameError.OverTime:
                        stateStr = "NcTune.FirmwareUpdate.OverTime";
                        break;
                    case SendFrameError.WriteError:
                        stateStr = "NcTune.FirmwareUpdate.WriteError";
                        break;
                    case SendFrameError.UnknownError:
                        stateStr = "NcTune.FirmwareUpdate.UnknownError";
                        break;
                    default:
                        // Other codes build the resource key from the enum name, so a code named
                        // Foo looks up "NcTune.FirmwareUpdate.Foo".
                        stateStr = "NcTune.FirmwareUpdate." + ent.Update.ErrorCode.ToString();
                        break;
                }

                if (!string.IsNullOrEmpty(stateStr))
                {
                    MessageBox.Show(ResourceService.GetString(stateStr));
                }

                return;
            }

            MessageBox.Show(ResourceService.GetString("NcTune.FirmwareUpdate.UpdateCompleted"));
        }

        /// <summary>
        /// Workers the do work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread takes the culture of the application's selected language, so
            // formatting on this thread matches it.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(SD.ResourceService.Language);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(SD.ResourceService.Language);
            FirmwareUpdateEntity ent = this;
            if (ent.Enable == true)
            {
                // With Enable true the row passes through Waiting with a waiting tip; either way
                // it moves straight on to Updating.
                ent.State = UpdateState.Waiting;
                ent.TipStr = ResourceService.GetString("NcTune.FirmwareUpdate.WaitingForUpdate");
            }

            ent.State = UpdateState.Updating;
            // Starts the inner update; its progress and result are then read by polling below.
            ent.Update.DoUpdate();

            // Polls every 100 ms until the inner update reports an error code other than None or
            // its State becomes Skiped, copying its progress into Sechdule whenever a value is
            // present.
            Thread.Sleep(100);
            while (ent.Update.ErrorCode == SendFrameError.None && ent.Update.State != StepState.Skiped)
            {
                if (ent.Update.Sechdule != null)
                {
                    ent.Sechdule = ent.Update.Sechdule.Value;
                    Thread.Sleep(100);
                }
            }

            ent.IsUpdated = true;

            string msg, name, value;
            // SendFrameError.None and Ok count as success here.
            if (ent.Update.ErrorCode == SendFrameError.None || ent.Update.ErrorCode == SendFrameError.Ok)
            {
                ent.State = UpdateState.Succeed;
                string info = string.Format(ResourceService.GetString("NcTune.FirmwareUpdate.UpdateSuccess"), ent.CtrlName);
                ent.TipStr = info;
                Obledex.Phoenix.LogService.Log.Information(info, null);
                return;
            }

            // Failure text is the controller name followed directly by the localized error text,
            // with no separator.
            msg = ent.CtrlName;
            value = string.Empty;
            // The enum name is the key into dicErrorCode, whose keys come from the add-in's
            // "ErrorCode." entries with that prefix removed.
            name = Enum.GetName(typeof(SendFrameError), ent.Update.ErrorCode);
            if (dicErrorCode.ContainsKey(name))
            {
                try
                {
                    // A failing resource lookup is caught, the raw resource key is logged, and the
                    // text falls back to UnknownError.
                    value = ResourceService.GetString(dicErrorCode[name]);
                }
                catch
                {
                    Obledex.Phoenix.LogService.Log.Warning(dicErrorCode[name], null);
                    value = string.Empty;
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    // A known code whose resource text is blank also falls back to UnknownError.
                    value = ResourceService.GetString("NcTune.FirmwareUpdate.UnknownError");
                }

                msg += value;
            }
            else
            {
                value = ResourceService.GetString("NcTune.FirmwareUpdate.UnknownError");
                msg += value;
            }

            // Set last so Worker_RunWorkerCompleted sees Failed and shows the matching error
            // message.
            ent.State = UpdateState.Failed;
            ent.TipStr = value;

            Obledex.Phoenix.LogService.Log.Warning(msg, null);
        }
    }

    /// <summary>
    /// FirmwareUpdateEntity 与 Dispose 相关代码
    /// </summary>
    public partial class FirmwareUpdateEntity
    {
        /// <inheritdoc />
        /// <summary>
        /// Finalizes an instance of the <see cref="FirmwareUpdateEntity"/> class.
        /// </summary>
        ~FirmwareUpdateEntity()
        {
            // Called from the finalizer with false, but Dispose(bool) disposes the worker whatever
            // the flag.
            Dispose(false);
        }

        /// <summary>
        /// The disposed value
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls do nothing after the first.
            if (!disposedValue)
            {
                if (this.worker != null) this.worker.Dispose();

                disposedValue = true;
            }
        }

        // 添加此代码以正确实现可处置模式。
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入 Dispose(bool disposing) 中。
            Dispose(true);

            // The finalizer is no longer needed once Dispose has run.
            GC.SuppressFinalize(this);
        }
    }
}
