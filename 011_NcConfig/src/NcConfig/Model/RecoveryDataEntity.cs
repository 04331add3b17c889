namespace NcConfig.Model
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// 数据类型: a group of entries, one file, or one folder (relative to the configuration directory)
    /// </summary>
    public enum DataType
    {
        Category,
        File,
        FDir
    }

    /// <summary>
    /// 向导类型
    /// </summary>
    public enum WizardType
    {
        Recovery
    }

    /// <summary>
    /// One node of the tree of restorable data (RecoveryViewModel.ReadPackageInfo): a category with child
    /// nodes, or a file/folder entry (DataPath) that is restored when checked. A node made with a parent
    /// is added to the parent's Items; enumerating a node gives its children.
    /// </summary>
    public class RecoveryDataEntity : GalaSoft.MvvmLight.ObservableObject, IEnumerable<RecoveryDataEntity>
    {
        private string descriptor = string.Empty;

        private bool isCheck;

        private bool isExpanded;

        public RecoveryDataEntity(RecoveryDataEntity parent)
        {
            this.Parent = parent;
            parent?.Items.Add(this);
        }

        public RecoveryDataEntity Parent { get; private set; }

        public ObservableCollection<RecoveryDataEntity> Items { get; } = new ObservableCollection<RecoveryDataEntity>();

        public DataType DataType { get; set; }

        /// <summary>
        /// Path of the file or folder relative to the configuration directory, e.g. "Pmts" or "IOMap.cfg".
        /// </summary>
        public string DataPath { get; set; }

        public string Descriptor
        {
            get { return this.descriptor; }
            set
            {
                if (this.descriptor == value)
                {
                    return;
                }

                this.descriptor = value;
                this.RaisePropertyChanged(() => this.Descriptor);
            }
        }

        /// <summary>
        /// Checking or unchecking a category does the same to every node under it.
        /// </summary>
        public bool IsCheck
        {
            get { return this.isCheck; }
            set
            {
                if (this.isCheck == value)
                {
                    return;
                }

                this.isCheck = value;
                this.RaisePropertyChanged(() => this.IsCheck);
                if (this.DataType == DataType.Category)
                {
                    foreach (var item in this.Items)
                    {
                        item.IsCheck = value;
                    }
                }
            }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                if (this.isExpanded == value)
                {
                    return;
                }

                this.isExpanded = value;
                this.RaisePropertyChanged(() => this.IsExpanded);
            }
        }

        /// <summary>
        /// A copy of this node and everything under it, without a parent.
        /// </summary>
        public RecoveryDataEntity DeepClone()
        {
            var clone = new RecoveryDataEntity(null)
            {
                DataType = this.DataType,
                DataPath = this.DataPath,
                Descriptor = this.Descriptor,
                IsExpanded = this.IsExpanded
            };
            clone.isCheck = this.isCheck;
            foreach (var item in this.Items.ToList())
            {
                var child = item.DeepClone();
                child.Parent = clone;
                clone.Items.Add(child);
            }

            return clone;
        }

        public IEnumerator<RecoveryDataEntity> GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
