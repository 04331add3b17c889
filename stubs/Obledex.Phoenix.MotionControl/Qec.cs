// Stand-in for the quadrant error compensation (QEC) settings of a channel in the motion-control runtime (not
// available): the channel's switch #ChN.QEC.IsQecOn and its parameters #Pmts["QEC_ChN"], one object (the core makes it
// with the channel), kept in Pmts/QEC_ChN.pmtx. The QEC pads of NcTune read and write them.
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.MotionControl.Channel
{
    public class QecParameters : SerializableObjectBase
    {
        public QecParameters(string name)
            : base(name)
        {
        }

        /// <summary>Compensation on (every mode but 0).</summary>
        [Param]
        public bool IsQecOn { get; set; }

        /// <summary>0 none, 1 learnt (QEC_V3), 2 torque feed-forward with friction model, 3 advanced (M, N).</summary>
        [Param]
        public int QecMode { get; set; }

        /// <summary>The physical axes compensated: horizontal, vertical.</summary>
        [Param]
        public int[] CompPhyAxisIndex { get; set; } = { 0, 1 };

        /// <summary>Per direction (horizontal +, horizontal -, vertical +, vertical -).</summary>
        [Param]
        public TorqueFeedFwdParam[] TorqueFeedFwd { get; set; } = { new TorqueFeedFwdParam(), new TorqueFeedFwdParam(), new TorqueFeedFwdParam(), new TorqueFeedFwdParam() };
    }

    /// <summary>The friction (Fs, Fc, Vs), feed-forward (S) and advanced model (r = M·acc^N) terms of one direction.</summary>
    public class TorqueFeedFwdParam
    {
        [Param]
        public double Fs { get; set; }
        [Param]
        public double Fc { get; set; }
        [Param]
        public double Vs { get; set; }
        [Param]
        public double S { get; set; }
        [Param]
        public double M { get; set; }
        [Param]
        public double N { get; set; }
    }
}
