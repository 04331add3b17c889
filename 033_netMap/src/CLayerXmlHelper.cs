using System.Collections.Generic;

namespace netMap
{
    /// <summary>
    /// Instance methods with no fields, so a fresh instance can be created for each read or write.
    /// </summary>
    public class CLayerXmlHelper
    {
        /// <summary>
        /// 读取地图图层XML文件
        /// </summary>
        /// <param name="filePath">ChartLayers.xml文件路径</param>
        /// <returns></returns>
        public List<CLayer> ReadMapLayersXML(string filePath, ref int curLayerIndex)
        {
            return null;
        }

        /// <summary>
        /// 更新地图图层XML文件
        /// </summary>
        /// <param name="filePath">Layers.xml文件路径</param>
        /// <param name="layers">图层集合</param>
        /// <returns></returns>
        public bool WriteMapLayersXML(string filePath, List<CLayer> layers, int curLayerIndex, string mapLayzerFormatVersion)
        {
            return true;
        }
    }
}
