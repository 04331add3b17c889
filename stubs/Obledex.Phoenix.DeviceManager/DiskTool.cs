// Stand-in for Obledex.Phoenix.DeviceManager's disc tool changer port checker (controller runtime, not available): it
// drives one output port, counts the pulses of an input port on a worker thread and reports through an event.
using System;
using System.Threading;
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.DeviceManager
{
    /// <summary>What the checker does: SetPort = SetValue until CheckPort has shown CheckValue ExpectTimes times,
    /// then after ResetDelay ms SetPort = !SetValue. TimeOut (ms) bounds the wait for each pulse.</summary>
    public class CheckPortPara
    {
        /// <summary>Object-tree path of the counted input ("Phoenix.G.…").</summary>
        public string CheckPort { get; set; }

        public int ExpectTimes { get; set; }

        /// <summary>The input level that counts as one pulse (counted on the change to it).</summary>
        public bool CheckValue { get; set; }

        public int TimeOut { get; set; }

        /// <summary>Object-tree path of the driven output.</summary>
        public string SetPort { get; set; }

        public bool SetValue { get; set; }

        public int ResetDelay { get; set; }
    }

    /// <summary>The checker's outcome, filled in before the finish event is set. ErrorCode: 0 done, -1 failed (a port
    /// could not be read or written), -2 a pulse did not come within TimeOut, -3 a pulse came during ResetDelay.</summary>
    public class CheckResult
    {
        public int ActualTimes { get; set; }

        public int ErrorCode { get; set; }
    }

    public class DiskTool
    {
        int busy;

        /// <summary>Period of the input sampling in ms.</summary>
        public int SampleInterval { get; set; } = 1;

        /// <summary>Starts a check; false (and nothing started) when the parameters are unusable or a check runs.
        /// On true, <paramref name="finishEvent"/> is set when <paramref name="result"/> holds the outcome.</summary>
        public bool InitiatePortChecker(CheckPortPara para, ManualResetEvent finishEvent, out CheckResult result)
        {
            result = new CheckResult();
            if (para == null || finishEvent == null || string.IsNullOrEmpty(para.CheckPort) || string.IsNullOrEmpty(para.SetPort) || para.ExpectTimes < 0)
                return false;
            if (Interlocked.CompareExchange(ref busy, 1, 0) != 0)
                return false;
            var r = result;
            var thread = new Thread(() =>
            {
                try
                {
                    Run(para, r);
                }
                finally
                {
                    Interlocked.Exchange(ref busy, 0);
                    finishEvent.Set();
                }
            });
            thread.IsBackground = true;
            thread.Name = "DiskTool.PortChecker";
            thread.Start();
            return true;
        }

        void Run(CheckPortPara para, CheckResult result)
        {
            try
            {
                bool last = Read(para.CheckPort);
                Framework.Phoenix.SetObject(para.SetPort, para.SetValue);
                var waitStart = DateTime.UtcNow;
                while (result.ActualTimes < para.ExpectTimes)
                {
                    Thread.Sleep(SampleInterval);
                    bool now = Read(para.CheckPort);
                    if (now != last && now == para.CheckValue)
                    {
                        result.ActualTimes++;
                        waitStart = DateTime.UtcNow;
                    }
                    last = now;
                    if ((DateTime.UtcNow - waitStart).TotalMilliseconds > para.TimeOut)
                    {
                        result.ErrorCode = -2;
                        Framework.Phoenix.SetObject(para.SetPort, !para.SetValue);
                        return;
                    }
                }
                var delayStart = DateTime.UtcNow;
                while ((DateTime.UtcNow - delayStart).TotalMilliseconds < para.ResetDelay)
                {
                    Thread.Sleep(SampleInterval);
                    bool now = Read(para.CheckPort);
                    if (now != last && now == para.CheckValue)
                    {
                        result.ErrorCode = -3;
                        break;
                    }
                    last = now;
                }
                Framework.Phoenix.SetObject(para.SetPort, !para.SetValue);
            }
            catch (Exception)
            {
                result.ErrorCode = -1;
                Framework.Phoenix.TrySetObject(para.SetPort, !para.SetValue);
            }
        }

        static bool Read(string path)
        {
            return Convert.ToBoolean(Framework.Phoenix.GetObject(path));
        }
    }

    /// <summary>The controller's device manager as the plug-ins reach it (Phoenix.G.DeviceManager).</summary>
    public partial class DeviceManager
    {
        readonly DiskTool diskTool = new DiskTool();

        /// <summary>The disc tool changer's port checker.</summary>
        public DiskTool DiskTool
        {
            get { return diskTool; }
        }

        /// <summary>The controllers that drive the machine's axes: those of the opened device's buses (DeviceManager.cs).</summary>
        public System.Collections.Generic.List<Obledex.MotionControl.Controller> AxesCtrls { get; } = new System.Collections.Generic.List<Obledex.MotionControl.Controller>();

        /// <summary>The opened controller device and its description text (both empty until the host opens a device).</summary>
        public Device Device { get; } = new Device();
        public string DeviceInfo { get; set; } = string.Empty;
    }

    /// <summary>A controller device: its registration information.</summary>
    public class Device
    {
        public RegInfo RegInfo { get; } = new RegInfo();
    }

    /// <summary>The registration of a controller device: its device number (empty when none was read).</summary>
    public class RegInfo
    {
        public string DeviceNo { get; set; } = string.Empty;
    }
}
