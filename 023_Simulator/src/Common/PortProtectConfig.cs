namespace Simulator.Common
{
    /// <summary>
    /// What an output does while the up-link is down (the port protection types of the
    /// configuration: hold, force on, force off, follow an input, follow it inverted).
    /// </summary>
    public enum PortProtectType : byte
    {
        Hold = 0,
        Open = 1,
        Close = 2,
        Follow = 3,
        RFollow = 4,
        None = 0xFF,
    }

    /// <summary>
    /// The port protection the driver sent in an APPINFO package of type 19: one type per
    /// output, and for Follow/RFollow the input it follows.
    /// </summary>
    public struct PortProtectConfig
    {
        public bool IsValid;
        public PortProtectType[] Types;
        public byte[] FollowInputs;
    }
}
