/*
 * Gives a native consumer the handwheel axis selection and magnification through two 4-byte
 * unmanaged buffers, whose addresses are reported by the overridden address properties. On each
 * multimedia timer tick, AxisNo and Ratio are compared with cached copies. Only when either has
 * changed are both buffers rewritten, encoded as powers of two when the matching
 * HandwheelDeviceParam flag is set. The constructor allocates the buffers and subscribes to the
 * timer; Dispose unsubscribes and clears the addresses.
 */
using System;
using System.Runtime.InteropServices;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel.Motions;

namespace Obledex.Wood.HandwheelDevice
{
    /// <summary>
    /// 手轮设备
    /// </summary>
    public class HandwheelDeviceEx : Phoenix.MotionControl.Channel.Motions.HandwheelDevice, IDisposable
    {
        //轴序号地址
        private IntPtr axisNoAddress = IntPtr.Zero;

        //倍率地址
        private IntPtr ratioAddress = IntPtr.Zero;

        //axisNo缓存
        private int cacheAxisNo = 0;

        //倍率缓存
        private int cacheRatioNo = 0;

        //轴序号、倍率参数
        private HandwheelDeviceParam handwheelDeviceParam;

        //是否已销毁
        private bool disposedValue;

        
        /// <summary>
        /// 初始化手轮设备
        /// </summary>
        /// <param name="name">名称</param>
        public unsafe HandwheelDeviceEx(string name) : base(name)
        {
            handwheelDeviceParam = new HandwheelDeviceParam();
            G.AddObject("HandwheelDeviceParam", handwheelDeviceParam);

            // Each buffer holds one 32-bit int and is zeroed at once, so the address handed out
            // reads 0 before any timer tick writes to it.
            axisNoAddress = Marshal.AllocHGlobal(4);
            *(int*)axisNoAddress = 0;
            ratioAddress = Marshal.AllocHGlobal(4);
            *(int*)ratioAddress = 0;

            // From here on, the handler writes into both buffers on every tick that sees a change,
            // until Dispose removes the subscription.
            Runtime.Instance.MultimediaTimer.Elapsed += MultimediaTimer_Elapsed;
        }

        /// <summary>
        /// 小周期任务。检测是否存在参数发生变化，如果没有则直接退出，如果存在，则将实时值赋值给地址
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">通用参数</param>
        private unsafe void MultimediaTimer_Elapsed(object sender, EventArgs e)
        {
            // Only AxisNo and Ratio are compared, so toggling a binary flag alone is not written
            // out until one of these values changes; since caches and buffers all start at 0,
            // values of 0 cause no write.
            if (cacheAxisNo == AxisNo && cacheRatioNo == Ratio)
            {
                return;
            }

            cacheAxisNo = AxisNo;
            cacheRatioNo = Ratio;

            *(int*)axisNoAddress = ConvertAxisNoAddress();
            *(int*)ratioAddress = ConvertRatioAddress();
        }

        /// <summary>
        /// 转换轴号
        /// </summary>
        /// <returns>轴号的地址值</returns>
        private int ConvertAxisNoAddress()
        {
            int axisNo = 0;
            if (handwheelDeviceParam.IsBinaryAxisSelection)
            {
                // One-hot encoding: AxisNo 3 gives 2^2 = 4 and AxisNo 1 gives 1, while AxisNo 0
                // gives 0.5, which the cast truncates to 0.
                axisNo = (int)Math.Pow(2, AxisNo - 1);
            }
            else
            {
                axisNo = AxisNo;
            }

            return axisNo;
        }

        /// <summary>
        /// 转换倍率
        /// </summary>
        /// <returns>倍率的地址值</returns>
        private int ConvertRatioAddress()
        {
            int ratio = 0;
            if (handwheelDeviceParam.IsBinaryMagnification)
            {
                // Unlike the axis encoding, there is no minus one here: Ratio 0 gives 1 and Ratio
                // 2 gives 4.
                ratio = (int)Math.Pow(2, Ratio);
            }
            else
            {
                ratio = Ratio;
            }

            return ratio;

        }

        /// <summary>
        /// 轴序号地址(实际地址)
        /// </summary>
        public override long AxisNoAddress
        {
            get
            {
                // The controller receives the raw native address and reads the value from it (64
                // bits wide, so it holds an address of a 64-bit process).
                return ((IntPtr)axisNoAddress).ToInt64();
            }
        }

        /// <summary>
        /// 倍率地址(实际地址)
        /// </summary>
        public override long RatioAddress
        {
            get
            {
                return ((IntPtr)ratioAddress).ToInt64();
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        /// <param name="disposing">是否正在释放</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Unsubscribing comes before clearing the pointers, so no later tick writes
                    // through a zeroed address; afterwards both address properties report 0.
                    Runtime.Instance.MultimediaTimer.Elapsed -= MultimediaTimer_Elapsed;
                    axisNoAddress = IntPtr.Zero;
                    ratioAddress = IntPtr.Zero;
                }

                disposedValue = true;
            }
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
        }
    }
}
