using System.Windows;

namespace NcTune.DialogBox
{
    /// <summary>
    /// 对话框返回值
    /// </summary>
    public enum CDialogResult
    {
        /// <summary>
        /// None comes first, so default(CDialogResult) is None, meaning the dialog closed without a
        /// choice.
        /// </summary>
        None,
        /// <summary>
        /// 是
        /// </summary>
        Yes,
        /// <summary>
        /// 否
        /// </summary>
        No,
        /// <summary>
        /// 取消
        /// </summary>
        Cancel,
        /// <summary>
        /// 确认
        /// </summary>
        OK
    }
}
