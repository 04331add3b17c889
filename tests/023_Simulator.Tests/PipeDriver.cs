using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Threading;

namespace Simulator.Tests
{
    /// <summary>
    /// The driver's end of a simulator's up-link: writes down packages, collects up packages.
    /// </summary>
    sealed class PipeDriver : IDisposable
    {
        readonly NamedPipeClientStream down;
        readonly NamedPipeClientStream up;
        public readonly BlockingCollection<byte[]> Received = new BlockingCollection<byte[]>();

        public PipeDriver(string name)
        {
            down = new NamedPipeClientStream(".", "Simulator." + name + ".Down", PipeDirection.Out);
            up = new NamedPipeClientStream(".", "Simulator." + name + ".Up", PipeDirection.In);
            down.Connect(5000);
            up.Connect(5000);
            // A background thread, so a reader left blocked never keeps the test process alive.
            new Thread(ReadLoop) { IsBackground = true }.Start();
        }

        void ReadLoop()
        {
            try
            {
                var header = new byte[2];
                // Byte 1 of each up package is its total length, header included, so a package is
                // 2 to 255 bytes long.
                while (up.Read(header, 0, 2) == 2)
                {
                    var package = new byte[header[1]];
                    package[0] = header[0];
                    package[1] = header[1];
                    int got = 2;
                    while (got < package.Length)
                    {
                        int n = up.Read(package, got, package.Length - got);
                        // End of stream drops the partial package and ends the reader.
                        if (n <= 0) return;
                        got += n;
                    }
                    Received.Add(package);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Send(params byte[] package)
        {
            down.Write(package, 0, package.Length);
            down.Flush();
        }

        /// <summary>
        /// The next up package whose first byte is command, skipping others.
        /// </summary>
        public byte[] Next(byte command, int timeoutMs = 3000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            byte[] package;
            // The wait left is computed again each turn and kept at 0 or more. Packages with
            // another command are taken and lost, not put back.
            while (Received.TryTake(out package, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                if (package[0] == command) return package;
            }
            // Null means no matching package arrived within the timeout.
            return null;
        }

        public void Drain()
        {
            byte[] package;
            while (Received.TryTake(out package)) { }
        }

        public static bool WaitFor(Func<bool> condition, int timeoutMs = 3000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                if (condition()) return true;
                Thread.Sleep(10);
            }
            // One last check, so a condition that becomes true at the deadline still counts.
            return condition();
        }

        public void Dispose()
        {
            down.Dispose();
            up.Dispose();
        }
    }
}
