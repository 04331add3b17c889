/*
 * Holds the machine-wide processing parameters as one serializable bag of auto-properties that
 * other code reads and writes. These include axis identifiers, output filters, speeds, safe
 * distances, M code strings, delays and panel-size limits. The type has no methods, constructor
 * logic or validation, so every setter stores whatever it is given. Any rule linking properties,
 * such as a minimum staying below its maximum, is left to the code that fills or reads the object.
 * Empty state depends on storage kind: int and double start at their initializer or zero, while
 * Nullable and string properties start at their initializer or null.
 */
using System;

namespace netCore.Model
{
    /// <summary>
    /// 设备的全局加工参数--独立加工工况
    /// <para>字符串类型可为null</para>
    /// </summary>
    [Serializable]
    public class GlobalProcessParam
    {
        #region 系统
        /// <summary>
        /// A nullable double with no initializer, so a fresh instance holds no value here. Reading
        /// .Value before something is assigned throws InvalidOperationException, while
        /// GetValueOrDefault() yields 0.
        /// </summary>
        public System.Nullable<double> PlyWoodX1IniPos { get; set; }

        /// <summary>
        /// Stored independently of PlyWoodX1IniPos, so one of the pair may hold a value while the
        /// other stays null; nothing here keeps them consistent.
        /// </summary>
        public System.Nullable<double> PlyWoodX2IniPos { get; set; }

        /// <summary>
        /// X轴
        /// </summary>
        public string XAxisID { get; set; }

        /// <summary>
        /// X2轴
        /// </summary>
        public string X2AxisID { get; set; }

        /// <summary>
        /// X3轴
        /// </summary>
        public string X3AxisID { get; set; }

        /// <summary>
        /// X4轴
        /// </summary>
        public string X4AxisID { get; set; }

        /// <summary>
        /// Y轴
        /// </summary>
        public string YAxisID { get; set; }

        /// <summary>
        /// Y2轴
        /// </summary>
        public string Y2AxisID { get; set; }

        /// <summary>
        /// Y3轴
        /// </summary>
        public string Y3AxisID { get; set; }

        /// <summary>
        /// Y4轴
        /// </summary>
        public string Y4AxisID { get; set; }

        /// <summary>
        /// Z轴
        /// </summary>
        public string ZAxisID { get; set; }

        /// <summary>
        /// Z2轴
        /// </summary>
        public string Z2AxisID { get; set; }

        /// <summary>
        /// Z3轴
        /// </summary>
        public string Z3AxisID { get; set; }

        /// <summary>
        /// Z4轴
        /// </summary>
        public string Z4AxisID { get; set; }

        /// <summary>
        /// V轴
        /// </summary>
        public string VAxisID { get; set; }

        /// <summary>
        /// V2轴
        /// </summary>
        public string V2AxisID { get; set; }
        /// <summary>
        /// 直接忽略指定的轴，用逗号分隔ID，例如 ：Y3
        /// </summary>
        public string DisableAxisID { get; set; } = "";
        #endregion

        #region 过滤与输出
        /// <summary>
        /// A plain double with no initializer, so it starts at 0.0 and has no separate unset state;
        /// a stored zero and a never-set value look the same to readers. SlotFilterWidthLength
        /// below behaves the same way.
        /// </summary>
        public double HolesFilterDepth { get; set; }

        public double SlotFilterWidthLength { get; set; }

        /// <summary>
        /// This string and SlotFilterWidths have no initializer and start as null, unlike the many
        /// later strings initialized to string.Empty. Anything that splits or parses them has to
        /// cope with null first.
        /// </summary>
        public string HolesFilterDiameters { get; set; }

        public string SlotFilterWidths { get; set; }

        /// <summary>
        /// IsOutputContour and IsOutputShape have no initializer and start at 0. Every other
        /// IsOutput flag in this region starts at 1. Flags are stored as int rather than bool, so
        /// values other than 0 and 1 are kept as given.
        /// </summary>
        public int IsOutputContour { get; set; }

        public int IsOutputShape { get; set; }

        /// <summary>
        /// From here through HasSideAndUpFaceDownFirst each int is initialized to 1. A freshly
        /// constructed instance therefore has all these flags at 1 and only the two flags above at
        /// 0.
        /// </summary>
        public int IsOutputVerHoles { get; set; } = 1;

        public int IsOutputVerHolesBack { get; set; } = 1;

        public int IsOutputHorHoles { get; set; } = 1;

        public int IsOutputSlots { get; set; } = 1;

        public int IsOutputSlotsBack { get; set; } = 1;

        public int IsOutputMillings { get; set; } = 1;

        public int IsOutputMillingsBack { get; set; } = 1;

        public int IsOutputShapeHor { get; set; } = 1;

        public int IsOutputSideSlots { get; set; } = 1;

        public int IsOutputLamelloes { get; set; } = 1;

        public int IsOutputBottomLamelloes { get; set; } = 1;

        public int IsOutputSideLamelloes { get; set; } = 1;

        /// <summary>
        /// Initialized to 1 like the output flags before it, even though its name does not follow
        /// the IsOutput pattern; it is an ordinary int with no range check.
        /// </summary>
        public int IsUnProcessedToSunken { get; set; } = 1;

        public int HasSideAndUpFaceDownFirst { get; set; } = 1;
        #endregion

        #region 孔槽加工
        /// <summary>
        /// Nullable&lt;int&gt; with no initializer, so null is its starting state and differs from
        /// 0. In C#, comparing a null int? with == 0 gives false, and comparisons such as &gt; 0
        /// also give false, so a reader must decide explicitly what null means.
        /// </summary>
        public System.Nullable<int> HolesSortingStyle { get; set; }

        /// <summary>
        /// Plain int that starts at 0; unlike the nullable flags around it, it cannot be left
        /// unset.
        /// </summary>
        public int IsMaxEdgeNearPawAndLocation { get; set; }

        /// <summary>
        /// A plain double starting at 0, while the three related OperatePlaneAddDistance properties
        /// below are nullable and start at null. Code handling this group must deal with both
        /// storage kinds.
        /// </summary>
        public double UpOperatePlaneAddDistance { get; set; }

        public System.Nullable<double> DifferentOperatePlaneAddDistance { get; set; }

        public System.Nullable<double> UpDownOperatePlaneAddDistance { get; set; }

        public System.Nullable<double> DownSideOperatePlaneAddDistance { get; set; }

        public int IsFilterNoToolHole { get; set; }

        public double VerMaxDistanceFromPaw { get; set; }

        /// <summary>
        /// Nullable int flag with no initializer. Until something assigns it, HasValue is false,
        /// and a lifted comparison such as IsHoleUseTwoPresses == 1 evaluates to false.
        /// </summary>
        public System.Nullable<int> IsHoleUseTwoPresses { get; set; }

        /// <summary>
        /// Plain int, unlike its nullable neighbours IsHoleUseTwoPresses and
        /// IsDownPressCanUseUpFace, so it always has a value and starts at 0.
        /// </summary>
        public int IsBottomHoleUseMultiPresses { get; set; }

        public System.Nullable<int> IsDownPressCanUseUpFace { get; set; }

        public double FaceBPressHeight { get; set; }

        public double DownPalletUpSafeHeight { get; set; }

        /// <summary>
        /// This property and the next three speed settings are doubles with no initializer, so all
        /// four start at 0. Nothing in the class rejects zero or negative speeds.
        /// </summary>
        public double VerVelSinglePaw { get; set; }

        public double HorVelSinglePaw { get; set; }

        public double SizeHorVelSinglePaw { get; set; }

        public double MultiHorVelSingleSpeed { get; set; }

        /// <summary>
        /// String with no initializer, so it starts as null rather than empty.
        /// </summary>
        public string HoleDelayCode { get; set; }

        /// <summary>
        /// The X and Y versions of this flag are separate nullable ints, both starting null.
        /// Setting one leaves the other untouched.
        /// </summary>
        public System.Nullable<int> IsXHorHoleUseDoubleDrillMutilTool { get; set; }

        public System.Nullable<int> IsYHorHoleUseDoubleDrillMutilTool { get; set; }

        public double UseDoubleDrillMinWidth { get; set; }

        /// <summary>
        /// Nullable double starting at null, while UseDoubleDrillMinWidth just above is a plain
        /// double starting at 0.
        /// </summary>
        public System.Nullable<double> XHorDoubleDrillNoPressMaxDistance { get; set; }

        public double BrokenSkinDistanceForVerHole { get; set; }

        /// <summary>
        /// This flag and the next three main-spindle flags are nullable ints with no initializer,
        /// so all four start at null. Callers must treat null separately from 0.
        /// </summary>
        public System.Nullable<int> IsMainSpindleFirstKnife { get; set; }

        public System.Nullable<int> IsUpMianCynStopSpindle { get; set; }

        public System.Nullable<int> IsMainSpindleUsePress { get; set; }

        public System.Nullable<int> IsMainSpindlePressCanUp { get; set; }

        /// <summary>
        /// Plain double starting at 0, even though the four main-spindle flags before it are
        /// nullable.
        /// </summary>
        public double MainSpindleSinglePaw { get; set; }

        /// <summary>
        /// Starts at 0. SlotShortMoveSpeed just below is nullable and starts at null, so the two
        /// slot speeds have different empty states.
        /// </summary>
        public double SlotSpeed { get; set; }

        public System.Nullable<double> SlotShortMoveSpeed { get; set; }

        /// <summary>
        /// NomalMillingSpeed keeps its spelling as written. Renaming it would change the member
        /// name that serializers use to match stored data.
        /// </summary>
        public double NomalMillingSpeed { get; set; }

        public double CutMillingSpeed { get; set; }

        public double SlotToolSpacing { get; set; }

        /// <summary>
        /// First of eight int direction settings ending with RightObliqueFaceProcessingSettedDir.
        /// All start at 0, and the class defines no allowed set of values for any of them.
        /// </summary>
        public int HorXSlotProcessingSettedDir { get; set; }

        public int HorYSlotProcessingSettedDir { get; set; }

        public int HorXSawSlotProcessingDir { get; set; }

        public int SlotHypotenuseProcessingDir { get; set; }

        public int FrontObliqueFaceProcessingSettedDir { get; set; }

        public int BackObliqueFaceProcessingSettedDir { get; set; }

        public int LeftObliqueFaceProcessingSettedDir { get; set; }

        public int RightObliqueFaceProcessingSettedDir { get; set; }

        /// <summary>
        /// The slot-expansion group mixes storage kinds. IsSlotNeedExpansion is an int starting at
        /// 0, IsSlotExpansionRadius is a nullable int starting at null despite its Is prefix, and
        /// SlotExpansionCustomDistance is a double starting at 0.
        /// </summary>
        public int IsSlotNeedExpansion { get; set; }

        public System.Nullable<int> IsSlotExpansionRadius { get; set; }

        public double SlotExpansionCustomDistance { get; set; }

        public System.Nullable<int> IsUpSectionSlotUsePress { get; set; }

        public int IsChangePawsNeedPress { get; set; }

        /// <summary>
        /// ChangePawsSpeed is an int, unlike SlotSpeed and the other speeds stored as double. It
        /// can hold whole numbers only.
        /// </summary>
        public int ChangePawsSpeed { get; set; }

        public double PressCompZForChangingPaws { get; set; }

        public int IsPressAllInPanelWhenChangePaw { get; set; }

        /// <summary>
        /// This property and the next four long-strip and small-panel settings are plain doubles
        /// with no initializer, so each starts at 0, including both speed rates.
        /// </summary>
        public double LongStripHoleMaxDistanceFromPaw { get; set; }

        public double LongStripPanelLWSize { get; set; }

