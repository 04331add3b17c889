/*
 * Shows a modal error box with an OK button and the localized title for key NcMatrix.UI.LogError;
 * CDBHelper and CLog report caught failures through it.
 */
using System.Windows.Forms;
using Obledex.Phoenix.Localization;

namespace netLog
{
    /// <summary>
    /// 错误处理
    /// </summary>
    static class CErrorHandler
    {
        /// <summary>
        /// 信息提示
        /// </summary>
        /// <param name="message">信息文本</param>
        internal static void ShowMessage(string message)
        {
            MessageBox.Show(message, Localizer.LS("NcMatrix.UI.LogError", "日志错误"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
        }
    }
}
