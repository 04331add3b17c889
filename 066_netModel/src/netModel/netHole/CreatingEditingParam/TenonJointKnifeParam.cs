using System;
using netToolLib;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 榫接刀 (tenon joint knife) parameters; ParamObj of BaseTenonJointKnife.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class TenonJointKnifeParam
    {
        /// <summary>加工面</summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>方向 (the side the feature is set out from)</summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.None;
        /// <summary>箭头方向</summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.None;
        /// <summary>是否加工; false leaves the feature unprocessed</summary>
        public bool IsProcess { get; set; } = true;
        /// <summary>Z 向基准面</summary>
        public OperatePlaneFlags ZDirDatumFace { get; set; } = OperatePlaneFlags.Up;
        public bool IsSide { get; set; }
        public double Depth { get; set; }
        public double Width { get; set; }
        public double SingleFeedRate { get; set; }
        public double MachiningSpeed { get; set; }
        public double BrokenSkinSpeed { get; set; }
        public double BrokenSkinThickness { get; set; }
        /// <summary>加工方式</summary>
        public TenonJointKnifeProcessingMethodEnum ProcessingMethod { get; set; } = TenonJointKnifeProcessingMethodEnum.NOT_SET;
        public string ToolNo { get; set; } = "";
        public string MachineId { get; set; }
    }

    /// <summary>榫接刀加工方式: not set, slow speed at the ends, or feeding in from both ends.</summary>
    public enum TenonJointKnifeProcessingMethodEnum
    {
        NOT_SET = 0,
        USE_SLOW_SPEED = 1,
        TWO_END_FEED = 2,
    }
}
