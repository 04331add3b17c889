/*
 * Holds one drilling NC parameter as a serializable, bindable record. Most setters store the value
 * and raise PropertyChanged; ID, NameSourceStr, DataType, ParamType and the two flags do not.
 * Setting Desc also updates DescSourceStr when that string parses into seven localizer parts.
 * Setting ParamSecondType fills ParamSecondTypeStr and ParamType from it. SortingStr removes every
 * character that is not a letter, digit or dot.
 */
using System;
using System.Linq;
using netModel;

namespace netCore
{
    [Serializable]
    public class CSixDrillNcParam : System.ComponentModel.INotifyPropertyChanged
    {
        public string ID { get; set; }
        public string NameSourceStr { get; set; }
        public string DataType { get; set; }
        public string Value
        {
            get
            {
                return strvalue;
            }
            set
            {
                strvalue = value; RaisePropertyChanged("Value");
            }
        }
        /// <summary>
        /// Starts as an empty string, so Value never returns null unless null is assigned.
        /// </summary>
        private string strvalue = string.Empty;
        private string desc;
        public string Desc
        {
            get { return desc; }
            set
            {
                desc = value;
                // DescSourceStr is only rewritten when it is already set; otherwise only Desc
                // changes.
                if (!string.IsNullOrEmpty(this.DescSourceStr))
                {
                    var arr = XmlHelper.ParseXmlLocalizerStrToArr(this.DescSourceStr);
                    // Index 5 is replaced only when the parse gives exactly seven parts and that
                    // part differs. The parts are then joined with no separator, so the new string
                    // is their plain concatenation. Setting DescSourceStr raises its own
                    // notification before the one for Desc.
                    if (arr != null && arr.Length == 7 && value != arr[5])
                    {
                        arr[5] = value;
                        this.DescSourceStr = string.Join("", arr);
                    }
                }

                this.RaisePropertyChanged("Desc");
            }
        }
        private string descSourceStr;
        public string DescSourceStr
        {
            get { return this.descSourceStr; }
            set { this.descSourceStr = value; RaisePropertyChanged("DescSourceStr"); }
        }
        private bool readOnly;
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; RaisePropertyChanged("ReadOnly"); }
        }
        private bool visible;
        public bool Visible
        {
            get { return visible; }
            set { visible = value; RaisePropertyChanged("Visible"); }
        }
        /// <summary>
        /// 是否是Phoenix内部常量，不能修改
        /// </summary>
        public bool IsPhxValue { get; set; }

        /// <summary>
        /// 碰撞检查允许的参数Name
        /// </summary>
        public bool IsCommonParam { get; set; }
        private string paramType;//将每个参数细分成各个模块
        public string ParamType
        {
            get { return paramType; }
            // This setter raises no PropertyChanged, so views bound to ParamType are not told when
            // it changes, including when ParamSecondType sets it.
            set
            {
                paramType = value;
            }
        }
        /// <summary>
        /// Keeps the event's delegate out of binary serialization, so handlers are not serialized
        /// with the parameter and a deserialized copy starts with none.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string name)
        {
            // With no subscribers this does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        private int paramDrillType;//保存枚举值
        public int ParamDrillType
        {
            get { return paramDrillType; }
            set
            {
                paramDrillType = value;
                this.RaisePropertyChanged("ParamDrillType");
            }
        }

        public override string ToString()
        {
            // Joins ID, Value and ParamSecondTypeStr with single spaces; a null part is treated as
            // empty.
            return this.ID + " " + this.Value + " " + this.ParamSecondTypeStr;
        }

        private string paramSecondTypeStr;
        /// <summary>
        /// 对应参数的二级类型名称
        /// </summary>
        public string ParamSecondTypeStr
        {
            get
            {
                return paramSecondTypeStr;
            }
            set
            {
                paramSecondTypeStr = value; RaisePropertyChanged("ParamSecondTypeStr");
            }
        }
        private SixDrillNcParamSecondType paramSecondType;
        /// <summary>
        /// 对应参数的二级类型
        /// </summary>
        public SixDrillNcParamSecondType ParamSecondType
        {
            get
            {
                return paramSecondType;
            }
            set
            {
                paramSecondType = value;
                // Assigning null stores null in the field first and then throws
                // NullReferenceException here, before any notification is raised.
                this.ParamSecondTypeStr = value.ID;//更改类型的赋默认值
                this.ParamType = value.ParentType;//必须有
                this.RaisePropertyChanged("ParamSecondType");
            }
        }

        private string sortingStr;
        /// <summary>
        /// 钻孔参数的排序顺序
        /// </summary>
        public string SortingStr
        {
            get { return sortingStr; }
            set
            {
                // 只允许输入字母、数字和.
                string outStr = System.Text.RegularExpressions.Regex.Replace(value, "[^A-Za-z0-9\\.]+", "");
                // Each run of disallowed characters is removed, so "A-1.2 b" is stored as "A1.2b".
                // Assigning null makes Regex.Replace throw ArgumentNullException before anything
                // is stored.
                sortingStr = outStr;
                this.RaisePropertyChanged("SortingStr");
            }
        }
    }
}
