using System;
using netToolLib;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 天地铰侧面 (heaven-earth pivot, side) parameters; ParamObj of CBaseHeavenEarthSide.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CHeavenEarthSideParam
    {
        /// <summary>加工面</summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>方向 (the side the feature is set out from)</summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.None;
        /// <summary>箭头方向</summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.None;
        /// <summary>是否加工; false leaves the feature unprocessed</summary>
        public bool IsProcess { get; set; } = true;
        /// <summary>Z 向中面 (the slot direction across the side)</summary>
        public OperatePlaneFlags ZMidFace { get; set; } = OperatePlaneFlags.Up;
        public double SideDistance { get; set; }
        public double CenterZCoor { get; set; }
        public double Width { get; set; }
        public double Radius { get; set; }
        public double ShallowLength { get; set; }
        public double ShallowDepth { get; set; }
        public double DeepLength { get; set; }
        public double DeepDepth { get; set; }
        public string ToolNum { get; set; } = "";
        public string ToolNumClearEdge { get; set; } = "";
        public string MachineId { get; set; }
        public string ShallowMachineId { get; set; }
        public string DeepMachineId { get; set; }
    }
}
