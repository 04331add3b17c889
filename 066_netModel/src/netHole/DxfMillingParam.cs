using System;

namespace netHole
{
    /// <summary>
    /// 添加轮廓铣时所需的参数
    /// </summary>
    [Serializable]
    public class DxfMillingParam
    {
        /// <summary>
        /// Dxf目录（文件名）
        /// </summary>
        public string Directory { get; set; }
    }
}
