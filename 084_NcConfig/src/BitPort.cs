using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;

namespace NcConfig
{
    /// <summary>What changed on a controller's bit port (BitPort.PortPropertyChanged).</summary>
    public class PortChangedArgs : EventArgs
    {
        public PortChangedArgs(BitPort port, string propertyName)
        {
            Port = port;
            PropertyName = propertyName;
        }

        public BitPort Port { get; private set; }

        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// One bit port of a controller as its .device file lists it, with the settings BitPort.cfg keeps:
    /// polarity and (inputs) the filter and its sample interval. IsModified marks user changes until Reset.
    /// </summary>
    public class BitPort : ObservableObject, ICloneable
    {
        internal bool polarity;
        internal bool filterEnable;
        internal ushort filterInterval;
        bool isModified;
        string ctrlName;
        string protectionType = string.Empty;
        MappingPort[] mappingPorts = new MappingPort[0];

        /// <summary>Raised for every user change of a port's polarity or filter.</summary>
        public static event EventHandler<PortChangedArgs> PortPropertyChanged;

        public BitPort(string ctrlName, string name, bool isIn, bool canSetPolarity, bool canSetFilter, bool polarity)
        {
            this.ctrlName = ctrlName;
            Name = name;
            IsIn = isIn;
            CanSetPolarity = canSetPolarity;
            CanSetFilter = canSetFilter;
            this.polarity = polarity;
        }

        public string Name { get; private set; }

        /// <summary>The object name of the controller that holds the port (LD5E, EXIO_1 ...).</summary>
        public string CtrlName
        {
            get { return ctrlName; }
            set
            {
                if (ctrlName == value)
                    return;
                ctrlName = value;
                RaisePropertyChanged(() => CtrlName);
                RaisePropertyChanged(() => PortAddress);
            }
        }

        public bool IsIn { get; private set; }

        public bool CanSetPolarity { get; private set; }

        public bool CanSetFilter { get; private set; }

        public bool IsModified
        {
            get { return isModified; }
            private set
            {
                if (isModified == value)
                    return;
                isModified = value;
                RaisePropertyChanged(() => IsModified);
            }
        }

        public bool Polarity
        {
            get { return polarity; }
            set
            {
                if (polarity == value)
                    return;
                polarity = value;
                Changed("Polarity");
            }
        }

        public bool FilterEnable
        {
            get { return filterEnable; }
            set
            {
                if (filterEnable == value)
                    return;
                filterEnable = value;
                Changed("FilterEnable");
            }
        }

        public ushort FilterInterval
        {
            get { return filterInterval; }
            set
            {
                if (filterInterval == value)
                    return;
                filterInterval = value;
                Changed("FilterInterval");
            }
        }

        void Changed(string propertyName)
        {
            IsModified = true;
            RaisePropertyChanged(propertyName);
            PortPropertyChanged?.Invoke(this, new PortChangedArgs(this, propertyName));
        }

        /// <summary>The port's physical address, as mappings write it ("#LD5E.IN1").</summary>
        public string PortAddress
        {
            get { return Phoenix.Prefix_Sharp + CtrlName + "." + Name; }
        }

        /// <summary>The logic addresses mapped onto this port, comma separated.</summary>
        public string MappingPath
        {
            get { return string.Join(", ", mappingPorts.Select(m => m.LogicAddress).Where(l => !string.IsNullOrWhiteSpace(l))); }
        }

        public IReadOnlyList<MappingPort> MappingPorts
        {
            get { return mappingPorts; }
        }

        /// <summary>The protection types set on the mapped outputs (PortProtection.xml), as text.</summary>
        public string ProtectionType
        {
            get { return protectionType; }
            set
            {
                if (protectionType == value)
                    return;
                protectionType = value;
                RaisePropertyChanged(() => ProtectionType);
            }
        }

        public void SetMappingPorts(MappingPort[] ports)
        {
            mappingPorts = ports ?? new MappingPort[0];
            RaisePropertyChanged(() => MappingPath);
            RaisePropertyChanged(() => MappingPorts);
        }

        /// <summary>After a save: the current values are the saved ones.</summary>
        public void Reset()
        {
            IsModified = false;
        }

        public object Clone()
        {
            return new BitPort(ctrlName, Name, IsIn, CanSetPolarity, CanSetFilter, polarity)
            {
                filterEnable = filterEnable,
                filterInterval = filterInterval,
                protectionType = protectionType,
            };
        }

        /// <summary>Same port with the same settings (polarity, filter, interval).</summary>
        public bool Equals(BitPort other)
        {
            return other != null && other.Name == Name && other.IsIn == IsIn && other.polarity == polarity
                && other.filterEnable == filterEnable && other.filterInterval == filterInterval;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BitPort);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ (IsIn ? 1 : 0);
        }

        public override string ToString()
        {
            return PortAddress;
        }
    }
}
