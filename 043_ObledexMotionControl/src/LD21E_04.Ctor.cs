using Device.Applications;

namespace Obledex.MotionControl
{
    public partial class LD21E_04
    {
        /// <summary>
        /// A Lambda controller is a bus controller (see its ControllerSubClass registration). Its function apps
        /// that other parts look up by name are created here and added; the other function fields stay null.
        /// </summary>
        public LD21E_04(PhoenixBus bus, string name, int CtrlNum)
            : base(bus, name, CtrlNum, true)
        {
            HoldTime = new HoldTime(this);
            Add(HoldTime);
            FlyCutDiagnosis = new FlyCutDiagnosis(this);
            Add(FlyCutDiagnosis);
            PortConfig = new PortConfig(this, 100);
            Add(PortConfig);
            SDO = new SDO(this);
            Add(SDO);
            Foe = new Foe(this);
            Add(Foe);
            DrillTap = new DrillTap(this);
            Add(DrillTap);
        }
    }
}
