/*
 * Persists this object's settings and ties them to a channel's lifecycle. The constructor loads
 * saved values first. Then, when a channel is given, it subscribes to the channel's state changes
 * and to the NcCmdDispatch event of the channel's Auto component. Reaching the Ready state saves,
 * and Dispose saves once more before unsubscribing.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;

namespace PhoenixWood.Project
{
    public partial class NcCmdDispatch : ISerializableObject
    {
        /// <summary>
        /// Last Auto found among the owner channel's components. It stays null when there is no
        /// channel or no Auto, and then no dispatch handler is attached.
        /// </summary>
        private Auto channelAuto;

        private Channel ownerChannel;
        public Channel OwnerChannel
        {
            get { return ownerChannel; }
            set { ownerChannel = value; }
        }

        /// <summary>
        /// 进给速度F
        /// </summary>
        [ParamAttribute("Control")]
        public double F { get; set; }
        public NcCmdDispatch(Channel channelOwner, string name)
        {
            Name = name;
            // Loading runs before the null check, so saved values are restored even when no
            // channel is supplied.
            Load = true;
            if (channelOwner == null)
            {
                return;
            }
            OwnerChannel = channelOwner;
            OwnerChannel.StateChanged += OnStateChanged;
            // The loop does not stop at the first match, so with several Auto components the last
            // one is used.
            foreach (object component in OwnerChannel.Components)
            {
                if (component is Auto)
                {
                    channelAuto = component as Auto;
                }
            }
            if (channelAuto != null)
            {
                channelAuto.NcCmdDispatch += this.ChannelAuto_NcCmdDispatch;
            }
        }
        private void OnStateChanged(object sender, ChannelStateChangedEventArgs e)
        {
            if (e.NewValue == ChannelState.Ready)
            {
                Save = true;
            }
        }

        /// <summary>
        /// Saves once more before unhooking from whichever of the channel and its Auto were set in
        /// the constructor.
        /// </summary>
        public void Dispose()
        {
            Save = true;
            if (OwnerChannel != null)
            {
                OwnerChannel.StateChanged -= OnStateChanged;
            }
            if (channelAuto != null)
            {
                channelAuto.NcCmdDispatch -= ChannelAuto_NcCmdDispatch;
            }
        }
        public string Name { get; set; }
        public bool Load
        {
            // Write-only trigger: assigning false does nothing, and assigning true reads the
            // stored data and deserializes it into this object.
            set
            {
                if (!value)
                {
                    return;
                }
                var context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }
        public bool Save
        {
            set
            {
                if (!value)
                {
                    return;
                }

                var context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }
    }
}
