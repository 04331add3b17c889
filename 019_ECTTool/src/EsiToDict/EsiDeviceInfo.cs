using System.Collections.Generic;
using System.Linq;

namespace EsiToDict
{
    /// <summary>One entry of a process-data object as the ESI lists it (an object index:subindex mapped with its length).</summary>
    public class EsiPdoEntry
    {
        public ushort Index { get; set; }
        public byte SubIndex { get; set; }
        public int BitLength { get; set; }
        public string DataType { get; set; }
        public string Name { get; set; }
    }

    /// <summary>One RxPdo or TxPdo element: its mapping object index, its entries and whether its mapping is fixed.</summary>
    public class EsiPdo
    {
        public ushort Index { get; set; }
        public string Name { get; set; }
        public bool IsFixed { get; set; }
        public List<EsiPdoEntry> Entries { get; } = new List<EsiPdoEntry>();
    }

    /// <summary>An object of the device's CoE dictionary: index, name, data type and its subindexes (0 for a plain value).</summary>
    public class EsiObject
    {
        public ushort Index { get; set; }
        public string Name { get; set; }
        public string DataType { get; set; }
        public int BitSize { get; set; }
        public List<byte> SubIndexes { get; } = new List<byte>();
    }

    /// <summary>One Device element of an ESI file.</summary>
    public class EsiDeviceInfo
    {
        /// <summary>The device's type name (the Type element's text); dictionaries and lists are keyed by it.</summary>
        public string DeviceType { get; set; }

        /// <summary>The device's name (the English Name element, else the first).</summary>
        public string Name { get; set; }

        public uint VendorId { get; set; }
        public string VendorName { get; set; }
        public uint ProductCode { get; set; }
        public uint RevisionNo { get; set; }

        /// <summary>True when another device of the file hides this one (its HideType names this product code and revision).</summary>
        public bool IsHidden { get; set; }

        public List<EsiPdo> RxPdos { get; } = new List<EsiPdo>();
        public List<EsiPdo> TxPdos { get; } = new List<EsiPdo>();
        public List<EsiObject> Objects { get; } = new List<EsiObject>();

        /// <summary>How many entries the device's largest Rx mapping object takes (0 without Rx process data).</summary>
        public int GetCapacityOfRxPdo()
        {
            return Capacity(RxPdos);
        }

        /// <summary>How many entries the device's largest Tx mapping object takes (0 without Tx process data).</summary>
        public int GetCapacityOfTxPdo()
        {
            return Capacity(TxPdos);
        }

        /// <summary>
        /// A PDO's capacity is the number of subindexes (less the count at subindex 0) of its mapping object in the
        /// dictionary; when the dictionary lacks the object, the number of its listed (non-padding) entries.
        /// </summary>
        int Capacity(List<EsiPdo> pdos)
        {
            int capacity = 0;
            foreach (var pdo in pdos)
            {
                var mapping = Objects.FirstOrDefault(o => o.Index == pdo.Index);
                int count = mapping != null && mapping.SubIndexes.Count > 1
                    ? mapping.SubIndexes.Count(s => s != 0)
                    : pdo.Entries.Count(e => e.Index != 0);
                if (count > capacity)
                    capacity = count;
            }
            return capacity;
        }

        /// <summary>Whether the device has the object index:subIndex, in its dictionary or as an entry of one of its PDOs.</summary>
        public bool IsExistObject(ushort index, byte subIndex)
        {
            var obj = Objects.FirstOrDefault(o => o.Index == index);
            if (obj != null && (subIndex == 0 || obj.SubIndexes.Contains(subIndex)))
                return true;
            return RxPdos.Concat(TxPdos).SelectMany(p => p.Entries).Any(e => e.Index == index && e.SubIndex == subIndex);
        }

        /// <summary>The entry the device lists for index:subIndex (first in its PDOs, else from its dictionary); null when it has none.</summary>
        public EsiPdoEntry FindEntry(ushort index, byte subIndex)
        {
            var entry = RxPdos.Concat(TxPdos).SelectMany(p => p.Entries).FirstOrDefault(e => e.Index == index && e.SubIndex == subIndex);
            if (entry != null)
                return entry;
            var obj = Objects.FirstOrDefault(o => o.Index == index);
            if (obj != null && (subIndex == 0 || obj.SubIndexes.Contains(subIndex)))
                return new EsiPdoEntry { Index = index, SubIndex = subIndex, BitLength = obj.BitSize, DataType = obj.DataType, Name = obj.Name };
            return null;
        }

        public override string ToString()
        {
            return DeviceType;
        }
    }
}
