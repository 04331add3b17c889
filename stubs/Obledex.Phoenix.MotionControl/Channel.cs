// Stand-in for Obledex.Phoenix.MotionControl.Channel (motion-control runtime, not available): a channel holds its
// axes, named components (WorkCoor, Monitor, QEC_V3 ...), mode and state; Auto runs programs on it. Its components
// are also reached by name through dynamic (Phoenix.G.Ch0.Auto, Phoenix.G.Ch0.Spindle).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obledex.Phoenix.MotionControl.Core;

namespace Obledex.Phoenix.MotionControl.Channel
{
    public enum ChannelState
    {
        /// <summary>Reset (after a reset, before the channel is ready).</summary>
        Reset,
        /// <summary>Idle is 1: 080 reads the state as a number.</summary>
        Idle = 1,
        Ready = Idle,
        ChannelState_Ready = Idle,
        Normal = Idle,
        Running,
        Runing = Running,
        Error,
        ERROR = Error,
        STOPPED,
        MachiningIdle,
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

    public class Channel : System.Dynamic.DynamicObject, System.ComponentModel.IContainer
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
            // the channel's motions, reached as #ChN.Auto, #ChN.Jog ...
            components["Auto"] = new Motions.Auto();
            components["Jog"] = new Motions.Jog();
            components["Handwheel"] = new Motions.Handwheel();
            components["Increase"] = new Motions.Increase();
            // the cutting coordinates under RTCP, the simulation track and the handwheel gear
            components["CutCoor"] = new Motions.CutCoor(axes.Length);
            components["Track"] = new Motions.Track();
            components["Gear"] = new HandwheelGear();
            // the monitor that records the channel's axis data
            components["Monitor"] = new global::ControllerApp.Monitor();
            // the controller's Auto of the channel, which runs program text on it (the QEC's circle and learning programs)
            components["AutoApp"] = new global::ControllerApp.Auto(this);
            // the parse engine's time estimate of the channel's program (#ChN.Estimate)
            components["Estimate"] = new ParseEngine.Estimate();
            Interlock = new Interlock();
        }

        /// <summary>The channel's components (work coordinates, motions ...).</summary>
        public IEnumerable<object> Components
        {
            get { return components.Values; }
        }

        /// <summary>The channel's safety locks: while one is set, the channel must not move.</summary>
        public Interlock Interlock { get; private set; }

        #region IContainer: components added to the channel are sited in it (Site.Container is the channel; its services are its motions)
        readonly List<System.ComponentModel.IComponent> sited = new List<System.ComponentModel.IComponent>();

        System.ComponentModel.ComponentCollection System.ComponentModel.IContainer.Components
        {
            get { return new System.ComponentModel.ComponentCollection(sited.ToArray()); }
        }

        public void Add(System.ComponentModel.IComponent component)
        {
            Add(component, null);
        }

        public void Add(System.ComponentModel.IComponent component, string name)
        {
            sited.Add(component);
            component.Site = new ChannelSite(this, component, name);
            if (name != null)
                components[name] = component;
        }

        public void Remove(System.ComponentModel.IComponent component)
        {
            sited.Remove(component);
            component.Site = null;
        }

        void IDisposable.Dispose()
        {
            foreach (var c in sited.ToArray())
                c.Dispose();
            sited.Clear();
        }

        class ChannelSite : System.ComponentModel.ISite
        {
            readonly Channel channel;

            public ChannelSite(Channel channel, System.ComponentModel.IComponent component, string name)
            {
                this.channel = channel;
                Component = component;
                Name = name;
            }

            public System.ComponentModel.IComponent Component { get; private set; }
            public System.ComponentModel.IContainer Container { get { return channel; } }
            public bool DesignMode { get { return false; } }
            public string Name { get; set; }

            /// <summary>A motion or component of the channel by its type.</summary>
            public object GetService(Type serviceType)
            {
                foreach (var c in channel.components.Values)
                    if (c != null && serviceType.IsInstanceOfType(c))
                        return c;
                return null;
            }
        }
        #endregion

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
            set
            {
                // a component put in by name is sited in the channel (its Site.Container is the channel)
                var component = value as System.ComponentModel.IComponent;
                if (component != null && component.Site == null)
                    Add(component, name);
                else
                    components[name] = value;
            }
        }

        /// <summary>A component by name through dynamic, where the channel has no member of that name.</summary>
        public override bool TryGetMember(System.Dynamic.GetMemberBinder binder, out object result)
        {
            return components.TryGetValue(binder.Name, out result);
        }

        public WorkCoor WorkCoor
        {
            get { return this["WorkCoor"] as WorkCoor; }
        }

        /// <summary>The channel's quadrant error compensation component (registered by its owner under "QEC_V3").</summary>
        public dynamic QEC_V3
        {
            get { return this["QEC_V3"]; }
            set { this["QEC_V3"] = value; }
        }

        /// <summary>The channel's axis map as Lua table entries: "{i0,i1,...};", the core axis index of each channel axis in order.</summary>
        public string MapString
        {
            get { return "{" + string.Join(",", Array.ConvertAll(Axes, a => a.Index.ToString(System.Globalization.CultureInfo.InvariantCulture))) + "};"; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Named safety locks of a channel; a lock is registered with its description and owner, then set and cleared.</summary>
    public class Interlock
    {
        readonly Dictionary<string, string[]> registered = new Dictionary<string, string[]>();
        readonly HashSet<string> set = new HashSet<string>();

        public void Register(string name, string desc, string owner)
        {
            lock (set)
                registered[name] = new[] { desc, owner };
        }

        public bool this[string name]
        {
            get { lock (set) return set.Contains(name); }
            set
            {
                lock (set)
                {
                    if (value)
                        set.Add(name);
                    else
                        set.Remove(name);
                }
            }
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
