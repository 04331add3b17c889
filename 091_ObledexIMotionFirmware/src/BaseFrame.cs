namespace Obledex.IMotion.Firmware
{
    /// <summary>
    /// 数据帧的抽象类
    /// </summary>
    internal abstract class BaseFrame
    {
        /// <summary>
        /// 帧的字节序列
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// 转换为帧内容字符串，Hex文件将转为ASCII字符串
        /// </summary>
        /// <returns>返回</returns>
        public abstract string ToContentString();
    }
}
