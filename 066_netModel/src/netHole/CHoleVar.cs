/*
 * Holds the process-wide default and working parameter objects for hole, slot, door-hardware and
 * other machining features, plus a few editing flags, shared lists and numeric tolerances.
 * Everything is static, so every caller reads and mutates the same instances. Many feature types
 * appear twice, as a plain property and an Update-prefixed one, and each starts as its own new
 * object. All initializers run once, in textual order, when CHoleVar is first touched, and none of
 * them reads another.
 */
using System;
using netHole;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;
using netModel.netHole.EnumFlags;
using netModel.netUiData;

namespace netHole
{
    /// <summary>
    /// 加工参数默认值定义类
    /// </summary>
    public static class CHoleVar
    {
        /// <summary>
        /// If any of these constructors throws, the type initializer fails and every later use of
        /// CHoleVar throws TypeInitializationException, so parameter constructors must not fail.
        /// </summary>
        public static netModel.netHole.CreatingEditingParam.MoveCraftParam MoveCraftParam { get; set; } = new netModel.netHole.CreatingEditingParam.MoveCraftParam();
        /// <summary>
        /// UpdateSideHoleParam and SideHoleParam start as separate objects, so changing fields on
        /// one leaves the other untouched until code copies or reassigns between them.
        /// </summary>
        public static CSideHoleParam UpdateSideHoleParam { get; set; } = new CSideHoleParam();
        public static CDoorHoleParam UpdateDoorHoleParam { get; set; } = new CDoorHoleParam();
        /// <summary>
        /// 柜体侧边孔加工工艺参数
        /// </summary>
        public static CSideHoleParam SideHoleParam { get; set; } = new CSideHoleParam();
        public static CVerticalHoleParam UpdateVerticalHoleParam { get; set; } = new CVerticalHoleParam();
        public static CVerticalHoleParam VerticalHoleParam { get; set; } = new CVerticalHoleParam();

        /// <summary>
        /// 柜门孔加工工艺参数
        /// </summary>
        public static CDoorHoleParam DoorHoleParam { get; set; } = new CDoorHoleParam();
        /// <summary>
        /// 裙边定位孔加工参数
        /// </summary>
        public static LamelloParam LamelloParam { get; set; } = new LamelloParam();

        public static LamelloParam UpdateLamelloParam { get; set; } = new LamelloParam();

        /// <summary>
        /// 拉手孔加工参数
        /// </summary>
        public static CDoorHandleParam DoorHandleParam { get; set; } = new CDoorHandleParam();

        /// <summary>
        /// Door-handle defaults exist both as this pair and, per handle type, in DoorHandleParamDic
        /// below; nothing here keeps the two in step.
        /// </summary>
        public static CDoorHandleParam UpdateDoorHandleParam { get; set; } = new CDoorHandleParam();

        public static CDoorGemelParam UpdateDoorGemelParam { get; set; } = new CDoorGemelParam();
        public static CDoorHingeParam UpdateDoorHingeParam { get; set; } = new CDoorHingeParam();
        public static CDoorCloserParam UpdateDoorCloserParam { get; set; } = new CDoorCloserParam();
        public static CDoorLockParam UpdateDoorLockParam { get; set; } = new CDoorLockParam();

        /// <summary>
        /// 门合页加工参数
        /// </summary>
        public static CDoorGemelParam DoorGemelParam { get; set; } = new CDoorGemelParam();
        /// <summary>
        /// 门铰链加工参数
        /// </summary>
        public static CDoorHingeParam DoorHingeParam { get; set; } = new CDoorHingeParam();

        /// <summary>
        /// 门吊码加工参数
        /// </summary>
        public static CDoorCloserParam DoorCloserParam { get; set; } = new CDoorCloserParam();
        /// <summary>
        /// 门锁孔加工参数
        /// </summary>
        public static CDoorLockParam DoorLockParam { get; set; } = new CDoorLockParam();
        /// <summary>
        /// 门抽屉锁孔参数
        /// </summary>
        public static CDoorKeyHoleParam DoorKeyHoleParam { get; set; } = new CDoorKeyHoleParam();

        public static CDoorKeyHoleParam UpdateDoorKeyHoleParam { get; set; } = new CDoorKeyHoleParam();

        /// <summary>
        /// 门锥形角码孔加工参数
        /// </summary>
        public static CDoorStraightenerParam DoorStraightenerParam { get; set; } = new CDoorStraightenerParam();

        public static CDoorStraightenerParam UpdateDoorStraightenerParam { get; set; } = new CDoorStraightenerParam();
        /// <summary>
        /// 斜面拉槽加工工艺参数
        /// </summary>
        public static CObliqueSlotParam UpdateObliqueSlotParam { get; set; } = new CObliqueSlotParam();

