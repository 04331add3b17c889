/*
 * After Forbid is called, each tick of the application's major timer checks the device number. For
 * "CG" devices, it zeroes the handwheel gear's two feed-rate values while the gear is entered, and
 * switches the channel from "HW" to "Jog" mode.
 */
using System;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.Framework;
namespace PhoenixWood.Project
{
    using Runtime = Obledex.Phoenix.Framework.Runtime;
    public class DisableHandwheel
    {
        HandwheelGear handwheelGear;
        Obledex.Phoenix.MotionControl.Channel.Channel channel;

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Substring throws if the device number is shorter than 12 characters.
            if (((string)Phoenix.G.Device0.RegInfo.DeviceNo).Substring(10, 2) == "CG")
            {
                if (handwheelGear.IsEntered)
                {
                    handwheelGear.HWGearG00Frp = 0;
                    handwheelGear.HWGearGXXFrp = 0;
                }
                if (channel.Mode == "HW")
                {
                    channel.Mode = "Jog";
                }
            }
        }
        public void Forbid()
        {

            // Each call adds another subscription to the timer.
            Runtime.Instance.Application.MajorTimer.Tick += new EventHandler(DispatcherTimer_Tick);
        }
        public DisableHandwheel()
        {
            handwheelGear = Phoenix.G.Ch0.Gear as HandwheelGear;
            channel = Phoenix.G.Ch0 as Obledex.Phoenix.MotionControl.Channel.Channel;
        }
    }
}
