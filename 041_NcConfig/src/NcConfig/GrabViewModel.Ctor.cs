using System.Collections.Generic;
using System.Collections.ObjectModel;
using Machine;

namespace NcConfig
{
    public partial class GrabViewModel
    {
        /// <summary>
        /// The gripper component ("Grab" Toc). Its Grab.nccfg holds the shared ports directly under IO and each area's
        /// own ports in IO/NormalGrab and IO/DoubleAreaGrab, the names PanelButton.xml uses for the panel buttons of the
        /// two modes. The gripper count starts at GrabDefaultCount until Pmts\Grab.pmtx GrabCount is read.
        /// Its per-gripper parameters are written by OnSavingParamView, also when the components hub saves ParamView.xml.
        /// </summary>
        private GrabViewModel(string name) : base(name)
        {
            IsSelfSaveParamView = true;
            basicIO = "IO";
            normalGrabIO = "NormalGrab";
            doubleGrabIO = "DoubleAreaGrab";
            GrabPortList = new Dictionary<string, ObservableCollection<MappingPort>>();
            DicAllCommands = new Dictionary<string, Command>();
            NormalGrabPortMappings = new List<MappingPort>();
            DoubleAreaGrabPortMappings = new List<MappingPort>();
            grabCount = GrabDefaultCount;
            OnLoadData();
        }
    }
}
