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
        Spindle,
        Follow
    }
}

namespace Obledex.Phoenix.MotionControl.Core
{
    public class Axis
    {
        public Axis(string name, int index)
        {
            Name = name;
            Index = index;
            MaxVelocity = 500;
            Type = MotionControl.Axis.AxisType.Intp;
        }

        public string Name { get; set; }

        /// <summary>The physical axis number.</summary>
        public int Index { get; set; }

        /// <summary>mm/s.</summary>
        public double MaxVelocity { get; set; }
        public MotionControl.Axis.AxisType Type { get; set; }
    }

    public class WorkCoor
    {
        public WorkCoor(int axesCount)
        {
            Current = new CoorValue(axesCount);
        }

        /// <summary>The current position.</summary>
        public CoorValue Current { get; private set; }

        public class CoorValue
        {
            public CoorValue(int axesCount)
            {
                WorkCoor = new ArrayData<double>(axesCount);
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

        public static MCC Instance
        {
            get { return instance; }
        }

        public MccType ControllerType { get; set; } = MccType.Physical;

        /// <summary>The control cycle in seconds.</summary>
        public double T { get; set; } = 0.001;
    }
}
