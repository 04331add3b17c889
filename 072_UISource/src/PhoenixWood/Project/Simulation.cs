/*
 * Exposes the simulation progress value as a registered dynamic property. Setting it converts the
 * 0–100 range into the Threshold of the channel's Auto object.
 */
using Obledex.Phoenix.Framework;
using static Obledex.Phoenix.Framework.DataManager;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Phoenix = Obledex.Phoenix.Framework.Phoenix;

namespace PhoenixWood.Project
{
    public class Simulation:SerializableObjectBase
    {
        /// <summary>
        /// 自运行行为
        /// </summary>
        public Auto auto;

        public double simuFrp = 100;

        public Simulation(string name)
            : base(name)
        {
            auto = Phoenix.GetObject("Phoenix.G.Ch0.Auto") as Auto;
            // Registers this object under its name so the property marked DynAttribute can be
            // reached by that name.
            DynManager.RegisteDynInstance(name, this);
        }

        /// <summary>
        /// 模拟进度
        /// </summary>
        [DynAttribute]
        public double SimuFrp
        {
            get { return simuFrp; }
            set
            {
                if (value < 0)
                {
                    simuFrp = 0;
                    auto.Threshold = 0;
                    return;
                }
                int step = 999999;
                if (value > 100)
                {
                    simuFrp = 100;
                    auto.Threshold = step;
                    return;
                }
                double segValue = 90.0;
                double tempStep = 100f;
                // Up to 90 the mapping is linear onto 0–100, so 45 gives 50. Above 90 it rises
                // steeply toward 999999: 95 gives (int)(100 + 999899 × 5 / 10) = 500049, and 100
                // gives 999999. Values outside 0–100 are clamped first.
                auto.Threshold = value <= segValue
                    ? (int)(tempStep * value / segValue)
                    : (int)(tempStep + (step - tempStep) * (value - segValue) / 10.0);
                simuFrp = value;
            }
        }

    }
}
