using System;
using System.Threading;
using Obledex.MotionControl;

namespace ControllerApp
{
    /// <summary>
    /// 飞切诊断数据: one record of the diagnosis FIFO, the pulse count of each diagnosed axis in the order
    /// they were given to Start (x, y[, z]).
    /// </summary>
    public class FlyCutDiagnosisData
    {
        public FlyCutDiagnosisData(int[] pulses)
        {
            Pulses = pulses;
        }

        public int[] Pulses { get; private set; }
    }

    public partial class FlyCutDiagnosis
    {
        /// <summary>
        /// Reads the records of the diagnosis FIFO (int32 per diagnosed axis) into FlyCutDatas while the
        /// diagnosis runs, and keeps the axes' total pulses followed.
        /// </summary>
        unsafe void ReadThread()
        {
            // The task is started just before Start sets RUNING.
            SpinWait.SpinUntil(() => this.State != State.STARTING, 1000);
            BLOCKRINGBUFFER* fifo = (BLOCKRINGBUFFER*)this.diagnosisFifo;
            byte[] record = new byte[BLOCKRINGBUFFER.SIZE];
            while (this.State == State.RUNING)
            {
                bool any = false;
                fixed (byte* p = record)
                {
                    int size;
                    while (fifo->GetCount() > 0 && fifo->ReadPackage(p, out size))
                    {
                        any = true;
                        int[] pulses = new int[Math.Min(size / 4, this.reqIndexArr.Count)];
                        for (int i = 0; i < pulses.Length; i++)
                        {
                            pulses[i] = *(int*)(p + 4 * i);
                        }
                        this.FlyCutDatas.Enqueue(new FlyCutDiagnosisData(pulses));
                    }
                }
                this.FollowTotalPulse();
                if (!any)
                {
                    Thread.Sleep(1);
                }
            }
        }
    }
}
