/*
 * Declares the state of an obsolete NC code generator for solid wood: a running line number, a
 * working mode, the material thickness, and the drilling, slotting and sink-slot settings, plus
 * lists of tools, drill data and slot features and a StringBuilder that holds the NC text. The
 * only behaviour here is the constructor, which passes the map object to Initialization. Most
 * settings are protected properties, so derived classes can read and set them. LineNumber and
 * stringBuilder are public fields, so callers can read the counter and the produced text directly.
 * Nearly every setting starts at its type default. The exceptions are IsG83, which starts true,
 * and SlotCutDiagonalDistance, which starts at 5, so a new instance starts in the G83 drilling
 * mode unless something switches it off.
 */
using netDxf;
using netMap;
using System;
using System.Collections.Generic;
using System.Text;
using Obledex.Phoenix.Localization;

namespace netG
{
    [Obsolete]
    public partial class SolidWoodNcGenerator
    {
        #region 成员变量

        /// <summary>行号
        /// </summary>
        public int LineNumber;

        /// <summary>工作模式
        /// </summary>
        protected WorkingMode WorkingMode { get; set; }

        /// <summary>板材厚度
        /// </summary>
        protected double MaterialThickness { get; set; }

        /// <summary>容差
        /// </summary>
        protected double DrillTolerance { get; set; }

        /// <summary>钻孔Order
        /// </summary>
        protected int DrillOrder { get; set; }

        /// <summary>钻孔高度
        /// </summary>
        protected double DrillHeight { get; set; }

        /// <summary>钻孔速度
        /// </summary>
        protected double DrillSpeed { get; set; }

        /// <summary>钻孔过切距离
        /// </summary>
        protected double DrillOvercutDepth { get; set; }

        /// <summary>钻孔R高度
        /// </summary>
        protected double DrillRHeight { get; set; }

        /// <summary>钻孔单次深度
        /// </summary>
        protected double DrillSingleMaxDepth { get; set; }

        /// <summary>钻孔加工深度
        /// </summary>
        protected double DrillWorkingDepth { get; set; }

        /// <summary>开槽刀具编号
        /// </summary>
        protected int SlotToolNo { get; set; }

        /// <summary>开槽刀具信息
        /// </summary>
        protected ToolInfo SlotToolInfo { get; set; }

        /// <summary>开槽安全高度
        /// </summary>
        protected double SlotSafeHeight { get; set; }

        /// <summary>开槽Z轴方向速度
        /// </summary>
        protected double SlotSpeedZ { get; set; }

        /// <summary>开槽速度
        /// </summary>
        protected double SlotSpeed { get; set; }

        /// <summary>开槽单次深度
        /// </summary>
        protected double SlotSingleMaxDepth { get; set; }

        /// <summary>开槽工件偏移
        /// </summary>
        protected int SlotWorkingStartPoint { get; set; }

        /// <summary>是否顺铣
        /// </summary>
        protected bool SlotWorkingDirection { get; set; }

        /// <summary>开槽第三轴最大加工深度
        /// </summary>
        protected double SlotMaxWorkingDepthZ3 { get; set; }

        /// <summary>是否G83
        /// </summary>
        protected bool IsG83 { get; set; } = true;

        /// <summary>开槽刀补模式
        /// </summary>
        protected int SlotCrcMode { get; set; }

        /// <summary>切割方法
        /// </summary>
        protected int SlotCutMethod { get; set; }

        /// <summary>开槽分段最小长度
        /// </summary>
        protected double SlotCutDiagonalDistance { get; set; } = 5;

        /// <summary>沉头槽刀具编号
        /// </summary>
        protected int SinkSlotToolNo { get; set; }

        /// <summary>沉头槽刀具信息
        /// </summary>
        protected ToolInfo SinkSlotToolInfo { get; set; }

        /// <summary>沉头槽加工深度
        /// </summary>
        protected double SinkSlotWorkingDepth { get; set; }

        /// <summary>沉头槽重叠距离
        /// </summary>
        protected double SinkSlotWorkingOverlapDistance { get; set; }

        /// <summary>沉头槽加工方式
        /// </summary>
        protected int SinkSlotProcessingMethod { get; set; }

        /// <summary>存储输出Nc代码
        /// </summary>
        public StringBuilder stringBuilder = new StringBuilder();

        /// <summary>刀具info集合
        /// </summary>
        protected List<ToolInfo> Tools = new List<ToolInfo>();

        /// <summary>钻孔InfoList
        /// </summary>
        protected List<DrillInfo> CircleInfos = new List<DrillInfo>();

        /// <summary>开槽CFeatures
        /// </summary>
        protected List<CFeature> SlotCFeatures = new List<CFeature>();

        /// <summary>沉头槽CFeatures
        /// </summary>
        protected List<CFeature> SinkSlotCFeatures = new List<CFeature>();

        /// <summary>是否有钻孔和开槽
        /// </summary>
        protected bool HasDrillorSlot = false;

        /// <summary>是否有开槽
        /// </summary>
        protected bool HasSlot = false;

        /// <summary>
        /// Private flag that starts false in each new instance; nothing in this class sets or reads
        /// it.
        /// </summary>
        private bool flag = false;

        #endregion 成员变量

        #region 构造函数,初始化方法

        /// <summary>构造函数
        /// </summary>
        /// <param name="map">地图控件</param>
        public SolidWoodNcGenerator(IxneNia map)
        {
            // C# runs the field and property initializers before this constructor body. So when
            // Initialization receives the map, the StringBuilder, the Tools list and the three
            // feature lists already exist and are empty. IsG83 is already true,
            // SlotCutDiagonalDistance is already 5, and HasDrillorSlot, HasSlot and flag are
            // already false. Initialization can therefore add to these collections or overwrite
            // these defaults without creating them first.
            Initialization(map);
        }

        #endregion 构造函数,初始化方法
    }
}
