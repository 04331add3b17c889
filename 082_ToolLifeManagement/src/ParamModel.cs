/*
 * Holds one tool's parameters (ID, type, diameter name and three usage limits) as a record that
 * XmlSerializer reads and writes through its public properties. Every setter stores the value and
 * then raises PropertyChanged with that property's name, so bound views see each assignment, even
 * one that repeats the current value. Instances sort by ToolID alone through CompareTo.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ToolLifeManagement
{
    /// <summary>
    /// Binary serialization copies the fields, and the event's backing field is marked
    /// non-serialized so that its subscribers are not carried along with the data.
    /// </summary>
    [Serializable]
    public class ParamModel : INotifyPropertyChanged, IComparable
    {
        /// <summary>
        /// 工具编号
        /// </summary>
        [XmlIgnore] private int toolID = -1;

        /// <summary>
        /// A record whose ID was never assigned or read from XML reports -1, the field's starting
        /// value.
        /// </summary>
        [XmlElement]
        public int ToolID
        {
            get { return toolID; }
            set
            {
                toolID = value;
                ParamPropertyChanged("ToolID");
            }
        }

        /// <summary>
        /// 工具类型
        /// </summary>
        [XmlIgnore] private string toolType = string.Empty;

        [XmlElement]
        public string ToolType
        {
            get { return toolType; }
            set
            {
                toolType = value;
                ParamPropertyChanged("ToolType");
            }
        }

        /// <summary>
        /// 工具直径名
        /// </summary>
        [XmlIgnore] private string toolDia = string.Empty;

        [XmlElement]
        public string ToolDia
        {
            get { return toolDia; }
            set
            {
                toolDia = value;
                ParamPropertyChanged("ToolDia");
            }
        }

        [XmlIgnore] private long usableTimes;

        [XmlElement]
        public long UsableTimes
        {
            get { return usableTimes; }
            set
            {
                usableTimes = value;
                ParamPropertyChanged("UsableTimes");
            }
        }

        /// <summary>
        /// 可超出的距离
        /// </summary>
        [XmlIgnore] private double usableDistance;

        [XmlElement]
        public double UsableDistance
        {
            get { return usableDistance; }
            set
            {
                usableDistance = value;
                ParamPropertyChanged("UsableDistance");
            }
        }

        /// <summary>
        /// 可超出的时间
        /// </summary>
        [XmlIgnore] private double usableDuration;

        [XmlElement]
        public double UsableDuration
        {
            get { return usableDuration; }
            set
            {
                usableDuration = value;
                ParamPropertyChanged("UsableDuration");
            }
        }


        /// <summary>
        /// 参数修改状态变化
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 参数属性更改方法
        /// </summary>
        /// <param name="name"></param>
        private void ParamPropertyChanged(String name)
        {
            // With no subscribers the event is null, and the change goes unreported.
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }


        public int CompareTo(object obj)
        {
            int result = 0;
            // A null argument or an object of any other type fails this test and leaves result at
            // 0, so it compares as equal.
            if (obj is ParamModel)
            {
                ParamModel model = obj as ParamModel;
                // For example, ToolID 3 against 5 gives -1. Equal IDs keep 0, which leaves the
                // relative order of tools sharing an ID to the sort.
                if (this.ToolID > model.ToolID)
                {
                    result = 1;
                }
                else if (this.ToolID < model.ToolID)
                {
                    result = -1;
                }
            }
            return result;
        }
    }
}
