// Stand-in for the increment (small-step) engine and the manual motions of the Obledex.Phoenix motion-control runtime
// (not available): a manual motion is a component sited in its channel; its IncreaseEngine moves one channel axis by
// the motion's step (its Distance, at its Velocity and the feed override) per Run, in the channel's memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using LuaNet;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Protocol;

namespace Obledex.Phoenix.MotionControl.Protocol
{
    public enum MotionDirection
    {
        Positive = 1,
        Negative = -1,
    }
}

namespace Obledex.Phoenix.MotionControl.ParseEngine
{
    public enum ParseEngineState
    {
        Idle,
        Running,
    }

    public class EngineStateChangedEventArgs : EventArgs
    {
        public EngineStateChangedEventArgs(ParseEngineState oldValue, ParseEngineState newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public ParseEngineState OldValue { get; private set; }
        public ParseEngineState NewValue { get; private set; }
    }

    /// <summary>A line of program code an engine sends to the core.</summary>
    public class CodeEventArgs : EventArgs
    {
        public CodeEventArgs(string code)
        {
            Code = code;
        }

        public string Code { get; private set; }
    }

    /// <summary>
    /// Moves one axis of its channel by a step per Run. Initialization names the channel (found as
    /// Phoenix.G.Channels["name"]); Initialize takes the __setting table on top of the Lua stack: NumofAxis and, as its
    /// first list entry, the core axis of each channel axis. The step and feed are the Distance (mm) and Velocity
    /// (mm/min) of the channel's motion registered under the engine's name.
    /// </summary>
    public class IncreaseEngine : IDisposable
    {
        public const double MaxFrp = 150;

        ParseEngineState state = ParseEngineState.Idle;
        double frp = 100;
        int[] axisMap;
        bool disposed;

        public IncreaseEngine(MCC mcc, string name)
        {
            Mcc = mcc;
            Name = name;
        }

        public MCC Mcc { get; private set; }

        public string Name { get; private set; }

        public Channel.Channel Channel { get; private set; }

        /// <summary>What the engine did, in order ("G91 G01 ...", "Abort", "Stop", "Frp 80").</summary>
        public List<string> History { get; } = new List<string>();

        public event EventHandler<CodeEventArgs> CodeDispatcher;

        public event EventHandler<EngineStateChangedEventArgs> StateChanged;

        public ParseEngineState State
        {
            get { return state; }
            private set
            {
                if (state == value) return;
                var old = state;
                state = value;
                StateChanged?.Invoke(this, new EngineStateChangedEventArgs(old, value));
            }
        }

        public void Initialization(string channelName)
        {
            object ch;
            Framework.Phoenix.TryGetObject("Phoenix.G.Channels[\"" + channelName + "\"]", out ch);
            Channel = ch as Channel.Channel;
        }

        /// <summary>Reads the settings table on top of the stack; false when it is missing or maps an axis outside the core.</summary>
        public bool Initialize(CLua lua)
        {
            int numofAxis = 0;
            if (!lua.Read(ref numofAxis, "NumofAxis") || !lua.FindTable(1))
                return false;
            var map = new List<int>();
            lua.Enter(1);
            int item = 0;
            while (lua.Read(ref item, map.Count))
                map.Add(item);
            lua.Leave();
            if (map.Exists(i => i < 0 || i >= numofAxis))
                return false;
            axisMap = map.ToArray();
            return true;
        }

        /// <summary>Maps the engine into a Lua state: the global table named as the engine holds its channel and state.</summary>
        public bool Map(CLua lua)
        {
            return CLuaDLL.DoString(lua.LuaState, string.Format("{0}={{Channel='{1}', State='{2}'}}", Name, Channel == null ? "" : Channel.Name, State)) == 0;
        }

        /// <summary>Moves channel axis <paramref name="axis"/> one step in <paramref name="direction"/>; false when the engine can't.</summary>
        public bool Run(int axis, MotionDirection direction)
        {
            if (disposed || axisMap == null || Channel == null || State != ParseEngineState.Idle || axis < 0 || axis >= axisMap.Length || axis >= Channel.Axes.Length)
                return false;
            var motion = Channel[Name];
            double distance = Param(motion, "Distance"), velocity = Param(motion, "Velocity");
            State = ParseEngineState.Running;
            try
            {
                var step = (int)direction * distance;
                var code = string.Format(CultureInfo.InvariantCulture, "G91 G01 {0}{1:0.####} F{2:0.###}", Channel.Axes[axis].Name, step, velocity * frp / 100);
                History.Add(code);
                CodeDispatcher?.Invoke(this, new CodeEventArgs(code));
                Channel.Axes[axis].Position += step;
            }
            finally
            {
                State = ParseEngineState.Idle;
            }
            return true;
        }

        /// <summary>Sets the feed override in percent (0 to MaxFrp); false outside.</summary>
        public bool SetFrp(double value)
        {
            if (value < 0 || value > MaxFrp)
                return false;
            frp = value;
            History.Add("Frp " + value.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        public void Abort()
        {
            History.Add("Abort");
            State = ParseEngineState.Idle;
        }

        public void Stop()
        {
            History.Add("Stop");
            State = ParseEngineState.Idle;
        }

        public void Dispose()
        {
            disposed = true;
        }

        static double Param(object motion, string name)
        {
            var p = motion == null ? null : motion.GetType().GetProperty(name);
            return p == null ? 0 : Convert.ToDouble(p.GetValue(motion, null), CultureInfo.InvariantCulture);
        }
    }
}

namespace Obledex.Phoenix.MotionControl.Channel.Motions
{
    using Obledex.Phoenix.MotionControl.ParseEngine;

    /// <summary>A manual motion of a channel (jog, increment ...): a component sited in the channel, run by its engine.</summary>
    public abstract class ManualBase : System.ComponentModel.Component
    {
        /// <summary>Held while a motion's engine is asked to move, so its runs never overlap.</summary>
        public readonly object waitEvent = new object();

        protected ManualBase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        Obledex.Phoenix.MotionControl.Channel.Channel channel;

        /// <summary>The channel the motion is sited in (still, once Dispose has taken it out of the channel).</summary>
        public Obledex.Phoenix.MotionControl.Channel.Channel Channel
        {
            get { return Site == null ? channel : (channel = Site.Container as Obledex.Phoenix.MotionControl.Channel.Channel); }
        }

        public ParseEngineState State { get; private set; }

        /// <summary>Code the motion's engine sent to the core.</summary>
        public event EventHandler<CodeEventArgs> CodeRead;

        public event EventHandler<EngineStateChangedEventArgs> StateChanged;

        public virtual bool Abort { set { } }

        public virtual bool Stop { set { } }

        public virtual double Frp { get; set; }

        protected void RaiseCodeRead(object sender, CodeEventArgs e)
        {
            CodeRead?.Invoke(this, e);
        }

        protected void OnStateChanged(object sender, EngineStateChangedEventArgs e)
        {
            State = e.NewValue;
            StateChanged?.Invoke(this, e);
        }

        /// <summary>Maps the motion's engine into a Lua state.</summary>
        protected abstract bool EngineMap(CLua cLua);
    }
}
