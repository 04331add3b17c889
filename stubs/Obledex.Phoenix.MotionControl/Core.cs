// Stand-in for Obledex.Phoenix.MotionControl.Core (motion-control runtime, not available): axes, the work
// coordinate system of a channel, and MCC (the motion-control core's settings).
using System;
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.MotionControl.Axis
{
    public enum AxisType
    {
        Intp,
        Rotary,
        /// <summary>The rotary axis under the name the UI code uses.</summary>
        Rotate = Rotary,
        /// <summary>A spindle that is also positioned by angle.</summary>
        AngleSpindle,
        Spindle,
        Follow
    }
}

namespace Obledex.Phoenix.MotionControl.Core
{
    public class Axis : ModuleBase
    {
        public Axis(string name, int index) : base(name)
        {
            Index = index;
            MaxVelocity = 500;
            Type = MotionControl.Axis.AxisType.Intp;
        }

        /// <summary>The axis's module name (the same name as ModuleBase.Name).</summary>
        public new string Name { get { return base.Name; } set { base.Name = value; } }

        /// <summary>The physical axis number.</summary>
        public int Index { get; set; }

        /// <summary>mm/s.</summary>
        public double MaxVelocity { get; set; }
        public MotionControl.Axis.AxisType Type { get; set; }

        /// <summary>Servo enable of the axis (061 switches it off and on around encoder reset / speed compensation).</summary>
        public bool AxisOn { get; set; }

        // Servo and encoder settings, feedback and limits of the axis (values held in memory).
        public int ControlIndex { get; set; }
        public int TargetIndex { get; set; }
        public int CommMode { get; set; }
        public int EncoderPPR { get; set; }
        public int CommandPPR { get; set; }
        public int EncodeDigit { get; set; }
        public int GearRatioNum { get; set; } = 1;
        public int GearRatioDen { get; set; } = 1;
        public long FeedBackPulse { get; set; }
        public long BaseFeedbackPulse { get; set; }
        public double FeedBackPerPulse { get; set; } = 0.001;
        public double HomePosition { get; set; }
        public double ThreadPitch { get; set; }
        public double Position { get; set; }
        public double UpperLimit { get; set; }
        public double LowerLimit { get; set; }
        public double ActiveUpperLimit { get; set; }
        public double ActiveLowerLimit { get; set; }
        public Direction EncoderDirection { get; set; } = Direction.Positive;
        public Direction AxisDirection { get; set; } = Direction.Positive;
        public bool CanCorrectPos { get; set; } = true;
        /// <summary>The axis is in use on this machine.</summary>
        public bool Activated { get; set; } = true;
        /// <summary>The commanded (nominal) position, the simulated position and the feedback position.</summary>
        public double NominalPosition { get; set; }
        public double SimuPosition { get; set; }
        public double Feedback { get; set; }
        public bool EnableFeedBack { get; set; }
        public bool IsReferenced { get; private set; }

        /// <summary>Moves the feedback base by the given pulses (a position adjustment).</summary>
        public void DoAdjust(long pulses)
        {
            BaseFeedbackPulse += pulses;
            IsReferenced = false;
        }

        /// <summary>Takes the adjusted feedback base as the axis reference; refused when the axis can't correct its position.</summary>
        public bool DoSetReference()
        {
            if (!CanCorrectPos) return false;
            IsReferenced = true;
            return true;
        }
    }

    public enum Direction
    {
        Positive = 1,
        Negative = -1,
    }

    public class WorkCoor
    {
        public WorkCoor(int axesCount)
        {
            Current = new CoorValue(axesCount);
            Current.Owner = this;
            PublicOffsetEx = new ArrayData<double>(axesCount);
            foreach (var name in new[] { "G54", "G55", "G56", "G57", "G58", "G59" })
                Coors[name] = new Coor(axesCount);
        }