        public double SmallPanelLSize { get; set; }

        public double LongStripPanelHorHoleSpeedRate { get; set; }

        public double SmallPanelHorHoleSpeedRate { get; set; }

        /// <summary>
        /// Int starting at 0; the class gives no list of valid modes.
        /// </summary>
        public int FiveSidePanelRotateMode { get; set; }

        public double BrokenSkinDistance { get; set; }

        public double InBrokenSkinSlotSpeed { get; set; }

        public int IsBrokenSkinSlowSpeed { get; set; }

        /// <summary>
        /// Tool numbers in this class are held as strings. This one has no initializer and starts
        /// null, while ContourToolNumber and ThroughHoleToolNumber start as string.Empty.
        /// </summary>
        public string OutToolNumber { get; set; }

        public int InnerSlotCuttingEntryMode { get; set; }

        public int PackageSlotValueBasePosition { get; set; }

        public int XDirectionWideSlotYAxisFeedOrder { get; set; }

        public int YDirectionWideSlotXAxisFeedOrder { get; set; }

        /// <summary>
        /// Nullable int starting at null, among plain ints and doubles that start at 0.
        /// </summary>
        public System.Nullable<int> IsThroughSlotMilling { get; set; }

        public double ThroughHoleAddDepth { get; set; }

        public double MinDistanceForUpDownSpindleSlots { get; set; }

        public double PlateContourCutPointDistance { get; set; }

        public System.Nullable<double> ThroughObjUseCutMinLength { get; set; }

        /// <summary>
        /// Together with MillingSpiralCutDistance, an int flag and a double that both start at 0.
        /// The class does not tie the distance to the flag.
        /// </summary>
        public int IsMillingSpiralCut { get; set; }

        public double MillingSpiralCutDistance { get; set; }

        public System.Nullable<double> MillingCutMinRectLength { get; set; }

        /// <summary>
        /// The three AdditionalDepth properties (general, KeyHole and DoorHandle) are separate
        /// doubles. All start at 0, and none derives from another.
        /// </summary>
        public double AdditionalDepth { get; set; }

        public double AdditionalDepthKeyHole { get; set; }

        public double AdditionalDepthDoorHandle { get; set; }

        /// <summary>
        /// The two AdvanceLineCount properties are ints starting at 0. Negative counts are stored
        /// without complaint. PreSatrtCodeAdvanceLineCount keeps its spelling, since the member
        /// name is what serializers match on.
        /// </summary>
        public int PreSatrtCodeAdvanceLineCount { get; set; }

        public int DrillStartCodeAdvanceLineCount { get; set; }

        /// <summary>
        /// This property and the next three are a nullable int, a nullable double, a string and a
        /// nullable double, all without initializers, so each starts as null.
        /// </summary>
        public System.Nullable<int> IsSpindleUsingOneFrequencyChanger { get; set; }

        public System.Nullable<double> MaxDepthForLock { get; set; }

        public string CreateObliqueSlotWithVMillingCutter { get; set; }

        public System.Nullable<double> MaxDepthForSaw { get; set; }

        /// <summary>
        /// Plain int starting at 0.
        /// </summary>
        public int MillingToolPath { get; set; }

        public double SideFaceSlotForMaxWidth { get; set; }

        public double SideFaceLRMaxDistance { get; set; }

        /// <summary>
        /// First of five DoublePanel ints, all starting at 0. DoublePanelModeType and
        /// DoublePanelModeTypeActual are separate storage, so setting one never changes the other.
        /// </summary>
        public int DoublePanelModeType { get; set; }

        public int DoublePanelControlShow { get; set; }

        public int DoublePanelImportToSelf { get; set; }

        public int DoublePanelExportType { get; set; }

        public int DoublePanelModeTypeActual { get; set; }
        #endregion

        #region AorB设置

        /// <summary>
        /// 直接孔--打刀最大深度毫米
        /// </summary>
        public double MaxDepthForVerHole { get; set; } = 50;

        /// <summary>
        /// 水平孔--打刀最大深度毫米
        /// </summary>
        public double MaxHorHoleDepth { get; set; } = 50;

        /// <summary>
        /// 水平孔--加工区最大距离
        /// </summary>
        public double? HorMaxDistanceFromPaw { get; set; } = 0;

        /// <summary>
        /// 允许AB端动作
        /// </summary>
        public int IsEnableFaceAPress { get; set; } = 1;

        /// <summary>
        /// 直接孔--垂直侧面孔先打刀类型(0:优先侧面孔;1:优先垂直孔;2:先和上电机有关的,后和下电机有关的)
        /// </summary>
        public int VerticalSideHoleFirstType { get; set; } = 2;

        /// <summary>
        /// A non-nullable double initialized to -1 rather than 0, so it has no null state. Nothing
        /// in this class gives -1 any special handling.
        /// </summary>
        public double VCenterDistanceForHorHoleSpeed { get; set; } = -1;

        /// <summary>
        /// 配对水平孔--当该值为-1时，默认不需要配对，即正常生成孔即可
        /// </summary>
        public double? UpVerHolePairWithHorHoleMaxDistance { get; set; } = new double?(-1);

        /// <summary>
        /// 水平带皮孔专用立孔刀
        /// </summary>
        public string BrokenSkinVHoleTool { get; set; } = string.Empty;

        /// <summary>
        /// 水平带皮孔专用立孔刀走刀速度
        /// </summary>
        public double BrokenSkinSpeedForVerHole { get; set; } = 1500;
        #endregion

        #region 刀具
        /// <summary>
        /// 用刀时最大深度设定
        /// </summary>
        public double MaxDepthForMain { get; set; } = 50;

        /// <summary>
        /// PerCutDepth and the three similar per-cut depths all start at 25, half of the 50 given
        /// to MaxDepthForMain and MaxDepthForVerHole. The class does not keep them at or below
        /// those maxima.
        /// </summary>
        public double PerCutDepth { get; set; } = 25;

        public double PerCutDepthForSide { get; set; } = 25;

        public double SingleClampPerCutDepth { get; set; } = 25;

        public double SingleClampPerCutDepthForSide { get; set; } = 25;

        /// <summary>
        /// 副主轴逻辑输出使用下压臂
        /// </summary>
        public int IsSMainSpindleUsePress { get; set; } = 1;

        /// <summary>
        /// 槽的连接点距离小于该数值时连接为一个槽,单位毫米
        /// </summary>
        public double SlotConnectionDistance { get; set; } = -1;

        /// <summary>
        /// new Nullable&lt;int&gt;(-1) is the same as assigning -1, so HasValue is true from
        /// construction. Null appears only if something assigns it later. Lengths and widths here
        /// are int, while most other sizes in the class are double.
        /// </summary>
        public System.Nullable<int> SlotLengthForNoSlotExpansion { get; set; } = new System.Nullable<int>(-1);

        public System.Nullable<int> SlotWidthForNoSlotExpansion { get; set; } = new System.Nullable<int>(-1);

        /// <summary>
        /// 板件大于该长，换刀需要压板
        /// </summary>
        public double MinPanelLengthForChangePawNeedPress { get; set; } = 500;

        /// <summary>
        /// 板件大于该宽，换刀需要压板
        /// </summary>
        public double MinPanelWitdhForChangePawNeedPress { get; set; } = 350;

        /// <summary>
        /// The upper bounds 5000 and 3500 pair with the lower bounds 500 and 350 above. The
        /// defaults have min below max, but the setters do not enforce that order.
        /// </summary>
        public double MaxPanelLengthForChangePawNeedPress { get; set; } = 5000;

        public double MaxPanelWitdhForChangePawNeedPress { get; set; } = 3500;

        /// <summary>
        /// Starts as string.Empty, so a freshly built instance returns an empty string here rather
        /// than null.
        /// </summary>
        public string DesignatedPressMCodeForChangingPaws { get; set; } = string.Empty;

        /// <summary>
        /// 切割外形固定刀具
        /// </summary>
        public string ContourToolNumber { get; set; } = string.Empty;

        /// <summary>
        /// 切割外形刀强制转换类型
        /// </summary>
        public int OutMillingMachingType { get; set; } = -1;

        /// <summary>
        /// 换刀时安全距离增加值
        /// </summary>
        public double PressSafeDistanceForChangingPaws { get; set; } = 100;

        /// <summary>
        /// Int initialized to 1; no range is checked.
        /// </summary>
        public int FloatingValidTypeForHole { get; set; } = 1;

        /// <summary>
        /// 指定的通孔刀具
        /// </summary>
        public string ThroughHoleToolNumber { get; set; } = string.Empty;

        /// <summary>
        /// 指定的通孔刀具刀头的长度
        /// </summary>
        public string ThroughHoleToolHeadLength { get; set; } = string.Empty;

        /// <summary>
        /// TopSlotPriorToolType and SideSlotPriorToolType both start at 1 and are stored
        /// independently.
        /// </summary>
        public int TopSlotPriorToolType { get; set; } = 1;

        public int SideSlotPriorToolType { get; set; } = 1;

        /// <summary>
        /// 侧刀逆时针方向加工
        /// </summary>
        public System.Nullable<int> IsSideSawAntiClockWiseMachining { get; set; } = new System.Nullable<int>(1);

        /// <summary>
        /// 没有压脚时上刀Z轴切割方式的偏移
        /// </summary>
        public System.Nullable<double> NoPressPawSlotUpZOff { get; set; } = new System.Nullable<double>(0);

        /// <summary>
        /// 没有压脚时下刀Z轴切割方式的偏移
        /// </summary>
        public System.Nullable<double> NoPressPawSlotDownZOff { get; set; } = new System.Nullable<double>(0);
        #endregion

        #region 出板

        /// <summary>
        /// Initialized to new Nullable&lt;double&gt;(0), so it holds 0 and HasValue is true from
        /// construction, unlike nullables left without an initializer. BoardOutLowVel below starts
        /// the same way.
        /// </summary>
        public System.Nullable<double> FrontBoardOutVel { get; set; } = new System.Nullable<double>(0);

        public System.Nullable<double> BoardOutLowVel { get; set; } = new System.Nullable<double>(0);

        /// <summary>
        /// 前出板的位置类型
        /// </summary>
        public int ForwardExitPosStyle { get; set; } = 1;

        /// <summary>
        /// Nullable double starting at 0. BackBoardOutVelSet in the exit-style region is a separate
        /// int and is not derived from this value.
        /// </summary>
        public System.Nullable<double> BackBoardOutVel { get; set; } = new System.Nullable<double>(0);

        /// <summary>
        /// Nullable double initialized to 1000, so it has a value unless something later sets it to
        /// null.
        /// </summary>
        public System.Nullable<double> BackOutPanelMaxX { get; set; } = new System.Nullable<double>(1000);

        /// <summary>
        /// This property and the next two are plain doubles with starting values 850, 160 and 1000.
        /// </summary>
        public double BackwardExitBoardHeadPrePos { get; set; } = 850;

        public double MinDistanceForPawHeadBackExit { get; set; } = 160;

        public double MinLengthForPawHeadBackExit { get; set; } = 1000;
        #endregion

        #region 原点和板子方向

        /// <summary>
        /// Int starting at 2; the class places no bounds on it.
        /// </summary>
        public int CoorQuadrant { get; set; } = 2;

        /// <summary>
        /// 换刀的附加距离
        /// </summary>
        public System.Nullable<double> ChangeToolAddDistance { get; set; } = new System.Nullable<double>(0);

        /// <summary>
        /// 换压脚的附加距离
        /// </summary>
        public System.Nullable<double> ChangePressAddDistance { get; set; } = new System.Nullable<double>(0);

