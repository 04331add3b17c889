using System;
using System.Drawing;
using netDxf.Tables;
using netDxf.Units;
using netDxf.Entities;
using netDxf.Collections;
using netDxf;
using netDxf.Objects;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security;
using System.Security.Cryptography;
using System.Xml.Linq;
using netModel.netHole.EnumFlags;

namespace netModel
{
    /// <summary>
    /// Members are named by single letters and digits only; their meaning is not stated here, so
    /// keep names and order as they are, since any stored or serialized value depends on the
    /// implicit index 0 to 7.
    /// </summary>
    public enum Placement
    {
        N, M, N1, M1, S, R, S1, R1
    }

}

namespace netModel.netHole.EnumFlags
{
    //-------一些枚举类型-------

    public enum DoorHandlesType
    {
        /// <summary>
        /// Numbering starts at 1, so a default zero value of this type matches no named handle
        /// shape.
        /// </summary>
        OxHorn = 1,
        OxHornSmall = 2,
        InnerBuckle = 3,
        SemiCircleMoon = 4,
        CircleMoon = 5,
        SquareMoon = 6,
        ThroughOut = 7,
        UStyle = 8,        
        OxHornCircle = 9,
        OxHornSingleCircle = 10,
        SmallMoon = 11,
        OxHornLineCircle = 12,
        OxHornTwo = 13,
        OxHornSmallTwo = 14,
        OxHornThree = 15,
        OxHornSmallThree = 16,
        TriAngle = 17,
        InnerRectangle = 18,
        HorizontalInner = 19,
        /// <summary>
        /// The "2" variants were appended after 19 instead of placed beside their base shapes,
        /// keeping the existing numbers stable.
        /// </summary>
        OxHornThree2 = 20,
        OxHornSmallThree2 = 21
    }

    /// <summary>
    /// Starts at 1, so an unset zero field is not a valid lock shape.
    /// </summary>
    public enum DoorLockShapeType
    {
        Rectangle = 1,
        Circle = 2,
    }

}

namespace netModel.netG
{
    public enum SlotDirectionType
    {
        /// <summary>
        /// XY is 3, equal to X | Y, though the enum is not marked as flags.
        /// </summary>
        N = 0,
        X = 1,
        Y = 2,
        XY = 3
    }
}

namespace netModel.Enum
{
    public enum RotatePanelEnum
    {
        /// <summary>
        /// None is -1 so that zero stays Normal; the tens digit marks starting from the down face
        /// and 100 marks the symmetric variant, so DownToPISym = 100 + 10 + 2 = 112.
        /// </summary>
        None = -1,
        Normal = 0,
        UpToHalfPI = 1,
        UpToPI = 2,
        UpToThreePI = 3,
        DownToUp = 10,
        DownToHalfPI = 11,
        DownToPI = 12,
        DownToThreePI = 13,
        NormalSym = 100,
        UpToHalfPISym = 101,
        UpToPISym = 102,
        UpToThreePISym = 103,
        DownToUpSym = 110,
        DownToHalfPISym = 111,
        DownToPISym = 112,
        DownToThreePISym = 113,
    }

    /// <summary>
    /// Values are implicit 0 to 3; inserting a member shifts every value after it.
    /// </summary>
    public enum PanelRotateResultState
    {
        Original = 0,   //锁旋转后的正面面和 旋转前一样
        OriginalPI,     // 旋转到反面，即x rotate 180度， 0->pi
        Overturn,        // 翻转 正-> 反
        OverturnPI       // 翻转 反->正
    }

    public enum CloserTypeEnum
    {
        PushDoorSide = 0,
        FrameSide = 1
    }

    public enum HandleToolStyle
    {
        Normal = 0,
        SideSlot = 1,
        InnerMilling = 2,
        FormingTool = 3,
        InnerSlot = 4,
        ClearEdge = 5,
        HingePreSlot = 6
    }

    public enum SkeletalLineStyleEnum
    {
        Board = 0,
        Line = 1,
        DoubleSlotBoard = 2,
        DoubleSlotLine = 3
    }

    public enum SpecialPurposeEnum
    {
        Normal = 0,
        IsWoodenPin = 1,
        IsForLabel = 2
    }

    public enum SpecialSlotEnum
    {
        HingeStep = 0,
        HingeNormal = 1,
        DoorHole = 2,
        DoorEllipse = 3,
        DoorSlot = 4
    }

    public enum MachineStyleEnum
    {
        /// <summary>
        /// Values are implicit and run in declaration order, so new members must only be appended
        /// at the end or stored numbers will shift.
        /// </summary>
        Default, Hole,

        /// <summary>
        /// 侧面用配件钻
        /// </summary>
        HoleSide,
        /// <summary>
        /// 侧面用立式钻
        /// </summary>
        HoleVertical,
        /// <summary>
        /// 上面统孔
        /// </summary>
        HoleUp, HoleDown, Slot, SlotInner, SlotClearAngle,

