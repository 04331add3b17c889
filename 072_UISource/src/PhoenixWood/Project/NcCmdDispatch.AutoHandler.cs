using Obledex.Phoenix.MotionControl.Channel.Motions;

namespace PhoenixWood.Project
{
    public partial class NcCmdDispatch
    {
        /// <summary>
        /// The channel's Auto hands on the commands of the running program: the feed F is kept here (and written
        /// with the other settings when the channel returns to Ready).
        /// </summary>
        private void ChannelAuto_NcCmdDispatch(object sender, NcCmdDispatchEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            if (e.Cmd == "F")
            {
                F = e.Value;
            }
        }
    }
}
