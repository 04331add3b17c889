using System;

namespace netModel.Enum
{
    /// <summary>
    /// 加工对象 所属的 机械运动线 类型（主要 用作排序，一般只分为 两种）
    /// </summary>
    public enum CamObjectMachineType
    {
        /// <summary>
        /// 普通非特殊（通用 DefaultSlave 等后续） （排序在 MachineOfControllerId 靠前）
        /// </summary>
        Normal,
        /// <summary>
        /// 内部件 （排序 InsertPart 靠前）
        /// </summary>
        InnerPart,

        /// <summary>
        /// 侧铣成型刀（排序 吸塑板QPCS靠前） 可以穿透板 （排序 铜板 靠前）
        /// </summary>
        FormingToolForSide,

        /// <summary>
        /// 成型刀 可以穿透板，主要是用于 留下离型角（可以是倒成型刀，也可以是正成型刀）
        /// </summary>
        FormingToolClearAngle,

        /// <summary>
        /// 预铣槽，用于门校直 的预铣槽 切除 深度 需要计算 ，按照板宽度和刀径计算
        /// </summary>
        PreMilling,

        /// <summary>
        /// 内部销
        /// </summary>
        InnerSlot,

        /// <summary>
        /// 门侧拉槽预铣刀  对于铜板异形工艺 支撑孔 ，类似预枪槽的概念
        /// 如果有此工艺的刀具 且板件有门侧拉工艺，需要差生预枪槽 （如果以前的型号用的预铣刀则之前加入特制刀槽 或者按照实际深度加入 都可以）
        /// </summary>
        PreInnerSlotForDoorStraightener,
    }

    /// <summary>
    /// 拉手子类型
    /// </summary>
    public enum HandleSubType
    {
        /// <summary>
        /// 普通
        /// </summary>
        Normal,
        /// <summary>
        /// 宽槽
        /// </summary>
        WideSlot,
        /// <summary>
        /// 窄槽
        /// </summary>
        NarrowSlot,
        /// <summary>
        /// 侧铣槽
        /// </summary>
        SideSlot,
        /// <summary>
        /// 内拉手
        /// </summary>
        InnerHandle,
    }

    /// <summary>
    /// 阻尼器类型
    /// </summary>
    public enum CloserTypeEnum
    {
        /// <summary>
        /// 推门侧
        /// </summary>
        PushDoorSide = 0,
        /// <summary>
        /// 框侧
        /// </summary>
        FrameSide = 1,
    }


    public enum CornerDirection
    {
        /// <summary>
        /// A minor arc spans less than 180°, a major arc more. Clockwise gives the "shun" arc
        /// direction.
        /// </summary>
        MinorArcClockWise,      //劣弧顺弧  圆弧两侧中包角小于 180门 为劣弧， 顺时针为顺弧
        MinorArcAntiClockWise,  //劣弧逆弧 
        MajorArcClockWise,    //  优弧 顺弧
        MajorArcAntiClockWise    //优弧逆弧
    }
}
