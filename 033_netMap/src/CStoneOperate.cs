using netMapModel;

namespace netMap
{
    /// <summary>
    /// 减速点操作的公共入口类
    /// </summary>
    public class CStoneOperate
    {
        /// <summary>
        /// 设置减速点
        /// </summary>
        /// <param name="map"></param>
        public static void SetDecelerationPoint(IxneNia map)
        {
        }
        /// <summary>
        /// Takes the same map control as SetDecelerationPoint, so callers can pair the two on one
        /// control.
        /// </summary>
        public static void CancelDecelerationPoint(IxneNia map)
        {
        }
    }
}
