using System;
using System.IO;
using Newtonsoft.Json;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace PhoenixWood.UI
{
    using Runtime = Obledex.Phoenix.Framework.Runtime;
    /// <summary>
    /// JSON settings files of the UI, named relative to the configuration: read from the active
    /// configuration, else the OEM one, else the default one; written to the active one.
    /// </summary>
    public static class ConfigPath
    {
        /// <summary>The file read for a relative name (the first configuration that has it), or null.</summary>
        public static string FindFile(string file)
        {
            var setting = Runtime.Instance.Setting;
            foreach (var dir in new[] { setting.ActiveConfigDir, setting.OEMConfigDir, setting.DefaultConfigDir })
            {
                var path = Path.Combine(dir, file);
                if (File.Exists(path))
                    return path;
            }
            return null;
        }

        /// <summary>The settings of a file, or default(T) when no configuration has it or it can't be read.</summary>
        public static T ReadData<T>(string file)
        {
            var path = FindFile(file);
            if (path == null)
                return default(T);
            try
            {
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format("ConfigPath: {0} can't be read: {1}", path, ex.Message));
                return default(T);
            }
        }

        /// <summary>Writes the settings into the active configuration; false when it can't be written.</summary>
        public static bool SaveData(string file, object data)
        {
            var path = Path.Combine(Runtime.Instance.Setting.ActiveConfigDir, file);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
                return true;
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format("ConfigPath: {0} can't be written: {1}", path, ex.Message));
                return false;
            }
        }
    }
}
