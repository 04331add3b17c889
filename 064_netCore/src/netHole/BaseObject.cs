using System.Xml.Serialization;
using netHoleModel;

namespace netHole
{
    ///<summary>
    ///<para>Description：旋转方向（绕高度方向自动旋转为XW平面）
    ///<para            >旋转的顺时针和逆时针方向以X轴为基础方向来定义</para>
    ///<para></para>
    ///</summary>
    public enum RotateTypeEnum
    {
        ///<summary>
        /// 顺时针-90度
        ///</summary>
        [EnumAEmun("顺时针-90度")]
        Sun90 = 0,
        ///<summary>
        /// 逆时针+90度
        ///</summary>
        [EnumAEmun("逆时针+90度")]
        Ni90,
        ///<summary>
        /// 0度
        ///</summary>
        [EnumAEmun("0度")]
        Sun0,
        ///<summary>
        /// 180度
        ///</summary>
        [EnumAEmun("180度")]
        Sun180,
        ///<summary>
        /// 未知
        ///</summary>
        [EnumAEmun("未知")]
        Notuter,
    }

    /// <summary>
    /// Shared base for machinable features; coordinates, offsets, depth, level and rotation default
    /// here so unset values are recognisable.
    /// </summary>
    public class BaseObject
    {
        /// <summary>
        /// -1 marks a coordinate that has not been assigned yet, since valid positions are not
        /// expected to be negative.
        /// </summary>
        public double X { get; set; } = -1.0;
        public double Y { get; set; } = -1.0;

        /// <summary>面板板厚 </summary>
        public double PanelThickness { get; set; } = -1.0;

        /// <summary>是否在内部:true（为在内部，不通）</summary>
        public bool IsInnerMillingData { get; set; } = false;

        ///<summary>
        ///<para>Description：偏移量
        ///<para             >偏移值为正数:数据点偏多X、Y轴正方向移动
        ///<para             >偏移值为负数:数据点偏多X、Y轴负方向移动
        ///<para            ></para>
        ///<para></para>
        ///</summary>
        public double OffsetX { get; set; } = 0.0;
        /// <summary>
        /// Positive offsets move the point toward +X/+Y, negative toward -X/-Y; zero leaves it in
        /// place.
        /// </summary>
        public double OffsetY { get; set; } = 0.0;

        /// <summary>
        /// Backing field kept so ZOffset behaves like the auto-properties but can be set directly
        /// inside the class.
        /// </summary>
        private double _zOffset = 0.0;
        public double ZOffset { get => _zOffset; set => _zOffset = value; }

        /// <summary>
        /// Starts at zero; no height is applied unless a caller sets one.
        /// </summary>
        public double MachiningHeight { get; set; } = 0.0;

        /// <summary>是否为预钻模式</summary>
        public bool IsPreDrillMode { get; set; } = false;

        ///<summary>
        ///<para>Description：对象的加工
        ///<para             >加工深度（根据面板厚度度，加工深度自动得计算得来 ）
        ///<para             >单位：毫米</para>
        ///<para></para>
        ///</summary>
        public double MachiningDepth { get; set; } = 0.0;

        /// <summary>加工方向</summary>
        public WorkTypeEnum MachiningDirType { get; set; } = WorkTypeEnum.Down;

        /// <summary>
        /// Zero until an ID is assigned, so several unassigned objects share ID 0.
        /// </summary>
        private int _id = 0;

        /// <summary>对象的ID</summary>
        public int ID { get { return _id; } set { _id = value; } }

        /// <summary>
        /// Type_Notuse means no drill bag is tied to this object by default.
        /// </summary>
        public DrillTypeEnum LubricateType { get; set; } = DrillTypeEnum.Type_Notuse;

        ///<summary>
        ///<para>Description:钻孔层
        ///<para            >Notuse    :不定义
        ///<para            >Left      :左高压槽层
        ///<para            >Right     :右低压槽层
        ///<para            >Hor       :水平定位孔层
        ///<para            >Front     :前方定位孔层
        ///<para            >Back      :后方定位孔层
        ///<para            >FixtureLeft :左基准孔层
        ///<para            >FixtureRight :右基准孔层
        ///<para            >BottomCNCTop :底下数控机床上层
        ///<para            >BottomCNCEnd :底下数控机床钻孔层
        ///</summary>
        public enum DrillLevelEnum
        {
            ///<summary>
            /// 不定义
            ///</summary>
            Notuse = 0,

            ///<summary>
            /// 左高压层
            ///</summary>
            Left,

            ///<summary>
            /// 右低压层
            ///</summary>
            Right,

            ///<summary>
            /// 水平定位孔层
            ///</summary>
            Hor,

            ///<summary>
            /// 前方定位孔层
            ///</summary>
            Front,

            ///<summary>
            /// 后方定位孔层
            ///</summary>
            Back,

            ///<summary>
            /// 左基准孔层
            ///</summary>
            FixtureLeft,

            ///<summary>
            /// 右基准孔层
            ///</summary>
            FixtureRight,

            ///<summary>
            /// 底下数控机床上层
            ///</summary>
            BottomCNCTop,

            ///<summary>
            /// 底下数控机床钻孔层
            ///</summary>
            BottomCNCEnd,
        }
        /// <summary>
        /// Notuse is the default level, meaning no layer has been chosen.
        /// </summary>
        private DrillLevelEnum _drillLevel = DrillLevelEnum.Notuse;
        public DrillLevelEnum DrillLevel { get => _drillLevel; set => _drillLevel = value; }

        /// <summary>
        ///<para>Description:旋转的方向</para>
        ///<para></para>
        /// </summary>
        public RotateTypeEnum Direction { get; set; } = RotateTypeEnum.Notuter;
    }
}
