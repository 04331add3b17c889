using System.ComponentModel;


namespace MCodeConfig
{
    /// <summary>
    /// One row of the M-code mod table. New rows from MCodeAdd get Addressing "D" plus the row
    /// count and DefaultV "False". Values such as MinV, MaxV and DefaultV are kept as strings, with
    /// no checks here.
    /// </summary>
    public class MCodeModViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 功函数名
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// 决定M代码作用的函数的名字
        /// </summary>
        public string ParamName { get; set; }

        /// <summary>
        /// Classify, DataType and Permissions hold enum values.
        /// </summary>
        public ClassifyFlag Classify { get; set; }

        /// <summary>
        /// 寻址范围
        /// </summary>
        public string Addressing { get; set; }
        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultV { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataTypeFlag DataType { get; set; }
        /// <summary>
        /// 权限描述
        /// </summary>
        public PermissionsFlag Permissions { get; set; }


        /// <summary>
        /// 值范围Min
        /// </summary>
        public string MinV { get; set; }
        /// <summary>
        /// 值范围Max
        /// </summary>
        public string MaxV { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Describe { get; set; }

        /// <summary>
        /// 格式
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 检查
        /// </summary>
        public string Check { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The auto-properties do not call this, so a bound grid refreshes only when a caller
        /// raises it after a change.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
