using System.Configuration;

namespace ProcessStatistic
{
    /// <summary>
    /// Settings of the plug-in: the appSettings of its own config file (ProcessStatistic.dll.config).
    /// A missing file or key gives null.
    /// </summary>
    public static class ConfigHelper
    {
        public static string GetConfig(string key)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(ConfigHelper).Assembly.Location);
                KeyValueConfigurationElement element = config.AppSettings.Settings[key];
                return element == null ? null : element.Value;
            }
            catch (ConfigurationErrorsException)
            {
                return null;
            }
        }
    }
}
