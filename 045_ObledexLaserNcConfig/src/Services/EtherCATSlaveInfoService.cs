/*
 * Resolves EtherCAT slave descriptions from the slave-info file, which is loaded through the XML
 * config service. A slave can be matched by vendor and product id, by model or by name. Only the
 * vendor/product lookup caches results, keyed by the id pair, and it caches only hits. Misses, and
 * every model or name lookup, load the file again on each call.
 */
using Obledex.Laser.NcConfig.Data;
using System.Collections.Concurrent;
using System.Linq;
using ICSharpCode.Core;
using System;

namespace Obledex.Laser.NcConfig.Services
{
    public class EtherCATSlaveInfoService : IEtherCATSlaveInfoService
    {
        /// <summary>
        /// Fetched from the service locator on every access rather than kept in a field.
        /// </summary>
        private IXmlConfigService ConfigService => LaserNc.GetService<IXmlConfigService>();

        /// <summary>
        /// Holds only successful vendor/product matches. An unknown pair is never stored, so it is
        /// searched in the file again the next time it is asked for.
        /// </summary>
        private readonly ConcurrentDictionary<StringTagPair, EtherCATSlaveInfo> _lookupDictionary = new ConcurrentDictionary<StringTagPair, EtherCATSlaveInfo>();

        public string LookupDriverType(string vendorId, string productId)
        {
            // Returns null when either id is empty. Otherwise it returns the Type of the matched
            // entry, or of the placeholder built for an unknown pair.
            if (string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(vendorId))
            {
                return null;
            }

            return LookupEtherCATSlaveInfo(vendorId, productId)?.Type;
        }

        public EtherCATSlaveInfo LookupEtherCATSlaveInfo(string vendorId, string productId)
        {
            if (string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(vendorId))
            {
                return null;
            }

            var key = new StringTagPair(vendorId, productId);
            if (_lookupDictionary.ContainsKey(key))
            {
                return _lookupDictionary[key];
            }

            var items = ConfigService.Load<EtherCATSlaveInfo>(FileNames.EtherCATSlaveInfosFilePath, false);
            if (items == null || !items.Any())
            {
                // With a missing or empty file, a placeholder carrying just the two ids is
                // returned instead of null, and it is not cached.
                return new EtherCATSlaveInfo { VendorId = vendorId, ProductId = productId };
            }

            var vendorItems = items.Where(i => i.VendorId == vendorId);
            var result = vendorItems.FirstOrDefault(i => i.ProductId == productId);

            if (result != null)
            {
                _lookupDictionary[key] = result;
                return result;
            }

            // For an unknown product, an uncached placeholder is returned. It still takes the
            // vendor name from the first entry with the same vendor id, if there is one.
            return new EtherCATSlaveInfo
            {
                VendorId = vendorId,
                ProductId = productId,
                VendorName = vendorItems?.FirstOrDefault()?.VendorName
            };
        }

        public EtherCATSlaveInfo LookupEtherCATSlaveInfo(string model)
        {
            if (string.IsNullOrEmpty(model))
            {
                return null;
            }

            var items = ConfigService.Load<EtherCATSlaveInfo>(FileNames.EtherCATSlaveInfosFilePath, false);
            if (items == null || !items.Any())
            {
                return null;
            }

            // Returns the first entry whose Model matches exactly, or null.
            return items.FirstOrDefault(i => i.Model == model);
        }

        public EtherCATSlaveInfo LookupEtherCATSlaveInfoByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var items = ConfigService.Load<EtherCATSlaveInfo>(FileNames.EtherCATSlaveInfosFilePath, false);
            if (items == null || !items.Any())
            {
                return null;
            }

            // Same as the model lookup, but matched on Name.
            return items.FirstOrDefault(i => i.Name == name);
        }
    }
}
