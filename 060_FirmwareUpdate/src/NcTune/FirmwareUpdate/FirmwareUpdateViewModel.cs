using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ControllerApp;
using GalaSoft.MvvmLight;
using Obledex.MotionControl;

namespace NcTune.FirmwareUpdate
{
    /// <summary>
    /// FirmwareUpdateView 的视图模型类
    /// </summary>
    public partial class FirmwareUpdateViewModel : ViewModelBase, IDisposable
    {
        private readonly Channels chs;

        private readonly ManualFirmwareUpdate firmwareUpdate;

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpdateViewModel"/> class.
        /// </summary>
        /// <param name="chs">The CHS.</param>
        /// <param name="update">The update.</param>
        /// <param name="errorList">The error list.</param>
        public FirmwareUpdateViewModel(Channels chs, ManualFirmwareUpdate update, Dictionary<string, string> errorList)
        {
            this.chs = chs;
            // A null update object fails here, before any row is built.
            firmwareUpdate = update ?? throw new Exception("FirmwareUpdate is null");

            UpdateCollection = new ObservableCollection<FirmwareUpdateEntity>();

            // 建立索引
            Dictionary<string, int> dicChannel = new Dictionary<string, int>();
            // Entries without an owning controller get no row.
            for (int i = 0; i < firmwareUpdate.Length; i++)
            {
                if (firmwareUpdate[i].OwnerCtrl != null)
                {
                    Controller ctrl = firmwareUpdate[i].OwnerCtrl;

                    // Boards are counted per TypeName starting at 0. Three boards of type T get
                    // indexes 0, 1 and 2, and are shown as "T", "T_1" and "T_2".
                    if (dicChannel.ContainsKey(ctrl.TypeName))
                    {
                        dicChannel[ctrl.TypeName] += 1;
                    }
                    else
                    {
                        dicChannel.Add(ctrl.TypeName, 0);
                    }

                    // Every row receives this same errorList instance, not a copy of it.
                    UpdateCollection.Add(new FirmwareUpdateEntity(firmwareUpdate[i], ctrl, dicChannel[ctrl.TypeName], errorList));
                }
            }
        }

        /// <summary>
        /// Gets the update collection.
        /// </summary>
        public ObservableCollection<FirmwareUpdateEntity> UpdateCollection
        {
            get; private set;
        }
    }

    /// <summary>
    /// FirmwareUpdateViewModel 与 Dispose 相关代码
    /// </summary>
    public partial class FirmwareUpdateViewModel
    {
        /// <inheritdoc />
        /// <summary>
        /// Finalizes an instance of the <see cref="FirmwareUpdateViewModel"/> class.
        /// </summary>
        ~FirmwareUpdateViewModel()
        {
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
            if (!disposedValue)
            {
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

            GC.SuppressFinalize(this);
        }
    }
}