        /// <summary>The work offsets by name (G54..G59), the offset common to all of them and the active one's name.</summary>
        public System.Collections.Generic.Dictionary<string, Coor> Coors { get; } = new System.Collections.Generic.Dictionary<string, Coor>();
        public ArrayData<double> PublicOffsetEx { get; private set; }
        public string CurrentCoorName { get; set; } = "G54";

        /// <summary>Counts the saves asked for (the runtime writes the offsets to its settings then).</summary>
        public int SaveCount { get; private set; }
        public bool Save { set { if (value) SaveCount++; } }

        public class Coor
        {
            public Coor(int axesCount)
            {
                OffsetEx = new ArrayData<double>(axesCount);
            }

            public ArrayData<double> OffsetEx { get; private set; }
        }

        /// <summary>The current position.</summary>
        public CoorValue Current { get; private set; }

        public class CoorValue
        {
            public CoorValue(int axesCount)
            {
                WorkCoor = new ArrayData<double>(axesCount);
            }

            internal WorkCoor Owner;

            /// <summary>A machine coordinate of axis i in the active work coordinate system (less the active and the common offset).</summary>
            public double MachCoorToWorkCoor(double machCoor, int i)
            {
                WorkCoor.Coor coor;
                double offset = Owner.Coors.TryGetValue(Owner.CurrentCoorName, out coor) ? coor.OffsetEx[i] : 0;
                return machCoor - offset - Owner.PublicOffsetEx[i];
            }

            /// <summary>Work coordinates per channel axis.</summary>
            public ArrayData<double> WorkCoor { get; private set; }
        }
    }

    public enum MccType
    {
        Simumlaion = 0,
        Physical = 1
    }

    public class MCC
    {
        static readonly MCC instance = new MCC();

        /// <summary>The native controller handle (a block of unmanaged memory here), read by extensions by reflection.</summary>
        private IntPtr handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(64);

        public static MCC Instance
        {
            get { return instance; }
        }

        public MccType ControllerType { get; set; } = MccType.Physical;

        /// <summary>The number of axes of the core (the axis table's length).</summary>
        public int NumofAxes
        {
            get { return Axes.Instance.Length; }
        }

        /// <summary>The control cycle in seconds.</summary>
        public double T { get; set; } = 0.001;

        double estopTime = 0.1;

        /// <summary>The emergency-stop deceleration time in seconds; a change raises EstopTimeChanged.</summary>
        public double EstopTime
        {
            get { return estopTime; }
            set
            {
                if (estopTime == value) return;
                estopTime = value;
                EstopTimeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EstopTimeChanged;

        /// <summary>The vertical (straightness) compensation tables of the axes.</summary>
        public CompensatorVerticalData CompensatorVerticalData { get; } = new CompensatorVerticalData();

        /// <summary>The drill-tap timing compensation of each spindle: feed axis and feed per spindle degree, while on.</summary>
        public System.Collections.Generic.Dictionary<int, Tuple<int, double>> DrillTaps { get; } = new System.Collections.Generic.Dictionary<int, Tuple<int, double>>();

        /// <summary>Switches the drill-tap compensation of a spindle and its feed axis on (with the feed per spindle degree) or off.</summary>
        public void SetDrillTap(int spindleIndex, int feedIndex, double feedPerDegree, bool on)
        {
            lock (DrillTaps)
            {
                if (on)
                    DrillTaps[spindleIndex] = Tuple.Create(feedIndex, feedPerDegree);
                else
                    DrillTaps.Remove(spindleIndex);
            }
        }
    }

    /// <summary>The vertical compensation tables; an axis whose position was adjusted needs its table re-based.</summary>
    public class CompensatorVerticalData
    {
        /// <summary>The axes told of an adjustment, in order.</summary>
        public System.Collections.Generic.List<int> AdjustedAxes { get; } = new System.Collections.Generic.List<int>();

        public void OnAdjusted(System.Collections.Generic.List<int> axes)
        {
            lock (AdjustedAxes)
                AdjustedAxes.AddRange(axes);
        }
    }
}
