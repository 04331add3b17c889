using System;
using Obledex.Phoenix.LogService;

namespace Obledex.MotionControl
{
    public partial class DebugHelper
    {
        readonly byte[] m_ItemBuffer = new byte[ushort.MaxValue + 16];

        /// <summary>
        /// Asks the driver for the trace ring, the log switch and the overflow counter, and turns logging on.
        /// </summary>
        unsafe void Config()
        {
            FNAP_DEBUGHELPER_CONFIGURE fnap;
            fnap = default(FNAP_DEBUGHELPER_CONFIGURE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_HEADER), sizeof(FNAP_DEBUGHELPER_CONFIGURE), Owner.FnapName, "FnapDebugHelperConfigure");
            Owner.Owner.Owner.Owner.DeviceIoControl(&fnap.Header);
            m_pLogEnabed = fnap.pbLogEnabled;
            m_pnBufferOverflowCount = fnap.pnBufferOverflowCount;
            m_LogBuffer = new DebugHelperBuffer(fnap.pLogBuffer);
            *m_pLogEnabed = true;
        }

        /// <summary>
        /// Takes every complete item (header, then nSize bytes) from the trace ring and hands it to ItemHandler.
        /// </summary>
        public unsafe void Update()
        {
            fixed (byte* pBuffer = m_ItemBuffer)
            {
                var pHeader = (ItemHeader*)pBuffer;
                while (m_LogBuffer.GetCount() >= sizeof(ItemHeader))
                {
                    if (!m_LogBuffer.ReadStruct(pHeader, sizeof(ItemHeader)))
                        break;
                    if (pHeader->nSize > 0 && !m_LogBuffer.ReadStruct(pHeader + 1, pHeader->nSize))
                        break;
                    ItemHandler(pHeader->nChannel, pHeader);
                }
            }
        }

        /// <summary>Writes a controller trace to the log.</summary>
        unsafe void LogHandler(object sender, ItemTrace trace)
        {
            Log.Inner(string.Format("{0} [{1}] {2}", Owner.FnapName, trace.nTimeStamp, trace.Text), "Trace");
        }
    }
}
