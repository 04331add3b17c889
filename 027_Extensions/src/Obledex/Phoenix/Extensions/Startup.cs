namespace Obledex.Phoenix.Extensions
{
    /// <summary>
    /// 启动时的进度提示UI服务
    /// 这些是系统创建时调用的一些接口
    /// 
    /// 启动时用的进度条
    /// </summary>
    public interface IStartupProcessExtension
    {
        /// <summary>
        /// Takes a StartupState that callers move through in the order it is declared.
        /// </summary>
        void ChangeStartupState(StartupState state);
        /// <summary>
        /// 改变进度条
        /// </summary>
        /// <param name="percent">进度值，请确保每次调用都比上次大</param>
        void ChangeProgress(uint percent);
        /// <summary>
        /// 进度条上提示信息
        /// </summary>
        void SetProcessInfo(string info);
    }
    /// <summary>
    /// SS_Failed and SS_Finished both end startup; no value follows them.
    /// </summary>
    public enum StartupState
    {
        SS_Starting,
        SS_Creating,
        SS_Initializing,
        SS_Launching,
        SS_Failed,
        SS_Finished,
        // Names used by Startup (StartUpProcessImpl) for the same states.
        Inited = SS_Starting,
        Started = SS_Finished,
        StartFailed = SS_Failed,
    }
}
