/*
 * Wraps one GlobalProcessParam record of machine and processing settings and presents it to the
 * processing code as typed properties. Integer switches become booleans by comparing with 1, a few
 * nullable values get fallbacks or are unwrapped, and axis IDs are chosen from the device type,
 * the station and the paw count. The constructor fixes the work area, station type, channel name
 * and per-run parameter dictionary. SetPropertyValue then loads new values into paramEntity and
 * raises the update flags through the write-only IsNeedUpdate. Most of those flags sit beside a
 * cached field declared at the end of the class, and the device predicates reread DeviceTypeAll on
 * every call.
 */
using netHoleModel;
using netModel;
using netModel.Attachment;
using netModel.Param;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netG;

namespace netCore.Model
{
    [Serializable]
    public partial class GlobalProcessParamUtil
    {
        /// <summary>
        /// Public flag that starts false. It is a plain field, so any holder of this object can set
        /// or clear it, and IsNeedUpdate does not reset it.
        /// </summary>
        public bool HasInitAxis = false;

        /// <summary>
        /// 全局设备加工参数实体
        /// </summary>
        public GlobalProcessParam paramEntity { get; set; } = new GlobalProcessParam();

        /// <summary>
        /// Starts as an empty list of four-double tuples that callers fill. Neither IsNeedUpdate
        /// nor SetPropertyValue touches it, so its entries survive a parameter reload unless a
        /// caller clears them.
        /// </summary>
        public List<Tuple<double, double, double, double>> UnProcessedSunkenPoints = new List<Tuple<double, double, double, double>>();

