namespace netModel.Attachment
{
    /// <summary>
    /// Pairs a key with a count, e.g. for grouping and ranking by frequency.
    /// </summary>
    public class KeySortList
    {
        /// <summary>
        /// 关键字
        /// </summary>
        public string Key;
        /// <summary>
        /// 数量
        /// </summary>
        public int Amount;

    }
}
