using System;
using System.Runtime.InteropServices;

namespace Simulator.Common
{
    /// <summary>
    /// The dynamic information a controller sends up in UCMD_DYN_INFO, packed byte by byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CONTROLLER_DYN_INFO_V1
    {
        /// <summary>
        /// Time the controller has run, in microseconds.
        /// </summary>
        public long nTotalTime;
        public int nErrorCode;
        public int nRemainedNccmdCount;
        public UInt16 nErrorCount;
    }
}
