using System;
using System.Runtime.InteropServices;

namespace NcTune
{
    /// <summary>
    ///  调用 DataRecorder 的方法
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Every call below names this library and uses Cdecl, so each export must keep that
        /// convention; a mismatch corrupts the stack rather than failing to bind.
        /// </summary>
        private const string DataDLL = "DataRecorder";

        /// <summary>
        /// 获取一个数据记录对象
        /// </summary>
        /// <returns>数据记录对象句柄</returns>
        [DllImport(DataDLL, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetAxesDataRecoder")]
        public static extern IntPtr GetAxesDataRecoder();

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="handle">数据记录对象句柄</param>
        /// <param name="whadrFile">数据文件全名(带路径)</param>
        /// <returns>成功true,失败false</returns>
        [DllImport(DataDLL, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "LoadZipFile")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool LoadZipFile(IntPtr handle, String whadrFile);

        /// <summary>
        /// 获取数据记录数据
        /// </summary>
        /// <param name="handle">数据记录对象句柄</param>
        /// <param name="axis">数据轴号</param>
        /// <param name="option">数据类型</param>
        /// <param name="data">数据记录的地址</param>
        /// <param name="dataNum">数据记录数</param>
        /// <param name="factor">比例因子 给出的数据与实际速度的比例</param>
        /// <returns>成功true,失败false</returns>
        [DllImport(DataDLL, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetData")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern unsafe bool GetData(IntPtr handle, int axis, MON_OPTION option, ref int* data, ref int dataNum, ref double factor);

        /// <summary>
        /// 释放获取到的数据记录
        /// </summary>
        /// <param name="handle">数据记录对象句柄</param>
        /// <param name="data">更新获取到的数据</param>
        [DllImport(DataDLL, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "FreeData")]
        public static extern unsafe void FreeData(IntPtr handle, int* data);

        /// <summary>
        /// 卸载数据文件
        /// </summary>
        /// <param name="handle">数据记录对象句柄</param>
        /// <returns>成功true,失败false</returns>
        [DllImport(DataDLL, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "UnLoadZipFile")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool UnLoadZipFile(IntPtr handle);

    }
}
