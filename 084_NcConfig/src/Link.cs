using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NcConfig
{
    /// <summary>One bus of the topology (Bus0: the controller link, Bus1: the panel link) and its controllers in order.</summary>
    public class Link : ICloneable
    {
        public BusLink LinkName { get; set; }

        public ObservableCollection<Controller> Controllers { get; private set; } = new ObservableCollection<Controller>();

        /// <summary>A copy with copies of the controllers (names, slave addresses, ports and EXIO children), for editing.</summary>
        public object Clone()
        {
            var link = new Link { LinkName = LinkName };
            foreach (var ctrl in Controllers)
                link.Controllers.Add(CloneController(link, null, ctrl));
            return link;
        }

        static Controller CloneController(Link link, Controller parent, Controller source)
        {
            var ports = source.Ports.Select(p => (BitPort)p.Clone()).ToList();
            var copy = parent == null
                ? new Controller(link, source.ControllerName, source.ControllerInfo, ports)
                : new Controller(parent, source.ControllerName, source.ControllerInfo, ports);
            copy.SlaveAddr = source.SlaveAddr;
            copy.ControllerObjectName = source.ControllerObjectName;
            foreach (var child in source.Children)
                copy.Children.Add(CloneController(link, copy, child));
            return copy;
        }

        public override string ToString()
        {
            return LinkName.ToString();
        }
    }

    /// <summary>A controller type found in a driver DLL (name shown, DLL file, type name, category).</summary>
    public class ControllerAssembly
    {
        public ControllerAssembly(string name, string dll, string type, ControllerCategory category)
        {
            Name = name;
            Dll = dll;
            Type = type;
            Category = category;
        }

        public string Name { get; private set; }
        public string Dll { get; private set; }
        public string Type { get; private set; }
        public ControllerCategory Category { get; private set; }
    }
}
