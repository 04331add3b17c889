using System;
using netToolLib;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 百叶 (window blind) parameters; ParamObj of CBaseWindowBlind.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CWindowBlindParam : CWaistDowelChildParam
    {
        // The row of slots itself (count, spacing, edge distances, size, angle, tool and speeds) has the
        // shape of a waist-dowel tenon, so it is inherited from CWaistDowelChildParam.
        /// <summary>加工面</summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>方向 (the side the feature is set out from)</summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.None;
        /// <summary>箭头方向</summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.None;
        /// <summary>Z 向基准面</summary>
        public OperatePlaneFlags ZDirDatumFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>是否加工; false leaves the feature unprocessed</summary>
        public bool IsProcess { get; set; } = true;
        public string MachineId { get; set; }
        public string ParentMachineId { get; set; }
    }
}
