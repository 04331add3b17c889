using System;

namespace Obledex.Phoenix.Extensions
{
    /// <summary>
    /// 程序版本信息服务
    /// </summary>
    public interface IVersionInfo
    {
        /// <summary>
        /// Display name of the product, separate from the installer name.
        /// </summary>
        string Name { get; }
        string SetupName { get; }
        string Version { get; }
        /// <summary>
        /// 版本级别，比如测试版，演示版，发布版本
        /// </summary>
        string VersionLevel { get; }
        string CopyRight { get; }
    }
}
