namespace Obledex.Phoenix.Extensions
{
    /// <summary>
    /// 全局进度条
    /// </summary>
    public interface IProgressUIExtension
    {
        /// <summary>
        /// 开始进度条
        /// </summary>
        /// <param name="max">进度条最大进度</param>
        void Begin(uint max);
        /// <summary>
        /// 让进度值到达多少
        /// </summary>
        void SetProcess(uint current);
        /// <summary>
        /// 状态信息，显示在进度条上
        /// </summary>
        void SetProcessInfo(string info);
        /// <summary>
        /// 描述结构，显示在下面
        /// </summary>
        void SetDescription(string description);
        /// <summary>
        /// 结束进度条
        /// </summary>
        void End();
    }
}
