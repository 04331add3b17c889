namespace netHole
{
    /// <summary>
    /// 标注 (netMap 的实木门尺寸标注) 读的位置
    /// </summary>
    public partial class BaseCamObject
    {
        private double locationRealTimeX = double.NaN;
        private double locationRealTimeY = double.NaN;

        /// <summary>
        /// 对象在图上的当前位置 X: 设过时为所设的值, 否则为其外框中心
        /// </summary>
        public double LocationRealTimeX
        {
            get { return double.IsNaN(locationRealTimeX) ? (XMin + XMax) / 2 : locationRealTimeX; }
            set { locationRealTimeX = value; }
        }

        /// <summary>
        /// 对象在图上的当前位置 Y: 设过时为所设的值, 否则为其外框中心
        /// </summary>
        public double LocationRealTimeY
        {
            get { return double.IsNaN(locationRealTimeY) ? (YMin + YMax) / 2 : locationRealTimeY; }
            set { locationRealTimeY = value; }
        }
    }
}
