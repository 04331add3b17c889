namespace Obledex.Phoenix.Extensions
{
    /// <summary>
    /// UI静态展示接口
    /// </summary>
    public interface IGenericUIExtension
    {
        /// <summary>
        /// 是否存在模态窗口
        /// </summary>
        bool HasModal { get; }

        /// <summary>
        /// 显示通知，有一个OK
        /// </summary>
        void ShowOK(string messageBoxText, string caption, string okButtonText);

        /// <summary>
        /// 显示通知，OK或者Cancel
        /// </summary>
        bool ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText);
    }
}