        /// <summary>
        /// Device model that drives the drill-layout predicates below and the choice in X1AxisID
        /// and X2AxisID. It has no initializer, so it holds the enum's default value until
        /// assigned. Each predicate reads it on every call, so reassigning it changes their results
        /// at once.
        /// </summary>
        public DeviceTypeEnum DeviceTypeAll { get; set; }
        /// <summary>
        /// 是否是直立式门工艺
        /// </summary>
        public bool IsDoorWallStyle
        {
            get
            {
                // Passes DeviceTypeAll to DeviceTypeHelper.IsPTPAndDoorWallDevice. HasOnlyOneDrill
                // makes the same call, so a door-wall style device also counts as single-drill
                // unless it is Draderix_BAZIN_DTST_T2_CP.
                return DeviceTypeHelper.IsPTPAndDoorWallDevice(DeviceTypeAll);
            }
        }
        /// <summary>
        /// 是否只有直立式门工艺
        /// </summary>
        public bool IsOnlyDoorWallDevice
        {
            get
            {
                // Uses DeviceTypeHelper.IsDoorWallDevice rather than the combined
                // PTP-and-door-wall check used by IsDoorWallStyle, so the two properties can give
                // different answers for the same DeviceTypeAll.
                return
                   DeviceTypeHelper.IsDoorWallDevice(DeviceTypeAll);
            }
        }
        /// <summary>
        /// 是否单上钻设备
        /// </summary>
        public bool HasOnlyOneDrill
        {
            // The early return for Draderix_BAZIN_DTST_T2_CP must stay ahead of the other tests.
            // It forces false even when the helper check would match, and that in turn makes
            // IsDoubleUpDrillDevice true for that model.
            get
            {
                // 此处如果是五面机或者PTP要移到上边的值判断里面，避免影响到
                if (DeviceTypeAll == DeviceTypeEnum.Draderix_BAZIN_DTST_T2_CP) return false;

                // True for the single-drill PTP model and for any type that
                // DeviceTypeHelper.IsPTPAndDoorWallDevice accepts. Every other type falls through
                // to false.
                if (DeviceTypeAll == DeviceTypeEnum.Draderix_PTP_SINGLEDRILL
                    || DeviceTypeHelper.IsPTPAndDoorWallDevice(DeviceTypeAll))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 是否单上钻
        /// </summary>
        public bool IsSingleUpDrillDevice
        {
            get
            {
                // Only these two exact enum members count as single-up-drill. Any other model is
                // reported as double-up by IsDoubleUpDrillDevice unless HasOnlyOneDrill catches
                // it.
                if (DeviceTypeAll == DeviceTypeEnum.Draderix_PTDTFS_TA_CP
                    || DeviceTypeAll == DeviceTypeEnum.Draderix_PTPDTFS_CP)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 是否双上钻
        /// </summary>
        public bool IsDoubleUpDrillDevice
        {
            get
            {
                // Derived, not stored: a device is double-up when it is neither single-up nor
                // one-drill. Example: Draderix_PTDTFS_TA_CP makes IsSingleUpDrillDevice true, so
                // this is false. Draderix_BAZIN_DTST_T2_CP is rejected by both tests, so this is
                // true. Any type matched by neither property also ends up true.
                return !IsSingleUpDrillDevice
                    && !HasOnlyOneDrill;
            }
        }

        /// <summary>
        /// 双下钻
        /// </summary>
        public bool IsDoubleDownDrillDevice
        {
            get
            {
                // Checked by plain equality against three members and independent of the up-drill
                // properties above, so nothing here stops a device from matching both this and
                // IsDoubleUpDrillDevice.
                return DeviceTypeAll == DeviceTypeEnum.Draderix_DTST_Down
                    || DeviceTypeAll == DeviceTypeEnum.Draderix_DTST_Up
                    || DeviceTypeAll == DeviceTypeEnum.Draderix_5Sides_DriveDrill_CP;
            }
        }

        /// <summary>
        /// 记录PID定位文件，用于合并定位
        /// </summary>
        public string TaskPIDCycFilePath = "";

        public int TaskCycLabelAndDrillProcessMode = 3;

        /// <summary>
        /// Fixes the per-run identity of the object from the work area and the parameter
        /// dictionary. paramEntity starts as a fresh GlobalProcessParam and receives values only
        /// later, through SetPropertyValue or its public setter.
        /// </summary>
        public GlobalProcessParamUtil(int curWorkArea, Dictionary<string, object> processParames)
        {
            // Only work area 1 maps to the PTP station; any other value, including 0 or a negative
            // number, selects PTP_DrillWork. Example: curWorkArea 2 gives PTP_DrillWork, which
            // makes X1AxisID return X3AxisID unless DeviceTypeAll is Draderix_PTP_ONLYDRILL.
            StationType = curWorkArea == 1 ? StationTypeEnum.PTP : StationTypeEnum.PTP_DrillWork;
            CurWorkArea = curWorkArea;
            // Stores the caller's dictionary reference, not a copy, so later changes the caller
            // makes to that dictionary show up through ProcessParames. A null argument is stored
            // as it is.
            ProcessParames = processParames;
            // Must run after StationType is assigned because it reads that property: PTP_DrillWork
            // gives "Ch1" and PTP gives "Ch0". Example: curWorkArea 1 gives PTP and therefore
            // "Ch0".
            CurrentChannelName = StationType == StationTypeEnum.PTP_DrillWork ? "Ch1" : "Ch0";
        }
        /// <summary>
        /// Loads a new parameter set into an existing instance. The dictionary entries are written
        /// into paramEntity by CommonHelper.SetPropertyValue, and the wrapper properties in this
        /// class read paramEntity live, so they show the new values on their next read.
        /// </summary>
        public static void SetPropertyValue(GlobalProcessParamUtil sixSideDrillParamUtil, Dictionary<string, object> dicval)
        {
            // Uses the write-only IsNeedUpdate to write true into each update flag before the new
            // values arrive, so the cached fields paired with those flags are marked for reloading
            // together.
            sixSideDrillParamUtil.IsNeedUpdate = true;
            // Clears the dust-cover lookup directly instead of through a flag, so it cannot be
            // reused after the new parameters are loaded.
            sixSideDrillParamUtil.DustCoverDistableDic = null;
            // The object is passed by reference and cannot be replaced by the call, so the same
            // paramEntity instance receives the values and any other reference to it sees them
            // too. The third argument is passed as false.
            CommonHelper.SetPropertyValue(sixSideDrillParamUtil.paramEntity, dicval, false);
        }

        /// <summary>
        /// 工件定位后的板X1点的位置
        /// </summary>
        public double? PlyWoodX1IniPos
        {
            // Returned as a nullable double straight from paramEntity. Null means no position is
            // stored, so callers must test HasValue before treating it as a coordinate.
            get
            {
                return paramEntity.PlyWoodX1IniPos;
            }
        }

        /// <summary>
        /// 工件定位后的板X2点的位置
        /// </summary>
        public double? PlyWoodX2IniPos
        {
            // Same nullable pass-through as PlyWoodX1IniPos, for the X2 point.
            get
            {
                return paramEntity.PlyWoodX2IniPos;
            }
        }
        /// <summary>
        /// The constructor overwrites the initializer value. The private setter keeps the station
        /// fixed from outside the class, which keeps CurrentChannelName and the X1/X2 axis choice
        /// consistent with it.
        /// </summary>
        public StationTypeEnum StationType { get; private set; } = StationTypeEnum.PTP;

        /// <summary>
        /// 当前通道名称
        /// </summary>
        public string CurrentChannelName { get; private set; } = "";

        /// <summary>
        /// 当前待工位
        /// </summary>
        public int CurWorkArea { get; private set; } = 1;

        /// <summary>
        /// 此次加工的所有参数
        /// </summary>
        public Dictionary<string, dynamic> ProcessParames { get; private set; }

        public string X1UpAxisID
        {
            // Only four-paw machining has a separate upper X1 axis, taken from
            // paramEntity.X3AxisID. Otherwise the result is an empty string, so callers must treat
            // empty as "no axis" rather than look it up.
            get
            {
                if (HasFourPawsMaching)
                {
                    return paramEntity.X3AxisID;
                }
                return string.Empty;
            }
        }
        public string X2DownAxisID
        {
            // HasFourPawsMaching is tested before HasThreePawsMaching, so when both are true the
            // four-paw mapping wins and X4AxisID is returned. With three paws the lower axis
            // reuses X3AxisID, and with neither the result is an empty string.
            get
            {
                if (HasFourPawsMaching)
                {
                    return paramEntity.X4AxisID;
                }
                if (HasThreePawsMaching)
                {
                    return paramEntity.X3AxisID;
                }
                return string.Empty;
            }
        }

        public string X1AxisID
        {
            get
            {
                // The X1 axis depends on station and device. It is paramEntity.XAxisID on the PTP
                // station, or on any station of a Draderix_PTP_ONLYDRILL device. It is X3AxisID on
                // the drill-work station of other devices. Example: curWorkArea 2 with a
                // double-drill device returns X3AxisID.
                if (DeviceTypeAll == DeviceTypeEnum.Draderix_PTP_ONLYDRILL || StationType == StationTypeEnum.PTP)
                {
                    return paramEntity.XAxisID;
                }

                return paramEntity.X3AxisID;
            }
        }

        public string X2AxisID
        {
            get
            {
                // Mirrors X1AxisID: X2AxisID on the PTP station or for a Draderix_PTP_ONLYDRILL
                // device, X4AxisID otherwise. The pair therefore switches together from (X, X2) to
                // (X3, X4).
                if (DeviceTypeAll == DeviceTypeEnum.Draderix_PTP_ONLYDRILL || StationType == StationTypeEnum.PTP)
                {
                    return paramEntity.X2AxisID;
                }
                return paramEntity.X4AxisID;
            }
        }

        public string X3AxisID
        {
            get
            {
                // Unlike X1AxisID and X2AxisID, this returns the stored X3 axis whatever the
                // station or device type.
                return paramEntity.X3AxisID;
            }
        }

        public string X4AxisID
        {
            get
            {
                // With three-paw machining the fourth X role falls back onto the X3 axis, so
                // X3AxisID and X4AxisID return the same ID. This matches the three-paw branch of
                // X2DownAxisID.
                if (HasThreePawsMaching)
                {
                    return paramEntity.X3AxisID;
                }
                return paramEntity.X4AxisID;
            }
        }

        public string Y1AxisID
        {
            get
            {
                // Y1 maps to the unnumbered YAxisID field, while Y2 to Y4 map to fields with the
                // same number. Z1 and V1 below follow the same pattern.
                return paramEntity.YAxisID;
            }
        }

        public string Y2AxisID
        {
            get
            {
                return paramEntity.Y2AxisID;
            }
        }
        public string Y3AxisID
        {
            get
            {
                return paramEntity.Y3AxisID;
            }
        }
        public string Y4AxisID
        {
            get
            {
                return paramEntity.Y4AxisID;
            }
        }
        public string Z1AxisID
        {
            get
            {
                return paramEntity.ZAxisID;
            }
        }

        public string Z2AxisID
        {
            get
            {
                return paramEntity.Z2AxisID;
            }
        }

        public string Z3AxisID
        {
            get
            {
                return paramEntity.Z3AxisID;
            }
        }

        public string Z4AxisID
        {
            get
            {
                return paramEntity.Z4AxisID;
            }
        }
        public string V1AxisID
        {
            get
            {
                return paramEntity.VAxisID;
            }
        }
        public string V2AxisID
        {
            get
            {
                return paramEntity.V2AxisID;
            }
        }

        public string AAxisID
        {
            get
            {
                // The rotary axis IDs are fixed letters, not read from paramEntity, so loading new
                // parameters never changes them.
                return "A";
            }
        }
        public string BAxisID
        {
            get
            {
                return "B";
            }
        }

        public string CAxisID
        {
            get
            {
                return "C";
            }
        }

        public bool IsOutputVerHoles
        {
            get
            {
                // The stored switches are integers, and only the exact value 1 means enabled; 0, 2
                // or any other number reads as false. The other IsOutput properties that follow
                // use the same rule.
                return paramEntity.IsOutputVerHoles == 1;
            }
        }

        public bool IsOutputVerHolesBack
        {
            get
            {
                return paramEntity.IsOutputVerHolesBack == 1;
            }
        }
        public bool IsOutputHorHoles
        {
            get
            {
                return paramEntity.IsOutputHorHoles == 1;
            }
        }

        public bool IsOutputSlots
        {
            get { return paramEntity.IsOutputSlots == 1; }
        }
        public bool IsOutputSlotsBack
        {
            get { return paramEntity.IsOutputSlotsBack == 1; }
        }
        public bool IsOutputContour
        {
            get { return paramEntity.IsOutputContour == 1; }
        }
        public string ContourToolNumber
        {
            // Returned exactly as stored, not trimmed or split, so a missing tool number reaches
            // the caller as null or empty text.
            get { return paramEntity.ContourToolNumber; }
        }
        public bool IsOutputShape
        {
            get { return paramEntity.IsOutputShape == 1; }
        }

        public bool IsOutputMillings
        {
            get { return paramEntity.IsOutputMillings == 1; }
        }
        public bool IsOutputMillingsBack
        {
            get { return paramEntity.IsOutputMillingsBack == 1; }
        }
        public bool IsOutputShapeHor
        {
            get { return paramEntity.IsOutputShapeHor == 1; }
        }

        /// <summary>
        /// 孔排序方法
        /// </summary>
        public int? HolesSortingStyle
        {
            // Nullable integer passed through unchanged. Null means no sorting method is stored,
            // and the caller decides what each number means.
            get
            {
                return paramEntity.HolesSortingStyle;
            }
        }
        /// <summary>
        /// 孔筛选的深度
        /// </summary>
        public double HolesFilterDepth
        {
            get
            {
                return paramEntity.HolesFilterDepth;
            }
        }

        /// <summary>
        /// 上下铣削段的宽度或长度
        /// </summary>
        public double SlotFilterWidthLength
        {
            get
            {
                return paramEntity.SlotFilterWidthLength;
            }
        }

        /// <summary>
        /// 孔筛选的直径(多个直径用;隔开)
        /// </summary>
        public string HolesFilterDiameters
        {
            // Returned as the raw ';'-separated text. Splitting into separate diameters is left to
            // the caller, unlike OutToolNumber, which splits here.
            get
            {
                return paramEntity.HolesFilterDiameters;
            }
        }

        /// <summary>
        /// 铣削段筛选的宽度(多个宽度用;隔开)
        /// </summary>
        public string SlotFilterWidths
        {
            get
            {
                return paramEntity.SlotFilterWidths;
            }
        }

        /// <summary>
        /// 是否判断板件边缘和气缸的距离
        /// </summary>
        public bool IsMaxEdgeNearPawAndLocation
        {
            get
            {
                // Same exact-1 rule as the output switches; any other stored number reads as
                // false.
                return paramEntity.IsMaxEdgeNearPawAndLocation == 1;
            }
        }

        /// <summary>
        /// 上下钻头PO面安全距离
        /// </summary>
        public double UpOperatePlaneAddDistance
        {
            get
            {
                return paramEntity.UpOperatePlaneAddDistance;
            }
        }

        /// <summary>
        /// 其他PO面安全距离
        /// </summary>
        public double? DifferentOperatePlaneAddDistance
        {
            // Nullable, unlike UpOperatePlaneAddDistance, so a missing value reaches the caller as
            // null instead of a number. The two compensation values below are nullable in the same
            // way.
            get
            {
                return paramEntity.DifferentOperatePlaneAddDistance;
            }
        }

        /// <summary>
        /// 上下钻头PO面实际位置补偿值
        /// </summary>
        public double? UpDownOperatePlaneAddDistance
        {
            get
            {
                return paramEntity.UpDownOperatePlaneAddDistance;
            }
        }

        /// <summary>
        /// 侧部钻头PO面实际位置补偿值
        /// </summary>
        public double? DownSideOperatePlaneAddDistance
        {
            get
            {
                return paramEntity.DownSideOperatePlaneAddDistance;
            }
        }

        /// <summary>
        /// 是否输出U形槽
        /// </summary>
        public bool IsOutputSideSlots
        {
            get
            {
                return paramEntity.IsOutputSideSlots == 1;
            }
            // The setter writes 1 or 0 back into paramEntity, so the change is visible to anything
            // that reads the entity directly. A later SetPropertyValue can overwrite it.
            set
            {
                paramEntity.IsOutputSideSlots = value ? 1 : 0;
            }
        }

        /// <summary>
        /// 是否输出层板销
        /// </summary>
        public bool IsOutputLamelloes
        {
            // Same 1/0 round trip as IsOutputSideSlots. Setting true and reading it back returns
            // true because the setter stores exactly 1.
            get
            {
                return paramEntity.IsOutputLamelloes == 1;
            }
            set
            {
                paramEntity.IsOutputLamelloes = value ? 1 : 0;
            }
        }

        /// <summary>
        /// 是否输出背部层板销
        /// </summary>
        public bool IsOutputBottomLamelloes
        {
            get
            {
                return paramEntity.IsOutputBottomLamelloes == 1;
            }
            set
            {
                paramEntity.IsOutputBottomLamelloes = value ? 1 : 0;
            }
        }

        /// <summary>
        /// 是否输出侧部层板销
        /// </summary>
        public bool IsOutputSideLamelloes
        {
            get
            {
                return paramEntity.IsOutputSideLamelloes == 1;
            }
            set
            {
                paramEntity.IsOutputSideLamelloes = value ? 1 : 0;
            }
        }

        /// <summary>
        /// 是否处理未开口特征
        /// </summary>
        public bool IsUnProcessedToSunken
        {
            get
            {
                return paramEntity.IsUnProcessedToSunken == 1;
            }
        }

        /// <summary>
        /// CAD画的有面铣或者有侧铣优先正面磨面,否则或者上斜面、下斜面, 盲孔优先侧面
        /// 补充一下背面优先隔面顺序
        /// </summary>
        public bool HasSideAndUpFaceDownFirst
        {
            get
            {
                return paramEntity.HasSideAndUpFaceDownFirst == 1;
            }
        }

        /// <summary>
        /// 是否筛选没有刀型号指定的孔
        /// </summary>
        public bool IsFilterNoToolHole
        {
            get
            {
                return paramEntity.IsFilterNoToolHole == 1;
            }
        }
        /// <summary>
        /// 垂直方向的最大加工深度
        /// </summary>
        public double MaxDepthForVerHole
        {
            get
            {
                return paramEntity.MaxDepthForVerHole;
            }
        }

        /// <summary>
        /// 水平方向的最大加工深度
        /// </summary>
        public double MaxHorHoleDepth
        {
            get
            {
                return paramEntity.MaxHorHoleDepth;
            }
        }

        /// <summary>
        /// 水平方向的孔距离是距离夹具最近的孔;为了保证孔加工的成功率 离哪组钻最近就用哪个钻打孔
        /// </summary>
        public double HorMaxDistanceFromPaw
        {
            get
            {
                // Unwraps the nullable stored value with .Value, so a null entry throws
                // InvalidOperationException on read. The parameters must supply this distance
                // before the property is used.
                return paramEntity.HorMaxDistanceFromPaw.Value ;
            }
        }

        /// <summary>
        /// 垂直方向的孔距离夹具的最大距离
        /// </summary>
        public double VerMaxDistanceFromPaw
        {
            get
            {
                return paramEntity.VerMaxDistanceFromPaw;
            }
        }
        /// <summary>
        /// 六面加工设备是否需要面A压板
        /// </summary>
        public bool IsEnableFaceAPress
        {
            get
            {
                return paramEntity.IsEnableFaceAPress == 1;
            }
        }

        /// <summary>
        /// 使用两块压板同时压
        /// </summary>
        public bool IsHoleUseTwoPresses
        {
            get
            {
                return paramEntity.IsHoleUseTwoPresses ==1;
            }
        }

        /// <summary>
        /// 底部孔是否使用多压
        /// </summary>
        public bool IsBottomHoleUseMultiPresses
        {
            get
            {
                return paramEntity.IsBottomHoleUseMultiPresses == 1;
            }
        }

        /// <summary>
        /// 下压时，压力来源于两个气缸 
        /// </summary>
        public bool IsDownPressCanUseUpFace
        {
            get
            {
                return paramEntity.IsDownPressCanUseUpFace == 1;
            }
        }

        /// <summary>
        /// 上压模式下当B面有孔朝上加工时的压的高度
        /// </summary>
        public double FaceBPressHeight
        {
            get
            {
                return paramEntity.FaceBPressHeight;
            }
        }

        /// <summary>
        /// 下托更换时Z轴的安全起始高度
        /// </summary>
        public double DownPalletUpSafeHeight
        {
            get
            {
                return paramEntity.DownPalletUpSafeHeight;
            }
        }

        /// <summary>
        /// 垂直方向的速度
        /// </summary>
        public double VerVelSinglePaw
        {
            get
            {
                // Speeds are passed through as stored, with no unit conversion, clamping or
                // fallback in this class; only SlotShortMoveSpeed falls back.
                return paramEntity.VerVelSinglePaw;
            }
        }

        /// <summary>
        /// 水平方向的速度
        /// </summary>
        public double HorVelSinglePaw
        {
            get
            {
                return paramEntity.HorVelSinglePaw;
            }
        }

        /// <summary>
        /// 大板Y坐标方向的速度
        /// </summary>
        public double SizeHorVelSinglePaw
        {
            get
            {
                return paramEntity.SizeHorVelSinglePaw;
            }
        }

        /// <summary>
        /// 多个水平速度的钻头同时加工
        /// </summary>
        public double MultiHorVelSingleSpeed
        {
            get
            {
                return paramEntity.MultiHorVelSingleSpeed;
            }
        }

        /// <summary>
        /// 孔延时指令
        /// </summary>
        public string HoleDelayCode
        {
            get
            {
                return paramEntity.HoleDelayCode;
            }
        }
        /// <summary>
        /// 垂直侧面钻在优先工艺下加工钻的优先级0代表垂直优先 1 两边水平优先
        /// </summary>
        public int VerticalSideHoleFirstType
        {
            get
            {
                // The raw priority code is returned without validation, so values other than the 0
                // and 1 described in the summary reach the caller unchanged.
                return paramEntity.VerticalSideHoleFirstType;
            }
        }

        /// <summary>
        /// 两钻水平出孔距离较近速度调低距离
        /// </summary>
        public double VCenterDistanceForHorHoleSpeed
        {
            get
            {
                return paramEntity.VCenterDistanceForHorHoleSpeed;
            }
        }

        /// <summary>
        /// 垂直钻可同水平钻一起工作的垂直钻头的最大长度
        /// </summary>
        public double UpVerHolePairWithHorHoleMaxDistance
        {
            get
            {
                // Same precondition as HorMaxDistanceFromPaw: .Value throws when the stored
                // distance is null.
                return paramEntity.UpVerHolePairWithHorHoleMaxDistance.Value ;
            }
        }
        /// <summary>
        ///  上下钻使用两个双排钻头加工
        /// </summary>
        public bool IsXHorHoleUseDoubleDrillMutilTool
        {
            get
            {
                return paramEntity.IsXHorHoleUseDoubleDrillMutilTool == 1;
            }
        }

        /// <summary>
        /// 左右钻使用两个双排钻头加工
        /// </summary>
        public bool IsYHorHoleUseDoubleDrillMutilTool
        {
            get
            {
                return paramEntity.IsYHorHoleUseDoubleDrillMutilTool == 1;
            }
        }
        public double UseDoubleDrillMinWidth
        {
            get
            {
                return paramEntity.UseDoubleDrillMinWidth;
                
            }
        }
        /// <summary>
        /// X方向两钻水平上下布局无压板的最大压力距离
        /// </summary>
        public double XHorDoubleDrillNoPressMaxDistance
        {
            get
            {
                // Also unwrapped with .Value, so this distance must be present in the loaded
                // parameters or reading it throws.
                return paramEntity.XHorDoubleDrillNoPressMaxDistance.Value ;
            }
        }

        /// <summary>
        /// 需要二次加工的垂直孔刀型号
        /// </summary>
        public string BrokenSkinVHoleTool
        {
            get
            {
                // Always appends ';'. Example: a stored "T12" gives "T12;". A null or empty stored
                // value gives ";", so the result is never null or empty.
                return paramEntity.BrokenSkinVHoleTool + ";";
            }
        }

        /// <summary>
        /// 出口二次垂直钻距离出口边缘的最大距离
        /// </summary>
        public double BrokenSkinDistanceForVerHole
        {
            get
            {
                return paramEntity.BrokenSkinDistanceForVerHole;
            }
        }

        /// <summary>
        /// 出口二次垂直钻加工时钻头速度
        /// </summary>
        public double BrokenSkinSpeedForVerHole
        {
            get
            {
                return paramEntity.BrokenSkinSpeedForVerHole;
            }
        }

        /// <summary>
        /// 不开槽时锯片一次铣削的最大深度
        /// </summary>
        public double MaxDepthForMain
        {
            get
            {
                return paramEntity.MaxDepthForMain;
            }
        }

        /// <summary>
        /// 开槽时锯片一次铣削的最大深度
        /// </summary>
        public double PerCutDepth
        {
            get
            {
                return paramEntity.PerCutDepth;
            }
        }

        /// <summary>
        /// 走侧面锯片一次铣削的最大深度
        /// </summary>
        public double PerCutDepthForSide
        {
            get
            {
                return paramEntity.PerCutDepthForSide;
            }
        }

        /// <summary>
        /// 全场景有夹紧缸时Z轴一刀铣削的厚度
        /// </summary>
        public double SingleClampPerCutDepth
        {
            get
            {
                return paramEntity.SingleClampPerCutDepth;
            }
        }

        /// <summary>
        /// 全场景有夹紧缸时Z轴一刀铣削的厚度 侧面
        /// </summary>
        public double SingleClampPerCutDepthForSide
        {
            get
            {
                return paramEntity.SingleClampPerCutDepthForSide;
            }
        }

        /// <summary>
        /// 走锯片前,先走主铣头
        /// </summary>
        public bool IsMainSpindleFirstKnife
        {
            get
            {
                return paramEntity.IsMainSpindleFirstKnife == 1;
            }
        }

        /// <summary>
        /// 走上锯片铣槽时停止主轴
        /// </summary>
        public bool IsUpMianCynStopSpindle
        {
            get
            {
                return paramEntity.IsUpMianCynStopSpindle == 1;
            }
        }

        /// <summary>
        /// 主轴工艺控制压力
        /// </summary>
        public bool IsMainSpindleUsePress
        {
            get
            {
                return paramEntity.IsMainSpindleUsePress == 1;
            }
        }

        /// <summary>
        /// 主铣控制压力
        /// </summary>
        public int SMainSpindleUsePressType
        {
            get
            {
                // Returns the raw integer from IsSMainSpindleUsePress without the ==1 test that
                // IsMainSpindleUsePress applies, so values other than 0 and 1 reach the caller
                // unchanged.
                return paramEntity.IsSMainSpindleUsePress;
            }
        }

        /// <summary>
        /// 上压主轴铣削时可以提起气缸降低速度
        /// </summary>
        public bool IsMainSpindlePressCanUp
        {
            get
            {
                return paramEntity.IsMainSpindlePressCanUp == 1;
            }
        }

        /// <summary>
        /// 全场景主轴铣槽时气缸方向速度值
        /// </summary>
        public double MainSpindleSinglePaw
        {
            get
            {
                return paramEntity.MainSpindleSinglePaw;
            }
        }

        /// <summary>
        /// 铣头的铣削速度
        /// </summary>
        public double SlotSpeed
        {
            get
            {
                return paramEntity.SlotSpeed;
            }
        }

        public double SlotShortMoveSpeed
        {
            get
            {
                // A missing short-move speed falls back to the general slot speed. Example:
                // SlotSpeed 3000 with SlotShortMoveSpeed null gives 3000, while a stored 1500
                // gives 1500 whatever SlotSpeed is.
                if (paramEntity.SlotShortMoveSpeed == null)
                {
                    return paramEntity.SlotSpeed;
                }
                return paramEntity.SlotShortMoveSpeed.Value;
            }
        }


        /// <summary>
        /// 非开口铣削，槽刀加工
        /// </summary>
        public double NomalMillingSpeed
        {
            get
            {
                return paramEntity.NomalMillingSpeed;
            }
        }

        /// <summary>
        /// 全铣铣削，槽刀加工
        /// </summary>
        public double CutMillingSpeed
        {
            get
            {
                return paramEntity.CutMillingSpeed;
            }
        }

        /// <summary>
        /// 铣削齿刀间的距离
        /// </summary>
        public double SlotToolSpacing
        {
            get
            {
                return paramEntity.SlotToolSpacing;
            }
        }

        #region 直铣铣刀插补方向 
        /// <summary>
        /// 1为长边,2为短边
        /// </summary>
        public int HorXSlotProcessingSettedDir
        {
            get
            {
                // The direction code is returned raw, with no range check, so a number outside the
                // values listed in the summary reaches the caller as it is. The other direction
                // codes in these two regions behave the same way.
                return paramEntity.HorXSlotProcessingSettedDir;
            }
        }

        /// <summary>
        /// 1为长边,2为短边
        /// </summary>
        public int HorYSlotProcessingSettedDir
        {
            get
            {
                return paramEntity.HorYSlotProcessingSettedDir;
            }
        }
        /// <summary>
        /// 1为长边,2为短边
        /// </summary>
        public int HorXSawSlotProcessingDir
        {
            get
            {
                return paramEntity.HorXSawSlotProcessingDir;
            }
        }

        /// <summary>
        /// 1为长边,2为长边取反,3为短边,4为短边取反
        /// </summary>
        public int SlotHypotenuseProcessingDir
        {
            get
            {
                return paramEntity.SlotHypotenuseProcessingDir;
            }
        }
        #endregion

        #region 斜铣铣刀插补方向
        /// <summary>
        /// 斜铣前面铣削的插补方向:1为长边,2为短边、3为长边取反,4为短边取反
        /// </summary>
        public int FrontObliqueFaceProcessingSettedDir
        {
            get
            {
                return paramEntity.FrontObliqueFaceProcessingSettedDir;
            }
        }

        /// <summary>
        /// 斜铣后面铣削的插补方向:1为长边,2为短边、3为长边取反,4为短边取反
        /// </summary>
        public int BackObliqueFaceProcessingSettedDir
        {
            get
            {
                return paramEntity.BackObliqueFaceProcessingSettedDir;
            }
        }

        /// <summary>
        /// 斜铣左面铣削的插补方向:1为长边,2为短边、3为长边取反,4为短边取反
        /// </summary>
        public int LeftObliqueFaceProcessingSettedDir
        {
            get
            {
                return paramEntity.LeftObliqueFaceProcessingSettedDir;
            }
        }

        /// <summary>
        /// 斜铣右面铣削的插补方向:1为长边,2为短边、3为长边取反,4为短边取反
        /// </summary>
        public int RightObliqueFaceProcessingSettedDir
        {
            get
            {
                return paramEntity.RightObliqueFaceProcessingSettedDir;
            }
        }
        #endregion


        /// <summary>
        /// 从SK19获得的铣刀是否需要扩张
        /// </summary>
        public int IsSlotNeedExpansion
        {
            get
            {
                // Unlike most switches, this stays an integer and is not compared with 1, so
                // values other than 0 and 1 reach the caller.
                return paramEntity.IsSlotNeedExpansion;
            }
        }

        /// <summary>
        /// 是否需要刀圆半径补偿
        /// </summary>
        public bool IsSlotExpansionRadius
        {
            get
            {
                return paramEntity.IsSlotExpansionRadius == 1;
            }
        }

        /// <summary>
        /// 铣削段扩展的距离
        /// </summary>
        public double SlotExpansionCustomDistance
        {
            get
            {
                return paramEntity.SlotExpansionCustomDistance;
            }
        }

        /// <summary>
        /// 铣削段连接距离
        /// </summary>
        public double SlotConnectionDistance
        {
            get
            {
                return paramEntity.SlotConnectionDistance;
            }
        }

        /// <summary>
        /// 如果铣削段的长度大于此值则不扩展
        /// </summary>
        public int? SlotLengthForNoSlotExpansion
        {
            get
            {
                // Nullable threshold. Null means no length limit is stored, and the caller must
                // handle that before comparing. SlotWidthForNoSlotExpansion below works the same
                // way.
                return paramEntity.SlotLengthForNoSlotExpansion;
            }
        }

        /// <summary>
        /// 如果铣削段的宽度大于此值则不扩展
        /// </summary>
        public int? SlotWidthForNoSlotExpansion
        {
            get
            {
                return paramEntity.SlotWidthForNoSlotExpansion;
            }
        }

        /// <summary>
        /// 是否需要上次压铣上薄段
        /// </summary>
        public bool IsUpSectionSlotUsePress
        {
            get
            {
                return paramEntity.IsUpSectionSlotUsePress == 1;
            }
        }

        /// <summary>
        /// 是否需要压板压铣上薄段
        /// </summary>
        public bool IsChangePawsNeedPress
        {
            get
            {
                return paramEntity.IsChangePawsNeedPress == 1;
            }
        }
        /// <summary>
        /// 更换气缸时气缸速度 改变气缸位置时速度过快就丢步,建议15mm/s
        /// </summary>
        public int ChangePawsSpeed
        {
            get
            {
                return paramEntity.ChangePawsSpeed;
            }
        }
        /// <summary>
        /// 小于该板件长度气缸改变位置时可使用压板压制
        /// </summary>
        public double MinPanelLengthForChangePawNeedPress
        {
            get
            {
                return paramEntity.MinPanelLengthForChangePawNeedPress;
            }
        }
        /// <summary>
        /// 小于该板件宽度气缸改变位置时可使用压板压制
        /// </summary>
        public double MinPanelWidthForChangePawNeedPress
        {
            get
            {
                return paramEntity.MinPanelWitdhForChangePawNeedPress;
            }
        }
        /// <summary>
        /// 大于该板件长度气缸改变位置时可使用压板压制
        /// </summary>
        public double MaxPanelLengthForChangePawNeedPress
        {
            get
            {
                return paramEntity.MaxPanelLengthForChangePawNeedPress;
            }
        }
        /// <summary>
        /// 大于该板件宽度气缸改变位置时可使用压板压制
        /// </summary>
        public double MaxPanelWidthForChangePawNeedPress
        {
            get
            {
                return paramEntity.MaxPanelWitdhForChangePawNeedPress;
            }
        }
        /// <summary>
        /// 更换气缸时使用的压力码,建议使用P6压0.6Mpa的压力码,如果压板压制不住则增加此值
        /// </summary>
        public string DesignatedPressMCodeForChangingPaws
        {
            get
            {
                // Trims surrounding whitespace, so a code stored with padding spaces is returned
                // without them. The stored value must not be null, because calling Trim on null
                // throws NullReferenceException.
                return paramEntity.DesignatedPressMCodeForChangingPaws.Trim();
            }
        }
        /// <summary>
        /// 更换气缸时压板比,此值越大压板下压深入板件越深,此值无意义的不用写
        /// </summary>
        public double PressSafeDistanceForChangingPaws
        {
            get
            {
                return paramEntity.PressSafeDistanceForChangingPaws;
            }
        }
        /// <summary>
        /// 更换气缸压Z坐标值补偿,此值越大Z轴压板压入板件的深度越大 建议3
        /// </summary>
        public double PressCompZForChangingPaws
        {
            get
            {
                return paramEntity.PressCompZForChangingPaws;
            }
        }

        /// <summary>
        /// 更换气缸时压板在板件上面压
        /// </summary>
        public bool IsPressAllInPanelWhenChangePaw
        {
            get
            {
                return paramEntity.IsPressAllInPanelWhenChangePaw == 1;
            }
        }

        /// <summary>
        /// 长条板水平设备穿过板件的孔离下钻头的距离 = 构型向X轴正方向偏移量 + 200 + (下钻构型X轴方向到设备构型向X轴正方向偏移量 < 0 ? 下钻构型X轴方向到设备构型向X轴正方向偏移量 : 0)
        /// </summary>
        public double LongStripHoleMaxDistanceFromPaw
        {
            get
            {
                // The formula in the summary is not computed here; the stored value is returned as
                // is, so it must already hold the finished distance.
                return paramEntity.LongStripHoleMaxDistanceFromPaw;
            }
        }
        /// <summary>
        /// 长条板水平设备宽度
        /// </summary>
        public double LongStripPanelLWSize
        {
            get
            {
                return paramEntity.LongStripPanelLWSize;
            }
        }
        /// <summary>
        /// 小板尺寸
        /// </summary>
        public double SmallPanelLSize
        {
            get
            {
                return paramEntity.SmallPanelLSize;
            }
        }
        /// <summary>
        /// 长条板水平钻速度
        /// </summary>
        public double LongStripPanelHorHoleSpeedRate
        {
            get
            {
                return paramEntity.LongStripPanelHorHoleSpeedRate;
            }
        }
        /// <summary>
        /// 小板半径内且穿过比例值以下水平钻速度
        /// </summary>
        public double SmallPanelHorHoleSpeedRate
        {
            get
            {
                return paramEntity.SmallPanelHorHoleSpeedRate;
            }
        }
        /// <summary>
        /// 五面机夹紧模式
        /// </summary>
        public int FiveSidePanelRotateMode
        {
            get
            {
                return paramEntity.FiveSidePanelRotateMode;
            }
        }

        /// <summary>
        /// 出口二次铣削时板件离开加工二次铣削的距离
        /// </summary>
        public double BrokenSkinDistance
        {
            get
            {
                return paramEntity.BrokenSkinDistance;
            }
        }

        /// <summary>
        /// 进口二次铣削段加工时主轴的转速
        /// </summary>
        public double InBrokenSkinSlotSpeed
        {
            get
            {
                return paramEntity.InBrokenSkinSlotSpeed;
            }
        }

        /// <summary>
        /// 二次铣削加工方式
        /// </summary>
        public int BrokenSkinStyle
        {
            get
            {
                // Returns the raw IsBrokenSkinSlowSpeed integer. OutMillingMachingType falls back
                // to this same field.
                return paramEntity.IsBrokenSkinSlowSpeed;
            }
        }

        /// <summary>
        /// 门工艺铣豁口的方式:0正常铣;1预铣开豁口;2全部铣豁口
        /// </summary>
        public int OutMillingMachingType
        {
            get
            {
                // A stored -1 means the door-notch mode is unset, so the mode is taken from
                // IsBrokenSkinSlowSpeed instead.
                if (paramEntity.OutMillingMachingType == -1)
                {
                    // Values above 2 map to 0, normal milling. Example: stored -1 with
                    // IsBrokenSkinSlowSpeed 3 gives 0, and with IsBrokenSkinSlowSpeed 1 gives 1. A
                    // stored 2 is returned as 2 whatever IsBrokenSkinSlowSpeed holds.
                    if (paramEntity.IsBrokenSkinSlowSpeed > 2)
                    {
                        return 0;
                    }
                    return paramEntity.IsBrokenSkinSlowSpeed;//兼容之前的豁口铣削方式
                }
                return paramEntity.OutMillingMachingType;
            }
        }

        /// <summary>
        /// 门工艺铣豁口的铣刀型号
        /// </summary>
        public List<string> OutToolNumber
        {
            get
            {
                // Splits on ';' on every read and returns a new list, so changing the list does
                // not affect paramEntity. Empty segments are kept: "A;;B" gives three entries with
                // an empty middle one, and a trailing ';' adds an empty last entry. Null or empty
                // text gives an empty list.
                if (!string.IsNullOrEmpty(paramEntity.OutToolNumber))
                {
                    return paramEntity.OutToolNumber.Split(';').ToList();
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// 门工艺内部铣槽的方式:0:先铣外框再铣内部槽;1:先加工槽直线段最后加工槽的弧线段;2:先加工槽直线段优先加工槽外轮廓最后铣其他铣削段
        /// </summary>
        public int InnerSlotCuttingEntryMode
        {
            get
            {
                return paramEntity.InnerSlotCuttingEntryMode;
            }
        }

        #region 使用到此参数的全局常量，在程序一次加工只使用第一次创建的此dll
        /// <summary>
        ///  扫描后板件，单次打孔加工使用的文件夹
        /// </summary>
        public string ScanPanelDynamicFolder { get; set; } = string.Empty;


        /// <summary>
        /// Write-only switch with no getter. Assigning it copies the value into each cache flag
        /// listed below in one step: true marks them all and false clears them all. The individual
        /// flags are the only place to read their state.
        /// </summary>
        public bool IsNeedUpdate
        {
            set
            {
                isNeedUpdateThroghHoleToolNumAndLength = value;
                isServoPosNeedUpdate = value;
                isAxisCFaceInZeroUpdate = value;
                isAxisABAngelRangeUpdate = value;
                isSideCamObjSortUpdate = value;
                isToolMaxDepthSingleTimeUpdate = value;
                isHoleNeedUpDoneInDiametersDic = value;
                isNeedGemelHoleToolGroupDicUpdate = value;
                isZMinusFaceToolNumberDic = value;
                isZMinusFaceToolNumber109Dic = value;
                isAppointToolNoBySlotWidthDic = value;
                isAppointToolNoByHoleDiaDic = value;
                isAppointToolNoBySlotDepth = value;
                isAppointToolNoBySlotWidthDepth = value;
                isAppointToolNoList = value;
                isBeamPressSafeDisNeedUpdate = value;
                isSafeDisyanceToPawDic = value;
                isAxisDisableListNeedUpdate = value;
                isDownSupportPlateToolsList = value;
                isUpdateZPosLocationFirstToolsParam = value;
                isMoveXThenMoveYToolNumList = value;
                isNeedUpdateToolsMachineDirectionsDic = value;
                isNeedMinZInSideForSideTool = value;
                isNeedMinZInSideForVerticalDic = value;
                isNeedUpdatePullRivetMCodeParam = value;
                isNeedUpdatePullRivetBackMCodeParam = value;
                isNeedUpdatePullRivetPawAllSafeDistanceParam= value;
                isNeedUpdatePullRivetXYOffSetParam = value;
                isNeedUpdatePullRivetDownYOffSetParam = value;
                isNeedUpdatePullRivetYBackCoorRangeParam = value;
                isNeedUpdatePullRivetYSafeCoorStrParam = value;
                isNeedUpdateLabelPawSafeDistanceParam = value;
                isNeedUpdateLabelXYOffSetParam = value;
                isNeedSideSlotZCompDiff = value;
                isNeedMinZForToolsDic = value;
                // isNeedRefreshPressStep has no initializer, so unlike its neighbours it starts
                // false and stays false until something, such as IsNeedUpdate, sets it.
                isNeedRefreshPressStep = value;
                isNeedAixsSafeHeightForABRotateTool = value;
            } 
        }
        #endregion

        #region 加工前是需要更新的值
        /// <summary>
        /// Starts true while its companion dictionary below starts null, so the flag and the empty
        /// cache agree before the first parameter load.
        /// </summary>
        bool isNeedUpdateThroghHoleToolNumAndLength = true;//加工前是需要更新的
        /// <summary>
        /// 通孔刀型号及其打通孔时刀尖离刀头末端的长度
        /// </summary>
        Dictionary<string, double> throughHoleToolNumberAndHeadLength = null;
        #endregion

        /// <summary>
        /// 记录上次坐标象限
        /// </summary>
        Quadrant? _CoorQuadrantValue = null;

        /// <summary>
        /// 记录上次电机轴值
        /// </summary>
        double? _CoorAnglePIVal = null;

        /// <summary>
        /// 有拉铆钉的孔所对应的M码(key是 下钻盲孔/上钻盲孔 )
        /// </summary>
        Dictionary<string, string> _PullRivetMCodeDic = null;
        /// <summary>
        /// 有背面钉的孔所对应的M码(key是 下钻盲孔/上钻盲孔 )
        /// </summary>
        Dictionary<string, string> _PullRivetBackMCodeDic = null;
        /// <summary>
        /// 拉铆钉加工时的前爪边缘和后爪边缘与Y2钻下降位置的安全距离
        /// </summary>
        Dictionary<string, Tuple<double, double, double>> _PullRivetPawAllSafeDistanceDic = null;
        /// <summary>
        /// 拉铆钉工艺前爪边缘奇数点位与偶数点位的Y偏移量
        /// </summary>
        Dictionary<string, Tuple<double, double>> _PullRivetXYOffSetDic = null;
        /// <summary>
        /// 拉铆钉工艺反面钉Y轴的坐标范围(主要使用场合是当前位置钻头槽铣打有反面钉并且打反面钉的钻头与槽铣刀头绝对坐标范围未冲突或者限高距离已思凡),可以使用当前位置钻头在保证长上面钉不会碰的情况下打反面钉　Key是当前钻头槽铣刀头/侧部钻头的号 Value是X轴方向的Item1,Item2坐标范围
        /// </summary>
        Dictionary<string, Tuple<double, double>> _PullRivetYBackCoorRangeDic = null;
        /// <summary>
        /// 拉铆钉工艺底部钻Y轴拉铆钉工艺底部钻Y轴方向的下降补偿值 Key底部钻刀尖刀型号;Value 钻头方向的补偿值:因为控制卡计算时侧轴是匀加速启动,该补偿值保证侧部钻头启动后下钻到位有合理的减速距离
        /// </summary>
        Dictionary<string, double> _PullRivetDownYOffSetDic = null;
        /// <summary>
        /// 拉铆钉工艺底部钻Y2轴上升安全位置 Key为底部反面钉钻打带孔盲孔;Value为初始下降坐标-初始下降坐标绝对位置后上升的位置
        /// </summary>
        Dictionary<string, double> _PullRivetYSafeCoorStrDic = null;
        /// <summary>
        /// 六面钻拉铆钉工艺:离板材底部的最小距离(大于这个距离不退刀直接打反面钉) ;Y安全坐标位置;Y2轴方向快速下降的距离
        /// </summary>
        Dictionary<string, Tuple<double, double, double>> _LabelPawSafeDistanceDic = null;
        /// <summary>
        /// Companion of isNeedUpdateLabelXYOffSetParam. Like the other label and pull-rivet
        /// dictionaries here, it starts null rather than empty, so readers must handle null until
        /// it is filled.
        /// </summary>
        Dictionary<string, Tuple<double, double>> _LabelXYOffSetDic = null;

        /// <summary>
        /// Starts as an empty list with isZMinusFaceToolNumberDic set to true. The 109 list and its
        /// flag below form a separate pair, and IsNeedUpdate raises both flags.
        /// </summary>
        List<string> _ZMinusFaceToolNumberDic = new List<string>();
        bool isZMinusFaceToolNumberDic = true;
        List<string> _ZMinusFaceToolNumber109Dic = new List<string>();
        bool isZMinusFaceToolNumber109Dic = true;

        #region 附加坐标控制参数
        /// <summary>
        /// 轴是否被禁用的ID列表
        /// </summary>
        List<string> _disableAxisID = new List<string>();
        /// <summary>
        /// 轴是否被禁用的ID列表更新
        /// </summary>
        bool isAxisDisableListNeedUpdate = true;


        /// <summary>
        /// 当前正在运行时的孔是否执行完成的情况，工序延时使用，还没开始加工的孔默认执行完成
        /// </summary>
        public bool IsProcessedContinueFunc = false;
        /// <summary>
        /// 记录重复的轴ID
        /// </summary>
        public List<string> RepeatAxisIDs = new List<string>();
        /// <summary>
        /// 面C与机械0点存在方向
        /// </summary>
        Dictionary<string, OperatePlaneFlags> _AxisCFaceInZeroDic = null;
        /// <summary>
        /// Flag for _AxisCFaceInZeroDic above, which starts null. The AB angle range dictionary
        /// below also starts null and has its own flag.
        /// </summary>
        bool isAxisCFaceInZeroUpdate = true;
        /// <summary>
        /// 是否需要加载AB轴旋转角度的下限与上限
        /// </summary>
        bool isAxisABAngelRangeUpdate = true;
        /// <summary>
        /// 机械AB值的范围
        /// </summary>
        Dictionary<string, DoubleRange> _AxisABAngelRangeDic = null;

        #region 拉铆钉控制和标签控制相关
        /// <summary>
        /// 是否需要更新拉钉的Mcode参数
        /// </summary>
        bool isNeedUpdatePullRivetMCodeParam = true;
        /// <summary>
        /// 是否需要更新有背面钉的Mcode参数
        /// </summary>
        bool isNeedUpdatePullRivetBackMCodeParam = true;
        /// <summary>
        /// 是否需要更新拉铆钉安全距离
        /// </summary>
        bool isNeedUpdatePullRivetPawAllSafeDistanceParam = true;
        /// <summary>
        /// 是否需要更新拉铆钉工艺先打奇数标记还是偶数标记时的坐标偏移值
        /// </summary>
        bool isNeedUpdatePullRivetXYOffSetParam = true;
        /// <summary>
        /// 是否需要更新拉铆钉工艺Y轴拉铆钉工艺底部钻Y轴方向的下降补偿值 Key底部钻刀尖刀型号;Value 钻头方向的补偿值:因为控制卡计算时侧轴是匀加速启动,该补偿值保证侧部钻头启动后下钻到位有合理的减速距离
        /// </summary>
        bool isNeedUpdatePullRivetDownYOffSetParam = true;
        /// <summary>
        /// 是否需要更新拉铆钉工艺反面钉Y轴的坐标范围(主要使用场合是当前位置钻头槽铣打有反面钉并且打反面钉的钻头与槽铣刀头绝对坐标范围未冲突或者限高距离已思凡),可以使用当前位置钻头在保证长上面钉不会碰的情况下打反面钉　Key是当前钻头槽铣刀头/侧部钻头的号 Value是X轴方向的Item1,Item2坐标范围
        /// </summary>
        bool isNeedUpdatePullRivetYBackCoorRangeParam = true;
        /// <summary>
        /// 是否需要更新拉铆钉工艺Y轴安全坐标参数,目前适用于不需要退刀直接切换加工面打侧面
        /// </summary>
        bool isNeedUpdatePullRivetYSafeCoorStrParam = true;
        /// <summary>
        /// 六面钻拉铆钉工艺:是否有更新离板材底部的最小距离(大于这个距离不退刀直接打反面钉)
        /// </summary>
        bool isNeedUpdateLabelPawSafeDistanceParam = true;
        /// <summary>
        /// 六面钻拉铆钉工艺:是否有更新更新先打奇数标记还是偶数标记的XY偏移
        /// </summary>
        bool isNeedUpdateLabelXYOffSetParam = true;
        #endregion
        #endregion

        #region 伺服电机状态控制
        /// <summary>
        /// Flag and cache for servo table positions. Unlike the null-initialized dictionaries,
        /// servoTableToolPos starts empty, so a lookup before loading finds no key rather than a
        /// null dictionary.
        /// </summary>
        bool isServoPosNeedUpdate = true;
        Dictionary<string, double> servoTableToolPos = new Dictionary<string, double>();
        #endregion

        #region 工单选择图纸部分或者脏数据反复加工相关的参数
        /// <summary>
        /// 此工序已经加工过的特征对应的图元对应图纸的ID(这些特征不用再加工了)
        /// </summary>
        public List<string> ContinueToOutputProcessedGuids = new List<string>();


        #endregion

        #region 垂直侧面钻堆垛前后排的坐标和加工高度
        /// <summary>
        /// _SideCamObjSort has no initializer and starts null, while its flag starts true.
        /// </summary>
        bool isSideCamObjSortUpdate = true;
        List<OperatePlaneFlags> _SideCamObjSort;
        #endregion

        #region 孔或者槽的加工优先级取决于加工设备的工艺对于一组垂直侧面钻是垂直优先或者两边优先
        /// <summary>
        /// beamPressSafeDistance starts as an empty string-keyed dictionary. Its flag is among
        /// those raised by IsNeedUpdate.
        /// </summary>
        bool isBeamPressSafeDisNeedUpdate = true;
        Dictionary<string, double> beamPressSafeDistance = new Dictionary<string, double>();
        #endregion

        #region 单次操作的最大铣削深度
        /// <summary>
        /// Per-key maximum single-pass depth. The dictionary starts empty and its flag starts true,
        /// like the other update flags here.
        /// </summary>
        Dictionary<string, double> _ToolsMaxDepthSingleTimeDic = new Dictionary<string, double>();
        bool isToolMaxDepthSingleTimeUpdate = true;
        #endregion

        /// <summary>
        /// 指定刀按铣削槽的宽度
        /// </summary>
        Dictionary<double, List<string>> _AppointToolNoBySlotWidthDic = new Dictionary<double, List<string>>();
        /// <summary>
        /// 每个指定刀加工范围
        /// </summary>
        public Dictionary<string, Tuple<double, double>> AppointToolNoBySlotMinAndMaxWidthList = new Dictionary<string, Tuple<double, double>>();
        /// <summary>
        /// 指定的宽度的铣削时刀型号更新标志
        /// </summary>
        bool isAppointToolNoBySlotWidthDic = true;
        /// <summary>
        /// 指定刀按照孔的直径
        /// </summary>
        Dictionary<double, List<string>> _AppointToolNoByHoleDiaDic = new Dictionary<double, List<string>>();

        /// <summary>
        /// 每个指定刀加工范围
        /// </summary>
        public Dictionary<string, Tuple<double, double>> AppointToolNoByHoleDiaMinAndMaxList = new Dictionary<string, Tuple<double, double>>();
        /// <summary>
        /// 使用指定刀加工孔时刀型号更新标志
        /// </summary>
        bool isAppointToolNoByHoleDiaDic = true;
        /// <summary>
        /// 指定刀按照铣削的深度
        /// </summary>
        Dictionary<double, List<string>> _AppointToolNoBySlotDepthDic = new Dictionary<double, List<string>>();
        /// <summary>
        /// 铣削的深度范围更新
        /// </summary>
        bool isAppointToolNoBySlotDepth = true;
        /// <summary>
        /// 埋槽的宽度与深度组合范围
        /// </summary>
        List<AppointToolForSlotEntity> _AppointToolNoBySlotWidthDepthDic = new List<AppointToolForSlotEntity>();
        /// <summary>
        /// 埋槽的宽度与深度组合范围状态更新
        /// </summary>
        bool isAppointToolNoBySlotWidthDepth = true;
        /// <summary>
        /// List-and-flag pair for appointed tool numbers. The list starts empty and the flag starts
        /// true, matching the appointed-tool caches above.
        /// </summary>
        List<string> _AppointToolNoList = new List<string>();
        bool isAppointToolNoList = true;

        /// <summary>
        /// Holds diameters as a plain list of doubles. The flag isHoleNeedUpDoneInDiametersDic
        /// below is raised together with the other flags by IsNeedUpdate.
        /// </summary>
        List<double> _HoleNeedUpDoneInDiametersDic = new List<double>();
        /// <summary>
        /// 下钻孔需要对应的上钻头才能完成的孔的直径(比如12MM的孔他的下钻直径就是A 这个时候Key为12.0对应Value为5.0)
        /// </summary>
        bool isHoleNeedUpDoneInDiametersDic = true;
        /// <summary>
        /// 六面钻工艺完孔 需要的成对水平钻头dic
        /// </summary>
        bool isNeedGemelHoleToolGroupDicUpdate = true;
        /// <summary>
        /// 六面钻完孔的水平钻头成对组合
        /// </summary>
        List<List<CTool>> _GemelHoleToolGroupDic = new List<List<CTool>>();
        /// <summary>
        /// 孔把成对组合的水平钻头的孔封装
        /// </summary>
        public List<List<string>> GemelHoleGuidsGroupDic = new List<List<string>>();

        #region 每个钻符合运动到达孔不与压板冲突可以打孔的最大距离
        /// <summary>
        /// 每个钻符合运动到达孔不与压板冲突可以打孔的最大距离
        /// </summary>
        Dictionary<string, Tuple<double, double>> _toolSafeDisyanceToPawDic = new Dictionary<string, Tuple<double, double>>();
        /// <summary>
        /// 用于判定其他钻头距离加工孔的距离的行列符合压板要求的情况下打孔
        /// </summary>
        bool isSafeDisyanceToPawDic = true;
        #endregion

        /// <summary>
        /// 判定Y轴方向移动X轴方向移动的钻头列表有变化
        /// </summary>
        public bool isMoveXThenMoveYToolNumList = true;
        /// <summary>
        /// 上下钻移动X轴方向移动Y轴方向的钻头的列表
        /// </summary>
        List<string> _MoveXThenMoveYToolNumList = new List<string>();

        /// <summary>
        /// 有开口槽铣和Z轴方向提前运动的刀头有变化
        /// </summary>
        public bool isUpdateZPosLocationFirstToolsParam = true;

        /// <summary>
        /// 有开口槽铣和Z轴方向提前运动的刀头参数
        /// </summary>
        List<string> _ZPosLocationFirstToolsList = new List<string>();

        /// <summary>
        /// 下支撑板刀头有变化
        /// </summary>
        public bool isDownSupportPlateToolsList = true;

        /// <summary>
        /// 下支撑板刀头
        /// </summary>
        List<string> _DownSupportPlateToolsList = new List<string>();

        /// <summary>
        /// toolsMachineDirectionsDic has no initializer and starts null. It maps a key to a list of
        /// OperatePlaneFlags directions and sits beside the update flag declared with it.
        /// </summary>
        bool isNeedUpdateToolsMachineDirectionsDic = true;
        Dictionary<string, IList<OperatePlaneFlags>> toolsMachineDirectionsDic;



        /// <summary>
        /// 五面机方向上的刀如果有到达侧部或顶部的方向则使用此参数
        /// </summary>
        bool isNeedMinZInSideForVerticalDic = true;
        /// <summary>
        /// 水平方向的槽铣头取最小值的边减的位置是在垂直方向的刀上方的
        /// </summary>
        bool isNeedMinZInSideForSideTool = true;

        /// <summary>
        /// 五面机侧面槽铣刀统一使用此补偿值补偿
        /// </summary>
        bool isNeedSideSlotZCompDiff = true;

        /// <summary>
        /// 槽铣刀运动到限高平面使用不同距离,如果只给定一个距离则使用一个距离
        /// </summary>
        bool isNeedMinZForToolsDic = true;
        /// <summary>
        /// Keyed by OperatePlaneFlags and starts null; the flag with the matching name,
        /// isNeedMinZInSideForSideTool, is declared above. The four _SideSlotZCompDiff doubles
        /// below start at 0 and share the flag isNeedSideSlotZCompDiff.
        /// </summary>
        Dictionary<OperatePlaneFlags,double> _MinZInSideForSideToolDic = null;
        /// <summary>
        /// 当出现水平方向的槽铣钻头取最小值的边减的位置在垂直方向的刀上方的情况,此时垂直方向的刀如果加工到此方向保持一定的距离
        /// </summary>
        Dictionary<OperatePlaneFlags, double> _MinZInSideForVerticalDic = null;

        /// <summary>
        /// 水平方向的刀取最小值的边减的位置是在垂直方向的刀上方的:垂直方向的刀加工Y侧,槽铣刀Z值的偏移
        /// </summary>
        double _SideSlotZCompDiffFront = 0;

        /// <summary>
        /// 水平方向的刀取最小值的边减的位置是在垂直方向的刀上方的:垂直方向的刀加工S侧,槽铣刀Z值的偏移
        /// </summary>
        double _SideSlotZCompDiffBack = 0;

        /// <summary>
        /// 水平方向的刀取最小值的边减的位置是在垂直方向的刀上方的:垂直方向的刀加工Y侧,槽铣刀Z值的偏移
        /// </summary>
        double _SideSlotZCompDiffLeft = 0;

        /// <summary>
        /// 水平方向的刀取最小值的边减的位置是在垂直方向的刀上方的:垂直方向槽铣刀避让侧面槽铣刀时侧面槽铣刀头边到达的位置
        /// </summary>
        double _SideSlotZCompDiffRight = 0;

        /// <summary>
        /// 离限高+离板材厚度最小的距离
        /// </summary>
        Dictionary<string, Dictionary<OperatePlaneFlags, double>> _MinZForToolsDic = null;

        /// <summary>
        /// 刷新压力步长
        /// </summary>
        bool isNeedRefreshPressStep;

        /// <summary>
        /// 压条行程
        /// </summary>
        private Tuple<double, double> _PressPanelWidthStep = new Tuple<double, double>(-1, -1);

        /// <summary>
        /// 全铣削六面机Z轴运动的安全高度
        /// </summary>
        bool isNeedAixsSafeHeightForABRotateTool = true;
        /// <summary>
        /// Starts null; its update flag, isNeedAixsSafeHeightForABRotateTool, is declared just
        /// above.
        /// </summary>
        Dictionary<string, double> _AixsSafeHeightForABRotateToolDic;

        /// <summary>
        /// Holds a list of DustCoverDistableInfo for each netModel.netG.CamObjectType. No flag for
        /// it appears in IsNeedUpdate; instead, SetPropertyValue clears DustCoverDistableDic
        /// directly.
        /// </summary>
        Dictionary<netModel.netG.CamObjectType, List<DustCoverDistableInfo>> _DustCoverDistableDic;
    }
}
