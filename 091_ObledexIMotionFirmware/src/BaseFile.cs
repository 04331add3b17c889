using System.Collections.Generic;
using System.Text;
using Obledex.IMotion.Firmware;

namespace Obledex.IMotion.Firmware
{
    /// <summary>
    /// 通用数据结构：Key为地址值，Value为起始于该地址的数据
    /// </summary>
    using UniversalData = Dictionary<uint, List<byte>>;

    /// <summary>
    /// 数据文件的抽象类
    /// </summary>
    internal abstract class BaseFile
    {
        /// <summary>
        /// 获取通用数据结构
        /// </summary>
        /// <returns><see cref="UniversalData"/>类型的通用数据结构</returns>
        public abstract UniversalData GetUniversalData();

        /// <summary>
        /// 将数据转换为字节序列
        /// </summary>
        /// <param name="encoding">字符编码方式，Hex文件需要转为字符串再转换为字节序列</param>
        /// <returns>转换后的字节序列</returns>
        public abstract byte[] ToByteData(Encoding encoding); 
    }
}
