using System;
using System.Collections.Generic;

namespace NcConfig.AxesManager
{
    /// <summary>One channel membership of an axis: the channel and the axis's index within that channel.</summary>
    public class AxisChannel
    {
        public AxisChannel(int channel, int index)
        {
            Channel = channel;
            Index = index;
        }

        public int Channel { get; private set; }

        public int Index { get; private set; }
    }

    /// <summary>
    /// Which channel each axis of CNC.Axes belongs to (CNC.Axes[i].Channel, channel 0 when absent) and its index
    /// within that channel (the count of earlier axes of the same channel), keyed by the axis ID.
    /// </summary>
    public class AxesManager
    {
        static AxesManager instance;

        public static AxesManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AxesManager();
                }
                return instance;
            }
        }

        /// <summary>Read from the CNC scripts on every access, so it follows the loaded configuration.</summary>
        public Dictionary<int, List<AxisChannel>> AxisChannelTable
        {
            get
            {
                var table = new Dictionary<int, List<AxisChannel>>();
                var lua = Phoenix.Instance;
                var perChannel = new Dictionary<int, int>();
                for (int i = 0; i < Machine.CNC.Instance.AxesCount; i++)
                {
                    var axis = lua["CNC.Axes[" + i + "]"];
                    if (axis == null)
                        continue;
                    int id = Convert.ToInt32(lua.FindTable(axis, "Id") ?? i);
                    int channel = Convert.ToInt32(lua.FindTable(axis, "Channel") ?? 0);
                    int index;
                    perChannel.TryGetValue(channel, out index);
                    perChannel[channel] = index + 1;
                    List<AxisChannel> list;
                    if (!table.TryGetValue(id, out list))
                        table[id] = list = new List<AxisChannel>();
                    list.Add(new AxisChannel(channel, index));
                }
                return table;
            }
        }
    }
}
