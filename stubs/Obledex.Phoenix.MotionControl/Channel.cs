// Stand-in for Obledex.Phoenix.MotionControl.Channel (motion-control runtime, not available): a channel holds its
// axes, named components (WorkCoor, QEC_V3 ...), mode and state; Auto runs programs on it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obledex.Phoenix.MotionControl.Core;

namespace Obledex.Phoenix.MotionControl.Channel
{
    public enum ChannelState
    {
        Idle,
        Ready = Idle,
        ChannelState_Ready = Idle,
        Normal = Idle,
        Running,
        Runing = Running,
        Error,
        ERROR = Error,
        STOPPED,
        MachiningIdle,
        /// <summary>Reset (after a reset, before the channel is ready).</summary>
        Reset,
        /// <summary>Axes brake: the channel's axes are held by their brakes (servos off).</summary>
        AxsBrkChn,
        /// <summary>Emergency stopped.</summary>
        EmgcStopped
    }

    public class ChannelStateChangedEventArgs : EventArgs
    {
        public ChannelStateChangedEventArgs(ChannelState oldValue, ChannelState newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public ChannelState OldValue { get; private set; }
        public ChannelState NewValue { get; private set; }
    }

    public class Channel
    {
        readonly Dictionary<string, object> components = new Dictionary<string, object>();
        ChannelState state = ChannelState.Idle;

        public Channel(string name, int index, params Core.Axis[] axes)
        {
            Name = name;
            Index = index;
            Axes = axes;
            Mode = "Manual";
            components["WorkCoor"] = new WorkCoor(axes.Length);
        }

        public string Name { get; private set; }
        public int Index { get; private set; }
        public Core.Axis[] Axes { get; private set; }

        /// <summary>"Auto", "Manual" ...</summary>
        public string Mode { get; set; }
        public bool IsHomed { get; set; }
        public bool NeedStartBackHome { get; set; }

        public ChannelState State
        {
            get { return state; }
            set
            {
                if (state == value)
                    return;
                var old = state;
                state = value;
                StateChanged?.Invoke(this, new ChannelStateChangedEventArgs(old, value));
            }
        }

        public event EventHandler<ChannelStateChangedEventArgs> StateChanged;

        /// <summary>A component of the channel by name, null when it has none.</summary>
        public object this[string name]
        {
            get
            {
                object value;
                return components.TryGetValue(name, out value) ? value : null;
            }
            set { components[name] = value; }
        }

        public WorkCoor WorkCoor
        {
            get { return this["WorkCoor"] as WorkCoor; }
        }

        /// <summary>The channel's quadrant error compensation component (registered by its owner under "QEC_V3").</summary>
        public dynamic QEC_V3
        {
            get { return this["QEC_V3"]; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Channels : Collection<Channel>
    {
        public Channels()
        {
        }

        public Channels(IList<Channel> list) : base(list)
        {
        }

        public Channel this[string name]
        {
            get
            {
                foreach (var c in this)
                    if (c.Name == name)
                        return c;
                return null;
            }
        }
    }

    public static class ModeManager
    {
        /// <summary>Switches the channel to Auto mode; refused while it is running.</summary>
        public static bool ToAuto(Channel channel)
        {
            if (channel == null || channel.State == ChannelState.Running)
                return false;
            channel.Mode = "Auto";
            return true;
        }
    }
}
