using System.Windows;
using netModel.Enum;


namespace netHole
{
    /// <summary>
    /// 方孔槽参数
    /// </summary>
    public class CGrooveParam
    {

        /// <summary>
        /// 方孔槽中心对应另外一个方孔槽的偏移
        /// </summary>
        public double Length;

        /// <summary>
        /// 方孔槽的延伸长度
        /// </summary>
        public double Depth;

        /// <summary>
        /// 方孔槽对应另外孔的数量
        /// </summary>
        public int Count;
        /// <summary>
        /// 方孔槽对应的另外一个方孔槽的相邻孔的间距
        /// </summary>
        public double IntervalSpace;

        /// <summary>
        /// 方孔槽矩形偏移位置
        /// </summary>
        public double Offset;

        /// <summary>
        /// 方孔槽定义开槽刀具类型
        /// </summary>
        public string SetToolNum = string.Empty;

        /// <summary>
        /// 方孔槽清角刀类型
        /// </summary>
        public string ToolNoClearEdge = string.Empty;
    }
}
