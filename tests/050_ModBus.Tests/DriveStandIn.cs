using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace ModBus.Tests
{
    /// <summary>
    /// A spindle drive on the far end of a serial link: a pseudo-terminal whose slave side (PortName) the plug-in
    /// opens as its RS485 port. It answers Modbus RTU read-holding-register (0x03) and write-single-register (0x06)
    /// requests for its slave address from a register memory.
    /// </summary>
    public sealed class DriveStandIn : IDisposable
    {
        /// <summary>
        /// Field order and sizes match C's struct pollfd (int, short, short), which poll reads and
        /// fills in place through the ref.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int poll(ref PollFd fds, uint nfds, int timeout);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);

        /// <summary>
        /// Linux flag values. O_NOCTTY keeps the pseudo-terminal from becoming the test process's
        /// controlling terminal.
        /// </summary>
        const int O_RDWR = 2, O_NOCTTY = 0x100;
        readonly int master;
        readonly byte slave;
        readonly Thread thread;
        volatile bool stop;

        public DriveStandIn(byte slaveAddress)
        {
            slave = slaveAddress;
            master = posix_openpt(O_RDWR | O_NOCTTY);
            // grantpt and unlockpt must both succeed before the slave side named by ptsname can be
            // opened.
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal: " + Marshal.GetLastWin32Error());
            PortName = Marshal.PtrToStringAnsi(ptsname(master));
            // A background thread, so a Serve loop that never sees stop cannot keep the test
            // process alive.
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        /// <summary>The serial port name the plug-in opens.</summary>
        public string PortName { get; private set; }

        /// <summary>The drive's registers.</summary>
        public Dictionary<ushort, ushort> Registers { get; } = new Dictionary<ushort, ushort>();

        /// <summary>Every (address, value) written, in order.</summary>
        public List<KeyValuePair<ushort, ushort>> Writes { get; } = new List<KeyValuePair<ushort, ushort>>();

        void Serve()
        {
            var frame = new List<byte>();
            var buf = new byte[256];
            while (!stop)
            {
                // events 1 is POLLIN. The 50 ms timeout bounds how long Serve takes to notice
                // stop, and so how long Dispose blocks in Join.
                var pfd = new PollFd { fd = master, events = 1 };
                if (poll(ref pfd, 1, 50) <= 0 || (pfd.revents & 1) == 0)
                {
                    if (frame.Count > 0 && (pfd.revents & 1) == 0)
                        frame.Clear();   // a gap ends a frame
                    continue;
                }
                int n = (int)read(master, buf, (IntPtr)buf.Length);
                if (n <= 0)
                    continue;
                for (int i = 0; i < n; i++)
                    frame.Add(buf[i]);
                // Both supported requests are exactly 8 bytes: slave, function, two address bytes,
                // two count-or-value bytes, then the CRC low byte and high byte. Bytes past the
                // first 8 stay buffered for the next request.
                if (frame.Count >= 8)
                {
                    Answer(frame.GetRange(0, 8).ToArray());
                    frame.RemoveRange(0, 8);
                }
            }
        }

        void Answer(byte[] req)
        {
            // The CRC covers the first 6 bytes and travels low byte first. A damaged or foreign
            // frame gets no reply, so the plug-in sees a read timeout rather than an error answer.
            var crc = ModBusRtu.Crc16(req, 6);
            if (req[6] != (byte)crc || req[7] != (byte)(crc >> 8) || req[0] != slave)
                return;   // not for this drive, or damaged: no answer
            var addr = (ushort)((req[2] << 8) | req[3]);
            var value = (ushort)((req[4] << 8) | req[5]);
            byte[] body;
            // A register change and its Writes entry are made together under this lock.
            lock (Registers)
            {
                // For 0x03 the value field is the register count. Only a count of 1 for an address
                // present in Registers gets data: byte count 2, then the value high byte first.
                if (req[1] == 0x03 && value == 1 && Registers.ContainsKey(addr))
                {
                    var v = Registers[addr];
                    body = new byte[] { slave, 0x03, 2, (byte)(v >> 8), (byte)v };
                }
                else if (req[1] == 0x06)
                {
                    // Any address is accepted and stored. The reply echoes the request's first 6
                    // bytes, as a 0x06 answer does.
                    Registers[addr] = value;
                    Writes.Add(new KeyValuePair<ushort, ushort>(addr, value));
                    body = new byte[6];
                    Array.Copy(req, body, 6);
                }
                else
                {
                    // Every other case, including unknown functions and read counts other than 1,
                    // gets exception code 2.
                    body = new byte[] { slave, (byte)(req[1] | 0x80), 2 };   // illegal data address
                }
            }
            // The reply's CRC is appended low byte first, the same order that is checked on
            // requests.
            var answer = new byte[body.Length + 2];
            body.CopyTo(answer, 0);
            var c = ModBusRtu.Crc16(body, body.Length);
            answer[body.Length] = (byte)c;
            answer[body.Length + 1] = (byte)(c >> 8);
            write(master, answer, (IntPtr)answer.Length);
        }

        public void Dispose()
        {
            // Join runs only after stop is set, and close only after Join, so Serve never reads or
            // writes a closed descriptor.
            stop = true;
            thread.Join();
            close(master);
        }
    }
}

namespace ModBus.Tests
{
    /// <summary>
    /// The plug-in's end of the serial link to the stand-in drive: the pseudo-terminal's slave side in raw mode
    /// (Mono's SerialPort can't open a pseudo-terminal: it has no modem lines), reads timing out like a serial port's.
    /// </summary>
    public class LinkModBusRtu : ModBusRtu
    {
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int tcflush(int fd, int queue);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);

        public LinkModBusRtu(DeviceViewModel dev)
            : base(dev)
        {
        }

        protected override SharedPort OpenPort(DeviceSettingViewModel setting)
        {
            int fd = open(setting.PortName, 2 | 0x100);
            if (fd < 0)
                throw new System.IO.IOException("open " + setting.PortName + ": " + Marshal.GetLastWin32Error());
            // 256 bytes leaves room for the platform's termios struct without declaring it.
            // cfmakeraw turns off echo, line editing and byte translation, so RTU frames pass
            // through unchanged. Action 0 applies the settings at once.
            var termios = new byte[256];
            tcgetattr(fd, termios);
            cfmakeraw(termios);
            tcsetattr(fd, 0, termios);
            // ResponseTimeout is handed to poll, so it is in milliseconds.
            var stream = new FdStream(fd, ResponseTimeout);
            // Queue 0 discards input that has been received but not yet read.
            return new SharedPort(setting.PortName, stream, () => tcflush(fd, 0), () => close(fd));
        }

        class FdStream : System.IO.Stream
        {
            [StructLayout(LayoutKind.Sequential)]
            struct PollFd { public int fd; public short events; public short revents; }

            [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
            [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
            [DllImport("libc", SetLastError = true)] static extern int poll(ref PollFd fds, uint nfds, int timeout);

            readonly int fd;
            readonly int timeout;

            public FdStream(int fd, int timeout)
            {
                this.fd = fd;
                this.timeout = timeout;
            }

            /// <summary>
            /// A poll timeout surfaces as TimeoutException, as a serial port's read timeout would.
            /// At most count bytes are returned, possibly fewer.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                var pfd = new PollFd { fd = fd, events = 1 };
                if (poll(ref pfd, 1, timeout) <= 0)
                    throw new TimeoutException();
                // The native call fills the array from its start, so a temporary buffer carries
                // the bytes over to offset.
                var tmp = new byte[count];
                int n = (int)read(fd, tmp, (IntPtr)count);
                if (n > 0)
                    Array.Copy(tmp, 0, buffer, offset, n);
                return n;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // Copied so that the bytes from offset start the native buffer.
                var tmp = new byte[count];
                Array.Copy(buffer, offset, tmp, 0, count);
                write(fd, tmp, (IntPtr)count);
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, System.IO.SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
