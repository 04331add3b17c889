using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EsiToDict.P5xDictLibs;

namespace EsiToDict.BsCfgIniLibs
{
    /// <summary>
    /// BusServoConfig.ini, the list of the bus-servo dictionaries (an XML file, root &lt;configs&gt;): one
    /// &lt;config Type="" VendorId="0x.." ProductCode="0x.." Dict="&lt;name&gt;.dict"/&gt; per device, the dictionary named relative to the ini.
    /// </summary>
    public static class BusservoConfigIni
    {
        /// <summary>Adds the device to the ini at <paramref name="fullPath"/>, or updates its entry (same vendor id and product code).</summary>
        public static void RegisterToIniWithFullPath(string fullPath, string deviceType, uint vid, uint pid)
        {
            XDocument doc = File.Exists(fullPath) && new FileInfo(fullPath).Length > 0 ? XDocument.Load(fullPath) : new XDocument(new XElement("configs"));
            if (doc.Root == null)
                doc.Add(new XElement("configs"));
            string vendorId = string.Format(CultureInfo.InvariantCulture, "0x{0:X8}", vid);
            string productCode = string.Format(CultureInfo.InvariantCulture, "0x{0:X8}", pid);
            var config = doc.Root.Elements("config").FirstOrDefault(c =>
                EsiReader.ParseNumber((string)c.Attribute("VendorId")) == vid && EsiReader.ParseNumber((string)c.Attribute("ProductCode")) == pid);
            if (config == null)
            {
                config = new XElement("config");
                doc.Root.Add(config);
            }
            config.SetAttributeValue("Type", deviceType);
            config.SetAttributeValue("VendorId", vendorId);
            config.SetAttributeValue("ProductCode", productCode);
            config.SetAttributeValue("Dict", DictHelper.GenerateDictName(deviceType, vid, pid) + ".dict");
            doc.Save(fullPath);
        }
    }
}
