// Stand-in for the controller-side ControllerApp services (motion-control runtime, not available): a channel's
// Auto mode that takes program text, and the monitor that records per-axis data into a collect file.
using System;
using System.Collections.Generic;
using System.IO;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Protocol;

namespace Obledex.Phoenix.MotionControl.Protocol
{
    public enum IssuerState
    {
        Idle,
        Running,
        Alarming,
        Blocked
    }
}

namespace ControllerApp
{
    public class TaskInfo
    {
        /// <summary>The program text to run next.</summary>
        public string Code { get; set; }
    }

    /// <summary>The Auto mode of a channel: StartCode runs TaskInfo.Code (the channel goes Running), Stop ends it.</summary>
    public class Auto
    {
        public Auto(Channel channel)
        {
            Channel = channel;
            TaskInfo = new TaskInfo();
            MainIssuerState = IssuerState.Idle;
            StartedCodes = new List<string>();
        }

        public Channel Channel { get; private set; }
        public TaskInfo TaskInfo { get; private set; }
        public IssuerState MainIssuerState { get; set; }

        /// <summary>Every program text started, in order.</summary>
        public List<string> StartedCodes { get; private set; }

        public bool StartCode
        {
            set
            {
                if (!value)
                    return;
                StartedCodes.Add(TaskInfo.Code);
                MainIssuerState = IssuerState.Running;
                Channel.State = ChannelState.Running;
            }
        }

        /// <summary>Ends the running program (also what the end of the program does).</summary>
        public bool Stop
        {
            set
            {
                if (!value)
                    return;
                MainIssuerState = IssuerState.Idle;
                Channel.State = ChannelState.Idle;
            }
        }
    }

    public class MonitorAxis
    {
        public MonitorAxis()
        {
            Options = new byte[4];
        }

        public bool IsCollect { get; set; }

        /// <summary>What each of the four monitor slots records (MON_OPTION values).</summary>
        public byte[] Options { get; private set; }
    }

    /// <summary>
    /// Records the axes flagged IsCollect: each Sample() takes the positions from the source given to
    /// StartCollect; StopCollect writes them to the collect file as text lines "axis value value ...".
    /// </summary>
    public class Monitor
    {
        readonly Dictionary<int, MonitorAxis> axes = new Dictionary<int, MonitorAxis>();
        readonly Dictionary<int, List<double>> samples = new Dictionary<int, List<double>>();
        Func<Dictionary<int, double>> source;
        string file;

        public MonitorAxis this[int axisIndex]
        {
            get
            {
                MonitorAxis axis;
                if (!axes.TryGetValue(axisIndex, out axis))
                    axes[axisIndex] = axis = new MonitorAxis();
                return axis;
            }
        }

        public bool IsCollecting
        {
            get { return source != null; }
        }

        public bool StartCollect(Func<Dictionary<int, double>> positions, string fileName)
        {
            if (positions == null || string.IsNullOrEmpty(fileName))
                return false;
            source = positions;
            file = fileName;
            samples.Clear();
            return true;
        }

        /// <summary>One monitor cycle.</summary>
        public void Sample()
        {
            if (source == null)
                return;
            foreach (var pair in source())
            {
                if (!this[pair.Key].IsCollect)
                    continue;
                List<double> list;
                if (!samples.TryGetValue(pair.Key, out list))
                    samples[pair.Key] = list = new List<double>();
                list.Add(pair.Value);
            }
        }

        public void StopCollect()
        {
            if (source == null)
                return;
            source = null;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (var w = new StreamWriter(file))
            {
                foreach (var pair in samples)
                    w.WriteLine(pair.Key + " " + string.Join(" ", pair.Value.ConvertAll(v => v.ToString("R", System.Globalization.CultureInfo.InvariantCulture))));
            }
            foreach (var axis in axes.Values)
                axis.IsCollect = false;
        }
    }
}
