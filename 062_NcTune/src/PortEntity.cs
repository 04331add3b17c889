/*
 * Wraps one BitPortInfo from the device manager as a bindable row for the port view, passing most
 * reads and writes straight through to that object. Setters write to the port info first, then
 * raise PropertyChanged for the property and for read-only properties built from the same data, so
 * bound cells redraw. Path and MappingPortString are computed lazily and cached in fields.
 * UpdateChanged lets a periodic caller push fresh live values to the bindings, because the port
 * state can change without any setter here being called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;

namespace NcTune
{
    public class PortEntity : INotifyPropertyChanged
    {
        /// <summary>
        /// The wrapped port; every property except Path, MappingPortString, MappingPorts and
        /// IsModify reads or writes it directly.
        /// </summary>
        BitPortInfo portInfo;

        string path = string.Empty;
        const string Split_String = "/";

        string ioString = string.Empty;

        /// <summary>
        /// Copies the keys of the port's LogicMap into MappingPorts once, in the map's enumeration
        /// order; later changes to LogicMap are not reflected here.
        /// </summary>
        public PortEntity(BitPortInfo info)
        {
            portInfo = info;
            MappingPorts = new List<string>();
            foreach (var kv in portInfo.LogicMap)
            {
                MappingPorts.Add(kv.Key);
            }
        }

        bool isModify = false;
        public bool IsModify
        {
            get
            {
                return isModify;
            }
            set
            {
                isModify = value;
                NotifyPropertyChanged("IsModify");
            }
        }

        public string Path
        {
            get
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    // The prefix is removed wherever it occurs in the port path and the result is
                    // cached; an empty or whitespace result is recomputed on every read.
                    path = portInfo.Path.Replace(Phoenix.Prefix_Sharp, "");
                }
                return path;
            }
        }

        public string Desc
        {
            get
            {
                return portInfo.Desc;
            }
        }

        public bool Value
        {
            get
            {
                return portInfo.Value;
            }
        }

        public string PolarityString
        {
            get
            {
                return portInfo.PolarityString;
            }
        }

        public bool Polarity
        {
            // The assigned value is ignored: any assignment sets ExchangePolarity on the port
            // info, and Value is raised too so bindings re-read it after the exchange.
            set
            {
                portInfo.ExchangePolarity = true;
                NotifyPropertyChanged("Polarity");
                NotifyPropertyChanged("PolarityString");
                NotifyPropertyChanged("Value");
            }
        }

        public bool? Test
        {
            get
            {
                return portInfo.Test;
            }
            // Null is a separate state from true and false; the view model assigns null to cancel
            // a test.
            set
            {
                portInfo.Test = value;
                NotifyPropertyChanged("Value");
                NotifyPropertyChanged("Test");
            }
        }

        public string SampleString
        {
            get
            {
                return portInfo.SampleString;
            }
        }

        public bool CansetPolarity
        {
            get
            {
                return portInfo.CanSetPolarity;
            }
        }

        public bool IsOutBitPort
        {
            get
            {
                return portInfo.IsOutBitPort;
            }
        }

        public bool IsFilter
        {
            get
            {
                return portInfo.IsFilter;
            }
            set
            {
                // SampleString is raised as well so its bound text is re-read after the filter
                // setting changes.
                portInfo.IsFilter = value;

                NotifyPropertyChanged("IsFilter");
                NotifyPropertyChanged("SampleString");
            }
        }

        public ushort SampleInterval
        {
            get
            {
                return portInfo.SampleInterval;
            }
            set
            {
                // SampleString is raised as well so its bound text is re-read after the interval
                // changes.
                portInfo.SampleInterval = value;
                NotifyPropertyChanged("SampleInterval");
                NotifyPropertyChanged("SampleString");
            }
        }

        public PortType IOString
        {
            get
            {
                // Direction is decided only by IsOutBitPort.
                if (!IsOutBitPort)
                {
                    return PortType.InPort;
                }
                else
                {
                    return PortType.OutPort;
                }
            }
        }

        string mappingPortString = string.Empty;

        public string MappingPortString
        {
            get
            {
                // Joins the ports with "/" and caches the result; keys A, B, C give "A/B/C", and a
                // single key gives "A" with no separator. With no mapping ports the result stays
                // empty, so it is rebuilt on every read; the view model's filter relies on that
                // empty string to hide unmapped ports.
                if (string.IsNullOrEmpty(mappingPortString))
                {
                    sb.Clear();
                    for (int i = 0, ic = MappingPorts.Count; i < ic; i++)
                    {
                        if (i == ic - 1)
                        {
                            sb.Append(MappingPorts[i]);
                        }
                        else
                        {
                            sb.Append(MappingPorts[i] + Split_String);
                        }
                    }
                    mappingPortString = sb.ToString();
                }
                return mappingPortString;
            }
        }

        public List<string> MappingPorts { get; private set; }

        /// <summary>
        /// Reusable buffer for MappingPortString; it is cleared before each build.
        /// </summary>
        StringBuilder sb = new StringBuilder();

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises change notifications for the four properties read from live port state, without
        /// touching the port; the view calls this on each timer tick.
        /// </summary>
        internal void UpdateChanged()
        {
            NotifyPropertyChanged("Test");
            NotifyPropertyChanged("Value");
            NotifyPropertyChanged("PolarityString");
            NotifyPropertyChanged("SampleString");
        }
    }
}
