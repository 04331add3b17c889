using System;
using System.Collections.Generic;
using netModel.Enum;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 门吸
    /// </summary>
    [Serializable]
    public class CDoorCloserParam
    {
        /// <summary>
        /// 当前机床
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 拉直入狗的代号
        /// </summary>
        public string OutMachineId { get; set; }

        /// <summary>
        /// 拉直出狗的代号
        /// </summary>
        public string OutMachineIdClearEdge { get; set; }

        /// <summary>
        /// 槽入狗
        /// </summary>
        public string InnerMachineId { get; set; }

        /// <summary>
        /// 当前操作面
        /// </summary>
        [Obsolete()]
        public OperatePlaneFlags CurMachiningFace { get; set; }

        /// <summary>
        /// 门吸类型
        /// </summary>
        public CloserTypeEnum CloserType { get; set; }

        /// <summary>
        /// 当前操作面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;

        /// <summary>
        /// 高度基准-深度方向
        /// </summary>
        public OperatePlaneFlags ZDirDatumFace = OperatePlaneFlags.Down;

        /// <summary>
        /// 箭头面
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;

        /// <summary>
        /// 方向面
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// Machine ids per machine style. The map starts empty, and a missing style is not filled
        /// in here.
        /// </summary>
        public Dictionary<MachineStyleEnum, string> MachineIdDic = new Dictionary<MachineStyleEnum, string>();

        /// <summary>
        /// 与XUp的距离
        /// </summary>
        public double DistanceXUp { get; set; } = 100;

        /// <summary>
        /// 与侧板的距离，实际上只有与该侧板背板方向相同的侧板会有值
        /// </summary>
        public double SideToDownPanel { get; set; } = 1;

        /// <summary>
        /// 门吸大槽的深度
        /// </summary>
        public double Depth { get; set; } = 3;

        /// <summary>
        /// 门吸大槽的长度（y）
        /// </summary>
        public double Length { get; set; } = 100;

        /// <summary>
        /// 门吸大槽的长度（Height）
        /// </summary>
        public double Width { get; set; } = 6;

        /// <summary>
        /// 门吸环形槽的深度
        /// </summary>
        public double DepthInner { get; set; } = 5;

        /// <summary>
        /// 门吸环形槽的长度（y）
        /// </summary>
        public double LengthInner { get; set; } = 50;

        /// <summary>
        /// 门吸环形槽的长度（Height）
        /// </summary>
        public double WidthInner { get; set; } = 3;

        /// <summary>
        /// 门吸中间槽的宽度
        /// </summary>
        public double ExtSlotWidth { get; set; } = 10;

        /// <summary>
        /// 门吸中间槽的长度
        /// </summary>
        public double ExtSlotLength { get; set; } = 120;

        /// <summary>
        /// 门吸中间槽的深度
        /// </summary>
        public double ExtSlotDepth { get; set; } = 10;

        /// <summary>
        /// 门吸中间槽距离门吸中间槽所在侧板的偏距
        /// </summary>
        public double ExtSlotBiasLong { get; set; } = 100;

        /// <summary>
        /// 门吸中间槽宽度的偏距
        /// </summary>
        public double ExtSlotBiasWidth { get; set; } = 5;

        /// <summary>
        /// 门吸中间槽刀具号
        /// </summary>
        public string ExtSlotToolNo { get; set; } = string.Empty;

        /// <summary>
        /// 门吸中间槽拉直刀具号
        /// </summary>
        public string ExtSlotToolNoClearEdge { get; set; } = string.Empty;

        /// <summary>
        /// 是否要插入板件中间，目前是门吸
        /// </summary>
        public bool IsInMiddleZ { get; set; } = false;

        /// <summary>
        /// 是否带中间槽
        /// </summary>
        public bool HasExtSlot { get; set; } = false;

        /// <summary>
        /// 大槽的Y坐标与小槽的Y坐标是否一致
        /// </summary>
        public bool IsNotSymmetry { get; set; } = false;

        /// <summary>
        /// 与小槽的距离
        /// </summary>
        public double InnerToOutDistance { get; set; } = 0;

        /// <summary>
        /// 是否优先拉直
        /// </summary>
        public bool IsClearAnglePrior { get; set; } = false;
        
        /// <summary>
        /// Plain integer code. Its meaning is set by the code that reads it.
        /// </summary>
        public int CleanEdgeDirection { get; set; } = 0;
        
        /// <summary>
        /// 是否需要加工
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// 刀具号
        /// </summary>
        public string ToolNo = string.Empty;

        /// <summary>
        /// 刀具号
        /// </summary>
        public string ToolNoClearEdge = string.Empty;

        /// <summary>
        /// 衬槽刀具号
        /// </summary>
        public string ToolNoInner = string.Empty;

        /// <summary>
        /// 贯通加减厚度
        /// </summary>
        public double ClearEdgeThickness { get; set; } = -1;

        /// <summary>
        /// 贯通进给速度
        /// </summary>
        public double ClearEdgeSpeed { get; set; } = -1;

        /// <summary>
        /// 破皮加减厚度
        /// </summary>
        public double BrokenSkinThickness { get; set; } = -1;

        /// <summary>
        /// 破皮进给速度
        /// </summary>
        public double BrokenSkinSpeed { get; set; } = -1;

        /// <summary>
        /// 贯通铣刀路顺逆
        /// </summary>
        public int ForwardOrBackwardMilling = 0;
    }
}
