using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Obledex.Phoenix.Framework;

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

        /// <summary>
        /// The follow-tap function of one controller: Set hands the parameter to the controller's DrillTap app
        /// (the controller of the device manager whose CtrlNo is ControlIndex); Get reads the one last set.
        /// </summary>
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

            public unsafe bool Set(FollowTapParam followTapParam)
            {
                lock (locker)
                {
                    param = followTapParam;
                    var app = FindApp();
                    if (app == null)
                        return false;
                    var bytes = new byte[sizeof(FollowTapParam)];
                    fixed (byte* p = bytes)
                        *(FollowTapParam*)p = followTapParam;
                    return app.Set(bytes);
                }
            }

            Obledex.MotionControl.DrillTap FindApp()
            {
                var manager = Phoenix.GetObject("Phoenix.G.DeviceManager") as Obledex.Phoenix.DeviceManager.DeviceManager;
                if (manager == null)
                    return null;
                var ctrl = manager.AxesCtrls.FirstOrDefault(c => c.CtrlNo == ControlIndex);
                return ctrl == null ? null : ctrl.GetApp("DrillTap") as Obledex.MotionControl.DrillTap;
            }

            public FollowTapParam Get()
            {
                lock (locker)
                    return param;
            }
        }
    }
}
