/*
 * Builds display names for controller children from vendor and model strings, falling back to
 * hex-formatted vendor and product ids; long.MaxValue marks an id as absent.
 */
namespace Obledex.Laser.NcConfig.Data
{
    internal static class ControllerChildHelper
    {
        /// <summary>
        /// Joins vendor and model with an underscore when both are non-empty, otherwise returns
        /// defultName as given.
        /// </summary>
        internal static string GetProductName(string vendorName, string model, string defultName)
        {
            var productName = string.Empty;
            if (!string.IsNullOrEmpty(vendorName) && !string.IsNullOrEmpty(model))
            {
                productName = vendorName + "_" + model;
            }
            else
            {
                productName = defultName;
            }
            return productName;
        }

        /// <summary>
        /// Prefers vendor_model, then vendor_productHex. With no vendor name it uses vendorHex with
        /// an optional _productHex, and returns "Unknown" only when the vendor id is absent too. A
        /// vendor name with neither a model nor a product id returns an empty string.
        /// </summary>
        internal static string GetName(string vendorName = "", string model = "", long vendorId = long.MaxValue,
            long productId = long.MaxValue)
        {
            string name = string.Empty;
            string productIdStr = GetHexStr(productId);
            string vendorIdStr = GetHexStr(vendorId);
            if (!string.IsNullOrEmpty(vendorName))
            {
                if (!string.IsNullOrEmpty(model))
                {
                    name = vendorName + "_" + model;
                }
                else if (!string.IsNullOrEmpty(productIdStr))
                {
                    name = vendorName + "_" + productIdStr;
                }
            }
            else if (!string.IsNullOrEmpty(vendorIdStr))
            {
                name = string.IsNullOrEmpty(productIdStr) ? vendorIdStr : vendorIdStr + "_" + productIdStr;
            }
            else
            {
                name = "Unknown";
            }
            return name;
        }

        /// <summary>
        /// 将数字转换为8位的16进制数
        /// </summary>
        /// <param name="longValue">长整型数字</param>
        /// <returns>16进制字符串</returns>
        public static string GetHexStr(long longValue)
        {
            if (longValue == long.MaxValue)
            {
                return string.Empty;
            }

            // Keeps only the low 32 bits: 0x100000002 gives "0x00000002" and -1 gives
            // "0xFFFFFFFF".
            var intValue = (int)(longValue & 0xFFFFFFFF);
            return $"0x{intValue:X8}";
        }
    }
}
