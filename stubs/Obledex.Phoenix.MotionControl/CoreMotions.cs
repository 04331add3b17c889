// Stand-in for more of the Obledex.Phoenix motion-control runtime (not available): the axis table and the core's
// period, spindle axes and their motion mode, monitor options, and the channel's motion tasks (Auto, Jog, Handwheel,
// Increase, the engine task and the handwheel device), whose states are memory and whose events the runtime raises;
// Auto runs the loaded program: start or resume, pause, abort, and the end of the program.
using System;
using System.Collections.Generic;

namespace Obledex.Phoenix.MotionControl.Core
{
    /// <summary>A named module of the runtime.</summary>
    public class ModuleBase
    {
        public ModuleBase(string name)
        {
            Name = name;
        }

        public string Name { get; protected set; }
    }

    /// <summary>The axes of the machine, in index order.</summary>
    public class Axes
    {
        static readonly Axes instance = new Axes();
        readonly List<Axis> items = new List<Axis>();

        public static Axes Instance
        {
            get { return instance; }
        }

        public int Length
        {
            get { lock (items) return items.Count; }
        }

        public Axis this[int index]
        {
            get { lock (items) return items[index]; }
        }

        /// <summary>Puts an axis into the table (the runtime does this when it loads the machine).</summary>
        public void Add(Axis axis)
        {
            lock (items) items.Add(axis);
        }

        public void Clear()
        {
            lock (items) items.Clear();
        }
    }

    /// <summary>The motion-control core: its settings and the axis table.</summary>
    public static class MotionControlCore
    {
        public static MCC MCC
        {
            get { return MCC.Instance; }
        }

        public static Axes Axes
        {
            get { return Axes.Instance; }
        }
    }

    /// <summary>Position or velocity control; both spellings of each are used.</summary>
    public enum MotionMode
    {
        Pos = 0,
        Position = Pos,
        Vel = 1,
        Speed = Vel,
    }

    /// <summary>What a monitor slot records for an axis.</summary>
    public enum MonitorOption : byte
    {
        MON_INVALID = 0,
        MON_POSITION,
        MON_FEEDBACK,
        MON_VELOCITY,
        MON_FOLLOWING_ERROR,
        // The monitor options as the UI's data collection names them (one per slot), and the flags
        // the drill-tap page combines in one slot.
        FEED = MON_FEEDBACK,
        PERR = MON_FOLLOWING_ERROR,
        SEND = 5,
        TRQ = 6,
        Position = 0x10,
        Velocity = 0x20,
        EchoPositionMinimum = 0x40,
    }

    /// <summary>The four monitor slots of an axis (S1 is Slot1).</summary>
    public enum MonitorSlot
    {
        Slot0 = 0,
        Slot1 = 1,
        Slot2 = 2,
        Slot3 = 3,
        S1 = Slot1,
    }

    /// <summary>A spindle axis: switched on and off and run in position or velocity mode.</summary>
    public class SpindleAxis : Axis
    {
        public SpindleAxis(string name, int index) : base(name, index)
        {
        }

        public bool CycleAngles { get; set; }
        public bool IsCheckLimit { get; set; }
        public bool On { get; set; }
        public bool AxisOn { get; set; }
        public int VRef { get; set; }
        public MotionMode MotionMode { get; set; }
    }
}

namespace Obledex.Phoenix.MotionControl.Core.Spindle
{
    /// <summary>A servo spindle: an axis whose motion mode is switched between position and velocity.</summary>
    public class ServoSpindle : Axis
    {
        public ServoSpindle(string name, int index) : base(name, index)
        {
        }

        public MotionMode MotionMode { get; set; }
    }
}

namespace Obledex.Phoenix.MotionControl.Channel.Motions
{
    public enum TaskState
    {
        Idle,
        Running,
        Paused,
        Stopping,
    }

    public class TaskStateChangedArgs : EventArgs
    {
        public TaskStateChangedArgs(TaskState oldValue, TaskState newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public TaskState OldValue { get; private set; }
        public TaskState NewValue { get; private set; }
    }

    /// <summary>A motion task of a channel; State changes raise StateChanged.</summary>
    public class MotionTask
    {
        TaskState state;

        public TaskState State
        {
            get { return state; }
            set
            {
                if (state == value) return;
                var old = state;
                state = value;
                StateChanged?.Invoke(this, new TaskStateChangedArgs(old, value));
            }
        }

        public event EventHandler<TaskStateChangedArgs> StateChanged;
    }

    public class Jog : MotionTask { }

    public class Handwheel : MotionTask { }

    public class Increase : MotionTask { }

    /// <summary>The engine task that runs a channel's programs; the runtime raises its events.</summary>
    public class EngineTask : MotionTask
    {
        public event Action CodeTaskStarting;
        public event Action TaskResuming;
        public event Action<bool> TaskStarting;

        public void RaiseCodeTaskStarting() { CodeTaskStarting?.Invoke(); }
        public void RaiseTaskResuming() { TaskResuming?.Invoke(); }
        public void RaiseTaskStarting(bool isSimulation) { TaskStarting?.Invoke(isSimulation); }
    }

    public class TaskInfo
    {
        public string Code { get; set; }

