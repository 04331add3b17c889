using System;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 百叶 (window blind) parameters; ParamObj of CBaseWindowBlind.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CWindowBlindParam
    {
    }
}
