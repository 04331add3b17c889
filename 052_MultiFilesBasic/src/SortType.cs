namespace MultiFilesBasic
{
    /// <summary>
    /// 特殊点点位排序方式
    /// </summary>
    public enum SortType
    {
        /// <summary>
        /// 一个Mark点区域分割方式，一刀切的切割方式，每个区域内mark点使用同一种分割方式
        /// </summary>
        OneAreaSortType = 1,
        /// <summary>
        /// 两个Mark点区域分割方式，两刀切的切割方式，两侧使用不同的排序方式
        /// </summary>
        TwoAreaSortType = 2,
        /// <summary>
        /// 总误差贪心算法区域分割方式
        /// </summary>
        OrderSortAreaType = 3,
    }
}
