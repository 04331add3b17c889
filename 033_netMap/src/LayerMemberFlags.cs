using netDxf;

namespace netMap
{
    /// <summary>
    /// Members take implicit values from declaration order, so Name is 0 and Transparency is 9.
    /// Inserting or reordering members shifts the numbers of every later member.
    /// </summary>
    internal enum LayerMemberFlags
    {
        /// <summary>
        /// Layer名称
        /// </summary>
        Name,

        /// <summary>
        /// 是否可见
        /// </summary>
        IsVisible,

        /// <summary>
        /// 是否冻结
        /// </summary>
        IsFrozen,

        /// <summary>
        /// 是否锁定
        /// </summary>
        IsLocked,

        /// <summary>
        /// 是否填充
        /// </summary>
        IsFilled,

        /// <summary>
        /// 填充颜色
        /// </summary>
        FilledColor,

        /// <summary>
        /// 线条颜色
        /// </summary>
        Color,

        /// <summary>
        /// 线型
        /// </summary>
        Linetype,

        /// <summary>
        /// 线宽
        /// </summary>
        Lineweight,

        /// <summary>
        /// 透明度
        /// </summary>
        Transparency
    }
}
