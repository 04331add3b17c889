using System;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 天地铰侧面 (heaven-earth pivot, side) parameters; ParamObj of CBaseHeavenEarthSide.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CHeavenEarthSideParam
    {
    }
}
