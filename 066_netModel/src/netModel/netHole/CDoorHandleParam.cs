/*
 * Parameter set for one door handle cut. It holds the sizes of the main, narrow, inner and side
 * slots, the corner radii, tool numbers, machine ids, and the skin-breaking and edge-clearing
 * settings. The constructor that takes a DoorHandlesType overrides some initializer defaults per
 * handle family. It then sets edge-clearing and skin-breaking values shared by all types.
 * DeepCopySelf builds a new object through that constructor and then copies the listed members
 * over it. These include inherited ones such as CurFace, ArrowFace, Direction, ToolNo and
 * IsProcess.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netToolLib;
using netModel.netUiData;
using netModel.netG;
using netModel.Enum;
using netModel.netHole.EnumFlags;


namespace netModel.netHole
{
    /// <summary>
    /// 铰链槽参数
    /// </summary>
    [Serializable]
    public class CDoorHandleParam : BaseParam3D
    {
        /// <summary>
        /// Sets no other member, so ClearEdgeThickness, ClearEdgeSpeed, BrokenSkinThickness and
        /// BrokenSkinSpeed stay at their -1 initializers. The typed constructor sets them to 2,
        /// 1500, 5 and 1500 instead.
        /// </summary>
        public CDoorHandleParam()
        {
            DoorHandleType = DoorHandlesType.OxHorn;
        }

        /// <summary>
        /// Initializers run before this body, so each case overrides only what differs for its
        /// family. A type with no case keeps the initializer values, such as Length 20, Width 10,
        /// Depth 10, Radius 10 and DistanceY 20.
        /// </summary>
        public CDoorHandleParam(DoorHandlesType dType)
        {
            DoorHandleType = dType;
            switch (DoorHandleType)
            {
                // The two- and three-part ox-horn variants share one 100 by 20 slot, 10 deep, with
                // Radius, Radius2, Radius3, Radius4 and BigRadius all set to 0.
                case DoorHandlesType.OxHornTwo:
                case DoorHandlesType.OxHornSmallTwo:
                case DoorHandlesType.OxHornThree:
                case DoorHandlesType.OxHornSmallThree:
                case DoorHandlesType.OxHornThree2:
                case DoorHandlesType.OxHornSmallThree2:
                    this.Length = 100;
                    this.Width = 20;
                    this.Depth = 10;
                    this.Radius = 0;
                    this.Radius2 = 0;
                    this.Radius3 = 0;
                    this.Radius4 = 0;
                    this.BigRadius =0;
                    // Only the two Three2 variants set a 3 by 2 inner slot. The other four in this
                    // group keep InnerSlotWidth and InnerSlotHeight at 10.
                    if (DoorHandleType == DoorHandlesType.OxHornThree2 || DoorHandleType == DoorHandlesType.OxHornSmallThree2)
                    {
                        this.InnerSlotWidth = 3;
                        this.InnerSlotHeight = 2;
                    }

                    break;

                // Same sizes and zero radii as the ox-horn group, plus DistanceY 5 in place of the
                // default 20.
                case DoorHandlesType.TriAngle:
                    this.Length = 100;
                    this.DistanceY = 5;
                    this.Width = 20;
                    this.Depth = 10;
                    this.Radius = 0;
                    this.Radius2 = 0;
                    this.Radius3 = 0;
                    this.Radius4 = 0;
                    this.BigRadius = 0;

                    break;

                // Same values as the ox-horn group, without the inner slot change.
                case DoorHandlesType.InnerRectangle:
                    this.Length = 100;
                    this.Width = 20;
                    this.Depth = 10;
                    this.Radius = 0;
                    this.Radius2 = 0;
                    this.Radius3 = 0;
                    this.Radius4 = 0;
                    this.BigRadius = 0;

                    break;

                // Outer 100 by 80 at depth 2, with NarrowLength 80, NarrowWidth 60, NarrowDepth 8
                // and SideLen 30; all radii are 0.
                case DoorHandlesType.HorizontalInner:
                    this.Length = 100;
                    this.Width = 80;
                    this.NarrowLength = 80;
                    this.NarrowWidth = 60;
                    this.NarrowDepth = 8;
                    this.Depth = 2;
                    this.SideLen = 30;
                    this.Radius = 0;
                    this.Radius2 = 0;
                    this.Radius3 = 0;
                    this.Radius4 = 0;
                    this.BigRadius = 0;
                    break;
                // Only DistanceY changes, to 0. Radius stays 10, and Radius2 to Radius4 stay -1.
                case DoorHandlesType.OxHorn:
                case DoorHandlesType.OxHornSmall:
                    this.DistanceY = 0;
                    break;
                case DoorHandlesType.SmallMoon:
                    this.Radius = 0;
                    break;
                // Radius and InnerSlotWidth take -1, the same value Radius2 to Radius4 start with.
                case DoorHandlesType.InnerBuckle:
                    this.Radius = -1;
                    this.InnerSlotWidth = -1;
                    break;
                // Only InnerSlotWidth changes, to -1; the other sizes keep their initializers.
                case DoorHandlesType.OxHornCircle:
                case DoorHandlesType.OxHornSingleCircle:
                    this.InnerSlotWidth = -1;
                    break;
            }
            // Runs after the switch for every type, replacing the -1 initializers. DeepCopySelf
            // later overwrites these four with the source's own values.
            this.ClearEdgeThickness = 2 ;
            this.ClearEdgeSpeed = 1500;
            this.BrokenSkinThickness = 5;
            this.BrokenSkinSpeed = 1500;
        }

        /// <summary>
        /// These four ids have no initializer and start null, unlike ToolNoInner, ToolNoClearEdge
        /// and ToolNoSlotSide, which start empty.
        /// </summary>
        public string MachineId { get; set; }
        public string NarrowMachineId { get; set; }
        public string WideMachineId { get; set; }
        public string RectInnerSlotMachineId { get; set; }

        /// <summary>
        /// DeepCopySelf assigns this reference, not a new dictionary, so a copy and its source
        /// share one dictionary and an edit through either shows in both.
        /// </summary>
        public Dictionary<MachineStyleEnum, string> MachineIdDic = new Dictionary<MachineStyleEnum, string>();

        /// <summary>
        /// Plain fields defaulting to DoorHandle; DeepCopySelf carries them over, but ObjectType
        /// returns DoorHandle whatever they hold.
        /// </summary>
        public CamObjectType SourceType = CamObjectType.DoorHandle;
        public MachineStyleEnum MachineStyle = MachineStyleEnum.DoorHandle;

        /// <summary>
        /// Starts at 0; DeepCopySelf copies it like the other members.
        /// </summary>
        public int SelfInterfPointsCount;
        public double XCoor { get; set; }
        public double YCoor { get; set; }
        /// <summary>
        /// 面板适配加工(0否)
        /// </summary>
        public int AdaptForPanel { get; set; }

        /// <summary>
        /// 槽间距离
        /// </summary>
        public double DistanceX2 { get; set; }
        /// <summary>
        /// 钻入点选择
        /// </summary>
        public bool CutThrough { get; set; }
        /// <summary>
        /// 清边方向
        /// </summary>
        public int CleanEdgeDirection { get; set; }
        /// <summary>
        /// 加工方向
        /// </summary>
        public int MachingDirection { get; set; }
        /// <summary>
        /// 加工方式
        /// </summary>
        public int MachingType { get; set; }

        /// <summary>
        /// 增加特殊小飞角（左右小于6MM）（0否）
        /// </summary>
        public bool ArcSpecialNoQurant { get; set; }
        /// <summary>
        /// 竖孔加工
        /// </summary>
        public bool RadiusForDistanceY { get; set; }

        /// <summary>
        /// IsDistanceMiddle, ClearEdgeBias and OffsetDistance have no initializer, so they start
        /// false and 0 and no constructor case sets them.
        /// </summary>
        public bool IsDistanceMiddle { get; set; }

        public double ClearEdgeBias { get; set; }

        public double OffsetDistance { get; set; }


        /// <summary>
        /// Fixed at DoorHandle, independent of the SourceType and MachineStyle fields.
        /// </summary>
        public override CamObjectType ObjectType
        {
            get
            {
                return CamObjectType.DoorHandle;
            }
        }
        /// <summary>
        /// Defaults to OxHorn and is assigned by both constructors. DeepCopySelf passes it to the
        /// constructor and assigns it again in its initializer, so the copy's value is the source's
        /// either way.
        /// </summary>
        public DoorHandlesType DoorHandleType { get; set; } = DoorHandlesType.OxHorn;
        /// <summary>
        /// 槽长
        /// </summary>
        public double Length { get; set; } = 20;
        /// <summary>
        /// 槽宽
        /// </summary>
        public double Width { get; set; } = 10;
        /// <summary>
        /// 侧边长
        /// </summary>
        public double SideLen { get; set; } = 10;
        /// <summary>
        /// 槽深
        /// </summary>
        public double Depth { get; set; } = 10;
        /// <summary>
        /// 距离右边侧的距离
        /// </summary>
        public double DistanceX { get; set; } = 200;
        /// <summary>
        /// 内槽刀具是否有效
        /// </summary>
        public bool IsInnerToolValid;
        /// <summary>
        /// 内槽的刀具号
        /// </summary>
        public string ToolNoInner = string.Empty;
        /// <summary>
        /// 清角刀是否有效
        /// </summary>
        public bool IsClearEdgeToolValid;
        /// <summary>
        /// 清角刀的刀具号
        /// </summary>
        public string ToolNoClearEdge = string.Empty;
        /// <summary>
        /// 内槽加长
        /// </summary>
        public double InnerSlotLengthen;
        /// <summary>
        /// 是否激活内槽
        /// </summary>
        public bool IsEmbeddedSideSlotActive = true;
        /// <summary>
        /// Inner slot sizes start at 10. Only the Three2 ox-horn variants, InnerBuckle and the two
        /// circle types change them in the typed constructor, and no case touches InnerSlotZCoor.
        /// </summary>
        public double InnerSlotWidth = 10;
        public double InnerSlotZCoor = 10;
        public double InnerSlotHeight = 10;

        /// <summary>
        /// 狭长：槽长
        /// </summary>
        public double NarrowLength { get; set; } = 25;
        /// <summary>
        /// 狭长：槽深
        /// </summary>
        public double NarrowDepth { get; set; } = 2;
        /// <summary>
        /// 狭长：槽宽
        /// </summary>
        public double NarrowWidth { get; set; } = 6;

        /// <summary>
        /// 侧边倾斜角度
        /// </summary>
        public double SideAngle { get; set; } = 45;

        /// <summary>
        /// 侧边仰角度
        /// </summary>
        public double SideDownAngle { get; set; } = 10;
        /// <summary>
        /// 四删统一
        /// </summary>
        public bool RadiusUnanimous { get; set; } = true;
        /// <summary>
        /// 半径
        /// </summary>
        public double Radius { get; set; } = 10;
        /// <summary>
        /// 第二个半径
        /// </summary>
        public double Radius2 { get; set; } = -1;
        /// <summary>
        /// 第三个半径
        /// </summary>
        public double Radius3 { get; set; } = -1;
        /// <summary>
        /// 第四个半径
        /// </summary>
        public double Radius4 { get; set; } = -1;

        /// <summary>
        /// 大半径
        /// </summary>
        public double BigRadius { get; set; } = 10;
        /// <summary>
        /// 圆类之间距离
        /// </summary>
        public double DistanceY { get; set; } = 20;

        /// <summary>
        /// 侧边槽类型
        /// </summary>
        public int SlotSideType { get; set; } = 2;
        /// <summary>
        /// 侧边槽是否激活
        /// </summary>
        public bool SlotSideIsActive { get; set; }
        /// <summary>
        /// The side slot sizes have no initializer and stay 0 unless set from outside; no
        /// constructor case changes them.
        /// </summary>
        public double SlotSideLength { get; set; }
        public double SlotSideInnerDistance { get; set; }
        public double SlotSideInnerWidth { get; set; }
        public double SlotSideWidth { get; set; }
        public double SlotSideThickness { get; set; }
        /// <summary>
        /// 侧边槽扩展是否激活
        /// </summary>
        public bool SlotSideExtendIsActive { get; set; }
        /// <summary>
        /// The extension sizes also start at 0 and are copied one by one in DeepCopySelf.
        /// </summary>
        public double SlotSideWidthExtend { get; set; }
        public double SlotSideThicknessExtend { get; set; }
        public double SlotSideLengthExtend { get; set; }
        /// <summary>
        /// 侧边槽刀具号
        /// </summary>
        public string ToolNoSlotSide = string.Empty;
        /// <summary>
        /// 内槽的刀具号
        /// </summary>
        public string ToolNoSlotInner;

        /// <summary>
        /// 为计算方式是否通过
        /// </summary>
        public bool PassChecked = true;



        /// <summary>
        /// 是否需要断边 ； 0：不需要，1：需要断边，需要清边
        /// </summary>
        public int NeedBrokenSide { get; set; } = 1;

        /// <summary>
        /// 是否需要清边  ； 0：不需要，1：需要清边
        /// </summary>
        public int NeedClearEdge { get; set; } = 1;

        /// <summary>
        /// 清边轨迹类型  ； 0：不需要轨迹线，1：需要轨迹线
        /// </summary>
        public int ClearEdgeNeedLine { get; set; } = 1;

        /// <summary>
        /// 断边厚度
        /// </summary>
        public double BrokenSkinThickness { get; set; } = -1;

        /// <summary>
        /// 断边转速
        /// </summary>
        public double BrokenSkinSpeed { get; set; }= -1;

        /// <summary>
        /// 清边厚度
        /// </summary>
        public double ClearEdgeThickness { get; set; } = -1;

        /// <summary>
        /// 清边转速
        /// </summary>
        public double ClearEdgeSpeed { get; set; }= -1;

        /// <summary>
        /// 复制自身
        /// </summary>
        public CDoorHandleParam DeepCopySelf()
        {
            // The object initializer runs after the constructor body, so the type-dependent
            // defaults are applied first and then replaced by the source's values. Any member not
            // named in the initializer keeps what the constructor gave it.
            CDoorHandleParam copy = new CDoorHandleParam(DoorHandleType)
            {
                CurFace = this.CurFace,
                ArrowFace = this.ArrowFace,
                Direction = this.Direction,
                XCoor = this.XCoor,
                YCoor = this.YCoor,
                DoorHandleType = this.DoorHandleType,
                Width = this.Width,
                SideLen = this.SideLen,
                Length = this.Length,
                AdaptForPanel = this.AdaptForPanel,
                DistanceX2 = this.DistanceX2,
                DistanceX = this.DistanceX,
                Depth = this.Depth,
                ToolNo = this.ToolNo,
                IsInnerToolValid = this.IsInnerToolValid,
                ToolNoInner = this.ToolNoInner,
                IsClearEdgeToolValid = this.IsClearEdgeToolValid,
                ToolNoClearEdge = this.ToolNoClearEdge,
                InnerSlotLengthen = this.InnerSlotLengthen,
                InnerSlotWidth = this.InnerSlotWidth,
                InnerSlotZCoor = this.InnerSlotZCoor,
                InnerSlotHeight = this.InnerSlotHeight,
                ToolNoSlotInner = this.ToolNoSlotInner,
                CleanEdgeDirection = this.CleanEdgeDirection,
                MachingDirection = this.MachingDirection,
                MachingType = this.MachingType,
                NarrowLength = this.NarrowLength,
                NarrowDepth = this.NarrowDepth,
                NarrowWidth = this.NarrowWidth,
                SideAngle = this.SideAngle,
                SideDownAngle = this.SideDownAngle,
                RadiusUnanimous = this.RadiusUnanimous,
                RadiusForDistanceY = this.RadiusForDistanceY,
                ArcSpecialNoQurant = this.ArcSpecialNoQurant,
                Radius = this.Radius,
                Radius2 = this.Radius2,
                Radius3 = this.Radius3,
                Radius4 = this.Radius4,
                BigRadius = this.BigRadius,
                DistanceY = this.DistanceY,
                SlotSideIsActive = this.SlotSideIsActive,
                IsEmbeddedSideSlotActive = this.IsEmbeddedSideSlotActive,
                SlotSideType = this.SlotSideType,
                SlotSideLength = this.SlotSideLength,
                SlotSideInnerDistance = this.SlotSideInnerDistance,
                SlotSideInnerWidth = this.SlotSideInnerWidth,
                SlotSideWidth = this.SlotSideWidth,
                SlotSideThickness = this.SlotSideThickness,
                SlotSideExtendIsActive = this.SlotSideExtendIsActive,
                SlotSideWidthExtend = this.SlotSideWidthExtend,
                SlotSideThicknessExtend = this.SlotSideThicknessExtend,
                SlotSideLengthExtend = this.SlotSideLengthExtend,
                ToolNoSlotSide = this.ToolNoSlotSide,
                IsProcess = this.IsProcess,
                PassChecked = this.PassChecked,
                IsDistanceMiddle = this.IsDistanceMiddle,
                CutThrough = this.CutThrough,
                NeedBrokenSide = this.NeedBrokenSide,
                NeedClearEdge = this.NeedClearEdge,
                ClearEdgeNeedLine = this.ClearEdgeNeedLine,
                ClearEdgeBias = this.ClearEdgeBias,
                BrokenSkinThickness = this.BrokenSkinThickness,
                BrokenSkinSpeed = this.BrokenSkinSpeed,
                ClearEdgeThickness = this.ClearEdgeThickness,
                ClearEdgeSpeed = this.ClearEdgeSpeed,
                OffsetDistance = this.OffsetDistance,
                MachineId = this.MachineId,
                NarrowMachineId = this.NarrowMachineId,
                WideMachineId = this.WideMachineId,
                RectInnerSlotMachineId = this.RectInnerSlotMachineId,
                MachineIdDic = this.MachineIdDic,
                SourceType = this.SourceType,
                MachineStyle = this.MachineStyle,
                SelfInterfPointsCount = this.SelfInterfPointsCount
            };
            // Value members are independent of the source; string members point to the same
            // immutable strings, and MachineIdDic is shared.
            return copy;
        }
    }
}
