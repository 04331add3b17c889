namespace Packup.Library.Condition
{
    /// <summary>
    /// 条件失败动作
    /// </summary>
    public enum ConditionFailedAction
    {
        /// <summary>隐藏</summary>
        Hidden,

        /// <summary>可见</summary>
        Visible
    }
}
