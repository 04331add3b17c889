namespace Packup.Library.Condition
{
    /// <summary>
    /// 可备忘对象
    /// </summary>
    public interface IMementoCapable
    {
        /// <summary>
        /// 创建备忘器
        /// </summary>
        Properties CreateMemento();

        /// <summary>
        /// 设置备忘器
        /// </summary>
        /// <param name="memento">备忘器</param>
        void SetMemento(Properties memento);
    }
}
