namespace Packup.Library.Condition
{
    /// <summary>
    /// 条件接口
    /// </summary>
    public interface ICondition
    {
        /// <summary>
        /// 名称
        /// </summary>
        string Name
        {
            // Name is read-only in this contract, so implementations fix it themselves and callers
            // cannot rename a condition.
            get;
        }
        
        /// <summary>
        /// 条件失败动作
        /// </summary>
        ConditionFailedAction Action
        {
            // Action has a setter, so what happens when the condition fails can be changed after
            // creation.
            get;
            set;
        }

        /// <summary>
        /// 条件是否满足
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>满足返回True， 否则返回False</returns>
        bool IsValid(object parameter);

        /// <summary>
        /// 条件是否满足
        /// </summary>
        /// <param name="key">关键对象</param>
        /// <param name="value">参数</param>
        /// <returns>满足 返回True， 否则 False</returns>
        bool IsValid(object key, object value);
    }
}
