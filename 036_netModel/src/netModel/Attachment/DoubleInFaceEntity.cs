namespace netModel.Attachment
{
    /// <summary>
    /// 多个double 数据类型  从效果上 可以用 仿枚举 对数据操作时 代助单位检查
    /// </summary>
    public class DoubleInFaceEntity
    {
        /// <summary>
        /// One value per side face; Up and Down are not represented.
        /// </summary>
        public double Left;
        public double Right;
        public double Front;
        public double Back;
    }
}
