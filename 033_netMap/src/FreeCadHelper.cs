using System;
using netHole;

namespace netMap
{
    /// <summary>
    /// 板件文件读取
    /// </summary>
    public static class FreeCadHelper
    {
        /// <summary>
        /// 读取板件文件. The BAN panel format is not in the tree (CBanFileParser.ReadBan is hollow), so there is
        /// nothing to read it with here: this says so instead of making up a panel.
        /// </summary>
        public static CBasePanel Open(string filePath, int parseVersion)
        {
            throw new NotSupportedException("BAN panel reading is not available: " + filePath);
        }
    }
}
