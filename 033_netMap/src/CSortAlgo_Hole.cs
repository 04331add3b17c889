/*
 * Sorts drilling holes into machining order, holding the holes in the read-only Holes list and
 * offering two public sort entry points. Private helpers pick a start point, find the nearest
 * hole's index and give an order of operating planes. As written, the sort methods take no
 * arguments and change nothing, and the helpers return fixed values.
 */
using netDxf;
using netHole;
using netHoleModel;
using netToolLib;
using System.Collections.Generic;
using netModel.netHole;

namespace netMap
{
    public class CSortAlgo_Hole
    {
        public List<CBaseHole> Holes { get; }

        /// <summary>
        /// 先一面后垂直，并且是最短路径算法
        /// </summary>
        public void SortAlgo_FirstSideThenVertical()
        {
        }
        /// <summary>
        /// 对点按照缺省规则表决先X还是Y
        /// 始端面方向的列，最短栅格最优先
        /// 对这些选择的点进行p最短距离排序，如果最短的距离是多个，则需要考虑先拿最近的点
        /// </summary>
        private Vector3 OrderHole(List<CBaseHole> holes, Vector3 cmpPoint, List<CBaseHole> tempHoles)
        {
            // Returns the origin for any input and writes nothing into tempHoles.
            return Vector3.Zero;
        }

        /// <summary>
        /// 获取离比较点最近的那个孔
        /// </summary>
        /// <param name="comparedPoint">被比较点</param>
        /// <param name="holes">孔列表</param>
        private int GetMinDistanceHoleH(Vector3 comparedPoint, List<CBaseHole> holes)
        {
            // Returns index 0 for any input, so a caller that indexes holes with it needs a
            // non-empty list.
            return 0;
        }
        /// <summary>
        /// 用于木质面板排孔做的顺序规则
        /// 参照AnalyzeMap竖视图逻辑图
        /// </summary>
        private List<OperatePlaneFlags> GetOperatePlaneOrderH(OperatePlaneFlags curPlane)
        {
            // Returns null, so callers must check for null before looping over the plane order.
            return null;
        }
        /// <summary>
        /// 最短路径
        /// </summary>
        public void SortAlgo_ShortestPath()
        {
        }
    }
}