        /// <summary>The loaded program file and its type (its extension in lower case: "eng", "nc", "dxf" ...).</summary>
        public string FilePath { get; set; }
        public string FileType { get; set; }

        /// <summary>The file format version found by the analysis ("" when it has none).</summary>
        public string FileVersion { get; set; } = "";

        /// <summary>The analysis result: the tools in program order with their line ranges, and the tools' names.</summary>
        public int ToolCount { get; set; }
        public List<TaskToolInfo> ToolsInfo { get; } = new List<TaskToolInfo>();
        public List<ToolName> ToolsName { get; } = new List<ToolName>();
    }

    /// <summary>One tool's block of a program: the tool number and the program lines it runs.</summary>
    public class TaskToolInfo
    {
        public uint ToolNo { get; set; }
        public long BeginLineNo { get; set; }
        public long EndLineNo { get; set; }
    }

    /// <summary>A tool number and the tool's name in a program.</summary>
    public class ToolName
    {
        public uint ToolNo { get; set; }
        public string TName { get; set; }
    }

    /// <summary>A channel's automatic mode: StartCode runs the code in TaskInfo on the engine task.</summary>
    public class Auto
    {
        public Auto()
        {
            TaskInfo = new TaskInfo();
            MainTask = new EngineTask();
        }

        public TaskInfo TaskInfo { get; private set; }

        EngineTask MainTask { get; set; }

        /// <summary>Every code started, in order.</summary>
        public List<string> StartedCodes { get; } = new List<string>();

        public bool StartCode
        {
            set
            {
                if (!value || string.IsNullOrEmpty(TaskInfo.Code)) return;
                StartedCodes.Add(TaskInfo.Code);
                MainTask.RaiseCodeTaskStarting();
            }
        }

        /// <summary>The loaded program file.</summary>
        public string FilePath { get; private set; }

        public string LoadFile
        {
            set
            {
                FilePath = value;
                // the loaded file is the task's; its analysis follows (Analysised)
                TaskInfo.FilePath = value;
                TaskInfo.FileType = System.IO.Path.GetExtension(value ?? "").TrimStart('.').ToLowerInvariant();
                FileLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Unloads the program file.</summary>
        public bool Unload
        {
            set
            {
                if (!value || FilePath == null) return;
                FilePath = null;
                TaskInfo.FilePath = null;
                FileUnloaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler FileLoaded;
        public event EventHandler FileUnloaded;
        /// <summary>The parse engine finished analysing the loaded file (TaskInfo holds the result).</summary>
        public event EventHandler Analysised;
        /// <summary>A run has started (true for a simulation).</summary>
        public event Action<bool> TaskStarted;

        /// <summary>The parse engine reports the analysis of the loaded file: TaskInfo's tools are set, Analysised is raised.</summary>
        public void RaiseAnalysised()
        {
            Analysised?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Runs are simulations (nothing moves) while set.</summary>
        public bool IsSimulation { get; set; }

        /// <summary>True when the last run reached the end of its program, false when it was aborted.</summary>
        public bool IsStoppedNormal { get; private set; }

        public event Action<bool> TaskStarting;
        public event Action TaskResuming;
        public event Action<bool> TaskEnded;

        /// <summary>Starts the loaded program (raising TaskStarting), or resumes a paused run (TaskResuming).</summary>
        public bool StartOrContinue
        {
            set
            {
                if (!value) return;
                if (MainTask.State == TaskState.Paused)
                {
                    MainTask.State = TaskState.Running;
                    TaskResuming?.Invoke();
                    MainTask.RaiseTaskResuming();
                    return;
                }
                if (MainTask.State != TaskState.Idle || string.IsNullOrEmpty(FilePath)) return;
                IsStoppedNormal = false;
                TaskStarting?.Invoke(IsSimulation);
                MainTask.RaiseTaskStarting(IsSimulation);
                MainTask.State = TaskState.Running;
                TaskStarted?.Invoke(IsSimulation);
            }
        }

        public bool Pause
        {
            set
            {
                if (value && MainTask.State == TaskState.Running)
                    MainTask.State = TaskState.Paused;
            }
        }

        /// <summary>Stops the run before the end of its program.</summary>
        public bool Abort
        {
            set
            {
                if (value) End(false);
            }
        }

        /// <summary>The engine reached the end of the program: the run ends normally.</summary>
        public void ProgramEnd()
        {
            End(true);
        }

        void End(bool normal)
        {
            if (MainTask.State == TaskState.Idle) return;
            IsStoppedNormal = normal;
            MainTask.State = TaskState.Idle;
            TaskEnded?.Invoke(IsSimulation);
        }
    }

    /// <summary>
    /// A handwheel device of the runtime: AxisNo and Ratio are the axis and ratio selected on the handwheel;
    /// a device that has output registers for them names their addresses by overriding AxisNoAddress and RatioAddress.
    /// </summary>
    public class HandwheelDevice
    {
        public HandwheelDevice(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public virtual long AxisNoAddress { get { return 0; } }

        public virtual long RatioAddress { get { return 0; } }

        public int AxisNo { get; set; }

        public int Ratio { get; set; }
    }
}
