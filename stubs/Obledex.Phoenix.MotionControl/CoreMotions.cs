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
        /// <summary>Moved by the channel's motion task (interpolated like an axis).</summary>
        MotionTask = 2,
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

        /// <summary>Result of the last positioning as the drive reports it (0: none yet).</summary>
        public int PosingResult { get; set; }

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

        /// <summary>The recently loaded files, newest first.</summary>
        public List<LoadedFileRecord> LoadedFileRecordList { get; } = new List<LoadedFileRecord>();

        /// <summary>The run statistics (sized for 16 channel axes).</summary>
        public Statistics Statistics { get; } = new Statistics(16);

        /// <summary>The state of the main task.</summary>
        public TaskState State { get { return MainTask.State; } }

        /// <summary>Lines of the loaded program, and whether the engine has pre-analysed it.</summary>
        public uint TotalLineCount { get; set; }
        public bool HasPreAnalysis { get; set; }

        /// <summary>The simulation speed threshold (segments per step).</summary>
        public int Threshold { get; set; }

        /// <summary>The raw program run begins and ends (after start-up and before the end codes).</summary>
        public event EventHandler RawBegin;
        public event EventHandler RawEnd;
        public void RaiseRawBegin() { RawBegin?.Invoke(this, EventArgs.Empty); }
        public void RaiseRawEnd() { RawEnd?.Invoke(this, EventArgs.Empty); }

        /// <summary>A run ended, with how it ran.</summary>
        public event Action<AutoType> TaskEndedEx;

        /// <summary>The engine hands a command of the program to the UI (see NcCmdDispatchEventArgs).</summary>
        public event EventHandler<NcCmdDispatchEventArgs> NcCmdDispatch;
        public void RaiseNcCmdDispatch(NcCmdDispatchEventArgs e) { NcCmdDispatch?.Invoke(this, e); }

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
            TaskEndedEx?.Invoke(IsSimulation ? AutoType.Simulation : AutoType.Normal);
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

namespace Obledex.Phoenix.MotionControl.Core.Spindle
{
    /// <summary>
    /// A servo spindle of the runtime with its switch, port and positioning settings (values are memory). Each
    /// signal has its port mapping: the flag and its mapping hold the same value. Save/Load write and read the
    /// [Param] settings to and from the spindle's settings file.
    /// </summary>
#pragma warning disable 618
    public class GenericServoSpindle : ServoSpindle, Obledex.Phoenix.Framework.ISerializableObject
#pragma warning restore 618
    {
        public GenericServoSpindle(string name, int index) : base(name, index)
        {
        }

        string Obledex.Phoenix.Framework.ISerializableObject.Name { get { return Name; } }

        public bool Load
        {
            set
            {
                if (!value) return;
                Obledex.Phoenix.Framework.SerializationContext.GetContext(this).Deserialize(Obledex.Phoenix.Framework.PresistenceService.Load(this));
            }
        }

        public bool Save
        {
            set
            {
                if (!value) return;
                Obledex.Phoenix.Framework.PresistenceService.Save(this, Obledex.Phoenix.Framework.SerializationContext.GetContext(this).Serialize());
            }
        }

        // Outputs: each flag drives its output mapping.
        public Obledex.Phoenix.Framework.OutPortMapping<bool> On_PortMapping { get; } = new Obledex.Phoenix.Framework.OutPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.OutPortMapping<bool> CoolOn_PortMapping { get; } = new Obledex.Phoenix.Framework.OutPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.OutPortMapping<bool> UnclampOn_PortMapping { get; } = new Obledex.Phoenix.Framework.OutPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.OutPortMapping<bool> P_PortMapping { get; } = new Obledex.Phoenix.Framework.OutPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.OutPortMapping<bool> N_PortMapping { get; } = new Obledex.Phoenix.Framework.OutPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.OutPortMapping<double> AVC_PortMapping { get; } = new Obledex.Phoenix.Framework.OutPortMapping<double>(0);
        // Inputs: each flag reads its input mapping.
        public Obledex.Phoenix.Framework.InPortMapping<bool> ClampDetectOn_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> UnclampDetectOn_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> AccurateOn_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> AlarmOn_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> PosModeOn_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> PosingOn_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> PosingReadyOn_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> OnReady_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);
        public Obledex.Phoenix.Framework.InPortMapping<bool> OffReady_PortMapping { get; } = new Obledex.Phoenix.Framework.InPortMapping<bool>(false);

