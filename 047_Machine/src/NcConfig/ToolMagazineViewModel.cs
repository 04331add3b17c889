using System.ComponentModel;
using System.IO;
using System.Reflection;
using Machine;

namespace NcConfig
{
    /// <summary>
    /// The tool magazine component ("ToolMagazine" Toc): its ports, parameters and functions come from the files of
    /// BasicAddin beside the assembly; it is enabled while the machine components page has a magazine selected.
    /// </summary>
    public class ToolMagazineViewModel : BasicAddin
    {
        static ToolMagazineViewModel instance;

        public static ToolMagazineViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToolMagazineViewModel("ToolMagazine");
                }
                return instance;
            }
        }

        ToolMagazineViewModel(string name) : base(name)
        {
            OnLoadData();
        }

        #region 气缸刀库 (Pmts\ToolCylinders.pmtx: CylType, Count; the tool magazine page's radios and cylCount, 083)
        public const string CylindersMod = "ToolCylinders";

        int cylType;
        /// <summary>The frequency mode (CylType): 0 single frequency, 1 multi-frequency, 2 four cylinders double frequency.</summary>
        public int CylType
        {
            get { return cylType; }
            set
            {
                if (value == cylType) return;
                cylType = value;
                IsModified = true;
                RaisePropertyChanged("CylType");
                RaisePropertyChanged("IsSingleFrequency");
                RaisePropertyChanged("IsMultiFrequency");
                RaisePropertyChanged("IsFourCylinderDoubleFrequency");
            }
        }

        // The radios of the page: only checking one switches the mode.
        public bool IsSingleFrequency
        {
            get { return CylType == 0; }
            set { if (value) CylType = 0; }
        }

        public bool IsMultiFrequency
        {
            get { return CylType == 1; }
            set { if (value) CylType = 1; }
        }

        public bool IsFourCylinderDoubleFrequency
        {
            get { return CylType == 2; }
            set { if (value) CylType = 2; }
        }

        int cylCount;
        /// <summary>The cylinder count (Count).</summary>
        public int CylCount
        {
            get { return cylCount; }
            set
            {
                if (value == cylCount) return;
                cylCount = value;
                IsModified = true;
                RaisePropertyChanged("CylCount");
            }
        }

        /// <summary>Reads CylType and Count (Active, else OEM, else Default Pmts); a value that can't be read stays as it was.</summary>
        public override void OnLoadData()
        {
            double value = 0;
            if (MachineComponentsViewModel.Instance.ReadParam(CylindersMod, "CylType", ref value))
                cylType = (int)value;
            if (MachineComponentsViewModel.Instance.ReadParam(CylindersMod, "Count", ref value))
                cylCount = (int)value;
            RaisePropertyChanged("CylType");
            RaisePropertyChanged("CylCount");
            IsModified = false;
        }

        /// <summary>Merges the ports (BasicAddin.Save) and, when changed, writes CylType and Count to the active Pmts.</summary>
        public override bool Save()
        {
            var result = base.Save();
            if (IsModified)
            {
                MachineComponentsViewModel.Instance.WriteParam(CylindersMod, "CylType", CylType);
                MachineComponentsViewModel.Instance.WriteParam(CylindersMod, "Count", CylCount);
            }
            IsModified = false;
            return result;
        }
        #endregion

        protected override string AssemblyLocation
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // The magazine choices of the components page (IsNoMagazine, IsLinerMagazine, IsDiskMagazine,
            // IsServoMagazine, IsCylinder) switch the component on or off.
            switch (e.PropertyName)
            {
                case "IsNoMagazine":
                case "IsLinerMagazine":
                case "IsDiskMagazine":
                case "IsServoMagazine":
                case "IsCylinder":
                    IsEnabled = MachineComponentsViewModel.Instance.IsToolMagazineEnabled;
                    break;
            }
        }
    }
}
