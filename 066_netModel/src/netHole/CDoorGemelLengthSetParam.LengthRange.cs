/*
 * Holds a length range and a count used during straightening, defaulting to 100, 1000 and 9; each
 * setter stores the new value first and then raises PropertyChanged with the property's name, so
 * listeners see the updated value.
 */
using netDxf.Entities;
using System;
using System.ComponentModel;

namespace netHole
{
    /// <summary>
    /// 拉直中，铰链长度控制参数
    /// </summary>
    [System.Serializable()]
    public partial class CDoorGemelLengthSetParam : INotifyPropertyChanged
    {

        /// <summary>
        /// 铰链长度 最小值
        /// </summary>
        public double LengthMin
        {
            get
            {
                return lengthMin;
            }
            set
            {
                lengthMin = value;
                // The string must match the property name exactly, or listeners filtering on
                // LengthMin will not react.
                RaisePropertyChanged("LengthMin");
            }
        }

        /// <summary>
        /// 铰链长度 最大值
        /// </summary>
        public double LengthMax
        {
            get
            {
                return lengthMax;
            }
            set
            {
                lengthMax = value;
                RaisePropertyChanged("LengthMax");
            }
        }


        /// <summary>
        /// 个数
        /// </summary>
        public int Num
        {
            get
            {
                return num;
            }
            set
            {
                num = value;
                RaisePropertyChanged("Num");
            }

        }


        /// <summary>
        /// 实现接口
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// 执行事件
        /// </summary>
        /// <param name="name"></param>
        public void RaisePropertyChanged(string name)
        {
            // The null-conditional call skips raising when nothing is subscribed, which is also
            // the state after deserialization because the event field is not serialized.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        //铰链长度 最小值
        private double lengthMin= 100;


        //铰链长度 最大值
        private double lengthMax = 1000;

        //数目
        private int num = 9;
    }
}
