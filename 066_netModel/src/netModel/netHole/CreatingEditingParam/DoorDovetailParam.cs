using System;
using netToolLib;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 燕尾槽 (door dovetail) parameters; ParamObj of BaseDoorDovetail.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class DoorDovetailParam
    {
        /// <summary>加工面</summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>方向 (the side the feature is set out from)</summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.None;
        /// <summary>箭头方向</summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.None;
        /// <summary>是否加工; false leaves the feature unprocessed</summary>
        public bool IsProcess { get; set; } = true;
        /// <summary>斜面</summary>
        public OperatePlaneFlags ObliquePlaneFace { get; set; } = OperatePlaneFlags.AtNoPlane;
        /// <summary>Z 向基准面</summary>
        public OperatePlaneFlags ZDirDatumFace { get; set; } = OperatePlaneFlags.Up;
        public bool IsMale { get; set; }
        /// <summary>直榫类型 (StraightDowelTypeEnum value; 1 直榫)</summary>
        public int StraightDowelType { get; set; }
        public double Angle { get; set; }
        public double Depth { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public double Distance { get; set; }
        public double IntervalDistance { get; set; }
        public int TenonCount { get; set; }
        public double TenonLength { get; set; }
        /// <summary>加工方向 0 / 1 (1 positive)</summary>
        public int MachiningDirection { get; set; }
        public double MachiningSpeed { get; set; }
        public string ToolNo { get; set; } = "";
        public string ToolNoObliqueSlot { get; set; } = "";
        /// <summary>竖直刀 (the tool of the vertical cut)</summary>
        public string ToolNoVertical { get; set; } = "";
        public string MachineId { get; set; }
    }
}
