using System;
using System.ComponentModel;
using System.Reflection;
using Diagnosis.Util;

namespace Diagnosis.Model
{
    /// <summary>
    /// One monitored PLC item: the object the PLC monitor lists, with its Name and Value read from it
    /// (public properties of those names); Update reads Value again.
    /// </summary>
    public abstract class PlcMonitorItem : INotifyPropertyChanged
    {
        private object value;

        protected PlcMonitorItem(object source)
        {
            Source = source;
            Name = Read("Name") as string ?? Convert.ToString(source);
            value = Read("Value");
        }

        public object Source { get; private set; }

        public string Name { get; private set; }

        public object Value
        {
            get { return value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Update()
        {
            object v = Read("Value");
            if (Equals(v, value))
            {
                return;
            }
            value = v;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        private object Read(string property)
        {
            if (Source == null)
            {
                return null;
            }
            PropertyInfo pi = Source.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
            if (pi == null || pi.GetIndexParameters().Length > 0 || !pi.CanRead)
            {
                return null;
            }
            return pi.GetValue(Source, null);
        }
    }

    /// <summary>An item of #PLC.Monitor.PlcInfos.</summary>
    public class PlcInfo : PlcMonitorItem
    {
        public PlcInfo(object source) : base(source)
        {
        }
    }

    /// <summary>An item of #PLC.Monitor.GlobalInfos.</summary>
    public class GlobalInfo : PlcMonitorItem
    {
        public GlobalInfo(object source) : base(source)
        {
        }
    }

    /// <summary>The filter of the PLC data by access.</summary>
    public class FilterAccessCriteria
    {
        public bool All { get; set; }
    }

    /// <summary>The filter of the PLC data by atomic access.</summary>
    public class FilterAtomicCriteria
    {
        public bool All { get; set; }
    }

    /// <summary>The filter of the PLC data by network.</summary>
    public class FilterNetworkCriteria
    {
        public bool All { get; set; }
    }

    /// <summary>The PLC's timers by priority.</summary>
    public enum TimerType
    {
        Critical,
        Normal,
        Idle,
    }

    /// <summary>
    /// One sample of a PLC timer's scan time: #PLC.Monitor.&lt;Type&gt;ScanPerf (ms) against
    /// #PLC.Monitor.&lt;Type&gt;ScanPerfOverflowTime, taken when made.
    /// </summary>
    public class PlcTimerScanPerf
    {
        public PlcTimerScanPerf(TimerType type)
        {
            Type = type;
            Time = DateTime.Now;
            ScanTime = Convert.ToDouble(AccessorExtensions.GetPathValue("#PLC.Monitor." + type + "ScanPerf"));
            OverflowTime = Convert.ToDouble(AccessorExtensions.GetPathValue("#PLC.Monitor." + type + "ScanPerfOverflowTime"));
        }

        public TimerType Type { get; private set; }

        public DateTime Time { get; private set; }

        public double ScanTime { get; private set; }

        public double OverflowTime { get; private set; }

        public bool IsOverflow
        {
            get { return OverflowTime > 0 && ScanTime > OverflowTime; }
        }
    }
}