        /// <summary>Clockwise run: the spindle's on output follows it; CW and CCW exclude each other.</summary>
        public bool CWOn { get { return On_PortMapping.GetValue() && !ccw; } set { if (value) ccw = false; On_PortMapping.SetValue(value); } }
        bool ccw;
        public bool CCWOn { get { return ccw && On_PortMapping.GetValue(); } set { ccw = value; On_PortMapping.SetValue(value); } }
        /// <summary>Stops (and aborts) the spindle: both directions off, speed 0.</summary>
        public bool Stop { set { if (value) { CWOn = false; CCWOn = false; Velocity = 0; } } }
        public bool Abort { set { Stop = value; } }

        public bool CoolOn { get { return CoolOn_PortMapping.GetValue(); } set { CoolOn_PortMapping.SetValue(value); } }
        public bool UnclampOn { get { return UnclampOn_PortMapping.GetValue(); } set { UnclampOn_PortMapping.SetValue(value); } }
        public bool P { get { return P_PortMapping.GetValue(); } set { P_PortMapping.SetValue(value); } }
        public bool N { get { return N_PortMapping.GetValue(); } set { N_PortMapping.SetValue(value); } }
        public double AVC { get { return AVC_PortMapping.GetValue(); } set { AVC_PortMapping.SetValue(value); } }
        public bool ClampDetectOn { get { return ClampDetectOn_PortMapping.GetValue(); } set { ClampDetectOn_PortMapping.SetValue(value); } }
        public bool UnclampDetectOn { get { return UnclampDetectOn_PortMapping.GetValue(); } set { UnclampDetectOn_PortMapping.SetValue(value); } }
        public bool AccurateOn { get { return AccurateOn_PortMapping.GetValue(); } set { AccurateOn_PortMapping.SetValue(value); } }
        public bool AlarmOn { get { return AlarmOn_PortMapping.GetValue(); } set { AlarmOn_PortMapping.SetValue(value); } }
        public bool PosModeOn { get { return PosModeOn_PortMapping.GetValue(); } set { PosModeOn_PortMapping.SetValue(value); } }
        public bool PosingOn { get { return PosingOn_PortMapping.GetValue(); } set { PosingOn_PortMapping.SetValue(value); } }
        public bool PosingReadyOn { get { return PosingReadyOn_PortMapping.GetValue(); } set { PosingReadyOn_PortMapping.SetValue(value); } }
        public bool OnReady { get { return OnReady_PortMapping.GetValue(); } set { OnReady_PortMapping.SetValue(value); } }
        public bool OffReady { get { return OffReady_PortMapping.GetValue(); } set { OffReady_PortMapping.SetValue(value); } }

        /// <summary>Spindle rate (override, percent), auxiliary rate and the speed feedback (r/min) as the drive reports it.</summary>
        public int SR { get; set; } = 100;
        public int SA { get; set; } = 100;
        public int FeedbackRev { get; set; }
        /// <summary>Speed-reached and zero-speed flags as the drive reports them.</summary>
        public bool SpeedReached { get; set; }
        public bool ZeroSpeedReached { get; set; }

        /// <summary>Speed now and feedback position as the drive reports them.</summary>
        public double Velocity { get; set; }
        public double Feedback { get; set; }
        public bool IsHomed { get; set; }
        public bool IsCenter { get; set; }
        public int LastS { get; set; }

        /// <summary>The commanded speed, capped at SMax; LastS keeps the one before.</summary>
        public int S { get { return s; } set { LastS = s; s = SMax > 0 ? System.Math.Min(value, SMax) : value; } }
        int s;

