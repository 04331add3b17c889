using System;
using netToolLib;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 腰圆榫 (waist dowel) parameters; ParamObj of CBaseWaistDowel. Its male/female tenons are CWaistDowelChildParam.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CWaistDowelParam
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
        public bool IsEnableForMale { get; set; } = true;
        public bool IsEnableForFemale { get; set; } = true;
        public bool IsCreateSingleMale { get; set; }
        /// <summary>公榫</summary>
        public CWaistDowelChildParam MaleTenonParam { get; set; } = new CWaistDowelChildParam();
        /// <summary>母榫</summary>
        public CWaistDowelChildParam FemaleTenonParam { get; set; } = new CWaistDowelChildParam();
        public string MachineId { get; set; }
        public string ParentMachineId { get; set; }
    }
}
