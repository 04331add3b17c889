using System.IO;

namespace Obledex.Laser.NcConfig.Data
{
    using Phoenix = global::NcConfig.Phoenix;

    public static class FileOperationHelper
    {
        /// <summary>Creates the directory (and its parents) when it does not exist.</summary>
        public static void Create(string directory)
        {
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// The file of a configuration-relative path as the layers give it: the Active file, else the
        /// OEM file, else the Default file (also when none exists).
        /// </summary>
        public static string GetDefaultPath(string relativePath)
        {
            var dirs = new[] { Phoenix.Instance.ActiveConfigDir, Phoenix.Instance.OEMConfigDir };
            foreach (var dir in dirs)
            {
                var path = Path.Combine(dir, relativePath);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return Path.Combine(Phoenix.Instance.DefaultConfigDir, relativePath);
        }
    }
}