        [Obledex.Phoenix.Framework.Param] public int SMax { get; set; } = 24000;
        [Obledex.Phoenix.Framework.Param] public int CenterS { get; set; }
        [Obledex.Phoenix.Framework.Param] public double CoolDelay { get; set; }
        [Obledex.Phoenix.Framework.Param] public double Delay { get; set; }
        [Obledex.Phoenix.Framework.Param] public int VelocityMode { get; set; } = 1;
        [Obledex.Phoenix.Framework.Param] public double MaxAcc { get; set; }
        [Obledex.Phoenix.Framework.Param] public int SMaxReachThreshhold { get; set; }
        [Obledex.Phoenix.Framework.Param] public int ZeroReachThreshhold { get; set; }
        [Obledex.Phoenix.Framework.Param] public int SpeedReachGetMethod { get; set; }
        [Obledex.Phoenix.Framework.Param] public int EnableDelayTime { get; set; }
        [Obledex.Phoenix.Framework.Param] public double GainAdjust { get; set; } = 1;
        [Obledex.Phoenix.Framework.Param] public double BiasVoltage { get; set; }
        [Obledex.Phoenix.Framework.Param] public bool IsSpindexValid { get; set; }
        [Obledex.Phoenix.Framework.Param] public int MaxDriverRPM { get; set; } = 24000;
        [Obledex.Phoenix.Framework.Param] public int PosingVelocity { get; set; }
        [Obledex.Phoenix.Framework.Param] public int SUnit { get; set; }
        [Obledex.Phoenix.Framework.Param] public int PosingAngle { get; set; }
        [Obledex.Phoenix.Framework.Param] public int PosingAcc { get; set; }
        [Obledex.Phoenix.Framework.Param] public int PosingDec { get; set; }
        [Obledex.Phoenix.Framework.Param] public int PosingAccTime { get; set; }
        [Obledex.Phoenix.Framework.Param] public int PosingDecTime { get; set; }
        [Obledex.Phoenix.Framework.Param] public int ZeroPosPosingType { get; set; }
        [Obledex.Phoenix.Framework.Param] public int PosingToZeroPosSpeed { get; set; }

        /// <summary>The drive's pulse count at the positioning base; SetPosingBasePosition takes it from a position in degrees.</summary>
        public long PosingBasePulse { get; set; }
        public double SetPosingBasePosition { set { PosingBasePulse = (long)System.Math.Round(value / FeedBackPerPulse); } }
    }
}

namespace Obledex.Phoenix.MotionControl.Channel
{
    /// <summary>A channel's handwheel gear: the feed rates of G00 and other moves while the gear is entered.</summary>
    public class HandwheelGear
    {
        public bool IsEntered { get; set; }
        public double HWGearG00Frp { get; set; } = 1;
        public double HWGearGXXFrp { get; set; } = 1;
    }
}

namespace Obledex.Phoenix.MotionControl.Channel.Motions
{
    /// <summary>How an automatic task ran (the kind reported when it ends).</summary>
    public enum AutoType
    {
        Normal,
        Simulation,
        Test,
    }

    /// <summary>A command of the running program that the engine hands on: its name (such as "F") and its value.</summary>
    public class NcCmdDispatchEventArgs : EventArgs
    {
        public NcCmdDispatchEventArgs(string cmd, double value)
        {
            Cmd = cmd;
            Value = value;
        }

        public string Cmd { get; private set; }
        public double Value { get; private set; }
    }

    /// <summary>An entry of the recently loaded files: path, size text (KB) and load time text.</summary>
    public class LoadedFileRecord
    {
        public string Path { get; set; }
        public string FileLength { get; set; }
        public string LoadTime { get; set; }
    }

    /// <summary>The simulation track of a channel; Stop ends the drawing.</summary>
    public class Track
    {
        public bool IsTracking { get; set; }

        public bool Stop { set { if (value) IsTracking = false; } }
    }

    /// <summary>
    /// The run statistics of a channel's Auto task (per channel axis): extremes of all moves and of cutting
    /// moves with their ranges, the machine line reached, the percent, elapsed time, modal state texts, the end
    /// point of the current move and the simulation's machine-coordinate offset. The runtime reports positions
    /// through Record; each changed extreme raises its event.
    /// </summary>
    public class Statistics
    {
        public Statistics(int axesCount)
        {
            MotionMax = new double[axesCount];
            MotionMin = new double[axesCount];
            MotionScope = new double[axesCount];
            CuttingMax = new double[axesCount];
            CuttingMin = new double[axesCount];
            CuttingScope = new double[axesCount];
            TerminalPoint = new double[axesCount];
            SimulationMachineCoorOffset = new double[axesCount];
            StateInfo = new string[16];
            Reset();
        }

        public double[] MotionMax { get; }
        public double[] MotionMin { get; }
        public double[] MotionScope { get; }
        public double[] CuttingMax { get; }
        public double[] CuttingMin { get; }
        public double[] CuttingScope { get; }
        public double[] TerminalPoint { get; }
        public double[] SimulationMachineCoorOffset { get; }
        public string[] StateInfo { get; }
        public uint MachineLineNo { get; set; }
        public int Percent { get; set; }
        public TimeSpan ElapsedTime { get; set; }

        public event EventHandler MotionMaxChanged;
        public event EventHandler MotionMinChanged;
        public event EventHandler CuttingMaxChanged;
        public event EventHandler CuttingMinChanged;

