using System;
using netModel;
using System.Xml.Serialization;
using netModel.Enum;
using System.Xml.Schema;
using netModel.netG;
using netModel.Attachment;

namespace netModel.netG
{
    public enum CamObjectType
    {
        /// <summary>
        /// None is -1 so that zero means Hole; members after Slot take values 2 upward in
        /// declaration order, so new members belong at the end.
        /// </summary>
        None = -1,
        Hole = 0,
        Slot = 1,
        Lock, Lamello, Milling, DoorHandle, DoorGemel, DoorHinge, DoorLock, DoorStraightener, ObliqueSlot, DoorKeyHole, HeavenEarthSide, HeavenEarthUp, ObliqueHole, UniversalSlot, DoorCloser, SkeletalLine, SkeletonDoorBoardL, SkeletonDoorBoardT, WindowBlind,
        WaistDowel, Dovetail, TenonJointKnife, CustomDiagram, SpecialSlot, DoorHole
    }
}

namespace netModel.Enum
{
    /// <summary>
    /// The notes on PreMilling and InnerSlot may not describe those members; go by how they are
    /// used.
    /// </summary>
    public enum CamObjectMachineType
    {
        Normal = 0,
        InnerPart,
        FormingToolForSide,    // 成型侧面槽加工
        FormingToolClearAngle, // 清角类
        PreMilling,            // 循环加工
        InnerSlot,              // 预成型
        PreInnerSlotForDoorStraightener,
    };
}
