using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;

namespace NcTune.Delegate
{
    public class ChannelChangedEventArgs : EventArgs
    {
        public ChannelChangedEventArgs(Channel oldChannel, Channel newChannel)
        {
            OldChannel = oldChannel;
            NewChannel = newChannel;
        }

        public Channel OldChannel { get; private set; }

        public Channel NewChannel { get; private set; }
    }

    /// <summary>
    /// The controller's channels as NcTune sees them (the object tree's "Channels") and the channel the tools
    /// work on (the first one until another is chosen).
    /// </summary>
    public static class ChannelManager
    {
        private static Channel currentChannel;

        public static event EventHandler<ChannelChangedEventArgs> CurrentChannelChanged;

        public static Channels Channels
        {
            get
            {
                object value;
                // Channels is rebuilt on every read. A Channels value is returned as is, and a
                // plain sequence is wrapped in a new Channels. Anything else, or a missing entry,
                // gives an empty one.
                if (Phoenix.TryGetObject("Channels", out value))
                {
                    var channels = value as Channels;
                    if (channels != null)
                    {
                        return channels;
                    }

                    var list = value as IEnumerable<Channel>;
                    if (list != null)
                    {
                        return new Channels(list.ToList());
                    }
                }
                return new Channels();
            }
        }

        public static Channel CurrentChannel
        {
            get
            {
                var channels = Channels;
                // A selection no longer in Channels is replaced by the first channel, or by null
                // when there are none. This replacement raises no CurrentChannelChanged.
                if (currentChannel == null || !channels.Contains(currentChannel))
                {
                    currentChannel = channels.FirstOrDefault();
                }
                return currentChannel;
            }
            set
            {
                // Reading CurrentChannel first applies that reset, so old is never a stale
                // channel.
                var old = CurrentChannel;
                if (old == value)
                {
                    return;
                }
                currentChannel = value;
                // The sender is null because the class is static. A value not in Channels is
                // replaced on the next read, with no further event.
                CurrentChannelChanged?.Invoke(null, new ChannelChangedEventArgs(old, value));
            }
        }
    }
}
