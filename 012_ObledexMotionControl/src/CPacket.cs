/*
 * Turns bytes into a text form where each byte becomes two characters, its high nibble then its
 * low nibble, each added to '0', and turns that form back into bytes. CreateStr encodes the ID
 * byte, the two bytes of the sub ID and the payload in that order, joins them into one string and
 * keeps it for GetStr.
 */
using System;
using System.Text;

namespace Obledex.MotionControl
{
    public class CPacket
    {
        string PacketStrInfo;

        public static byte[] EncodePacket(byte[] packet)
        {
            byte[] encoded = new byte[2 * packet.Length];
            for (int i = 0; i < packet.Length; i++)
            {
                // Nibbles 10 to 15 land on the characters after '9'. Example: 0x3A gives '3'
                // (0x33) and then ':' (0x3A).
                encoded[2 * i] = (byte)((byte)(packet[i] >> 4) + '0');
                encoded[2 * i + 1] = (byte)((byte)(packet[i] & 0x0F) + '0');
            }
            return encoded;
        }

        public static byte[] DecodePacket(byte[] packet)
        {
            byte[] decoded = new byte[packet.Length / 2];
            for (int i = 0; i < packet.Length; i += 2)
            {
                // Reverses EncodePacket one pair at a time. With an odd-length input, the last
                // pair reads past the end of the array and throws IndexOutOfRangeException.
                decoded[i / 2] = (byte)((byte)((packet[i] - '0') << 4) + (byte)(packet[i + 1] - '0'));
            }
            return decoded;
        }

        public void CreateStr(byte pnnID, ushort subPnnID, byte[] packetBytes)
        {
            byte[] pnnBytes = new byte[] { pnnID };
            // BitConverter uses the machine's byte order. On little-endian hardware, 0x0102 is
            // encoded as 0x02 and then 0x01.
            byte[] subPnnBytes = BitConverter.GetBytes(subPnnID);
            string pnnStr = Encoding.UTF8.GetString(EncodePacket(pnnBytes));
            string subPnnStr = Encoding.UTF8.GetString(EncodePacket(subPnnBytes));
            string packetStr = Encoding.UTF8.GetString(EncodePacket(packetBytes));
            PacketStrInfo = pnnStr + subPnnStr + packetStr;
        }

        public string GetStr()
        {
            return PacketStrInfo;
        }
    }
}
