using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Simulator.Common
{
    /// <summary>
    /// One link of a simulated controller: two named pipes on this machine. The driver writes
    /// its down packages into m_ReadPipe and reads the up packages from m_WritePipe.
    /// A package is [command][total length][...]; the length byte counts the whole package.
    /// </summary>
    public class PipePort
    {
        public NamedPipeServerStream m_ReadPipe;
        public NamedPipeServerStream m_WritePipe;

        public long m_NumofReadMessage;
        public long m_NumofWrittenMessage;
        public int m_NumofWaittingMessage;
        public int m_nNumofError;

        private readonly ConcurrentQueue<byte[]> m_ReadQueue = new ConcurrentQueue<byte[]>();
        private readonly BlockingCollection<byte[]> m_WriteQueue = new BlockingCollection<byte[]>();
        private volatile bool m_bClosing;

        /// <summary>
        /// Both pipes exist and a driver is attached to each.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return m_ReadPipe != null && m_ReadPipe.IsConnected
                    && m_WritePipe != null && m_WritePipe.IsConnected;
            }
        }

        /// <summary>
        /// Opens "name.Down" (read) and "name.Up" (write) and serves them on background threads,
        /// waiting again for the driver whenever it goes away.
        /// </summary>
        public void Open(string name)
        {
            new Thread(() => ReadLoop(name + ".Down")) { IsBackground = true, Name = name + ".Down" }.Start();
            new Thread(() => WriteLoop(name + ".Up")) { IsBackground = true, Name = name + ".Up" }.Start();
        }

        public void Close()
        {
            m_bClosing = true;
            m_WriteQueue.CompleteAdding();
            if (m_ReadPipe != null) m_ReadPipe.Dispose();
            if (m_WritePipe != null) m_WritePipe.Dispose();
        }

        /// <summary>
        /// Queues a package for the driver. Nothing is queued while no driver reads the up pipe.
        /// </summary>
        public bool Write(byte[] package)
        {
            if (m_WritePipe == null || !m_WritePipe.IsConnected || m_WriteQueue.IsAddingCompleted)
            {
                return false;
            }
            m_WriteQueue.Add(package);
            m_NumofWaittingMessage = m_WriteQueue.Count;
            return true;
        }

        /// <summary>
        /// Takes the next package received from the driver, if any.
        /// </summary>
        public bool TryRead(out byte[] package)
        {
            return m_ReadQueue.TryDequeue(out package);
        }

        private void ReadLoop(string pipeName)
        {
            while (!m_bClosing)
            {
                try
                {
                    m_ReadPipe = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte);
                    m_ReadPipe.WaitForConnection();
                    byte[] header = new byte[2];
                    while (ReadFull(m_ReadPipe, header, 0, 2))
                    {
                        if (header[1] < 2)
                        {
                            // A length below the header itself leaves no way to find the next package.
                            Interlocked.Increment(ref m_nNumofError);
                            break;
                        }
                        byte[] package = new byte[header[1]];
                        package[0] = header[0];
                        package[1] = header[1];
                        if (!ReadFull(m_ReadPipe, package, 2, package.Length - 2))
                        {
                            break;
                        }
                        m_ReadQueue.Enqueue(package);
                        Interlocked.Increment(ref m_NumofReadMessage);
                    }
                }
                catch (IOException)
                {
                    Interlocked.Increment(ref m_nNumofError);
                }
                catch (ObjectDisposedException)
                {
                }
                if (m_ReadPipe != null) m_ReadPipe.Dispose();
            }
        }

        private void WriteLoop(string pipeName)
        {
            while (!m_bClosing)
            {
                try
                {
                    m_WritePipe = new NamedPipeServerStream(pipeName, PipeDirection.Out, 1, PipeTransmissionMode.Byte);
                    m_WritePipe.WaitForConnection();
                    byte[] package;
                    while (m_WritePipe.IsConnected && !m_WriteQueue.IsCompleted)
                    {
                        if (!m_WriteQueue.TryTake(out package, 100))
                        {
                            continue;
                        }
                        m_NumofWaittingMessage = m_WriteQueue.Count;
                        m_WritePipe.Write(package, 0, package.Length);
                        m_WritePipe.Flush();
                        Interlocked.Increment(ref m_NumofWrittenMessage);
                    }
                }
                catch (IOException)
                {
                    Interlocked.Increment(ref m_nNumofError);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                if (m_WritePipe != null) m_WritePipe.Dispose();
            }
        }

        private static bool ReadFull(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }
    }
}
