using System;

namespace Obledex.Wood.EngTool
{
    /// <summary>
    /// 修改刀补的上下文
    /// </summary>
    public class ModifyToolContext
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public Int32 Value { get; set; }

        /// <summary>
        /// 检查
        /// </summary>
        public CheckFunction Check { get; set; }

        /// <summary>
        /// 检查方法
        /// </summary>
        /// <param name="value">检查的值</param>
        /// <param name="msg">错误消息</param>
        /// <returns></returns>
        public delegate bool CheckFunction(Int32 value, out string msg);
    }
}
