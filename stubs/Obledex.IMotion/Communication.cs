// Stand-in for the IMotion suite's drive link (Obledex.IMotion.Data / Lib / Servo, not available): a transmitter carries
// SDO requests; the EtherCAT channel reads a drive's identity (device name 0x1008, product code 0x1018:02 and software
// version 0x100A) through it. Numbers arrive big-endian from the transmitter; texts arrive byte-reversed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obledex.IMotion.Data;
using Obledex.IMotion.Lib;

namespace Obledex.IMotion.Data
{
    public enum DeviceType
    {
        Unknown,
        NetServo
    }

    /// <summary>What a drive says it is.</summary>
    public class DeviceInfo
    {
        /// <summary>The drive's own model name (0x1008).</summary>
        public string OriginalModel { get; set; }
        public uint ProductCode { get; set; }
        public uint SoftwareVersion { get; set; }

        /// <summary>The link could not be set up (no answer at any rate).</summary>
        public bool UnknownBaudRate { get; set; }

        /// <summary>The channel the information came through.</summary>
        public EtherCATChannel Channel { get; set; }
    }

    /// <summary>One drive in the drive selection.</summary>
    public class IMotionConfigItem
    {
        public IMotionConfigItem(int index)
        {
            Index = index;
        }

        public bool IsCheck { get; set; }
        public string OriginalModel { get; set; }
        public int Index { get; set; }
        public DeviceInfo DeviceInfo { get; set; }
    }
}

namespace Obledex.IMotion.Lib
{
    public enum LogLevel
    {
        Normal,
        Important
    }

    public static class LogHelper
    {
        static readonly List<string> lines = new List<string>();

        public static void Info(string text, LogLevel level)
        {
            lock (lines)
                lines.Add(level + "|" + text);
            System.Diagnostics.Trace.WriteLine(text, "IMotion");
        }

        public static IList<string> Lines
        {
            get { lock (lines) return lines.ToList(); }
        }
    }

    /// <summary>The suite's UI language ("zh-cn", "en-us").</summary>
    public static class Lang
    {
        public static string Current { get; private set; } = "zh-cn";

        public static void SetLanguage(string language)
        {
            Current = language ?? string.Empty;
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>The message of the innermost exception.</summary>
        public static string GetBaseMessage(this Exception exception)
        {
            return exception == null ? string.Empty : exception.GetBaseException().Message;
        }
    }

    /// <summary>Where the suite finds drives.</summary>
    public abstract class Adapter
    {
        public abstract void CleanCache();
        public abstract DeviceInfo[] GetDeviceInfos();
    }

    /// <summary>Carries SDO requests to one drive.</summary>
    public abstract class EtherCATTransmitter
    {
        public abstract DeviceType DeviceType { get; }
        public abstract bool IsOpen { get; }
        public abstract bool Open();

        public virtual bool Close()
        {
            return FlushBuffer();
        }

        public abstract bool FlushBuffer();

        protected internal abstract bool ReadSdo(ushort index, byte subIndex, bool completeAccess, int length, out byte[] data);
        protected internal abstract bool WriteSdo(ushort index, byte subIndex, bool completeAccess, int length, byte[] data);
    }

    /// <summary>The suite's view of a drive on EtherCAT.</summary>
    public class EtherCATChannel
    {
        public EtherCATChannel(EtherCATTransmitter transmitter)
        {
            Transmitter = transmitter ?? throw new ArgumentNullException("transmitter");
        }

        public EtherCATTransmitter Transmitter { get; private set; }

        /// <summary>Opens the link if needed and reads the drive's identity; OriginalModel stays empty if the drive
        /// does not tell its name. The argument (a progress sink) may be null.</summary>
        public DeviceInfo GetDeviceInfo(object progress)
        {
            var info = new DeviceInfo { OriginalModel = string.Empty, Channel = this };
            if (!Transmitter.IsOpen && !Transmitter.Open())
            {
                info.UnknownBaudRate = true;
                return info;
            }
            byte[] data;
            if (Transmitter.ReadSdo(0x1008, 0, false, 1, out data))
                info.OriginalModel = Encoding.ASCII.GetString(data.Reverse().ToArray()).TrimEnd('\0');
            uint value;
            if (ReadUInt32(0x1018, 2, out value))
                info.ProductCode = value;
            if (ReadUInt32(0x100A, 0, out value))
                info.SoftwareVersion = value;
            return info;
        }

        /// <summary>A 4-byte object, big-endian as the transmitter delivers it.</summary>
        public bool ReadUInt32(ushort index, byte subIndex, out uint value)
        {
            value = 0;
            byte[] data;
            if (!Transmitter.ReadSdo(index, subIndex, false, 4, out data) || data == null || data.Length < 4)
                return false;
            value = (uint)(data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]);
            return true;
        }

        /// <summary>Writes a 4-byte object, big-endian as the transmitter takes it.</summary>
        public bool WriteUInt32(ushort index, byte subIndex, uint value)
        {
            var data = new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
            return Transmitter.WriteSdo(index, subIndex, false, 4, data);
        }
    }
}

namespace Obledex.IMotion.Servo
{
    /// <summary>The chosen drive as the tools see it.</summary>
    public class Target
    {
        public Target(DeviceInfo info)
        {
            Info = info;
        }

        public DeviceInfo Info { get; private set; }

        /// <summary>Reads the drive's identity again (through the channel it came from).</summary>
        public void Refresh()
        {
            if (Info.Channel != null)
                Info = Info.Channel.GetDeviceInfo(null);
        }
    }

    /// <summary>The speed compensation function of the drive.</summary>
    public class SpeedCompensationFunc
    {
    }
}
