namespace netMap
{
    /// <summary>
    /// 要素操作类
    /// </summary>
    internal class CGeoOperate
    {
        private readonly IxneNia map;

        public CGeoOperate(IxneNia map)
        {
            this.map = map;
        }
    }
}
