using Machine;

namespace NcConfig
{
    public partial class CustomAlarmViewModel
    {
        /// <summary>
        /// The custom alarm component: the machine model it reads and writes Pmts\CustomAlarm.pmtx through, and the
        /// 10 alarms loaded from its ports (Port.xml beside the assembly) and CustomAlarm.mod.
        /// </summary>
        private CustomAlarmViewModel(string name) : base(name)
        {
            machineViewModel = MachineComponentsViewModel.Instance;
            OnLoadData();
        }
    }
}
