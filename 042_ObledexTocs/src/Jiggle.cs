/*
 * Drives small moves on single axes of a channel, in the positive or negative direction, through
 * an IncreaseEngine, and only while the channel runs in Auto mode. Jiggle owns the engine. Its
 * Initialization wires the engine events, builds one InnerJiggles per channel axis and gives the
 * engine a Lua settings table. Each InnerJiggles takes an N or P request, checks CanJiggle,
 * updates its running TotalDistance and calls the engine's Run for its own axis. Jiggle clears all
 * these totals when the channel goes back to Idle. Both classes read their stored parameters when
 * Load is set to true and write them when Save is set to true.
 */
using System;
using System.Diagnostics;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.ParseEngine;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.Protocol;
using LuaNet;

namespace Obledex.Tocs
{
    public class Jiggle : ManualBase, ISerializableObject
    {
        #region 属性/字段
        internal IncreaseEngine Engine { get; private set; }

        /// <summary>
        /// Guards Initialization so that a second call returns false instead of wiring the engine
        /// events twice and rebuilding the per-axis objects.
        /// </summary>
        bool isInitialized = false;

        [Param("Control")]
        [Attr("Name", "${LS:Param.JiggleDistance, 微调步长}")]
        [Attr("Desc", "${LS:Param.JiggleDistance_Desc, 加工时微调的步长。}")]
        [Attr("Tag", "Operator, Manufacturer, AX")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 0.001, GE = 9999}")]
        [Attr("Condition", "function()  return true end")]
        public double Distance { get; set; } = 0.5;

        [Param("Control")]
        [Attr("Name", "${LS:Param.JiggleVelocity, 微调速度}")]
        [Attr("Desc", "${LS:Param.JiggleVelocity_Desc, 加工时微调的速度。}")]
        [Attr("Tag", "Manufacturer,AX")]
        [Attr("Unit", "mm/min")]
        [Attr("Multiple", "60")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 0.1, GE = 100000}")]
        public double Velocity { get; set; } = 20;


        #endregion

        public Jiggle(string name, string enginename = "")
            : base(name)
        {
            Trace.WriteLine("Jiggle Ctor Begin;");
            // A null or empty enginename falls back to the engine name "Jiggle".
            string pEngineName = string.IsNullOrEmpty(enginename) ? "Jiggle" : enginename;

            Engine = new IncreaseEngine(MCC.Instance, pEngineName);

            Trace.WriteLine("Jiggle Ctor End;");
        }

        /// <summary>
        /// Must run before the indexer is used, because the per-axis array is only created here;
        /// its size comes from Channel.Axes.Length, so a channel with 3 axes gets entries 0, 1 and
        /// 2.
        /// </summary>
        public bool Initialization()
        {
            Trace.WriteLine("Jiggle Initialization Begin;");
            if (isInitialized) { return false; }

            Engine.Initialization(this.Channel.Name);
            Engine.CodeDispatcher += this.RaiseCodeRead;
            Engine.StateChanged += this.OnStateChanged;

            // Each InnerJiggles loads its own stored parameters in its constructor, so the Channel
            // has to be set before this point.
            innerJiggles = new InnerJiggles[this.Channel.Axes.Length];
            for (int i = 0; i < innerJiggles.Length; i++)
            {
                innerJiggles[i] = new InnerJiggles(this, i, this.Name + "." + i);
            }

            Channel.StateChanged += OnChannelStateChanged;

            // Builds a Lua chunk that defines the global table __setting with the machine axis
            // count and the channel's map string; the engine reads its setup from that table.
            string LuaBegin = $@"__setting={{
                                            NumofAxis={MotionControlCore.MCC.NumofAxes};
                                            {Channel.MapString}
                                            }};";

