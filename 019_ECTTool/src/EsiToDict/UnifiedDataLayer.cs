using System.Collections.Generic;
using System.Linq;
using EsiToDict.Cia402Libs;

namespace EsiToDict.UnifiedDataLayer
{
    /// <summary>One mapped object of a dictionary's process data.</summary>
    public class UnifiedPdoEntry
    {
        public ushort Index { get; set; }
        public byte SubIndex { get; set; }
        public int BitLength { get; set; }
        public string DataType { get; set; }
        public string Name { get; set; }
    }

    /// <summary>What a servo dictionary holds, whatever it was read from: the device's identity and its Rx/Tx process data.</summary>
    public class UnifiedDataSet
    {
        public string DeviceName { get; set; }
        public string Description { get; set; }
        public string VenderName { get; set; }
        public uint VenderId { get; set; }
        public uint ProductCode { get; set; }
        public uint RevisionNo { get; set; }

        /// <summary>The mapping objects the entries go to (the device's first non-fixed RxPdo / TxPdo, else 0x1600 / 0x1A00).</summary>
        public ushort RxPdoIndex { get; set; }
        public ushort TxPdoIndex { get; set; }

        public List<UnifiedPdoEntry> RxPdoEntries { get; } = new List<UnifiedPdoEntry>();
        public List<UnifiedPdoEntry> TxPdoEntries { get; } = new List<UnifiedPdoEntry>();

        /// <summary>Chosen objects the device does not have (left out of the entries).</summary>
        public List<Cia402Item> MissingItems { get; } = new List<Cia402Item>();
    }

    public static class UnifiedDataAdapter
    {
        /// <summary>
        /// The data set of an ESI device with the chosen Tx and Rx objects: each one the device has becomes an entry with the
        /// length, type and name the device gives it (the CiA 402 ones where it gives none); the others go to MissingItems.
        /// </summary>
        public static UnifiedDataSet BuildByEsiDeviceInfo(EsiDeviceInfo device, List<Cia402Item> txPdos, List<Cia402Item> rxPdos)
        {
            var set = new UnifiedDataSet
            {
                DeviceName = device.DeviceType,
                Description = device.Name,
                VenderName = device.VendorName,
                VenderId = device.VendorId,
                ProductCode = device.ProductCode,
                RevisionNo = device.RevisionNo,
                RxPdoIndex = MappingIndex(device.RxPdos, 0x1600),
                TxPdoIndex = MappingIndex(device.TxPdos, 0x1A00)
            };
            AddEntries(device, rxPdos, set.RxPdoEntries, set.MissingItems);
            AddEntries(device, txPdos, set.TxPdoEntries, set.MissingItems);
            return set;
        }

        static ushort MappingIndex(List<EsiPdo> pdos, ushort defaultIndex)
        {
            var pdo = pdos.FirstOrDefault(p => !p.IsFixed) ?? pdos.FirstOrDefault();
            return pdo == null ? defaultIndex : pdo.Index;
        }

        static void AddEntries(EsiDeviceInfo device, IEnumerable<Cia402Item> items, List<UnifiedPdoEntry> entries, List<Cia402Item> missing)
        {
            foreach (var item in items)
            {
                if (!device.IsExistObject(item.Index, item.SubIndex))
                {
                    missing.Add(item);
                    continue;
                }
                var found = device.FindEntry(item.Index, item.SubIndex);
                entries.Add(new UnifiedPdoEntry
                {
                    Index = item.Index,
                    SubIndex = item.SubIndex,
                    BitLength = found != null && found.BitLength > 0 ? found.BitLength : item.BitLength,
                    DataType = found != null && !string.IsNullOrEmpty(found.DataType) ? found.DataType : item.DataType,
                    Name = found != null && !string.IsNullOrEmpty(found.Name) ? found.Name : item.Name
                });
            }
        }
    }
}
