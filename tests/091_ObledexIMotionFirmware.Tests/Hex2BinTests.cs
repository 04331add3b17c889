using System.IO;
using System.Linq;
using System.Text;
using Obledex.IMotion.Firmware;
using Xunit;

namespace ObledexIMotionFirmware.Tests
{
    public class Hex2BinTests
    {
        // header A5, id 01, little-endian address, payload, reserve, format
        static string Frame(uint address, params byte[] payload)
        {
            // BitConverter is little-endian on common hosts. For example, 0x100 becomes 00 01 00
            // 00.
            var bytes = new byte[] { 0xA5, 0x01 }.Concat(System.BitConverter.GetBytes(address)).Concat(payload).Concat(new byte[] { 0x00, 0x02 });
            return string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        static Hex2Bin.ErrorCode Convert(string hex, out byte[] bin)
        {
            using (var output = new MemoryStream())
            {
                var code = Hex2Bin.Transfer(new MemoryStream(Encoding.ASCII.GetBytes(hex)), output);
                bin = output.ToArray();
                return code;
            }
        }

        [Fact]
        public void HexFramesBecomeOneBinaryInAddressOrder()
        {
            // The first frame at 0x100 is later overwritten. The 0x108 frame comes before the
            // 0x100 one, yet the output is ordered by address.
            var erase = Frame(0x100, 2, 0, 0, 0, 0, 0, 0, 0);
            var hex = erase + Frame(0x108, 9, 10, 11, 12, 13, 14, 15, 16) + Frame(0x100, 1, 2, 3, 4, 5, 6, 7, 8);

            Assert.Equal(Hex2Bin.ErrorCode.Ok, Convert(hex, out var bin));
            // Bytes 1 to 8 from 0x100 are followed by 9 to 16 from 0x108, and no bytes of the
            // first frame remain.
            Assert.Equal(Enumerable.Range(1, 16).Select(i => (byte)i).ToArray(), bin);
        }

        [Fact]
        public void InputWithoutFramesHasNoBinary()
        {
            // With no frames, the result is NotExistBin and nothing is written to the output.
            Assert.Equal(Hex2Bin.ErrorCode.NotExistBin, Convert("not a firmware", out var bin));
            Assert.Empty(bin);
        }
    }
}
