// Stand-in for the motion-control core of the controller runtime (not available). Bootstrapper.cfg makes it first,
// before the plug-ins: it runs the machine configuration beside Bootstrapper.cfg in the runtime's main Lua state
// (CNC_Append.lua, the OEM copy else the default one, then CNC.lua of the default configuration, as NcConfig and
// PhoenixWood.UI read them) and puts the machine into Phoenix.G: Mcc, Axes (one per CNC.Axes[i]: Name, Id, Type
// 0 linear / 1 rotary / 2 spindle), and the channels, Channels and Ch0, Ch1 ... (axis i in channel
// CNC.Axes[i].Channel, 0 when absent).
using System;
using System.Collections.Generic;
using System.IO;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Core.Spindle;
using Obledex.Phoenix.MotionControl.Channel;
using AxisType = Obledex.Phoenix.MotionControl.Axis.AxisType;
using ChannelSet = Obledex.Phoenix.MotionControl.Channel.Channels;

namespace Obledex.Phoenix.MotionControl
{
    public class MotionCore
    {
        static readonly string[] AxisNames = { "X", "Y", "Z", "A", "B", "C", "U", "V", "W" };

        public MotionCore()
        {
            var setting = Runtime.Instance.Setting;
            var lua = Runtime.Instance.MainLua;
            var append = Path.Combine(setting.OEMConfigDir, "CNC_Append.lua");
            if (!File.Exists(append))
                append = Path.Combine(setting.DefaultConfigDir, "CNC_Append.lua");
            if (File.Exists(append))
                lua.DoFile(append);
            lua.DoFile(Path.Combine(setting.DefaultConfigDir, "CNC.lua"));

            Axes.Instance.Clear();
            var channelAxes = new SortedDictionary<int, List<Core.Axis>>();
            for (int i = 0; LuaNet.NLua.IsLuaTable(lua["CNC.Axes[" + i + "]"]); i++)
            {
                var entry = "CNC.Axes[" + i + "]";
                var nameType = Convert.ToInt32(lua[entry + ".AxisNameType"] ?? i);
                var name = Convert.ToString(lua[entry + ".Name"] ?? (nameType >= 0 && nameType < AxisNames.Length ? AxisNames[nameType] : "Axis" + i));
                var index = Convert.ToInt32(lua[entry + ".Id"] ?? i);
                var type = Convert.ToInt32(lua[entry + ".Type"] ?? 0);
                var axis = type == 2 ? new GenericServoSpindle(name, index) { Type = AxisType.Spindle } : new Core.Axis(name, index) { Type = type == 1 ? AxisType.Rotate : AxisType.Intp };
                Axes.Instance.Add(axis);
                var channel = Convert.ToInt32(lua[entry + ".Channel"] ?? 0);
                if (!channelAxes.ContainsKey(channel))
                    channelAxes[channel] = new List<Core.Axis>();
                channelAxes[channel].Add(axis);
            }
            G.AddObject("Mcc", MCC.Instance);
            G.AddObject("Axes", Axes.Instance);
            Channels = new ChannelSet();
            foreach (var pair in channelAxes)
                CreateChannel(pair.Key, pair.Value.ToArray());
            G.AddObject("Channels", Channels);
        }

        /// <summary>The machine's channels, in index order.</summary>
        public ChannelSet Channels { get; private set; }

        /// <summary>
        /// Where a channel is made: ChN with its axes (its motions, work coordinates and monitor come with it; its
        /// first spindle axis is its Spindle; its QEC and speed settings), put into Channels and registered as Phoenix.G.ChN.
        /// </summary>
        Channel.Channel CreateChannel(int index, Core.Axis[] axes)
        {
            var channel = new Channel.Channel("Ch" + index, index, axes);
            var spindle = Array.Find(axes, a => a is GenericServoSpindle);
            if (spindle != null)
                channel["Spindle"] = spindle;
            // its quadrant error compensation settings, #ChN.QEC and #Pmts["QEC_ChN"] (Pmts/QEC_ChN.pmtx)
            var qec = new QecParameters("QEC_" + channel.Name) { Load = true };
            channel["QEC"] = qec;
            G.AddObject("Pmts.QEC_" + channel.Name, qec);
            // its speed settings, #Pmts["VelocityPlanning_ChN"] and #Pmts["Axis_ChN"]
            G.AddObject("Pmts.VelocityPlanning_" + channel.Name, new VelocityPlanningParameters("VelocityPlanning_" + channel.Name) { Load = true });
            G.AddObject("Pmts.Axis_" + channel.Name, new AxisParameters("Axis_" + channel.Name, axes.Length) { Load = true });
            Channels.Add(channel);
            G.AddObject(channel.Name, channel);
            return channel;
        }
    }
}
