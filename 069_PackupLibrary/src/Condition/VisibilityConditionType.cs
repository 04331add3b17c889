namespace Packup.Library.Condition
{
    /// <summary>
    /// 元素可见性条件类型
    /// </summary>
    public enum VisibilityConditionType
    {
        /// <summary>缺省配置</summary>
        DefaultConfig,

        /// <summary>机床配置</summary>
        OEMConfig
    }
}
