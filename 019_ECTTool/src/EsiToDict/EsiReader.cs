using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace EsiToDict
{
    /// <summary>
    /// Reads an EtherCAT slave information file (ESI: an EtherCATInfo XML document) into its devices: identity
    /// (vendor id, product code, revision), RxPdo/TxPdo elements and the CoE object dictionary of each.
    /// </summary>
    public class EsiReader
    {
        readonly List<EsiDeviceInfo> devices = new List<EsiDeviceInfo>();

        /// <summary>What the last load could read only in part (empty when all was read).</summary>
        public string LastWarning { get; private set; } = string.Empty;

        /// <summary>
        /// Reads the file. EsiToDictException when it is not an EtherCATInfo document or describes no device;
        /// DeviceTypeDuplicationException when two shown devices share a type name.
        /// </summary>
        public void LoadEsi(string path)
        {
            // The old state is cleared first, so a load that throws leaves no devices from the
            // earlier file. A DeviceTypeDuplicationException leaves the devices of this load in
            // the list, with LastWarning still empty.
            devices.Clear();
            LastWarning = string.Empty;
            XDocument doc;
            try
            {
                // Only XmlException is wrapped. A missing or unreadable file throws its own IO
                // exception.
                doc = XDocument.Load(path);
            }
            catch (XmlException ex)
            {
                throw new EsiToDictException("Not an XML file: " + ex.Message, ex);
            }
            var root = doc.Root;
            // Comparing LocalName accepts the root with or without an XML namespace.
            if (root == null || root.Name.LocalName != "EtherCATInfo")
                throw new EsiToDictException("The root element is not EtherCATInfo.");

            var vendor = Child(root, "Vendor");
            // A missing Vendor or Id gives vendor id 0, because Child and Text pass null on and
            // ParseNumber turns it into 0.
            uint vendorId = ParseNumber(Text(Child(vendor, "Id")));
            string vendorName = Text(Child(vendor, "Name"));
            var warnings = new StringBuilder();

            // Device elements are collected at any depth, but only directly under a Devices
            // element.
            var deviceElements = root.Descendants().Where(e => e.Name.LocalName == "Device" && e.Parent != null && e.Parent.Name.LocalName == "Devices").ToList();
            if (deviceElements.Count == 0)
                throw new EsiToDictException("The file describes no device.");

            // Each pair is a product code and revision from some HideType in the file.
            var hidden = new List<Tuple<uint, uint>>();
            foreach (var element in deviceElements)
            {
                var type = Child(element, "Type");
                var device = new EsiDeviceInfo
                {
                    DeviceType = Text(type).Trim(),
                    VendorId = vendorId,
                    VendorName = vendorName,
                    ProductCode = ParseNumber((string)type?.Attribute("ProductCode")),
                    RevisionNo = ParseNumber((string)type?.Attribute("RevisionNo")),
                    Name = DeviceName(element)
                };
                // The continue comes before the HideType loop, so a device without a type name
                // contributes no hidden codes either.
                if (string.IsNullOrEmpty(device.DeviceType))
                {
                    warnings.AppendLine("A device without a type name was left out.");
                    continue;
                }
                foreach (var hideType in Children(element, "HideType"))
                    hidden.Add(Tuple.Create(ParseNumber((string)hideType.Attribute("ProductCode")), ParseNumber((string)hideType.Attribute("RevisionNo"))));
                ReadPdos(element, "RxPdo", device.RxPdos);
                ReadPdos(element, "TxPdo", device.TxPdos);
                ReadDictionary(element, device);
                if (device.Objects.Count == 0)
                    warnings.AppendLine(device.DeviceType + ": no object dictionary; the objects are taken from its PDO entries.");
                if (device.RxPdos.Count == 0 && device.TxPdos.Count == 0)
                    warnings.AppendLine(device.DeviceType + ": no process data (RxPdo/TxPdo).");
                devices.Add(device);
            }
            foreach (var device in devices)
                device.IsHidden = hidden.Any(h => h.Item1 == device.ProductCode && h.Item2 == device.RevisionNo);

            // Hidden devices may share a type name. The name match is ordinal and case-sensitive,
            // and only the first duplicate group is reported.
            var duplicate = devices.Where(d => !d.IsHidden).GroupBy(d => d.DeviceType).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
                throw new DeviceTypeDuplicationException(duplicate.Key);
            LastWarning = warnings.ToString().Trim();
        }

        /// <summary>The devices of the last load, in file order.</summary>
        public List<EsiDeviceInfo> GetDeviceInfoArr()
        {
            // The list is a copy, but the EsiDeviceInfo objects in it are shared with the reader.
            return devices.ToList();
        }

        static void ReadPdos(XElement device, string name, List<EsiPdo> pdos)
        {
            foreach (var element in Children(device, name))
            {
                // The casts keep only the low bits in an unchecked context. For example, 0x11A00
                // becomes 0x1A00.
                var pdo = new EsiPdo
                {
                    Index = (ushort)ParseNumber(Text(Child(element, "Index"))),
                    Name = Text(Child(element, "Name")),
                    IsFixed = IsTrue((string)element.Attribute("Fixed"))
                };
                foreach (var entry in Children(element, "Entry"))
                {
                    // The SubIndex cast keeps the low 8 bits and the BitLen cast the low 32. A
                    // missing element reads as 0.
                    pdo.Entries.Add(new EsiPdoEntry
                    {
                        Index = (ushort)ParseNumber(Text(Child(entry, "Index"))),
                        SubIndex = (byte)ParseNumber(Text(Child(entry, "SubIndex"))),
                        BitLength = (int)ParseNumber(Text(Child(entry, "BitLen"))),
                        DataType = Text(Child(entry, "DataType")),
                        Name = Text(Child(entry, "Name"))
                    });
                }
                pdos.Add(pdo);
            }
        }

        static void ReadDictionary(XElement device, EsiDeviceInfo info)
        {
            var dictionary = Child(Child(device, "Profile"), "Dictionary");
            if (dictionary == null)
                return;
            // A DataType without a Name gets a null key, and ToDictionary then throws. When names
            // repeat, the first type wins.
            var dataTypes = Children(Child(dictionary, "DataTypes"), "DataType")
                .GroupBy(t => Text(Child(t, "Name"))).ToDictionary(g => g.Key, g => g.First());
            foreach (var element in Children(Child(dictionary, "Objects"), "Object"))
            {
                var obj = new EsiObject
                {
                    Index = (ushort)ParseNumber(Text(Child(element, "Index"))),
                    Name = Text(Child(element, "Name")),
                    DataType = Text(Child(element, "Type")),
                    BitSize = (int)ParseNumber(Text(Child(element, "BitSize")))
                };
                // Subindex 0 is always listed first.
                obj.SubIndexes.Add(0);
                XElement dataType;
                if (obj.DataType != null && dataTypes.TryGetValue(obj.DataType, out dataType))
                {
                    foreach (var subItem in Children(dataType, "SubItem"))
                    {
                        var subIdx = Child(subItem, "SubIdx");
                        if (subIdx != null)
                            AddSubIndex(obj, ParseNumber(Text(subIdx)));
                    }
                    var arrayInfo = Child(dataType, "ArrayInfo");
                    if (arrayInfo != null)
                    {
                        uint lower = ParseNumber(Text(Child(arrayInfo, "LBound")));
                        uint count = ParseNumber(Text(Child(arrayInfo, "Elements")));
                        // For example, LBound 1 with Elements 4 adds subindexes 1 to 4.
                        for (uint i = 0; i < count; i++)
                            AddSubIndex(obj, lower + i);
                    }
                }
                // The Info fallback runs only when the type added nothing. It treats the first
                // SubItem as subindex 0, so 3 SubItems add 1 and 2.
                if (obj.SubIndexes.Count == 1)
                {
                    int infoSubItems = Children(Child(element, "Info"), "SubItem").Count();
                    for (int i = 1; i < infoSubItems; i++)
                        AddSubIndex(obj, (uint)i);
                }
                info.Objects.Add(obj);
            }
        }

        static void AddSubIndex(EsiObject obj, uint subIndex)
        {
            if (subIndex <= byte.MaxValue && !obj.SubIndexes.Contains((byte)subIndex))
                obj.SubIndexes.Add((byte)subIndex);
        }

        static string DeviceName(XElement device)
        {
            var names = Children(device, "Name").ToList();
            // The name with LcId 1033 wins, then the first name. With no Name element the result
            // is null.
            var english = names.FirstOrDefault(n => (string)n.Attribute("LcId") == "1033") ?? names.FirstOrDefault();
            return Text(english);
        }

        static XElement Child(XElement parent, string name)
        {
            // A null parent yields null, so chained calls give null instead of throwing.
            return parent?.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }

        static IEnumerable<XElement> Children(XElement parent, string name)
        {
            return parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(e => e.Name.LocalName == name);
        }

        static string Text(XElement element)
        {
            return element == null ? null : element.Value.Trim();
        }

        static bool IsTrue(string value)
        {
            // Only "1" or "true" in any case count as true. Null, "0" and anything else are false.
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>An ESI number: "#x1A00" (hexadecimal, also "0x1A00") or decimal; 0 when empty.</summary>
        public static uint ParseNumber(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 0;
            text = text.Trim();
            if (text.StartsWith("#x", StringComparison.OrdinalIgnoreCase) || text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            // A decimal value goes through long, then an unchecked cast. For example, "-1" becomes
            // 4294967295.
            return (uint)long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
