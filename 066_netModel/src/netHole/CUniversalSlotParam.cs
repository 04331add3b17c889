using System;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 来自干燥炉 堆框上面的门板是会有误差的，
    /// 这个误差体现在两个地方：
    /// 1.开孔位置部分误差
    /// 2.板件意外长宽有偏差的地方
    /// </summary>
    [Serializable]
    public class CUniversalSlotParam
    {
        /// <summary>
        /// 机床ID
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 半径
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// 当前操作面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;

        /// <summary>
        /// 箭头面
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Left;

        /// <summary>
        /// 方向面
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// 与方向面的距离
        /// </summary>
        public double StartDistanceD { get; set; } = 100;

        /// <summary>
        /// 与箭头面的距离
        /// </summary>
        public double StartDistanceA { get; set; } = 100;

        /// <summary>
        /// 与方向面的距离
        /// </summary>
        public double EndDistanceD { get; set; } = 100;

        /// <summary>
        /// 与箭头面的距离
        /// </summary>
        public double EndDistanceA { get; set; } = 200;

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; } = 10;

        /// <summary>
        /// 深度
        /// </summary>
        public double Depth { get; set; } = 10;

        /// <summary>
        /// 刀具号
        /// </summary>
        public string ToolNo = string.Empty;

        /// <summary>
        /// 是否需要加工
        /// </summary>
        public bool IsProcess = true;
    }
}
