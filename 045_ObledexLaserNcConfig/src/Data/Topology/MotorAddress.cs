/*
 * Motor address made of bus id, station address, offset and mask, each a byte starting at 0xFF.
 */
namespace Obledex.Laser.NcConfig.Data.Topology
{
    public class MotorAddress
    {
        public byte BusId { get; set; } = 0xFF;
        public byte StationAddress { get; set; } = 0xFF;
        public byte StationOffset { get; set; } = 0xFF;
        public byte StationMask { get; set; } = 0xFF;
    }
}
