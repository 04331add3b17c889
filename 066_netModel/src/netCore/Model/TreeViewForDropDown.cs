/*
 * Node of a drop-down tree bound to change notification. Each node holds ids, a level, a name and
 * three machine ids, plus Children and a Parent reference that callers fill to link the tree. Only
 * IsAdd and IsSelected notify listeners; the other auto-properties change without an event, so
 * bindings to them do not refresh.
 */
namespace netCore.Model
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    /// <summary>
    /// 绑定Create machine界面的下拉树
    /// </summary>
    public class TreeViewForDropDown : INotifyPropertyChanged
    {
        /// <summary>
        /// 树ID
        /// </summary>
        public string TreeId{get; set; }

        /// <summary>
        /// 树等级
        /// </summary>
        public int TreeLevel { get; set; }

        /// <summary>
        /// 树节点名称
        /// </summary>
        public string TreeName { get; set; }

        /// <summary>
        /// 父节点ID
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 孩子节点集合
        /// </summary>
        public ObservableCollection<TreeViewForDropDown> Children { get; set; }

        /// <summary>
        /// 分进程Id
        /// </summary>
        public string SubMachingId { get; set; }

        /// <summary>
        /// 父进程ID
        /// </summary>
        public string ParentMachingId { get; set; }

        /// <summary>
        /// 大机ID
        /// </summary>
        public string BaseMachingId { get; set; }

        /// <summary>
        /// Backing field for IsAdd; writing it directly raises no event.
        /// </summary>
        private bool u_Add;
        public bool IsAdd
        {
            get { return u_Add; }
            // Raises the IsAdd change on every assignment, even when the value is unchanged,
            // unlike IsSelected.
            set
            {
                u_Add = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsAdd"));
                }
            }
        }

        public TreeViewForDropDown Parent
        { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // Equality guard: writing the same value again raises no event, so repeated writes
                // from a binding stay silent.
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                    }
                }
            }
        }

        /// <summary>
        /// Handlers attached to this event are kept out of serialized field data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Builds a dotted label: ParentId "3" and TreeName "Axis" give "3.Axis", and a null
        /// ParentId gives ".Axis".
        /// </summary>
        public override string ToString()
        {
            return ParentId + "." + TreeName;
        }
    }
}
