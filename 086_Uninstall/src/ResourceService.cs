/*
 * Looks up localized strings by key for the current UI culture through one shared ResourceManager,
 * which is created on first use.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Uninstall
{

    public static class ResourceService
    {
        public static string ResourceName = "Uninstall.Properties";
        private static readonly object loadLock = new object();
        // Provide thread-safe access to the strings
        
        private static System.Resources.ResourceManager resourceMan;

        public static System.Resources.ResourceManager ResourceManager 
        {
            get 
            {
                if (resourceMan == null) 
                {          
                    // Resources are read from the entry assembly, under the base name held in
                    // ResourceName.
                    resourceMan = new System.Resources.ResourceManager(ResourceName, Assembly.GetEntryAssembly());
                }

                return resourceMan;
            }
        }


        public static string GetString(string key)
        {
            string str;
            // Lookups run one at a time because they share loadLock.
            lock(loadLock)
            {
                try
                {                    

                    string tmp = ResourceManager.GetString(key, CultureInfo.CurrentCulture);                        

                    str = tmp;
                }
                catch (Exception)
                {
                    // If the lookup throws, the key itself is returned. A missing key makes
                    // ResourceManager return null instead.
                    str = key;
                }           
            }
            return str;
        }

    }

}
