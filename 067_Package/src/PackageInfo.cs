using System.IO;

namespace Package
{
	public class PackageInfo
	{
		private static PackageInfo instance = null;
		private PackageInfo()
		{ }
		public static PackageInfo Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PackageInfo();
				}
				return instance;
			}
		}

		/// <summary>
		/// Folder the diagnosis information is gathered in before it is packed.
		/// </summary>
		public string DiagnosisInfoDir { get; set; } = Path.Combine(Path.GetTempPath(), "Obledex", "DiagnosisInfo");
	}
}
