using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using netToolLib;
using netModel.Enum;

namespace netModel.netHole
{
    /// <summary>
    /// 骨骼线 (skeletal line) parameters; ParamObj of CBaseSkeletalLine. CHoleVar holds the current settings and
    /// one set per SkeletalLineStyleEnum.
    /// </summary>
    [Serializable]
    public class CSkeletalLineParam
    {
        /// <summary>True for a straight line; false for the other shapes.</summary>
        public bool IsLine { get; set; } = true;

        public SkeletalLineStyleEnum SkeletalLineStyle { get; set; } = SkeletalLineStyleEnum.Line;
        /// <summary>1 when the style was changed while converting (the Rectangle style from a source of another style).</summary>
        public int LineStyleSource { get; set; }
        /// <summary>加工面</summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>方向</summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.None;
        /// <summary>箭头方向</summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.None;
        /// <summary>是否加工</summary>
        // a field: the order reader parses into it with bool.TryParse(.., out param.IsProcess)
        public bool IsProcess = true;
        public double Depth { get; set; }
        public double Width { get; set; }
        /// <summary>骨架线宽度 / 长度 / 间距 and the first line's offset from the edge.</summary>
        public double LineWidth { get; set; }
        public double LineLength { get; set; }
        public double LineGap { get; set; }
        public double FirstBias { get; set; }
        /// <summary>用户自定义的各段长度 (used when IsEnableCustomerLengths).</summary>
        public bool IsEnableCustomerLengths { get; set; }
        public ObservableCollection<global::netHole.BaseCustomerPositionInfo> CustomerLengths { get; set; } = new ObservableCollection<global::netHole.BaseCustomerPositionInfo>();
        /// <summary>边距</summary>
        public double EdgeDis { get; set; }
        public double LineSlotWidth { get; set; }
        public double LineSlotDepth { get; set; }
        public double LongSlotWidth { get; set; }
        public double InnerEdgeDis { get; set; }
        public double InnerSlotWidth { get; set; }
        public double InnerSlotDepth { get; set; }
        /// <summary>每层切深</summary>
        public double CutPerDepth { get; set; }
        /// <summary>开料方式 0 / 1</summary>
        public int CutMethod { get; set; }
        /// <summary>1 when the remainder at the end is cut as well.</summary>
        public int NeedCutLeft { get; set; }
        public double CutLeftLength { get; set; }
        public double CutLeftHeight { get; set; }
        /// <summary>减速长度 and speed at the ends.</summary>
        public double SlowLen { get; set; }
        public double SlowSpeed { get; set; }
        public double ClearEdgeSpeed { get; set; }
        public double ClearEdgeThickness { get; set; }
        /// <summary>切割加长 (length added to each cut)</summary>
        public double CutAddLen { get; set; }
        public string ToolNo { get; set; } = "";
        public string MachineId { get; set; }
        /// <summary>计算方式是否通过; only checked styles are saved with the hole parameters</summary>
        public bool PassChecked = true;
        /// <summary>Guid of each feature built from the parameters, by its machining style.</summary>
        public Dictionary<MachineStyleEnum, string> MachineIdDic { get; set; } = new Dictionary<MachineStyleEnum, string>();
    }
}
