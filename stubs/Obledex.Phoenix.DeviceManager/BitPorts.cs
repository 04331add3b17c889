// Stand-in for Obledex.Phoenix.DeviceManager's bit ports (controller runtime, not available): the shown bit ports of the
// opened boards, each with its board port's value, test override and polarity, and the logic addresses IOMap.cfg maps onto it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Obledex.MotionControl;

namespace Obledex.Phoenix.DeviceManager
{
    /// <summary>One bit port of a board. Value is what the logic sees: the test override if set, else the board's bit
    /// after polarity.</summary>
    public class BitPortInfo
    {
        readonly BitPort port;
        bool inverted;

        public BitPortInfo(string path, BitPort port, bool inverted)
        {
            Path = path;
            this.port = port;
            this.inverted = inverted;
            CanSetPolarity = true;
            SampleInterval = 1;
            LogicMap = new Dictionary<string, string>();
        }

        /// <summary>The port as IOMap.cfg names a physical port: "#&lt;controller object name&gt;.&lt;port&gt;".</summary>
        public string Path { get; private set; }
        public string Desc { get; set; }
        public bool IsOutBitPort { get { return port is OutBitPort; } }
        public bool CanSetPolarity { get; set; }

        /// <summary>Logical pins (machine signals) mapped onto this port: logic address → description.</summary>
        public Dictionary<string, string> LogicMap { get; private set; }

        /// <summary>The board port's emulation: true forces the port on, false forces it off, null leaves it to the board.</summary>
        public bool? Test
        {
            get { return port.Emulate; }
            set { port.Emulate = value; }
        }

        public bool Value
        {
            get { return port.Emulate.HasValue ? port.Value : port.Value ^ inverted; }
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

    /// <summary>The boards' bit ports by path, inputs and outputs apart.</summary>
    public class BitPortManager
    {
        /// <summary>One port per bit port property marked shown ([BitPortAttr(IsVisibility = true)]) of each controller, named
        /// as IOMap.cfg names it (the first controller of a type by its type, later ones "&lt;type&gt;_1", "_2" ...), with the
        /// mappings of the IOMap.cfg files onto it (in the order given; a later file's entry for a logic address wins).</summary>
        public BitPortManager(IEnumerable<Controller> controllers, params string[] ioMapFiles)
        {
            InBitPorts = new Dictionary<string, BitPortInfo>();
            OutBitPorts = new Dictionary<string, BitPortInfo>();
            var mappings = new Dictionary<string, XElement>();
            foreach (var file in ioMapFiles.Where(File.Exists))
                foreach (var entry in XElement.Load(file).Elements().Where(e => e.Attribute("L") != null))
                    mappings[(string)entry.Attribute("L")] = entry;
            var seen = new Dictionary<string, int>();
            foreach (var ctrl in controllers)
            {
                int n;
                seen[ctrl.TypeName] = n = seen.TryGetValue(ctrl.TypeName, out n) ? n + 1 : 0;
                var name = n == 0 ? ctrl.TypeName : ctrl.TypeName + "_" + n;
                foreach (var property in ctrl.GetType().GetProperties())
                {
                    var attr = (BitPortAttr)System.Attribute.GetCustomAttribute(property, typeof(BitPortAttr));
                    var port = attr != null && attr.IsVisibility ? property.GetValue(ctrl, null) as BitPort : null;
                    if (port == null)
                        continue;
                    var info = new BitPortInfo("#" + name + "." + property.Name.Replace("_Obj", string.Empty), port, attr.IsInverted);
                    foreach (var entry in mappings.Values.Where(e => (string)e.Attribute("P") == info.Path))
                        info.LogicMap[(string)entry.Attribute("L")] = (string)entry.Attribute("D") ?? string.Empty;
                    (info.IsOutBitPort ? OutBitPorts : InBitPorts)[info.Path] = info;
                }
            }
        }

        public Dictionary<string, BitPortInfo> InBitPorts { get; private set; }
        public Dictionary<string, BitPortInfo> OutBitPorts { get; private set; }
    }
}
