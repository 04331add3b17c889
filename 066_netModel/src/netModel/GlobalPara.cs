using System;

namespace netModel.Model
{
    /// <summary>Base of the process-parameter holder GlobalProcessParamUtil.</summary>
    [Serializable]
    public class GlobalPara
    {
    }
}
