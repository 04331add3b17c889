/*
 * Exposes functions exported by a native library to managed code as static methods that keep no
 * managed state: each call goes straight to WirelessHandle.dll with the stdcall convention and
 * hands back the library's 32-bit result unchanged, leaving any check of that value to the caller.
 */
namespace Obledex.MotionControl
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Static, so the imports are called through the type and it cannot be instantiated. Four of
    /// the methods take raw byte pointers and are declared unsafe: callers need an unsafe context
    /// and must pass fixed or stackalloc'd memory that stays valid for the whole native call, since
    /// the marshaler copies nothing for pointers.
    /// </summary>
    public static class WirelessHandle
    {
        /// <summary>
        /// A bare file name, so the runtime finds the library through the usual DLL search order
        /// the first time an import is called; if it is not found then, that call throws
        /// DllNotFoundException.
        /// </summary>
        private const string DEVICE_WIRELESS_HANDLE_LIB_PATH =
            "WirelessHandle.dll";

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 Xinit();

        /// <summary>
        /// 设置当前窗口句柄
        /// </summary>
        /// <param name="handle"></param>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 XOpen(IntPtr handle);

        /// <summary>
        /// 发送指令
        /// </summary>
        /// <param name="pBuff"></param>
        /// <param name="pSize"></param>
        /// <returns></returns>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static unsafe extern Int32 XSendOutput(byte* pBuff, byte* pSize);

        /// <summary>
        /// 获取输入
        /// </summary>
        /// <param name="pHeader"></param>
        /// <param name="pCount"></param>
        /// <returns></returns>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static unsafe extern Int32 XGetInput(byte* pHeader, byte* pCount);

        /// <summary>
        /// 获取设备信号强度
        /// </summary>
        /// <param name="pHeader"></param>
        /// <param name="pCount"></param>
        /// <returns></returns>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static unsafe extern Int32 XGetDevRssi(byte* pHeader, byte* pCount);

        /// <summary>
        /// 获取固件版本
        /// </summary>
        /// <param name="pHeader"></param>
        /// <param name="pCount"></param>
        /// <returns></returns>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static unsafe extern Int32 XGetFrimwareVersion(byte* pHeader, byte* pCount);

        /// <summary>
        /// 重启设备
        /// </summary>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 XResetDevice();

        /// <summary>
        /// 关闭端口
        /// </summary>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 XClose();

        /// <summary>
        /// 获取版本
        /// </summary>
        [DllImport(WirelessHandle.DEVICE_WIRELESS_HANDLE_LIB_PATH, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 XGetVersion();
    }
}