            using (CLua cLua = new CLua())
            {
                CLuaDLL.DoString(cLua.LuaState, LuaBegin);
                // Pushes __setting onto the Lua stack so that Engine.Initialize can read it. Both
                // the failure path and the success path pop it again, which keeps the stack
                // balanced before the CLua is disposed.
                CLuaDLL.GetGlobal(cLua.LuaState, "__setting");
                if (!Engine.Initialize(cLua))
                {
                    CLuaDLL.Pop(cLua.LuaState, 1);
                    return false;
                }

                CLuaDLL.Pop(cLua.LuaState, 1);
            }
            // Stored parameters are loaded only after the engine has accepted its settings; if
            // Engine.Initialize fails, the method returns false and nothing is loaded.
            Load = true;
            isInitialized = true;
            Trace.WriteLine("Jiggle Initialization End;");
            return true;
        }

        private void OnChannelStateChanged(object sender, ChannelStateChangedEventArgs e)
        {
            // Returning to Idle zeroes every axis's TotalDistance, so each total only counts the N
            // and P steps made since the channel last left Idle.
            if (e.NewValue == ChannelState.Idle)
            {
                for (int i = 0; i < innerJiggles.Length; i++)
                {
                    innerJiggles[i].TotalDistance = 0;
                }
            }
        }

        private InnerJiggles[] innerJiggles;

        public InnerJiggles this[int index]
        {
            get
            {
                // Checks against the channel's current axis count and not against the array
                // length; the two match as long as the axis count has not changed since
                // Initialization.
                if (index < 0 || index >= Channel.Axes.Length)
                {
                    throw new ArgumentOutOfRangeException("Jiggle Index OutOfRange!");
                }
                return innerJiggles[index];
            }
        }

        #region 基类方法
        public override bool Abort
        {
            set
            {
                // Setting false is ignored; only true forwards an abort to the engine.
                if (value)
                {
                    Engine.Abort();
                }
            }
        }

        public override bool Stop
        {
            set
            {
                if (value)
                {
                    Engine.Stop();
                }
            }
        }

        /// <summary>
        /// Holds the last override value the engine accepted, starting at 100. When SetFrp rejects
        /// a value, the getter keeps reporting the previous one.
        /// </summary>
        private double frp = 100;
        public override double Frp
        {
            get
            {
                return frp;
            }
            set
            {
                if (Engine.SetFrp(value))
                {
                    frp = value;
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            Trace.WriteLine("Jiggle Dispose Begin;");
            // The disposed flag makes repeated calls skip all cleanup, although the trace lines
            // are still written each time.
            if (!disposed)
            {
                if (disposing)
                {
                    base.Dispose(true);
                    // Unhooks both handlers before disposing the engine, so that no event reaches
                    // this object afterwards. The engine is then set to null to mark it as
                    // released.
                    if (this.Engine != null)
                    {
                        this.Engine.CodeDispatcher -= this.RaiseCodeRead;
                        this.Engine.StateChanged -= this.OnStateChanged;
                        this.Engine.Dispose();
                        this.Engine = null;
                    }
                    Channel.StateChanged -= OnChannelStateChanged;
                }
                disposed = true;
            }
            Trace.WriteLine("Jiggle Dispose End;");
        }

        protected override bool EngineMap(CLua cLua)
        {
            return Engine.Map(cLua);
        }
        #endregion

        private bool disposed = false;
        #region 持久化

        public virtual bool Load
        {
            set
            {
                // Only true triggers a load; false does nothing.
                if (!value) return;
                SerializationContext context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }

        public virtual bool Save
        {
            set
            {
                if (!value) return;
                SerializationContext context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }

        #endregion
    }

    public class InnerJiggles : ISerializableObject
    {
        public InnerJiggles(Jiggle site, int index, string name)
        {
            this.Site = site;
            this.Index = index;
            this.Name = name;
            // Loads stored parameters right away, so a saved distance replaces the default of 0.5
            // before any N or P call.
            Load = true;
        }

        public Jiggle Site { get; private set; }

        public int Index { get; private set; }

        public string Name { get; private set; }
        /// <summary>
        /// Running sum for this axis: each accepted P adds distance and each accepted N subtracts
        /// it. For example, P, P, N with distance 0.5 gives 0.5.
        /// </summary>
        public double TotalDistance { get; set; } = 0;

        private double distance = 0.5;
        public double Distance
        {
            get => this.distance;
            set => this.distance = value;
        }

        /// <summary>
        /// Serializes N and P requests on the same axis, so that the CanJiggle check, the total
        /// update and the engine call happen as one step.
        /// </summary>
        private readonly object pRunLocker = new object();
        public bool N
        {
            set
            {
                SyncHelper.WorkSync(pRunLocker, () =>
                {
                    // Requests are dropped when the value is false or CanJiggle fails; in that
                    // case TotalDistance is left unchanged.
                    if (!value || !CanJiggle)
                    {
                        return;
                    }
                    // The total is updated before the engine runs, so it counts the request even
                    // if the move itself does not complete.
                    TotalDistance -= distance;
                    // The engine call also runs under the site's waitEvent, which coordinates the
                    // run with other work on the same Jiggle.
                    SyncHelper.WorkSync(Site.waitEvent, () =>
                    {
                        Site.Engine.Run(Index, MotionDirection.Negative);
                    });
                });
            }
        }

        public bool P
        {
            set
            {
                SyncHelper.WorkSync(pRunLocker, () =>
                {
                    if (!value || !CanJiggle)
                    {
                        return;
                    }
                    TotalDistance += distance;
                    SyncHelper.WorkSync(Site.waitEvent, () =>
                    {
                        this.Site.Engine.Run(Index, MotionDirection.Positive);
                    });
                });
            }
        }

        public virtual bool Load
        {
            set
            {
                if (!value) return;
                SerializationContext context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }

        public virtual bool Save
        {
            set
            {
                if (!value) return;
                SerializationContext context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }

        /// <summary>
        /// True only if three things hold together: the engine is Idle, the channel is in Runing or
        /// MachiningIdle, and the channel mode is exactly "Auto". A Runing channel in any other
        /// mode returns false.
        /// </summary>
        public bool CanJiggle
        {
            get
            {
                if (Site.Engine.State == ParseEngineState.Idle)
                {
                    if (Site.Channel.State == ChannelState.Runing || Site.Channel.State == ChannelState.MachiningIdle)
                    {
                        return Site.Channel.Mode == "Auto";
                    }
                }
                return false;
            }
        }
    }
}
