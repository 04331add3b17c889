using System;
using netCore.Model;
using netHole;

namespace netMap
{
    /// <summary>
    /// IxneNia 事件中 IxneNia.MachiningEvents.cs 触发而未声明的两个
    /// </summary>
    public partial class IxneNia
    {
        /// <summary>
        ///     侧面木销 (非斜面) 窗体
        /// </summary>
        public event Action<CBaseLamello, CBasePanel, bool> ShowEdgeLamelloForm;

        /// <summary>
        ///     创建门铰
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil, CBaseDoorHinge, bool> CreateDoorHinge;
    }
}
