using System;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 自定义图形 (custom diagram) parameters; ParamObj of BaseCustomDiagram.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CCustomDiagramParam
    {
    }
}
