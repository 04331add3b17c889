/*
 * Reports whether tool data is already loaded, checking two separate tool sources; each check is
 * true only when its tool list exists and holds at least one tool.
 */
using DoorToolManagement;
using ToolParaManagement;

namespace netCore
{

    /// <summary>
    /// 刀车参数管理
    /// </summary>
    public class ToolParaManagementData
    {
        public static bool IsReadToolDataFromToolParaManagement()
        {
            //刀参数管理管理已读取钻头参数
            if (ToolManagement.Instance.AllTools != null && ToolManagement.Instance.AllTools.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The same check, made against the tools of ToolManagementViewModel.
        /// </summary>
        public static bool IsReadToolDataFromSuDiaoParaManagement()
        {
            //刀参数管理管理已读取钻头参数
            if (ToolManagementViewModel.Instance.Tools != null && ToolManagementViewModel.Instance.Tools.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
