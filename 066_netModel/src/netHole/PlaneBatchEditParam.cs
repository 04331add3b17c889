namespace netHole
{
    // 批量修改面替换类型
    public class PlaneBatchEditParam
    {
        /// <summary>
        /// 板厚
        /// </summary>
        public double Thickness = 18d;

        /// <summary>
        /// 孔线在板件上的高度类型，目前就两个值
        /// 1. 相对厚度中间的趋势（默认）
        /// 2. 相对平面所在的高度
        /// </summary>
        public int ObjectPosChangeType = 1;
    }
}
