using System;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 钥匙孔
    /// </summary>
    [Serializable]
    public class CDoorKeyHoleParam
    {
        /// <summary>
        /// 机床ID
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 机床ID
        /// </summary>
        public string MillingMachineId { get; set; }

        /// <summary>
        /// X坐标
        /// </summary>
        public double XCoor { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        public double YCoor { get; set; }

        /// <summary>
        /// 当前操作面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;

        /// <summary>
        /// 方向面
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// 箭头面
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;

        /// <summary>
        /// 与方向面的距离
        /// </summary>
        public double DistanceY { get; set; } = 100;

        /// <summary>
        /// 与箭头面的距离
        /// </summary>
        public double DistanceX { get; set; } = 100;

        /// <summary>
        /// 大圆的直径
        /// </summary>
        public double CircleGreatDiameter { get; set; } = 20;

        /// <summary>
        /// 小圆的直径
        /// </summary>
        public double CircleSmallDiameter { get; set; } = 10;

        /// <summary>
        /// 连圆距离
        /// </summary>
        public double DistanceBetweenCircles { get; set; } = 50;

        /// <summary>
        /// 铣刀深度
        /// </summary>
        public double Depth { get; set; } = 5;

        /// <summary>
        /// 轴Y正向为0，逆时针旋转。
        /// 0：加工在正向，长孔在正向
        /// 1：加工在反向，长孔在正向
        /// 2：加工在正向，长孔在反向
        /// 3：加工在反向，长孔在反向
        /// </summary>
        public int PlacementDirection { get; set; }

        /// <summary>
        /// 刀具号
        /// </summary>
        public string ToolNo = string.Empty;

        /// <summary>
        /// 是否需要加工
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// 铣刀顺逆
        /// </summary>
        public int ForwardOrBackwardMilling = 0;
    }
}
