using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

using netCore.Util;
using netCore;
using netCore.Model;
using netHole;
using netMap;
using netDxf;
using netDxf.Entities;
using netDxf.Header;
using Clipper2Lib;
using Point = netDxf.Vector3;

namespace netMap.Ban
{
    /// <summary>
    /// Ban文件解析类
    /// </summary>
    public class CBanFileParser
    {
        /// <summary>
        /// Marks what was read by this parser as coming from a BAN file. Other parsers use their
        /// own tag.
        /// </summary>
        private string sourceType = "BAN";

        /// <summary>
        /// 面B孔Z坐标是否从0开始计算
        /// </summary>
        public bool IsZCoorFromZeroForFaceBDepth = false;
        #region

        /// <summary>
        /// 加载参数，读取文件；
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="paramStation"></param>
        /// <param name="plane"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ReadBan(string filePath, GlobalProcessParamUtil paramStation, out CPlane plane)
        {
            plane = null;
            return true;
        }
        #endregion

        /// <summary>
        /// 参照铣102工具/001.xml加工参数ps.priority属性的设置铣刀的匹配参数
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panel"></param>
        /// <param name="isSkipEmpty"></param>
        /// <param name="toolNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool MatchTool(GlobalProcessParamUtil paramStation, CBasePanel panel, bool isSkipEmpty, ref string toolNo)
        {
            return true;
        }


        /// <summary>
        /// 有可能出现铣槽重叠的情况，这个时候，需取范围小的铣槽去掉，取大的铣槽
        /// 这个函数比较一般性的铣槽是否重叠
        /// </summary>
        /// <param name="vertexes"></param>
        /// <param name="milling"></param>
        /// <param name="minX"></param>
        /// <param name="maxX"></param>
        /// <param name="minY"></param>
        /// <param name="maxY"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsMilling(List<LwPolylineVertex> vertexes,CBaseMilling milling, double minX, double maxX, double minY, double maxY)
        {
            return true;
        }

        /// <summary>
        /// 设置在工单圆加工时发送的条码信息
        /// </summary>
        /// <param name="fileName">BAN文件名字</param>
        /// <param name="cPanels">加工面板的集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBanOppositeBarCode(string fileName, List<CBasePanel> cPanels)
        {
        }
    }
}