        /// <summary>
        /// Starts as null. ZMinusFaceToolNumber109 in the offline-file region is a separate string
        /// that starts as "2", so the two can disagree.
        /// </summary>
        public string ZMinusFaceToolNumber { get; set; }

        /// <summary>
        /// ZLocationPostion keeps its spelling and starts at 10.
        /// </summary>
        public double ZLocationPostion { get; set; } = 10;
       
        /// <summary>
        /// 压脚的长度
        /// </summary>
        public double PawLength { get; set; } = 160;

        /// <summary>
        /// 压脚的宽度
        /// </summary>
        public double PawWidth { get; set; } = 33;

        /// <summary>
        /// Nullable double initialized to 400, so it holds a value from construction.
        /// </summary>
        public System.Nullable<double> OnePawToPanelDis { get; set; } = new System.Nullable<double>(400);

        /// <summary>
        /// Starts at 30, the same starting value as PressMinLength; the two are stored separately.
        /// </summary>
        public double PawMinLengthAtBoard { get; set; } = 30;

        /// <summary>
        /// 门板最大长 - -1时无效
        /// </summary>
        public double MaxBoardLengthForDoor { get; set; } = -1;

        /// <summary>
        /// 门板最大宽 - -1时无效
        /// </summary>
        public double MaxBoardWidthForDoor { get; set; } = -1;

        /// <summary>
        /// Starts at -1, the value the door-size limits above describe as disabled. The class
        /// itself applies no special meaning to -1 here.
        /// </summary>
        public double MaxDisOutPanel { get; set; } = -1;

        /// <summary>
        /// 最大长
        /// </summary>
        public double MaxBoardLength { get; set; } = 2801;

        /// <summary>
        /// 最小长
        /// </summary>
        public double MinBoardLength { get; set; } = 80;

        /// <summary>
        /// 最大宽
        /// </summary>
        public double MaxBoardWidth { get; set; } = 1221;

        /// <summary>
        /// 最小宽
        /// </summary>
        public double MinBoardWidth { get; set; } = 40;

        /// <summary>
        /// 最大高
        /// </summary>
        public double MaxBoardHeight { get; set; } = 50;

        /// <summary>
        /// 最小高
        /// </summary>
        public double MinBoardHeight { get; set; } = 1;
        #endregion

        #region 位置系统

        /// <summary>
        /// Four related minimum lengths start differently. PressMinLength is a double at 30,
        /// SpindlePressMinLength a nullable at 10, FixedRollerPressMinLength a double at 10, and
        /// RollerPressMinLength a nullable left at null.
        /// </summary>
        public double PressMinLength { get; set; } = 30;

        public System.Nullable<double> SpindlePressMinLength { get; set; } = new System.Nullable<double>(10);

        public double FixedRollerPressMinLength { get; set; } = 10;

        /// <summary>
        /// Int starting at 0.
        /// </summary>
        public int SpindlePressLayoutType { get; set; }

        public System.Nullable<double> RollerPressMinLength { get; set; }

        /// <summary>
        /// Starts as string.Empty rather than null.
        /// </summary>
        public string SameToolHandle { get; set; } = string.Empty;

        /// <summary>
        /// This flag and the next three end in 2 and are nullable ints starting at null. Their
        /// counterparts without the suffix (IsCheckHeight, IsCheckThickness, IsChenckWidth,
        /// IsEnableSide) are separate properties.
        /// </summary>
        public System.Nullable<int> IsCheckHeight2 { get; set; }

        public System.Nullable<int> IsCheckThickness2 { get; set; }

        /// <summary>
        /// IsChenckWidth2 keeps its spelling as written. Serializers map stored data to members by
        /// name, so renaming it, or its counterpart IsChenckWidth, would stop existing data from
        /// loading into it.
        /// </summary>
        public System.Nullable<int> IsChenckWidth2 { get; set; }

        public System.Nullable<int> IsEnableSide2 { get; set; }

        /// <summary>
        /// Plain int starting at 0, while the location settings after it are mostly nullable.
        /// </summary>
        public int UsingFixLocation { get; set; }

        /// <summary>
        /// This property and the next three alternate storage kinds: IsLocationInY is a nullable
        /// int, LocationWidth a nullable double, IsLocationRect a plain int, and
        /// PawLocationInternelDistance a nullable double.
        /// </summary>
        public System.Nullable<int> IsLocationInY { get; set; }

        public System.Nullable<double> LocationWidth { get; set; }

        public int IsLocationRect { get; set; }

        public System.Nullable<double> PawLocationInternelDistance { get; set; }

        /// <summary>
        /// BoardHeadOffset and RightAreaBoardHeadOffset are separate nullable doubles, both
        /// starting at null. Neither falls back to the other within this class.
        /// </summary>
        public System.Nullable<double> BoardHeadOffset { get; set; }

        public System.Nullable<double> RightAreaBoardHeadOffset { get; set; }

        /// <summary>
        /// This property and the next three are nullable doubles starting at null. Min and max
        /// pairs such as MinWidthUsingSide and MaxWidthUsingSide are not checked against each
        /// other.
        /// </summary>
        public System.Nullable<double> MinSinglePawLength { get; set; }

        public System.Nullable<double> MinLengthUsingSide { get; set; }

        public System.Nullable<double> MaxWidthUsingSide { get; set; }

        public System.Nullable<double> MinWidthUsingSide { get; set; }

        /// <summary>
        /// Plain double starting at 0.
        /// </summary>
        public double SideHeight { get; set; }

        /// <summary>
        /// SideFarwardDir and SideFarwardDir2 are separate nullable ints, both starting at null,
        /// and keep their spelling as written.
        /// </summary>
        public System.Nullable<int> SideFarwardDir { get; set; }

        /// <summary>
        /// This flag and the next two are plain ints starting at 0.
        /// </summary>
        public int IsUsePressForSideSlot { get; set; }

        public int IsUsePressForSideLamello { get; set; }

        public int IsUsePressForObliqueLamello { get; set; }

        /// <summary>
        /// OpenTableTools, HalfOpenTableTools, CloseTableTools and DownPressTools are strings with
        /// no initializer, so all four start as null.
        /// </summary>
        public string OpenTableTools { get; set; }

        public string HalfOpenTableTools { get; set; }

        public string CloseTableTools { get; set; }

        public string DownPressTools { get; set; }

        /// <summary>
        /// Plain int starting at 0.
        /// </summary>
        public int IsMagazineToolXYZMove { get; set; }

        public System.Nullable<int> SideFarwardDir2 { get; set; }
        #endregion

        #region 安全距离
        /// <summary>
        /// AbsSafeHeight and AbsSDrillHeight are nullable doubles starting at null. The two
        /// drill-height safeties that follow are plain doubles starting at 0.
        /// </summary>
        public System.Nullable<double> AbsSafeHeight { get; set; }

        public System.Nullable<double> AbsSDrillHeight { get; set; }

        public double HorDrillHeightSafe { get; set; }

        public double VerUpDrillHeightSafe { get; set; }

        /// <summary>
        /// PawVerSafeDistance and PawHorSafeDistance are nullable doubles starting at null, while
        /// the SMain X and Y safe distances after them are plain doubles starting at 0.
        /// </summary>
        public System.Nullable<double> PawVerSafeDistance { get; set; }

        public System.Nullable<double> PawHorSafeDistance { get; set; }

        public double SMainXSafeDistance { get; set; }

        public double SMainYSafeDistance { get; set; }

        public System.Nullable<double> SideBackerInit { get; set; }

        public double SideAvoidDistance { get; set; }

        /// <summary>
        /// HorHolePressMode is an int and HorHolePressHeight a double, both starting at 0.
        /// </summary>
        public int HorHolePressMode { get; set; }

        public double HorHolePressHeight { get; set; }

        public int IsFirstSideHoleTool { get; set; }

        public int IsDownBackHoleDrillSameTime { get; set; }

        /// <summary>
        /// The four SDrill X safe distances mix kinds. The PawUp and PawDown ones are nullable and
        /// start null, while the MinusPawUp and PlusPawDown ones are plain doubles starting at 0.
        /// </summary>
        public System.Nullable<double> SDrillPawUpXSafeDistance { get; set; }

        public System.Nullable<double> SDrillPawDownXSafeDistance { get; set; }

        public double SDrillMinusPawUpXSafeDistance { get; set; }

        public double SDrillPlusPawDownXSafeDistance { get; set; }

        /// <summary>
        /// This property and the next seven, down to UpSpindleCutPanelDownPalletYOff, are nullable
        /// doubles starting at null. UpSpindleCutPanelToolToDownPalletYOff after them is a plain
        /// double.
        /// </summary>
        public System.Nullable<double> AbsUpSpindleSafeHeight { get; set; }

        public System.Nullable<double> SidePressAvoidDistanceForSideTool { get; set; }

        public System.Nullable<double> XHorDrillDownPalletYOff { get; set; }

        public System.Nullable<double> SideHorPanelY2FollowMinDistance { get; set; }

        public System.Nullable<double> SideHorPanelY2AvoidDistance { get; set; }

        public System.Nullable<double> SideHorDrillDownPalletYOff { get; set; }

        public System.Nullable<double> DownSpindleCutPanelPressYOff { get; set; }

        public System.Nullable<double> UpSpindleCutPanelDownPalletYOff { get; set; }

        public double UpSpindleCutPanelToolToDownPalletYOff { get; set; }

        /// <summary>
        /// The six XFace and SideFace down-pallet offsets and width limits are plain doubles
        /// starting at 0.
        /// </summary>
        public double XFaceSideSlotDownPalletYOff { get; set; }

        public double MaxPanelWidthForSideFaceSideSlotDownPalletAvoid { get; set; }

        public double SideFaceSideSlotDownPalletAvoidYOff { get; set; }

        public double XFaceSideLamelloDownPalletYOff { get; set; }

        public double MaxPanelWidthForSideFaceSideLamelloDownPalletAvoid { get; set; }

        public double SideFaceSideLamelloDownPalletAvoidYOff { get; set; }

        /// <summary>
        /// Nullable double starting at null. SDrillAvoidDistance2 further down is separate storage
        /// with the same type.
        /// </summary>
        public System.Nullable<double> SDrillAvoidDistance { get; set; }

        public double DownDrillYCoorAvoidClampMechanism { get; set; }

        /// <summary>
        /// This property and the next four are nullable, starting at null. ThroughPawsUpZPostion is
        /// a double and keeps its spelling.
        /// </summary>
        public System.Nullable<int> ToolPressThroughPawAvoidStyle { get; set; }

        public System.Nullable<int> IsThroughPawsBackTool { get; set; }

        public System.Nullable<int> IsSideHorHoleThroughPawsUpZ { get; set; }

        public System.Nullable<int> IsVerHorHoleThroughPawsUpZ { get; set; }

        public System.Nullable<double> ThroughPawsUpZPostion { get; set; }

        /// <summary>
        /// NeedUpForBackTools and the next two flags are plain ints starting at 0.
        /// </summary>
        public int NeedUpForBackTools { get; set; }

        public int IsAvoidUpDrillBeforeChangePaws { get; set; }

        public int IsEnableFixedPressForChangePaws { get; set; }

        /// <summary>
        /// The head and tail fixed-press X coordinates are doubles starting at 0. The four
        /// fixed-press M code strings after them start as null, not empty.
        /// </summary>
        public double HeadFixedPressDownPanelHeadXCoor { get; set; }

        public double TailFixedPressDownPanelTailXCoor { get; set; }

        public string HeadFixedPressDownMCode { get; set; }

        public string HeadFixedPressUpMCode { get; set; }

        public string TailFixedPressDownMCode { get; set; }

        public string TailFixedPressUpMCode { get; set; }

