/*
 * Immutable per-port state set by PortSelector.UpdatePortStates: whether the port is in use, plus
 * its joined mapping description. Default means unused, with no description.
 */
namespace Obledex.Laser.NcConfig.Controls
{
    internal class PortState
    {
        public bool IsUsed { get; private set; }
        public object MappingDesc { get; private set; }

        public PortState(bool isUsed, object mappingDesc)
        {
            IsUsed = isUsed;
            MappingDesc = mappingDesc;
        }

        public static readonly PortState Default = new PortState(false, null);
    }
}
