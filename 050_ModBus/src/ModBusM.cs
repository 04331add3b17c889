using Obledex.Phoenix.Framework;

namespace ModBus
{
    /// <summary>
    /// The RS485 spindle's settings (Phoenix.G.ModBusM) with which DeviceViewModel turns spindle speeds into
    /// inverter frequencies and back. Defaults: mode 0 by pole pairs, one pole pair and 400 Hz at SMax (a
    /// 24000 rpm spindle either way), speed reached at 90 % of the commanded speed.
    /// </summary>
    public class ModBusM : SerializableObjectBase
    {
        public ModBusM(string name) : base(name)
        {
            Load = true;
        }
        /// <summary>
        /// 0: Hz = rpm / 60 * PolePair; otherwise Hz = rpm / SMax * FrequencyRange.
        /// </summary>
        private int frequencyControlMode = 0;
        [Param("Control")]
        public int FrequencyControlMode
        {
            get { return frequencyControlMode; }
            set { frequencyControlMode = value; }
        }
        private int polePair = 1;
        [Param("Control")]
        public int PolePair
        {
            get { return polePair; }
            set { polePair = value; }
        }
        /// <summary>
        /// The inverter frequency (Hz) at the spindle's SMax.
        /// </summary>
        private double frequencyRange = 400;
        [Param("Control")]
        public double FrequencyRange
        {
            get { return frequencyRange; }
            set { frequencyRange = value; }
        }
        /// <summary>
        /// Percent of the commanded speed at which the speed counts as reached; a double, as it is divided by 100.
        /// </summary>
        private double reachSpeedPer = 90;
        [Param("Control")]
        public double ReachSpeedPer
        {
            get { return reachSpeedPer; }
            set { reachSpeedPer = value; }
        }
    }
}