        /// <summary>
        /// String starting at null.
        /// </summary>
        public string ImportWoodenPinMCode { get; set; }

        /// <summary>
        /// Nullable int starting at null, among plain ints and doubles in this part.
        /// </summary>
        public System.Nullable<int> IsNoPanlePawNeedClose { get; set; }

        /// <summary>
        /// Plain double starting at 0.
        /// </summary>
        public double LocationBackCoorForFirstDownSinglePaw { get; set; }

        /// <summary>
        /// This flag and the next two are nullable ints starting at null, while
        /// IsBackSidePressWhenPressOutSide after them is a plain int.
        /// </summary>
        public System.Nullable<int> IsThroughSideBackSide { get; set; }

        public System.Nullable<int> IsSideAvoidIrregularOutLine { get; set; }

        public System.Nullable<int> IsPressCanOutSide { get; set; }

        public int IsBackSidePressWhenPressOutSide { get; set; }

        /// <summary>
        /// IsDownPressCanParallelWithPaw and IsHorHoleCanUnderPaw are nullable ints starting at
        /// null.
        /// </summary>
        public System.Nullable<int> IsDownPressCanParallelWithPaw { get; set; }

        public System.Nullable<int> IsHorHoleCanUnderPaw { get; set; }

        /// <summary>
        /// This property and the next five, ending with XHorDrillDownPalletYOff2, are nullable
        /// doubles starting at null. Those with a 2 suffix do not read from their counterparts
        /// without the suffix.
        /// </summary>
        public System.Nullable<double> SDrillAvoidDistance2 { get; set; }

        public System.Nullable<double> SDrillPawDownXSafeDistance2 { get; set; }

        public System.Nullable<double> SDrillPawUpXSafeDistance2 { get; set; }

        public System.Nullable<double> SideHorDrillDownPalletYOff2 { get; set; }

        public System.Nullable<double> SideSafeDistance { get; set; }

        public System.Nullable<double> XHorDrillDownPalletYOff2 { get; set; }

        /// <summary>
        /// 水平钻离开面子距离
        /// </summary>
        public double HorDrillPanelUpDistance { get; set; } = 30;

        /// <summary>
        /// 上钻离开板安全距离
        /// </summary>
        public double UpDrillSafeDistance { get; set; } = 120;

        /// <summary>
        /// 下钻离开板安全距离
        /// </summary>
        public double DownDrillSafeDistance { get; set; } = 120;

        /// <summary>
        /// 主钻离开板安全距离
        /// </summary>
        public double MainSafeDistance { get; set; } = 32;

        /// <summary>
        /// 副主钻离开板安全距离
        /// </summary>
        public double SMainSafeDistance { get; set; } = 32;

        /// <summary>
        /// Starts at 32, the same value as MainSafeDistance and SMainSafeDistance above.
        /// </summary>
        public double SawSafeDistance { get; set; } = 32;

        /// <summary>
        /// 压脚离开板安全距离
        /// </summary>
        public double PressSafeDistance1 { get; set; } = 32;

        /// <summary>
        /// Starts at 32, matching PressSafeDistance1; the two are stored separately.
        /// </summary>
        public double PressSafeDistanceWithSide { get; set; } = 32;

        /// <summary>
        /// Starts at 20, lower than the 32 used by most safe distances in this region.
        /// </summary>
        public double PawSafeDistance { get; set; } = 20;

        /// <summary>
        /// Nullable double initialized to 21, so it holds a value from construction.
        /// </summary>
        public System.Nullable<double> HorHoleCenterToPanelConcaveAngelSafeDistance { get; set; } = new System.Nullable<double>(21);

        /// <summary>
        /// 横向铣刀压脚安全距离
        /// </summary>
        public double XDirMillingToolPawSafeDistance { get; set; } = 32;

        /// <summary>
        /// 纵向铣刀压脚安全距离
        /// </summary>
        public double YDirMillingToolPawSafeDistance { get; set; } = 32;

        /// <summary>
        /// Nullable double initialized to 10000.
        /// </summary>
        public System.Nullable<double> SideHorDrillDownPalletMinBoardLength { get; set; } = new System.Nullable<double>(10000);

        #endregion

        /// <summary>
        /// Sits outside any region and starts at 200.
        /// </summary>
        public double UpDrillAvoidYCoor { get; set; } = 200;

        /// <summary>
        /// Starts as an empty string, while the PullRivet strings after it have no initializer and
        /// start as null.
        /// </summary>
        public string PullRivetYSafeCoorStr { get; set; } = "";

        public string PullRivetMCode { get; set; }

        /// <summary>
        /// 牵钉退回M码
        /// </summary>
        public string PullRivetBackMCode { get; set; }

        /// <summary>
        /// PullRivetNormallyDown and the four PullRivet strings after it are plain text starting as
        /// null. Any offset, range or distance they carry must be parsed by whoever reads them.
        /// </summary>
        public string PullRivetNormallyDown { get; set; }

        public string PullRivetPawAllSafeDistance { get; set; }

        public string PullRivetXYOffSet { get; set; }

        public string PullRivetYBackCoorRange { get; set; }

        public string PullRivetDownYOffSet { get; set; }

        /// <summary>
        /// The four Label strings start as empty strings rather than null.
        /// </summary>
        public string LabelGetMCode { get; set; } = "";

        public string LabelPushMCode { get; set; } = "";

        public string LabelPawSafeDistance { get; set; } = "";

        public string LabelXYOffSet { get; set; } = "";

        /// <summary>
        /// Nullable int initialized to -1, so HasValue is true from construction.
        /// </summary>
        public System.Nullable<int> IsThroughSideBackSideVertical { get; set; } = new System.Nullable<int>(-1);
        #region 轴ID
        /// <summary>
        /// Starts as string.Empty. The fourteen X, Y, Z and V axis ID strings in the system region
        /// have no initializer and start as null.
        /// </summary>
        public string ServoAxisID { get; set; } = string.Empty;

        /// <summary>
        /// W1轴
        /// </summary>
        public string W1AxisID { get; set; } = string.Empty;

        /// <summary>
        /// -1未启用
        /// </summary>
        public double ServoTablePawSideToolPosInvalidDis { get; set; } = -1;
        #endregion


        #region 动作系统
        #region M码
        /// <summary>
        /// The open and close M codes for this cylinder both start as string.Empty.
        /// </summary>
        public string DownPalletCylinderOpenMCode { get; set; } = string.Empty;

        public string DownPalletCylinderCloseMCode { get; set; } = string.Empty;

        /// <summary>
        /// 跳过停止主轴电机命令
        /// </summary>
        public string SkipSpindleStopMCode { get; set; } = "";

        /// <summary>
        /// 前出板的M码
        /// </summary>
        public string FrontOutPanelMCode { get; set; } = string.Empty;

        /// <summary>
        /// 后出板的M码
        /// </summary>
        public string BackOutPanelMCode { get; set; } = string.Empty;

        /// <summary>
        /// Nullable double initialized to -10000.
        /// </summary>
        public System.Nullable<double> DownPalletPawCheckCoor { get; set; } = new System.Nullable<double>(-10000);

        /// <summary>
        /// Paw3PanelLength and Paw4PanelLength are nullable doubles initialized to 0, so both hold
        /// a value from construction.
        /// </summary>
        public System.Nullable<double> Paw3PanelLength { get; set; } = new System.Nullable<double>(0);

        public System.Nullable<double> Paw4PanelLength { get; set; } = new System.Nullable<double>(0);

        /// <summary>
        /// String starting as string.Empty rather than null.
        /// </summary>
        public string PawLocationPosDistance { get; set; } = string.Empty;

        /// <summary>
        /// The three UPaws nullable doubles start at 0. UClamppersMachingType is a nullable int
        /// that also starts at 0.
        /// </summary>
        public System.Nullable<double> UPawsConcaveUpXDis { get; set; } = new System.Nullable<double>(0);

        public System.Nullable<double> UPawsConcaveDownXDis { get; set; } = new System.Nullable<double>(0);

        public System.Nullable<double> UPawsConcaveYLength { get; set; } = new System.Nullable<double>(0);

        public System.Nullable<int> UClamppersMachingType { get; set; } = new System.Nullable<int>(0);

        /// <summary>
        /// Int initialized to 1.
        /// </summary>
        public int NextPanelLoadSafeType { get; set; } = 1;

        /// <summary>
        /// This string and the next two start as string.Empty.
        /// </summary>
        public string DoubleChannelLoadMCode { get; set; } = string.Empty;

        public string ConnectedNullPanelUnloadMCode { get; set; } = string.Empty;

        public string FixedLocationRange { get; set; } = string.Empty;

        /// <summary>
        /// 左侧压脚-关M码
        /// </summary>
        public string PawClose { get; set; }

        /// <summary>
        /// 左侧压脚-开M码
        /// </summary>
        public string PawLoosen { get; set; }

        /// <summary>
        /// 右侧压脚-关M码
        /// </summary>
        public string Paw2Close { get; set; }

        /// <summary>
        /// 右侧压脚-开M码
        /// </summary>
        public string Paw2Loosen { get; set; }

        /// <summary>
        /// PawUpClose and PawUpLoosen are strings with no initializer and start as null, like the
        /// other paw M codes around them.
        /// </summary>
        public string PawUpClose { get; set; }

        public string PawUpLoosen { get; set; }

        /// <summary>
        /// 右下压脚-关M码
        /// </summary>
        public string Paw2DownClose { get; set; }

        /// <summary>
        /// 右下压脚-开M码
        /// </summary>
        public string Paw2DownLoosen { get; set; }

        /// <summary>
        /// 全部压脚关M码
        /// </summary>
        public string AllPawsCloseM { get; set; }

        /// <summary>
        /// 全部压脚开M码
        /// </summary>
        public string AllPawsOpenM { get; set; }

        /// <summary>
        /// 第一悬浮脚--下降M码
        /// </summary>
        public string Paw1MoveDownCode { get; set; }

        /// <summary>
        /// 第一悬浮脚--上升M码
        /// </summary>
        public string Paw1MoveUpCode { get; set; }

        /// <summary>
        /// 第二悬浮脚--下降M码
        /// </summary>
        public string Paw2MoveDownCode { get; set; }

        /// <summary>
        /// 第二悬浮脚--上升M码
        /// </summary>
        public string Paw2MoveUpCode { get; set; }
        /// <summary>
        /// 第三悬浮脚--下降M码
        /// </summary>
        public string Paw3FloatingDownCode { get; set; }

        /// <summary>
        /// 第三悬浮脚--上升M码
        /// </summary>
        public string Paw3FloatingUpCode { get; set; }

        /// <summary>
        /// 第四悬浮脚--下降M码
        /// </summary>
        public string Paw4FloatingDownCode { get; set; }

        /// <summary>
        /// 第四悬浮脚--上升M码
        /// </summary>
        public string Paw4FloatingUpCode { get; set; }

        /// <summary>
        /// LocationDown and LocationUp start as null, while LocationUpReadyCode just below starts
        /// as string.Empty.
        /// </summary>
        public string LocationDown { get; set; }

        public string LocationUp { get; set; }

        public string LocationUpReadyCode { get; set; } = string.Empty;

        /// <summary>
        /// 上主轴气缸接通的M码
        /// </summary>
        public string UpSpindleCyOnM { get; set; }

        /// <summary>
        /// 上主轴气缸关闭的M码
        /// </summary>
        public string UpSpindleCyOffM { get; set; }

        /// <summary>
        /// 上2主轴气缸接通的M码
        /// </summary>
        public string UpSpindle2CyOnM { get; set; }

        /// <summary>
        /// 上2主轴气缸关闭的M码
        /// </summary>
        public string UpSpindle2CyOffM { get; set; }

