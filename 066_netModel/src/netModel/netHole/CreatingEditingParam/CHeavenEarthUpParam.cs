using System;
using netToolLib;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 天地铰正面 (heaven-earth pivot, top) parameters; ParamObj of CBaseHeavenEarthUp.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CHeavenEarthUpParam
    {
        /// <summary>加工面</summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>方向 (the side the feature is set out from)</summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.None;
        /// <summary>箭头方向</summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.None;
        /// <summary>是否加工; false leaves the feature unprocessed</summary>
        public bool IsProcess { get; set; } = true;
        public double XDistance { get; set; }
        public double YDistance { get; set; }
        public double XShallowLength { get; set; }
        public double XShallowWidth { get; set; }
        public double YShallowLength { get; set; }
        public double YShallowWidth { get; set; }
        public double XDeepLength { get; set; }
        public double XDeepWidth { get; set; }
        public double YDeepLength { get; set; }
        public double YDeepWidth { get; set; }
        public double Radius { get; set; }
        public double ShallowDepth { get; set; }
        public double DeepDepth { get; set; }
        /// <summary>基准位置 0 / 1</summary>
        public int BaseLocation { get; set; }
        public bool IsXShallowXDir { get; set; }
        public string ToolNum { get; set; } = "";
        public string ToolNumClearEdge { get; set; } = "";
        public string MachineId { get; set; }
        public string ShallowMachineId { get; set; }
        public string DeepMachineId { get; set; }
    }
}
