/*
 * Wraps a native 8192-byte ring buffer and forwards struct reads and count queries to it. The
 * constructor throws ArgumentOutOfRangeException for any buffer whose signature or data size
 * differs from the expected values.
 */
using System;
using Obledex.Phoenix.Framework;

namespace Obledex.MotionControl
{
    class DebugHelperBuffer
    {
        readonly unsafe RingBufferByte_8X1024* m_RingBuffer = null;

        public unsafe DebugHelperBuffer(RingBufferByte_8X1024* buffer)
        {
            if (buffer->m_nSignature != 0x52674266 || buffer->m_nDataSize != 8192)
                throw new ArgumentOutOfRangeException("buffer");

            m_RingBuffer = buffer;
        }

        public unsafe bool ReadStruct(ItemHeader* header, int size)
        {
            return m_RingBuffer->Read((byte*)header, size);
        }

        public unsafe int GetCount()
        {
            return m_RingBuffer->GetCount();
        }
    }
}