        /// <summary>
        /// Int starting at 0.
        /// </summary>
        public int MultiSpindleConfigMode { get; set; }

        /// <summary>
        /// This property and the next two are strings starting as null.
        /// </summary>
        public string UpSpindleToolsSplit { get; set; }

        public string UpRightSpindleToolsSplit { get; set; }

        public string SpindleMultiSignalShare { get; set; }

        /// <summary>
        /// 下主轴气缸接通的M码
        /// </summary>
        public string DownSpindleCyOnM { get; set; }

        /// <summary>
        /// 下主轴气缸关闭的M码
        /// </summary>
        public string DownSpindleCyOffM { get; set; }

        /// <summary>
        /// The four X and Y HorPanel up and down M codes start as null. The Check variants below
        /// are separate strings, so setting one never fills the other.
        /// </summary>
        public string XHorPanelDownMCode { get; set; }

        public string XHorPanelUpMCode { get; set; }

        public string YHorPanelDownMCode { get; set; }

        public string YHorPanelUpMCode { get; set; }

        /// <summary>
        /// (有反馈信号时用)
        /// </summary>
        public string XHorPanelDownMCodeCheck { get; set; }

        /// <summary>
        /// (有反馈信号时用)
        /// </summary>
        public string XHorPanelUpMCodeCheck { get; set; }

        /// <summary>
        /// (有反馈信号时用)
        /// </summary>
        public string YHorPanelDownMCodeCheck { get; set; }

        /// <summary>
        /// (有反馈信号时用)
        /// </summary>
        public string YHorPanelUpMCodeCheck { get; set; }

        /// <summary>
        /// String starting at null.
        /// </summary>
        public string PanelHalfOpenMCode { get; set; }

        /// <summary>
        /// String starting at null. IsSmallerPosSafeForServoTable below is explicitly initialized
        /// to 0, the same value an int gets without an initializer.
        /// </summary>
        public string ServoTableToolPos { get; set; }

        public int IsSmallerPosSafeForServoTable { get; set; } = 0;

        /// <summary>
        /// The three ServoTable open, close and half-open codes are strings starting as null.
        /// </summary>
        public string ServoTableOpenCode { get; set; }

        public string ServoTableCloseCode { get; set; }

        public string ServoTableHalfOpenCode { get; set; }

        /// <summary>
        /// PanelOpenMCode and PanelCloseMCode start as null; their Check variants below are
        /// separate.
        /// </summary>
        public string PanelOpenMCode { get; set; }

        public string PanelCloseMCode { get; set; }
        /// <summary>
        /// (有反馈信号时用)
        /// </summary>
        public string PanelHalfOpenMCodeCheck { get; set; }
        /// <summary>
        /// (有反馈信号时用)
        /// </summary>
        public string PanelOpenMCodeCheck { get; set; }
        /// <summary>
        /// (有反馈信号时用)
        /// </summary>
        public string PanelCloseMCodeCheck { get; set; }

        /// <summary>
        /// The eight start and end strings for MainKnife and SMain (with and without the 2 suffix)
        /// all start as null.
        /// </summary>
        public string MainKnifeStart { get; set; }

        public string MainKnifeEnd { get; set; }

        public string MainKnifeStart2 { get; set; }

        public string MainKnifeEnd2 { get; set; }

        public string SMainStart { get; set; }

        public string SMainEnd { get; set; }

        public string SMainStart2 { get; set; }

        public string SMainEnd2 { get; set; }
        /// <summary>
        /// 上主轴预热M码
        /// </summary>
        public string UpSpindlePreSatrtCode { get; set; }

        /// <summary>
        /// UpSpindleDownReadyCode and the two UpRightSpindle codes start as string.Empty, while
        /// UpSpindlePreSatrtCode just above has no initializer and starts as null.
        /// </summary>
        public string UpSpindleDownReadyCode { get; set; } = string.Empty;

        public string UpRightSpindleDownReadyCode { get; set; } = string.Empty;

        public string UpRightSpindlePreSatrtCode { get; set; } = string.Empty;

        /// <summary>
        /// 下主轴预热M码
        /// </summary>
        public string DownSpindlePreSatrtCode { get; set; }

        /// <summary>
        /// Starts as string.Empty, unlike DownSpindlePreSatrtCode above, which starts as null.
        /// </summary>
        public string DownSpindleDownReadyCode { get; set; } = string.Empty;

        /// <summary>
        /// DrillStart and DrillEnd pair with Drill2Start and Drill2Stop and the down-drill pair.
        /// The naming moves between End and Stop; renaming any of them changes the serialized
        /// member name.
        /// </summary>
        public string DrillStart { get; set; }

        public string DrillEnd { get; set; }

        public string Drill2Start { get; set; }

        public string Drill2Stop { get; set; }

        /// <summary>
        /// SDrillStart and SDrillEnd are strings starting as null.
        /// </summary>
        public string SDrillStart { get; set; }

        public string SDrillEnd { get; set; }

        public string DownDrill2Start { get; set; }

        public string DownDrill2Stop { get; set; }

        /// <summary>
        /// The board length, thickness and width check codes start as null. The 2-suffixed versions
        /// below are separate strings.
        /// </summary>
        public string CheckBoardLenM { get; set; }

        public string CheckBoardThickness { get; set; }

        public string CheckBoardWidthM { get; set; }

        /// <summary>
        /// 等待出板完成M码
        /// </summary>
        public string WaitBackOutPanelMCode { get; set; }

        /// <summary>
        /// CheckBoardLenM2, CheckBoardThickness2 and CheckBoardWidthM2 start as null and are
        /// independent of their counterparts without the suffix.
        /// </summary>
        public string CheckBoardLenM2 { get; set; }

        public string CheckBoardThickness2 { get; set; }

        public string CheckBoardWidthM2 { get; set; }

        /// <summary>
        /// The RightArea panel and HorPanel M codes in this block are strings starting as null.
        /// </summary>
        public string RightAreaPanelCloseMCode { get; set; }

        public string RightAreaPanelHalfOpenMCode { get; set; }

        public string RightAreaPanelOpenMCode { get; set; }

        public string RightAreaXHorPanelDownMCode { get; set; }

        public string RightAreaXHorPanelUpMCode { get; set; }

        public string RightAreaYHorPanelDownMCode { get; set; }

        public string RightAreaYHorPanelUpMCode { get; set; }

        /// <summary>
        /// DustCoverOpenMCode and DustCoverCloseMCode both start as null.
        /// </summary>
        public string DustCoverOpenMCode { get; set; }

        public string DustCoverCloseMCode { get; set; }
        #endregion
        #endregion

        #region 二次工序
        /// <summary>
        /// SideInCode, SideInCode2, SideOutCode and SideOutCode2 are strings starting as null.
        /// </summary>
        public string SideInCode { get; set; }

        public string SideInCode2 { get; set; }

        public string SideOutCode { get; set; }

        public string SideOutCode2 { get; set; }
        #endregion

                #region 时间系统设定

        /// <summary>
        /// DelayPawClose and DelayPawOpen are nullable doubles starting at null. The class records
        /// no unit for any delay in this region.
        /// </summary>
        public System.Nullable<double> DelayPawClose { get; set; }

        public System.Nullable<double> DelayPawOpen { get; set; }

        /// <summary>
        /// 下压脚下压延时
        /// </summary>
        public System.Nullable<double> MoveDownDelay { get; set; }

        /// <summary>
        /// 下压脚抬起延时
        /// </summary>
        public System.Nullable<double> MoveUpDelay { get; set; }

        /// <summary>
        /// DelayDrillSel and DelayDrillBack are plain doubles initialized to 0, the same as a
        /// double left without an initializer.
        /// </summary>
        public double DelayDrillSel { get; set; } = 0;

        public double DelayDrillBack { get; set; } = 0;

        /// <summary>
        /// 水平钻启动延时
        /// </summary>
        public System.Nullable<double> DelayHorDrillSel { get; set; }

        /// <summary>
        /// Nullable double starting at null, while the DelayHorDrillSel it follows is also
        /// nullable.
        /// </summary>
        public System.Nullable<double> DelayHorDrillBack { get; set; }

        /// <summary>
        /// 上主轴启动延时
        /// </summary>
        public double DelayMainSel { get; set; } = 0;

        /// <summary>
        /// 上主轴停止延时
        /// </summary>
        public double DelayMainBack { get; set; } = 0;

        /// <summary>
        /// Plain double starting at 0, while DelayDrillStart just below is nullable and starts at
        /// null.
        /// </summary>
        public double DelayMainStart { get; set; } = 0;

        public System.Nullable<double> DelayDrillStart { get; set; }

        /// <summary>
        /// The four Table delays are nullable doubles starting at null.
        /// </summary>
        public System.Nullable<double> TableOpenDelay { get; set; }

        public System.Nullable<double> TableCloseDelay { get; set; }

        public System.Nullable<double> TableDownDelay { get; set; }

        public System.Nullable<double> TableUpDelay { get; set; }

        /// <summary>
        /// 侧入延时
        /// </summary>
        public System.Nullable<double> SideInDelay { get; set; }

        /// <summary>
        /// 侧出延时
        /// </summary>
        public System.Nullable<double> SideOutDelay { get; set; }

        /// <summary>
        /// AssistPalletDownDelay, AssistPalletBackDelay and LocationBackDelay are plain doubles
        /// initialized to 0.
        /// </summary>
        public double AssistPalletDownDelay { get; set; } = 0;

        public double AssistPalletBackDelay { get; set; } = 0;

        public double LocationBackDelay { get; set; } = 0;
        #endregion

        #region 插件自使用
        /// <summary>
        /// Every property in this region, down to IsAvoidMilling, is nullable with no initializer,
        /// so a fresh instance holds null in all of them.
        /// </summary>
        public System.Nullable<double> PawMaxThickness { get; set; }

        public System.Nullable<double> PawThickness { get; set; }

        /// <summary>
        /// UpDrill, DownDrill and UpDrill2 each have their own OffsetZ, XLength, XOffset and
        /// YOffset. No value is shared or derived between the three groups.
        /// </summary>
        public System.Nullable<double> UpDrillOffsetZ { get; set; }

        public System.Nullable<double> UpDrillXLength { get; set; }

        public System.Nullable<double> UpDrillXOffset { get; set; }

        public System.Nullable<double> UpDrillYOffset { get; set; }

        public System.Nullable<double> DownDrillOffsetZ { get; set; }

        public System.Nullable<double> DownDrillXLength { get; set; }

        public System.Nullable<double> DownDrillXOffset { get; set; }

        public System.Nullable<double> DownDrillYOffset { get; set; }

        public System.Nullable<double> UpDrill2OffsetZ { get; set; }

        public System.Nullable<double> UpDrill2XLength { get; set; }

        public System.Nullable<double> UpDrill2XOffset { get; set; }

        public System.Nullable<double> UpDrill2YOffset { get; set; }

        public System.Nullable<int> IsAvoidMilling { get; set; }

        #endregion
        #region 第二出板区域
        #region M码
        /// <summary>
        /// 右侧区全部压脚关M码
        /// </summary>
        public string RightAreaAllPawsCloseM { get; set; }

        /// <summary>
        /// 右侧区全部压脚开M码
        /// </summary>
        public string RightAreaAllPawsOpenM { get; set; }

        /// <summary>
        /// 右侧区左侧压脚-关M码
        /// </summary>
        public string RightAreaPawClose { get; set; }

        /// <summary>
        /// 右侧区左侧压脚-开M码
        /// </summary>
        public string RightAreaPawLoosen { get; set; }

