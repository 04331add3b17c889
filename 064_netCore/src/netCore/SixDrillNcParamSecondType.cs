using System;

namespace netCore
{
    /// <summary>
    /// 六面钻NC参数类型
    /// </summary>
    [Serializable]
    public class SixDrillNcParamSecondType
    {
        /// <summary>
        /// ID标识
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// 名称，对应需要保存到数据库表的Name字段
        /// </summary>
        public string NameSourceStr
        {
            get;
            set;
        }


        /// <summary>
        /// 父对象类型
        /// </summary>
        public string ParentType
        {
            // Links this type to its parent type by value; the shown code does not check it.
            get;
            set;
        }

        /// <summary>
        /// 排序编号，小到大
        /// </summary>
        public int SortingStr
        {
            // Order within the list runs from small to large; despite the name this is an int.
            get;
            set;
        }

        /// <summary>
        /// 标记，对应需要保存到数据库表的Tag字段
        /// </summary>
        public string Tag
        {
            get;
            set;
        }
    }
}
