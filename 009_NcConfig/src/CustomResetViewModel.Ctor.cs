using System.Collections.ObjectModel;
using Machine;

namespace NcConfig
{
    public partial class CustomResetViewModel
    {
        /// <summary>The output ports reset by the controller (read by its ResetPortConfig from the config folders).</summary>
        private const string ResetPortJsonFileName = "ResetOutputPorts.json";

        /// <summary>
        /// The custom reset component: its rows are read from ResetOutputPorts.json (active, else OEM, else default)
        /// and saved to the active one; the choices follow the port mappings and the machine's components.
        /// </summary>
        private CustomResetViewModel(string name) : base(name)
        {
            Init();
            ResetDataList = new ObservableCollection<ResetItem>();
            machineViewModel = MachineComponentsViewModel.Instance;
            SaveResetPortJsonFileName = System.IO.Path.Combine(Phoenix.Instance.ActiveConfigDir, ResetPortJsonFileName);
            ReadResetPortJsonFileName = GetConfigPath(ResetPortJsonFileName);
            PortMappingViewModel.Instance.MappingChanged += Update_MappingChanged;
            machineViewModel.IsModifiedChanged += ComponentChanged;
            OnLoadData();
        }
    }
}
