// The drives (ServoManager, ServoServices) and the channels (Channels, ChannelState) are the runtime's; the files name
// them bare, with no using for their namespaces.
global using Obledex.Phoenix.MotionControl.BusServo;
global using Obledex.Phoenix.MotionControl.Channel;
// LogService.Log: the runtime's log, named by its namespace.
global using LogService = Obledex.Phoenix.LogService;