        /// <summary>
        /// 拉槽参数
        /// </summary>
        public static CSlotParam UpdateSlotParam { get; set; } = new CSlotParam();

        public static CHeavenEarthSideParam UpdateHeavenEarthSideParam { get; set; } = new CHeavenEarthSideParam();
        public static CHeavenEarthUpParam UpdateHeavenEarthUpParam { get; set; } = new CHeavenEarthUpParam();

        public static CHeavenEarthSideParam HeavenEarthSideParam { get; set; } = new CHeavenEarthSideParam();
        public static CHeavenEarthUpParam HeavenEarthUpParam { get; set; } = new CHeavenEarthUpParam();
        /// <summary>
        /// Starts at 0 and, like every setter here, accepts any value without checking.
        /// </summary>
        public static int CreateHeavenEarthIndex { get; set; } = 0;

        /// <summary>
        /// 骨架线加工工艺参数
        /// </summary>
        public static CSkeletalLineParam UpdateSkeletalLineParam { get; set; } = new CSkeletalLineParam();
        /// <summary>
        /// 骨架门板（横拉）加工工艺参数
        /// </summary>
        public static CSkeletonDoorBoardTParam UpdateSkeletonDoorBoardTParam { get; set; } = new CSkeletonDoorBoardTParam();
        /// <summary>
        /// 骨架门板（纵拉）加工工艺参数
        /// </summary>
        public static CSkeletonDoorBoardLParam UpdateSkeletonDoorBoardLParam { get; set; } = new CSkeletonDoorBoardLParam();
        /// <summary>
        /// 双门锁加工工艺参数
        /// </summary>
        public static CLockParam UpdateLockParam { get; set; } = new CLockParam();
        /// <summary>
        /// 通用槽加工工艺参数
        /// </summary>
        public static CUniversalSlotParam UpdateUniversalSlotParam { get; set; } = new CUniversalSlotParam();

        public static CLockParam LockParam { get; set; } = new CLockParam();
        /// <summary>
        /// Some types, such as CPlaneParam and CDoorBegoniaParam, have only this single instance
        /// and no Update counterpart.
        /// </summary>
        public static CPlaneParam PlaneParam { get; set; } = new CPlaneParam();
        public static PlaneBatchEditParam BatchEditPanelParam { get; set; } = new PlaneBatchEditParam();
        public static CDoorBegoniaParam DoorBegoniaParam { get; set; } = new CDoorBegoniaParam();


        /// <summary>
        /// ObliqueSlotParam, SlotParam and UniversalSlotParam pair with Update properties declared
        /// earlier. ObliqueHoleParam and the corner, groove and pocket-milling parameters below
        /// have no pair.
        /// </summary>
        public static CObliqueSlotParam ObliqueSlotParam { get; set; } = new CObliqueSlotParam();
        public static CObliqueHoleParam ObliqueHoleParam { get; set; } = new CObliqueHoleParam();
        public static CSlotParam SlotParam { get; set; } = new CSlotParam();
        public static CUniversalSlotParam UniversalSlotParam { get; set; } = new CUniversalSlotParam();
        public static CLRCornerParam LRCornerParam { get; set; } = new CLRCornerParam();
        public static CSideRCornerParam SideRCornerParam { get; set; } = new CSideRCornerParam();
        public static CGrooveParam GrooveParam { get; set; } = new CGrooveParam();
        public static netHoleModel.CPocketMillingParam PocketMillingParam { get; set; } = new netHoleModel.CPocketMillingParam();

        /// <summary>
        /// These four are getters with no setter, so they return the same fixed values (30, 10, 50
        /// and 30) on every read and cannot be changed at run time, unlike the settable defaults.
        /// </summary>
        public static float HoleDepth { get { return 30.0f; } }
        public static float HoleDiameter { get { return 10.0f; } }
        public static float GrooveLength { get { return 50.0f; } }
        public static float GrooveWidth { get { return 30.0f; } }
        /// <summary>
        /// IsEdit and EditObject are independent: setting one does not set the other, and
        /// EditObject stays null until assigned.
        /// </summary>
        public static bool IsEdit { get; set; } = false;
        public static BaseCamObject EditObject { get; set; }
        /// <summary>
        /// These two lists are public static fields rather than properties. They start empty and
        /// can be replaced outright or edited in place by any caller.
        /// </summary>
        public static List<netModel.netHole.ProcessingElementSelectionFeature> ProcessElementOrderesPriority = new List<netModel.netHole.ProcessingElementSelectionFeature>();