        /// <summary>
        /// 折边用木封锁
        /// </summary>
        Lock, Lamello, Milling, MillingUp, MillingDown, MillingSide, MillingInnerSlot, MillingClearEdge,
        DoorHandle,
        DoorHandleNarrow, DoorHandleWide, DoorHandleInner, DoorHandleForming, DoorHandleInnerRectangleSlot,
        DoorHandleInnerCutSlot, DoorHandleClearEdge, DoorHandleThreeOut, DoorHandleSideSlot, DoorHandleExtendSlot,
        DoorGemel, DoorGemelBigHole, DoorGemelSmallHole,
        DoorHinge, DoorHingeHandle, DoorHingeHandlePreSlot, DoorHingeHandleInner, DoorHingeHandleClearEdge,
        DoorHingeHandleForming, DoorHingeOutSlot, DoorHingeOutSlotInner, DoorHingeOutSlotClearEdge,
        DoorHingeInnerSlot, DoorHingeInnerSlot2,
        DoorLock, DoorLockLabelHole, DoorLockHole, DoorLockOutSlot, DoorLockOutSlotInner,
        DoorLockOutSlotClearEdge, DoorLockInnerSlot, DoorLockKeyHole, DoorLockKeyHoleMilling,
        DoorLockCircleSlot, DoorLockRectInnerSlot, DoorLockRectInnerSlotIn,
        DoorStraightener, DoorStraightenerSlot, DoorStraightenerSlotInner,
        DoorStraightenerSlotForming, DoorStraightenerHole,
        ObliqueSlot,
        DoorKeyHole, DoorKeyHoleMilling,
        HeavenEarthSide, HeavenEarthSideOutSlot, HeavenEarthSideOutSlotClearEdge, HeavenEarthSideInnerSlot,
        HeavenEarthUp, HeavenEarthUpOutMilling, HeavenEarthUpOutMillingClearEdge, HeavenEarthUpInnerMilling,
        /// <summary>
        /// None sits in the middle with an implicit value, not zero; Default is the zero value of
        /// this type.
        /// </summary>
        None, ObliqueHole, UniversalSlot,
        DoorCloser, DoorCloserOutSlot, DoorCloserOutSlotInner, DoorCloserOutSlotClearEdge, DoorCloserInnerSlot,
        DoorCloserExtSlot, DoorCloserExtSlotClearEdge, SkeletalLineThroughFront, SkeletalLineThroughBack, SkeletalLineThroughLeft, SkeletalLineThroughRight, SkeletalLines,
        SkeletalLineBoard, SkeletonDoorBoardL, SkeletonBoardLShape, SkeletonBoardLCut,
        SkeletonDoorBoardT, SkeletonBoardTShape, SkeletonBoardTCut, WindowBlind,
        WaistDowel, Dovetail, DovetailObliqueMale, DovetailObliqueMaleVertical,
        DovetailObliqueFemale, DovetailObliqueFemaleSide, DovetailBlindTenonMale, DovetailBlindTenonFemale,
        DovetailBlindTenonOblique,TenonJointKnife,
        CustomDiagram, CustomDiagramClearEdge, CustomDiagramAttachRectangle,
        CustomDiagramAttachRectangleClearEdge, CustomDiagramAttachHole,
        SpecialSlotHingeStep, SpecialSlotHingeStepPre, SpecialSlotHingeStepClearEdge,
        SpecialSlotHingeNormal, SpecialSlotDoorLockSlot,
        SpecialSlotHingeNormalPre, SpecialSlotHingeNormalClearEdge, SpecialSlotDoorSlot,
        SpecialSlotDoorSlotClearEdge, DoorHoleMilling
    }

    /// <summary>
    /// 旋转90度，得到的当前图型，角点顶点的类型。与这个角点的最终加工方向有关
    /// </summary>
    public enum VertexLineDirectionEnum
    {
        /// <summary>
        /// Members after None take values 1 to 6 in order.
        /// </summary>
        None = 0,
        AxisX,
        AxisY,
        PreJoin,
        NextJoin,
        PreArcTangent,
        NextArcTangent
    }

    /// <summary>
    /// 输送板异形下的见金洞加工视图的显示方式
    /// </summary>
    public enum SpacialSlotViewVertexType
    {
        /// <summary>
        /// Same numbering as LockViewVertexType's first three members.
        /// </summary>
        None = 0,           //不显示
        Default = 1,        //在封边视图,不是在加工视图
        Machining = 2,      //区分孔的加工方向
    }

    /// <summary>
    /// 3D视图中铣刀绘图显示的模式
    /// </summary>
    public enum MillingFor3DVertexShowType
    {
        Default = 0,
        ShowVertex,
    }
}
