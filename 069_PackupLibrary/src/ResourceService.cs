/*
 * Looks up strings for the current culture in a resource set named by ResourceName in the entry
 * assembly; the ResourceManager is created on first use.
 */
using System.Reflection;
using System.Resources;
using System;
using System.Windows;

namespace Packup.Library {
    public static class ResourceService {
        private static readonly object loadLock = new object();
        public static string ResourceName = "Packup.Library.Properties.Resource";
        private static ResourceManager? resourceMan = null;

        
        public static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    // ResourceName is read only here, so changing it after the first access has no
                    // effect.
                    resourceMan = new ResourceManager(ResourceName, Assembly.GetEntryAssembly()!);

                }
                return resourceMan;
            }
        }



        public static string? GetString(string key) {
            lock (loadLock) {
                string retValue;
                try {
                    // A key missing from the resources yields null from ResourceManager; only an
                    // exception, such as absent resources, falls back to the key itself.
                    retValue = ResourceManager.GetString(key, System.Globalization.CultureInfo.CurrentCulture)!;
                } catch (Exception) {
                    retValue = key;
                }

                return retValue;
            }
        }
    }
}