        public static List<netModel.netHole.ProcessingElementSelectionFeature> ProcessElementOrderesLater = new List<netModel.netHole.ProcessingElementSelectionFeature>();
        /// <summary>
        /// One shared list; callers adding to it see each other's entries until someone clears or
        /// replaces it.
        /// </summary>
        public static List<netDxf.Vector3> Points { get; set; } = new List<netDxf.Vector3>();
        /// <summary>
        /// A single shared instance with no Update counterpart.
        /// </summary>
        public static DxfMillingParam DxfMillingParam { get; set; } = new DxfMillingParam();

        /// <summary>
        /// 当前自动避让工具时选择修改的坐标点是否是类似矩形框选到的点，也就是说是一个组合点
        /// 意思就是，自动添加避让工具时如果该点是坐标点，那么要么四个都添加，要么四个都不添加
        /// </summary>
        public static bool IsCurMovePtFInRect { get; set; }
        /// <summary>
        /// 新门矩阵柜子加工映射到骨架门板加工
        /// </summary>
        public static bool IsNewDoorMatrixBoxPage { get; set; } = false;

        /// <summary>
        /// 当前加工的门板锥子的方向类型，主要是确定韩国项目门板编码的参数确认
        /// </summary>
        public static int CreateDovetailIndex { get; set; } = 0;
        public static DoorDovetailParam UpdateDovetailParam { get; set; } = new DoorDovetailParam();
        public static DoorDovetailParam DovetailParam { get; set; } = new DoorDovetailParam();

        /// <summary>
        /// Each Update and plain pair below begins as two distinct objects. Assigning one property
        /// to the other makes them share one instance, after which edits through either name show
        /// in both.
        /// </summary>
        public static CWindowBlindParam UpdateWindowBlindParam { get; set; } = new CWindowBlindParam();
        public static CWaistDowelParam UpdateWaistDowelParam { get; set; } = new CWaistDowelParam();
        public static CWindowBlindParam WindowBlindParam { get; set; } = new CWindowBlindParam();
        public static CWaistDowelParam WaistDowelParam { get; set; } = new CWaistDowelParam();
        public static CSkeletalLineParam SkeletalLineParam { get; set; } = new CSkeletalLineParam();
        public static CSkeletonDoorBoardTParam SkeletonDoorBoardTParam { get; set; } = new CSkeletonDoorBoardTParam();
        public static CSkeletonDoorBoardLParam SkeletonDoorBoardLParam { get; set; } = new CSkeletonDoorBoardLParam();
        /// <summary>
        /// Both dictionaries start empty, so reading a key with the indexer throws
        /// KeyNotFoundException until an entry is added; TryGetValue avoids that.
        /// </summary>
        public static Dictionary<DoorHandlesType, CDoorHandleParam> DoorHandleParamDic { get; set; } = new Dictionary<DoorHandlesType, CDoorHandleParam>();

        public static Dictionary<SkeletalLineStyleEnum, CSkeletalLineParam> SkeletalLineParamDic { get; set; } = new Dictionary<SkeletalLineStyleEnum, CSkeletalLineParam>();

        /// <summary>
        /// TenonJointKnifeParam and CustomDiagramParam again come as separate plain and Update
        /// instances.
        /// </summary>
        public static TenonJointKnifeParam UpdateTenonJointKnifeParam { get; set; } = new TenonJointKnifeParam();
        public static TenonJointKnifeParam TenonJointKnifeParam { get; set; } = new TenonJointKnifeParam();

        public static CCustomDiagramParam UpdateCustomDiagramParam { get; set; } = new CCustomDiagramParam();
        public static CCustomDiagramParam CustomDiagramParam { get; set; } = new CCustomDiagramParam();

        /// <summary>
        /// 默认点的精度
        /// </summary>
        public const double PI = Math.PI;
        /// <summary>
        /// PI and HalfPI are const, so their values (Math.PI and about 1.5708) are compiled into
        /// every caller.
        /// </summary>
        public const double HalfPI = Math.PI / 2;

        /// <summary>
        /// PointPrecision and BulgePrecision are mutable static fields set to 0.00001, not
        /// constants, so a change at run time affects every later read of them.
        /// </summary>
        public static double PointPrecision = 0.00001;
        /// <summary>
        /// 圆弧的凸度值比较精度
        /// </summary>
        public static double BulgePrecision = 0.00001;
        /// <summary>
        /// 钻孔点查找范围公差
        /// </summary>
        public const double DrillHolePointTolerance = 0.1;

        /// <summary>
        /// 当前孔操作面,一旦设定以后，放到其他面上后孔位置不会更新，需要手工更新
        /// </summary>
        public static netToolLib.OperatePlaneFlags HolePlane { get; set; } = OperatePlaneFlags.Back;
    }
}
