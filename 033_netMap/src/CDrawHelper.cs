namespace netMap
{
    /// <summary>
    /// 绘制助手类
    /// </summary>
    internal class CDrawHelper
    {
        private readonly IxneNia map;

        public CDrawHelper(IxneNia map)
        {
            this.map = map;
        }
    }
}
