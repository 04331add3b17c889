using System;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 腰圆榫 (waist dowel) parameters; ParamObj of CBaseWaistDowel. Its male/female tenons are CWaistDowelChildParam.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CWaistDowelParam
    {
    }
}
