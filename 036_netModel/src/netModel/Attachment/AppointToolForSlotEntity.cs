using System;

namespace netModel.Attachment
{
    /// <summary>
    /// 记录小板件  强制特制刀的 信息
    /// </summary>
    [Serializable]
    public class AppointToolForSlotEntity
    {
        /// <summary>
        /// 符合条件槽需要的 深度
        /// </summary>
        public Double Depth { get; set; }
        /// <summary>
        /// 最终采用的 特制刀 宽度
        /// </summary>
        public Double Width { get; set; }
        /// <summary>
        /// 最终采用的 刀具编码
        /// </summary>
        public string ToolNo { get; set; }
    }

}
