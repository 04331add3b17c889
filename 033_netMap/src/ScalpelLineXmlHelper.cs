namespace netMap
{
    /// <summary>
    /// A read and write pair for a single CScalpelLineUI per file. Keep the two methods in step
    /// when changing the file layout.
    /// </summary>
    public class ScalpelLineXmlHelper
    {
        /// <summary>
        /// 读取刀口线XML文件
        /// </summary>
        /// <param name="filePath">刀口线XML文件路径</param>
        /// <returns></returns>
        public CScalpelLineUI ReadScalpelLineXML(string filePath)
        {
            return null;
        }

        /// <summary>
        /// 更新刀口线XML文件
        /// </summary>
        /// <param name="filePath">刀口线XML文件路径</param>
        /// <param name="scalpelLineUI">刀口线UI显示</param>
        /// <returns></returns>
        public bool WriteScalpelLineXML(string filePath, CScalpelLineUI scalpelLineUI)
        {
            return true;
        }
    }
}
