using System;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 燕尾槽 (door dovetail) parameters; ParamObj of BaseDoorDovetail.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class DoorDovetailParam
    {
    }
}
