/*
 * Small data-source classes for the configuration UI, all sharing the PropertyChanged helper of
 * DeviceConfigEntity. FilterEntity adds edit transactions for its IsChecked flag.
 */
using System.ComponentModel;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core.Presentation;
using ICSharpCode.Core;

namespace NcConfig
{
    public class DeviceConfigEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// 用于操作控制器时候的数据源
    /// </summary>
    public class OperatorEntity : DeviceConfigEntity
    {
        public Controller Controller { get; set; }
    }

    /// <summary>
    /// 定义替换控制器的数据源
    /// </summary>
    public class OperatorReplaceEntity : OperatorEntity
    {
        public Controller NewController { get; set; }
    }

    /// <summary>
    /// 定义产品标准机型的需求
    /// </summary>
    public class DeviceProductEntity : DeviceConfigEntity
    {
        public string Name { get; set; }

        public string Desc { get; set; }

        public string ImageSource { get; set; }

        public List<string> Bus0 { get; set; }

        public List<string> Bus1 { get; set; }

        public List<string> BusPort { get; set; } = new List<string>();
    }

    /// <summary>
    /// Cancelling an edit restores only IsChecked; Value is neither reverted nor raised.
    /// </summary>
    public class FilterEntity<T> : DeviceConfigEntity, IEditableObject
    {
        public T Value { get; set; }

        public bool IsChecked { get; set; } = true;

        private FilterEntity<T>  backup;

        public void BeginEdit()
        {
            // Takes a shallow snapshot for CancelEdit to restore from.
            this.backup = this.MemberwiseClone() as FilterEntity<T>;
        }

        public void CancelEdit()
        {
            // Needs an earlier BeginEdit or EndEdit, because backup is null before either runs.
            this.IsChecked = this.backup.IsChecked;
            this.RaisePropertyChanged("IsChecked");
        }

        public void EndEdit()
        {
            // Commits by replacing the snapshot with the current state, so a later CancelEdit
            // returns to this point.
            this.backup = this.MemberwiseClone() as FilterEntity<T>;
            this.RaisePropertyChanged("IsChecked");
        }
    }
}
