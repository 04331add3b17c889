using System.Collections.Generic;

namespace EsiToDict.Cia402Libs
{
    /// <summary>A CiA 402 (drive profile) object that a PDO can map: index, subindex, length, type and name.</summary>
    public class Cia402Item
    {
        /// <summary>
        /// BitLength is in bits. For example, 16 is a two-byte object.
        /// </summary>
        public Cia402Item(ushort index, byte subIndex, int bitLength, string dataType, string name)
        {
            Index = index;
            SubIndex = subIndex;
            BitLength = bitLength;
            DataType = dataType;
            Name = name;
        }

        public ushort Index { get; private set; }
        public byte SubIndex { get; private set; }
        public int BitLength { get; private set; }
        public string DataType { get; private set; }
        public string Name { get; private set; }

        public override string ToString()
        {
            // For example, index 0x6040 with subindex 0 prints "0x6040:00 Controlword".
            return string.Format("0x{0:X4}:{1:X2} {2}", Index, SubIndex, Name);
        }
    }

    /// <summary>The CiA 402 objects the controller exchanges with a bus servo: Rx (to the drive) and Tx (from the drive).</summary>
    public static class LambdaDefaultSupportedPdo
    {
        /// <summary>
        /// This is a read-only wrapper, so Add or Remove throws NotSupportedException. Digital
        /// outputs is the only entry at a subindex other than 0. The Rx lengths add up to 168 bits,
        /// or 21 bytes.
        /// </summary>
        public static readonly IList<Cia402Item> Rx = new List<Cia402Item>
        {
            new Cia402Item(0x6040, 0, 16, "UINT", "Controlword"),
            new Cia402Item(0x6060, 0, 8, "SINT", "Modes of operation"),
            new Cia402Item(0x607A, 0, 32, "DINT", "Target position"),
            new Cia402Item(0x60FF, 0, 32, "DINT", "Target velocity"),
            new Cia402Item(0x6071, 0, 16, "INT", "Target torque"),
            new Cia402Item(0x6072, 0, 16, "UINT", "Max torque"),
            new Cia402Item(0x60B8, 0, 16, "UINT", "Touch probe function"),
            new Cia402Item(0x60FE, 1, 32, "UDINT", "Digital outputs")
        }.AsReadOnly();

        /// <summary>
        /// The Tx lengths add up to 232 bits, or 29 bytes. The list is read-only like Rx.
        /// </summary>
        public static readonly IList<Cia402Item> Tx = new List<Cia402Item>
        {
            new Cia402Item(0x603F, 0, 16, "UINT", "Error code"),
            new Cia402Item(0x6041, 0, 16, "UINT", "Statusword"),
            new Cia402Item(0x6061, 0, 8, "SINT", "Modes of operation display"),
            new Cia402Item(0x6064, 0, 32, "DINT", "Position actual value"),
            new Cia402Item(0x606C, 0, 32, "DINT", "Velocity actual value"),
            new Cia402Item(0x6077, 0, 16, "INT", "Torque actual value"),
            new Cia402Item(0x60F4, 0, 32, "DINT", "Following error actual value"),
            new Cia402Item(0x60B9, 0, 16, "UINT", "Touch probe status"),
            new Cia402Item(0x60BA, 0, 32, "DINT", "Touch probe pos1 pos value"),
            new Cia402Item(0x60FD, 0, 32, "UDINT", "Digital inputs")
        }.AsReadOnly();
    }
}
