/*
 * Modbus RTU requests for drive parameters go through a port shared by name among ModBusRtu
 * instances. Connect joins or opens the port and counts its users, and DisConnect leaves it.
 * ReadData and WriteData build a request, and Transact frames it with a CRC, sends it under a lock
 * on the shared port and reads the fixed-length answer. Register values are scaled by the
 * parameter's Multiple in both directions. ParamViewModel holds the text values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;

namespace ModBus
{
    /// <summary>
    /// Modbus RTU master over the drive's serial port (RS485): read holding register (0x03) and write single register
    /// (0x06), frames closed by CRC16 (polynomial 0xA001, low byte first). Drives on one port share it; one request
    /// is on the line at a time.
    /// </summary>
    public class ModBusRtu
    {
        /// <summary>Open ports by name, shared by the drives on one bus.</summary>
        static readonly Dictionary<string, SharedPort> ports = new Dictionary<string, SharedPort>(StringComparer.OrdinalIgnoreCase);

        readonly DeviceViewModel device;
        SharedPort port;

        /// <summary>Time to wait for the drive's answer, in ms.</summary>
        public int ResponseTimeout { get; set; } = 300;

        public ModBusRtu(DeviceViewModel dev)
        {
            device = dev;
        }

        /// <summary>Opens the serial port of the drive's DeviceSetting (or joins it when another drive opened it).</summary>
        public bool Connect(DeviceViewModel dev)
        {
            // An instance that has already joined a port returns its state without counting itself
            // again, so a repeated Connect does not raise Users.
            if (port != null)
                return port.IsOpen;
            var setting = dev.DeviceSetting;
            if (setting == null || string.IsNullOrEmpty(setting.PortName))
                return false;
            // The lock on the dictionary stops two drives on the same port name from opening it
            // twice; Users is only changed inside it.
            lock (ports)
            {
                SharedPort shared;
                if (!ports.TryGetValue(setting.PortName, out shared))
                {
                    try
                    {
                        shared = OpenPort(setting);
                        ports[setting.PortName] = shared;
                    }
                    catch (Exception e)
                    {
                        // A failed open leaves nothing in the dictionary, so the next Connect for
                        // this port tries to open it again.
                        Obledex.Phoenix.LogService.Log.Inner("ModBusRtu.Connect " + setting.PortName + ": " + e.Message);
                        return false;
                    }
                }
                shared.Users++;
                port = shared;
                return true;
            }
        }

        /// <summary>Leaves the port; the last drive on it closes it.</summary>
        public void DisConnect(DeviceViewModel dev)
        {
            lock (ports)
            {
                if (port == null)
                    return;
                // Only the drive that brings the count to zero closes the port and removes it, so
                // the next Connect to that name opens a new one.
                if (--port.Users <= 0)
                {
                    // A failing close is swallowed, so the port is still removed and this instance
                    // is still cleared.
                    try { port.Close(); } catch (Exception) { }
                    ports.Remove(port.Name);
                }
                port = null;
            }
        }

        /// <summary>Reads the holding register at p.RegAddr into p.CurValue (register ÷ Multiple).</summary>
        public bool ReadData(DeviceViewModel dev, FunctionCodeFlag flag, ParamViewModel p)
        {
            ushort addr;
            if (p == null || !TryParseAddress(p.RegAddr, out addr))
                return false;
            // The request is slave, function, register address high then low byte, and a register
            // count of 1.
            var request = new byte[] { dev.DeviceSetting.SlaveAddress, (byte)flag, (byte)(addr >> 8), (byte)addr, 0, 1 };
            byte[] answer;
            // For one register the answer after slave and function is 5 bytes: byte count, two
            // data bytes and two CRC bytes.
            if (!Transact(request, 5, out answer))
                return false;
            // A byte count other than 2 means the answer does not carry exactly one register.
            if (answer[2] != 2)
                return false;
            // The register is big-endian: for example 0x01 0xF4 gives 500, which a Multiple of
            // "10" turns into "50".
            int raw = (answer[3] << 8) | answer[4];
            double multiple = Multiple(p);
            p.CurValue = multiple == 1 ? raw.ToString(CultureInfo.CurrentCulture) : (raw / multiple).ToString(CultureInfo.CurrentCulture);
            return true;
        }

        /// <summary>Writes p.CurValue × Multiple to the register at p.RegAddr; true when the drive echoes it.</summary>
        public bool WriteData(DeviceViewModel dev, FunctionCodeFlag flag, ParamViewModel p)
        {
            ushort addr;
            double value;
            if (p == null || !TryParseAddress(p.RegAddr, out addr) || !double.TryParse(p.CurValue, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                return false;
            // The value is scaled and rounded: "12.34" with Multiple "100" gives 1234.
            long raw = (long)Math.Round(value * Multiple(p));
            // The range admits negatives down to -32768, and the ushort cast writes them in 16-bit
            // two's complement, so -1 is sent as 0xFFFF.
            if (raw < short.MinValue || raw > ushort.MaxValue)
                return false;
            var v = (ushort)raw;
            var request = new byte[] { dev.DeviceSetting.SlaveAddress, (byte)flag, (byte)(addr >> 8), (byte)addr, (byte)(v >> 8), (byte)v };
            byte[] answer;
            // A write-single-register answer is slave, function, address, value and CRC, so 6
            // bytes follow the first two.
            if (!Transact(request, 6, out answer))
                return false;
            // The drive echoes the request, so any differing byte among the first six counts as a
            // failed write.
            for (int i = 0; i < 6; i++)
            {
                if (answer[i] != request[i])
                    return false;
            }
            return true;
        }

        /// <summary>Reads every parameter of the drive's table; true when all were read.</summary>
        public bool ReadParamInfo(DeviceViewModel dev)
        {
            // A failure does not stop the loop, so each parameter that can be read is still
            // updated.
            bool all = true;
            foreach (var p in dev.ParamInfos)
            {
                if (!ReadData(dev, FunctionCodeFlag.ReadHoldingRegisters, p))
                    all = false;
            }
            return all;
        }

        /// <summary>Sends request + CRC and reads the answer: <paramref name="bodyLength"/> bytes before the CRC
        /// (an exception answer, function | 0x80, is 3). False on timeout, bad CRC, other slave or exception.</summary>
        bool Transact(byte[] request, int bodyLength, out byte[] answer)
        {
            answer = null;
            // Working on a local copy of the field keeps this call's reference even if DisConnect
            // clears the field meanwhile.
            var shared = port;
            if (shared == null || !shared.IsOpen)
                return false;
            var frame = AppendCrc(request);
            // Locking the shared port keeps drives on one bus from interleaving their requests and
            // answers.
            lock (shared)
            {
                try
                {
                    // Leftover bytes, such as a late answer to an earlier timed-out request, are
                    // dropped so they are not read as this answer.
                    shared.DiscardInBuffer();
                    shared.Stream.Write(frame, 0, frame.Length);
                    var head = ReadExactly(shared.Stream, 2);
                    // The first byte must be the addressed slave, or the answer belongs to another
                    // device.
                    if (head == null || head[0] != request[0])
                        return false;
                    // The high bit of the function byte marks a Modbus exception answer, which
                    // carries only an exception code and the CRC.
                    bool exception = (head[1] & 0x80) != 0;
                    // The rest of the frame: the body after slave and function, then the CRC.
                    var rest = ReadExactly(shared.Stream, exception ? 3 : bodyLength);
                    if (rest == null)
                        return false;
                    var full = new byte[head.Length + rest.Length];
                    head.CopyTo(full, 0);
                    rest.CopyTo(full, head.Length);
                    if (!CheckCrc(full))
                        return false;
                    // A function other than the requested one is logged with exception code 0.
                    if (exception || full[1] != request[1])
                    {
                        Obledex.Phoenix.LogService.Log.Inner(string.Format("ModBusRtu: slave {0} function {1:X2} exception {2}", request[0], request[1], exception ? full[2] : 0));
                        return false;
                    }
                    answer = full;
                    return true;
                }
                catch (TimeoutException)
                {
                    // A timeout fails without a log entry, unlike the other errors.
                    return false;
                }
                catch (Exception e)
                {
                    Obledex.Phoenix.LogService.Log.Inner("ModBusRtu: " + e.Message);
                    return false;
                }
            }
        }

        static byte[] ReadExactly(System.IO.Stream stream, int count)
        {
            var buf = new byte[count];
            int got = 0;
            while (got < count)
            {
                // A stream read may return fewer bytes than asked, so the loop keeps reading; zero
                // or less means the stream ended.
                int n = stream.Read(buf, got, count - got);
                if (n <= 0)
                    return null;
                got += n;
            }
            return buf;
        }

        /// <summary>CRC16/MODBUS of the bytes.</summary>
        public static ushort Crc16(byte[] data, int count)
        {
            // The CRC starts at 0xFFFF, and each byte is shifted out bit by bit with the reflected
            // polynomial 0xA001.
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        static byte[] AppendCrc(byte[] body)
        {
            var frame = new byte[body.Length + 2];
            body.CopyTo(frame, 0);
            var crc = Crc16(body, body.Length);
            // The CRC goes low byte first: 01 03 00 00 00 01 is sent with 84 0A appended.
            frame[body.Length] = (byte)crc;
            frame[body.Length + 1] = (byte)(crc >> 8);
            return frame;
        }

        static bool CheckCrc(byte[] frame)
        {
            // The CRC is recomputed over all bytes but the last two and compared with them, low
            // byte first.
            var crc = Crc16(frame, frame.Length - 2);
            return frame[frame.Length - 2] == (byte)crc && frame[frame.Length - 1] == (byte)(crc >> 8);
        }

        static double Multiple(ParamViewModel p)
        {
            double m;
            // An unparsable or zero Multiple counts as 1, so ReadData never divides by zero.
            if (!double.TryParse(p.Multiple, NumberStyles.Float, CultureInfo.InvariantCulture, out m) || m == 0)
                return 1;
            return m;
        }

        /// <summary>"0x2000" or "2000H" hexadecimal, else decimal.</summary>
        static bool TryParseAddress(string text, out ushort addr)
        {
            // "0x2000" and "2000H" both give 8192, "2000" gives 2000, and anything above 65535
            // fails.
            addr = 0;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return ushort.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out addr);
            if (text.EndsWith("H", StringComparison.OrdinalIgnoreCase))
                return ushort.TryParse(text.Substring(0, text.Length - 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out addr);
            return ushort.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out addr);
        }

        static Parity ParseParity(string text)
        {
            Parity parity;
            if (string.IsNullOrEmpty(text))
                return Parity.None;
            // Parity names are tried first, case-insensitively ("even"), and so are numeric enum
            // strings; failing that, the first letter decides, and anything unknown means None.
            if (Enum.TryParse(text, true, out parity))
                return parity;
            switch (char.ToUpperInvariant(text[0]))
            {
                case 'E': return Parity.Even;
                case 'O': return Parity.Odd;
                case 'M': return Parity.Mark;
                case 'S': return Parity.Space;
                default: return Parity.None;
            }
        }

        /// <summary>Opens the drive's serial port from its setting (read and write time out after ResponseTimeout).</summary>
        protected virtual SharedPort OpenPort(DeviceSettingViewModel setting)
        {
            // Data bits of 0 or less become 8, and any stop-bit setting other than 1 becomes two
            // stop bits.
            var serial = new SerialPort(setting.PortName, setting.BaudRate, ParseParity(setting.Parity), setting.DataBits > 0 ? setting.DataBits : 8, setting.StopBits == 1 ? StopBits.One : StopBits.Two);
            serial.ReadTimeout = ResponseTimeout;
            serial.WriteTimeout = ResponseTimeout;
            serial.Open();
            // The port is handed on as its base stream plus delegates, so a subclass overriding
            // OpenPort can supply another stream.
            return new SharedPort(setting.PortName, serial.BaseStream, serial.DiscardInBuffer, serial.Close);
        }

        /// <summary>One open port (its byte stream, whose reads time out with TimeoutException) and the drives on it.</summary>
        protected class SharedPort
        {
            readonly Action discard;
            readonly Action close;
            /// <summary>
            /// IsOpen reports only whether Close was called on this object, not the state of the
            /// underlying port.
            /// </summary>
            bool closed;

            public SharedPort(string name, System.IO.Stream stream, Action discardInBuffer, Action close)
            {
                Name = name;
                Stream = stream;
                discard = discardInBuffer;
                this.close = close;
            }

            public string Name { get; private set; }
            public System.IO.Stream Stream { get; private set; }
            /// <summary>
            /// The number of ModBusRtu instances joined to this port; Connect and DisConnect change
            /// it under the dictionary lock.
            /// </summary>
            public int Users { get; set; }

            public bool IsOpen
            {
                get { return !closed; }
            }

            public void DiscardInBuffer()
            {
                if (discard != null)
                    discard();
            }

            public void Close()
            {
                closed = true;
                if (close != null)
                    close();
            }
        }
    }
}
