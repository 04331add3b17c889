// Stand-in for the board driver's native DLL (not available): memory copy is real; there is no board behind the
// registration calls, so board information is unavailable and every registration code is refused.
using System;

namespace Obledex.MotionControl
{
    internal static class NativeMethods
    {
        /// <summary>No CTS (Spruce) board is present: there is no Spruce map.</summary>
        internal static IntPtr GetCtsSpruceMap()
        {
            return IntPtr.Zero;
        }

        internal static unsafe void CopyMemory(void* destination, void* source, int length)
        {
            Buffer.MemoryCopy(source, destination, length, length);
        }

        /// <summary>The native driver is not there to read the board's registration block.</summary>
        internal static bool GetBoardInfo(ref DA_BordInfo info)
        {
            return false;
        }

        internal static bool CheckAdapterCompatibility()
        {
            return false;
        }

        /// <summary>No code can be checked against a board here: every code is refused.</summary>
        internal static bool Register(string regCode)
        {
            lastError = (uint)RegError.ISO_REGERR_REGCODE;
            return false;
        }

        static uint lastError;

        internal static uint GetLastDeviceError()
        {
            return lastError;
        }

        /// <summary>Remaining trial time in seconds: none without a board.</summary>
        internal static uint GetRemainTime()
        {
            return 0;
        }
    }
}
