// Stand-in for Obledex.Phoenix.MotionControl.Core.ICmdAdjustEx (motion-control runtime, not available): an
// extension that hands the controller a native routine which adjusts the axis commands of each cycle.
using System;

namespace Obledex.Phoenix.MotionControl.Core
{
    public interface ICmdAdjustEx
    {
        /// <summary>The native adjust routine: void Adjust(long long* commands, int axisCount).</summary>
        IntPtr Adjust { get; }
    }
}
