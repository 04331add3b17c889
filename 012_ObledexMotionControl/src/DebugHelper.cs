/*
 * Receives trace items from the controller and passes them on to logging. ItemHandler chooses by
 * channel: an item on channel 2 carries an ItemTrace right after its ItemHeader, which is copied
 * out and handed to LogHandler, and every other channel is ignored. The constructor stores the
 * owning controller, subscribes LogHandler to TraceHandler and then runs Config. The finalizer
 * removes that subscription again.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace Obledex.MotionControl
{
    /// <summary>
    /// 调试管理器
    /// </summary>
    public partial class DebugHelper : IControllerApp
    {
        public string AppName
        {
            get { return "Trace"; }
        }

        public Controller Owner { get; private set; }

        unsafe bool* m_pLogEnabed;
        unsafe int* m_pnBufferOverflowCount;
        /// <summary>
        /// Dereferences m_pnBufferOverflowCount with no null check, so that pointer must be
        /// assigned before this property is read.
        /// </summary>
        public unsafe int LogBufferOverflowCount
        {
            get
            {
                return *m_pnBufferOverflowCount;
            }
        }

        DebugHelperBuffer m_LogBuffer;

        EventHandler<ItemTrace> TraceHandler;

        public DebugHelper(Controller owner)
        {
            Owner = owner;
            TraceHandler += LogHandler;

            Config();
        }

        ~DebugHelper()
        {
            TraceHandler -= LogHandler;
        }

        public bool Dispatch(byte[] package)
        {
            return true;
        }

        public unsafe void ItemHandler(ushort channel, ItemHeader* pHeader)
        {
            switch (channel)
            {
                case 1:
                    break;
                case 2:
                    {
                        var trace = new ItemTrace();
                        // pHeader + 1 moves forward by sizeof(ItemHeader) to the payload. From
                        // there, exactly sizeof(ItemTrace) bytes are copied into the local struct.
                        byte* pData = (byte*)(pHeader + 1);
                        NativeMethods.CopyMemory(&trace, pData, sizeof(ItemTrace));
                        LogHandler(this, trace);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
