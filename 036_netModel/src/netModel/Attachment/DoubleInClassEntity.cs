using System;

namespace netModel.Attachment
{
    /// <summary>
    /// 多个double 数据类型  从效果上 可以用 仿枚举 对数据操作时 代助单位检查
    /// </summary>
    [Serializable]
    public class DoubleInClassEntity
    {
        /// <summary>
        /// Wraps a single double so it can be passed and shared by reference.
        /// </summary>
        public double DoubleValue;
    }
}
