using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using netHole;
using netModel.netBmp;

namespace netHole.ObvoVik
{
    /// <summary>
    /// 板件信息
    /// </summary>
    [Serializable]
    public class Plank : CPanel
    {
        /// <summary>
        /// 板件ID
        /// </summary>
        public string plankId { get; set; }
        /// <summary>
        /// 模型ID
        /// </summary>
        public string modelId { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 合并加工单的编号
        /// </summary>
        public string mergeId { get; set; }
        /// <summary>
        /// 订单名称
        /// </summary>
        public string orderName { get; set; }
        /// <summary>
        /// 合并加工单的名称
        /// </summary>
        public string mergeName { get; set; }
        /// <summary>
        /// 房间ID
        /// </summary>
        public string roomId { get; set; }
        /// <summary>
        /// 房间名称
        /// </summary>
        public string roomName { get; set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        public string productId { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 板件类型
        /// </summary>
        public string plankType { get; set; }
        /// <summary>
        /// 产品基材
        /// </summary>
        public string baseMaterial { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string comment { get; set; }
        /// <summary>
        /// inners holds untyped items and is null until assigned.
        /// </summary>
        public List<object> inners { get; set; }
    }
}
