using System;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 榫接刀 (tenon joint knife) parameters; ParamObj of BaseTenonJointKnife.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class TenonJointKnifeParam
    {
    }
}
