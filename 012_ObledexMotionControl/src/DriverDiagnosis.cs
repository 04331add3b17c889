/*
 * Holds the device and the name that a driver diagnosis belongs to. It also holds a FIFO handle,
 * which starts as IntPtr.Zero and is exposed read-only through DiagnosisFifo.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace Obledex.MotionControl
{
    public class DriverDiagnosis
    {
        public Device Owner;
        public string FnapName;

        IntPtr diagnosisFifo = IntPtr.Zero;
        public DriverDiagnosis(Device device, string fnapName)
        {
            Owner = device;
            FnapName = fnapName;
        }

        public IntPtr DiagnosisFifo
        {
            get { return diagnosisFifo; }
        }
    }
}
