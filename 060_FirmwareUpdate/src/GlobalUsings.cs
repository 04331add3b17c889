// The channel types (Channels, ChannelState) are the runtime's channels, which NcTune.Delegate.ChannelManager hands out;
// the files name them bare, with no using for their namespace.
global using Obledex.Phoenix.MotionControl.Channel;
