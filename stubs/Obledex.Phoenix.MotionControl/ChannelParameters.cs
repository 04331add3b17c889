// Stand-in for the speed settings of a channel in the motion-control runtime (not available): #Pmts["VelocityPlanning_ChN"]
// and #Pmts["Axis_ChN"], which the core makes with the channel, kept in Pmts/<name>.pmtx. NcTune's QEC learning pad reads
// them as the limits of its circles.
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.MotionControl.Channel
{
    /// <summary>The channel's speed planning: its reference top speed and its top G-code speed.</summary>
    public class VelocityPlanningParameters : SerializableObjectBase
    {
        public VelocityPlanningParameters(string name)
            : base(name)
        {
        }

        [Param]
        public double RefMaxSpeed { get; set; }

        [Param]
        public double GxxSpeed { get; set; }
    }

    /// <summary>The settings of the channel's axes: each one's top G-code speed, by the axis's place in the channel.</summary>
    public class AxisParameters : SerializableObjectBase
    {
        public AxisParameters(string name, int axisCount)
            : base(name)
        {
            AxisMaxGxxSpeed = new double[axisCount];
        }

        [Param]
        public double[] AxisMaxGxxSpeed { get; set; }
    }
}
