using System;

namespace netMap
{
    /// <summary>
    /// 仿真值改变事件参数
    /// </summary>
    public class CSimuChangedEventArgs : EventArgs
    {
        public CSimuChangedEventArgs(CSimuVar simuVar)
        {
            SimuVar = simuVar;
        }

        /// <summary>
        /// 改变后的仿真变量
        /// </summary>
        public CSimuVar SimuVar { get; private set; }
    }
}
