/*
 * Loads firmware generation settings from a JSON file into a static array of series groups. Each
 * group holds the per-image settings that WHHexFile uses to build erase and data frames. The
 * static constructor loads the default file name with UTF-8 when the class is first used.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Obledex.IMotion.Firmware
{
    /// <summary>
    /// HEX固件产生的默认配置
    /// </summary>
    internal static class DefaultWHFirmwareConfig
    {
        public static string FileName { get; private set; } = "WHFirmwareConfig.json";

        public static Encoding Encoding { get; private set; } = Encoding.UTF8;

        public static WHFirmwaresConfig[] Configs { get; private set; } = new WHFirmwaresConfig[0];

        #region 成员构造

        static DefaultWHFirmwareConfig()
        {
            Init();
        }

        public static bool Init()    
        {           
            // Any exception, such as a missing file or bad JSON, is swallowed and reported as
            // false. Configs stays as it was, which is an empty array after a failed first load.
            try
            {
                  Init(FileName, Encoding);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void Init(string filename, Encoding encoding)  
        {
            // The file name and encoding are stored before reading, so they change even when
            // reading or deserialising throws.
            FileName = filename;
            Encoding = encoding;
            Configs = JsonConvert.DeserializeObject<WHFirmwaresConfig[]>(File.ReadAllText(filename, encoding));
        }

        #endregion
    }

    /// <summary>
    /// 固件配置类
    /// </summary>
    internal class WHFirmwaresConfig
    {
        public int Index { get; set; }

        public string Series1 { get; set; }

        public string Series2 { get; set; }

        public string FileFormat { get; set; }

        public WHFirmwareConfig[] Configs { get; set; }   
    }

    /// <summary>
    /// HEX固件配置类
    /// </summary>
    internal class WHFirmwareConfig
    {
        public string Type { get; set; }

        [JsonConverter(typeof(HexIntegerConverter))]
        public byte Header { get; set; }

        [JsonConverter(typeof(HexIntegerConverter))]
        public byte Id { get; set; }

        [JsonConverter(typeof(HexIntegerConverter))]
        public uint EraseAddress { get; set; }

        /// <summary>
        /// Written little-endian into the first two bytes of the erase frame's payload.
        /// </summary>
        public ushort EraseSectors { get; set; }

        [JsonConverter(typeof(HexIntegerConverter))]
        public byte EraseFormat { get; set; }

        /// <summary>
        /// Bytes per data frame; each frame is this value plus 8 bytes long. The default of 8
        /// applies when the JSON omits the value.
        /// </summary>
        public ushort DataLength { get; set; } = 0x08;

        [JsonConverter(typeof(HexIntegerConverter))]
        public byte DataFormat { get; set; }

        [JsonConverter(typeof(HexIntegerConverter))]
        public byte Reserve { get; set; }
    }
}
