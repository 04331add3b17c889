using System;

namespace NcTune
{
    /// <summary>
    /// 监控数据类型 (the slot options of the monitor; the values are DataRecorder's).
    /// </summary>
    public enum MON_OPTION
    {
        MON_UNUSED = 0,
        MON_FEED = 1,
        MON_SEND = 2,
        MON_TPOS = 3,
        MON_FSPD = 4
    }

    /// <summary>
    /// One DataRecorder object: loads a collect file (.whadr) and hands out the recorded data of one axis and
    /// option. Every call forwards the handle to NativeMethods.
    /// </summary>
    public class DataRecorderNative
    {
        private readonly IntPtr handle;

        public DataRecorderNative()
        {
            handle = NativeMethods.GetAxesDataRecoder();
            if (handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("GetAxesDataRecoder");
            }
        }

        public bool LoadCollectFile(string path)
        {
            return NativeMethods.LoadZipFile(handle, path);
        }

        public unsafe bool GetCollectData(int axis, MON_OPTION option, ref int* data, ref int count, ref double ratio)
        {
            return NativeMethods.GetData(handle, axis, option, ref data, ref count, ref ratio);
        }

        public unsafe void FreeCollectData(int* data)
        {
            NativeMethods.FreeData(handle, data);
        }

        public bool UnLoadCollectFile()
        {
            return NativeMethods.UnLoadZipFile(handle);
        }
    }
}
