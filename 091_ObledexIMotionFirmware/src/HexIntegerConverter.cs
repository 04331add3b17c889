using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Obledex.IMotion.Firmware
{
    /// <summary>
    /// 以十六进制字符串（如"0x1F"）读写整数
    /// </summary>
    internal class HexIntegerConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(byte) || objectType == typeof(ushort) || objectType == typeof(uint);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // "0x1F" is read as hex (31), "31" as decimal; ChangeType throws OverflowException
            // when the value does not fit, e.g. 0x100 for a byte.
            var text = Convert.ToString(reader.Value, CultureInfo.InvariantCulture).Trim();
            ulong value = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ulong.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : ulong.Parse(text, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, objectType, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // X2 pads to at least two digits: 5 is written as "0x05", 0x1234 as "0x1234".
            writer.WriteValue("0x" + Convert.ToUInt64(value, CultureInfo.InvariantCulture).ToString("X2"));
        }
    }
}
