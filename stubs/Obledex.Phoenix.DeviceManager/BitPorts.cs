// Stand-in for Obledex.Phoenix.DeviceManager's bit ports (controller runtime, not available): each port is a bit in memory
// with a polarity, a test override (forced on/off) and an input filter; the manager lists the input and output ports by path.
using System.Collections.Generic;

namespace Obledex.Phoenix.DeviceManager
{
    /// <summary>One bit port of a board. Value is what the logic sees: the test override if set, else the raw bit
    /// after polarity.</summary>
    public class BitPortInfo
    {
        bool inverted;

        public BitPortInfo(string path, string desc, bool isOutBitPort)
        {
            Path = path;
            Desc = desc;
            IsOutBitPort = isOutBitPort;
            CanSetPolarity = true;
            SampleInterval = 1;
            LogicMap = new Dictionary<string, string>();
        }

        public string Path { get; private set; }
        public string Desc { get; set; }
        public bool IsOutBitPort { get; private set; }
        public bool CanSetPolarity { get; set; }

        /// <summary>The electrical level at the pin (what the board reads or drives).</summary>
        public bool RawValue { get; set; }

        /// <summary>Logical pins (machine signals) mapped onto this port: logic address → description.</summary>
        public Dictionary<string, string> LogicMap { get; private set; }

        /// <summary>true forces the port on, false forces it off, null leaves it to the raw level.</summary>
        public bool? Test { get; set; }

        public bool Value
        {
            get { return Test ?? (RawValue ^ inverted); }
        }

        /// <summary>"+" normal, "-" inverted.</summary>
        public string PolarityString
        {
            get { return inverted ? "-" : "+"; }
        }

        /// <summary>Writing true swaps the polarity (if the port allows it).</summary>
        public bool ExchangePolarity
        {
            set
            {
                if (value && CanSetPolarity)
                    inverted = !inverted;
            }
        }

        public bool IsFilter { get; set; }

        /// <summary>Filter sample interval in control cycles.</summary>
        public ushort SampleInterval { get; set; }

        public string SampleString
        {
            get { return IsOutBitPort || !IsFilter ? string.Empty : SampleInterval.ToString(); }
        }
    }

    /// <summary>The board's bit ports by path, inputs and outputs apart.</summary>
    public class BitPortManager
    {
        public BitPortManager()
        {
            InBitPorts = new Dictionary<string, BitPortInfo>();
            OutBitPorts = new Dictionary<string, BitPortInfo>();
        }

        public Dictionary<string, BitPortInfo> InBitPorts { get; private set; }
        public Dictionary<string, BitPortInfo> OutBitPorts { get; private set; }

        public BitPortInfo Add(BitPortInfo port)
        {
            (port.IsOutBitPort ? OutBitPorts : InBitPorts)[port.Path] = port;
            return port;
        }
    }
}