        /// <summary>
        /// 右侧区右侧压脚-关M码
        /// </summary>
        public string RightAreaPaw2Close { get; set; }

        /// <summary>
        /// 右侧区右侧压脚-开M码
        /// </summary>
        public string RightAreaPaw2Loosen { get; set; }

        /// <summary>
        /// RightAreaLocationDown and RightAreaLocationUp start as null.
        /// </summary>
        public string RightAreaLocationDown { get; set; }

        public string RightAreaLocationUp { get; set; }

        /// <summary>
        /// DownSpindle2CyOnM and DownSpindle2CyOffM start as null.
        /// </summary>
        public string DownSpindle2CyOnM { get; set; }

        public string DownSpindle2CyOffM { get; set; }

        /// <summary>
        /// This ready code starts as null, whereas LocationUpReadyCode for the first area starts as
        /// string.Empty.
        /// </summary>
        public string RightAreaLocationUpReadyCode { get; set; }

        /// <summary>
        /// 右侧区上主轴预热M码
        /// </summary>
        public string RightAreaUpSpindlePreSatrtCode { get; set; }

        /// <summary>
        /// 右侧区下主轴预热M码
        /// </summary>
        public string RightAreaDownSpindlePreSatrtCode { get; set; }

        /// <summary>
        /// The two RightArea DownReadyCode strings start as null, unlike their first-area
        /// counterparts, which start as string.Empty.
        /// </summary>
        public string RightAreaUpSpindleDownReadyCode { get; set; }

        public string RightAreaDownSpindleDownReadyCode { get; set; }

        /// <summary>
        /// 右侧区前出板的M码
        /// </summary>
        public string RightAreaFrontOutPanelMCode { get; set; }

        /// <summary>
        /// 右侧区后出板的M码
        /// </summary>
        public string RightAreaBackOutPanelMCode { get; set; }
        #endregion
        #endregion

        #region 板件系统
        /// <summary>
        /// Nullable double starting at null, followed by three plain int flags starting at 0.
        /// </summary>
        public System.Nullable<double> DoubleChannelMeasurePosition { get; set; }

        public int IsNeedToEnterCountInDoubleChannel { get; set; }

        public int IsFixedLocationAvoidSidePress { get; set; }

        public int IsMovableLocationSinglePoint { get; set; }

        /// <summary>
        /// Both G00Distance doubles are explicitly initialized to 0.
        /// </summary>
        public double G00DistanceWithinSafeRegionForVerHole { get; set; } = 0;

        public double G00DistanceWithinSafeRegionForHorHole { get; set; } = 0;

        /// <summary>
        /// The back distance starts at 0 and the feed distance at 300.
        /// </summary>
        public double SawDustBackDistanceForUpVerHole { get; set; }

        public double SawDustFeedDistanceForUpVerHole { get; set; } = 300;

        /// <summary>
        /// Initialized to "0,100", a two-entry comma-separated string. SawDustBackPerDiameter below
        /// starts as an empty string.
        /// </summary>
        public string SawDustBackDiameter { get; set; } = "0,100";

        public string SawDustBackPerDiameter { get; set; } = string.Empty;

        /// <summary>
        /// IsSawDustBackForDownVerHole and IsSawDustBackForDownHorHole are ints starting at 0.
        /// </summary>
        public int IsSawDustBackForDownVerHole { get; set; }

        public int IsSawDustBackForDownHorHole { get; set; }

        /// <summary>
        /// Starts at 0. IsBigHoleUseUpMainPress starts at 1, and MinMainPressDownDistance and
        /// MinDistanceForMainPressDown both start at 50 but are separate properties.
        /// </summary>
        public double MinPanelWidthForUpMainPress { get; set; }

        public int IsBigHoleUseUpMainPress { get; set; } = 1;

        public double MinMainPressDownDistance { get; set; } = 50;

        public double MinDistanceForMainPressDown { get; set; } = 50;

        /// <summary>
        /// Starts at 20.
        /// </summary>
        public double MaxWidthForIgnoreSunken { get; set; } = 20;

        /// <summary>
        /// Starts at 1500, the same as BrokenSkinSpeedForVerHole, HandleMchineEdgeSpeed and
        /// StraightenerEdgeSpeed; each is stored separately.
        /// </summary>
        public double LamelloOnePathEndSpeed { get; set; } = 1500;

        /// <summary>
        /// Both avoid distances are plain doubles starting at 0.
        /// </summary>
        public double HorSlotToPanelConcaveAngelAvoidDistance { get; set; }

        public double HorSlotToPanelEdgeAvoidDistance { get; set; }

        /// <summary>
        /// Int starting at 0.
        /// </summary>
        public int IsAutoRun { get; set; }
        /// <summary>
        /// 直接生成空板件NC文件
        /// </summary>
        public int NcForEmptyPanel { get; set; } = 0;

        /// <summary>
        /// IsIgnoreAllObjectsAutoRun starts at 0 and IsGenEmptyNcFileForAutoRun at 1.
        /// </summary>
        public int IsIgnoreAllObjectsAutoRun { get; set; } = 0;

        public int IsGenEmptyNcFileForAutoRun { get; set; } = 1;

        ///<summary>
        ///自动删除加工中有问题的任务
        ///</summary>
        public int IsAutoDeleteErrorTask { get; set; } = 0;

        /// <summary>
        /// Int starting at 0.
        /// </summary>
        public int IsSearchSubFile { get; set;}

        /// <summary>
        /// IsUseToolNumberInMprID105 and the next three flags start at 0, while
        /// IsMprID105ID113Routing and IsMprID105ID113ReadZ start at 1.
        /// </summary>
        public int IsUseToolNumberInMprID105 { get; set; }

        public int IsWLXMLType3SideGenCode1Process { get; set; }

        public int IsSVJXMLEnableToolMark { get; set; }

        public int IsMprID105ID113EnableFSpeed { get; set; }

        public int IsMprID105ID113Routing { get; set; } = 1;

        public int IsMprID105ID113ReadZ { get; set; } = 1;

        /// <summary>
        /// Starts as string.Empty.
        /// </summary>
        public string MprIDsForToolMatch { get; set; } = string.Empty;

        public int IsUpMillingToolCutterRouteLayerMachining { get; set; }

        /// <summary>
        /// Starts as "0,0,0,0", four comma-separated entries. ObliqueSawToolNumberForLamello,
        /// ObliqueHoleToolNumber and SideObliqueHoleToolNumber start the same way;
        /// LamelloHoleToolNumber starts empty.
        /// </summary>
        public string ObliqueFaceToolNumber { get; set; } = "0,0,0,0";

        public string ObliqueSawToolNumberForLamello { get; set; } = "0,0,0,0";

        public string ObliqueHoleToolNumber { get; set; } = "0,0,0,0";

        public string SideObliqueHoleToolNumber { get; set; } = "0,0,0,0";

        public string LamelloHoleToolNumber { get; set; } = "";

        /// <summary>
        /// Int initialized to 1.
        /// </summary>
        public int IsCheckHoleInPanel { get; set; } = 1;

        /// <summary>
        /// The left and right hole-to-edge minimum distances are doubles starting at 0.
        /// </summary>
        public double MinDistanceBetweenLeftHoleAndSidePressPanelEdge { get; set; }

        public double MinDistanceBetweenRightHoleAndSidePressPanelEdge { get; set; }
        #endregion

        #region 离线文件识别格式

        /// <summary>
        /// 忽略或保留PID前后字符(大于0表示忽略前n个字符,小于0表示保留后n个字符)
        /// </summary>
        public string IgnoreOrRemainScanPIDFrontOrBackCharacter { get; set; }


        /// <summary>
        /// 扫描板件MPR目录
        /// </summary>
        public string FolderPathForScanPanel { get; set; }

        /// <summary>
        /// Nullable int rather than a string, so any suffix choice is stored as a number; it starts
        /// at null.
        /// </summary>
        public System.Nullable<int> FileSuffixForScanPanel { get; set; }

        /// <summary>
        /// XML文件的类型
        /// </summary>
        public System.Nullable<int> XMLFileTypeForScanPanel { get; set; }

        /// <summary>
        /// Nullable int starting at null. DistinguishIndexForScanPTPStation below is a plain int
        /// that starts at 0.
        /// </summary>
        public System.Nullable<int> DistinguishIndexForScanFrontPanel { get; set; }

        /// <summary>
        /// 识别板件扫描前面板的特征字符串
        /// </summary>
        public string DistinguishScanFrontPanelCharacter { get; set; }
        /// <summary>
        /// 识别板件扫描背后板的特征字符串
        /// </summary>
        public string DistinguishScanBackPanelCharacter { get; set; }

        public int DistinguishIndexForScanPTPStation { get; set; }

        /// <summary>
        /// Starts as string.Empty.
        /// </summary>
        public string DistinguishScanPTPStationCharacter { get; set; } = string.Empty;

        /// <summary>
        /// Nullable int starting at null.
        /// </summary>
        public System.Nullable<int> IsUpTableInM108 { get; set; }

        /// <summary>
        /// Starts as the string "2", independent of ZMinusFaceToolNumber, which starts as null.
        /// </summary>
        public string ZMinusFaceToolNumber109 { get; set; } = "2";

        /// <summary>
        /// Nullable int starting at null.
        /// </summary>
        public System.Nullable<int> IsZCoorFromZeroForFaceBDepth { get; set; }
        #endregion
        
        #region 板件判别相关配置参数
        /// <summary>
        /// 判别高度
        /// </summary>
        public System.Nullable<int> IsCheckHeight { get; set; }

        /// <summary>
        /// 判别宽度
        /// </summary>
        public System.Nullable<int> IsChenckWidth { get; set; }

        /// <summary>
        /// 判别厚度
        /// </summary>
        public System.Nullable<int> IsCheckThickness { get; set; }

        /// <summary>
        /// DoorCheckThicknessMode, PTPTaskProcessType and TaskProcessType are ints explicitly
        /// initialized to 0.
        /// </summary>
        public int DoorCheckThicknessMode { get; set; } = 0;

        public int PTPTaskProcessType { get; set; } = 0;

        public int TaskProcessType { get; set; } = 0;
        #endregion

        #region 在DXF上加标注
        /// <summary>
        /// IsDrawDimension is a plain int. The two dimension flags after it are nullable ints
        /// starting at null, and MarkFontSize is a double starting at 0.
        /// </summary>
        public int IsDrawDimension { get; set; }

        public System.Nullable<int> IsDrawMillingsDimension { get; set; }

        public System.Nullable<int> IsDrawIrregularContourDimension { get; set; }

        public double MarkFontSize { get; set; }
        #endregion

        #region 自动加工

        /// <summary>
        /// 自动下一片
        /// </summary>
        public System.Nullable<int> IsAutoShowNextPanel { get; set; }

        /// <summary>
        /// 门板自动下一片
        /// </summary>
        public int IsAutoShowNextPanelForDoor { get; set; } = 0;

        /// <summary>
        /// Nullable int starting at null; IsEnableSide2 in the position region is separate.
        /// </summary>
        public System.Nullable<int> IsEnableSide { get; set; }

        /// <summary>
        /// Int initialized to 0.
        /// </summary>
        public int IsScanAutoRun { get; set; } = 0;

        /// <summary>
        /// IsAnnotateNc, IsProcessedPanelNeedTip and EdgePlus are nullable ints starting at null.
        /// </summary>
        public System.Nullable<int> IsAnnotateNc { get; set; }
        /// <summary>
        /// 清空扫描工位
        /// </summary>
        public System.Nullable<int> IsClearTaskListFirstTime { get; set; }

        public System.Nullable<int> IsProcessedPanelNeedTip { get; set; }

        public System.Nullable<int> EdgePlus { get; set; }

