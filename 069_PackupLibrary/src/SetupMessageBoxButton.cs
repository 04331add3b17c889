namespace Packup.Library
{
    /// <summary>
    /// 安装程序消息对话框按钮
    /// </summary>
    public enum SetupMessageBoxButton
    {
        /// <summary>关闭</summary>
        Close,

        /// <summary>按钮1</summary>
        Button1,

        /// <summary>按钮2</summary>
        Button2,

        /// <summary>按钮3</summary>
        Button3
    }
}
