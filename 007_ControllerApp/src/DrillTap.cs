using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ControllerApp
{
    /// <summary>
    /// 追随攻牙参数: what the drive of the feed axis is told for follow tapping (OnOffSign 1 on, 0 off).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FollowTapParam
    {
        public byte OnOffSign;
        public byte Sign;
        public byte Index;
        public int FollowRatioNum;
        public int FollowRatioDen;
        public int StopMaxSpeed;
        public int CompRatioNum;
        public int CompRatioDen;
        public int MaxStopCompansationDiffer;
    }

    /// <summary>
    /// 攻牙应用: the follow-tap function of each controller, by its controller number (the axes' ControlIndex).
    /// </summary>
    public class DrillTap
    {
        static readonly DrillTap instance = new DrillTap();
        readonly Dictionary<int, FollowTap> controllers = new Dictionary<int, FollowTap>();

        public static DrillTap Instance
        {
            get { return instance; }
        }

        public FollowTap this[int controlIndex]
        {
            get
            {
                lock (controllers)
                {
                    FollowTap c;
                    if (!controllers.TryGetValue(controlIndex, out c))
                        controllers[controlIndex] = c = new FollowTap(controlIndex);
                    return c;
                }
            }
        }

        /// <summary>The follow-tap function of one controller: Set hands the drive a parameter; Get reads the one it holds.</summary>
        public class FollowTap
        {
            readonly object locker = new object();
            FollowTapParam param;

            public FollowTap(int controlIndex)
            {
                ControlIndex = controlIndex;
                param.FollowRatioNum = 1;
                param.FollowRatioDen = 1;
            }

            public int ControlIndex { get; private set; }

            public bool Set(FollowTapParam followTapParam)
            {
                lock (locker)
                {
                    param = followTapParam;
                    return true;
                }
            }

            public FollowTapParam Get()
            {
                lock (locker)
                    return param;
            }
        }
    }
}
