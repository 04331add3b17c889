/*
 * Holds the configuration and UI directory paths as settable properties, and derives the assets
 * folder as a sibling of the OEM configuration directory.
 */
using System;
using System.IO;

namespace Uninstall
{
	[Serializable]
	public class Bootstrapper
	{
		public const string ASSETS_DIR = "Assets";
		public string DefaultConfigDir { get; set; }
		public string OEMConfigDir { get; set; }
        
        /// <summary>
        /// Trailing slashes are trimmed so GetParent steps above the OEM folder: "C:\App\OEM\"
        /// becomes "C:\App\OEM", whose parent gives "C:\App\Assets".
        /// </summary>
        public string AssetsDir => Path.Combine(Directory.GetParent(this.OEMConfigDir.TrimEnd('\\', '/')).FullName, ASSETS_DIR);
        public string ActiveConfigDir { get; set; }
		public string TocsDir { get; set; }
		public string UIDir { get; set; }

	}
}