        /// <summary>Clears the extremes (a new run).</summary>
        public void Reset()
        {
            for (int i = 0; i < MotionMax.Length; i++)
            {
                MotionMax[i] = CuttingMax[i] = double.MinValue;
                MotionMin[i] = CuttingMin[i] = double.MaxValue;
                MotionScope[i] = CuttingScope[i] = 0;
            }
        }

        /// <summary>The runtime reports a machine position reached on a move (cutting or not).</summary>
        public void Record(double[] position, bool cutting)
        {
            bool max = false, min = false, cmax = false, cmin = false;
            for (int i = 0; i < position.Length && i < MotionMax.Length; i++)
            {
                if (position[i] > MotionMax[i]) { MotionMax[i] = position[i]; max = true; }
                if (position[i] < MotionMin[i]) { MotionMin[i] = position[i]; min = true; }
                MotionScope[i] = MotionMax[i] - MotionMin[i];
                if (!cutting) continue;
                if (position[i] > CuttingMax[i]) { CuttingMax[i] = position[i]; cmax = true; }
                if (position[i] < CuttingMin[i]) { CuttingMin[i] = position[i]; cmin = true; }
                CuttingScope[i] = CuttingMax[i] - CuttingMin[i];
            }
            if (max) MotionMaxChanged?.Invoke(this, EventArgs.Empty);
            if (min) MotionMinChanged?.Invoke(this, EventArgs.Empty);
            if (cmax) CuttingMaxChanged?.Invoke(this, EventArgs.Empty);
            if (cmin) CuttingMinChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The cutting coordinates of a channel while RTCP is on (per channel axis).</summary>
    public class CutCoor
    {
        public CutCoor(int axesCount)
        {
            WorkCoor = new double[axesCount];
        }

        public bool Enable { get; set; }
        public bool RtcpOn { get; set; }
        public double[] WorkCoor { get; }
    }
}

namespace Obledex.Phoenix.MotionControl.ParseEngine
{
    /// <summary>An axis limit passed by the estimate: the axis, the program line and sub-line, and the type (1: upper, else lower).</summary>
    public class OverLimitEventArgs : EventArgs
    {
        public int OverLimitAxisIndex { get; set; }
        public long OverLimitLineNo { get; set; }
        public long OverLimitSubNo { get; set; }
        public int OverLimitType { get; set; }
    }

    /// <summary>The engine that runs a program ahead to estimate it; it reports limits passed on the way.</summary>
    public class EstimateEngine
    {
        public enum EstimateState
        {
            Idle,
            Running,
        }

        public enum EstimatedEndReason
        {
            Finished,
            Stopped,
            Error,
        }

        public event EventHandler<OverLimitEventArgs> OverLimit;

        /// <summary>The engine passed an axis limit while estimating.</summary>
        public void RaiseOverLimit(OverLimitEventArgs e)
        {
            OverLimit?.Invoke(this, e);
        }
    }

    /// <summary>
    /// The process-time estimate of a program file: Start begins it (EstimateBegin), the engine's end (Finish)
    /// or Stop ends it (EstimateEnd with the reason); ProcessTime is the estimated time in seconds.
    /// </summary>
    public class Estimate
    {
        public EstimateEngine Engine { get; } = new EstimateEngine();
        public string FilePath { get; set; }
        public double ProcessTime { get; private set; }
        public EstimateEngine.EstimateState Status { get; private set; }

        public event EventHandler EstimateBegin;
        public event Action<EstimateEngine.EstimatedEndReason> EstimateEnd;

        public bool Start
        {
            set
            {
                if (!value || Status == EstimateEngine.EstimateState.Running) return;
                ProcessTime = 0;
                Status = EstimateEngine.EstimateState.Running;
                EstimateBegin?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Stop
        {
            set
            {
                if (value && Status == EstimateEngine.EstimateState.Running)
                    End(EstimateEngine.EstimatedEndReason.Stopped, ProcessTime);
            }
        }

        /// <summary>The engine reached the end of the program: the estimate is the given time.</summary>
        public void Finish(double processTime)
        {
            if (Status == EstimateEngine.EstimateState.Running)
                End(EstimateEngine.EstimatedEndReason.Finished, processTime);
        }

        void End(EstimateEngine.EstimatedEndReason reason, double processTime)
        {
            ProcessTime = processTime;
            Status = EstimateEngine.EstimateState.Idle;
            EstimateEnd?.Invoke(reason);
        }
    }
}