        #endregion

        #region 执行用
        /// <summary>
        /// IsUseCompZ and CompZMethod are ints starting at 0.
        /// </summary>
        public int IsUseCompZ { get; set; }

        public int CompZMethod { get; set; }

        /// <summary>
        /// The three CompZDistance doubles have no initializer and start at 0. The CompZ values
        /// below are explicitly initialized to 0.
        /// </summary>
        public double PawHorCompZDistance { get; set; }

        public double FrontHorCompZDistance { get; set; }

        public double BackHorCompZDistance { get; set; }

        public double FrontHorCompZ { get; set; } = 0;

        public double BackHorCompZ { get; set; } = 0;
        
        public double PawHorCompZ { get; set; } = 0;

        public double SideHorCompZ { get; set; } = 0;

        /// <summary>
        /// 工件高度补偿
        /// </summary>
        public double PanelHeightComp { get; set; } = 0;

        /// <summary>
        /// The four slot-width compensations for up and down and X and Y are separate doubles, all
        /// starting at 0.
        /// </summary>
        public double UpXDirSlotWidthComp { get; set; }

        public double UpYDirSlotWidthComp { get; set; }

        public double DownXDirSlotWidthComp { get; set; }

        public double DownYDirSlotWidthComp { get; set; }
        #endregion

        #region 出板方式
        /// <summary>
        /// BoardExitStyle, MinWidthFroFront and MaxWidthForNormalVel are nullable and start at
        /// null. MinWidthFroFront keeps its spelling.
        /// </summary>
        public System.Nullable<int> BoardExitStyle { get; set; }

        public System.Nullable<double> MinWidthFroFront { get; set; }

        public System.Nullable<double> MaxWidthForNormalVel { get; set; }

        /// <summary>
        /// ForwardExitPanelTailPos, BoardExitPos and BoardExitPos2 are doubles initialized to 0.
        /// </summary>
        public double ForwardExitPanelTailPos { get; set; } = 0;

        public double BoardExitPos { get; set; } = 0;

        public double BoardExitPos2 { get; set; } = 0;

        /// <summary>
        /// BackwardExitPosStyle and BackwardExitBoardHeadPos start at 0.
        /// BackwardExitBoardHeadPrePos in the exit region starts at 850 and is separate.
        /// </summary>
        public int BackwardExitPosStyle { get; set; }

        public double BackwardExitBoardHeadPos { get; set; }

        public int BackBoardOutVelSet { get; set; } = 0;

        /// <summary>
        /// 出板是否预出板
        /// </summary>
        public int IsBackwardExitPrePos { get; set; } = 0;

        /// <summary>
        /// 等待板件到位的模式
        /// </summary>
        public int AfterDischargeWaitInstructionType { get; set; } = 0;

        /// <summary>
        /// Int initialized to 0.
        /// </summary>
        public int IsPawMoveToHeadForBackExit { get; set; } = 0;

        /// <summary>
        /// 出板前是否优先更换压脚
        /// </summary>
        public int IsPriorityChangePawsBeforeBackExit { get; set; } = 0;
        #endregion

        #region PTP
        /// <summary>
        /// Nullable int starting at null, independent of BoardExitStyle.
        /// </summary>
        public System.Nullable<int> BoardExitStyle2 { get; set; }

        /// <summary>
        /// Double initialized to 0; the class records no unit for it.
        /// </summary>
        public double CoorAngle { get; set; } = 0;
        #endregion

        #region 压脚与吸盘
        /// <summary>
        /// PawLocationFirst and the next four settings start at 0. SidePressXRange is a string
        /// starting at null.
        /// </summary>
        public int PawLocationFirst { get; set; }

        public double VacuumXMinusCoor { get; set; }

        public double VacuumYCoorWithPaw { get; set; }

        public int IsMeasurePosForDoubleMeasure { get; set; }

        public int IsPawNeedAvoidVacuumForMovableLocation { get; set; }

        public string SidePressXRange { get; set; }

        public double CylinderToBeforeDistance { get; set; }

        public double TableGapMaxXCoor { get; set; } = -100;

        public double TableGapMinXCoor { get; set; } = 100;

        public double PawUpLimitXCoor { get; set; } = -10000;

        public double PawLowerLimitXCoor { get; set; } = 10000;

        /// <summary>
        /// The four UseSideDrill max distances start at -1 rather than 0.
        /// </summary>
        public double UseSideDrillNearPawMaxDistance { get; set; } = -1;

        public double UseSideDrillNearSidePressMaxDistance { get; set; } = -1;

        public double UseSideDrillNearPanelHeadMaxDistance { get; set; } = -1;

        public double UseSideDrillNearPanelTailMaxDistance { get; set; } = -1;

        /// <summary>
        /// Int initialized to 1.
        /// </summary>
        public int CanHoleBySpindle { get; set; } = 1;

        /// <summary>
        /// Starts at 200.
        /// </summary>
        public double MaxHorMaxDistanceToTop { get; set; } = 200;

        /// <summary>
        /// IsAllowRotatePanelDuringProcessing and PawAllowMerging both start at 1.
        /// </summary>
        public int IsAllowRotatePanelDuringProcessing { get; set; } = 1;

        public int PawAllowMerging { get; set; } = 1;

        /// <summary>
        /// Starts at -1.
        /// </summary>
        public double FilterSplitedSlotSideDistance { get; set; } = -1;

        /// <summary>
        /// Int initialized to 200.
        /// </summary>
        public int MaxAmountForAddToList { get; set; } = 200;

        /// <summary>
        /// PanelTrimSlotProcessMoment and IsAllowUpDownSlotPanelDepth start at 1, and
        /// GemelToolMachineType at 2.
        /// </summary>
        public int PanelTrimSlotProcessMoment { get; set; } = 1;

        public int IsAllowUpDownSlotPanelDepth { get; set; } = 1;

        public int GemelToolMachineType { get; set; } = 2;

        /// <summary>
        /// Starts at 2. The two tolerances after it start at 0.1.
        /// </summary>
        public double ThroughHoleUpAvoidDistance { get; set; } = 2;

        public double ThroughHoleUpDownTolerance { get; set; } = 0.1;

        public double MultiHoleDrillDepthTolerance { get; set; } = 0.1;

        /// <summary>
        /// Starts at 1, and ToolMachineMaxDistance after it starts at -1.
        /// </summary>
        public int IsThroughHolePart { get; set; } = 1;

        public double ToolMachineMaxDistance { get; set; } = -1;

        /// <summary>
        /// BeamPressSafeDistance and the two Sym strings start as empty strings.
        /// CoorCodesInDoubleStation in the extended region is a separate string that starts as
        /// null.
        /// </summary>
        public string BeamPressSafeDistance { get; set; } = "";

        public string CoorCodesInDoubleStationSym { get; set; } = "";

        public string CoorCodesInSingleStationSym { get; set; } = "";

        public double HandleMchineEdgeSpeed { get; set; } = 1500;

        public double StraightenerEdgeSpeed { get; set; } = 1500;

        /// <summary>
        /// Int initialized to 1.
        /// </summary>
        public int IsOutSubPanelRunCodeAfterLastMachine { get; set; } = 1;

        /// <summary>
        /// AppointToolNoBySlotWidth and AppointToolNoByHoleDia start as string.Empty.
        /// AppointToolNoBySlotDepth and AppointToolNoBySlotWidthDepth further down start as null.
        /// </summary>
        public string AppointToolNoBySlotWidth { get; set; } = string.Empty;

        public string AppointToolNoByHoleDia { get; set; } = string.Empty;
        #endregion

        #region 扩展加工设置
        /// <summary>
        /// No property in this region has an initializer, so each int and double here starts at 0
        /// and each string at null.
        /// </summary>
        public int SlotBlindMachingType { get; set; }

        public int SelectToolForUpDownMilling { get; set; }

        public int SelectToolForSideMilling { get; set; }

        public int SelectToolForOutMilling { get; set; }

        public int IsOutMillingSelectDownTools { get; set; }

        public int StartRunningIn { get; set; }

        public int MainPressLowerTool { get; set; }

        public int DownPalletType { get; set; }

        public int IsNoneFixedPalletSupportSideTool { get; set; }

        public int NoneFixedPalletSupportPosSource { get; set; }

        public int RotateAntiClock90WhenSmallLength { get; set; }

        public int PanelRotateType { get; set; }

        /// <summary>
        /// PanelRotateAngle and PanelRotateAngleForDoor are ints, so they can hold whole numbers
        /// only.
        /// </summary>
        public int PanelRotateAngle { get; set; }

        public int PanelFlipType { get; set; }

        public int SpecialPanelFlipType { get; set; }

        public int PanelRotateTypeForDoor { get; set; }

        public int PanelRotateAngleForDoor { get; set; }

        public int LimitLongSideXOrY { get; set; }

        public double DownPalletYSafeDistance { get; set; }

        public string AssistDownPalletForbiddonTools { get; set; }

        public int SortMillingFromFileDefault { get; set; }

        public int RoutlineStartEndSlowRule { get; set; }

        public string RoutlineStartEndSlowRatioSpeed { get; set; }

        public double MaxSlotDepthForMinAvoidSpindle { get; set; }

        public double MinAvoidDistanceSpindleToPaw { get; set; }

        public double MaxSlotDepthForMinAvoidSpindleDown { get; set; }

        public double MinAvoidDistanceSpindleToPawDown { get; set; }

        public int Hole35RotateRule { get; set; }

        public int Hole35DoorRotateRule { get; set; }

        public int DoorRotateRuleInFace { get; set; }

        public int SideChangePaw { get; set; }

        public double MaxDisSpindleToPawSideForSlot { get; set; }

        public double MaxDisSpindleToPawMidForSlot { get; set; }

        public int IsDelayAfterBackSpindle { get; set; }

        /// <summary>
        /// Starts at 0; the class does not treat zero as unlimited or as a limit.
        /// </summary>
        public double MaxSlotLength { get; set; }

        public double HorToTopDistanceWithPaw { get; set; }

        public double ToTopSafeDToPawSideForFB { get; set; }

        public double ToTopSafeDToPawSideForLR { get; set; }

        public double PawAvoidDistanceForLeftHor { get; set; }

        public double PawAvoidDistanceForRightHor { get; set; }

        public double PawAvoidDistanceXUpForFR { get; set; }

        public double PawAvoidDistanceXDownForFR { get; set; }

        public int PawAvoidDistanceIsBaseTool { get; set; }

        public int SpindleForSlotType { get; set; }

        public int LengthWidthSourceType { get; set; }

        public string SideLeanXRange { get; set; }

        public double TrySafeDistanceSpindleSlot { get; set; }

        public double MaxToolDiameterForUpMainPress { get; set; }

        public double PanelDepthSlotTailExtendDis { get; set; }

        public double PanelWidthEnableSide { get; set; }

        public int SideMoveWithOther { get; set; }

        public int IsAddPanelHeadSlot { get; set; }

        public double AddedPanelHeadSlotWidth { get; set; }

        public int IsAddPanelSideSlot { get; set; }

        public double AddedPanelSideSlotWidth { get; set; }

        public int IsAddPanelTailSlot { get; set; }

        public double AddedPanelTailSlotWidth { get; set; }

        /// <summary>
        /// EnableMeasureInMaching, the two measure coordinates, the tolerance and the start and end
        /// M codes are independent. MeasureInMarchingStartMCode keeps its spelling.
        /// </summary>
        public int EnableMeasureInMaching { get; set; }

        public double MeasureCoorXInMaching { get; set; }

        public double MeasureCoorYInMaching { get; set; }

        public double MeasureCoorTolerance { get; set; }

        public string MeasureInMarchingStartMCode { get; set; }

