using System;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 天地铰正面 (heaven-earth pivot, top) parameters; ParamObj of CBaseHeavenEarthUp.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CHeavenEarthUpParam
    {
    }
}
