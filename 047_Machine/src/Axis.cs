/*
 * Holds one axis's settings and raises PropertyChanged only when Name or IsAxisEnable actually
 * changes. A name change carries both the old and new names in an
 * AxisNamePropertyChangedEventArgs, and the copy constructor lets a snapshot be compared later
 * against the live object.
 */
using System.ComponentModel;

namespace Machine
{ 
    /// <summary>
    /// 轴
    /// </summary>
    public class Axis : INotifyPropertyChanged
    {
        /// <summary>
        /// 轴上设置的名称    
        /// </summary>
        private string name = "";
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name == value)
                {
                    return;
                }
                // The previous name is kept before overwriting so handlers get both values. For
                // example, changing "A" to "B" reports OldName "A" and NewName "B".
                string oldName = name;
                name = value;
                PropertyChanged?.Invoke(this, new AxisNamePropertyChangedEventArgs(nameof(Name), value, oldName));
            }
        }

        /// <summary>
        /// 轴的类型
        /// </summary>
        public AxisType AxisType { get; set; }

        /// <summary>
        /// 轴名称，如果为平动轴X|Y|Z,如果为旋转轴A|B|C|U|V|W
        /// </summary>
        public AxisNameType AxisNameType { get; set; } = AxisNameType.NONE;

        /// <summary>
        /// 是否激活
        /// </summary>
        private bool isAxisEnable;
        public bool IsAxisEnable
        {
            get
            {
                return isAxisEnable;
            }
            set
            {
                if (isAxisEnable == value)
                {
                    return;
                }
                isAxisEnable = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsAxisEnable)));                
            }
        }

        /// <summary>
        /// 轴的ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 平行轴
        /// 如果是并联轴：为true，否则为false
        /// </summary>
        public bool IsParallel { get; set; }        

        /// <summary>
        /// AxisType, AxisNameType, ID and IsParallel raise no event when set.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;             

        /// <summary>
        /// 初始化Axis对象
        /// </summary>
        public Axis()
        {
        }

        /// <summary>
        /// Goes through the Name and IsAxisEnable setters, but the new object has no subscribers
        /// yet, so no event reaches anyone.
        /// </summary>
        public Axis(Axis axis)
        {
            Name = axis.Name;
            AxisType = axis.AxisType;
            AxisNameType = axis.AxisNameType;
            IsAxisEnable = axis.IsAxisEnable;
            ID = axis.ID;
            IsParallel = axis.IsParallel;
        }
    }

    /// <summary>
    /// Handlers can cast the event arguments to this type when PropertyName is Name to read both
    /// names.
    /// </summary>
    public class AxisNamePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public AxisNamePropertyChangedEventArgs(string propertyName, string newName, string oldName) : base(propertyName)
        {
            NewName = newName;
            OldName = oldName;
        }
        public string NewName { get; }
        public string OldName { get; }
    }

}
