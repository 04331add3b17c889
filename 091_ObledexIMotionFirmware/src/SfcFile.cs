/*
 * Builds a bin image from raw bytes, skipping the first address bytes.
 */
using System.Linq;

namespace Obledex.IMotion.Firmware
{
    internal class SfcFile : BinFile
    {
        public SfcFile(uint address, byte[] data) : base(address)
        {
            this.Data = data.Skip((int)address).ToArray();
        }
    }
}
