using System.ComponentModel;

namespace Obledex.MotionControl
{
    /// <summary>
    /// The dynamic information of one link or controller of Device0, as the diagnosis lists it: a link row
    /// (made with its bus index) shows the bus's costs and error code; a controller row (named by its type,
    /// "T", "T_1", "T_2" ... for the first, second, third controller of that type over all links) shows the
    /// controller's error count, total time, error code and remaining NC commands. Update reads them again.
    /// </summary>
    public class DynInfo : INotifyPropertyChanged
    {
        public const string BusesPath = "#Device0.Adapter.AddressBuses";

        public DynInfo(string name, int busIndex = -1)
        {
            Name = name;
            BusIndex = busIndex;
        }

        public string Name { get; private set; }

        /// <summary>The link's index for a link row; -1 for a controller row.</summary>
        public int BusIndex { get; private set; }

        public long ErrorCount { get; private set; }

        public long TotalTime { get; private set; }

        public long ErrorCode { get; private set; }

        public long RemainedNccmdCount { get; private set; }

        public long UpCost { get; private set; }

        public long DownCost { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Update()
        {
            var buses = Obledex.Phoenix.Framework.Phoenix.GetObject(BusesPath) as PhoenixBus[];
            if (buses == null)
                return;
            if (BusIndex >= 0)
            {
                if (BusIndex >= buses.Length)
                    return;
                var bus = buses[BusIndex];
                UpCost = bus.CommunicationUpCost;
                DownCost = bus.CommunicationDownCost;
                ErrorCode = bus.ErrorCode;
            }
            else
            {
                var controller = Find(buses);
                if (controller == null)
                    return;
                var info = controller.ControllerDynInfo;
                ErrorCount = info.nErrorCount;
                TotalTime = info.nTotalTime;
                ErrorCode = info.nErrorCode;
                RemainedNccmdCount = info.nRemainedNccmdCount;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>The controller this row names, counting controllers of one type over all links.</summary>
        Controller Find(PhoenixBus[] buses)
        {
            var seen = new System.Collections.Generic.Dictionary<string, int>();
            foreach (var bus in buses)
            {
                foreach (var ctrl in bus.Controllers ?? new Controller[0])
                {
                    int n;
                    n = seen.TryGetValue(ctrl.TypeName, out n) ? n + 1 : 0;
                    seen[ctrl.TypeName] = n;
                    var rowName = n == 0 ? ctrl.TypeName : ctrl.TypeName + "_" + n;
                    if (rowName == Name)
                        return ctrl;
                }
            }
            return null;
        }
    }
}
