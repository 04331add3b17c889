// Settings vocabularies that netCore compares its integer parameters with. The numbers follow the
// order in which the parameters' options are read by the code (0 = first/unset option).
namespace netCore.ParamHelper
{
    /// <summary>Tenon (dowel) types of a door dovetail; D and E are the slanted ones (StraightDowelType).</summary>
    public enum TenonTypeEnum
    {
        TypeA = 0,
        TypeB = 1,
        TypeC = 2,
        TypeD = 3,
        TypeE = 4,
    }

    /// <summary>How lamellos are laid out along an edge (ParamToLamello: createType).</summary>
    public enum LamelloCreateType
    {
        Amount = 0,
        Span = 1,
        CustomPoint = 2,
        MJ3425 = 3,
    }

    /// <summary>How a door handle is aligned on the panel (CDoorHandleParam.AdaptForPanel).</summary>
    public enum DoorhandleAdaptPanelType
    {
        None = 0,
        ShortAligned = 1,
        LongAligned = 2,
    }

    /// <summary>Degree/radian factors.</summary>
    public static class MainConstant
    {
        public const double RadToDegree = 180.0 / System.Math.PI;
        public const double DegreeToRad = System.Math.PI / 180.0;
    }
}

namespace netCore.HolesHelper
{
    /// <summary>Straight dowel types of a dovetail (same numbers as TenonTypeEnum D and E).</summary>
    public enum StraightDowelTypeEnum
    {
        WaistDowel = 3,
        WaistDowelDrill = 4,
    }

    /// <summary>GlobalProcessParamUtil.ToolMachineDirection: which way the tools work the beam.</summary>
    public enum ToolMachineDirectionEnum
    {
        FrontFaceMachine = 0,
        BackFaceMachine = 1,
        CustomAngleFront = 2,
    }
}

namespace netCore.Holes
{
    /// <summary>Which neighbour of the centre segment is walked to (0 = the vertex itself).</summary>
    public enum SidePosition
    {
        Null = 0,
        Next = 1,
        Pre = 2,
    }
}

namespace netCore.MapGObj
{
    /// <summary>Side-slot sewing type (CSlotParam.SlotSideType): 18 and 40 mm saw variants.</summary>
    public enum SlotSideSewingMachingTypeEnum
    {
        None = 0,
        SewingMachingTypeEnum18 = 1,
        SewingMachingTypeEnum40 = 2,
    }
}

namespace netCore.MachinePoints
{
    /// <summary>Lamello milling path order (GlobalProcessParamUtil.MillingToolPath).</summary>
    public enum ToolPath
    {
        OutToIn = 0,
        PositiveNegative = 1,
        NegativePositive = 2,
    }

    /// <summary>Milling direction codes as returned by CommonPosUtil.GetMachineDirectionForHandle (int).</summary>
    public static class CutFlagEnum
    {
        public const int 顺铣 = 1;
        public const int 逆铣 = 2;
    }

    /// <summary>Tool position types by the milling direction code.</summary>
    public enum EveryToolPosTypeEnum
    {
        None = 0,
        PositiveUp = 1,
        NegativeUp = 2,
    }

    /// <summary>Direction code viewed as a number (GetMachineDirectionForHandle returns int).</summary>
    public struct ToolTypeEnum
    {
        readonly int value;

        ToolTypeEnum(int value) { this.value = value; }

        public static explicit operator ToolTypeEnum(EveryToolPosTypeEnum type) { return new ToolTypeEnum((int)type); }

        public static implicit operator int(ToolTypeEnum type) { return type.value; }
    }
}

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>How DeviceHelper.GetExtendMillingVertexByDistance extends the ends (its int direction: 1, 2).</summary>
    public static class ExtendCase
    {
        public const int AutoC2PLineExtend = 1;
        public const int AutoRotateExtend = 2;
    }
}

namespace netCore.RotatePanel
{
    /// <summary>Anchor faces of machinable objects (BaseCamObject.AnchorFace is a face): None is no anchor.</summary>
    public static class AnchorDirection
    {
        public const netToolLib.OperatePlaneFlags None = netToolLib.OperatePlaneFlags.None;
    }
}

namespace netCore.Util
{
    /// <summary>Quadrant numbers of GlobalProcessParamUtil.CoorQuadrant (1..4).</summary>
    public static class BaseConst
    {
        public const int CoorQuadrantOne = 1;
        public const int CoorQuadrantTwo = 2;
        public const int CoorQuadrantThree = 3;
        public const int CoorQuadrantFour = 4;
    }

    /// <summary>GlobalProcessParamUtil.RoutlineStartEndSlowRule: when entry/exit is slowed.</summary>
    public enum RouteLineMxital
    {
        RouteLineNone = 0,
        RouteLineAll = 1,
        RouteLineOut = 2,
    }
}

namespace netHole
{
    /// <summary>Empty machining-id value (MachingSortEntity.ParentMachingId of a top-level entry).</summary>
    public static class CCore
    {
        public static readonly string NoneGuid = System.Guid.Empty.ToString();
    }

    /// <summary>Working direction of a drilling object.</summary>
    public enum WorkTypeEnum
    {
        Down = 0,
        Up = 1,
    }

    /// <summary>CBaseMilling.FromParamType: which parameter screen made the milling.</summary>
    public enum MillingFromParamTypeFlags
    {
        None = 0,
        Rectangle = 1,
        SideRCorner = 2,
    }

    /// <summary>Same numbers as MillingFromParamTypeFlags (CPanelUtil reads FromParamType).</summary>
    public enum SpecalMillingType
    {
        NONE = 0,
        SIDE_R = 2,
    }

    /// <summary>Quadrant numbers (1..4) of the CoorQuadrant setting.</summary>
    public enum CoorQuadrantEnum
    {
        PlusFirst = 1,
        PlusSecond = 2,
        PlusThird = 3,
        PlusForth = 4,
    }

    /// <summary>CoordinateMethod of a custom diagram: 0 absolute, 1 relative.</summary>
    public enum CoordinateFlags
    {
        Absolute = 0,
        Relative = 1,
    }

    /// <summary>Display text of an enum member.</summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class EnumAEmunAttribute : System.Attribute
    {
        public EnumAEmunAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
