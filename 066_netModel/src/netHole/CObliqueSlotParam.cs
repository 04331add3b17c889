/*
 * Serializable parameter bag for creating an oblique slot. It holds the machine, an angle
 * defaulting to 45, the current face (Up), the direction face (Back) and the arrow face (Right), a
 * tool number, depth and compensation lengths, feed and processing choices, and an optional custom
 * hypotenuse. It has no logic of its own, and consumers read its members directly.
 * CDoorBegoniaParam.ObliqueSlot holds one of these next to its IsAddObliqueSlot flag.
 */
using System;
using netDxf;
using netToolLib;


namespace netHole
{
    [Serializable]
    public class CObliqueSlotParam
    {
        /// <summary>
        /// 机床ID
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 夹角
        /// </summary>
        public double Angle { get; set; } = 45;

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
        /// 刀具号
        /// </summary>
        public string ToolNo = string.Empty;

        /// <summary>
        /// 是否需要加工
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// 离当前操作面的Z深度
        /// </summary>
        public double DepthLeave { get; set; }

        /// <summary>
        /// 下补偿长
        /// </summary>
        public double BuckleLenUp;

        /// <summary>
        /// 下补偿短
        /// </summary>
        public double BuckleLenDown;

        /// <summary>
        /// 下切方式
        /// </summary>
        public int FeedDirection;

        /// <summary>
        /// 反ji路线额外增加长度
        /// </summary>
        public double RebackSafeDistance { get; set; } = 50;

        /// <summary>
        /// The tool type and both processing-method codes default to the enum default and 0. The
        /// broken-skin, speed and cut-depth values below also start at 0, whereas the matching
        /// CDoorCloserParam values start at -1.
        /// </summary>
        public CreateObliqueSlotToolType CurrentCreateObliqueSlotToolType { get; set; }

        public int CurrentCreateObliqueSlotProcessingMethod { get; set; } = 0;

        public int CurrentCreateObliqueSlotProMethodForSaw { get; set; } = 0;

        public double BrokenSkinThickness { get; set; } = 0;

        public double BrokenSkinSpeed { get; set; } = 0;

        public double MachiningSpeed { get; set; } = 0;

        public double MaxCutDepthSingleTime { get; set; } = 0;

        /// <summary>
        /// 是否自定义斜边
        /// </summary>
        public bool IsHypotenuseCustomize { set; get; } = false;

        /// <summary>
        /// 自定义斜边的起点和终点
        /// </summary>
        public Tuple<Vector2, Vector2> HypotenuseStartEndPoint
        {
            // Starts null until it is set, and sits beside the IsHypotenuseCustomize flag.
            set; get;
        }
    }
}
