using System;
using GalaSoft.MvvmLight;

namespace NcConfig
{
    /// <summary>A change of a port mapping: what kind, the old and the new address.</summary>
    public class MappingEventArgs : EventArgs
    {
        public MappingChangedType Type { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }

    /// <summary>One controller of the topology as the port mapping sees it.</summary>
    public class ControllerConfig
    {
        /// <summary>The controller type (LD5E, EXIO ...).</summary>
        public string ControllerName { get; set; }

        /// <summary>The object name (LD5E, EXIO_1 ...), the owner named in physical addresses.</summary>
        public string ControllerNameWithIndex { get; set; }

        public BusType BusType { get; set; }

        /// <summary>0 for the controller link, 1 for the panel link.</summary>
        public int BusIndex { get; set; }

        public override string ToString()
        {
            return ControllerNameWithIndex;
        }
    }

    /// <summary>One physical port of a controller and how many mappings use it.</summary>
    public class PortStatus : ObservableObject
    {
        int usageCounter;

        public PortStatus(string name, PortType portType, bool isSystemPort)
        {
            Name = name;
            PortType = portType;
            IsSystemPort = isSystemPort;
        }

        public string Name { get; private set; }

        public PortType PortType { get; private set; }

        public bool IsSystemPort { get; private set; }

        public int UsageCounter
        {
            get { return usageCounter; }
            set
            {
                if (usageCounter == value)
                    return;
                usageCounter = value;
                RaisePropertyChanged(() => UsageCounter);
                RaisePropertyChanged(() => IsUsed);
            }
        }

        public bool IsUsed
        {
            get { return usageCounter > 0; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
