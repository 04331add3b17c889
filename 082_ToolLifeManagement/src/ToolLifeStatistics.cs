using System;
using System.Windows;

namespace ToolLifeManagement
{
    /// <summary>
    /// 刀具寿命统计（每通道一个，由 ToolLifeCreateViewModel.GetToolLifeStatistics 创建）。
    /// Its settings are read by path (ToolLifeManagementViewModel.ToolLifeStatistics + ".FirstProcessMainToolStandby").
    /// </summary>
    public class ToolLifeStatistics
    {
        /// <summary>
        /// 打开或关闭软键盘（isOpen, 请求的控件），由界面订阅
        /// </summary>
        public static event Action<bool, FrameworkElement> ShowSoftKeyBoradPopup;

        public ToolLifeStatistics(int ch)
        {
            ChIndex = ch;
        }

        /// <summary>
        /// 通道
        /// </summary>
        public int ChIndex { get; private set; }

        /// <summary>
        /// 先用备用刀：同类刀具中优先用第一把可用的刀
        /// </summary>
        public bool FirstProcessMainToolStandby { get; set; }
    }
}
