using System.Runtime.InteropServices;

namespace Obledex.Wood.EngTool
{
    /// <summary>
    /// 进迪DSP系统的刀具描述库文件头
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    struct JD_TOOL_HEADER
    {
        /// <summary>
        /// 刀具总数目
        /// 每次开机的时候，在配置已经插入的刀具后这个变量设置为0，以后每次读到一个刀具做一次注册时，
        /// 这个变量增加一以后就可以用做刀具库里面刀具编号，到刀具数目过完了以后沉放刀具的数目， 变量保
        /// 持不变
        /// </summary>
        public ushort nNumofTool;
        /// <summary>
        /// 刀具数据的文件...
        /// </summary>
        public ushort nFilePos;
    }
}
