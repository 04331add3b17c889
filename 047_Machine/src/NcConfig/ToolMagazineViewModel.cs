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
        }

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