        public string MeasureInMarchingEndMCode { get; set; }

        public int IsRunAvoidDistanceForToolSide { get; set; }

        public double AvoidDistanceForToolSide { get; set; }

        public int IsDoneThroughHoleUpDown { get; set; }

        public double ThroughHoleDownDepth { get; set; }

        public double ThroughHoleUpProlong { get; set; }

        public string DoorWalletPressCoor { get; set; }

        public double DoorWalletPressLengthX { get; set; }

        public double DoorWalletPressLengthY { get; set; }

        public double DoorWalletPressMinLen { get; set; }

        public double DoorWalletPressMinLenForSmall { get; set; }

        public string ToolsCanMachingDepth { get; set; }

        public int HandleToolsTypeFirst { get; set; }

        public int MPRMergeMethod { get; set; }

        public int MPREdgeSource { get; set; }

        public int IsRotatingSpindle { get; set; }

        public int ShowSideView { get; set; }

        public int IsShowAdsorptionDisk { get; set; }

        public double AdsorptionBlockWidth { get; set; }

        public double AdsorptionBlockLength { get; set; }

        public double AdsorptionBlockSpaceY { get; set; }

        public double AdsorptionStripSpaceX { get; set; }

        /// <summary>
        /// LocationNPos, LocationMPos, LocationN1Pos and LocationM1Pos are strings starting as
        /// null; any coordinates in them are text to be parsed.
        /// </summary>
        public string LocationNPos { get; set; }

        public string LocationMPos { get; set; }

        public string LocationN1Pos { get; set; }

        public string LocationM1Pos { get; set; }

        public int AdsorptionBlockRulerDirection { get; set; }

        public int AdsorptionStripRulerDirection { get; set; }

        public string AdsorptionBlockRulerSize { get; set; }

        public string AdsorptionStripRulerSize { get; set; }

        public double AvoidDistanceForAdsorption { get; set; }

        public double SideSlotMachineProLen { get; set; }

        public double AdsorptionStripWidth { get; set; }

        public double AdsorptionStripLength { get; set; }

        public double AdsorptionBlockToPanelSide { get; set; }

        /// <summary>
        /// AxisCFaceInZero and AxisABAngelRange are strings starting as null, while
        /// AxisABOnlyRotateTool is an int.
        /// </summary>
        public string AxisCFaceInZero { get; set; }

        public string AxisABAngelRange { get; set; }

        public int AxisABOnlyRotateTool { get; set; }

        public int IsOutPutCtrlPoints { get; set; }

        public string LocationXDirectionLenWidth { get; set; }

        public string LocationYDirectionLenWidth { get; set; }

        /// <summary>
        /// RTCPStartCode and RTCPEndCode start as null.
        /// </summary>
        public string RTCPStartCode { get; set; }

        public string RTCPEndCode { get; set; }

        public double VerHoleThroughAdditionalDepth { get; set; }

        public int IsPawHoleUseAssistPalletFirst { get; set; }

        /// <summary>
        /// The five FormingTools strings start as null.
        /// </summary>
        public string FormingToolsForSlot { get; set; }

        public string FormingToolsForDoorHandle { get; set; }

        public string FormingToolsForStreighterner { get; set; }

        public string FormingToolsForMilling { get; set; }

        public string FormingToolsForHole { get; set; }

        public string MillingToolMCodeForAngle { get; set; }

        public string SawToolMCodeForAngle { get; set; }

        public string SideCamObjSort { get; set; }

        public int PressBeamMoveDirection { get; set; }

        public int ToolMachineDirection { get; set; }

        public double DoorWalletPressMoveBias { get; set; }

        public int DownObjCanUseUpTool { get; set; }

        public int IsSideObjChooseSideTool { get; set; }

        public string PressDownMCode { get; set; }

        public string PressUpMCode { get; set; }

        public int PanelRotateSoltUp { get; set; }

        public int ObliqueSlotMachingType { get; set; }

        public double PressForMinPanelWidthSideHole { get; set; }

        public int SideObjectForwardBackwardType { get; set; }

        public int HandleHasAvoidChip { get; set; }

        public int HandleHasAvoidChipClock { get; set; }

        public double HandleSideLenLeft { get; set; }

        public double HandleToolMaxFeedLength { get; set; }

        public int ChangeObjPressNeedUp { get; set; }

        public int AvoidTableGap { get; set; }

        public double AvoidTableGapMinLength { get; set; }

        public double AvoidTableGapNeedMinLength { get; set; }

        public int SinglePawCanUseMinLength { get; set; }

        public int ShowYPosInCodeInit { get; set; }

        /// <summary>
        /// NeedMirrorInChangeQuadrant is an int. CoorCodesInDoubleStation and
        /// CoorQuadrantInDoubleStation are strings starting at null, separate from the Sym variants
        /// that start as empty strings.
        /// </summary>
        public int NeedMirrorInChangeQuadrant { get; set; }

        public string CoorCodesInDoubleStation { get; set; }

        public string CoorQuadrantInDoubleStation { get; set; }

        public int DoorWallStationType { get; set; }

        public int ShowStationChangeCheck { get; set; }

        public double HandleBrokenSpeed { get; set; }

        public double HandleMachineSpeed { get; set; }

        public double HandleMillEdgeThickness { get; set; }

        public double DXFMillEdgeThickness { get; set; }

        public double DXFMchineEdgeSpeed { get; set; }

        public double StraightenerEdgeThickness { get; set; }

        public int DoorLockSortMachineType { get; set; }

        public string ToolsMaxDepthSingleTime { get; set; }

        public int ShowSubPanelMapInMachine { get; set; }

        public int ShowObjectHasMachined { get; set; }

        /// <summary>
        /// The before and after run-code strings start as null.
        /// IsOutSubPanelRunCodeAfterLastMachine starts at 1.
        /// </summary>
        public string SubPanelRunCodeBeforeMachine { get; set; }

        public string SubPanelRunCodeAfterMachine { get; set; }

        public int AxisStopTypeForSubPanel { get; set; }

        public int StraighterSlotCuttingMode { get; set; }

        public int SingleSideStraighterSlotFeedMethod { get; set; }

        public int SingleSideStraighterSlotExitMethod { get; set; }

        public double PanelHeadCheckCoor { get; set; }

        public string PanelHeadCheckMCode { get; set; }

        /// <summary>
        /// AppointToolNoMode and AppointToolNoModeHole are ints starting at 0.
        /// </summary>
        public int AppointToolNoMode { get; set; }

        public int AppointToolNoModeHole { get; set; }

        public string AppointToolNoBySlotDepth { get; set; }

        public string AppointToolNoBySlotWidthDepth { get; set; }

        public int IsAppointToolNoCanAuto { get; set; }

        public string HoleNeedUpDoneInDiameters { get; set; }

        public int HoleNeedUpDonePriority { get; set; }

        public string GemelHoleToolGroup { get; set; }

        public double HandleHasAvoidChipLen { get; set; }

        public int NeedPressDownInSideHole { get; set; }

        public int ObliqueSlotBrokenLen { get; set; }

        public double ObliqueSlotBrokenSpeed { get; set; }

        public int NeedLimitPawLocationRange { get; set; }

        /// <summary>
        /// The four paw location range strings start as null. NeedLimitPawLocationRange is an int
        /// stored separately from them.
        /// </summary>
        public string XUpPawLocationRange { get; set; }

        public string XDownPawLocationRange { get; set; }

        public string XUpPawLocationRangeByHead { get; set; }

        public string XDownPawLocationRangeByTail { get; set; }

        public int PriorityDownPressForPaw { get; set; }

        public int AllowSingleMergePaw { get; set; }

        public double DownPlateMinDisToPawSide { get; set; }

        public int DownPlateNeedAvoidInXHole { get; set; }

        public double DownPalletMinRunDistance { get; set; }

        public double DownPalletMaxRunForYMinus { get; set; }

        public double ObliqueSlotSawExtendLen { get; set; }

        public int PawStyle { get; set; }

        public double UseNearToolXLenInPawSide { get; set; }

        public int IsSlotProcessSingleDir { get; set; }

        public int HandleBrokenMethod { get; set; }

        public string ToolsSafeDistanceToPaw { get; set; }

        public double UpHeightForLamination { get; set; }

        public string HandleToolDefault { get; set; }

        public string SlotStraightenerToolDefault { get; set; }

        public double DownDepthForThroughLamelloHole { get; set; }

        public double SectionLenForSortingStyle { get; set; }

        /// <summary>
        /// APositionForPanelTail is a double and AMCodeForPanelTail a string starting at null.
        /// </summary>
        public double APositionForPanelTail { get; set; }

        public string AMCodeForPanelTail { get; set; }

        public string MoveXThenMoveYToolNum { get; set; }

        public string ZPosLocationFirstTools { get; set; }

        /// <summary>
        /// DownSupportPlateNeed starts at 0. The tools, start code and stop code strings in this
        /// group start as null, and the three distances start at 0.
        /// </summary>
        public int DownSupportPlateNeed { get; set; }

        public string DownSupportPlateTools { get; set; }

        public double DownSupportPlateLen { get; set; }

        public double DownSupportPlateDistanceA { get; set; }

        public double DownSupportPlateSafeDistance { get; set; }

        public string DownSupportPlateStartCode { get; set; }

        public string DownSupportPlateStopCode { get; set; }

        public string SDrillPlusPawDownXToolNo { get; set; }

        public string ToolsMachineDirections { get; set; }

        public int UsePalletDownBySide { get; set; }

        public int DiaSortForSamePosHole { get; set; }

        public int PanelRotateToolsAuto { get; set; }

        public int IsAdsorptionMachine { get; set; }

        public int AdsorptionMachineMainSide { get; set; }

        public double AuxiliarySideMinDistance { get; set; }

        /// <summary>
        /// A double starting at 0. AixsSafeHeightForABRotateDis near the end of the class is a
        /// separate string, and both keep the Aixs spelling.
        /// </summary>
        public double AixsSafeHeightForABRotate { get; set; }

        public double AixsSafeHeightForDiffFace { get; set; }

        public string MinZInSideForVertical { get; set; }

        public string MinZInSideForSideTool { get; set; }

        public double LocationCenterSidePanelDistance { get; set; }

        public double XHorDrillSupportPlateYDis { get; set; }

        public double ChangeToolsDistanceInDiffSpindle { get; set; }

        public int MachineSortInFacePrior { get; set; }

        public int AllowPawSingle { get; set; }

        public string SideSlotZCompDiff { get; set; }

        public int HingeDownNeedTurnUp { get; set; }

        /// <summary>
        /// String starting at null.
        /// </summary>
        public string MinZForTools { get; set; }

        public int XYSAWOffSetType { get; set; }

        public int UpSpindleCutPanelDownPalletYOffExpire { get; set; }

        public int DownPallerNeedDownCutThrough { get; set; }

        public int MachingMethodSawForSlotThrough { get; set; }

        public double BrokenDistanceSawForSlotThrough { get; set; }

        public double BrokenSpeedSawForSlotThrough { get; set; }

        public int PressModeType { get; set; }

        /// <summary>
        /// String rather than number, starting at null.
        /// </summary>
        public string PanelWidthMaxForDoubleDrillPress { get; set; }

        public int NeedMeasureForWAxis { get; set; }

        public int MoveLinkedAfterChangeT { get; set; }

        public int HolePastingMode { get; set; }

        /// <summary>
        /// String starting at null, stored apart from the double AixsSafeHeightForABRotate.
        /// </summary>
        public string AixsSafeHeightForABRotateDis { get; set; }

        public int MachineForSamePositionSlot { get; set; }
        #endregion
    }
}
